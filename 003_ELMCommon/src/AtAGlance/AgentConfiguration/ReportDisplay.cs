/*
 * Renders an agent's configuration report into the hosted browser page. It asks the agent, through
 * the parent report, for report XML built from the parent's report definition and for an XSL
 * template. It transforms the report with that template and appends the resulting markup inside a
 * new div. The parent given to the constructor supplies the session, browser, agent and
 * definition, so it must stay usable until RenderTable runs.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Text;

using ELM.Common.HTML;

namespace ELM.Common.AtAGlance.AgentConfiguration
{
    /// <summary>
    /// Configuration report display.
    /// </summary>
    class ReportDisplay : ELM.Common.HTML.RowsetTable
    {
        private AgentConfigurationReport m_pAgentConfigReportParent;

        public ReportDisplay(AgentConfigurationReport parent)
            : base(parent.Session, parent.Browser)
        {
            // Kept so RenderTable can reach the agent and the report definition when the page is
            // drawn, not at construction time.
            m_pAgentConfigReportParent = parent;
        }

        /// <summary>
        /// An empty override, so this table gets no rowset menu.
        /// </summary>
        protected override void CreateRowsetTableMenu(object sender, EventArgs e) { }

        public override void RenderTable()
        {
            HtmlElement hdiv = CreateElement("div");

            // Build the report from the report definition
            XmlDocument report = new XmlDocument();
            // Only the definition's InnerXml is passed, so the agent receives the definition's
            // children without its outer element.
            report.LoadXml((string)m_pAgentConfigReportParent.Agent.get_ConfigurationReportData(
                "CreateConfigurationReport", m_pAgentConfigReportParent.XmlReportDefinition.InnerXml));

            StringReader sr = new StringReader((string)m_pAgentConfigReportParent.Agent.get_ConfigurationReportData(
                "ReportXslTemplate", null));
            XmlReader xr = XmlReader.Create(sr);
            XslCompiledTransform xslt = new XslCompiledTransform();
            xslt.Load(xr);

            // Apply the template
            StringBuilder html = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            // Auto conformance lets the writer accept a transform result that is a fragment, with
            // several top-level elements or loose text, instead of demanding a single-rooted
            // document.
            xmlSettings.ConformanceLevel = ConformanceLevel.Auto;

            XmlWriter writer = XmlWriter.Create(html, xmlSettings);
            xslt.Transform(report, writer);

            // The generated markup is handed to the browser as the div's HTML, so it is parsed as
            // page content rather than shown as text.
            hdiv.InnerHtml = html.ToString();
            Append(hdiv);
        }
    }
}
