/*
 * Shows the current alerts as a SQL-backed container. It supplies the base container with a fixed
 * DIV id, localized title and messages, and a grouped alert query. Because the constructor marks
 * the type as SQL, the base rendering runs this query, stores the resulting XML and record count,
 * and then either transforms the XML or shows EmptyMessage when the count is zero.
 */
using ELM.Resources;
using ELM.Common.Database;
using ELM.Common.HTML;
using CalbeNia.ELM;
using TNTRELib;

namespace ELM.Containers
{
    public class AlertsContainer : BaseWebViewerContainer
    {       
        /// <summary>
        /// DIV ID of container
        /// </summary>
        public override string ContainerDivID
        {
            get { return "CurrentAlertsContainer"; }
        }

        /// <summary>
        /// SQL Query of this container
        /// </summary>
        public override string SQLQuery
        {
            get
            {
                // The query keeps rows with status 0 that are not of type 'I' or 'S' and were
                // generated less than 7 days ago. It groups them by type, computer, source and
                // event id, and puts the newest groups first. For example, three matching rows
                // that share those four values become one row with Count 3 and the latest time.
                // The subquery takes the message of the most recent row in the whole table with
                // the same four values, and that subquery has no status or date filter.
                return string.Format(@"
                        set dateformat mdy SELECT  
                            PELVAVIOType, 
                            Count(PELVAVIOType) AS Count, 
                            MAX(PELVAVIOTimeGenerated) AS PELVAVIOTimeGenerated, 
                            PELVAVIOComputer,
                            PELVAVIOSource,
                            PELVAVIOEventId,
                                (SELECT TOP 1 
                                    s.PELVAVIOMessage 
                                 FROM 
                                    PELVAVIOAlerts s WITH (NOLOCK)
			                     WHERE 
                                    s.PELVAVIOType=a.PELVAVIOType 
                                    AND s.PELVAVIOComputer=a.PELVAVIOComputer 
            					    AND s.PELVAVIOSource=a.PELVAVIOSource
                                    AND s.PELVAVIOEventId=a.PELVAVIOEventId 
                                ORDER BY 
                                    s.PELVAVIOTimeGenerated DESC) 
                            AS [PELVAVIOMessage] 
			            FROM 
                            PELVAVIOAlerts a WITH (NOLOCK) 
                       WHERE 
                            (PELVAVIOStatus=0 
                             AND PELVAVIOType<>'I' 
                             AND PELVAVIOType<>'S'
                             AND DATEADD (d , 7, PELVAVIOTimeGenerated) > GETDATE() 
                            ) 
                       GROUP BY 
                            PELVAVIOType, 
                            PELVAVIOComputer, 
                            PELVAVIOSource, 
                            PELVAVIOEventId 
                        ORDER BY 
                            MAX(PELVAVIOTimeGenerated) DESC;
                    ");
            }
        }

        public override string Title
        {
            get
            {
                return LocalizedString.GetLocalizedStringByID("IDS_CURRENT_ALERTS_CONTAINER_TITLE");
            }
        }

        public override string Description
        {
            get
            {
                return LocalizedString.GetLocalizedStringByID("IDS_CURRENT_ALERTS_CONTAINER_DATA_FOUND_MESSAGE");
            }
        }

        public override string EmptyMessage
        {
            get
            {
                return LocalizedString.GetLocalizedStringByID("IDS_CURRENT_ALERTS_CONTAINER_DATA_NOT_FOUND_MESSAGE");
            }
        }

        /// <summary>
        /// The SQL type must be set here, because the base class only runs the query when the type
        /// is SQL. If the database is null, SetDatabase returns false and the database stays unset,
        /// so VerifyDatabaseAvailable later fails and the container shows the query error message.
        /// </summary>
        public AlertsContainer(ITNTDatabase3 pITNTDatabase3)
        {
            ContainerType = WebViewerContainerType.SQL;
            SetDatabase(pITNTDatabase3);
        }
    }//end class AlertsContainer
}
