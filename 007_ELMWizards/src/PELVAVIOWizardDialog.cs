using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ELM.Common.Utils;
using CalbeNia.ELM;

namespace ELM.Wizards
{
	public class PELVAVIOWizardDialog : System.Windows.Forms.Form
	{
		#region Declarations
		public Dictionary<string,object> Properties = new Dictionary<string, object>();

        public IntPtr m_ipWizDlgHandle = IntPtr.Zero;
		public const int WM_QUERY_COMPLETED = 1024;
        public const int WM_DISABLE_BUTTONS_WHILE_RENDERING = 1025;

        private System.ComponentModel.IContainer components;
        private PELVAVIOWizardHeading Heading;
        public System.Windows.Forms.Button btnHelp;
        public System.Windows.Forms.Button btnBack;
        public System.Windows.Forms.Button btnNext;
        public System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.Panel ButtonPanel;
        public System.Windows.Forms.Button btnFinish;
        public PELVAVIOTabControl TabControl;
        public System.Windows.Forms.TabPage m_tabPage1;
        public PELVAVIOTooltip ToolTip;
		#endregion

		#region Construction
		public PELVAVIOWizardDialog()
		{
			InitializeComponent();

			WizardStyle			= WizardStyleType.Properties;
            this.Parent = null;
            Owner				= null;
			TabStop				= true;
			TopLevel			= true;
			KeyPreview			= true;
            
            m_ipWizDlgHandle = this.Handle;
		}
		#endregion

		#region Properties
		#region WizardTitle
		[Description("The wizard title text"),
		Category("Wizard Properties"),
		DefaultValue("Wizard Title Here")]
		public string WizardTitle
		{
			get { return Heading.Title;}        
			set { Heading.Title = value; this.Text = value + " " + WizardStyle;}
		}
		#endregion

		#region WizardDescription
		[Description("The wizard description text"),
		Category("Wizard Properties"),
		DefaultValue("")]
		public string WizardDescription
		{
			get { return Heading.Description;}        
			set { Heading.Description = value; }
		}
		#endregion

		#region WizardStyle
		[Description("The wizard style"),
		Category("Wizard Properties"),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(WizardStyleType.Wizard)]
		public WizardStyleType WizardStyle
		{
			get 
			{
				return (TabControl.HideTabs == true ? WizardStyleType.Wizard : WizardStyleType.Properties);}        
			set 
			{ 
				switch (value)
				{
					case WizardStyleType.Properties:
					{
						TabControl.HideTabs = false;

						btnBack.Visible = false;
						btnNext.Visible = false;

						btnFinish.Text	 = "&Ok";
						btnFinish.Enabled= true;

						AcceptButton	= btnFinish;
						break;
					}
					case WizardStyleType.Wizard:
					{
                        TabControl.SelectTab(0);

						btnBack.Visible = true;
						btnNext.Visible = true;

						btnFinish.Text = "&Finish";

						AcceptButton	= btnNext;
                        TabControl.HideTabs = true;
						break;
					}
				}
			}
		}
		#endregion
		#endregion

		#region Form Functions
		#region PELVAVIOTabWizard Load event handler
		private void PELVAVIOTabWizard_Load(object sender, System.EventArgs e)
		{
            // Need to do this to fire changing event off
			TabControl.SelectedIndex = -1;
			TabControl.SelectedIndex = 0;
		}
		#endregion
		#endregion

		#region Event handlers for embedded buttons
        #region Finish Event
        /// <summary>
        /// Declare event handler for Finish button
        /// </summary>
        /// <param name="sender">object (form)</param>
        /// <param name="e">eventargs EventArgs</param>
        public event WizardButtonEventHandler OnFinish;

