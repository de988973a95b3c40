/*
 * Panel that edits a PopupWindow's Timeout through one text box bound to that property. It starts
 * with its own PopupWindow; assigning Response swaps in another one and rebinds, so edits go
 * straight into the assigned object.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using ELM.AdvisorClient.Win32Support;

namespace ELM.AdvisorClient
{
	public class PopupWindowOptionsCtrl : ResponseOptionCtrl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtTimeout;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		PopupWindow m_popupResponse = new PopupWindow();

		public PopupWindowOptionsCtrl()
		{
			// SetDataBindings needs txtTimeout, so it runs after InitializeComponent; the binding
			// then replaces the designer text with the timeout, 5000 by default.
			InitializeComponent();
			SetDataBindings();
		}

		protected override void SetDataBindings()
		{
			// Clearing first keeps Text to one binding, since adding a second binding for the same
			// property throws.
			txtTimeout.DataBindings.Clear();
			txtTimeout.DataBindings.Add("Text",m_popupResponse,"Timeout");
		}

		public override Response Response
		{
			get {return m_popupResponse;}

			set
			{
				// Any Response other than a PopupWindow throws InvalidCastException here.
				m_popupResponse = (PopupWindow)value;
				SetDataBindings();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtTimeout = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.txtTimeout);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(232, 144);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Popup Window Options";
			// 
			// txtTimeout
			// 
			this.txtTimeout.Location = new System.Drawing.Point(88, 64);
			this.txtTimeout.Name = "txtTimeout";
			this.txtTimeout.Size = new System.Drawing.Size(128, 20);
			this.txtTimeout.TabIndex = 1;
			this.txtTimeout.Text = "Timeout (in miliseconds?)";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 58);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 30);
			this.label1.TabIndex = 0;
			this.label1.Text = "Timeout in &Milliseconds:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// PopupWindowOptionsCtrl
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "PopupWindowOptionsCtrl";
			this.Size = new System.Drawing.Size(248, 160);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
