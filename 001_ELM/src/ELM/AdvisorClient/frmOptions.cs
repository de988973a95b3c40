/*
 * Options dialog of the advisor: the servers to monitor, the response to each event type, the
 * maximum number of messages kept, the console file and whether to launch on startup. It edits a
 * copy of the servers collection and copies of the responses; the caller takes them back through
 * Servers and Responses when the dialog closes with OK.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using ELM.AdvisorLibrary;

namespace ELM.AdvisorClient
{
	public class frmOptions : System.Windows.Forms.Form
	{
		private static readonly EventLogEntryType[] s_eventTypes = new EventLogEntryType[] {
			EventLogEntryType.Information, EventLogEntryType.Warning, EventLogEntryType.Error,
			EventLogEntryType.SuccessAudit, EventLogEntryType.FailureAudit };

		private ServersCollection m_servers = new ServersCollection();
		private ResponseCollection m_responses = new ResponseCollection();
		private ResponseOptionCtrl[] m_optionCtrls;

		private System.Windows.Forms.TabControl tabOptions;
		private System.Windows.Forms.TabPage tabServers;
		private System.Windows.Forms.TabPage tabResponses;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.TextBox txtServer;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.ListBox lstServers;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Label lblEventType;
		private System.Windows.Forms.ComboBox cboEventType;
		private System.Windows.Forms.Label lblResponseType;
		private System.Windows.Forms.ComboBox cboResponseType;
		private System.Windows.Forms.Panel pnlResponseOptions;
		private System.Windows.Forms.Label lblMaxMessages;
		private System.Windows.Forms.NumericUpDown nudMaxMessages;
		private System.Windows.Forms.Label lblConsoleFile;
		private System.Windows.Forms.TextBox txtConsoleFile;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.CheckBox chkLaunchOnStartup;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public frmOptions(ServersCollection servers, ResponseCollection responses, int nMaxNumMessages, string sConsolePath, bool bLaunchOnStartup)
		{
			InitializeComponent();
			m_optionCtrls = new ResponseOptionCtrl[] { null, new BeepOptionsCtrl(), new PopupWindowOptionsCtrl(), new SoundFileOptionsCtrl() };
			foreach (ResponseOptionCtrl ctrl in m_optionCtrls)
			{
				if (ctrl == null)
					continue;
				ctrl.Visible = false;
				pnlResponseOptions.Controls.Add(ctrl);
			}
			foreach (Server server in servers)
			{
				m_servers.Add(server);
				lstServers.Items.Add(server.Name);
			}
			foreach (EventLogEntryType eventType in s_eventTypes)
			{
				m_responses.Add(eventType, responses.Contains(eventType) ? responses[eventType].Copy() : new NoResponse());
				cboEventType.Items.Add(eventType.ToString());
			}
			foreach (string sName in Enum.GetNames(typeof(ResponseType)))
			{
				cboResponseType.Items.Add(sName);
			}
			nudMaxMessages.Value = Math.Max(0, nMaxNumMessages);
			txtConsoleFile.Text = sConsolePath;
			chkLaunchOnStartup.Checked = bLaunchOnStartup;
			cboEventType.SelectedIndex = 0;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tabOptions = new System.Windows.Forms.TabControl();
			this.tabServers = new System.Windows.Forms.TabPage();
			this.tabResponses = new System.Windows.Forms.TabPage();
			this.tabGeneral = new System.Windows.Forms.TabPage();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lstServers = new System.Windows.Forms.ListBox();
			this.btnRemove = new System.Windows.Forms.Button();
			this.lblEventType = new System.Windows.Forms.Label();
			this.cboEventType = new System.Windows.Forms.ComboBox();
			this.lblResponseType = new System.Windows.Forms.Label();
			this.cboResponseType = new System.Windows.Forms.ComboBox();
			this.pnlResponseOptions = new System.Windows.Forms.Panel();
			this.lblMaxMessages = new System.Windows.Forms.Label();
			this.nudMaxMessages = new System.Windows.Forms.NumericUpDown();
			this.lblConsoleFile = new System.Windows.Forms.Label();
			this.txtConsoleFile = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.chkLaunchOnStartup = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxMessages)).BeginInit();
			this.SuspendLayout();
			this.tabOptions.Location = new System.Drawing.Point(8, 8);
			this.tabOptions.Size = new System.Drawing.Size(376, 264);
			this.tabOptions.Controls.AddRange(new System.Windows.Forms.Control[] { this.tabServers, this.tabResponses, this.tabGeneral });
			this.tabServers.Text = "Servers";
			this.tabServers.Controls.AddRange(new System.Windows.Forms.Control[] { this.txtServer, this.btnAdd, this.lstServers, this.btnRemove });
			this.tabResponses.Text = "Responses";
			this.tabResponses.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblEventType, this.cboEventType, this.lblResponseType, this.cboResponseType, this.pnlResponseOptions });
			this.tabGeneral.Text = "General";
			this.tabGeneral.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblMaxMessages, this.nudMaxMessages, this.lblConsoleFile, this.txtConsoleFile, this.btnBrowse, this.chkLaunchOnStartup });
			this.txtServer.Location = new System.Drawing.Point(8, 12);
			this.txtServer.Size = new System.Drawing.Size(256, 20);
			this.btnAdd.Location = new System.Drawing.Point(272, 10);
			this.btnAdd.Size = new System.Drawing.Size(80, 23);
			this.btnAdd.Text = "&Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.lstServers.Location = new System.Drawing.Point(8, 44);
			this.lstServers.Size = new System.Drawing.Size(256, 180);
			this.btnRemove.Location = new System.Drawing.Point(272, 44);
			this.btnRemove.Size = new System.Drawing.Size(80, 23);
			this.btnRemove.Text = "&Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.lblEventType.Location = new System.Drawing.Point(8, 14);
			this.lblEventType.Size = new System.Drawing.Size(96, 16);
			this.lblEventType.Text = "&Event type:";
			this.cboEventType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboEventType.Location = new System.Drawing.Point(112, 12);
			this.cboEventType.Size = new System.Drawing.Size(160, 21);
			this.cboEventType.SelectedIndexChanged += new System.EventHandler(this.cboEventType_SelectedIndexChanged);
			this.lblResponseType.Location = new System.Drawing.Point(8, 42);
			this.lblResponseType.Size = new System.Drawing.Size(96, 16);
			this.lblResponseType.Text = "Re&sponse:";
			this.cboResponseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboResponseType.Location = new System.Drawing.Point(112, 40);
			this.cboResponseType.Size = new System.Drawing.Size(160, 21);
			this.cboResponseType.SelectedIndexChanged += new System.EventHandler(this.cboResponseType_SelectedIndexChanged);
			this.pnlResponseOptions.Location = new System.Drawing.Point(8, 72);
			this.pnlResponseOptions.Size = new System.Drawing.Size(352, 156);
			this.lblMaxMessages.Location = new System.Drawing.Point(8, 14);
			this.lblMaxMessages.Size = new System.Drawing.Size(240, 16);
			this.lblMaxMessages.Text = "&Maximum messages (0 = no limit):";
			this.nudMaxMessages.Location = new System.Drawing.Point(256, 12);
			this.nudMaxMessages.Maximum = new decimal(int.MaxValue);
			this.nudMaxMessages.Size = new System.Drawing.Size(96, 20);
			this.lblConsoleFile.Location = new System.Drawing.Point(8, 46);
			this.lblConsoleFile.Size = new System.Drawing.Size(240, 16);
			this.lblConsoleFile.Text = "&Console file:";
			this.txtConsoleFile.Location = new System.Drawing.Point(8, 66);
			this.txtConsoleFile.Size = new System.Drawing.Size(312, 20);
			this.btnBrowse.Location = new System.Drawing.Point(326, 64);
			this.btnBrowse.Size = new System.Drawing.Size(26, 23);
			this.btnBrowse.Text = "...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			this.chkLaunchOnStartup.Location = new System.Drawing.Point(8, 100);
			this.chkLaunchOnStartup.Size = new System.Drawing.Size(240, 20);
			this.chkLaunchOnStartup.Text = "&Launch on startup";
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(224, 280);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(309, 280);
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(392, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.tabOptions, this.btnOK, this.btnCancel });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ELM Advisor Options";
			((System.ComponentModel.ISupportInitialize)(this.nudMaxMessages)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		public int MaxNumMessages
		{
			get { return (int)nudMaxMessages.Value; }
		}

		public string ConsoleFile
		{
			get { return txtConsoleFile.Text.Trim(); }
		}

		public ServersCollection Servers
		{
			get { return m_servers; }
		}

		public ResponseCollection Responses
		{
			get { return m_responses; }
		}

		public bool LaunchOnStartup
		{
			get { return chkLaunchOnStartup.Checked; }
		}

		public string HelpTopic
		{
			get { return "Options_" + tabOptions.SelectedTab.Text; }
		}

		private EventLogEntryType SelectedEventType
		{
			get { return s_eventTypes[cboEventType.SelectedIndex]; }
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (txtServer.Text.Trim().Length == 0)
				return;
			Server server = new Server(txtServer.Text.Trim());
			if (!m_servers.Contains(server))
			{
				m_servers.Add(server);
				lstServers.Items.Add(server.Name);
			}
			txtServer.Text = "";
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			int nIndex = lstServers.SelectedIndex;
			if (nIndex < 0)
				return;
			m_servers.Remove(m_servers[nIndex]);
			lstServers.Items.RemoveAt(nIndex);
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "Console files (*.msc)|*.msc|All files (*.*)|*.*";
			openFileDialog.FileName = txtConsoleFile.Text;
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				txtConsoleFile.Text = openFileDialog.FileName;
		}

		private void cboEventType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cboResponseType.SelectedIndex = (int)m_responses[SelectedEventType].ResponseType;
			ShowResponseOptions();
		}

		private void cboResponseType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ResponseType responseType = (ResponseType)cboResponseType.SelectedIndex;
			if (m_responses[SelectedEventType].ResponseType != responseType)
			{
				m_responses.Remove(SelectedEventType);
				m_responses.Add(SelectedEventType, responseType);
			}
			ShowResponseOptions();
		}

		/// <summary>
		/// Shows the option control of the selected event type's response, bound to that response.
		/// </summary>
		private void ShowResponseOptions()
		{
			Response response = m_responses[SelectedEventType];
			foreach (ResponseOptionCtrl ctrl in m_optionCtrls)
			{
				if (ctrl != null)
					ctrl.Visible = false;
			}
			ResponseOptionCtrl ctrlSelected = m_optionCtrls[(int)response.ResponseType];
			if (ctrlSelected != null)
			{
				ctrlSelected.Response = response;
				ctrlSelected.Visible = true;
			}
		}
	}
}
