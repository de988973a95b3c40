/*
 * Test page for the report scheduler. A request whose first query value is StartTest runs the
 * scheduler pass once and prints its output. Any other request lists every scheduled job with
 * links to its settings and history and a readiness status. A Reset parameter naming a job id
 * first rewinds that job under the report's lock, saves it, drops the report from the temporary
 * cache, and redirects to the bare path.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using ELM.WebViewer.Reports;
using ELM.WebViewer.Data;

namespace ELM.WebViewer.UnitTests
{
	public class TestReportScheduler : TestIndexPage
	{
		protected override void CreateChildControls()
		{
			base.CreateChildControls ();
			
			StringBuilder sb = new StringBuilder();
			sb.Append("<h1>Testing Report Scheduler</h1>\n");

			// The link ?StartTest makes a query value with no key, so it is checked by position
			// rather than by name.
			if(Request.QueryString.Count > 0 && Request.QueryString[0] == "StartTest") {
				ReportScheduler objScheduler = new ReportScheduler();
				objScheduler.TestSchedulerThread(sb);

			} else {

				sb.Append("<p><b><a href='?StartTest'>Run Scheduled Reports Now</a></b></p>\n");

				// Get the list of scheduled jobs in the repository
				ArrayList htScheduleJobs = ReportDefinitionManager.GetScheduleJobDescriptions(null);
				sb.AppendFormat("<table border=1 cellpadding=3 cellspacing=0>\n");
				foreach (ELM.WebViewer.Data.ScheduleJobDescriptionXml scheduleJobDescription in htScheduleJobs) 
				{
					ELM.WebViewer.Data.ScheduleJobDescriptionXml sched = scheduleJobDescription;

					// Check for reset on this item
					if(Request.QueryString["Reset"] != null && Request.QueryString["Reset"] == sched.ID) {
						// Reset this job
						ELM.WebViewer.Data.ReportDefinitionXml objReportDef = 
							ReportDefinitionManager.GetEditableReport(sched.Report, null);
						if(objReportDef == null)
							continue;
						using (objReportDef.Lock) {
							// Forward the sched object to the just opened ReportDefinitionXml object
							sched = objReportDef.GetScheduleJob(sched.ID);
							sched.FrequencyCompleted = false;
							sched.FrequencyDate = DateTime.Now;
							objReportDef.AddScheduleJob(sched);
							objReportDef.Save();
						}
						ReportDefinitionManager.DeleteTemporyReportDefinitionFromCache(sched.Report);
						// Passing false lets the loop keep running after the redirect, so the page
						// still builds its output.
						Response.Redirect(Request.Path, false);
					}

					sb.AppendFormat("<tr><td>\n");
					
					sb.AppendFormat(" [<a href='../reports/reportsettings.aspx?{0}={1}&PELVAVIODialog=1' target=_blank>Settings</a>]\n", ELM.WebViewer.Reports.PELVAVIOReport.IDS_REPORTFILE, HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(sched.Report)));
					sb.AppendFormat(" [<a href='../reports/ReportHistory.aspx?{0}={1}' target=_blank>History</a>] \n", ELM.WebViewer.Reports.PELVAVIOReport.IDS_REPORTFILE, HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(sched.Report)) );
					// A reset link is offered for a recurring job whose next date is in the
					// future, or for any completed job; a one-time job not yet completed is Ready.
					if( (sched.Frequency != ELM.WebViewer.Data.enumFreqType.Once && sched.FrequencyDate > DateTime.Now) || sched.FrequencyCompleted) {
						sb.AppendFormat("[<a href='?Reset={0}'>Reset Schedule</a>]", HttpUtility.HtmlAttributeEncode(sched.ID));
					} else if( sched.Frequency == ELM.WebViewer.Data.enumFreqType.Once ) {
						sb.AppendFormat("Ready");
					} else {
						DateTime prop = sched.FrequencyTime;
						TimeSpan timeSpan = new TimeSpan(prop.Hour, sched.FrequencyTime.Minute, sched.FrequencyTime.Second);
						// Check for Ready or Pending
						if(sched.FrequencyDate < DateTime.Today || (sched.FrequencyDate == DateTime.Today && timeSpan <= DateTime.Now.TimeOfDay)) {
							sb.AppendFormat("Ready Recurring {0}", sched.Frequency);
						} else {
							sb.AppendFormat("Pending Recurring {0} at {1}", sched.Frequency, timeSpan.ToString());
						}
					}
					sb.AppendFormat("</td><td>{0}</td><td>{1}</td></tr>\n",
						HttpUtility.HtmlEncode(sched.Description), HttpUtility.HtmlEncode(sched.Report) );
				}
				sb.AppendFormat("</table>\n");
			}
			Controls.Add(new LiteralControl(sb.ToString()));
		}
	}
}
