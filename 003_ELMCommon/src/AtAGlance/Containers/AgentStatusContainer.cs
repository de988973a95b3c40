/*
 * Renders the unavailable-agents statistics as an HTML table in a hosted browser and gives it an
 * agent context menu. RenderTable reads an XML string from a session property and keeps either the
 * whole unavailableAgents list or only the element for the agent passed to the constructor. It
 * runs that XML through the configured XSLT and moves the resulting elements into this object's
 * HTML element. CreateRowsetTableMenu builds the menu items and a ToolsMenu. The context-menu
 * handler, wired in the constructor, copies the selected row's agent name into that ToolsMenu, so
 * it needs the menu to have been built first; the Properties item looks that name up and opens the
 * edit wizard.
 */
using System;
using System.Xml;
using System.Web;
using System.Web.UI.WebControls;
using System.Windows.Forms;

namespace ELM.Common.AtAGlance.Containers
{
    public class AgentStatusContainer : HTML.RowsetTable
    {
        public const string sHTMLObjectID = "AgentStatusContainer";

        /// <summary>
        /// The agent to restrict the table to. When null, every unavailable agent is shown and the
        /// popup menu is added to the context menu.
        /// </summary>
        private TNTAELib.ITNTAgent4 m_pITNTAgent;
        private ToolStripMenuItem m_toolStripMenuItemPopup;
        private ToolStripMenuItem m_toolStripMenuItemProperties;
        /// <summary>
        /// Created in CreateRowsetTableMenu and holds the agent name chosen in the context-menu
        /// handler, which the Properties action then reads.
        /// </summary>
        private Utils.ToolsMenu m_pToolsMenu;

        /// <summary>
        /// Chains to the general constructor first, so the context-menu handler is wired before the
        /// agent is stored.
        /// </summary>
        public AgentStatusContainer(Session session, TNTAELib.ITNTAgent4 pITNTAgent, WebBrowser browser)
            : this(session, browser)
        {
            m_pITNTAgent = pITNTAgent;
        }

        public AgentStatusContainer(Session session, WebBrowser browser)
            : base(session, browser, sHTMLObjectID)
        {
            OnContextMenu += new HTML.HtmlObject.HtmlObjectEvent(AgentStatusContainer_OnContextMenu);
        }

        /// <summary>
        /// Returns no query text; RenderTable takes its data from a session property instead.
        /// </summary>
        public override string Query
        {
            get { return null; }
        }

        #region RowsetTable Members

        public override void RenderTable()
        {
            string sData = (string)Session.ITNTSession.get_Properties(PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.PELVAVIOPropertyIdStatsXmlUnavailableAgents);
            XmlDocument xmldoc = new XmlDocument();

            // LoadXml throws if the property value is not well-formed XML.
            xmldoc.LoadXml(sData);

            if (m_pITNTAgent != null)
            {
                // XPathLiteral quotes the agent name, so a name containing an apostrophe stays one
                // literal. If the agent is not listed, the method returns before rendering
                // anything, including the collapse controller.
                if (xmldoc.SelectSingleNode(string.Format(@"//unavailableAgents/*[@name={0}]", Utils.XmlHelper.XPathLiteral(m_pITNTAgent.ItemName))) == null)
                {
                    return;
                }
                // Wraps the single matching element in a new unavailableAgents root, so the XSLT
                // sees the same shape as it does for the full list.
                sData = "<unavailableAgents>" + xmldoc.SelectSingleNode(string.Format(@"//unavailableAgents/*[@name={0}]", Utils.XmlHelper.XPathLiteral(m_pITNTAgent.ItemName))).OuterXml + "</unavailableAgents>";
            }
            else
            {
                sData = xmldoc.SelectSingleNode("//unavailableAgents").OuterXml;
            }

            HtmlElement divWorkDiv = CreateElement("div");
            // The transform output is parsed into a scratch div, and only the children of its
            // first element are moved into this object's element.
            divWorkDiv.InnerHtml = Utils.XmlHelper.Transform(sData, Utils.AppSettings.ElmmmcXsltFilePath);

            foreach (HtmlElement elem in divWorkDiv.Children[0].Children)
            {
                HtmlElement.AppendChild(elem);
            }

            RenderCollapseContoller();
        }

        protected override void CreateRowsetTableMenu( object sender, EventArgs e )
        {
            m_toolStripMenuItemPopup = new ToolStripMenuItem("Agent Properties");
            m_toolStripMenuItemPopup.Enabled = false;
            m_toolStripMenuItemProperties = new ToolStripMenuItem("Properties...", null, OnAgentPropertiesMenuItem);
            m_toolStripMenuItemProperties.Enabled = false;
            m_toolStripMenuItemPopup.DropDownItems.Add(m_toolStripMenuItemProperties);

            m_toolStripMenuItemPopup.DropDownItems.Add(new ToolStripSeparator());
            m_pToolsMenu = new Utils.ToolsMenu();
            m_pToolsMenu.AddMenuItems(m_toolStripMenuItemPopup);

            // When the container is bound to one agent, the popup is built but not added to the
            // context menu.
            if (m_pITNTAgent == null)
            {
                ContextMenuStrip.Items.Add(m_toolStripMenuItemPopup);
            }

            base.CreateRowsetTableMenu(sender, e);
        }

        #endregion

        private void AgentStatusContainer_OnContextMenu(object sender, mshtml.IHTMLEventObj e)
        {
            // No selection, or row index 2, clears the agent name. Any other row takes the name
            // from the cell at index 1, its second cell.
            if (m_pIHTMLTableRowSelected != null && m_pIHTMLTableRowSelected.rowIndex != 2) // Third Row
            {
                mshtml.DispHTMLHtmlElement he = (mshtml.DispHTMLHtmlElement)m_pIHTMLTableRowSelected.cells.item(null, 1);
                m_pToolsMenu.AgentName = he.innerText;
            }
            else
            {
                m_pToolsMenu.AgentName = string.Empty;
            }

            // Both items follow ToolsMenu.Enabled, which is read only after AgentName has been set
            // above.
            m_toolStripMenuItemPopup.Enabled = m_pToolsMenu.Enabled;
            m_toolStripMenuItemProperties.Enabled = m_pToolsMenu.Enabled;
        }

        private void OnAgentPropertiesMenuItem(object sender, EventArgs e)
        {
            try
            {
                // The agent is looked up by name. A failed lookup or a wizard error is shown in a
                // message box with its stack trace and is not rethrown.
                TNTCMNLib.ITNTItemCollection pITNTAgents = Session.ITNTSession.AgentCollection;
                TNTCMNLib.ITNTItem          pITNTAgentItem = pITNTAgents[m_pToolsMenu.AgentName];
                Session.DoWizardEditItem(pITNTAgentItem);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //
        // Properties
        //
        public override string Title
        {
            // The getter always returns this fixed bold caption. A value passed to the setter goes
            // to the base class but is not reflected by this getter.
            get { return "<B>Agent Status</B>"; }
            set { base.Title = value; }
        }
    }
}
