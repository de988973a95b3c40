/*
 * Edits a SoundFileResponse through two text boxes, one bound to its FileName and one to its
 * Volume, plus a browse button that fills in the file name from a file dialog. The bindings point
 * at whichever response object is current. So whenever that object is replaced through the
 * Response property or changed in code by the browse button, SetDataBindings rebuilds them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ELM.AdvisorClient
{
	/// <summary>
	/// This is the class that contains the special sound file options for
	/// our dlgpopupmanager and our dlgmessagepopupoption dialogs.
	/// </summary>
	public class SoundFileOptionsCtrl : ELM.AdvisorClient.ResponseOptionCtrl
	{
        private System.Windows.Forms.GroupBox grpSoundFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtVolume;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Button cmdBrowse;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// This is the sound file response being displayed/edited by this control.
        /// </summary>
        private SoundFileResponse m_soundResponse = new SoundFileResponse();
		
		public SoundFileOptionsCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Must run after InitializeComponent has created the text boxes. It binds them to the
            // empty response created by the field initializer.
            SetDataBindings();
		}

        /// <summary>
        /// This is the override of the ResponseOptionCtrl routine 
        /// to set the databindings in the sound file options.
        /// </summary>
        protected override void SetDataBindings()
        {
            // Clearing first avoids adding a second Text binding to the same control, which
            // Windows Forms rejects with an exception.
            txtFileName.DataBindings.Clear();
            txtFileName.DataBindings.Add("Text", m_soundResponse, "FileName");

            //Worka around:  Sets the cursor to the end of the file name box.
            txtFileName.SelectionStart = txtFileName.Text.Length;

            txtVolume.DataBindings.Clear();
            // Volume is an int property, so the binding converts between its value and the box's
            // text.
            txtVolume.DataBindings.Add("Text", m_soundResponse, "Volume");

        }

        /// <summary>
        /// Override to the IXLENO.Response call to provide an accessor for the 
        /// sound file response.
        /// </summary>
        public override ELM.AdvisorClient.Response Response
        {
            get
            {
                return m_soundResponse;
            }

            set
            {
                // The cast throws if a response of another type is assigned. On success, the
                // bindings are rebuilt to point at the new object.
                m_soundResponse = (SoundFileResponse)value;
                SetDataBindings();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here; the rest is left to the base class.
            if( disposing )
            {
                if (components != null) 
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
        private void InitializeComponent() {
            this.grpSoundFile = new System.Windows.Forms.GroupBox();
            this.txtVolume = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.grpSoundFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSoundFile
            // 
            this.grpSoundFile.Controls.Add(this.txtVolume);
            this.grpSoundFile.Controls.Add(this.label2);
            this.grpSoundFile.Controls.Add(this.cmdBrowse);
            this.grpSoundFile.Controls.Add(this.txtFileName);
            this.grpSoundFile.Controls.Add(this.label1);
            this.grpSoundFile.Location = new System.Drawing.Point(8, 8);
            this.grpSoundFile.Name = "grpSoundFile";
            this.grpSoundFile.Size = new System.Drawing.Size(232, 144);
            this.grpSoundFile.TabIndex = 0;
            this.grpSoundFile.TabStop = false;
            this.grpSoundFile.Text = "Sound File Options";
            // 
            // txtVolume
            // 
            this.txtVolume.Location = new System.Drawing.Point(72, 96);
            this.txtVolume.Name = "txtVolume";
            this.txtVolume.Size = new System.Drawing.Size(144, 20);
            this.txtVolume.TabIndex = 4;
            this.txtVolume.Text = "Volume?";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 98);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "&Volume:";
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Location = new System.Drawing.Point(200, 56);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(22, 20);
            this.cmdBrowse.TabIndex = 2;
            this.cmdBrowse.Text = "...";
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(16, 56);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(184, 20);
            this.txtFileName.TabIndex = 1;
            this.txtFileName.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "&File Name:";
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "wav";
            this.openFileDialog.Filter = "Sound files (*.wav)|*.wav|All files (*.*)|*.*";
            this.openFileDialog.Title = "Select sound file";
            // 
            // SoundFileOptionsCtrl
            // 
            this.Controls.Add(this.grpSoundFile);
            this.Name = "SoundFileOptionsCtrl";
            this.Size = new System.Drawing.Size(248, 160);
            this.grpSoundFile.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        private void cmdBrowse_Click(object sender, System.EventArgs e)
        {
            // A result other than OK leaves the response and the text box unchanged.
            DialogResult dlgResult = openFileDialog.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                // The path is written to the response directly, and rebinding then refreshes the
                // text box from it.
                m_soundResponse.FileName = openFileDialog.FileName;
                SetDataBindings();
            }
        }

    }
}
