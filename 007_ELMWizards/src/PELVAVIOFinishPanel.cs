/*
 * A wizard's closing page: a picture docked along the left edge and a fixed completion message to
 * its right. The hosting wizard supplies the picture through FinishPicture, and the message
 * label's text is only set in InitializeComponent.
 */
using System.Drawing.Design;
using System.ComponentModel.Design;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.Win32;

namespace ELM.Wizards
{
    public class PELVAVIOFinishPanel : PELVAVIOBaseUserControl
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Auto-sized label that holds the completion text, placed to the right of the
        /// 188-pixel-wide picture.
        /// </summary>
        private System.Windows.Forms.Label lblFinish;
        /// <summary>
        /// Docked left, so it fills the page height and pushes nothing else aside.
        /// </summary>
        private System.Windows.Forms.PictureBox picFinish;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit dispose; the child controls
            // are disposed by the base Control.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblFinish = new System.Windows.Forms.Label();
            this.picFinish = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picFinish)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFinish
            // 
            this.lblFinish.AutoSize = true;
            this.lblFinish.Location = new System.Drawing.Point(214, 88);
            this.lblFinish.Name = "lblFinish";
            this.lblFinish.Size = new System.Drawing.Size(219, 13);
            this.lblFinish.TabIndex = 18;
            this.lblFinish.Text = "You have successfully completed the wizard.";
            // 
            // picFinish
            // 
            this.picFinish.Dock = System.Windows.Forms.DockStyle.Left;
            this.picFinish.Location = new System.Drawing.Point(0, 0);
            this.picFinish.Name = "picFinish";
            this.picFinish.Size = new System.Drawing.Size(188, 254);
            this.picFinish.TabIndex = 17;
            this.picFinish.TabStop = false;
            // 
            // PELVAVIOFinishPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblFinish);
            this.Controls.Add(this.picFinish);
            this.Name = "PELVAVIOFinishPanel";
            this.Size = new System.Drawing.Size(482, 254);
            ((System.ComponentModel.ISupportInitialize)(this.picFinish)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion	

        /// <summary>
        /// InitializeComponent must run first, because FinishPicture reads and writes picFinish.
        /// </summary>
        public PELVAVIOFinishPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        [
            Category("Wizard Control Properties"),
            Description("The image used for the dialog page")
        ]
        public Image FinishPicture
        {
            // Returns null until an image has been assigned.
            get { return picFinish.Image; }
            set { picFinish.Image = value; }
        }

    }
}