        private void btnFinish_Click(object sender, System.EventArgs e)
        {
            bool bSucess = true;
            bool bIsValid = true;

            m_bHandlingEndDialogButtonPress = true;
            System.Windows.Forms.TabPage tabPrevious = null;
            try
            {
                bSucess = this.GetPreviousSelectedTab(out tabPrevious);

                // If we're not going back then validate the page
                if (bSucess == true)
                {
                    bSucess = ValidateTab(tabPrevious, out bIsValid);
                }

                // Hide the form
                if (bSucess == true)
                {
                    if (bIsValid == true)
                    {
                        if (this.OnFinish != null)
                        {
                            if (!this.OnFinish(sender, e))
                            {
                                return;
                            }
                        }
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                        this.Close();
                    }
                }
            }
            finally
            {
                if (!this.Modal || this.DialogResult == System.Windows.Forms.DialogResult.None)
                {
                    m_bHandlingEndDialogButtonPress = false;
                }
            }
        }
        #endregion
        #region Cancel Event
        /// <summary>
        /// Declare event handler for Cancel button
        /// </summary>
        /// <param name="sender">object (form)</param>
        /// <param name="e">eventargs EventArgs</param>
        public event WizardButtonEventHandler OnCancel;

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            m_bHandlingEndDialogButtonPress = true;
            try
            {
                // See if there is an event handler
                if (this.OnCancel != null)
                {
                    if (!this.OnCancel(sender, e))
                    {
                        return;
                    }
                }
                // hide the dialog
                this.Close();
            }
            finally
            {
                if (!this.Modal || this.DialogResult == System.Windows.Forms.DialogResult.None)
                {
                    m_bHandlingEndDialogButtonPress = false;
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            if (!m_bHandlingEndDialogButtonPress)
            {
                if (this.OnCancel != null)
                {
                    this.OnCancel(this, e);
                }
            }
            m_bHandlingEndDialogButtonPress = false;
            base.OnClosed(e);
        }
        #endregion
        #region Next Event
        /// <summary>
        /// Declare eventhandler for Next button
        /// </summary>
        /// <param name="sender">object (form)</param>
        /// <param name="e">eventargs EventArgs</param>
        public event WizardButtonEventHandler OnNext;

        private void btnNext_Click(object sender, System.EventArgs e)
        {
            Result rslt = new Result();
            try
            {
                if (this.OnNext != null)
                {
                    if (!this.OnNext(sender, e))
                    {
                        return;
                    }
                }

                TabControl.SelectedIndex = TabControl.SelectedIndex + 1;

                // The report dialogs needed to be based off PELVAVIOWizardDialog due to the need for 
                // help functionality. For now we'll check the type and do the required button
                // functionality
                if (this.GetType().ToString() == "ELM.Reports.CustomReports.ReportSectionDialog")
                {
                    this.EnableDisablePreviewFinishButtons();
                }
                else
                {
                    this.EnableDisableNextBackButtons();
                }
            }
            catch (Exception ex)
            {
                Tracer.Exception(null, ex);
            }
        }
        #endregion
        #region Back Event
        /// <summary>
        /// Declare eventhandler for Back button
        /// </summary>
        /// <param name="sender">object (form)</param>
        /// <param name="e">eventargs EventArgs</param>
        public event WizardButtonEventHandler OnBack;

        private void btnBack_Click(object sender, System.EventArgs e)
        {
            // See if there is an event hanlder attached
            if (OnBack != null)
            {
                if (!OnBack(sender, e))
                {
                    return;
                }
            }

            TabControl.SelectedIndex = TabControl.SelectedIndex - 1;
            // The report dialogs needed to be based off PELVAVIOWizardDialog due to the need for 
            // help functionality. For now we'll check the type and do the required button
            // functionality
            if (this.GetType().ToString() == "ELM.Reports.CustomReports.ReportSectionDialog")
            {
                this.EnableDisablePreviewFinishButtons();
            }
            else
            {
                EnableDisableNextBackButtons();
            }

        }

        #endregion
        #region Help Event
		/// <summary>
		/// Help button which causes the help file to open in a new window and display
		/// the help page with context sensative help.
		/// </summary>
		/// <param name="sender">Form Object</param>
		/// <param name="e">EventArgs object</param>
		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			HelpNavigator navigator = HelpNavigator.Topic;
            string strFile = AppSettings.GetApplicationDirectory() + "Website\\elm.chm";
			Help.ShowHelp(this,strFile,navigator,"MMC_ELM_Editor.htm");
		}
	    #endregion
		#endregion

