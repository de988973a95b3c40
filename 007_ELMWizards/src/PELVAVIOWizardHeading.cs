/*
 * A wizard page banner: a white panel docked to the top that shows a bold title with a smaller
 * description below it. Title and Description read and write the two labels directly, so the
 * banner's text is whatever the hosting page last assigned. The designer placeholder text remains
 * visible until those properties are set.
 */
using System.Drawing.Design;
using System.ComponentModel.Design;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.Win32;

namespace ELM.Wizards
{
    public class PELVAVIOWizardHeading : PELVAVIOBaseUserControl
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds both labels. Because it is docked to the top, the banner stretches to the width of
        /// the host while staying 67 pixels high.
        /// </summary>
        private System.Windows.Forms.Panel pnlHeading;
        /// <summary>
        /// Sits at (16, 29), indented under the title, and auto-sizes to its text.
        /// </summary>
        private System.Windows.Forms.Label lblHeadingDesc;
        /// <summary>
        /// Bold 10-point label at (3, 8) in the system hot-track colour.
        /// </summary>
        private System.Windows.Forms.Label lblHeadingTitle;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.pnlHeading = new System.Windows.Forms.Panel();
            this.lblHeadingDesc = new System.Windows.Forms.Label();
            this.lblHeadingTitle = new System.Windows.Forms.Label();
            this.pnlHeading.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeading
            // 
            this.pnlHeading.BackColor = System.Drawing.Color.White;
            this.pnlHeading.Controls.Add(this.lblHeadingDesc);
            this.pnlHeading.Controls.Add(this.lblHeadingTitle);
            this.pnlHeading.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeading.Location = new System.Drawing.Point(0, 0);
            this.pnlHeading.Name = "pnlHeading";
            this.pnlHeading.Size = new System.Drawing.Size(576, 67);
            this.pnlHeading.TabIndex = 7;
            // 
            // lblHeadingDesc
            // 
            this.lblHeadingDesc.AutoSize = true;
            this.lblHeadingDesc.Location = new System.Drawing.Point(16, 29);
            this.lblHeadingDesc.Name = "lblHeadingDesc";
            this.lblHeadingDesc.Size = new System.Drawing.Size(82, 13);
            this.lblHeadingDesc.TabIndex = 1;
            this.lblHeadingDesc.Text = "lblHeadingDesc";
            // 
            // lblHeadingTitle
            // 
            this.lblHeadingTitle.AutoSize = true;
            this.lblHeadingTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeadingTitle.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblHeadingTitle.Location = new System.Drawing.Point(3, 8);
            this.lblHeadingTitle.Name = "lblHeadingTitle";
            this.lblHeadingTitle.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.lblHeadingTitle.Size = new System.Drawing.Size(122, 17);
            this.lblHeadingTitle.TabIndex = 0;
            this.lblHeadingTitle.Text = "lblHeadingTitle";
            // 
            // PELVAVIOWizardHeading
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlHeading);
            this.Name = "PELVAVIOWizardHeading";
            this.Size = new System.Drawing.Size(576, 67);
            this.pnlHeading.ResumeLayout(false);
            this.pnlHeading.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public PELVAVIOWizardHeading()
        {
            // Creates the labels that Title and Description depend on.
            InitializeComponent();
        }

        #region Public Properties

        /// <summary>
        /// Passes straight through to the title label, with no caching.
        /// </summary>
        public string Title
        {
            get { return lblHeadingTitle.Text; }
            set { lblHeadingTitle.Text = value; }
        }

        /// <summary>
        /// Passes straight through to the description label.
        /// </summary>
        public string Description
        {
            get { return lblHeadingDesc.Text; }
            set { lblHeadingDesc.Text = value; }
        }

        #endregion

    }
}
