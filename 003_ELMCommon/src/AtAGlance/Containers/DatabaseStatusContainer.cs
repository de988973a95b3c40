/*
 * Shows a collapsible status table with one block per configured database connection: primary,
 * failover, and archive when archiving is enabled. RenderTable first checks the session, and if it
 * is disconnected, if all database stores are unavailable, or if it is in failover mode, it shows
 * a single message and stops. Otherwise it decrypts the connection strings from the database
 * settings XML into m_connections, but only when that list is empty. Refresh empties the list, so
 * the strings are read again only after a refresh. ShowDatabases then queries each connection for
 * its properties, renders them through an XSLT, and adds a row naming the server and database,
 * while a context menu item opens the database connection wizard.
 */
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

using CalbeNia.ELM;
using PELVAVIO.Data;
using TNTWZLib;
using TNTCMNLib;

using ELM.Common.Database;
using ELM.Common.Utils;
using HtmlElement = System.Windows.Forms.HtmlElement;
using ELM.Resources;

namespace ELM.Common.AtAGlance.Containers
{
    #region DatabaseStatus

    public class DatabaseStatusContainer : HTML.RowsetTable
    {
        /// <summary>
        /// Passed to the base constructor as the id of this container's HTML object.
        /// </summary>
        public const string sHTMLObjectID = "DatabaseStatusContainer";

        /// <summary>
        /// Decrypted connection strings in the order primary, failover, archive; it holds zero to
        /// three entries depending on which settings attributes exist.
        /// </summary>
        List<string> m_connections = new List<string>();

        #region constructor

        public DatabaseStatusContainer(Session session, WebBrowser browser)
            : base(session, browser, sHTMLObjectID)
        {
            Title = "<b>Database Status</b>";
        }

        public override string Query
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// While m_bRendering is set the method returns at once, so the connection list is not
        /// emptied in the middle of a render.
        /// </summary>
        public override void Refresh()
        {
            //if we are real time we only update the time
            if (m_bRendering)
            {
                return;
            }

            // Emptying the list makes the next RenderTable read and decrypt the settings XML
            // again.
            m_connections.Clear();

            base.Refresh();
        }
        #endregion

        public override void RenderTable()
        {
            // Fix for an intermittent error when refreshing data in ALEN.
            Session session = new Session();
            // The state checks and the settings read below go through this separate Session
            // object, which shares the existing ITNTSession.
            session.ITNTSession = this.Session.ITNTSession;

            if (!session.Connected)
            {
                HtmlElement node = this.RenderDiv("");
                node.InnerHtml = HTML.HtmlObject.GetSessionHasBeenDisconnectedStringHtml();
                return;
            }

            //If all databases are unavailable, display an error
            if (session.AreDatabaseStoresUnavailable)
            {
                HtmlElement node = this.RenderDiv("");
                node.InnerHtml = HTML.HtmlObject.GetDivErrorMessageHtmlString(LocalizedString.GetLocalizedStringByID("DATABASE_CONTAINER_ALL_STORES_UNAVAILABLE_MESSAGE"));
                return;
            }

            if (session.IsFailoverMode)
            {
                HtmlElement node = this.RenderDiv("");
                node.InnerHtml = HTML.HtmlObject.GetDivErrorMessageHtmlString(LocalizedString.GetLocalizedStringByID("DATABASE_CONTAINER_FAILOVER_MESSAGE"));
                return;
            }

            // Each missing connect attribute is simply skipped, so a settings document with only a
            // primary entry yields a single connection.
            if (m_connections.Count == 0)
            {
                ITNTEncryption pITNTEncryption = this.Session.GetEncryption();
                // One encryption object is reused for every attribute: each time Value is assigned
                // and then DecryptedValue is read.
                pITNTEncryption.Key = "{ENCRYPTION-KEY-PLACEHOLDER}";

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(session.ITNTDatabase.DatabaseSettings);

                XmlNode attribute;

                //read primary connection string from primary\@connect
                attribute = xmlDoc.SelectSingleNode("/databaseSettings/primary/@connect");
                if (attribute != null)
                {
                    pITNTEncryption.Value = attribute.Value;
                    string sConnectionString = (string)pITNTEncryption.DecryptedValue;
                    m_connections.Add(sConnectionString);
                }

                //read failover connection string from failover\@connect
                attribute = xmlDoc.SelectSingleNode("/databaseSettings/failover/@connect");
                if (attribute != null)
                {
                    pITNTEncryption.Value = attribute.Value;
                    string sConnectionString = (string)pITNTEncryption.DecryptedValue;
                    m_connections.Add(sConnectionString);
                }

                // The archive connection is considered only when the database reports
                // ArchiveEnabled as true.
                bool archiveEnabled = (bool)session.ITNTDatabase.get_Property("ArchiveEnabled");
                if (archiveEnabled)
                {
                    //read archive connection string from archive\@connect
                    attribute = xmlDoc.SelectSingleNode("/databaseSettings/archive/@connect");
                    if (attribute != null)
                    {
                        pITNTEncryption.Value = attribute.Value;
                        string sConnectionString = (string)pITNTEncryption.DecryptedValue;
                        m_connections.Add(sConnectionString);
                    }
                }
            }

            // With no connection strings no rows are drawn, but the collapse controller below is
            // still rendered.
            if (m_connections.Count > 0)
            {
                ShowDatabases();
            }

            RenderCollapseContoller();
        }


