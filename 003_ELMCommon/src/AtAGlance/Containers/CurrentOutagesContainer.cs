/*
 * Lists open outages, meaning rows with no stop time, in an HTML table, optionally narrowed to one
 * agent. The user can open agent properties, remove an outage, or close it by writing a stop time
 * and a duration. Query supplies the SQL for the base table rendering. RenderTable adds a note to
 * the title for one pass and either shows a failover message or defers to the base rendering. The
 * context-menu handler enables the three menu items from the selected row. The delete and close
 * handlers read that row's Server, Outage Object and Started At values, build SQL whose values
 * have their quotes doubled by EscapeSql, and run it under a lock on the shared database object
 * only after a Yes confirmation. The license usage type read in the constructors chooses the text
 * NoDataMessage returns.
 */
namespace ELM.Common.AtAGlance.Containers 
{
    using System;
    using System.Windows.Forms;
    using System.Xml;

    using mshtml;

    using TNTAELib;

    using TNTCMNLib;
    using TNTRELib;

    using ELM.Common.HTML;
    using ELM.Common.Utils;
    using System.Diagnostics;
    using ELM.Resources;

    public class CurrentOutagesContainer : RowsetTable
    {
#pragma warning disable 1591
        public const string sHTMLObjectID = "CurrentOutagesContainer";
#pragma warning restore 1591

        /// <summary>
        /// The three menu items stay null until CreateRowsetTableMenu runs, which is why the
        /// context handler checks m_pMenuAgentProperties first.
        /// </summary>
        private ToolStripMenuItem m_pMenuAgentProperties;
        private ToolStripMenuItem m_MenuOutageDelete;
        private ToolStripMenuItem m_MenuOutageClose;

        /// <summary>
        /// Carries the server name captured at right-click time from the context handler to
        /// OnAgentPropertiesMenuItem, and reports through Enabled whether agent tools apply.
        /// </summary>
        private ToolsMenu m_pToolsMenu = null;

        /// <summary>
        /// If False, Outages are not reported within the Console.
        /// </summary>
        private bool m_bEnterpriseManagerProduct = false;

        /// <summary>
        /// Specifying an ITNTAgent restricts the outages to this agent and hides the Agent Properties menu.
        /// </summary>
        public ITNTAgent4 m_pITNTAgent = null;

        #region public
        public override string Query
        {
            get
            {
                // An outage is open while its stop time is null. Each row joins inventory to
                // computers and outages, and Outage Object is the product name, a space and the
                // version. The delete and close handlers read these aliases back in XML-encoded
                // form, where a space becomes _x0020_.
                string sQuery = @"
                                SELECT
						            PELVAVIOComputers.PELVAVIOComputer AS [Server], 
						            PELVAVIOProductName+' '+PELVAVIOProductVersion AS [Outage Object], 
						            PELVAVIOOutage.PELVAVIOStartTime AS [Started At], 
						            PELVAVIOOutage.PELVAVIOReason as [Reason] 
					            
                                FROM (PELVAVIOInventory 
                                    INNER JOIN PELVAVIOComputers ON PELVAVIOInventory.PELVAVIOComputerIdx = PELVAVIOComputers.PELVAVIOComputerIdx)  
						            INNER JOIN PELVAVIOOutage ON PELVAVIOInventory.PELVAVIOInventoryIdx = PELVAVIOOutage.PELVAVIOInventoryIdx 
					            
                                WHERE 
                                    (PELVAVIOStopTime IS NULL) ";

                if (m_pITNTAgent != null)
                {
                    // Narrows the list to the given agent's computer; a name such as A'B is
                    // embedded as A''B so it stays inside the quoted literal.
                    sQuery += string.Format(" AND PELVAVIOComputers.PELVAVIOComputer = '{0}'", EscapeSql(m_pITNTAgent.ItemName));
                }

                // Groups rows by server and shows the newest outage first within each server.
                sQuery +=
                    @"    ORDER BY 
                                    PELVAVIOComputers.PELVAVIOComputer, PELVAVIOOutage.PELVAVIOStartTime DESC ";

                return sQuery;
            }
        }
        #endregion


