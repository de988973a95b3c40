using System;
using System.Drawing;
using System.Windows.Forms;

namespace Valdezo.Utils.Debug
{
	/// <summary>
	/// The dialog MDebug.SendError shows for an error: the error text in a read-only box and a
	/// button that closes it. SameBug tells whether a text is the one the dialog already holds,
	/// so one error is shown once.
	/// </summary>
	public class BugReporter : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox errorText;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Label messageLabel;

		public BugReporter()
		{
			InitializeComponent();
		}

		/// <summary>
		/// True when text is the error the dialog already holds.
		/// </summary>
		public bool SameBug(string text)
		{
			return text != null && text == errorText.Text;
		}

		/// <summary>
		/// Puts the error text into the dialog.
		/// </summary>
		public void SetErrorText(string text)
		{
			errorText.Text = text;
		}

		private void InitializeComponent()
		{
			this.messageLabel = new System.Windows.Forms.Label();
			this.errorText = new System.Windows.Forms.TextBox();
			this.closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			this.messageLabel.Location = new System.Drawing.Point(8, 8);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(376, 20);
			this.messageLabel.Text = "The chart met an error:";
			// 
			// errorText
			// 
			this.errorText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.errorText.Location = new System.Drawing.Point(8, 32);
			this.errorText.Multiline = true;
			this.errorText.Name = "errorText";
			this.errorText.ReadOnly = true;
			this.errorText.ScrollBars = ScrollBars.Vertical;
			this.errorText.Size = new System.Drawing.Size(376, 160);
			// 
			// closeButton
			// 
			this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.closeButton.DialogResult = DialogResult.OK;
			this.closeButton.Location = new System.Drawing.Point(304, 200);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(80, 24);
			this.closeButton.Text = "Close";
			// 
			// BugReporter
			// 
			this.AcceptButton = this.closeButton;
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(392, 232);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.errorText);
			this.Controls.Add(this.closeButton);
			this.Name = "BugReporter";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "ValdezoChart-Error";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