		#region Tab Control Event Handlers
		#region Wizard Page Changing
		/// <summary>
		/// Declare Event Handler.
		/// </summary>
		/// <param name="sender">Form Object</param>
		/// <param name="e">CancelEventArgs e</param>
		public event WizardPageChanging OnWizardPageChanging;

        private bool m_bHandlingEndDialogButtonPress = false;
		#endregion

		#region Tab Control Selecting
		/// <summary>
		/// The selecting event that will control whether or not the change of tab has been
		/// cancelled and also fire the OnWizardPageChanging function if it has been established.
		/// </summary>
		/// <param name="sender">Form Object</param>
		/// <param name="e">TabControlCancelEventArgs e</param>
        private void pelvavioTabWizardTabControls1_Selecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
		{
            if (TabControl.PreviousSelectedTab == null)
            {
                // This is the first time we've been here, so skip checking.
                this.EnableDisableNextBackButtons();
                return;
            }

			bool bSucess		= true;  // Has there been an internal error
			bool bIsValid		= true;  // Are there any user errors
			try
			{
				// The logic required to validate the page is different
				// depending upon whether or not it is enabled. We need
				// to validate to the previous page if it's properties
				// style else to the next page if it's wizard style
				// We need to set a local delegate function so that we can
				// respond correctly to the user. Messing around with the property
				// in this function doesn't seem to affect the UI.

                if ((WizardStyle == WizardStyleType.Wizard) && (TabControl.SelectedIndex < TabControl.PreviousSelectedIndex))
				{
					// Then were are moving back so we don't need to worry about
					// validation
					bIsValid = true;
				}
				else
				{
					TabPage tabPrevious = null;
					if (bSucess == true)
					{
                        bSucess = this.GetPreviousSelectedTab(out tabPrevious);
					}

					if (bSucess == true)
					{
						bSucess = ValidateTab(tabPrevious, out bIsValid);
					}
				}

				bool bAction = ((!bSucess) || (!bIsValid));

				if (bAction == true)
				{	
					e.Cancel = true;
					return;
				}
			}
			catch (Exception ex)
			{
				bSucess = false;
				using(PELVAVIOTrace tTrace = new PELVAVIOTrace(this.GetType(), "pelvavioTabWizardTabControls1_Selecting"))
				{
					tTrace.TraceException(ex);
				}
			}
			finally
			{
				if (OnWizardPageChanging != null)
				{
					OnWizardPageChanging(sender, e);
				}
			}
		}
		#endregion

		#region GetPreviousSelectedTab
        private bool GetPreviousSelectedTab(out TabPage tabPrevious)
        {
            tabPrevious = null;

            if (this.TabControl == null)
            {
                return false;
            }

            if (this.TabControl.PreviousSelectedTab == null)
            {
                return false;
            }

            tabPrevious = null;
            bool bSucess = true;
            try
            {
                // Get the tab
                if (bSucess == true)
                {
                    tabPrevious = this.TabControl.PreviousSelectedTab;
                }

                // Validate it
                if (tabPrevious == null)
                {
                    bSucess = false;
                }
            }
            catch (Exception ex)
            {
                bSucess = false;
                using (CalbeNia.ELM.PELVAVIOTrace tTrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "GetPreviousSelectedTab"))
                {
                    tTrace.TraceException(ex);
                }
            }
            return bSucess;
        }
        #endregion

        #endregion