        public override string NoDataMessage
        {
            get
            {
                string sMsg;

                // With the full product the no-data text is a plain notice; otherwise it explains
                // that outages need the other edition.
                if (m_bEnterpriseManagerProduct)
                {
                    sMsg = "No current application or server outages to report";
                }
                else
                {
                    sMsg = "Outages inform you of serious problems with key systems and applications.\r\n" +
                        "This feature is available only in ELM Enterprise Manager.";
                }

                return sMsg;
            }
        }

        public CurrentOutagesContainer(Session session, ITNTAgent4 pITNTAgent, WebBrowser browser)
            : this(session, browser)
        {
            // Runs after the two-argument constructor, so the menu handler hook and default title
            // are already set; a non-null agent here narrows Query and hides Agent Properties from
            // the menu.
            m_pITNTAgent = pITNTAgent; //This restricts the OutagesList to a single agent

            if (session != null && session.ITNTSession != null)
            {
                string sLicenseType = (string)session.ITNTSession.get_Properties(PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.pelvavio_prop_License_Usage_Type);
                // Only the license usage type "EVM" clears the flag; any other value, including
                // null, counts as the full product.
                m_bEnterpriseManagerProduct = sLicenseType != "EVM";
            }
        }

        public CurrentOutagesContainer(Session session, WebBrowser browser)
            : base(session, browser, sHTMLObjectID)
        {
            // Stays true when there is no session or ITNTSession to read the license from.
            m_bEnterpriseManagerProduct = true;

            Title = "<b>Current Application or Server Outages</b>";

            OnContextMenu += new HtmlObject.HtmlObjectEvent(this.OnContextMenu_CurrentOutagesContainer);

            if (session != null && session.ITNTSession != null)
            {
                string sLicenseType = (string)session.ITNTSession.get_Properties(PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.pelvavio_prop_License_Usage_Type);
                m_bEnterpriseManagerProduct = sLicenseType != "EVM";
            }
        }

        public override void RenderTable()
        {
            //Add a reference to the Inventory | Server Reliability Report
            Session session = new Session();
            // A separate Session sharing the same ITNTSession is created only to ask whether the
            // database is in failover mode.
            session.ITNTSession = Session.ITNTSession;

            string sSaveTitle = Title;
            // The title is extended for this render only and restored at the end, so that repeated
            // renders do not pile up copies of the note.
            Title += "<br>See the Inventory | Server Reliability Report for more information";

            if (session.IsFailoverMode)
            {
                RenderLine(HtmlObject.TableSectionType.Header, Title);
                // In failover mode the rowset is not queried; the header and a localized error
                // message take its place.
                RenderLine(HtmlObject.TableSectionType.Body, ELM.Common.HTML.HtmlObject.GetDivErrorMessageHtmlString(LocalizedString.GetLocalizedStringByID("DATABASE_IN_FAILOVER_NO_OUTAGES_MESSAGE")));
            }
            else
            {
                base.RenderTable();
            }

            Title = sSaveTitle;
        }

        protected override void CreateRowsetTableMenu(object sender, EventArgs e)
        {
            m_pMenuAgentProperties = new ToolStripMenuItem("Agent Properties");
            // The separator divides the Properties item from the items that ToolsMenu adds to the
            // same drop-down next.
            m_pMenuAgentProperties.DropDownItems.Add(new ToolStripMenuItem("Properties...", null, new EventHandler(OnAgentPropertiesMenuItem)));
            m_pMenuAgentProperties.DropDownItems.Add(new ToolStripSeparator());

            m_pToolsMenu = new ToolsMenu();
            m_pToolsMenu.AddMenuItems(m_pMenuAgentProperties);

            // With a single agent the submenu is still built, so the handler's null check passes,
            // but it is never added to the strip.
            if (m_pITNTAgent == null) //Restrict Menus if we have an Agent
            {
                ContextMenuStrip.Items.Add(m_pMenuAgentProperties);
            }

            m_MenuOutageDelete = new ToolStripMenuItem("Remove Outage", null, new EventHandler(OnDeleteMenuItem));
            ContextMenuStrip.Items.Add(m_MenuOutageDelete);

            m_MenuOutageClose = new ToolStripMenuItem("Close Outage", null, new EventHandler(OnCloseMenuItem));
            ContextMenuStrip.Items.Add(m_MenuOutageClose);

            // Base items are appended after the outage items.
            base.CreateRowsetTableMenu(sender, e);
        }

