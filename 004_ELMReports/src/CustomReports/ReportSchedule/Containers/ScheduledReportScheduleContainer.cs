/*
 * Shows report schedules whose status is Scheduled or Running in a browser-hosted table built on
 * BaseScheduleReportContainer. Query supplies the rows, and RenderTable adds display attributes to
 * each row from its parsed schedule definition before the base class renders the table. The
 * context menu hides the result-deletion items and enables schedule deletion only when a schedule
 * row is selected.
 */
using System;
using System.Windows.Forms;
using ELM.Common;
using System.Xml;
using ELM.Common.Database;
using System.Xml.Xsl;
using PELVAVIO;
using ELM.Common.Utils;
using System.ComponentModel;

namespace ELM.Reports.CustomReports.ReportSchedule.Containers
{
    public class ScheduledReportScheduleContainer : BaseScheduleReportContainer
    {
        public const string sHTMLObjectID = "PendingReportScheduleContainer";
        public override string Query
        {
            get
            {
                // The two status names come from the enum's ToString, so they must match the text
                // stored in the status column; rows are ordered by report name, then newest
                // schedule time first.
                return String.Format(@"
                    SELECT
                        PELVAVIOReportDefinitions.PELVAVIOReportName as [Report Name]
                        , PELVAVIOReportSchedules.PELVAVIOScheduleAt as [Scheduled At]
                        , PELVAVIOReportSchedules.PELVAVIOScheduleStatus as [Status]
                        , PELVAVIOReportSchedules.PELVAVIOScheduleDefinition
                        , PELVAVIOReportSchedules.PELVAVIOScheduleIdx
                        , PELVAVIOReportSchedules.PELVAVIOReportIdx
                    FROM         
                        PELVAVIOReportSchedules INNER JOIN
                        PELVAVIOReportDefinitions ON PELVAVIOReportSchedules.PELVAVIOReportIdx = PELVAVIOReportDefinitions.PELVAVIOReportIdx 
                    WHERE
                        PELVAVIOReportSchedules.PELVAVIOScheduleStatus = '{0}'
                        OR PELVAVIOReportSchedules.PELVAVIOScheduleStatus  = '{1}'
                    ORDER BY 
                        PELVAVIOReportDefinitions.PELVAVIOReportName
                        , PELVAVIOReportSchedules.PELVAVIOScheduleAt DESC ", ScheduleStatusType.Scheduled.ToString()
                   , ScheduleStatusType.Running.ToString());
            }
        }

        protected override XsltArgumentList XsltTransformArguments
        {
            get
            {
                XsltArgumentList args = base.XsltTransformArguments;
                // Adds a column-hiding parameter for the XSLT on top of the base class's
                // arguments.
                args.AddParam("sectionHideColumns", "", "3,4,5");
                return args;
            }
        }
        public override string NoDataMessage
        {
            get{return "There are no Report Schedules in the database.";}
        }
        public ScheduledReportScheduleContainer(Session session, WebBrowser browser) : base( session, browser )
        {
            Title = "<b>Report Schedules</b><br/>The following display the report schedules that are either scheduled to run or are currently running.";
    }

        protected override void OnContextMenuStripOpening(object sender, CancelEventArgs e)
        {
            base.OnContextMenuStripOpening(sender, e);
            // Result deletion does not apply to pending schedules, so those items and their
            // separator are hidden.
            m_pmiDeleteResults.Visible = false;
            m_pmiDeleteAllResults.Visible = false;
            m_ptssDeleteResults.Visible = false;

            // Schedule deletion starts disabled and is enabled only when the selection yields a
            // non-empty schedule GUID.
            m_pmiDeleteSchedule.Enabled = false;
            m_pmiDeleteAllSchedules.Enabled = false;

            Guid gidSchedule = Guid.Empty;
            bool bValidSchedule = GetSelectedScheduledIDX(out gidSchedule);
            if ( bValidSchedule && gidSchedule != Guid.Empty )
            {
                m_pmiDeleteSchedule.Enabled = true;
                m_pmiDeleteAllSchedules.Enabled = true;
            }
        }
        /// <summary>
        /// Without loaded data nothing is rendered. The whole pass is wrapped in one try, so a
        /// failure on any row skips rendering entirely and is only traced.
        /// </summary>
        public override void RenderTable()
        {
            if(m_xmlDataDocument == null)
                return;
            try
            {
                XmlNodeList rows = m_xmlDataDocument.SelectNodes("/*/TNTROW");
                string sFrequency;
                ScheduleDefinition scheduleDefinition = null;
                string sDateRangeType;
                foreach (XmlNode node in rows)
                {
                    sFrequency = " ";
                    string sScheduleDefinition = XmlHelper.GetAttribute(node,"ScheduleDefinition");
                    // A row whose definition does not parse to an object gets neither added
                    // attribute.
                    scheduleDefinition = ScheduleDefinition.FromXml(sScheduleDefinition);
                    if(scheduleDefinition != null)
                    {
                        sFrequency = scheduleDefinition.Frequency.ToString();
                        // Frequency text is HTML-encoded before it goes into the row attribute.
                        sFrequency = HtmlEncodedString.Encode(sFrequency);
                        XmlHelper.SetAttribute(node, "Frequency", sFrequency);

                        // NoChange shows as N/A; any other range is formatted with the camel-space
                        // format. The attribute name is the XML-encoded form of "Date Range".
                        sDateRangeType = "N/A";
                        if(scheduleDefinition.DateRange != PELVAVIODateRange.NoChange)
                            sDateRangeType = String.Format(new PELVAVIO.Utils.Strings.StringFormatterCase(), "{0:camel-space}", scheduleDefinition.DateRange.ToString());
                        XmlHelper.SetAttribute(node, "Date_x0020_Range", sDateRangeType);
                    }
                }
                base.RenderTable();
            }
            catch (Exception e)
            {
                Tracer.Exception(null, e);
            }
        }
    }
}
