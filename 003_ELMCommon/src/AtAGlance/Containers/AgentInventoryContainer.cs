/*
 * Renders an HTML table of the software still installed on one agent's computer, as a RowsetTable
 * subclass. The base class gets the fixed object ID and a bold title. Query supplies SQL keyed on
 * the agent's ItemName, and NoDataMessage supplies the text for an empty result. RenderTable skips
 * an empty result unless asked to show it, and keeps Title unchanged across the base render.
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
    public class AgentInventoryContainer : RowsetTable
    {
        public const string sHTMLObjectID = "AgentInventoryContainer";

        public ITNTAgent4 m_pITNTAgent;

        /// <summary>
        /// This constructor leaves ShowWhenEmpty false, so an empty inventory renders nothing.
        /// </summary>
        public AgentInventoryContainer(Session session, ITNTAgent4 pITNTAgent, WebBrowser browser) : base(session, browser, sHTMLObjectID)
        {
            this.Title = "<b>Agent Inventory</b>";
            m_pITNTAgent = pITNTAgent;

        }

        private bool ShowWhenEmpty;
        /// <summary>
        /// Chains to the three-argument constructor first, so the title and agent are set before
        /// the flag.
        /// </summary>
        public AgentInventoryContainer(Session session, ITNTAgent4 pITNTAgent, WebBrowser browser, bool ShowWhenEmpty)
            : this(session, pITNTAgent, browser)
        {
            this.ShowWhenEmpty = ShowWhenEmpty;   
        }

        public override string Query
        {
            get
            {
                // Apostrophes in the agent name are doubled, so O'Hara becomes O''Hara and stays
                // inside the quoted literal. A null name becomes an empty string. Rows whose
                // TNTISOS is NULL are dropped too, since NULL <> 1 is not true in SQL. Results
                // sort by product ascending, then publisher descending.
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
                                    AND TNTISOS <> 1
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
            get { return "No inventory data available for this agent.  Assign an inventory collector to this agent and have it run in order to collect this information."; }
        }

        public override void RenderTable()
        {
            // With ShowWhenEmpty false and no rows, this returns before the base render runs at
            // all.
            if (!ShowWhenEmpty && IsEmpty)
                return;

            // Title is saved and put back, so any change the base render makes to it does not
            // carry into later renders.
            string backupTitle=Title;
            base.RenderTable();
            Title = backupTitle;
        }



    }
}
