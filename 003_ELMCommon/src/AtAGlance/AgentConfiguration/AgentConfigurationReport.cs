/*
 * Shows a configuration report for one agent in a hosted web browser. AddContainers loads the XML
 * report definition from a per-user file, or from an embedded resource if that fails, and makes
 * sure the definition has an entry for the current agent. It then lets the user edit the
 * definition in the settings dialog, saves it back, creates the ReportDisplay and navigates the
 * browser. The Properties menu item repeats the edit-and-save step and refreshes that display, so
 * it depends on AddContainers having run first. Agent should be set before AddContainers, since
 * setting it triggers base initialisation and supplies the agent name.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using ELM.Common.HTML;
using ELM.Common.Utils;

namespace ELM.Common.AtAGlance.AgentConfiguration
{
	public class AgentConfigurationReport : ELM.Common.AtAGlance.BaseAtAGlance
	{
		#region EventHandlers

		public override void AddContainers(ELM.Common.Session sSession, WebBrowser WebBrowser)
		{
			string title = string.Format("{0} <P>{1} - Configuration Report <//P>", this.Session.ITNTSession.ItemName, Agent.ItemName);
			LeftHeaderTitle = title;

			try
			{ 
				// Any failure to read the saved file, including a missing file on first use, falls
				// through to the embedded default definition.
				m_pxmlReportDefinition.Load(DefinitionFileName);
			}
			catch
			{
				m_pxmlReportDefinition.LoadXml(ELM.Common.Utils.XmlHelper.LoadResourceString(@"res://tntlen.dll/elmConfigurationReportDefinition.xml"));
			}

			if (m_pITNTAgent == null)
				return;

			// XPathLiteral quotes the agent name so that names containing apostrophes or quotes
			// still form a valid predicate; an agent element is appended under the document root
			// only when none matches, so repeated runs never add duplicates.
			if (m_pxmlReportDefinition.SelectSingleNode(string.Format("//agent[@name={0}]", XmlHelper.XPathLiteral(m_pITNTAgent.ItemName))) == null)
			{
				System.Xml.XmlNode xmlAgentNode = m_pxmlReportDefinition.CreateElement("agent");
				System.Xml.XmlNode xmlNameNode = m_pxmlReportDefinition.CreateAttribute("name");

				xmlNameNode.Value = m_pITNTAgent.ItemName;

				xmlAgentNode.Attributes.SetNamedItem(xmlNameNode);

				m_pxmlReportDefinition.SelectSingleNode("/*").AppendChild(xmlAgentNode);
			}

			AgentConfigurationReportSettings dlgAgentConfigurationReportSettings = new AgentConfigurationReportSettings(m_pxmlReportDefinition);
            dlgAgentConfigurationReportSettings.Session = this.Session;			

            // Cancelling the first settings dialog closes the hosting form, and nothing is saved
            // or displayed.
            if (dlgAgentConfigurationReportSettings.ShowDialog() != DialogResult.OK)
			{
				this.ParentForm.Close();
				return;
			}

			// The folder under %APPDATA% may not exist on first run, and Save would fail without
			// it.
			System.IO.FileInfo fiReportDefinition = new System.IO.FileInfo(DefinitionFileName);

			if (fiReportDefinition.Directory.Exists == false)
                fiReportDefinition.Directory.Create();

			m_pxmlReportDefinition.Save(DefinitionFileName);
			
			m_ReportDisplay = new ReportDisplay(this);
			m_ReportDisplay.ContextMenuStrip = browserMenu;

			Browser.Navigate(BaseAtAGlance.ELMUIHtmlFullPath);
		}


		#endregion 

		#region Constructor

		public AgentConfigurationReport()
		{
			InitializeComponent();
		}

		#endregion 

		#region event handlers

		#region menu event handlers

		private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ELM.Common.AtAGlance.AgentConfiguration.AgentConfigurationReportSettings	dlgAgentConfigurationReportSettings = new ELM.Common.AtAGlance.AgentConfiguration.AgentConfigurationReportSettings(m_pxmlReportDefinition);

			dlgAgentConfigurationReportSettings.Session = this.Session;
			// Only an accepted dialog saves the definition and refreshes the display created in
			// AddContainers.
			if (dlgAgentConfigurationReportSettings.ShowDialog() == DialogResult.OK)
			{
				m_pxmlReportDefinition.Save(DefinitionFileName);
				m_ReportDisplay.Refresh();
			}
		}

		#endregion 

		private void closeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.ParentForm.Close();
		}

		#endregion

		#region Properties

		public override	ELM.Common.Session	Session
		{
			get
			{
				return base.Session;
			}
			set
			{
				 base.Session = value;
			}
		}

		public TNTAELib.ITNTAgent4 Agent
		{
			get
			{
				return m_pITNTAgent;
			}
			set
			{
				// Every assignment re-runs the base initialisation, not just the first one.
				m_pITNTAgent = value;

				InitializeBaseAtAGlance();
			}
		}

		private string	DefinitionFileName
		{
			get
			{
				// Expanded on every access, so it points into the current user's application data
				// folder.
				return System.Environment.ExpandEnvironmentVariables(@"%APPDATA%\ELM\elmAgentConfigurationReportDefinition.xml");
			}
		}

		public XmlDocument XmlReportDefinition
		{
			set
			{
				m_pxmlReportDefinition = value;
			}
			get
			{
				return m_pxmlReportDefinition;
			}
		}

		#endregion 

		#region Members

		private	ELM.Common.AtAGlance.AgentConfiguration.ReportDisplay	m_ReportDisplay = null;
		private	XmlDocument										m_pxmlReportDefinition = new XmlDocument();

		TNTAELib.ITNTAgent4							m_pITNTAgent = null;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ContextMenuStrip browserMenu;
		private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printpreviewMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveasMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

		#endregion 

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Browser = new System.Windows.Forms.WebBrowser();
			this.browserMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printpreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveasMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.browserMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// WebBrowser
			// 
			this.Browser.ContextMenuStrip = this.browserMenu;
			this.Browser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Browser.Location = new System.Drawing.Point(0, 0);
			this.Browser.MinimumSize = new System.Drawing.Size(20, 20);
			this.Browser.Name = "WebBrowser";
			this.Browser.Size = new System.Drawing.Size(150, 150);
			this.Browser.TabIndex = 0;
			this.Browser.WebBrowserShortcutsEnabled = true;
			// 
			// browserMenu
			// 
			this.browserMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.propertiesToolStripMenuItem,
				this.toolStripSeparator1,
				this.printMenuItem,
				this.printpreviewMenuItem,
				this.saveasMenuItem,
				this.toolStripSeparator2,
				this.closeToolStripMenuItem});
			this.browserMenu.Name = "browserMenu";
			this.browserMenu.Size = new System.Drawing.Size(161, 126);
			// 
			// propertiesToolStripMenuItem
			// 
			this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
			this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.propertiesToolStripMenuItem.Text = "Properties...";
			this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(157, 6);
			// 
			// printMenuItem
			// 
			this.printMenuItem.Name = "printMenuItem";
			this.printMenuItem.Size = new System.Drawing.Size(160, 22);
			this.printMenuItem.Text = "Print...";
			this.printMenuItem.Click += new System.EventHandler(this.printMenuItem_Click);
			// 
			// printpreviewMenuItem
			// 
			this.printpreviewMenuItem.Name = "printpreviewMenuItem";
			this.printpreviewMenuItem.Size = new System.Drawing.Size(160, 22);
			this.printpreviewMenuItem.Text = "Print Preview...";
			this.printpreviewMenuItem.Click += new System.EventHandler(this.printpreviewMenuItem_Click);
			// 
			// saveasMenuItem
			// 
			this.saveasMenuItem.Name = "saveasMenuItem";
			this.saveasMenuItem.Size = new System.Drawing.Size(160, 22);
			this.saveasMenuItem.Text = "Save As...";
			this.saveasMenuItem.Click += new System.EventHandler(this.saveasMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(157, 6);
			// 
			// closeToolStripMenuItem
			// 
			this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			this.closeToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.closeToolStripMenuItem.Text = "Close";
			this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
			// 
			// AgentConfigurationReport
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.Browser);
			this.Name = "AgentConfigurationReport";
			this.browserMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
