/*
 * One section of a custom report: a row grid, a summary grid or a chart drawn from a SQL query, a
 * piece of HTML, or a glossary. A section renders itself into the report page (or, for the
 * scheduler, without a page), keeps the rows it rendered as a Ref node for export, and travels
 * through the clipboard and the report definition as the XML element ReportSection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using ELM.Common;
using ELM.Common.Database;
using ELM.Common.HTML;
using ELM.Common.Utils;
using ELM.Reports.CustomReports.ReportChart;
using ELM.Reports.CustomReports.ReportGlossary;
using ELM.Reports.CustomReports.ReportSchedule;
using PELVAVIO.Data;
using PELVAVIO.Data.Converters;
using PELVAVIO.Utils.Strings;
using CalbeNia.ELM;
using ReportSectionStyle = ELM.Common.HTML.HtmlObject.ReportSectionStyle;

namespace ELM.Reports.CustomReports
{
    [Serializable]
    [XmlRoot("ReportSection")]
    public class ReportSection : IXmlSerializable, IDisposable
    {
        public const string CONST_SQL_DATERANGE = "SQL_DATERANGE";
        public const string CONST_SQL_AGENTCATEGORY = "SQL_AGENTCATEGORY";
        public const string CONST_SQL_AGENTCATEGORY_COLLECTION = "SQL_AGENTCATEGORY_COLLECTION";

        public delegate void RenderCompletedEvent(object sender, EventArgs e);
        /// <summary>
        /// Raised when the section's query has come back and its html is in place.
        /// </summary>
        public event RenderCompletedEvent OnRenderCompleted;

        #region Properties

        private Guid m_guidId = Guid.NewGuid();
        public Guid Id
        {
            get { return m_guidId; }
            set { m_guidId = value; }
        }

        private string m_sName = string.Empty;
        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        private string m_sDescription = string.Empty;
        public string Description
        {
            get { return m_sDescription; }
            set { m_sDescription = value; }
        }

        private string m_sSql = string.Empty;
        public string Sql
        {
            get { return m_sSql; }
            set { m_sSql = value; }
        }

        private string m_sHtml = string.Empty;
        public string Html
        {
            get { return m_sHtml; }
            set { m_sHtml = value; }
        }

        private ReportSectionStyle m_eStyle = ReportSectionStyle.RowGrid;
        public ReportSectionStyle Style
        {
            get { return m_eStyle; }
            set { m_eStyle = value; }
        }

        private bool m_bBreakOnColumn = false;
        public bool BreakOnColumn
        {
            get { return m_bBreakOnColumn; }
            set { m_bBreakOnColumn = value; }
        }

        private Glossary m_pGlossary = new Glossary();
        public Glossary Glossary
        {
            get { return m_pGlossary; }
            set { m_pGlossary = value; }
        }

        private PELVAVIOChart m_pChart;
        /// <summary>
        /// Made on first use: a chart stands on the licensed chart control.
        /// </summary>
        public PELVAVIOChart Chart
        {
            get
            {
                if (m_pChart == null)
                    m_pChart = new PELVAVIOChart();
                return m_pChart;
            }
            set { m_pChart = value; }
        }

        /// <summary>
        /// Values that shape the SQL when it runs: SQL_DATERANGE, SQL_AGENTCATEGORY, SQL_AGENTCATEGORY_COLLECTION.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, object> Properties = new Dictionary<string, object>();

        /// <summary>
        /// The rows of the last render, collected into the report's export.
        /// </summary>
        [XmlIgnore]
        public IRef m_iRef;

        [XmlIgnore]
        public HtmlElement HtmlElement;

        [XmlIgnore]
        public bool HasParseXmlError = false;

        [XmlIgnore]
        public bool RenderCompleted = false;

        /// <summary>
        /// The style as the name the section dialog lists.
        /// </summary>
        [XmlIgnore]
        public string StyleValue
        {
            get { return Style.ToString(); }
            set { Style = (ReportSectionStyle)Enum.Parse(typeof(ReportSectionStyle), value); }
        }

        [XmlIgnore]
        public string Xml
        {
            get { return XmlHelper.ToXml(this); }
        }

        [XmlIgnore]
        public ReportSection Copy
        {
            get
            {
                ReportSection rsCopy = FromXml(Xml);
                rsCopy.HasParseXmlError = HasParseXmlError;
                foreach (KeyValuePair<string, object> kvp in Properties)
                {
                    rsCopy.Properties[kvp.Key] = kvp.Value;
                }
                return rsCopy;
            }
        }

        private Session m_pSession;
        private WebBrowser m_pWebBrowser;
        private Query m_pQuery;

        #endregion

        public ReportSection() { }

        public static ReportSection FromXml(string sXml)
        {
            return (ReportSection)XmlHelper.FromXml(sXml, typeof(ReportSection));
        }

        #region Rendering

        /// <summary>
        /// Renders the section into its div on the report page, creating the div the first time.
        /// </summary>
        public HtmlElement Render(Session session, WebBrowser webBrowser)
        {
            m_pWebBrowser = webBrowser;
            HtmlDocument document = webBrowser.Document;
            HtmlElement = document.GetElementById(Id.ToString());
            if (HtmlElement == null)
            {
                HtmlElement = document.CreateElement("div");
                HtmlElement.Id = Id.ToString();
                document.Body.AppendChild(HtmlElement);
            }
            HtmlElement.InnerHtml = HtmlObject.GetQueryingDatabaseHtml(Name);
            Render(session);
            return HtmlElement;
        }

        /// <summary>
        /// Renders the section with a sample of its data into the dialog's preview page.
        /// </summary>
        public void RenderSample(Session session, WebBrowser webBrowser)
        {
            if (webBrowser.Document == null || webBrowser.Document.Body == null)
                return;
            Render(session, webBrowser);
        }

        /// <summary>
        /// Renders the section without a page (the scheduler's way): the html is built and the
        /// rows are kept in m_iRef.
        /// </summary>
        public void Render(Session session)
        {
            m_pSession = session;
            RenderCompleted = false;
            m_iRef = null;

            if (Style == ReportSectionStyle.Html)
            {
                SetRenderedHtml(Html);
                return;
            }
            if (Style == ReportSectionStyle.Glossary)
            {
                string sHtml;
                Glossary.GetHtml(out sHtml);
                SetRenderedHtml(sHtml);
                return;
            }

            string sSql = FormattedSql;
            if (string.IsNullOrEmpty(sSql))
            {
                SetRenderedHtml(HtmlObject.GetMessageTableHtml("No query defined for this section."));
                return;
            }

            if (Style == ReportSectionStyle.Chart)
            {
                try
                {
                    PELVAVIODataSet dsChart = new PELVAVIODataSet(session, sSql,
                        Chart.GroupByColumnName, Chart.PivotOnColumnName, Chart.ValueColumnName);
                    dsChart.OnFill_Complete += new PELVAVIODataSet.PELVAVIODataSetEventHandler(Chart_OnFillComplete);
                    dsChart.Fill();
                }
                catch (Exception ex)
                {
                    SetRenderedHtml(GetTitleHtml() + HtmlObject.GetDivErrorMessageHtmlString(ex.Message));
                }
                return;
            }

            m_pQuery = new Query(session, sSql);
            m_pQuery.QueryCompleted += new QueryCompleteEventHandler(Query_QueryCompleted);
            m_pQuery.Start();
        }

        /// <summary>
        /// The SQL with the section's date range and agent categories put in.
        /// </summary>
        [XmlIgnore]
        public string FormattedSql
        {
            get
            {
                string sSql = Sql;
                if (string.IsNullOrEmpty(sSql))
                    return sSql;

                if (Properties.ContainsKey(CONST_SQL_DATERANGE)
                    && Properties[CONST_SQL_DATERANGE].ToString() != PELVAVIODateRange.NoChange.ToString())
                {
                    foreach (string sTag in new string[] { "PELVAVIOInDateRange", "FN_DateFunction" })
                    {
                        if (sSql.IndexOf(sTag, StringComparison.CurrentCultureIgnoreCase) < 0)
                            continue;
                        string sFormatted = string.Format(new StringFormatterDateRange(),
                            "{0:" + sTag + "," + Properties[CONST_SQL_DATERANGE] + "}", sSql);
                        if (!string.IsNullOrEmpty(sFormatted))
                            sSql = sFormatted;
                    }
                }

                string sAgents = null;
                if (Properties.ContainsKey(CONST_SQL_AGENTCATEGORY_COLLECTION))
                    sAgents = Properties[CONST_SQL_AGENTCATEGORY_COLLECTION] as string;
                else if (Properties.ContainsKey(CONST_SQL_AGENTCATEGORY))
                    sAgents = Properties[CONST_SQL_AGENTCATEGORY] as string;
                return string.Format(new StringFormatterAgentCategories(m_pSession, sAgents), "{0:WhereClause}", sSql);
            }
        }

        private void Query_QueryCompleted(object sender, QueryEventArgs e)
        {
            string sHtml;
            try
            {
                DataSet dsResults = e.dataSetResults;
                DataTable dtResults = (dsResults != null && dsResults.Tables.Count > 0) ? dsResults.Tables[0] : new DataTable();
                dtResults.TableName = Name;
                KeepRows(dtResults);

                // The query's own no-data answer: one row of Error (and Status while in failover).
                if (dtResults.Rows.Count == 0 || (dtResults.Rows.Count == 1 && dtResults.Columns.Contains("Error")
                    && dtResults.Columns.Count == (dtResults.Columns.Contains("Status") ? 2 : 1)))
                {
                    sHtml = HtmlObject.GetMessageTableHtml("No data to report");
                }
                else
                {
                    PELVAVIODataGridCollection grids = new PELVAVIODataGridCollection(dtResults.DefaultView);
                    grids.DataGridType = (Style == ReportSectionStyle.SummaryGrid)
                        ? PELVAVIODataGrid.PELVAVIODataGridType.SummaryGrid
                        : PELVAVIODataGrid.PELVAVIODataGridType.RowGrid;
                    grids.BreakOnColumnName = BreakOnColumn ? dtResults.Columns[0].ColumnName : string.Empty;
                    grids.Databind();
                    sHtml = AppSettings.GetInnerHtml(grids);
                    if (Style == ReportSectionStyle.SummaryGrid)
                    {
                        // Summary grids, one a row, are listed but not placed in the collection.
                        foreach (PELVAVIODataGrid grid in grids.DataGridList)
                        {
                            string sGridHtml = string.Empty;
                            grid.GetHtmlString(ref sGridHtml);
                            sHtml += sGridHtml;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sHtml = HtmlObject.GetDivErrorMessageHtmlString(ex.Message);
            }
            SetRenderedHtml(GetTitleHtml() + sHtml);
        }

        private void Chart_OnFillComplete(PELVAVIODataSet dsChart)
        {
            string sHtml;
            try
            {
                if (dsChart.OriginalDataSet != null && dsChart.OriginalDataSet.Tables.Count > 0)
                {
                    DataTable dtResults = dsChart.OriginalDataSet.Tables[0].Copy();
                    dtResults.TableName = Name;
                    KeepRows(dtResults);
                }
                Chart.DataBind(dsChart);
                Chart.SaveChartImageToFileFromPercentages();
                sHtml = string.Format("<img src='{0}' width='{1}' height='{2}'>", Chart.ChartImageFileName, Chart.Width, Chart.Height);
            }
            catch (Exception ex)
            {
                sHtml = HtmlObject.GetDivErrorMessageHtmlString(ex.Message);
            }
            SetRenderedHtml(GetTitleHtml() + sHtml);
        }

        private string GetTitleHtml()
        {
            return string.Format("<h1>{0}</h1><p>{1}</p>",
                System.Net.WebUtility.HtmlEncode(Name), System.Net.WebUtility.HtmlEncode(Description));
        }

        /// <summary>
        /// Keeps the rendered rows as a table node for the report's PDF and CSV export.
        /// </summary>
        private void KeepRows(DataTable dtResults)
        {
            Result oResult = DataManager.Execute(new DataConverterDataTable(dtResults));
            if (oResult.IsOK)
                m_iRef = ((DataContainer)oResult.Content).Content as IRef;
        }

        private void SetRenderedHtml(string sHtml)
        {
            if (HtmlElement != null && m_pWebBrowser != null)
            {
                if (m_pWebBrowser.InvokeRequired)
                    m_pWebBrowser.Invoke(new MethodInvoker(delegate { HtmlElement.InnerHtml = sHtml; }));
                else
                    HtmlElement.InnerHtml = sHtml;
            }
            RenderedHtml = sHtml;
            RenderCompleted = true;
            if (OnRenderCompleted != null)
                OnRenderCompleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// The html of the last render.
        /// </summary>
        [XmlIgnore]
        public string RenderedHtml = string.Empty;

        /// <summary>
        /// Drops the cached rows of the section's query, so the next render reads the database.
        /// </summary>
        public void ClearCache()
        {
            if (m_pSession != null && !string.IsNullOrEmpty(Sql))
                CacheManager.Delete(m_pSession.GetCacheItemName(FormattedSql));
        }

        #endregion

        #region Page elements

        /// <summary>
        /// Takes the section's div off the report page.
        /// </summary>
        public void Remove()
        {
            if (HtmlElement != null)
                HtmlObject.Remove(HtmlElement);
            HtmlElement = null;
        }

        /// <summary>
        /// Moves the section's div before the div of the section it changed places with.
        /// </summary>
        public void MoveUp(ReportSection rsOther)
        {
            if (rsOther != null && rsOther != this && HtmlElement != null && rsOther.HtmlElement != null)
                rsOther.HtmlElement.InsertAdjacentElement(HtmlElementInsertionOrientation.BeforeBegin, HtmlElement);
        }

        /// <summary>
        /// Moves the section's div after the div of the section it changed places with.
        /// </summary>
        public void MoveDown(ReportSection rsOther)
        {
            if (rsOther != null && rsOther != this && HtmlElement != null && rsOther.HtmlElement != null)
                rsOther.HtmlElement.InsertAdjacentElement(HtmlElementInsertionOrientation.AfterEnd, HtmlElement);
        }

        public void Dispose()
        {
            if (m_pQuery != null)
            {
                m_pQuery.QueryCompleted -= new QueryCompleteEventHandler(Query_QueryCompleted);
                m_pQuery.Dispose();
                m_pQuery = null;
            }
            if (m_pChart != null)
                m_pChart.CleanUpThreads();
            HtmlElement = null;
            m_pWebBrowser = null;
        }

        #endregion

        #region Clipboard

        private static readonly string s_sClipboardFormat = typeof(ReportSection).FullName;

        public void SetClipboardData()
        {
            Clipboard.SetData(s_sClipboardFormat, Xml);
        }

        public static bool IsClipboardDataPresent()
        {
            return Clipboard.ContainsData(s_sClipboardFormat);
        }

        public static bool IsClipboadDataUsable()
        {
            ReportSection rsPaste = null;
            return GetClipboardData(ref rsPaste) && !rsPaste.HasParseXmlError;
        }

        /// <summary>
        /// Reads a copied section from the clipboard; it gets a new Id, so it adds to a report
        /// rather than replacing the section it was copied from.
        /// </summary>
        public static bool GetClipboardData(ref ReportSection rsReportSection)
        {
            string sXml = Clipboard.GetData(s_sClipboardFormat) as string;
            if (string.IsNullOrEmpty(sXml))
                return false;
            rsReportSection = FromXml(sXml);
            if (rsReportSection == null)
                return false;
            rsReportSection.Id = Guid.NewGuid();
            return true;
        }

        #endregion

        #region Equality

        public static bool operator ==(ReportSection leftRS, ReportSection rightRS)
        {
            if ((object)leftRS == null)
                return ((object)rightRS == null);
            return leftRS.Equals(rightRS);
        }

        public static bool operator !=(ReportSection leftRS, ReportSection rightRS)
        {
            return !(leftRS == rightRS);
        }

        public override bool Equals(object objectRHS)
        {
            ReportSection rsOther = objectRHS as ReportSection;
            if ((object)rsOther == null)
                return false;
            return Id == rsOther.Id && Name == rsOther.Name && Description == rsOther.Description
                && Sql == rsOther.Sql && Html == rsOther.Html && Style == rsOther.Style
                && BreakOnColumn == rsOther.BreakOnColumn;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #endregion

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlDocument xdSection = new XmlDocument();
            xdSection.XmlResolver = null;
            xdSection.LoadXml(reader.ReadOuterXml());
            XmlNode xnSection = xdSection.DocumentElement;
            try
            {
                Id = new Guid(XmlHelper.GetAttribute(xnSection, "Id"));
                Name = XmlHelper.GetAttribute(xnSection, "Name");
                Style = (ReportSectionStyle)Enum.Parse(typeof(ReportSectionStyle), XmlHelper.GetAttribute(xnSection, "Style"));
                BreakOnColumn = XmlHelper.GetAttributeBool(xnSection, "BreakOnColumn");
                Description = GetElementText(xnSection, "Description");
                Sql = GetElementText(xnSection, "Sql");
                Html = GetElementText(xnSection, "Html");

                XmlNode xnChart = xnSection.SelectSingleNode("Chart");
                if (xnChart != null && xnChart.HasChildNodes)
                    Chart.ReadXml(GetNodeReader(xnChart));

                XmlNode xnGlossary = xnSection.SelectSingleNode("Glossary");
                if (xnGlossary != null)
                    Glossary.ReadXml(GetNodeReader(xnGlossary));
            }
            catch (Exception e)
            {
                HasParseXmlError = true;
                Style = ReportSectionStyle.Html;
                Html = HtmlObject.GetDivErrorMessageHtmlString("This report section could not be read: " + e.Message);
            }
        }

        private static string GetElementText(XmlNode xnSection, string sName)
        {
            XmlNode xnElement = xnSection.SelectSingleNode(sName);
            return (xnElement == null) ? string.Empty : xnElement.InnerText;
        }

        private static XmlReader GetNodeReader(XmlNode xnNode)
        {
            XmlReader reader = new XmlNodeReader(xnNode);
            reader.MoveToContent();
            return reader;
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Id", Id.ToString());
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("Style", Style.ToString());
            writer.WriteAttributeString("BreakOnColumn", BreakOnColumn.ToString());
            writer.WriteElementString("Description", Description);
            writer.WriteElementString("Sql", Sql);
            writer.WriteElementString("Html", Html);
            if (m_pChart != null)
            {
                writer.WriteStartElement("Chart");
                m_pChart.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteStartElement("Glossary");
            Glossary.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion
    }
}
