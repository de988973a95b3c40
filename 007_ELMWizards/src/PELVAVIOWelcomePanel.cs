/*
 * Builds a wizard welcome page with a picture docked along the left edge, two labels and a "Don't
 * show this dialog each time" check box, all placed at fixed positions by InitializeComponent. The
 * constructor runs InitializeComponent first, so the picture box exists before WelcomePicture
 * reads or writes its Image.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ELM.Wizards
{
	public class PELVAVIOWelcomePanel : PELVAVIOBaseUserControl
	{
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.PictureBox picWelcome;
		private System.Windows.Forms.Label lblWelcome2;
		private System.Windows.Forms.CheckBox chkDisableWelcome;
		private System.Windows.Forms.Label lblWelcome1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
            this.picWelcome = new System.Windows.Forms.PictureBox();
            this.lblWelcome2 = new System.Windows.Forms.Label();
            this.chkDisableWelcome = new System.Windows.Forms.CheckBox();
            this.lblWelcome1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picWelcome)).BeginInit();
            this.SuspendLayout();
            // 
            // picWelcome
            // 
            this.picWelcome.Dock = System.Windows.Forms.DockStyle.Left;
            this.picWelcome.Location = new System.Drawing.Point(0, 0);
            this.picWelcome.Name = "picWelcome";
            this.picWelcome.Size = new System.Drawing.Size(164, 254);
            this.picWelcome.TabIndex = 0;
            this.picWelcome.TabStop = false;
            // 
            // lblWelcome2
            // 
            this.lblWelcome2.AutoSize = true;
            this.lblWelcome2.Location = new System.Drawing.Point(230, 133);
            this.lblWelcome2.Name = "lblWelcome2";
            this.lblWelcome2.Size = new System.Drawing.Size(114, 13);
            this.lblWelcome2.TabIndex = 1;
            this.lblWelcome2.Text = "Press Next to continue";
            // 
            // chkDisableWelcome
            // 
            this.chkDisableWelcome.AutoSize = true;
            this.chkDisableWelcome.Location = new System.Drawing.Point(264, 162);
            this.chkDisableWelcome.Name = "chkDisableWelcome";
            this.chkDisableWelcome.Size = new System.Drawing.Size(178, 17);
            this.chkDisableWelcome.TabIndex = 2;
            this.chkDisableWelcome.Text = "Don\'t show this dialog each time";
            this.chkDisableWelcome.UseVisualStyleBackColor = true;
            // 
            // lblWelcome1
            // 
            this.lblWelcome1.AutoSize = true;
            this.lblWelcome1.Location = new System.Drawing.Point(198, 24);
            this.lblWelcome1.Name = "lblWelcome1";
            this.lblWelcome1.Size = new System.Drawing.Size(143, 13);
            this.lblWelcome1.TabIndex = 3;
            this.lblWelcome1.Text = "Welcome to the ELM Wizard";
            // 
            // PELVAVIOWelcomePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblWelcome1);
            this.Controls.Add(this.chkDisableWelcome);
            this.Controls.Add(this.lblWelcome2);
            this.Controls.Add(this.picWelcome);
            this.Name = "PELVAVIOWelcomePanel";
            this.Size = new System.Drawing.Size(482, 254);
            ((System.ComponentModel.ISupportInitialize)(this.picWelcome)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public PELVAVIOWelcomePanel()
		{
			InitializeComponent();
		}

		[Description("The image used for the dialog page"),
		Category("Wizard Control Properties")]
		public Image WelcomePicture
		{
			// A null value clears the picture. An image is drawn unscaled from the top-left corner
			// of the 164-pixel strip and clipped to it.
			get { return picWelcome.Image; }
			set { picWelcome.Image = value; }
		}
	}
}
