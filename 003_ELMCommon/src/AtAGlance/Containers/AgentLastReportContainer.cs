/*
 * Renders one agent's last report as a table section in a WebBrowser page, taking the content from
 * the agent's own XML rather than from a database query. RenderTable reads that XML and writes a
 * header from its LastReport attribute. It then fills the body cell with the XML transformed by an
 * XSLT resource and adds the collapse control. CreateRowsetTableMenu adds one disabled menu item,
 * which the context-menu handler enables and renames from the second cell of the right-clicked
 * row. OnAgentProperties looks up that same cell text in the session's agent collection and opens
 * the edit wizard for it.
 */
namespace ELM.Common.AtAGlance.Containers
{
    using System;
    using System.Windows.Forms;
    using System.Xml;

    using mshtml;

    using TNTAELib;
    using TNTCMNLib;

    using ELM.Common.Utils;
    using ELM.Common.HTML;

    /// <summary>
    /// The LastReport container uses the Agent.get_XML(16) to provide the content
    /// </summary>
    public class AgentLastReportContainer : RowsetTable
    {
        #region private member data
        /// <summary>
        /// HTML object id handed to the base RowsetTable constructor.
        /// </summary>
        const string
            sHTMLObjectID = "AgentLastReportContainer";

        private ToolStripMenuItem
            m_pMenuAgentProperties;

        /// <summary>
        /// Agent whose last-report XML is fetched on every RenderTable call; set once by the
        /// constructor.
        /// </summary>
        public ITNTAgent4 m_pITNTAgent = null;
        #endregion

        #region public
        public override string Query
        {
            // No SQL is needed, because RenderTable builds its content from the agent XML instead.
            get { return null; }
        }
        #endregion

        public AgentLastReportContainer(Session session, ITNTAgent4 pITNTAgent, WebBrowser browser)
            : base(session, browser, sHTMLObjectID)
        {
            Title = @"<b>Agent Last Report</b>";
            m_pITNTAgent = pITNTAgent;
            OnContextMenu += new HtmlObject.HtmlObjectEvent(this.AgentLastReportContainer_OnContextMenu);
        }

        /// <summary>
        /// We use the Agent(16) aka LastReport XML and the display details XSLT: no database access required.
        /// </summary>
        public override void RenderTable()
        {
            // While disconnected nothing is rendered and the container keeps whatever it showed
            // before.
            if (!Session.Connected)
            {
                return;
            }

            string sAgentLastReport = m_pITNTAgent.get_XML((int)PELVAVIOConstantsLib.PELVAVIOAgentXmlEnum.pelvavio_agent_xml_last_report);

            XmlDocument xDocument = new XmlDocument();

            xDocument.LoadXml(sAgentLastReport);

            //Load Header Line
            string sLastReport = xDocument.SelectSingleNode(@"//@LastReport").Value;

            // The header reuses the fixed title and adds the first LastReport attribute value
            // found anywhere in the report XML.
            Title = string.Format("<b>Agent Last Report</b><br>{0}", sLastReport);

            RenderLine(HtmlObject.TableSectionType.Header, Title);

            //Load Agent Last Report HTML result
            HtmlElement heCurrentProcessContainer = RenderLine(HtmlObject.TableSectionType.Body, @"");
            // The body row is created empty, and its first child is the element that receives the
            // transformed HTML.
            HtmlElement heBody = heCurrentProcessContainer.FirstChild;

            try
            {
                heBody.InnerHtml = XmlHelper.Transform(sAgentLastReport, @"res://tntlen.dll/script/elmAgentAtAGlance.xslt");
            }
            catch (Exception excpt)
            {
                // On a transform failure the message and stack trace are shown in the cell
                // instead, with CRLF turned into <br> so the trace keeps its line breaks in HTML.
                heBody.InnerHtml = string.Format("<p><b>{0}</b></p><p><small>{1}</small></p>", excpt.Message, excpt.StackTrace.Replace("\r\n", "<br>"));
            }

            RenderCollapseContoller();
        }

        protected override void CreateRowsetTableMenu(object sender, EventArgs e)
        {
            m_pMenuAgentProperties = new ToolStripMenuItem("Agent Properties", null, new EventHandler(this.OnAgentProperties));
            // Starts disabled; only the context-menu handler enables it, once it has checked the
            // selected row.
            m_pMenuAgentProperties.Enabled = false;
            ContextMenuStrip.Items.Add(m_pMenuAgentProperties);
        }

        private void AgentLastReportContainer_OnContextMenu(Object sender, IHTMLEventObj e)
        {
            if (m_pMenuAgentProperties == null)
            {
                return;
            }

            if (m_pIHTMLTableRowSelected == null)
            {
                m_pMenuAgentProperties.Enabled = false;
                return;
            }

            IHTMLElementCollection ec = (IHTMLElementCollection)m_pIHTMLTableRowSelected.children;
            // Cell index 1 is the row's second cell, which holds the agent name on agent rows.
            string sMenuItemEnabled = ((IHTMLElement)ec.item(null, 1)).innerText;

            // Empty cells and summary rows about agents responding or not responding keep the item
            // disabled. Any other text, for example "SRV01", enables it and relabels it "SRV01
            // Properties...".
            if (sMenuItemEnabled.Length < 1 ||
                sMenuItemEnabled.Contains("agents are responding") ||
                sMenuItemEnabled.Contains("agents are not responding"))
            {
                m_pMenuAgentProperties.Enabled = false;
                return;
            }
            m_pMenuAgentProperties.Enabled = true;
            m_pMenuAgentProperties.Text = sMenuItemEnabled + " Properties...";
        }

        private void OnAgentProperties(Object sender, EventArgs e)
        {
            try
            {
                IHTMLElementCollection ec = (IHTMLElementCollection)m_pIHTMLTableRowSelected.children;
                // Reads the same cell as the context-menu handler, so the name shown in the menu
                // is the key used for the agent collection.
                string sName = ((IHTMLElement)ec.item(null, 1)).innerText;

                ITNTItemCollection pITNTItemCollection = Session.ITNTSession.AgentCollection;
                ITNTItem pITNTItem = pITNTItemCollection[sName];

                Session.DoWizardEditItem(pITNTItem);
            }
            catch (Exception ex)
            {
                // Any failure, including a name missing from the collection, is shown in an error
                // box and not propagated.
                System.Windows.Forms.MessageBox.Show(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
