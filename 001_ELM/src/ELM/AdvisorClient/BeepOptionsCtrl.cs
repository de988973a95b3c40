/*
 * Panel that edits a BeepResponse through four text boxes bound to its Frequency, Duration, Delay
 * and Repeat properties. It starts with its own BeepResponse; setting Response swaps in another
 * one and rebinds all four boxes. Edits then go directly into the assigned object, and Response
 * returns that same object.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;

namespace ELM.AdvisorClient
{
	public class BeepOptionsCtrl : ResponseOptionCtrl
	{
		private System.Windows.Forms.GroupBox grpBeepOptions;
		private System.Windows.Forms.TextBox txtDelay;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtRepeat;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtDuration;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtFrequency;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		BeepResponse m_beepResponse = new BeepResponse();

		public BeepOptionsCtrl()
		{
			// SetDataBindings needs the text boxes, so it runs after InitializeComponent.
			InitializeComponent();
			SetDataBindings();
		}

		protected override void SetDataBindings()
		{
			// Each box's bindings are cleared before adding, because a second binding to the same
			// Text property throws; this lets SetDataBindings run again whenever Response changes.
			txtFrequency.DataBindings.Clear();
			txtFrequency.DataBindings.Add("Text",m_beepResponse,"Frequency");
			txtDuration.DataBindings.Clear();
			txtDuration.DataBindings.Add("Text",m_beepResponse,"Duration");
			txtDelay.DataBindings.Clear();
			txtDelay.DataBindings.Add("Text",m_beepResponse,"Delay");
			txtRepeat.DataBindings.Clear();
			txtRepeat.DataBindings.Add("Text",m_beepResponse,"Repeat");
		}

		public override Response Response
		{
			get {return m_beepResponse;}

			set
			{
				// Throws InvalidCastException when given any other response type.
				m_beepResponse = (BeepResponse)value;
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
			this.grpBeepOptions = new System.Windows.Forms.GroupBox();
			this.txtDelay = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtRepeat = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtDuration = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtFrequency = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.grpBeepOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpBeepOptions
			// 
			this.grpBeepOptions.Controls.Add(this.txtDelay);
			this.grpBeepOptions.Controls.Add(this.label4);
			this.grpBeepOptions.Controls.Add(this.txtRepeat);
			this.grpBeepOptions.Controls.Add(this.label3);
			this.grpBeepOptions.Controls.Add(this.txtDuration);
			this.grpBeepOptions.Controls.Add(this.label2);
			this.grpBeepOptions.Controls.Add(this.txtFrequency);
			this.grpBeepOptions.Controls.Add(this.label1);
			this.grpBeepOptions.Location = new System.Drawing.Point(8, 8);
			this.grpBeepOptions.Name = "grpBeepOptions";
			this.grpBeepOptions.Size = new System.Drawing.Size(232, 144);
			this.grpBeepOptions.TabIndex = 8;
			this.grpBeepOptions.TabStop = false;
			this.grpBeepOptions.Text = "Beep Options";
			// 
			// txtDelay
			// 
			this.txtDelay.Location = new System.Drawing.Point(80, 104);
			this.txtDelay.Name = "txtDelay";
			this.txtDelay.Size = new System.Drawing.Size(80, 20);
			this.txtDelay.TabIndex = 15;
			this.txtDelay.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 104);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 16);
			this.label4.TabIndex = 14;
			this.label4.Text = "&Delay:";
			// 
			// txtRepeat
			// 
			this.txtRepeat.Location = new System.Drawing.Point(80, 80);
			this.txtRepeat.Name = "txtRepeat";
			this.txtRepeat.Size = new System.Drawing.Size(80, 20);
			this.txtRepeat.TabIndex = 13;
			this.txtRepeat.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 16);
			this.label3.TabIndex = 12;
			this.label3.Text = "&Repeat:";
			// 
			// txtDuration
			// 
			this.txtDuration.Location = new System.Drawing.Point(80, 56);
			this.txtDuration.Name = "txtDuration";
			this.txtDuration.Size = new System.Drawing.Size(80, 20);
			this.txtDuration.TabIndex = 11;
			this.txtDuration.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 10;
			this.label2.Text = "&Duration:";
			// 
			// txtFrequency
			// 
			this.txtFrequency.Location = new System.Drawing.Point(80, 32);
			this.txtFrequency.Name = "txtFrequency";
			this.txtFrequency.Size = new System.Drawing.Size(80, 20);
			this.txtFrequency.TabIndex = 9;
			this.txtFrequency.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 8;
			this.label1.Text = "&Frequency:";
			// 
			// BeepOptionsCtrl
			// 
			this.Controls.Add(this.grpBeepOptions);
			this.Name = "BeepOptionsCtrl";
			this.Size = new System.Drawing.Size(248, 160);
			this.grpBeepOptions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