        #region Private Functions


        /// <summary>
        /// Splits on ';' into pairs and then on '=', matching keys case-insensitively but without
        /// trimming them; "Data Source=SRV\INST;Initial Catalog=Logs" gives "SRV\INST.Logs", and a
        /// string with only Initial Catalog gives ".Logs".
        /// </summary>
        private string GetDatabaseAndInstanceName(string sConnectionString)
        {
            var sDatabase = string.Empty;
            var sServerInstance = string.Empty;

            var sConnectionValues = sConnectionString.Split(new char[] { ';' });

            for (var nIndex = 0; nIndex < sConnectionValues.Length; nIndex++)
            {
                var sConnection = sConnectionValues[nIndex];
                var sValues = sConnection.Split(new char[] { '=' });

                if (sValues.Length > 1)
                {
                    if (sValues[0].ToLower() == "initial catalog")
                    {
                        sDatabase = sValues[1];
                    }

                    else if (sValues[0].ToLower() == "data source")
                    {
                        sServerInstance = sValues[1];
                    }
                }
            }

            return (sServerInstance + "." + sDatabase);
        }

        /// <summary>
        /// Shows a "querying" div while working, removes the old table body, builds one block per
        /// connection, then removes the div and renders the header with Title.
        /// </summary>
        private void ShowDatabases()
        {
            HtmlElement div = CreateElement("div");
            div.InnerHtml = HTML.HtmlObject.GetQueryingDatabaseHtml(this.Title);

            var sectionBody = GetTableSection(HTML.HtmlObject.TableSectionType.Body);
            HTML.HtmlObject.Remove(sectionBody);

            sectionBody = GetTableSection(HTML.HtmlObject.TableSectionType.Body);
            for (int i = 0; i < m_connections.Count; i++)
            {
                Session session = new Session();
                session.ITNTSession = this.Session.ITNTSession;

                // A fresh Session with this connection string makes GetDatabaseProperties run
                // against that specific database.
                session.ConnectionString = m_connections[i];

                string sProperties = null;
                session.ITNTDatabaseSQLQueryField.GetDatabaseProperties(out sProperties);

                var newLine = RenderLine(HTML.HtmlObject.TableSectionType.Body, "");

                newLine.Children[0].InnerHtml = XmlHelper.Transform(sProperties, AppSettings.ElmmmcXsltFilePath);
                // Points sectionBody at an element nested inside the transformed markup, so this
                // depends on the structure of the XSLT output.
                sectionBody = newLine.Children[0].Children[1].Children[0];

                string sHtml = sectionBody.InnerHtml;

                //add a row in the table that shows the connectionstring as specified in the databaseSettings
                HtmlElement el = CreateElement("tr");
                HtmlElement elHeader = CreateElement("td");
                PELVAVIOElement(elHeader).Style.textAlign = "left";
                elHeader.InnerText = "Name";
                el.AppendChild(elHeader);

                HtmlElement elData = CreateElement("td");
                elData.InnerText = GetDatabaseAndInstanceName(m_connections[i]);
                el.AppendChild(elData);

                // AfterBegin puts the Name row ahead of the property rows from the transform.
                sectionBody.InsertAdjacentElement(HtmlElementInsertionOrientation.AfterBegin, el);
            }

            PELVAVIOElement(this.HtmlElement).Style.display = "";

            HTML.HtmlObject.Remove(div);
            RenderLine(HTML.HtmlObject.TableSectionType.Header, Title);
        }

        #endregion


        #region context menu

        /// <summary>
        /// Adds a single menu item whose click runs OnDatabaseWizard.
        /// </summary>
        protected override void CreateRowsetTableMenu(object sender, System.EventArgs e)
        {
            //Creates the context menu popping up after a right click on a Database status (#Databases)
            this.ContextMenuStrip.Items.Add(new ToolStripMenuItem("Database Settings...", null, new System.EventHandler(this.OnDatabaseWizard)));
        }
        //Function after click on wizard
        private void OnDatabaseWizard(object sender, System.EventArgs e)
        {
            // Any exception from the wizard is shown in a message box with its message and stack
            // trace instead of propagating.
            try
            {
                ITNTWizardManager3 pITNTWizardManager = this.Session.ITNTWizardManager;

                // The wizard is opened only when the session has a wizard manager; the session
                // object is passed cast to ITNTItem.
                if (pITNTWizardManager != null)
                    pITNTWizardManager.CreateDatabaseConnectionWizard((TNTWZLib.ITNTItem)Session.ITNTSession, 1);

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        #endregion
    }
    #endregion
}
