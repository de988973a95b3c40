namespace ELM.Common.AtAGlance
{
    partial class ServerAtAGlance
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Browser = new System.Windows.Forms.WebBrowser();
            this.BrowserMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.BrowserMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Browser
            // 
            this.Browser.AllowNavigation = true;
            this.Browser.ContextMenuStrip = this.BrowserMenu;
            this.Browser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser.IsWebBrowserContextMenuEnabled = false;
            this.Browser.Location = new System.Drawing.Point(0, 0);
            this.Browser.MinimumSize = new System.Drawing.Size(20, 20);
            this.Browser.Name = "m_Browser";
            this.Browser.Size = new System.Drawing.Size(248, 228);
            this.Browser.TabIndex = 0;
            this.Browser.WebBrowserShortcutsEnabled = true;
            // 
            // ServerAtAGlance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Browser);
            this.Name = "ServerAtAGlance";
            this.Size = new System.Drawing.Size(248, 228);
            this.BrowserMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
