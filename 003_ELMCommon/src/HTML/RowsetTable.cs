/*
 * Runs a database query for an HTML table and renders the XML result as an HTML grid in a hosted
 * browser. It also offers a right-click filter menu that calls script functions in the page.
 * Render shows a "querying" indicator, sets m_bRendering and starts a Query. When the query
 * finishes, queryThread_QueryCompleted stores the XML in m_xmlDataDocument, or a one-row message
 * document if no rows came back. It then calls RenderTable, which calls DataBind to run the XSLT
 * into a new div, and finally raises OnRenderCompleted, whose own handler clears m_bRendering. The
 * context-menu handler records the clicked element and row, and every filter handler later reads
 * that element as a table cell.
 */
using ELM.Common.AtAGlance.AgentConfiguration;
using ELM.Common.AtAGlance.Containers;
using ELM.Common.Database;
using ELM.Common.Utils;
using mshtml;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Web.UI;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using CalbeNia.ELM;
namespace ELM.Common.HTML
{
    /// <summary>
    /// RowsetTable
    /// </summary>
    public class RowsetTable
        : HtmlObject
    {
        /// <summary>
        /// PELVAVIO data grid index number
        /// </summary>
        public const string CONST_TNTDATAGRID_INDEX_NUMBER = "PELVAVIODataGridIndexNumber";

        /// <summary>
        /// Filter By
        /// </summary>
        protected enum FilterBy : int
        {
            /// <summary>
            /// Excluding a value
            /// </summary>
            ExcludingValue,
            /// <summary>
            /// Inlucding a value
            /// </summary>
            IncludingValue,
            /// <summary>
            /// Including similar values
            /// </summary>
            IncludingLikeValue,
        }
        /// <summary>
        /// Menu styles
        /// </summary>
        protected enum MenuStyleType : int
        {
            /// <summary>
            /// Normal
            /// </summary>
            Normal,
            /// <summary>
            /// Drop Down
            /// </summary>
            Dropdown,
        }

        /// <summary>
        /// Event args for render completed events
        /// </summary>
        public class RenderCompletedEventArgs
        {
            /// <summary>
            /// Row Count
            /// </summary>
            public int RowCount;
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="iRowCount">Row Count</param>
            public RenderCompletedEventArgs(int iRowCount)
            {
                RowCount = iRowCount;
            }
        }

        /// <summary>
        /// Render Completed Events
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        public delegate void RenderCompletedEvent(object sender, RenderCompletedEventArgs e);
        /// <summary>
        /// The RenderCompletedEvent 
        /// </summary>
        public event RenderCompletedEvent OnRenderCompleted;

        /// <summary>
        /// event argument definitions
        /// </summary>
        public new class RowEventArgs
            : EventArgs
        {
            /// <summary>
            /// The row
            /// </summary>
            public int Row = -1;
            /// <summary>
            /// Selected
            /// </summary>
            public bool Selected;
            /// <summary>
            /// The HMTL row
            /// </summary>
            public DispHTMLTableRow DispHTMLTableRow;
            /// <summary>
            /// event argument definitions
            /// </summary>
            public RowEventArgs(DispHTMLTableRow pIHTMLTableRow, bool Selected)
            {
                this.Selected = Selected;
                DispHTMLTableRow = pIHTMLTableRow;
                // Row keeps its default of -1 when no row is given or the row lacks the datasource
                // index attribute. An attribute value such as "3" converts to 3.
                object sDatasourceRowIndex = null;
                if (pIHTMLTableRow != null)
                {
                    sDatasourceRowIndex = pIHTMLTableRow.getAttribute("PELVAVIODatasourceRowIndex", 0);
                }

                // getAttribute can return DBNull for a missing attribute. That case is excluded
                // before Convert.ToInt32 runs.
                if (sDatasourceRowIndex != null && !(sDatasourceRowIndex is System.DBNull))
                {
                    Row = Convert.ToInt32(sDatasourceRowIndex);
                }
            }
        }

        /// <summary>
        /// Show the row count
        /// </summary>
        protected bool m_bShowRowCount = true;
        /// <summary>
        /// The query
        /// </summary>
        private string m_psQuery = string.Empty;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="elementContainer">The element container</param>
        public RowsetTable(Session session, HtmlElement elementContainer)
            : base(elementContainer, "table")
        {
            // This constructor hooks only the context-menu and render-completed handlers. Unlike
            // the browser-based constructor, it does not subscribe CreateRowsetTableMenu to
            // OnCreateMenu.
            Session = session;
            AddStylesheet(ELMMMCDotCSSFullPath);
            OnContextMenu += new HtmlObjectEvent(RowsetTable_OnContextMenu);
            OnRenderCompleted += RowsetTable_OnRenderCompleted;
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="browser">The browser</param>
        public RowsetTable(Session session, WebBrowser browser)
            : this(session, browser,string.Empty)
        {
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="browser">The browser</param>
        /// <param name="sID">The id</param>
        public RowsetTable(Session session,WebBrowser browser, string sID)
            : base(browser, "table", sID)
        {
            // Both constructors hook RowsetTable_OnRenderCompleted, so m_bRendering is reset after
            // every completed render. That reset lets Refresh work again.
            Session = session;
            AddStylesheet(ELMMMCDotCSSFullPath);
            OnCreateMenu += new CreateMenuEvent(CreateRowsetTableMenu);
            OnRenderCompleted += RowsetTable_OnRenderCompleted;
            OnContextMenu += new HtmlObjectEvent(RowsetTable_OnContextMenu);
        }

        /// <summary>
        /// This is the only place m_bRendering is cleared after a query has started. It runs
        /// because queryThread_QueryCompleted always raises OnRenderCompleted at its end.
        /// </summary>
        private void RowsetTable_OnRenderCompleted(object sender, RenderCompletedEventArgs e)
        {
            m_bRendering = false;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            OnRenderCompleted -= RowsetTable_OnRenderCompleted;
            OnContextMenu -= new HtmlObjectEvent(RowsetTable_OnContextMenu);
            OnCreateMenu -= new CreateMenuEvent(CreateRowsetTableMenu);
            // The completion handler is detached before the query is disposed, so a query that
            // finishes late does not call back into this disposed table.
            if (m_queryThread != null)
            {
                m_queryThread.QueryCompleted -= new QueryCompleteEventHandler(queryThread_QueryCompleted);
                m_queryThread.Dispose();
                m_queryThread = null;
            }
            // The filter combo box is owned by this table. AddFilterMenuItems creates it and
            // replaces it, and it is released here before the base dispose.
            if (m_FilterFor != null)
            {
                m_FilterFor.KeyPress -= new KeyPressEventHandler(RowsetTable_OnMenuFilterFor);
                m_FilterFor.KeyPress -= new KeyPressEventHandler(RowsetTable_OnMenuFilterFor);
                m_FilterFor.Dispose();
                m_FilterFor = null;
            }
            base.Dispose();
        }

        /// <summary>
        /// Handler for RowsetTable_OnSortTable events
        /// </summary>
        /// <param name="arg">event argument</param>
        protected void RowsetTable_OnSortTable(object arg)
        {
            // Stops the current browser event from bubbling to parent elements, while returnValue
            // stays true so the event's default action is not cancelled.
            Window.@event.cancelBubble = true;
            Window.@event.returnValue = true;
        }

        /// <summary>
        /// Query Thread event complete
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void queryThread_QueryCompleted(object sender, QueryEventArgs e)
        {
            using (PELVAVIOTrace trace = new PELVAVIOTrace(GetType(), "queryThread_QueryCompleted"))
            {
                try
                {
                    // The old data is dropped first, so until the new XML is assigned below,
                    // IsEmpty reports true and RowCount reports 0.
                    m_xmlDataDocument = null;
                    string title = "Unknown";
                    if (m_psTitle != null && m_psTitle.Length > 0)
                    {
                        title = m_psTitle;
                    }

                    trace.DebugTrace(string.Format("RowsetTable.queryThread_QueryCompleted({0}) enter", title));
                    // The trailing space means only a TNTROW start tag followed by an attribute
                    // counts as a row. The TNTROWSET tag alone does not match, so an empty rowset
                    // is treated like no result at all.
                    if (e.dataSetXml == null || e.dataSetXml.InnerXml.IndexOf("TNTROW ") == -1)
                    {
                        if (!(this is AgentStatusContainer || this is SystemInformationContainer))
                        {
                            // The status and system-information containers keep their empty
                            // result. Every other table gets one placeholder row whose Message
                            // attribute carries NoDataMessage, so RowCount reports 1 for an empty
                            // result.
                            e.SetDataSetXml(string.Format("<TNTROWSET><TNTROW Message='{0}' /></TNTROWSET>", NoDataMessage));
                        }
                    }

                    // The table stays hidden while RenderTable rebuilds it. It is shown again
                    // further down even if rendering threw.
                    Element.style.display = "none";
                    trace.DebugTrace("RowsetTable.queryThread_QueryCompleted - done with main try");
                }
                catch (System.Exception ex)
                {
                    // If preparing the result fails, the exception text becomes the single message
                    // row. SecurityElement.Escape keeps quotes and angle brackets from breaking
                    // the attribute.
                    e.SetDataSetXml(string.Format("<TNTROWSET><TNTROW Message='{0}' /></TNTROWSET>", SecurityElement.Escape(ex.Message)));
                }
                try
                {
                    // Rendering always uses whatever XML the event now holds: the query result,
                    // the no-data placeholder or the error row.
                    m_xmlDataDocument = e.dataSetXml;
                    RenderTable();
                }
                catch (System.Exception ex)
                {
                    trace.TraceException(ex);
                }

                // Runs unconditionally after the render attempt, so a failed render still leaves
                // the element visible.
                Element.style.display = "inline";
                try
                {
                    trace.DebugTrace("queryThread_QueryCompleted - remove query indicator");
                    // The indicator div that Render added is removed once results are drawn.
                    // Clearing the field lets the next Render know there is nothing to remove.
                    if (m_queryIndicator != null)
                    {
                        HtmlObject.Remove(m_queryIndicator);
                    }

                    m_queryIndicator = null;
                }
                catch (System.Exception ex)
                {
                    ReportException(ex);
                }

                // RowCount is read after rendering. With break-on-column grouping it still counts
                // the rows moved into TNTGROUP elements.
                if (OnRenderCompleted != null)
                {
                    trace.DebugTrace("queryThread_QueryCompleted - calling OnRenderCompleted");
                    OnRenderCompleted(this, new RenderCompletedEventArgs(RowCount));
                }
                trace.InfoTrace("RowsetTable.queryThread_QueryCompleted - exit");
            }
        }
        /// <summary>
        /// Render the the rowset table
        /// </summary>
        public override void Render()
        {
            using (PELVAVIOTrace trace = new PELVAVIOTrace(GetType(), "Render"))
            {
                string title = "Unknown";
                if (m_psTitle != null && m_psTitle.Length > 0)
                {
                    title = m_psTitle;
                }

                trace.InfoTrace(string.Format("{0} enter", title));
                // The flag is set before the connection check, so Refresh ignores calls while a
                // render is starting. The flag is reset below when there is no connection.
                m_bRendering = true;
                // Without a connection nothing is queried, no indicator is shown and
                // OnRenderCompleted is not raised.
                if (!Session.Connected)
                {
                    // not connected
                    m_bRendering = false;
                    return;
                }
                // A repeated Render replaces any indicator still present from an earlier call, so
                // only one indicator div exists at a time.
                if (m_queryIndicator != null)
                {
                    HtmlObject.Remove(m_queryIndicator);
                }

                // The indicator is appended to this table and shows the querying-database HTML
                // built from Title until the query completes.
                m_queryIndicator = CreateElement("div");
                Append(m_queryIndicator);

                m_queryIndicator.InnerHtml = HtmlObject.GetQueryingDatabaseHtml(Title);

                // A query still pending from an earlier Render is detached and disposed, so only
                // the newest query can deliver results to this table.
                if (m_queryThread != null)
                {
                    m_queryThread.QueryCompleted -= new QueryCompleteEventHandler(queryThread_QueryCompleted);
                    m_queryThread.Dispose();
                    m_queryThread = null;
                }
                // Fire a Thread to run the query for the RowSet

                m_queryThread = new Query(Session, Query);
                // The handler is attached before Start, so a query that completes immediately
                // still reaches queryThread_QueryCompleted.
                m_queryThread.QueryCompleted += new QueryCompleteEventHandler(queryThread_QueryCompleted);
                m_queryThread.Start();
                trace.InfoTrace("Exit");
            }
        }


        /// <summary>
        /// Cause a refresh for a rowset
        /// </summary>
        public override void Refresh()
        {
            // If busy rendering, don't bother refreshing
            if (m_bRendering)
            {
                // While a query is pending, m_bRendering stays true until OnRenderCompleted, so
                // refresh requests during that time are dropped rather than queued.
                return;
            }

            // Remove the cached contents, if there are any, and go to the 
            // base method to redraw the table
            ClearCache();
            base.Refresh();
        }

        /// <summary>
        /// Clear the cache that holds this table, if there is one
        /// </summary>
        public void ClearCache()
        {
            // The shared cache entry is keyed by Session.GetCacheItemName on the query text. With
            // a null or empty query only the local document is cleared.
            string sQuery = Query;
            if (sQuery != null && sQuery.Length > 0)
            {
                CacheManager.Delete(
                    Session.GetCacheItemName(sQuery)
                    );
            }
            // Clear the local cached data, too
            m_xmlDataDocument = null;
        }

        /// <summary>
        /// RenderLine
        /// </summary>
        /// <param name="TableSection">The table section</param>
        /// <param name="format">html</param>
        /// <param name="args"> args</param>
        /// <returns>returns the htmlElement </returns>
        public virtual HtmlElement RenderLine(TableSectionType TableSection, string format, params object[] args)
        {
            if (format == null)
            {
                return null;
            }
            HtmlElement pHTMLElement = HtmlElement;

            HtmlElement pHTMLSection = GetTableSection(TableSection);
            HtmlElement pHTMLBody = GetTableSection(TableSectionType.Body);
            HtmlElement pHTMLRow;
            // The default of one column is used when the body has no rows, or when no row has a
            // first cell with colspan "1".
            int iColCount = 1;

            if (pHTMLBody.Children.Count > 0)
            {
                // we need to determine how many columns are in other rows
                // primarily for the footer...
                for (int i = 0; i < pHTMLBody.Children.Count; i++)
                {
                    pHTMLRow = pHTMLBody.Children[i];
                    // A row whose first cell has colspan "1" is taken as a normal data row, and
                    // its cell count becomes the span. For example, a body with a single spanning
                    // row (colspan "4") followed by a row of four plain cells gives iColCount 4.
                    if (pHTMLRow.Children[0].GetAttribute("colspan") == "1")
                    {
                        pHTMLRow.Children[0].GetAttribute("colspan");
                        iColCount = pHTMLRow.Children.Count;
                        break;
                    }
                }
            }

            // The new row goes into the requested section, which GetTableSection creates if it is
            // missing. It gets one left-aligned cell spanning all columns.
            pHTMLRow = CreateElement("tr");
            pHTMLSection.AppendChild(pHTMLRow);
            HtmlElement pHTMLHeaderCell = CreateElement("td");
            pHTMLRow.AppendChild(pHTMLHeaderCell);

            DispHTMLTableCell pTableCell = (DispHTMLTableCell)pHTMLHeaderCell.DomElement;
            pTableCell.style.textAlign = "left";
            if (iColCount > 0)
            {
                pTableCell.colSpan = iColCount;
            }
            pHTMLHeaderCell.InnerHtml = string.Format(format, args);
            // The row is returned, not the cell, so callers can style or remove the whole line.
            return pHTMLRow;
        }

        /// <summary>
        /// Get the count of items in the filter
        /// </summary>
        /// <returns>count of filters</returns>
        protected virtual int FilterCount()
        {
            HtmlElement element = WebBrowser.Document.GetElementById("filterCount");
            if (element == null)
            {
                // the id of the filter element does not exist
                return 0;
            }

            // The element's text must parse as an integer, or Convert.ToInt32 throws.
            return Convert.ToInt32(element.InnerText);
        }

        /// <summary>
        /// DataBind
        /// </summary>
        /// <returns>True if success, else false</returns>
        protected virtual bool DataBind()
        {
            // 0 means success. Any caught failure sets it to -1, and only 0 makes the method
            // return true.
            int iBindResult = 0;

            bool rtn = false;

            using (PELVAVIOTrace trace = new PELVAVIOTrace(GetType(), "DataBind"))
            {
                trace.DebugTrace("Entry - DataBind");
                try
                {
                    try
                    {
                        HtmlElement pHTMLElement = HtmlElement;

                        // Grouping only happens for summary grids, because BreakOnColumnEnabled
                        // returns false for any other GridType.
                        if (BreakOnColumnEnabled)
                        {
                            Dictionary<string, XmlNode> dicGroupsByColumn = new Dictionary<string, XmlNode>();
                            XmlNodeList pChildNodeList = m_xmlDataDocument.ChildNodes[0].SelectNodes("*");
                            // The children are copied into a list first, so the loop walks a fixed
                            // set while AppendChild moves nodes into groups.
                            List<XmlNode> pChildNodes = new List<XmlNode>();
                            foreach (XmlNode pNode in pChildNodeList)
                            {
                                pChildNodes.Add(pNode);
                            }

                            foreach (XmlNode pChildNode in pChildNodes)
                            {
                                if (pChildNode.Name != "TNTGROUP")
                                {
                                    try
                                    {
                                        // Rows are grouped by the value of their first attribute,
                                        // in order of first appearance. For example, rows with
                                        // values A, B, A yield two TNTGROUP elements appended to
                                        // the root, holding the two A rows and the one B row.
                                        if (!dicGroupsByColumn.ContainsKey(pChildNode.Attributes[0].Value))
                                        {
                                            XmlNode pXmlNode = m_xmlDataDocument.CreateElement("TNTGROUP");
                                            dicGroupsByColumn[pChildNode.Attributes[0].Value] = pXmlNode;
                                            m_xmlDataDocument.ChildNodes[0].AppendChild(pXmlNode);
                                        }
                                        // Appending an existing node moves it, so after this loop
                                        // the grouped rows sit only inside TNTGROUP elements. A
                                        // row that throws is traced and stays where it was.
                                        dicGroupsByColumn[pChildNode.Attributes[0].Value].AppendChild(pChildNode);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        trace.TraceException(ex);
                                    }
                                }
                            }
                            dicGroupsByColumn = null;
                            pChildNodeList = null;
                        }

                        // The XSLT parameters come from Title and GridType. The stylesheet is
                        // loaded from the embedded resource each time DataBind runs.
                        XsltArgumentList xsltArgs = this.XsltTransformArguments;
                        XslCompiledTransform transformer = XmlHelper.LoadResourceDocument("res://tntlen.dll/script/elmRowsetTable.xslt");
                        StringBuilder sb = new StringBuilder();
                        StringWriter writer = new StringWriter(sb);

                        try
                        {
                            transformer.Transform(m_xmlDataDocument, xsltArgs, writer);
                        }
                        catch (System.Exception ex)
                        {
                            // A transform failure still closes the writer. Instead of the table, a
                            // div shows the exception message in bold followed by each inner
                            // exception's message on its own line.
                            iBindResult = -1;
                            trace.TraceException(ex);

                            string sErrMessage = string.Format("<p><b>{0}</b>", ex.Message);
                            for (System.Exception exInner = ex.InnerException; exInner != null; exInner = exInner.InnerException)
                            {
                                sErrMessage += "<br/>" + exInner.Message;
                            }

                            HtmlElement pHTMLDivOut = RenderDiv("");
                            pHTMLDivOut.InnerHtml = sErrMessage + "</p>";

                        }
                        writer.Close();

                        // The transformed HTML is placed in a new div only when the transform
                        // succeeded, so a partial output is never shown.
                        if (iBindResult == 0)
                        {
                            HtmlElement pHTMLDiv = RenderDiv("");
                            pHTMLDiv.InnerHtml = sb.ToString();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Failures outside the transform, such as grouping over a null document,
                        // are reported the same way as transform errors.
                        iBindResult = -1;
                        trace.TraceException(ex);

                        string sErrMessage = string.Format("<p><b>{0}</b>", ex.Message);
                        for (System.Exception exInner = ex.InnerException; exInner != null; exInner = exInner.InnerException)
                        {
                            sErrMessage += "<br/>" + exInner.Message;
                        }

                        HtmlElement pHTMLDivOut = RenderDiv("");
                        pHTMLDivOut.InnerHtml = sErrMessage + "</p>";
                    }
                }
                finally
                {
                    // The result is derived only from iBindResult, so any caught exception above
                    // yields false.
                    if (iBindResult == 0)
                    {
                        {
                            rtn = true;
                        }
                    }
                    else
                    {
                        rtn = false;
                    }
                }

                trace.DebugTrace("Exit - DataBind");
            }
            return rtn;
        }

        /// <summary>
        /// Get transform arguments needed to render this rowset table
        /// </summary>
        protected virtual XsltArgumentList XsltTransformArguments
        {
            get
            {
                // The Title is expected to look like a bold title followed by a description, for
                // example "<b>Agents</b><br/>List of agents". The closing bold tag becomes the '>'
                // separator and the other tags are removed, giving "Agents>List of agents".
                string sTitle = Title.Replace("<b>", "").Replace("</b>", ">").Replace("<br/>", "").Replace("<br>", "");

                // Parse off the section title and description
                string sDescription = sTitle.Split('>')[1];
                sTitle = sTitle.Split('>')[0];

                XsltArgumentList loXsltArgs = new XsltArgumentList();
                loXsltArgs.AddParam("sectionTitle", "", sTitle);
                loXsltArgs.AddParam("sectionDescription", "", sDescription);
                // Summary grids are styled as columnGrid and every other grid type as rowGrid,
                // matching the grouping rule in BreakOnColumnEnabled.
                loXsltArgs.AddParam("sectionStyle", "",
                    GridType == PELVAVIODataGrid.PELVAVIODataGridType.SummaryGrid
                    ? "columnGrid"
                    : "rowGrid"
                    );

                return loXsltArgs;
            }
        }

        /// <summary>
        /// GetSection
        /// </summary>
        /// <param name="heElement">The html element</param>
        /// <param name="eSection">table section</param>
        /// <param name="heSection">reference to the html element section</param>
        /// <returns>True if success, else false</returns>
        public bool GetSection(HtmlElement heElement, TableSectionType eSection, ref HtmlElement heSection)
        {
            if (heElement == null)
            {
                return false;
            }

            bool rtn = true;
            try
            {
                // The section enum is mapped to its tag name, and the first matching descendant is
                // taken, which may sit in a nested table.
                string sTagName = GetTableSectionTypeString(eSection);

                HtmlElementCollection pHTMLCollection = heElement.GetElementsByTagName(sTagName);

                if (pHTMLCollection.Count < 1)
                {
                    rtn = false;
                }
                else
                {
                    // heSection is written only on success. On a false return it keeps whatever
                    // the caller passed in.
                    heSection = pHTMLCollection[0];
                }
            }
            catch
            {
                rtn = false;
            }
            return rtn;
        }

        /// <summary>
        /// GetSection - Overloaded
        /// </summary>
        /// <param name="dgPELVAVIODataGrid">The data grid object</param>
        /// <param name="eSection">The section we're returning</param>
        /// <param name="heSection">Reference to html element of the section</param>
        /// <returns>True if success, else false</returns>
        public bool GetSection(PELVAVIODataGrid dgPELVAVIODataGrid, TableSectionType eSection, ref HtmlElement heSection)
        {
            if (dgPELVAVIODataGrid == null)
            {
                return false;
            }

            bool rtn = true;
            try
            {
                string sHTMLString = string.Empty;
                if (rtn)
                {
                    // Each step runs only while rtn is still true. The grid's HTML is parsed into
                    // a detached DIV, and the section is then looked up inside it with the
                    // overload above.
                    rtn = dgPELVAVIODataGrid.GetHtmlString(ref sHTMLString);
                }

                HtmlElement pHTMLDiv = CreateElement("DIV");
                if (pHTMLDiv == null)
                {
                    rtn = false;
                }

                if (rtn)
                {
                    rtn = GetHtmlElementFromStringHtml(sHTMLString, ref pHTMLDiv);
                }

                if (rtn)
                {
                    rtn = GetSection(pHTMLDiv, eSection, ref heSection);
                }
            }
            catch
            {
                rtn = false;
            }
            return rtn;
        }

        /// <summary>
        /// Render the table
        /// </summary>
        public virtual void RenderTable()
        {
            // The selected row and right-clicked element refer to the table being replaced, so
            // they are cleared before rebinding. Filter handlers then return early until the next
            // right-click.
            m_pIHTMLTableRowSelected = null;
            IHTMLElementMenu = null;

            PELVAVIOElement(HtmlElement).ClassName = ("listview");
            PELVAVIOElement(HtmlElement).Style.margin = "5 5 5 5";

            // The success flag from DataBind is not checked here. Errors are already shown in the
            // page by DataBind itself.
            DataBind();
        }


        /// <summary>
        /// Get the section requested, create it if it does not exist.
        /// </summary>
        /// <param name="TableSection">The section requested</param>
        /// <returns>The Html element for the section</returns>
        public virtual HtmlElement GetTableSection(TableSectionType TableSection)
        {
            HtmlElement pHTMLTable = HtmlElement;
            HtmlElement pHTMLSection = null;
            DispHTMLTable pTINSTable = (DispHTMLTable)pHTMLTable.DomElement;

            // An ID is generated only when the table has none. The 32-character hex GUID prefixes
            // the section IDs such as "head_" and "body_".
            if (ID == string.Empty)
            {
                ID = System.Guid.NewGuid().ToString().Replace("{", "").Replace("}", "").Replace("-", "");
            }

            switch (TableSection)
            {
                case TableSectionType.Header:
                    // An existing thead is reused and only given an ID if it has none. A new thead
                    // gets "head_" plus the table ID.
                    HtmlElementCollection pHTMLCollection = pHTMLTable.GetElementsByTagName("thead");
                    if (pHTMLCollection.Count > 0)
                    {
                        pHTMLSection = pHTMLCollection[0];
                        if (pHTMLSection.Id == null)
                        {
                            pHTMLSection.Id = "head_" + ID;
                        }
                    }

                    if (pHTMLSection == null)
                    {
                        pHTMLSection = CreateElement("thead");
                        pHTMLSection.Id = "head_" + ID;
                        pHTMLTable.AppendChild(pHTMLSection);
                    }
                    break;

                case TableSectionType.Body:
                    // the body may already exist, but just may not have any rows
                    // java script may have already been attached, so don't start over either.
                    pHTMLCollection = pHTMLTable.GetElementsByTagName("tbody");
                    // Only tbody elements whose parent is this table count, so bodies of nested
                    // tables are ignored. If several match, the last one found is used.
                    for (int i = 0; i < pHTMLCollection.Count; i++)
                    {
                        if (pHTMLCollection[i].Parent == HtmlElement)	// only direct children
                        {
                            pHTMLSection = pHTMLCollection[i];
                            if (pHTMLSection.Id == null)
                            {
                                pHTMLSection.Id = "body_" + ID;
                            }
                        }
                    }

                    if (pHTMLSection == null)
                    {
                        pHTMLSection = CreateElement("tbody");
                        pHTMLSection.Id = "body_" + ID;
                        pHTMLTable.AppendChild(pHTMLSection);
                    }
                    break;

                // Unlike header and body, the footer is not given an ID.
                case TableSectionType.Footer:
                    pHTMLCollection = pHTMLTable.GetElementsByTagName("tfoot");
                    if (pHTMLCollection.Count > 0)
                    {
                        pHTMLSection = pHTMLCollection[0];
                    }
                    if (pHTMLSection == null)
                    {
                        pHTMLSection = CreateElement("tfoot");
                        pHTMLTable.AppendChild(pHTMLSection);
                    }
                    break;
            }
            return pHTMLSection;
        }

        /// <summary>
        /// Render the collapse control. This gives the user the ability to expand data as it is rendered
        /// </summary>
        public virtual void RenderCollapseContoller()
        {
            // Both sections are fetched through GetTableSection, so calling this creates an empty
            // thead and tbody when they are missing.
            HtmlElement pHTMLSectionHead = GetTableSection(TableSectionType.Header);
            HtmlElement pHTMLSectionBody = GetTableSection(TableSectionType.Body);

            if (pHTMLSectionHead.Children.Count == 0)
            {
                return;
            }
            HtmlElement pHTMLRow = pHTMLSectionHead.Children[0];

            if (pHTMLSectionHead.Children[0].Children.Count == 0)
            {
                return;
            }
            // The toggle is placed in the last cell of the first header row. For a header row of
            // three cells it goes into the third.
            HtmlElement pHTMLCell = pHTMLRow.Children[pHTMLSectionHead.Children[0].Children.Count - 1];

            // The image calls the page's showhide script with the body section's ID, which is why
            // the body needs the "body_" ID set in GetTableSection.
            string sHTMLExpand = string.Format("<img src=\"{0}\" onclick=\"showhide('{1}')\" style=\"float:right; margin:3 3 3 6; " +
                "border:0; pointer:hand;\"/>",
                PutTogetherPath(TNTLENImagesLocation, "collapse.gif"),
                pHTMLSectionBody.Id
                );

            pHTMLCell.InnerHtml += sHTMLExpand;
            // The header section is made visible after the toggle is added.
            IHTMLStyle pHTMLStyle = PELVAVIOElement(pHTMLSectionHead).Style;
            pHTMLStyle.display = "inline";
        }

        /// <summary>
        /// Create a context menu for this rowset table
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        protected virtual void CreateRowsetTableMenu(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Append the filter menu items to the filter menu
        /// </summary>
        /// <param name="menuFilter">Filter menu item</param>
        public virtual void AddFilterMenuItems(ToolStripMenuItem menuFilter)
        {
            // Rebuilding the submenu from scratch means repeated calls do not duplicate items.
            menuFilter.DropDownItems.Clear();

            m_FilterRemove = new ToolStripMenuItem("Remove All Filters", null,
                new EventHandler(RowsetTable_OnMenuFilterRemove));
            m_FilterRemove.Name ="rowsetTableMenuItem_FilterRemove";
            // The remove, undo and selection items start disabled. RowsetTable_OnContextMenu
            // enables them on each right-click based on the selected row and the active filter
            // count.
            m_FilterRemove.Enabled = false;
            menuFilter.DropDownItems.Add(m_FilterRemove);

            menuFilter.DropDownItems.Add(new ToolStripSeparator());

            m_FilterUndo = new ToolStripMenuItem("Undo Last Filter", null,
                new EventHandler(RowsetTable_OnMenuFilterUndo));
            m_FilterUndo.Name = "rowsetTableMenuItem_FilterUndo";
            m_FilterUndo.Enabled = false;
            menuFilter.DropDownItems.Add(m_FilterUndo);

            menuFilter.DropDownItems.Add(new ToolStripSeparator());

            m_FilterBySelection = new ToolStripMenuItem("Filter By Selection", null,
                new EventHandler(RowsetTable_OnMenuFilterBySelection));
             m_FilterBySelection.Name = "rowsetTableMenuItem_FilterBySelection";
           m_FilterBySelection.Enabled = false;
            menuFilter.DropDownItems.Add(m_FilterBySelection);

            m_FilterExcludingSelection = new ToolStripMenuItem("Filter Excluding Selection", null,
                new EventHandler(RowsetTable_OnMenuFilterExcludingSelection));
            m_FilterExcludingSelection.Name = "rowsetTableMenuItem_FilterExcludingSelection";
            m_FilterExcludingSelection.Enabled = false;
            menuFilter.DropDownItems.Add(m_FilterExcludingSelection);

            menuFilter.DropDownItems.Add(new ToolStripSeparator());
            // A combo box left from an earlier call is unhooked and disposed before it is
            // replaced.
            if (m_FilterFor != null)
            {
                m_FilterFor.KeyPress -= new KeyPressEventHandler(RowsetTable_OnMenuFilterFor);
                m_FilterFor.KeyPress -= new KeyPressEventHandler(RowsetTable_OnMenuFilterFor);
                m_FilterFor.Dispose();
                m_FilterFor = null;
            }

            m_FilterFor = new ToolStripComboBox("Filter For");
            m_FilterFor.KeyPress += new KeyPressEventHandler(RowsetTable_OnMenuFilterFor);
            m_FilterFor.ComboBox.AutoCompleteMode = AutoCompleteMode.Suggest;
            m_FilterFor.ComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            m_FilterFor.ComboBox.FlatStyle = FlatStyle.Standard;
            // The ToolStripComboBox constructor's string sets its Name, so this label reads
            // "Filter For" above the combo box.
            ToolStripLabel filterLabel = new ToolStripLabel(m_FilterFor.Name);

            menuFilter.DropDownItems.Add(filterLabel);
            menuFilter.DropDownItems.Add(m_FilterFor);
        }

        /// <summary>
        /// Create menu when user right clicks
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        public void RowsetTable_OnContextMenu(object sender, IHTMLEventObj e)
        {

            // remember the current table row
            IHTMLElementMenu = (DispHTMLHtmlElement)Window.@event.srcElement;

            // Walks up from the clicked element to the nearest enclosing TR, stopping at the root
            // if none is found.
            IHTMLElement pHtmlElement = (IHTMLElement)e.srcElement;
            while (pHtmlElement.tagName != "TR" && pHtmlElement.parentElement != null)
            {
                pHtmlElement = (IHTMLElement)pHtmlElement.parentElement;
            }

            if (pHtmlElement.tagName == "TR")
            {
                m_pIHTMLTableRowSelected = (DispHTMLTableRow)pHtmlElement;
            }

            // Only rows inside a TBODY count as a selection, so header and footer rows cannot be
            // used for filter by selection.
            if (m_pIHTMLTableRowSelected != null && ((IHTMLElement)(m_pIHTMLTableRowSelected.parentElement)).tagName != "TBODY")
            {
                m_pIHTMLTableRowSelected = null;
            }

            // Both selection filters depend on a body row, and the parent Filter menu item is
            // always enabled.
            if (m_FilterBySelection != null)
            {
                m_FilterBySelection.Enabled = (m_pIHTMLTableRowSelected != null);
                if( m_FilterBySelection.OwnerItem != null)
                    m_FilterBySelection.OwnerItem.Enabled = true;
            }

            if (m_FilterExcludingSelection != null)
            {
                m_FilterExcludingSelection.Enabled = (m_pIHTMLTableRowSelected != null);
            }

           
            if (m_FilterRemove != null)
            {
                // Remove and undo are enabled only when the table's activeFilters attribute holds
                // a positive integer.
                m_FilterRemove.Enabled = (ActiveFilters > 0);
            }

            if (m_FilterUndo != null)
            {
                m_FilterUndo.Enabled = (ActiveFilters > 0);
            }
        }

        /// <summary>
        /// Remove all filter applied
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        public void RowsetTable_OnMenuFilterRemove(object sender, EventArgs e)
        {
            if (IHTMLElementMenu == null)
            {
                return;
            }

            if (m_FilterFor != null)
            {
                m_FilterFor.ComboBox.SelectedIndex = -1;
            }
            // The right-clicked element is cast to a table cell. Its uniqueID tells the page
            // script which table's filters to clear.
            DispHTMLTableCell pTableCell = (DispHTMLTableCell)IHTMLElementMenu;
            HTMLDocument pHTMLDoc = (HTMLDocument)pTableCell.document;

            // Filtering itself is done by the page's clearFilters script. This handler then
            // disables remove and undo because no filters remain.
            pHTMLDoc.parentWindow.execScript(
                string.Format("clearFilters('{0}')", pTableCell.uniqueID),
                "javascript");

            if (m_FilterRemove != null)
            {
                m_FilterRemove.Enabled = false;
            }

            if (m_FilterUndo != null)
            {
                m_FilterUndo.Enabled = false;
            }
        }
        /// <summary>
        /// Enable menu filter undo
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">The event args</param>
        public void RowsetTable_OnMenuFilterUndo(object sender, EventArgs e)
        {
            if (IHTMLElementMenu == null)
            {
                return;
            }
            if (m_FilterFor != null)
            {
                m_FilterFor.ComboBox.SelectedIndex = -1;
            }
            try
            {
                DispHTMLTableCell pTableCell = (DispHTMLTableCell)IHTMLElementMenu;
                HTMLDocument pHTMLDoc = (HTMLDocument)pTableCell.document;

                pHTMLDoc.parentWindow.execScript(
                    string.Format("undoFilter('{0}')",
                        pTableCell.uniqueID
                    ),
                    "javascript");

                // check to see we still have filters active...
                if (m_FilterRemove != null)
                {
                    // After undo, remove stays enabled only if filters are still active.
                    // AnyFilters returns the same count as ActiveFilters.
                    m_FilterRemove.Enabled = (AnyFilters > 0);
                }

                if (m_FilterUndo != null)
                {
                    m_FilterUndo.Enabled = (ActiveFilters > 0);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Enable the Filter by Selection option
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        public void RowsetTable_OnMenuFilterBySelection(object sender, EventArgs e)
        {
            if (IHTMLElementMenu == null)
            {
                return;
            }
            try
            {
                DispHTMLTableCell pTableCell = (DispHTMLTableCell)IHTMLElementMenu;
                HTMLDocument pHTMLDoc = (HTMLDocument)pTableCell.document;

                // Line breaks in the cell text become spaces, and the text is escaped so it stays
                // one single-quoted script literal. For example, It's is passed as It\'s.
                pHTMLDoc.parentWindow.execScript(
                    string.Format("addFilter('{0}','{1}')",
                        EscapeScriptString(pTableCell.innerText.Replace("\r\n", " ")),
                        pTableCell.uniqueID
                    ),
                    "javascript");

                if (m_FilterRemove != null)
                {
                    m_FilterRemove.Enabled = true;
                }

                if (m_FilterUndo != null)
                {
                    m_FilterUndo.Enabled = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Enable Filter Excluding Selection
        /// </summary>
        /// <param name="sender"> sender</param>
        /// <param name="e"> event args</param>
        public void RowsetTable_OnMenuFilterExcludingSelection(object sender, EventArgs e)
        {
            if (IHTMLElementMenu == null)
            {
                return;
            }
            try
            {
                DispHTMLTableCell pTableCell = (DispHTMLTableCell)IHTMLElementMenu;
                HTMLDocument pHTMLDoc = (HTMLDocument)pTableCell.document;

                // Unlike filter by selection, the cell text keeps its line breaks.
                // EscapeScriptString turns them into \r and \n inside the literal.
                pHTMLDoc.parentWindow.execScript(
                    string.Format("excludeFilter('{0}','{1}')",
                        EscapeScriptString(pTableCell.innerText),
                        pTableCell.uniqueID
                    ),
                    "javascript");

                if (m_FilterRemove != null)
                {
                    m_FilterRemove.Enabled = true;
                }

                if (m_FilterUndo != null)
                {
                    m_FilterUndo.Enabled = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// This event method watches for a return key and calls an overloaded version
        /// that takes the key value as an integer
        /// </summary>
        /// <param name="sender">The object the user selected</param>
        /// <param name="e">args</param>
        public void RowsetTable_OnMenuFilterFor(object sender, KeyPressEventArgs e)
        {
            // Only the Enter key applies a typed filter. Other keys just edit the combo box text.
            if (e.KeyChar == '\r')
            {
                ToolStripComboBox comboItem = (ToolStripComboBox)sender;
                RowsetTable_OnMenuFilterFor(comboItem, (int)e.KeyChar);
            }
        }
        /// <summary>
        /// Finishes off the enabling of Filter For...
        /// </summary>
        /// <param name="comboBoxMenuItem">sender</param>
        /// <param name="iKeyValue">event args</param>
        public void RowsetTable_OnMenuFilterFor(ToolStripComboBox comboBoxMenuItem, int iKeyValue)
        {
            if (IHTMLElementMenu == null)
            {
                return;
            }
            if (iKeyValue == (int)'\r')
            {
                // The context menu is closed before the script runs, so the filter is applied with
                // the menu gone.
                ContextMenuStrip.Hide();

                // Apply the filter and set the enabled/disabled state of the remove/undo options
                try
                {
                    DispHTMLTableCell pTableCell = (DispHTMLTableCell)IHTMLElementMenu;
                    HTMLDocument pHTMLDoc = (HTMLDocument)pTableCell.document;

                    pHTMLDoc.parentWindow.execScript(
                        string.Format("addFilter('{0}','{1}')",
                            EscapeScriptString(comboBoxMenuItem.Text),
                            pTableCell.uniqueID
                        ),
                        "javascript");

                    // Each new filter text is added once to the combo box items, which feeds its
                    // Suggest autocomplete on later use.
                    if (!comboBoxMenuItem.Items.Contains(comboBoxMenuItem.Text))
                    {
                        comboBoxMenuItem.Items.Add(comboBoxMenuItem.Text);
                    }

                    if (m_FilterRemove != null)
                    {
                        m_FilterRemove.Enabled = true;
                    }

                    if (m_FilterUndo != null)
                    {
                        m_FilterUndo.Enabled = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                // The text is cleared whether or not the script succeeded, ready for the next
                // entry.
                comboBoxMenuItem.Text = string.Empty;
            }
        }

        /// <summary>
        /// Escape a value for use inside a single quoted script string
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>The escaped value</returns>
        private static string EscapeScriptString(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            // Backslashes are doubled first, so the backslashes added for quotes and line breaks
            // are not doubled again. For example, a\b'c becomes a\\b\'c.
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Gets and sets the activeFilters property from the IHTMLElementMenu object
        /// </summary>
        public int ActiveFilters
        {
            get
            {
                if (IHTMLElementMenu == null)
                {
                    return 0;
                }

                DispHTMLTableCell pTableCell = (DispHTMLTableCell)IHTMLElementMenu;
                IHTMLElement pHTMLTmpElement = (IHTMLElement)pTableCell.parentElement;
                // The filter count is stored as an attribute on the TABLE that contains the
                // right-clicked cell, found by walking up the parents.
                while (pHTMLTmpElement != null && pHTMLTmpElement.tagName != "TABLE")
                {
                    pHTMLTmpElement = (IHTMLElement)pHTMLTmpElement.parentElement;
                }

                object oActiveFilters = pHTMLTmpElement.getAttribute("activeFilters", 0);
                // Only a boxed int is accepted. A missing attribute or a value of another type,
                // such as the string "2", reads as 0.
                if (oActiveFilters == null || oActiveFilters.GetType() != typeof(int))
                {
                    return (0);
                }

                return (int)oActiveFilters;
            }
            set
            {
                if (IHTMLElementMenu == null)
                {
                    return;
                }

                // Setting this property, with any value, runs the page's clearFilters script for
                // the right-clicked cell's table.
                DispHTMLTableCell pTableCell = (DispHTMLTableCell)IHTMLElementMenu;
                HTMLDocument pHTMLDoc = (HTMLDocument)pTableCell.document;

                pHTMLDoc.parentWindow.execScript(
                    string.Format("clearFilters('{0}')",
                        pTableCell.uniqueID
                    ),
                    "javascript");
            }
        }
        /// <summary>
        /// Gets the anyFilters property from the IHTMLElementMenu object
        /// </summary>
        public int AnyFilters
        {
            get
            {
                // Returns the same count as ActiveFilters. RowsetTable_OnMenuFilterUndo uses it to
                // decide whether remove stays enabled.
                return ActiveFilters;
            }
        }
        /// <summary>
        /// Gets the value of the column ad the seleceted row
        /// </summary>
        /// <param name="iRowIndex">row Index</param>
        /// <param name="sColumnName">column name</param>
        /// <param name="oColumnValue">object column value</param>
        /// <returns>True if success, else false</returns>
        public bool GetColumnValueFromSpecificRow(int iRowIndex, string sColumnName, ref object oColumnValue)
        {
            if (m_xmlDataDocument == null)
            {
                return false;
            }

            try
            {
                oColumnValue = m_xmlDataDocument.SelectSingleNode(
                    string.Format("*/*[{0}]/@{1}",
                        iRowIndex,
                        sColumnName)
                        ).Value;

                return true;
            }
            catch
            {
            }

            // A row or attribute that does not exist leaves no node, and the resulting exception
            // is swallowed, so the method returns false and oColumnValue is unchanged.
            return false;
        }

        /// <summary>
        /// Whether there is no data
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // True only while no document is held. The no-data placeholder row counts as data
                // here.
                return (m_xmlDataDocument == null);
            }
        }

        /// <summary>
        /// The number of rows in the table
        /// </summary>
        public int RowCount
        {
            get
            {
                if (m_xmlDataDocument == null)
                {
                    return 0;
                }

                // Counts rows directly under the root and rows inside TNTGROUP elements, so the
                // result does not change when DataBind groups rows.
                return m_xmlDataDocument.SelectNodes("/*/TNTROW | /*/TNTGROUP/TNTROW").Count;
            }
        }

        // Properties
        /// <summary>
        /// Gets and sets the Title value
        /// </summary>
        public virtual string Title
        {
            get
            {
                return m_psTitle;
            }
            set
            {
                m_psTitle = value;
            }
        }


        /// <summary>
        /// Gets and sets the psQuery value
        /// </summary>
        public virtual string Query
        {
            get
            {
                return m_psQuery;
            }
            set
            {
                m_psQuery = value;
            }
        }

        /// <summary>
        /// Gets the selected row
        /// </summary>
        public DispHTMLTableRow SelectedRow
        {
            get
            {
                return m_pIHTMLTableRowSelected;
            }
        }

        /// <summary>
        /// Gets or Sets whether or not the breakOnColumnEnabled property is enabled in this object.
        /// 
        /// If brakOnColumnEnabled is enabled, shows like data in groups divided by a horizontal line.
        /// </summary>
        public bool BreakOnColumnEnabled
        {
            get
            {
                // Other grid types always read false, whatever was assigned.
                bool rtnValue = false;
                if (GridType == PELVAVIODataGrid.PELVAVIODataGridType.SummaryGrid)
                {
                    rtnValue = m_bBreakOnColumnEnabled;
                }

                return rtnValue;
            }
            set
            {
                bool bBreakOnColumnValue = value;
                // The value is stored only when GridType is already SummaryGrid. Set GridType
                // first, or the assignment is dropped.
                if (GridType == PELVAVIODataGrid.PELVAVIODataGridType.SummaryGrid)
                {
                    m_bBreakOnColumnEnabled = bBreakOnColumnValue;
                }
            }
        }

        /// <summary>
        /// Gets the DataView for the current table (works only on XML based data sources)
        /// </summary>
        protected System.Data.DataView DataViewSource
        {
            get
            {
                if (m_xmlDataDocument == null)
                {
                    return null;
                }
                DataSet dSet = null;

                string sData = m_xmlDataDocument.OuterXml;

                // The current XML is converted to a DataSet each time this property is read.
                Database.Utils.TransformTNTXMLtoDataSet(ref sData, null, ref dSet);

                // if there only one table, use it
                if (dSet.Tables.Count == 1)
                {
                    // With exactly one table, that table is returned whether or not a row is
                    // selected.
                    return new DataView(dSet.Tables[0]);
                }

                // if not, use the selected
                if (m_pIHTMLTableRowSelected != null && m_pIHTMLTableRowSelected.sectionRowIndex < dSet.Tables.Count)
                {
                    // With several tables, the selected row's position within its section picks
                    // the table. For example, with three tables and the second body row selected
                    // (sectionRowIndex 1), Tables[1] is used. Without a usable selection the
                    // result is null.
                    return new DataView(dSet.Tables[m_pIHTMLTableRowSelected.sectionRowIndex]);
                }

                return null;
            }
        }

        /// <summary>
        /// The XmlDataDocument
        /// </summary>
        public XmlDataDocument m_xmlDataDocument;

        /// <summary>
        /// The query thread.
        /// </summary>
        protected Query m_queryThread;

        /// <summary>
        /// The query indicator.
        /// </summary>
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Windows.Forms.HtmlElement, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089")]
        protected HtmlElement m_queryIndicator;

        /// <summary>
        /// The selected row
        /// </summary>
        protected DispHTMLTableRow m_pIHTMLTableRowSelected;

        /// <summary>
        /// The break on column enabled
        /// </summary>
        private bool m_bBreakOnColumnEnabled;
        /// <summary>
        /// drop down item FilterUndo
        /// </summary>
        private ToolStripMenuItem m_FilterUndo;
        /// <summary>
        /// drop down item FilterRemove
        /// </summary>
        private ToolStripMenuItem m_FilterRemove;
        /// <summary>
        /// drop down item FilterBySelection
        /// </summary>
        private ToolStripMenuItem m_FilterBySelection;
        /// <summary>
        /// drop down item FilterExcludingSelection
        /// </summary>
        private ToolStripMenuItem m_FilterExcludingSelection;
        /// <summary>
        /// drop down item FilterFor
        /// </summary>
        private ToolStripComboBox m_FilterFor;

        /// <summary>
        /// The ps title.
        /// </summary>
        private string m_psTitle;

        /// <summary>
        /// The rendering.
        /// </summary>
        protected bool m_bRendering;
        /// <summary>
        /// Session object
        /// </summary>
        public Session Session;
        /// <summary>
        /// The grid type
        /// </summary>
        public PELVAVIODataGrid.PELVAVIODataGridType GridType;
        /// <summary>
        /// The IHTML element menu object member
        /// </summary>
        public DispHTMLHtmlElement IHTMLElementMenu;
    }
}
