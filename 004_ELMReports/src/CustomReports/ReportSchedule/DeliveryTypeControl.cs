/*
 * Builds a panel that collects how a finished report is delivered (e-mail recipients, mail server,
 * sender and optional SMTP login, or a server-side file name) and in which output format. The
 * constructor selects the first delivery type, which raises the type handler to show the e-mail
 * fields, then fills the format list from the report provider. Each change of delivery type
 * re-reads a per-user registry flag into m_bShowSMTPAuthentication before deciding whether the
 * login controls appear. IsValid checks only the fields of the chosen type, and the orientation
 * choice is shown only while PDF is the selected format.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;
using PELVAVIO;
using ELM;
using ELM.Wizards;
using PELVAVIO.Tpf.Reports;
using ELM.Common;
using ELM.Resources;

namespace ELM.Reports.CustomReports.ReportSchedule
{
	/// <summary>
	/// Summary description for DeliveryType.
	/// </summary>
	public class DeliveryTypeControl : ELM.Wizards.PELVAVIOBaseUserControl
	{
        private System.Windows.Forms.Label labelEmailAddress;
        public System.Windows.Forms.TextBox m_Email;
        private System.Windows.Forms.Label labelType;
        public System.Windows.Forms.ComboBox m_Type;
        private System.Windows.Forms.Label labelSmtpMailServer;
        public System.Windows.Forms.TextBox m_MailServer;
        private System.Windows.Forms.Label labelFileName;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        public System.Windows.Forms.TextBox m_Filename;
        private System.Windows.Forms.Label labelDatabaseDeliveryDescription;
        private System.Windows.Forms.Label labelEmailFrom;
        public System.Windows.Forms.TextBox m_textBoxFromEmail;
        public System.Windows.Forms.TextBox m_textBoxSmtpPassword;
        private System.Windows.Forms.Label m_labelSmtpPassword;
        public System.Windows.Forms.TextBox m_textBoxSmtpUserName;
        private System.Windows.Forms.Label m_labelSMTPUserName;
        public System.Windows.Forms.CheckBox m_checkBoxUseSmtpAuthentication;
        private System.Windows.Forms.Label labelFileFormat;
        public System.Windows.Forms.ComboBox m_comboBoxFileFormat;
        private System.Windows.Forms.Label labelOrientation;
        public System.Windows.Forms.ComboBox m_comboBoxOrientation;
        /// <summary>
        /// Reread from the registry on every delivery type change; it stays false, or keeps its
        /// last value, when the registry key is absent.
        /// </summary>
        public bool m_bShowSMTPAuthentication = false;
        
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created here rather than in InitializeComponent, so it is not part of the components
        /// container that Dispose releases.
        /// </summary>
        private ErrorProvider     m_errorProvider = new ErrorProvider();


		public DeliveryTypeControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Changing SelectedIndex from -1 to 0 raises m_Type_SelectedIndexChanged, so the
			// e-mail layout is applied before the panel is first shown.
			m_Type.SelectedIndex = 0;

            // Fills the format list and selects its first entry; the list is loaded only on this
            // first call.
            _ShowFileFormatControls(true);
        }

        /// <summary>
        /// Builds the subkey path from the running assembly's major and minor version. For version
        /// 6.5, the path ends in "6.5\Wizard\Settings". Any failure, including a stored value that
        /// cannot convert to bool, is swallowed and leaves the flag unchanged.
        /// </summary>
        private void _GetShowSMTPAuthentication()
        {
            Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            string major = version.Major.ToString();
            string minor = version.Minor.ToString();

            RegistryKey regKey = null;
            RegistryKey pelvavioKey = null;
            try
            {
                pelvavioKey = Registry.CurrentUser.OpenSubKey(@"Software\PELVAVIO Software", false);
                if (pelvavioKey != null)
                {
                    string ELMVer = "ELM Enterprise Manager";
                    string keyPath = string.Format(@"{0}\{1}.{2}\Wizard\Settings", ELMVer, major, minor);
                    regKey = pelvavioKey.OpenSubKey(keyPath);
                    if (regKey != null)
                    {
                        // A missing "SMTPShowAuthentication" value converts the default false, so
                        // the login controls stay hidden.
                        this.m_bShowSMTPAuthentication = System.Convert.ToBoolean(regKey.GetValue("SMTPShowAuthentication", false));
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
                if (pelvavioKey != null)
                {
                    pelvavioKey.Close();
                }
            }
        }
		/// <summary>
		/// Reports only the first missing field per call, because the checks are chained with
		/// else-if. That field gets an error icon and the focus. Any index other than 0 or 1
		/// passes, since no case handles it.
		/// </summary>
		public override bool IsValid()
        {
            bool bValid = true;
            m_errorProvider.Clear();

            switch(m_Type.SelectedIndex)
            {
                case 0: // Email
                    if(m_Email.Text == String.Empty)
                    {
                        m_errorProvider.SetError(m_Email, "Email Address is required when type is Email");
                        m_Email.Focus();
                        bValid = false;
                    }
                    else if(m_MailServer.Text == String.Empty)
                    {
                        m_errorProvider.SetError(m_MailServer, "Mail Server (SMTP gateway) is required when type is Email");
                        m_MailServer.Focus();
                        bValid = false;
                    }
                    else if(m_checkBoxUseSmtpAuthentication.Checked)
                    {
                        if (m_textBoxSmtpUserName.Text.Length == 0)
                        {
                            m_errorProvider.SetError(m_textBoxSmtpUserName, "Username is required for SMTP Authentication");
                            m_textBoxSmtpUserName.Focus();
                            bValid = false;
                        }
                        else if (m_textBoxSmtpPassword.Text.Length == 0)
                        {
                            m_errorProvider.SetError(m_textBoxSmtpPassword, "Password is required for SMTP Authentication");
                            m_textBoxSmtpPassword.Focus();
                            bValid = false;
                        }
                    }
                    break;

                case 1: // File
                    if(m_Filename.Text == String.Empty)
                    {
                        m_errorProvider.SetError(m_Filename, "Filename required when type is File");
                        m_Filename.Focus();
                        bValid = false;
                    }
                    break;
            }

			return bValid;
		}
        /// <summary>
        /// Forces e-mail delivery and hides the type selector so the user cannot switch to file
        /// output.
        /// </summary>
        public void SetEmailOnly()
        {
            labelType.Visible = false;
            labelType.Enabled = false;
            m_Type.SelectedIndex = 0;
            // Called directly, because setting SelectedIndex to 0 when it is already 0 raises no
            // change event and the e-mail layout would not be reapplied.
            m_Type_SelectedIndexChanged(null, null);

            m_Type.Visible = false;
            m_Type.Enabled = false;
        }

		/// <summary>
		/// Always returns true and does no work.
		/// </summary>
		public bool OnFinialize()
		{
			return true;
		}

        /// <summary>
        /// Toggles the visibility of each delivery type's controls so that only one group shows.
        /// Index 0 is e-mail and 1 is file. Any other value, such as -1 with nothing selected,
        /// shows only the description label.
        /// </summary>
        private void m_Type_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            _GetShowSMTPAuthentication();

            if (m_Type.SelectedIndex == 0) // Email
            {
                labelEmailAddress.Visible = true;
                labelSmtpMailServer.Visible = true;
                m_Email.Visible = true;
                m_MailServer.Visible = true;
                labelEmailFrom.Visible = true;
                m_textBoxFromEmail.Visible = true;
                // The login controls can be visible but disabled: visibility follows the registry
                // flag, while the enabled state follows the checkbox.
                m_checkBoxUseSmtpAuthentication.Visible = this.m_bShowSMTPAuthentication;
                m_labelSMTPUserName.Visible = this.m_bShowSMTPAuthentication;
                m_textBoxSmtpUserName.Visible = this.m_bShowSMTPAuthentication;
                m_labelSmtpPassword.Visible = this.m_bShowSMTPAuthentication;
                m_textBoxSmtpPassword.Visible = this.m_bShowSMTPAuthentication;

                m_labelSMTPUserName.Enabled = m_checkBoxUseSmtpAuthentication.Checked;
                m_textBoxSmtpUserName.Enabled = m_checkBoxUseSmtpAuthentication.Checked;
                m_labelSmtpPassword.Enabled = m_checkBoxUseSmtpAuthentication.Checked;
                m_textBoxSmtpPassword.Enabled = m_checkBoxUseSmtpAuthentication.Checked;

                labelFileName.Visible = false;
                m_Filename.Visible = false;
                labelDatabaseDeliveryDescription.Visible = false;
            }
            else if (m_Type.SelectedIndex == 1) // File
            {
                labelEmailAddress.Visible = false;
                labelSmtpMailServer.Visible = false;
                m_Email.Visible = false;
                m_MailServer.Visible = false;
                labelEmailFrom.Visible = false;
                m_textBoxFromEmail.Visible = false;
                m_checkBoxUseSmtpAuthentication.Visible = false;
                m_labelSMTPUserName.Visible = false;
                m_textBoxSmtpUserName.Visible = false;
                m_labelSmtpPassword.Visible = false;
                m_textBoxSmtpPassword.Visible = false;

                labelFileName.Visible = true;
                m_Filename.Visible = true;
                labelDatabaseDeliveryDescription.Visible = false;
            }
            else
            {
                labelEmailAddress.Visible = false;
                labelSmtpMailServer.Visible = false;
                m_Email.Visible = false;
                m_MailServer.Visible = false;
                labelEmailFrom.Visible = false;
                m_textBoxFromEmail.Visible = false;
                m_checkBoxUseSmtpAuthentication.Visible = false;
                m_labelSMTPUserName.Visible = false;
                m_textBoxSmtpUserName.Visible = false;
                m_labelSmtpPassword.Visible = false;
                m_textBoxSmtpPassword.Visible = false;
                labelFileName.Visible = false;
                m_Filename.Visible = false;
                labelDatabaseDeliveryDescription.Visible = true;
            }

        }

        /// <summary>
        /// With Left at 4 and a control width of 432, the box becomes 432 - 12 = 420 pixels wide.
        /// </summary>
        private void DeliveryType_SizeChanged(object sender, System.EventArgs e)
        {
            // Make the width of the textbox, work for all resolutions and weird screen widths.

            m_Filename.Width = this.Width - (m_Filename.Left * 3);
        }

        private void DeliveryType_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Keeps the login fields enabled only while authentication is requested, matching what
        /// IsValid requires.
        /// </summary>
        private void m_checkBoxUseSmtpAuthentication_CheckedChanged(object sender, System.EventArgs e)
        {
            m_labelSMTPUserName.Enabled = m_checkBoxUseSmtpAuthentication.Checked;
            m_textBoxSmtpUserName.Enabled = m_checkBoxUseSmtpAuthentication.Checked;
            m_labelSmtpPassword.Enabled = m_checkBoxUseSmtpAuthentication.Checked;
            m_textBoxSmtpPassword.Enabled = m_checkBoxUseSmtpAuthentication.Checked;
        }

        /// <summary>
        /// Both the format and orientation combos raise this handler. Errors are ignored, which
        /// leaves the orientation controls as they were.
        /// </summary>
        private void FileFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                bool bShow = false;
                // A hidden format list never shows the orientation choice, whatever is selected.
                if (m_comboBoxFileFormat.Visible == true)
                {
                    // FindString does a case-insensitive prefix match, so an entry such as "PDF"
                    // or one starting with it matches. It returns -1 when there is no match.
                    int PDF_Index = m_comboBoxFileFormat.FindString("PDF");
                    // The >= 0 test stops a false match when PDF is missing (-1) and nothing is
                    // selected (-1).
                    if ((PDF_Index >= 0) && 
                        (PDF_Index == m_comboBoxFileFormat.SelectedIndex))
                    {
                        bShow = true;
                    }
                }
                labelOrientation.Visible = bShow;
                m_comboBoxOrientation.Visible = bShow;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the formats once, when the combo is still empty, then makes sure an entry is
        /// selected whenever any exist, and shows or hides the format label and list together.
        /// </summary>
        private void _ShowFileFormatControls(bool bShow)
        {
            if(m_comboBoxFileFormat.Items.Count <= 0)
            {
                ReportProvider rp = new ReportProvider();
                System.Collections.Generic.List<string> formatters = rp.GetListOfFormatters();
                for(int ii = 0; ii < formatters.Count; ii++)
                {
                    // Entries are upper-cased in place before binding, so the list displays them
                    // in capitals.
                    formatters[ii] = formatters[ii].ToUpper();
                }
                // With a DataSource bound, Items reflects the list, so the count check above skips
                // reloading on later calls.
                m_comboBoxFileFormat.DataSource    = formatters;
                m_comboBoxFileFormat.SelectedIndex = 0;
                // Orientation defaults to its first item, "Auto Orient".
                m_comboBoxOrientation.SelectedIndex = 0;
            }
            // Restores a selection if the bound list has entries but none is selected.
            if ((m_comboBoxFileFormat.Items.Count > 0) && (m_comboBoxFileFormat.SelectedIndex < 0))
            {
                m_comboBoxFileFormat.SelectedIndex = 0;
            }

            this.labelFileFormat.Visible      = bShow;
            this.m_comboBoxFileFormat.Visible = bShow;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				m_errorProvider.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelEmailAddress = new System.Windows.Forms.Label();
            this.m_Email = new System.Windows.Forms.TextBox();
            this.labelType = new System.Windows.Forms.Label();
            this.m_Type = new System.Windows.Forms.ComboBox();
            this.labelSmtpMailServer = new System.Windows.Forms.Label();
            this.m_MailServer = new System.Windows.Forms.TextBox();
            this.labelFileName = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.m_Filename = new System.Windows.Forms.TextBox();
            this.labelDatabaseDeliveryDescription = new System.Windows.Forms.Label();
            this.labelEmailFrom = new System.Windows.Forms.Label();
            this.m_textBoxFromEmail = new System.Windows.Forms.TextBox();
            this.m_textBoxSmtpPassword = new System.Windows.Forms.TextBox();
            this.m_labelSmtpPassword = new System.Windows.Forms.Label();
            this.m_textBoxSmtpUserName = new System.Windows.Forms.TextBox();
            this.m_labelSMTPUserName = new System.Windows.Forms.Label();
            this.m_checkBoxUseSmtpAuthentication = new System.Windows.Forms.CheckBox();
            this.labelFileFormat = new System.Windows.Forms.Label();
            this.m_comboBoxFileFormat = new System.Windows.Forms.ComboBox();
            this.labelOrientation = new System.Windows.Forms.Label();
            this.m_comboBoxOrientation = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // labelEmailAddress
            // 
            this.labelEmailAddress.AutoSize = true;
            this.labelEmailAddress.Location = new System.Drawing.Point(4, 47);
            this.labelEmailAddress.Name = "labelEmailAddress";
            this.labelEmailAddress.Size = new System.Drawing.Size(177, 13);
            this.labelEmailAddress.TabIndex = 2;
            this.labelEmailAddress.Text = "&Email Addresses (semi-colon separated)";
            // 
            // m_Email
            // 
            this.m_Email.Location = new System.Drawing.Point(6, 64);
            this.m_Email.Name = "m_Email";
            this.m_Email.Size = new System.Drawing.Size(319, 20);
            this.m_Email.TabIndex = 3;
            // 
            // labelType
            // 
            this.labelType.AutoSize = true;
            this.labelType.Location = new System.Drawing.Point(4, 4);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(72, 13);
            this.labelType.TabIndex = 0;
            this.labelType.Text = "Delivery &Type";
            // 
            // m_Type
            // 
            this.m_Type.AutoCompleteCustomSource.AddRange(new string[] {
            "File",
            "Email"});
            this.m_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_Type.FormattingEnabled = true;
            this.m_Type.Items.AddRange(new object[] {
            "Email",
            "File"});
            this.m_Type.Location = new System.Drawing.Point(6, 21);
            this.m_Type.Name = "m_Type";
            this.m_Type.Size = new System.Drawing.Size(219, 21);
            this.m_Type.TabIndex = 1;
            this.m_Type.SelectedIndexChanged += new System.EventHandler(this.m_Type_SelectedIndexChanged);
            // 
            // labelSmtpMailServer
            // 
            this.labelSmtpMailServer.AutoSize = true;
            this.labelSmtpMailServer.Location = new System.Drawing.Point(4, 91);
            this.labelSmtpMailServer.Name = "labelSmtpMailServer";
            this.labelSmtpMailServer.Size = new System.Drawing.Size(93, 13);
            this.labelSmtpMailServer.TabIndex = 4;
            this.labelSmtpMailServer.Text = "SMTP &Mail Server";
            // 
            // m_MailServer
            // 
            this.m_MailServer.Location = new System.Drawing.Point(6, 108);
            this.m_MailServer.Name = "m_MailServer";
            this.m_MailServer.Size = new System.Drawing.Size(319, 20);
            this.m_MailServer.TabIndex = 5;
            this.m_MailServer.Text = "localhost";
            // 
            // labelFileName
            // 
            this.labelFileName.AutoSize = true;
            this.labelFileName.Location = new System.Drawing.Point(4, 48);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(173, 13);
            this.labelFileName.TabIndex = 6;
            this.labelFileName.Text = "&File name on ELM Server computer";
            // 
            // m_Filename
            // 
            this.m_Filename.Location = new System.Drawing.Point(4, 64);
            this.m_Filename.Name = "m_Filename";
            this.m_Filename.Size = new System.Drawing.Size(321, 20);
            this.m_Filename.TabIndex = 7;
            // 
            // labelDatabaseDeliveryDescription
            // 
            this.labelDatabaseDeliveryDescription.Location = new System.Drawing.Point(4, 48);
            this.labelDatabaseDeliveryDescription.Name = "labelDatabaseDeliveryDescription";
            this.labelDatabaseDeliveryDescription.Size = new System.Drawing.Size(219, 39);
            this.labelDatabaseDeliveryDescription.TabIndex = 11;
            this.labelDatabaseDeliveryDescription.Text = "Only the latest version of the report can be viewed from the \'Results | ELM Editor" +
                " | Report Schedules\' container";
            // 
            // labelEmailFrom
            // 
            this.labelEmailFrom.AutoSize = true;
            this.labelEmailFrom.Location = new System.Drawing.Point(4, 136);
            this.labelEmailFrom.Name = "labelEmailFrom";
            this.labelEmailFrom.Size = new System.Drawing.Size(76, 13);
            this.labelEmailFrom.TabIndex = 12;
            this.labelEmailFrom.Text = "&From (optional)";
            // 
            // m_textBoxFromEmail
            // 
            this.m_textBoxFromEmail.Location = new System.Drawing.Point(5, 154);
            this.m_textBoxFromEmail.Name = "m_textBoxFromEmail";
            this.m_textBoxFromEmail.Size = new System.Drawing.Size(321, 20);
            this.m_textBoxFromEmail.TabIndex = 13;
            // 
            // m_textBoxSmtpPassword
            // 
            this.m_textBoxSmtpPassword.Location = new System.Drawing.Point(5, 259);
            this.m_textBoxSmtpPassword.Name = "m_textBoxSmtpPassword";
            this.m_textBoxSmtpPassword.PasswordChar = '*';
            this.m_textBoxSmtpPassword.Size = new System.Drawing.Size(321, 20);
            this.m_textBoxSmtpPassword.TabIndex = 17;
            // 
            // m_labelSmtpPassword
            // 
            this.m_labelSmtpPassword.AutoSize = true;
            this.m_labelSmtpPassword.Location = new System.Drawing.Point(5, 242);
            this.m_labelSmtpPassword.Name = "m_labelSmtpPassword";
            this.m_labelSmtpPassword.Size = new System.Drawing.Size(53, 13);
            this.m_labelSmtpPassword.TabIndex = 16;
            this.m_labelSmtpPassword.Text = "&Password";
            // 
            // m_textBoxSmtpUserName
            // 
            this.m_textBoxSmtpUserName.Location = new System.Drawing.Point(5, 218);
            this.m_textBoxSmtpUserName.Name = "m_textBoxSmtpUserName";
            this.m_textBoxSmtpUserName.Size = new System.Drawing.Size(319, 20);
            this.m_textBoxSmtpUserName.TabIndex = 15;
            // 
            // m_labelSMTPUserName
            // 
            this.m_labelSMTPUserName.AutoSize = true;
            this.m_labelSMTPUserName.Location = new System.Drawing.Point(5, 201);
            this.m_labelSMTPUserName.Name = "m_labelSMTPUserName";
            this.m_labelSMTPUserName.Size = new System.Drawing.Size(55, 13);
            this.m_labelSMTPUserName.TabIndex = 14;
            this.m_labelSMTPUserName.Text = "&Username";
            // 
            // m_checkBoxUseSmtpAuthentication
            // 
            this.m_checkBoxUseSmtpAuthentication.AutoSize = true;
            this.m_checkBoxUseSmtpAuthentication.Location = new System.Drawing.Point(5, 183);
            this.m_checkBoxUseSmtpAuthentication.Name = "m_checkBoxUseSmtpAuthentication";
            this.m_checkBoxUseSmtpAuthentication.Size = new System.Drawing.Size(149, 17);
            this.m_checkBoxUseSmtpAuthentication.TabIndex = 18;
            this.m_checkBoxUseSmtpAuthentication.Text = "Use SMTP &Authentication";
            this.m_checkBoxUseSmtpAuthentication.UseVisualStyleBackColor = true;
            this.m_checkBoxUseSmtpAuthentication.CheckedChanged += new System.EventHandler(this.m_checkBoxUseSmtpAuthentication_CheckedChanged);
            // 
            // labelFileFormat
            // 
            this.labelFileFormat.AutoSize = true;
            this.labelFileFormat.Location = new System.Drawing.Point(238, 4);
            this.labelFileFormat.Name = "labelFileFormat";
            this.labelFileFormat.Size = new System.Drawing.Size(74, 13);
            this.labelFileFormat.TabIndex = 19;
            this.labelFileFormat.Text = "Output Format";
            // 
            // m_comboBoxFileFormat
            // 
            this.m_comboBoxFileFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxFileFormat.FormattingEnabled = true;
            this.m_comboBoxFileFormat.Location = new System.Drawing.Point(241, 21);
            this.m_comboBoxFileFormat.Name = "m_comboBoxFileFormat";
            this.m_comboBoxFileFormat.Size = new System.Drawing.Size(88, 21);
            this.m_comboBoxFileFormat.TabIndex = 20;
            this.m_comboBoxFileFormat.SelectedIndexChanged += new System.EventHandler(this.FileFormat_SelectedIndexChanged);
            // 
            // labelOrientation
            // 
            this.labelOrientation.AutoSize = true;
            this.labelOrientation.Location = new System.Drawing.Point(338, 4);
            this.labelOrientation.Name = "labelOrientation";
            this.labelOrientation.Size = new System.Drawing.Size(58, 13);
            this.labelOrientation.TabIndex = 19;
            this.labelOrientation.Text = "Orientation";
            // 
            // m_comboBoxOrientation
            // 
            this.m_comboBoxOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxOrientation.FormattingEnabled = true;
            this.m_comboBoxOrientation.Items.AddRange(new object[] {
            "Auto Orient",
            "Portrait",
            "Landscape"});
            this.m_comboBoxOrientation.Location = new System.Drawing.Point(341, 21);
            this.m_comboBoxOrientation.Name = "m_comboBoxOrientation";
            this.m_comboBoxOrientation.Size = new System.Drawing.Size(88, 21);
            this.m_comboBoxOrientation.TabIndex = 20;
            this.m_comboBoxOrientation.SelectedIndexChanged += new System.EventHandler(this.FileFormat_SelectedIndexChanged);
            // 
            // DeliveryTypeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_comboBoxOrientation);
            this.Controls.Add(this.labelOrientation);
            this.Controls.Add(this.m_comboBoxFileFormat);
            this.Controls.Add(this.labelFileFormat);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.m_Type);
            this.Controls.Add(this.labelEmailAddress);
            this.Controls.Add(this.m_Email);
            this.Controls.Add(this.labelSmtpMailServer);
            this.Controls.Add(this.m_MailServer);
            this.Controls.Add(this.labelEmailFrom);
            this.Controls.Add(this.m_textBoxFromEmail);
            this.Controls.Add(this.m_checkBoxUseSmtpAuthentication);
            this.Controls.Add(this.m_labelSMTPUserName);
            this.Controls.Add(this.m_textBoxSmtpUserName);
            this.Controls.Add(this.m_labelSmtpPassword);
            this.Controls.Add(this.m_textBoxSmtpPassword);
            this.Controls.Add(this.labelFileName);
            this.Controls.Add(this.m_Filename);
            this.Controls.Add(this.labelDatabaseDeliveryDescription);
            this.Name = "DeliveryTypeControl";
            this.Size = new System.Drawing.Size(432, 295);
            this.Load += new System.EventHandler(this.DeliveryType_Load);
            this.SizeChanged += new System.EventHandler(this.DeliveryType_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
