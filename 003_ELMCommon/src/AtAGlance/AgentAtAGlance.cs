/*
 * Specialises the at-a-glance page for a single agent. Setting Agent stores it, renames the menu
 * entry and rebuilds the whole page. AddContainers then chooses the content from DisplayStyle and
 * the session's license and alert properties. Every container it adds gets the same context menu,
 * built in CreateAtAGlanceMenu, with agent-specific Properties and tool entries. DisplayStyle and
 * Session must therefore be set before Agent, because the rebuild reads them at that moment.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ELM.Common.Utils;
using mshtml;
using ELM.Common.AtAGlance.Containers;
using TNTCMNLib;
using CalbeNia.ELM;
using TNTAELib;

namespace ELM.Common.AtAGlance
{
	/// <summary>
	/// Summary description for AgentAtAGlance.
	/// </summary>
    [Guid("7E4D0E51-F322-4123-9AB0-247107CC1679")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
	public class AgentAtAGlance : BaseAtAGlance
	{
        /// <summary>
        /// Same expired-license property as the base class uses, read again so this class can make
        /// its own decision.
        /// </summary>
        private const PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum EvaluationExpiredPropertyId = (PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum)4718597;
        /// <summary>
        /// Session property whose boolean value decides whether the current-alerts container is
        /// shown.
        /// </summary>
        private const PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum CurrentAlertsPropertyId = (PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum)4718599;

        /// <summary>
        /// Also read directly by the menu and inventory code, bypassing the property.
        /// </summary>
        private TNTAELib.ITNTAgent4 m_pITNTAgent;
        private Boolean m_pbIsEnvironmentalMonitorAgent;
        DisplayStyleType m_pDisplayStyle;
        /// <summary>
        /// This class's own designer container, separate from the base class's private field of the
        /// same name. Each Dispose releases its own container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its text is replaced with the agent's name whenever a non-null agent is assigned.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem AgentMenuItem;

        #region Properties

        /// <summary>
        /// Agent property of the AgentAtAGlance class.
        /// <para>
        /// Gets or Sets the ITNTAgent4 being used
        /// </para>
        /// </summary>
        /// <returns>ITNTAgent4 used to generate the AtAGlance page</returns>
        public TNTAELib.ITNTAgent4 Agent
        {
            get { return m_pITNTAgent; }
            set
            {
                //A null value is ignored and the current agent is kept.
                if (value == null)
                    return;

                m_pITNTAgent = value;
                AgentMenuItem.Text = m_pITNTAgent.ItemName;
                // Rebuilding here is what makes assigning an agent redraw the page. A display
                // style changed afterwards has no effect until Agent is set again or the page is
                // re-initialized.
                InitializeBaseAtAGlance();
            }
        }

        /// <summary>
        /// DisplayStyle property of the AgentAtAGlance class.
        /// <para>
        /// Gets or Sets the DisplayStyleType
        /// </para>
        /// </summary>
        /// <returns>Display style of the AtAGlance page</returns>
        public DisplayStyleType DisplayStyle
        {
            get { return m_pDisplayStyle; }
            // Only stored. The value takes effect on the next call to InitializeBaseAtAGlance.
            set { m_pDisplayStyle = value; }
        }

        public bool IsEnvironmentalMonitorAgent
        {
            get
            {
                return m_pbIsEnvironmentalMonitorAgent;
            }
        }
        #endregion

        #region Methods
		public AgentAtAGlance()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        public override void AddContainers(Session sSession, System.Windows.Forms.WebBrowser WebBrowser)
        {
            // Without an agent or a session there is nothing to show, so no containers are added
            // and only the base footer appears.
            if(Agent == null)
            {
                return;
            }
            
            if (this.Session == null)
                return;

            if ((bool)Session.ITNTSession.get_Properties(EvaluationExpiredPropertyId))
            {
                // Sets the left title before the expired notice, so the page still names the
                // agent.
                LeftHeaderTitle = Agent.ItemName + " Status Information";
                Add(new HTML.ProductExpired(sSession, WebBrowser));
                return;
            }

            // A value outside the three cases adds no containers.
            switch (DisplayStyle)
            {
                case DisplayStyleType.Normal:
                    ShowNormalAgentAtAGlance();
                    break;
                case DisplayStyleType.Inventory:
                    ShowInventoryAtAGlance();
                    break;
                case DisplayStyleType.Outages:
                    ShowOutageAtAGlance();
                    break;
            } 
        }
        
        public bool ShowNormalAgentAtAGlance()
        {
            if(Agent == null)
            {
                return false;
            }
            bool retVal = true;

            try
            {
                // The title carries inline HTML, so the header renders the label in bold.
                string str = @"<B>Agent Status Information</B> - " + Agent.ItemName;

                LeftHeaderTitle = str;
                // Status and dashboard containers need a live agent. Both are added only when the
                // agent is neither an IP agent nor staged and is enabled. For example, IPAgent 0,
                // Staged 0, Enabled 1 adds both, while Staged 1 skips both. Convert.ToBoolean
                // accepts whatever numeric or boolean form these properties return.
                if (!Convert.ToBoolean(Agent.IPAgent) && !Convert.ToBoolean(Agent.Staged) && Convert.ToBoolean(Agent.Enabled))
                    Add(new AgentStatusContainer(Session, Agent, Browser));

                // Read once and used in both branches. An unboxing or COM failure here is caught
                // below and reported as false.
                bool currentAlert = (bool)Session.ITNTSession.get_Properties(CurrentAlertsPropertyId);
                // Environmental monitor agents get a shorter page with no outages or dashboard,
                // but alerts and the last report still appear in the same order.
                if(IsEnvironmentalMonitorAgent)
                {
                    if (currentAlert)
                        Add(new CurrentAlertsContainer(Session, Agent, Browser));

                    Add(new AgentLastReportContainer(Session, Agent, Browser));
                }
                else
                {
                    // Add order is page and refresh order: outages, then dashboard, then alerts,
                    // then last report.
                    Add(new CurrentOutagesContainer(Session, Agent, Browser));

                    if (!Convert.ToBoolean(Agent.IPAgent) && !Convert.ToBoolean(Agent.Staged) && Convert.ToBoolean(Agent.Enabled))
                        Add(new AgentDashboardContainer(Session, Agent, Browser));

                    if (currentAlert)
                        Add(new CurrentAlertsContainer(Session, Agent, Browser));

                    Add(new AgentLastReportContainer(Session, Agent, Browser));
                }
            }
            catch (Exception)
            {
                // Failure is only signalled through the return value. Containers added before the
                // exception stay in the list.
                retVal = false;
            }

            return retVal;
        }

        public bool ShowInventoryAtAGlance()
        {
            if (Agent == null)
            {
                return false;
            }
            // These null checks return false before the title is touched, unlike
            // ShowNormalAgentAtAGlance, which sets its title first.
            if (this.Session == null)
                return false;
            if (this.Browser == null)
                return false;
            bool retVal = true;
            string str = "<B>Inventory</B> - " + Agent.ItemName;

            LeftHeaderTitle = str;

            try
            {
                // The operating-system container comes first, so it is listed and refreshed before
                // the general inventory container.
                AgentInventoryOSContainer agentInventoryOSContainer = new AgentInventoryOSContainer(this.Session, this.Browser, Agent, false);
                Add(agentInventoryOSContainer);

                AgentInventoryContainer inventoryContainer = new AgentInventoryContainer(Session, m_pITNTAgent, Browser,true);
                Add(inventoryContainer);

            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        public bool ShowOutageAtAGlance()
        {
            if (Agent == null)
            {
                return false;
            }
            if (this.Session == null)
                return false;
            if (this.Browser == null)
                return false;
            
            bool retVal = true;
            string str = "<B>Outages</B> - " + Agent.ItemName;

            LeftHeaderTitle = str;

            try
            {
                // Uses the same outages container as the normal view, but on its own page with an
                // "Outages" title.
                CurrentOutagesContainer agentOutagesContainer = new CurrentOutagesContainer(this.Session, Agent, Browser);
                Add(agentOutagesContainer);
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }
		/// <summary>
		/// Creates the Agent header context menu
		/// </summary>
		public override void CreateAtAGlanceMenu(object sender, System.EventArgs e)
		{
			#region Context Menu Items
			// The sender must be the HtmlObject that raised OnCreateMenu; any other type throws
			// InvalidCastException. Items are appended to its existing menu, so a separator is
			// inserted only when items are already there.
			HTML.HtmlObject container = (HTML.HtmlObject)sender;

			if (container.ContextMenuStrip.Items.Count > 0)
				container.ContextMenuStrip.Items.Add(new ToolStripSeparator());

			// Dereferences the agent field, so the menu can only be built after an agent is
			// assigned.
			ToolStripMenuItem roleMenuItem = new ToolStripMenuItem(m_pITNTAgent.ItemName);

			roleMenuItem.DropDownItems.Add(@"Properties...", null, new EventHandler(this.propertiesMenuItem_Click));
			roleMenuItem.DropDownItems.Add(new ToolStripSeparator());
            
			ToolsMenu agentTools = new ToolsMenu(m_pITNTAgent);
			// ToolsMenu adds the agent's tool entries under Properties and the separator in the
			// same submenu.
			agentTools.AddMenuItems(roleMenuItem);

			container.ContextMenuStrip.Items.Add(roleMenuItem);

			container.ContextMenuStrip.Items.Add(new ToolStripSeparator());

			// The remaining entries route to the base class handlers. Refresh reaches every
			// container, and View Source replaces the page body with its markup.
			container.ContextMenuStrip.Items.Add(@"Print...", null, new EventHandler(this.printMenuItem_Click));
			container.ContextMenuStrip.Items.Add(@"Save As...", null, new EventHandler(base.saveasMenuItem_Click));
			container.ContextMenuStrip.Items.Add(new ToolStripSeparator());
			container.ContextMenuStrip.Items.Add(@"Refresh", null, new EventHandler(this.refreshMenuItem_Click));
            container.ContextMenuStrip.Items.Add(@"View Source", null, new EventHandler(this.viewSourceToolStripMenuItem_Click));

			#endregion
		}

        protected override void propertiesMenuItem_Click(object sender, System.EventArgs e)
        {
            // Edits the agent itself rather than the session's item. The agent is cast to the
            // common item interface that the wizard accepts.
            Session.DoWizardEditItem((TNTCMNLib.ITNTItem)this.Agent);
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Releases only this class's designer container. The base call then releases the base
            // container and the control.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Visual Designer stuff
        /// <summary>
        /// Assigning Browser through the property attaches the base DocumentCompleted handler.
        /// Turning off the browser's own context menu lets BrowserMenu appear on right-click
        /// instead.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Browser = new System.Windows.Forms.WebBrowser();
            this.BrowserMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AgentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BrowserMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // AgentMenuItem
            // 
            this.AgentMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            propertiesToolStripMenuItem});
            this.AgentMenuItem.Name = "AgentMenuItem";
            this.AgentMenuItem.Size = new System.Drawing.Size(160, 22);
            this.AgentMenuItem.Text = "Agent";
            // 
            // propertiesToolStripMenuItem
            // 
            propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            propertiesToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            propertiesToolStripMenuItem.Text = "Properties...";
            propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesMenuItem_Click);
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
            // browserMenu
            // 
            this.BrowserMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AgentMenuItem});
            this.BrowserMenu.Name = "browserMenu";
            this.BrowserMenu.Size = new System.Drawing.Size(161, 148);
            // 
            // AgentAtAGlance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Browser);
            this.Name = "AgentAtAGlance";
            this.Size = new System.Drawing.Size(248, 228);
            this.BrowserMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Enumerations
        [ComVisible(true)]
        public enum DisplayStyleType
        {
            /// <summary>
            /// Normal is the first value, so a control whose style was never set shows the normal
            /// page.
            /// </summary>
            Normal,
            Outages,
            Inventory,
        }
        #endregion
    }
}