        private void OnContextMenu_CurrentOutagesContainer(Object sender, IHTMLEventObj e)
        {
            if (m_pMenuAgentProperties == null)
            {
                return;
            }

            // All three items are disabled first, so every early exit below leaves them disabled.
            m_pMenuAgentProperties.Enabled = false;
            m_MenuOutageDelete.Enabled = false;
            m_MenuOutageClose.Enabled = false;

            if (m_pIHTMLTableRowSelected != null)
            {
                Object columnValue = null;

                // The HTML row index is shifted down by one before it is used as a rowset row, the
                // same shift the delete and close handlers use.
                int iRow = m_pIHTMLTableRowSelected.rowIndex - 1;

                const int HeaderRow = 1;

                // Only the row at shifted index 1 is probed for a Message column; a value found
                // there marks a message row and leaves the menus disabled.
                if (HeaderRow == iRow)
                {
                    GetColumnValueFromSpecificRow(iRow, @"Message", ref columnValue);
                }

                if (columnValue == null) //we may have a tblNoData, which causes COMExceptions here
                {
                    // Cell index 1 is taken as the server name, and ToolsMenu keeps it for the
                    // properties handler.
                    DispHTMLHtmlElement ecServerName = (DispHTMLHtmlElement)m_pIHTMLTableRowSelected.cells.item(null, 1);

                    m_pToolsMenu.AgentName = ecServerName.innerText;

                    bool bEnabled = true;

                    // A cell showing the no-data text, or a ToolsMenu that reports itself
                    // disabled, keeps all three items off.
                    if (m_pToolsMenu.AgentName.Contains(NoDataMessage) ||
                        !m_pToolsMenu.Enabled)
                    {
                        bEnabled = false;
                    }

                    m_pMenuAgentProperties.Enabled = bEnabled;
                    m_MenuOutageDelete.Enabled = bEnabled;
                    m_MenuOutageClose.Enabled = bEnabled;
                }
            }
        }

