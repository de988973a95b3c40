/*
 * Shows a monitored agent's system information in the inherited browser, with a context menu built
 * in InitializeComponent. Setting Agent clears the page, reinitialises the base view and navigates
 * to the shared HTML page. AddContainers swaps in a fresh SystemInformationContainer that shares
 * the filter, compare and context menus, then fills the Tools submenu for the agent. The
 * Properties and Configuration Report items both act on that same agent.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ELM.Common.AtAGlance.AgentConfiguration;
using ELM.Common.Utils;
using TNTAELib;
using TNTCMNLib;

namespace ELM.Common.AtAGlance
{
	[Guid("AB037FC1-D627-4450-8EAA-DB9594A483BD")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class SystemInformationAtAGlance : BaseAtAGlance
	{
		/// <summary>
		/// The container now shown. Each AddContainers call disposes it before building a new one,
		/// so only one exists at a time.
		/// </summary>
		private SystemInformationContainer m_pViewerDisplay;
		private TNTAELib.ITNTAgent4 m_pITNTAgent;
		protected System.Windows.Forms.ContextMenuStrip browserMenu;
		protected System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem viewSourceToolStripMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem viewConfigurationReportToolStripMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem filterMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem compareMenuItem;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public override Session Session
		{
			get  { return base.Session;  }
			set
			{
				base.Session = value;
			}
		}
		
		public TNTAELib.ITNTAgent4 Agent
		{
			get { return m_pITNTAgent; }
			set
			{
				m_pITNTAgent = value;
				// A null agent skips the clearing and reinitialising but still navigates the
				// browser.
				if (value != null)
				{
					// Document is null until the first navigation, so there is nothing to clear on
					// the first assignment.
					if (Browser.Document != null)
						Browser.Document.Body.InnerHtml = "";

					InitializeBaseAtAGlance();
				}
				this.Browser.Navigate(BaseAtAGlance.ELMUIHtmlFullPath);
			}
		}

		public SystemInformationAtAGlance()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public override void AddContainers(Session sSession, WebBrowser WebBrowser)
		{
			string strLeft;

			try
			{
				if (m_pViewerDisplay != null)
				{
					m_pViewerDisplay.Dispose();
					m_pViewerDisplay = null;
				}

				strLeft = string.Format("<B>System Information</B> - {0}", Agent.ItemName);
				LeftHeaderTitle = strLeft;

				m_pViewerDisplay = new SystemInformationContainer(this, filterMenuItem, compareMenuItem, browserMenu);
				m_pViewerDisplay.ContextMenuStrip = browserMenu;

				this.Add(m_pViewerDisplay);
			}
			catch (Exception ex)
			{
				// On any failure while building the container, the context menus are detached from
				// both the browser and this control.
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				Browser.ContextMenuStrip = null;
				this.ContextMenuStrip = null;
				return;
			}

			// This step runs only when the try block succeeded, and it reads m_pITNTAgent directly.
			ToolsMenu ToolsMenu = new ToolsMenu(m_pITNTAgent.ItemName);
			ToolsMenu.AddMenuItems(toolsToolStripMenuItem);
		}

		private void PropertiesMenuItem_Click(object sender, EventArgs e)
        {
			this.Session.DoWizardEditItem((ITNTItem)m_pITNTAgent);
        }

        /// <summary>
        /// Each click opens a new non-modal 600x600 window with the report docked to fill it, bound
        /// to this session and agent.
        /// </summary>
        protected void viewConfigurationReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
			AgentConfigurationReport ReportControl;
			System.Windows.Forms.Form ReportViewerForm;

			ReportControl = new AgentConfigurationReport();
			ReportControl.Session = this.Session;
			ReportControl.Agent = m_pITNTAgent;
			ReportControl.Dock = DockStyle.Fill;
			ReportViewerForm = new System.Windows.Forms.Form();
            ReportViewerForm.ShowIcon = true;
			ReportViewerForm.ShowInTaskbar = true;
			ReportViewerForm.Size = new System.Drawing.Size(600, 600);
			ReportViewerForm.Controls.Add(ReportControl);
			ReportViewerForm.Text = "Configuration Report";
			ReportViewerForm.Show();
		}
        
		/// <summary>
		/// Wired to the Properties item; opens the session's edit wizard on the agent, cast to
		/// ITNTItem.
		/// </summary>
		protected override void propertiesMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Session.DoWizardEditItem((ITNTItem)m_pITNTAgent);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not during
			// finalisation.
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
            this.components = new System.ComponentModel.Container();
            this.Browser = new System.Windows.Forms.WebBrowser();
            this.browserMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewConfigurationReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compareMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem saveasMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem printpreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem allToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem addedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem changedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem deletedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem PropertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.browserMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(195, 6);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(195, 6);
            // 
            // saveasMenuItem
            // 
            saveasMenuItem.Name = "saveasMenuItem";
            saveasMenuItem.Size = new System.Drawing.Size(198, 22);
            saveasMenuItem.Text = "Save As...";
            saveasMenuItem.Click += new System.EventHandler(this.saveasMenuItem_Click);
            // 
            // printMenuItem
            // 
            printMenuItem.Name = "printMenuItem";
            printMenuItem.Size = new System.Drawing.Size(198, 22);
            printMenuItem.Text = "Print...";
            printMenuItem.Click += new System.EventHandler(this.printMenuItem_Click);
            // 
            // printpreviewMenuItem
            // 
            printpreviewMenuItem.Name = "printpreviewMenuItem";
            printpreviewMenuItem.Size = new System.Drawing.Size(198, 22);
            printpreviewMenuItem.Text = "Print Preview...";
            printpreviewMenuItem.Click += new System.EventHandler(this.printpreviewMenuItem_Click);
            // 
            // WebBrowser
            // 
            this.Browser.AllowNavigation = true;
            this.Browser.ContextMenuStrip = this.browserMenu;
            this.Browser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser.IsWebBrowserContextMenuEnabled = false;
            this.Browser.Location = new System.Drawing.Point(0, 0);
            this.Browser.MinimumSize = new System.Drawing.Size(20, 20);
            this.Browser.Name = "WebBrowser";
            this.Browser.Size = new System.Drawing.Size(248, 228);
            this.Browser.TabIndex = 0;
            this.Browser.WebBrowserShortcutsEnabled = true;
            // 
            // browserMenu
            // 
            this.browserMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            PropertiesMenuItem,
            toolStripSeparator1,
            this.filterMenuItem,
            this.viewConfigurationReportToolStripMenuItem,
            this.compareMenuItem,
            toolStripSeparator3,
            this.toolsToolStripMenuItem,
            toolStripSeparator2,
            printMenuItem,
            printpreviewMenuItem,
            saveasMenuItem,
            this.viewSourceToolStripMenuItem});
            this.browserMenu.Name = "browserMenu";
            this.browserMenu.Size = new System.Drawing.Size(199, 242);
            // 
            // viewConfigurationReportToolStripMenuItem
            // 
            this.viewConfigurationReportToolStripMenuItem.Name = "viewConfigurationReportToolStripMenuItem";
            this.viewConfigurationReportToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.viewConfigurationReportToolStripMenuItem.Text = "Configuration Report...";
            this.viewConfigurationReportToolStripMenuItem.Click += new System.EventHandler(this.viewConfigurationReportToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(195, 6);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // viewSourceToolStripMenuItem
            // 
            this.viewSourceToolStripMenuItem.Name = "viewSourceToolStripMenuItem";
            this.viewSourceToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.viewSourceToolStripMenuItem.Text = "View Source";
            this.viewSourceToolStripMenuItem.Click += new System.EventHandler(this.viewSourceToolStripMenuItem_Click);
            // 
            // filterMenuItem
            // 
            this.filterMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            allToolStripMenuItem,
            toolStripSeparator4,
            addedToolStripMenuItem,
            changedToolStripMenuItem,
            deletedToolStripMenuItem,
            toolStripSeparator5,
            resetToolStripMenuItem});
            this.filterMenuItem.Name = "filterMenuItem";
            this.filterMenuItem.Size = new System.Drawing.Size(198, 22);
            this.filterMenuItem.Text = "Filter";
            // 
            // allToolStripMenuItem
            // 
            allToolStripMenuItem.Name = "allToolStripMenuItem";
            allToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            allToolStripMenuItem.Text = "All";
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(149, 6);
            // 
            // addedToolStripMenuItem
            // 
            addedToolStripMenuItem.Name = "addedToolStripMenuItem";
            addedToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            addedToolStripMenuItem.Text = "Added";
            // 
            // changedToolStripMenuItem
            // 
            changedToolStripMenuItem.Name = "changedToolStripMenuItem";
            changedToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            changedToolStripMenuItem.Text = "Changed";
            // 
            // deletedToolStripMenuItem
            // 
            deletedToolStripMenuItem.Name = "deletedToolStripMenuItem";
            deletedToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            deletedToolStripMenuItem.Text = "Deleted";
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(149, 6);
            // 
            // resetToolStripMenuItem
            // 
            resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            resetToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            resetToolStripMenuItem.Text = "Reset";
            // 
            // PropertiesMenuItem
            // 
            PropertiesMenuItem.Name = "PropertiesMenuItem";
            PropertiesMenuItem.ShowShortcutKeys = false;
            PropertiesMenuItem.Size = new System.Drawing.Size(198, 22);
            PropertiesMenuItem.Text = "Properties...";
            PropertiesMenuItem.Click += new System.EventHandler(this.propertiesMenuItem_Click);
            // 
            // compareMenuItem 
            // 
            this.compareMenuItem.Name = "compareMenuItem";
            this.compareMenuItem.Size = new System.Drawing.Size(198, 22);
            this.compareMenuItem.Text = "Compare";
            // 
            // SystemInformationAtAGlance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Browser);
            this.Name = "AgentConfigurationViewer";
            this.Size = new System.Drawing.Size(248, 228);
            this.browserMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion // Component Designer generated code
	}
}
