/*
 * Renders an HTML table of the operating system entries in one agent's software inventory, as a
 * RowsetTable subclass. The constructor passes the fixed object ID to the base, sets a bold title,
 * the agent and the empty-result flag, and adds the ELM stylesheet. Query keeps rows for the
 * agent's ItemName that have no uninstall date and are flagged PELVAVIOIsOS = 1. RenderTable skips
 * empty results unless the flag is set, and restores Title after the base render.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

using TNTAELib;
using EvnoVia;

using ELM.Common;
using ELM.Common.HTML;

namespace ELM.Common.AtAGlance.Containers
{
    public class AgentInventoryOSContainer : RowsetTable
    {
        public const string sHTMLObjectID = "AgentInventoryOSContainer";

        public ITNTAgent4 m_pITNTAgent;

        /// <summary>
        /// The argument order here is session, browser, agent, which differs from
        /// AgentInventoryContainer. There is no overload without ShowWhenEmpty, so every caller
        /// must choose it.
        /// </summary>
        public AgentInventoryOSContainer(Session session, WebBrowser browser, ITNTAgent4 pITNTAgent, bool ShowWhenEmpty)
            : base(session, browser, sHTMLObjectID)
        {
            this.Session = session;
            this.Title = "<b>Agent Operating System</b>";
            m_pITNTAgent = pITNTAgent;

            this.ShowWhenEmpty = ShowWhenEmpty;

            this.AddStylesheet(HtmlObject.ELMMMCDotCSSFullPath);
        }

        private bool ShowWhenEmpty;

        public override string Query
        {
            get
            {
                // Apostrophes in the agent name are doubled, so O'Hara becomes O''Hara and stays
                // inside the quoted literal. A null name becomes an empty string. Only rows with a
                // NULL uninstall date and PELVAVIOIsOS equal to 1 are kept, sorted by product
                // ascending and then publisher descending.
                string sqlAgentInventory = string.Format(@"
                            SELECT DISTINCT 
                                    PELVAVIOInventory.PELVAVIOProductName AS [Product],
		                            PELVAVIOInventory.PELVAVIOProductPublisher AS [Publisher],
		                            PELVAVIOInventory.PELVAVIOProductVersion AS [Version] 
		                    FROM 
                                    (PELVAVIOInventory INNER JOIN PELVAVIOComputers ON PELVAVIOInventory.PELVAVIOComputerIdx = PELVAVIOComputers.PELVAVIOComputerIdx ) 
		                    WHERE 
                                    (
                                     PELVAVIOComputers.PELVAVIOComputer='{0}' 
                                     AND PELVAVIOInventory.PELVAVIOProductUninstallDate IS NULL
                                     AND PELVAVIOInventory.PELVAVIOIsOS = 1
                                    )

		                    ORDER BY 
                                    
                                    PELVAVIOInventory.PELVAVIOProductName,
                                    PELVAVIOInventory.PELVAVIOProductPublisher DESC;",
                    (m_pITNTAgent.ItemName ?? string.Empty).Replace("'", "''"));

                return sqlAgentInventory;
            }
        }
        public override string NoDataMessage
        {
            get { return "No operating system inventory data available for this agent. Either an inventory collector has not been assigned and ran or the inventory collector assigned is not configured to collect operating system information."; }
        }

        public override void RenderTable()
        {
            // With ShowWhenEmpty false and no rows, this returns before the base render, so
            // nothing of this table is drawn.
            if (!ShowWhenEmpty && IsEmpty)
                return;

            // Saving and restoring Title keeps any change the base render makes to it from
            // carrying into later renders.
            string backupTitle = Title;
            base.RenderTable();
            Title = backupTitle;
        }
    }
}
