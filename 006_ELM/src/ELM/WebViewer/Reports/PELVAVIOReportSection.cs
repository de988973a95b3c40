/*
 * Base web control for one report section described by an XML element. It reads layout attributes
 * (title, description, width, font, cache life) from that element and turns the element's QUERY
 * child into SQL for the section's data. GetQuery fills the query's placeholders with the row
 * limit, the report's date range and agent filters built by BuildWhereClause. ReportSectionDataSet
 * runs that query through the session's data manager and adds error or no-data messages as child
 * controls. Render writes the title and description header, then the child controls, then the
 * query text when SQL debugging is on.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

using ELM.WebViewer.Data;
using ELM.Resources;

namespace ELM.WebViewer.Reports
{
    public abstract class PELVAVIOReportSection : System.Web.UI.WebControls.WebControl
    {
        /// <summary>
        /// Section element from the report definition; it is the source of every attribute read
        /// here and of the QUERY child.
        /// </summary>
        protected XmlNode m_objXMLNode;
        /// <summary>
        /// Owning report, which supplies dates, filters, agent lists and the debug flag; when it is
        /// null, ReportSectionDataSet builds no query.
        /// </summary>
        private PELVAVIOReport m_objPELVAVIOReport;

        protected Label m_objLabelError;
		public Session ELMSession;

        /// <summary>
        /// ELMSession is read before the try block, so a null report throws out of the constructor,
        /// while failures inside the try are swallowed and leave ID unset. The ID is the title's
        /// hash code in lowercase hex, so sections with equal titles get equal IDs.
        /// </summary>
        public PELVAVIOReportSection(PELVAVIOReport objPELVAVIOReport, XmlNode xmlSection)
        {
            ELMSession = objPELVAVIOReport.ELMSession;

            try
            {
                m_objXMLNode = xmlSection;
                m_objPELVAVIOReport = objPELVAVIOReport;
                this.ID = Title.GetHashCode().ToString("x"); ;
            }
            catch (SystemException)
            {
            }
        }

        #region Agent filtering
        /// <summary>
        /// Builds a parenthesised OR of equality tests on one column, using the keys when bUseIndex
        /// is set and the values otherwise. Example: keys "7" and "9" on PELVAVIOAgentIndex give "(
        /// (PELVAVIOAgentIndex = '7')  OR (PELVAVIOAgentIndex = '9') )". An empty collection yields
        /// an empty string, so callers only use it when the list has entries.
        /// </summary>
        private string BuildWhereClause(NameValueCollection List, string sColumnName, bool bUseIndex)
        {
            StringBuilder sb = new StringBuilder();
            bool bFirst = true;
            string sValue;
            foreach (string sKey in List.Keys)
            {
                if (!bUseIndex)
                {
                    sValue = List[sKey];
                }
                else
                {
                    sValue = sKey;
                }
                if (sValue != null)
                {
                    // Doubles embedded single quotes, so O'Hara is written inside the literal as
                    // O''Hara.
                    sValue = sValue.Replace("'", "''");
                }

                if (bFirst)
                {
                    sb .AppendFormat("( ({0} = '{1}') ", sColumnName, sValue);
                    bFirst= false;
                }
                else
                {
                    sb.AppendFormat(" OR ({0} = '{1}') ", sColumnName, sValue);
                }
            }
            // Closes the parenthesis opened with the first term; this is skipped when nothing was
            // written.
            if (sb.Length > 0)
            {
                sb.Append(")");
            }

            return sb.ToString();
        }
        #endregion



        #region Private Members

        /// <summary>
        /// Starts from a fresh QueryXml over the QUERY child and replaces each placeholder token
        /// with concrete SQL. nDateLastDataWritten is passed to the report's StartDate and EndDate
        /// to compute the range bounds.
        /// </summary>
        protected QueryXml GetQuery(int nDateLastDataWritten)
        {
            QueryXml querySQL = new QueryXml();
            //get the QUERY node for some work
            querySQL.QueryNode = m_objXMLNode.SelectSingleNode("QUERY");


            //set the TOP (X) value
            if (m_objPELVAVIOReport.ReportFilterXml.NumberRecordsToQuery == "")
            {
                // With no record limit set, TOP (100) PERCENT keeps the SELECT syntax but returns
                // every row; a limit of 50 gives SELECT TOP 50 instead.
                querySQL.ReplaceInQuery("@TNTSELECTCount", "SELECT TOP (100) PERCENT ");
            }
            else
            {
                querySQL.ReplaceInQuery("@TNTSELECTCount", string.Format("SELECT TOP {0}", m_objPELVAVIOReport.ReportFilterXml.NumberRecordsToQuery));
            }

			// The range bounds come from the report and are formatted for the database before
			// substitution; ParseDateFormat then applies the report's date range type.
			querySQL.ReplaceInQuery("@PELVAVIOStartRange", Global.FormattedDateTimeforDatabase(m_objPELVAVIOReport.StartDate(nDateLastDataWritten)));
			querySQL.ReplaceInQuery("@PELVAVIOEndRange", Global.FormattedDateTimeforDatabase(m_objPELVAVIOReport.EndDate(nDateLastDataWritten)));
			querySQL.ParseDateFormat(m_objPELVAVIOReport.ReportFilterXml.DateRangeType);

            // If they didn't give us any agents, and we have an assigned list, evaluate it.
            NameValueCollection filteredAgentsList = m_objPELVAVIOReport.FilteredAgents(this.Context); 
			// The report definition's assigned agents are used only when no agents were filtered
			// and the report is set to assign to agents.
			if (filteredAgentsList.Count == 0 && m_objPELVAVIOReport.AssignToAgents)
			{
                filteredAgentsList = m_objPELVAVIOReport.ReportDefinitionXml.AssignedAgents(ELMSession);
			}

            // Each clause placeholder is handled only when ExistsInQuery reports it, so a query
            // may use any subset of the three. The index clause compares collection keys, while
            // the computer and perf-server clauses compare the values.
            if (querySQL.ExistsInQuery("@PELVAVIOAgentIndexWhereClause") > 0)
            {
                // Optimize where clause carefully, since we are using a combination of indexes, 
                // and strings for comparison.
                string sAgentIndexWhereClause = null;
                if (filteredAgentsList.Count > 0)
                {
                    sAgentIndexWhereClause = BuildWhereClause(filteredAgentsList, "PELVAVIOAgentIndex", true);
                }
                else
                {
                    //give it a true value so no filtering comes on.
                    sAgentIndexWhereClause = "(1 = 1)";
                }
                querySQL.ReplaceInQuery("@PELVAVIOAgentIndexWhereClause", sAgentIndexWhereClause);
            }

            if (querySQL.ExistsInQuery("@PELVAVIOComputerWhereClause") > 0)
            {
                string sComputerWhereClause = null;
                if (filteredAgentsList.Count > 0)
                {
                    sComputerWhereClause = BuildWhereClause(filteredAgentsList, "PELVAVIOComputer", false);
                }
                else
                {
                    //give it a true value so no filtering comes on.
                    sComputerWhereClause = "(1 = 1)";
                }
                querySQL.ReplaceInQuery("@PELVAVIOComputerWhereClause", sComputerWhereClause);
            }
            if (querySQL.ExistsInQuery("@PELVAVIOPerfServerWhereClause") > 0)
            {
                string sPerfServerWhereClause = null;
                if (filteredAgentsList.Count > 0)
                {
                    sPerfServerWhereClause = BuildWhereClause(filteredAgentsList, "PELVAVIOPerfServer", false);
                }
                else
                {
                    //give it a true value so no filtering comes on.
                    sPerfServerWhereClause = "(1 = 1)";
                }
                querySQL.ReplaceInQuery("@PELVAVIOPerfServerWhereClause", sPerfServerWhereClause);
            }
            return querySQL;
        }

        #endregion Private Members

        #region Protected Members
        /// <summary>
        /// Cache lifetime from the QUERY child's cachelife attribute, with "300" passed as the
        /// fallback; a value that won't convert to Int32 returns -1 instead of throwing.
        /// </summary>
        protected int CacheLifeSeconds
        {
            get
            {
                try
                {
                    return Convert.ToInt32(XmlHelper.ChildAttributeValue(m_objXMLNode, "QUERY", "cachelife", "300"));
                }
                catch (SystemException) { }  //because it is meant for errors to occur, don't log the error

                return -1;
            }
        }

        /// <summary>
        /// The width attribute is read as a fraction of the page: "0.5" gives 50% and the fallback
        /// "1" gives 100%. The number format fixes '.' as the decimal separator, so parsing does
        /// not follow the server culture.
        /// </summary>
        public override Unit Width
        {
            get
            {				
					Unit unitWidth = Unit.Percentage(100);
                try
                {
                    NumberFormatInfo nf = new NumberFormatInfo();
                    nf.NumberDecimalSeparator = ".";
                    nf.NumberGroupSeparator = ",";
                    nf.NumberGroupSizes = new int[] { 3 };
                    string sWidth = XmlHelper.AttributeValue(m_objXMLNode, "width", "1");
					unitWidth =  Unit.Percentage(100 * Convert.ToDouble(sWidth,nf));
                }
                catch (SystemException)
                {
                    // An unparsable width lands here; the implicit int conversion makes this
                    // Unit.Pixel(0).
                    unitWidth = 0;
                }
				return unitWidth;					  
            }
        }

        /// <summary>
        /// Parsed without a catch, so a non-numeric font attribute raises a FormatException to the
        /// caller; if the attribute is absent, the fallback gives 0.
        /// </summary>
        public int FontSize
        {
            get
            {
                return Convert.ToInt32(XmlHelper.AttributeValue(m_objXMLNode, "font", "0"));
            }
        }

        protected string Title
        {
            get
            {
                return XmlHelper.AttributeValue(m_objXMLNode, "title", "");
            }
        }

        protected string Description
        {
            get
            {
                return XmlHelper.AttributeValue(m_objXMLNode, "description", "");
            }
        }

        /// <summary>
        /// Runs the section query and returns its DataSet, reporting problems by adding literal
        /// controls to this section, so each read adds such messages again. When the
        /// ServerAndDatabase query-string value is present, it selects which database's last-write
        /// date feeds GetQuery.
        /// </summary>
        protected DataSet ReportSectionDataSet
        {
            get
            {
                DataSet dataSet = null;

                    QueryXml querySQL = null;	
                    int nDateLastDataWritten = 0;
                    if (m_objPELVAVIOReport != null)
                    {
                        string sServerAndDatabase = this.Context.Request.QueryString["ServerAndDatabase"];
                        if (sServerAndDatabase != null && sServerAndDatabase.Length > 0)
                        {
                            nDateLastDataWritten = ELMSession.PELVAVIOSession.get_DateDatabaseLastWritten(sServerAndDatabase);
                        }

                        querySQL = GetQuery(nDateLastDataWritten);
                        // Stores the report definition's title in session state only if none is
                        // stored yet, so the first section read in the session sets it.
                        if (this.Context.Session[PELVAVIOReport.IDS_REPORTTITLE] == null)
                        {
                            this.Context.Session[PELVAVIOReport.IDS_REPORTTITLE] = m_objPELVAVIOReport.ReportDefinitionXml.Title;
                        }
					

                        try
                        {
                            // The cache lifetime is passed as a TimeSpan; a CacheLifeSeconds
                            // result of -1 becomes minus one second here.
                            dataSet = ELMSession.DataManager.DoQuery(querySQL, new TimeSpan(0) + TimeSpan.FromSeconds(CacheLifeSeconds), this.Context);
                        }
                        catch (Exception ex)
                        {
                            // Joins the messages of the whole InnerException chain with <br> so
                            // that nested causes show, then returns null before the no-data and
                            // debug output below.
                            string sMessage = "";
                            Exception exCurrent = ex;
                            while (exCurrent != null)
                            {
                                sMessage = sMessage + exCurrent.Message + "<br>";
                                exCurrent = exCurrent.InnerException;
                            }
                            Controls.Add(new LiteralControl(string.Format("<b><small><em>{0}</em><small></b>", sMessage)));
                            return null;
                        }
                    }
                    // Null here means there was no owning report or the query returned no DataSet.
                    // A missing or empty first table gets the localized no-data message instead.
                    if (dataSet == null)
                    {
                        string sMessage = "<b><em>Error rendering section.</em></b>";
                        Controls.Add(new LiteralControl(sMessage));
                    }
                    else if (dataSet.Tables.Count < 1 || dataSet.Tables[0].Rows.Count == 0)
                    {
						Controls.Add(new LiteralControl("<blockquote><small><em>" +  LocalizedString.GetLocalizedStringByID("IDS_ERROR_NO_DATA") +	"</em><small></blockquote>"));
                    }

                    if (querySQL != null)
                    {
                        // Debug tracing turns on from the report's SQLDebug flag or from any
                        // sqldebug query-string parameter, whatever its value.
                        if (m_objPELVAVIOReport.SQLDebug || Page.Request.QueryString["sqldebug"] != null)
                        {
                            CacheManager.TraceCacheInformation(querySQL.QueryString, Controls);
                        }
                    }

                return dataSet;
            }
        }

        /// <summary>
        /// Writes the header div with title and description, then base.Render for the child
        /// controls, then, in debug mode, the query text rebuilt by a fresh GetQuery call. Errors
        /// while rebuilding are swallowed so the closing spacer div is still written.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div style='margin-bottom:6px;'>");


            if (Title != string.Empty)
            {
                writer.Write("<b>{0}</b><br>", Title);
            }
            if (Description != string.Empty)
            {
                writer.Write("<span style='font-size:x-small;font-weight:normal;'>" + Description + "</span>");
            }
            writer.Write("</div>");

            base.Render(writer);

            if (m_objPELVAVIOReport.SQLDebug || Page.Request.QueryString["sqldebug"] != null)
            {
                try
                {
                    int nDateLastDataWritten = 0;
                    string sServerAndDatabase = this.Context.Request.QueryString["ServerAndDatabase"];
                    if (sServerAndDatabase != null && sServerAndDatabase.Length > 0)
                    {
                        nDateLastDataWritten = ELMSession.PELVAVIOSession.get_DateDatabaseLastWritten(sServerAndDatabase);
                    }
                    QueryXml querySQL = GetQuery(nDateLastDataWritten);
                    writer.Write("<div><small><small>{0}</small></small></div>", querySQL.QueryString);
                }
                catch
                {
                }
            }

            writer.Write("<div style='margin-bottom:12px;'></div>");
        }


        /// <summary>
        /// Clears existing children before rebuilding so repeated calls do not duplicate them;
        /// TNTHTML adds its literal after calling this.
        /// </summary>
        protected override void  CreateChildControls()
        {
            try
            {
                this.Controls.Clear();                
                base.CreateChildControls();
            }
            catch (SystemException)
            {

            }
        }

        /// <summary>
        /// True whenever the printable key appears in the query string, regardless of its value;
        /// the print-preview menu links on the reports page set it to true.
        /// </summary>
        public bool IsPrintView
        {
            get
            {
                if (this.Context.Request.QueryString[PELVAVIOReport.IDS_PRINTABLE] != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion Protected Members
    }
}