        #region PELVAVIOWizardDialog Utility Functions
        /// <summary>
        /// Handles the deselect event of the Tab Contorl and ensures any Tooltips that have been setup are shutdown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabControl_Deselected(object sender, TabControlEventArgs e)
        {
            ToolTip.RemoveAll();
        }

        #region ValidateCurrentPage
        /// <summary>
        /// Validates that the user has entered the correct information in the current tab.
        /// If there is a problem it may also set the focus to the field in error and present
        /// the user with a message indicating the nature of the problem.
        /// </summary>
        /// <returns><B>True</B> if the user entered data correctly.<br/>
        /// <B>False</B> if an error is found.</returns>
        protected static bool ValidateTab(System.Windows.Forms.TabPage tabPage, out bool bIsValid)
        {
            bIsValid = true;

            if (tabPage == null)
            {
                bIsValid = false;
                return false;
            }

            try
            {
                foreach (Control control in tabPage.Controls)
                {
                    if (control is PELVAVIOBaseUserControl)
                    {
                        bIsValid = ((PELVAVIOBaseUserControl)control).IsValid() && bIsValid;
                    }
                }
            }
            catch (Exception ex)
            {
                bIsValid = false;
                using(PELVAVIOTrace tTrace = new PELVAVIOTrace("ELM.Wizards.PELVAVIOWizardDialog", "IsCurrentPageValid"))
                {
                    tTrace.TraceException(ex);
                }
                PELVAVIOTooltip.Show(ex.Message, tabPage);
            }
            return bIsValid;
        }
        #endregion

        #region EnableDisablePreviewFinishButtons
		/// <summary>
		/// This is a little oversimplistic in that it assumes that look and feel functionality is
		/// defined int the properties page and assumes the wizard style will always be wizards. 
		/// It works because all we use this for is reports.
		/// </summary>
		private void EnableDisablePreviewFinishButtons()
		{
			if (this.WizardStyle == WizardStyleType.Wizard)
			{
				if (this.TabControl.SelectedIndex == (this.TabControl.TabPages.Count - 1))
				{
					btnNext.Enabled = false;
				}
				else if (this.TabControl.SelectedIndex == 0)
				{
					btnBack.Enabled = false;
					btnNext.Enabled = true;
					btnFinish.Enabled = false;
				}
				else
				{
					btnBack.Enabled = true;
					btnNext.Enabled = true;
					btnFinish.Enabled = true;
					btnCancel.Enabled = true;
				}
			}
		}
		#endregion

		#region EnableDisableButtons
		public void EnableDisableNextBackButtons()
		{
			if (WizardStyle == WizardStyleType.Wizard)
			{
				if (TabControl.SelectedIndex == TabControl.TabPages.Count - 1)
				{
					btnNext.Enabled = false;
					btnBack.Enabled = true;

                    btnFinish.Enabled = true;
				}
				else if (TabControl.SelectedIndex == 0)
				{
					btnBack.Enabled = false;
					btnNext.Enabled = true;
                    btnFinish.Enabled = false;
				}
				else
				{
					btnBack.Enabled = true;
					btnNext.Enabled = true;
                    btnFinish.Enabled = false;
				}
			}
		}
		#endregion
        #endregion

        #region Form Overrides

        public DialogResult ShowDialog(WizardStyleType style)
        {
            // Added so that we didn't need to know
            // how the Dialog is to behave when we need to show
            // it.
            WizardStyle = style;
            return ShowDialog();
        }

