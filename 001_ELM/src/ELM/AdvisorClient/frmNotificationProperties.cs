/*
 * Shows the fields of the grid's current notification row, read-only, with Previous and Next
 * moving the grid's own position through the rows in view.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ELM.AdvisorClient
{
	public class frmNotificationProperties : System.Windows.Forms.Form
	{
		private static readonly string[] s_fields = new string[] {
			"Date/Time", "TimeWritten", "Type", "EventTypeDescription", "Server", "ServerName",
			"Computer", "MachineName", "Source", "Source", "Category", "Category", "Event ID", "EventID",
			"User", "UserName", "Message", "Message", "Description", "Description" };

		private CurrencyManager m_currencyManager;
		private string[] m_fields;
		private TextBox[] m_textBoxes;
		private Button btnPrevious;
		private Button btnNext;
		private Button btnClose;

		public frmNotificationProperties(CurrencyManager currencyManager) : this(currencyManager, "Notification Properties", s_fields)
		{
		}

		/// <param name="fields">Pairs of a caption and the column it shows.</param>
		protected frmNotificationProperties(CurrencyManager currencyManager, string sTitle, string[] fields)
		{
			m_currencyManager = currencyManager;
			m_fields = fields;
			InitializeComponent(sTitle);
			ShowCurrentRow();
		}

		private void InitializeComponent(string sTitle)
		{
			int nFields = m_fields.Length / 2;
			m_textBoxes = new TextBox[nFields];
			this.SuspendLayout();
			for (int i = 0; i < nFields; i++)
			{
				bool bLast = (i == nFields - 1);
				Label label = new Label();
				label.Location = new System.Drawing.Point(8, 12 + i * 26);
				label.Size = new System.Drawing.Size(80, 16);
				label.Text = m_fields[i * 2] + ":";
				m_textBoxes[i] = new TextBox();
				m_textBoxes[i].Location = new System.Drawing.Point(96, 10 + i * 26);
				m_textBoxes[i].Size = new System.Drawing.Size(320, bLast ? 96 : 20);
				m_textBoxes[i].Multiline = bLast;
				m_textBoxes[i].ScrollBars = bLast ? ScrollBars.Vertical : ScrollBars.None;
				m_textBoxes[i].ReadOnly = true;
				this.Controls.Add(label);
				this.Controls.Add(m_textBoxes[i]);
			}
			int nTop = 10 + nFields * 26 + 80;
			this.btnPrevious = new Button();
			this.btnPrevious.Location = new System.Drawing.Point(96, nTop);
			this.btnPrevious.Size = new System.Drawing.Size(75, 23);
			this.btnPrevious.Text = "&Previous";
			this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
			this.btnNext = new Button();
			this.btnNext.Location = new System.Drawing.Point(180, nTop);
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.Text = "&Next";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			this.btnClose = new Button();
			this.btnClose.DialogResult = DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(341, nTop);
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.Text = "Close";
			this.Controls.Add(this.btnPrevious);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnClose);
			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(428, nTop + 33);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = sTitle;
			this.ResumeLayout(false);
		}

		private void ShowCurrentRow()
		{
			DataRowView dataRowView = m_currencyManager.Count > 0 ? (DataRowView)m_currencyManager.Current : null;
			for (int i = 0; i < m_textBoxes.Length; i++)
				m_textBoxes[i].Text = (dataRowView == null) ? "" : Convert.ToString(dataRowView[m_fields[i * 2 + 1]]);
			btnPrevious.Enabled = m_currencyManager.Position > 0;
			btnNext.Enabled = m_currencyManager.Position < m_currencyManager.Count - 1;
		}

		private void btnPrevious_Click(object sender, System.EventArgs e)
		{
			m_currencyManager.Position--;
			ShowCurrentRow();
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			m_currencyManager.Position++;
			ShowCurrentRow();
		}
	}
}