        private void OnAgentPropertiesMenuItem(Object sender, EventArgs e)
        {
            try
            {
				ITNTItemCollection pITNTItemCollection = Session.ITNTSession.AgentCollection;
                // Uses the name captured at right-click time rather than reading the row again.
                ITNTItem pITNTItem = pITNTItemCollection[m_pToolsMenu.AgentName];

                Session.DoWizardEditItem(pITNTItem);

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removes the selected outage from the database.
        /// </summary>
        private void OnDeleteMenuItem(Object sender, EventArgs e)
        {
            if (m_pIHTMLTableRowSelected == null)
            {
                return;
            }

            Object columnValue = null;

            int iRow = m_pIHTMLTableRowSelected.rowIndex - 1;

            GetColumnValueFromSpecificRow(iRow, @"Server", ref columnValue);
            string sServer = columnValue.ToString();

            // Resetting to null before each lookup keeps one column's value from carrying over
            // into the next.
            columnValue = null;
            GetColumnValueFromSpecificRow(iRow, @"Outage_x0020_Object", ref columnValue);
            string sOutageObject = columnValue.ToString();

            columnValue = null;
            GetColumnValueFromSpecificRow(iRow, @"Started_x0020_At", ref columnValue);
            string sStartedAt = columnValue.ToString();

            columnValue = null;

            XmlDocument xDocument = new XmlDocument();

            int nComputerIdx;

            // SQLQuery, Execute and XML are separate steps on one shared object, so the lock keeps
            // another caller from swapping the query between them.
            lock (Session.ITNTDatabase) //shared resource
            {
                Session.ITNTDatabase.set_Property(@"DBPROP_CONCURRENTQUERY", true);
                Session.ITNTDatabase.SQLQuery = String.Format(
                        @"SELECT PELVAVIOComputerIdx 
                                                            FROM PELVAVIOComputers 
                                                            WHERE PELVAVIOComputer = '{0}';", EscapeSql(sServer));
                Session.ITNTDatabase.Execute();
                xDocument.LoadXml(Session.ITNTDatabase.XML);
            }

            XmlNode computerRoot = xDocument.SelectSingleNode(@"//TNTROW");

            nComputerIdx = (int)XmlHelper.GetAttributeNumber(computerRoot, @"ComputerIdx");

            // The outage is matched by server name, by the product-and-version text shown in the
            // row, and by the exact Started At text, all as string comparisons.
            string sQuery = string.Format(
                @"DELETE FROM PELVAVIOOutage
                WHERE EXISTS
                    (SELECT PELVAVIOProductName+' '+PELVAVIOProductVersion AS [Outage Object], 
	                    _ti.PELVAVIOComputerIdx,
	                    _ti.PELVAVIOInventoryIdx
	                    FROM (PELVAVIOInventory _ti
		                    INNER JOIN PELVAVIOOutage _to ON _ti.PELVAVIOInventoryIdx = _to.PELVAVIOInventoryIdx) 
	                    WHERE _ti.PELVAVIOComputerIdx IN 
                            (select _tc.tntcomputeridx from tntcomputers _tc where _tc.PELVAVIOComputer = '{0}')
	                    AND PELVAVIOProductName+' '+PELVAVIOProductVersion = '{1}'
	                    AND _ti.PELVAVIOInventoryIdx = PELVAVIOOutage.PELVAVIOInventoryIdx
                    )
                AND PELVAVIOStartTime = '{2}'", EscapeSql(sServer), EscapeSql(sOutageObject), EscapeSql(sStartedAt));

            DialogResult dr = MessageBox.Show(@"Are you sure you wish to delete this outage? This cannot be undone!", @"Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
            // The delete statement is built in advance but runs only on Yes; on No nothing
            // changes.
            if (dr == DialogResult.Yes)
            {
                lock (Session.ITNTDatabase)
                {
                    Session.ITNTDatabase.SQLQuery = sQuery;
                    Session.ITNTDatabase.Execute();
                }
                Refresh();
            }
        }

        private void OnCloseMenuItem(Object sender, EventArgs e)
        {
            // Close also requires a session and database, because it queries and updates directly.
            if (m_pIHTMLTableRowSelected == null || Session == null || Session.ITNTDatabase == null)
            {
                return;
            }

            Object columnValue = null;

            int iRow = m_pIHTMLTableRowSelected.rowIndex - 1;

            GetColumnValueFromSpecificRow(iRow, @"Server", ref columnValue);
            string sServer = columnValue.ToString();

            columnValue = null;
            GetColumnValueFromSpecificRow(iRow, @"Outage_x0020_Object", ref columnValue);
            string sOutageObject = columnValue.ToString();

            columnValue = null;
            GetColumnValueFromSpecificRow(iRow, @"Started_x0020_At", ref columnValue);
            string sStartedAt = columnValue.ToString();

            columnValue = null;

            XmlDocument xDocument = new XmlDocument();
            int nComputerIdx;

            lock (Session.ITNTDatabase) //shared resource
            {

                string sQuery = String.Format(
                        @"SELECT PELVAVIOComputerIdx 
                                                            FROM PELVAVIOComputers 
                                                            WHERE PELVAVIOComputer = '{0}';", EscapeSql(sServer));

                Session.ITNTDatabase.set_Property(@"DBPROP_CONCURRENTQUERY", true);
                Session.ITNTDatabase.SQLQuery = sQuery;
                Session.ITNTDatabase.Execute();
                xDocument.LoadXml(Session.ITNTDatabase.XML);
            }

            XmlNode computerRoot = xDocument.SelectSingleNode(@"//TNTROW");

            nComputerIdx = (int)XmlHelper.GetAttributeNumber(computerRoot, @"ComputerIdx");

            {
                string sQuery = string.Format(
                    @"SELECT PELVAVIOStartTime FROM PELVAVIOOutage
                WHERE EXISTS
                    (SELECT PELVAVIOProductName+' '+PELVAVIOProductVersion AS [Outage Object], 
	                    _ti.PELVAVIOComputerIdx,
	                    _ti.PELVAVIOInventoryIdx
	                    FROM (PELVAVIOInventory _ti
		                    INNER JOIN PELVAVIOOutage _to ON _ti.PELVAVIOInventoryIdx = _to.PELVAVIOInventoryIdx) 
	                    WHERE _ti.PELVAVIOComputerIdx IN 
                            (select _tc.tntcomputeridx from tntcomputers _tc where _tc.PELVAVIOComputer = '{0}')
	                    AND PELVAVIOProductName+' '+PELVAVIOProductVersion = '{1}'
                    )
                    AND PELVAVIOStartTime = '{2}'", EscapeSql(sServer), EscapeSql(sOutageObject), EscapeSql(sStartedAt));

                lock (Session.ITNTDatabase)
                {
                    Session.ITNTDatabase.SQLQuery = sQuery;
                    Session.ITNTDatabase.Execute();
                    xDocument.LoadXml(Session.ITNTDatabase.XML);
                }
                XmlNode root = xDocument.SelectSingleNode(@"//TNTROW");
            }

            DateTime dtStopTime;
            // With no start text the current time is used, so the duration computed below comes
            // out at the one-second floor.
            if (sStartedAt == string.Empty)
            {
                DateTime dtNow = DateTime.Now;
                sStartedAt = dtNow.ToString();
            }
            // Started At is parsed with the current culture, while the stop time below is written
            // in a fixed invariant format.
            DateTime dtBaseline = DateTime.Parse(sStartedAt);
            TimeSpan startTimeSpan = new TimeSpan(dtBaseline.Ticks);            // determines the starting time
            dtStopTime = DateTime.Now;
            TimeSpan stopTimeSpan = new TimeSpan(dtStopTime.Ticks);             // determines the ending time

            // For example, a start of 10:00:00 closed at 10:05:30 gives 330 seconds.
            stopTimeSpan = stopTimeSpan.Subtract(startTimeSpan);                // determines the total duration, in seconds
            int nDuration = (int)stopTimeSpan.TotalSeconds;
            // A zero or negative result, such as one from a start time ahead of the local clock,
            // is raised to one second.
            if (nDuration <1)
            {
                nDuration = 1;
            }

            // The stop time uses the invariant yyyy-MM-ddTHH:mm:ss format so it does not depend on
            // the UI culture. The row is matched as in the delete, with the original Started At
            // text.
            string sUpdateQuery = String.Format(
               @"UPDATE PELVAVIOOutage
                SET PELVAVIOStopTime = '{0}', PELVAVIODuration = '{1}'
                WHERE EXISTS
                    (SELECT PELVAVIOProductName+' '+PELVAVIOProductVersion AS [Outage Object], 
	                    _ti.PELVAVIOComputerIdx,
	                    _ti.PELVAVIOInventoryIdx
	                    FROM (PELVAVIOInventory _ti
		                    INNER JOIN PELVAVIOOutage _to ON _ti.PELVAVIOInventoryIdx = _to.PELVAVIOInventoryIdx) 
	                    WHERE _ti.PELVAVIOComputerIdx IN 
                            (select _tc.tntcomputeridx from tntcomputers _tc where _tc.PELVAVIOComputer = '{2}')
	                    AND PELVAVIOProductName+' '+PELVAVIOProductVersion = '{3}'
	                    AND _ti.PELVAVIOInventoryIdx = PELVAVIOOutage.PELVAVIOInventoryIdx
                    )
                    AND PELVAVIOStartTime = '{4}'", dtStopTime.ToString("yyyy-MM-dd'T'HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), nDuration, EscapeSql(sServer), EscapeSql(sOutageObject), EscapeSql(sStartedAt));

            DialogResult dr = MessageBox.Show(@"Are you sure you wish to close this outage? This cannot be undone!", @"Confirm Close Outage", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
            // The update runs only after a Yes; declining leaves the outage open.
            if (dr == DialogResult.Yes)
            {
                lock (Session.ITNTDatabase)
                {
                    Session.ITNTDatabase.SQLQuery = sUpdateQuery;
                    Session.ITNTDatabase.Execute();
                }
                Refresh();
            }
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; null
            // stays null, which string.Format renders as empty text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