        public void Show(WizardStyleType style)
        {
            // Added so that we didn't need to know
            // how the Dialog is to behave when we need to show
            // it.
            WizardStyle = style;
            Show();
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_QUERY_COMPLETED:
                    btnFinish.Enabled = true;
                    btnCancel.Enabled = true;
                    btnBack.Enabled = true;
                    break;
                case WM_DISABLE_BUTTONS_WHILE_RENDERING:
                    btnCancel.Enabled = false;
                    btnFinish.Enabled = false;
                    btnBack.Enabled = false;
                    break;
            }
            base.WndProc(ref m);
        }
        #endregion

        #region Tab Control

        /// <summary>
        /// Processes a key preview message.
        /// </summary>
        /// <param name="message">A Message, passed by reference, that represents the window message to process.</param>
        /// <returns>True if key has been processed, false otherwise.</returns>
        protected override bool ProcessKeyPreview(ref System.Windows.Forms.Message message)
        {
            bool bRet = false;
            if ((message.Msg == 0x100) && ((int)message.WParam == (int)Keys.Tab))
            {
                bRet = this.ProcessTabKey((Control.ModifierKeys & Keys.Shift) != Keys.Shift);
            }
            if (!bRet)
            {
                bRet = base.ProcessKeyPreview(ref message);
            }
            return bRet;
        }

        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.ButtonPanel = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.TabControl = new PELVAVIOTabControl();
            this.m_tabPage1 = new System.Windows.Forms.TabPage();
            this.Heading = new PELVAVIOWizardHeading();
            this.ToolTip = new PELVAVIOTooltip();
            this.ButtonPanel.SuspendLayout();
            this.TabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.btnHelp);
            this.ButtonPanel.Controls.Add(this.btnBack);
            this.ButtonPanel.Controls.Add(this.btnNext);
            this.ButtonPanel.Controls.Add(this.btnFinish);
            this.ButtonPanel.Controls.Add(this.btnCancel);
            this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ButtonPanel.Location = new System.Drawing.Point(0, 334);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(492, 39);
            this.ButtonPanel.TabIndex = 11;
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnHelp.Location = new System.Drawing.Point(10, 9);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 14;
            this.btnHelp.Text = "&Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnBack
            // 
            this.btnBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnBack.Location = new System.Drawing.Point(132, 9);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 13;
            this.btnBack.Text = "< &Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(208, 9);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 12;
            this.btnNext.Text = "&Next >";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnFinish.Location = new System.Drawing.Point(326, 9);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(75, 23);
            this.btnFinish.TabIndex = 11;
            this.btnFinish.Text = "&Finish";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(405, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // TabControl
            // 
            this.TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControl.Location = new System.Drawing.Point(0, 51);
            this.TabControl.Multiline = true;
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.Size = new System.Drawing.Size(492, 283);
            this.TabControl.TabIndex = 12;
            this.TabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.pelvavioTabWizardTabControls1_Selecting);
            this.TabControl.Deselected += new System.Windows.Forms.TabControlEventHandler(this.TabControl_Deselected);
            // 
            // m_tabPage1
            // 
            this.m_tabPage1.AutoScroll = true;
            this.m_tabPage1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_tabPage1.Location = new System.Drawing.Point(4, 23);
            this.m_tabPage1.Name = "m_StyleTab";
            this.m_tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.m_tabPage1.Size = new System.Drawing.Size(484, 256);
            this.m_tabPage1.TabIndex = 0;
            this.m_tabPage1.Text = "Style";
            this.m_tabPage1.UseVisualStyleBackColor = true;
            // 
            // Heading
            // 
            this.Heading.BackColor = System.Drawing.Color.White;
            this.Heading.Description = "lblHeadingDesc";
            this.Heading.Dock = System.Windows.Forms.DockStyle.Top;
            this.Heading.Location = new System.Drawing.Point(0, 0);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(492, 51);
            this.Heading.TabIndex = 10;
            this.Heading.Title = "lblHeadingTitle";
            // 
            // ToolTip
            // 
            this.ToolTip.IsBalloon = true;
            // 
            // PELVAVIOWizardDialog
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(492, 373);
            this.Controls.Add(this.TabControl);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Heading);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 400);
            this.Name = "PELVAVIOWizardDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.PELVAVIOTabWizard_Load);
            this.ButtonPanel.ResumeLayout(false);
            this.TabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
	}
}
