/*
 * Dialog page for viewing and editing a report's schedules. On load it can instead stream a
 * finished scheduled job's results or error file straight to the response and end the request.
 * Otherwise CreateChildControls picks one of three layouts from the query string: a delete dialog
 * with OK and Cancel, a schedule view with Close, or the full scheduler page with heading and
 * navigator. OK is forwarded to the schedule control only in the first two layouts, which store it
 * in the field.
 */
using System;
using System.Web;

using ELM.WebViewer;
using ELM.WebViewer.Data;
using ELM.WebViewer.Reports;

namespace ELM.WebViewer.Reports
{
	/// <summary>
	/// Summary description for SchedulerPage.
	/// </summary>
	public class SchedulerPage : ELM.WebViewer.WebControls.PELVAVIODialog
	{
		

		public const string IDS_SAVECHANGESONOK = "saveonok";
		public const string IDS_DELETESCHEDULE = "deleteschedule";
		public const string IDS_DELETESCHEDULEJOBRESULTS = "deleteschedulejobresults";
		public const string IDS_VIEWSCHEDULEJOBRESULTS = "viewschedulejobresults";
		public const string IDS_VIEW_ERROR_DETAILS = "view_error_details";

		/// <summary>
		/// Set only in the delete and schedule-id layouts; the full page keeps its control in a
		/// local variable, so OnOk does nothing there.
		/// </summary>
		private ELM.WebViewer.WebControls.ScheduleControl m_scheduleControl;

		public override string WindowTitle
		{
			get {
				return ELM.Resources.LocalizedString.GetLocalizedStringByID("IDS_SCHEDULER");
			}
		}



		protected override void OnLoad(EventArgs e)
		{
			// Either flag switches the page into file-serving mode, looking up the job by its id
			// in the report definition.
			bool viewScheduleJobResults = (Request.QueryString[IDS_VIEWSCHEDULEJOBRESULTS] != null);
			bool viewErrorDetails = (Request.QueryString[IDS_VIEW_ERROR_DETAILS] != null);

			if (viewErrorDetails || viewScheduleJobResults)
			{
				ReportDefinitionXml rDef = GetReportDefinitionFromQueryString();
				ScheduleJobResultXml rSchedJobResult = rDef.GetScheduleJobResult(Request.QueryString[PELVAVIOReport.IDS_SCHEDULEDJOB]);

				string sScheduledResultsFile = null;
				if (rSchedJobResult != null)
				{
					sScheduledResultsFile = rSchedJobResult.FullPath;
					if (viewErrorDetails)
					{
						// The error file sits next to the results file, e.g. Run1.mht becomes
						// Run1_Errors.htm.
						sScheduledResultsFile = sScheduledResultsFile.Replace(".mht", "_Errors.htm");
					}
				}

				// A missing file, or a job that was not found, reports a page error and returns
				// before base.OnLoad runs.
				if (sScheduledResultsFile == null || !System.IO.File.Exists(sScheduledResultsFile))
				{
					if (viewScheduleJobResults)
					{
						PageLevelError("Scheduled job results not found: " + sScheduledResultsFile);
						return;
					}
					else 
					{
						PageLevelError("Scheduled job errors not found: " + sScheduledResultsFile);
						return;
					}
				} 
				else 
				{
					Response.Clear();
					if (viewScheduleJobResults)
					{
						// Results are MHT archives sent as message/rfc822; error files are sent as
						// HTML.
						Response.ContentType = "message/rfc822";
					}
					else 
					{
						Response.ContentType = "text/html";
					}

					System.IO.StreamReader oStreamReader = new  System.IO.StreamReader(sScheduledResultsFile);
					Response.Output.Write(oStreamReader.ReadToEnd());
					oStreamReader.Close();
					// Response.End stops the request, so base.OnLoad never runs for file
					// downloads.
					Response.End();
				}
			}

			base.OnLoad(e);


		}


		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			// Delete requests get an editable report with OK and Cancel; if no report can be
			// obtained, nothing is added.
			if (Request.QueryString[IDS_DELETESCHEDULE] != null || 
				Request.QueryString[IDS_DELETESCHEDULEJOBRESULTS] != null)
			{
				PELVAVIOReport rPELVAVIOReport = GetEditableReportObjectFromQueryString();

				if (rPELVAVIOReport == null)
				{
					return;
				}

				m_scheduleControl = new ELM.WebViewer.WebControls.ScheduleControl(rPELVAVIOReport);
				if (Request.QueryString[IDS_SAVECHANGESONOK] != null)
				{
					// The query-string value must parse as a Boolean such as "true" or "false", or
					// Convert throws.
					m_scheduleControl.SaveChangesOnOK = Convert.ToBoolean(Request.QueryString[IDS_SAVECHANGESONOK]);
				}
				Controls.Add(m_scheduleControl);
				ButtonBar.Controls.Add(new System.Web.UI.LiteralControl("<p align=center>"));
				AddButton(ELM.WebViewer.WebControls.ButtonType.OK);
				AddButton(ELM.WebViewer.WebControls.ButtonType.CANCEL);
				ButtonBar.Controls.Add(new System.Web.UI.LiteralControl("</p>"));
			}
			else if (Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID] != null) 
			{
				// Viewing a specific schedule loads the report by name and offers only a Close
				// button.
				string sReport = ELM.WebViewer.Reports.PELVAVIOWebPage.GetReportNameFromQueryString(Context);

				PELVAVIOReport rPELVAVIOReport = new PELVAVIOReport(ReportDefinitionManager.GetReport(sReport, Context), Request);

				m_scheduleControl = new ELM.WebViewer.WebControls.ScheduleControl(rPELVAVIOReport);
				Controls.Add(m_scheduleControl);

				ButtonBar.Controls.Add(new System.Web.UI.LiteralControl("<p align=center>"));
				AddButton(ELM.WebViewer.WebControls.ButtonType.CLOSE);
				ButtonBar.Controls.Add(new System.Web.UI.LiteralControl("</p>"));
			}
			else 
			{
				PELVAVIOReport rPELVAVIOReport = GetEditableReportObjectFromQueryString();

				// An unconfigured report sends the user to the first-configuration page, passing
				// ServerAndDatabase along when it is present.
				if (rPELVAVIOReport != null && rPELVAVIOReport.Configured == false) 
				{
					string sServerAndDatabase = Request.QueryString["ServerAndDatabase"];
					if (sServerAndDatabase != null && sServerAndDatabase.Length > 0) 
					{
						Response.Redirect(String.Format("FirstConfiguration.aspx?{0}={1}&{2}=1&{3}={4}",
							PELVAVIOReport.IDS_REPORTFILE, rPELVAVIOReport.FileName,
							"BaseWindow", "ServerAndDatabase", sServerAndDatabase), false);
					}
					else
					{
						Response.Redirect(String.Format("FirstConfiguration.aspx?{0}={1}&{2}=1",
							PELVAVIOReport.IDS_REPORTFILE, rPELVAVIOReport.FileName,
							"BaseWindow"), false);
					}
					// Redirect is called with false, so the page keeps running; this return stops
					// the layout from being built.
					return;
				}

				ShowPageHeading(ELM.Resources.LocalizedString.GetLocalizedStringByID("IDS_SCHEDULER"), "This shows how to schedule");

				if (GetReportNameFromQueryString() != null && rPELVAVIOReport != null) 
				{
					AddLiteral("<h1>{0}</h1>\n", rPELVAVIOReport.Title);
				}

				AddLiteral("<DIV class='indent'>");

				AddLiteral("<table width='100%' style='border: solid 0 transparent'><tr><td valign=top>");

				// In this layout the control saves on OK by itself and sits beside the mini
				// navigator in a two-cell table.
				ELM.WebViewer.WebControls.ScheduleControl scheduleControl = new ELM.WebViewer.WebControls.ScheduleControl(rPELVAVIOReport);
				scheduleControl.Attributes.Add("Class", "listview");
				scheduleControl.SaveChangesOnOK = true;
				Controls.Add(scheduleControl);

				AddLiteral("</td><td valign=top>\n");
				_default.ShowMiniNavigator(this, Request);
				AddLiteral("</td></tr></table>\n");

				AddLiteral("</DIV>");


				AddLiteral("&nbsp;&nbsp;</td></tr>\n</table>");
			}
		}

		/// <summary>
		/// Forwards OK only when a dialog layout stored the schedule control.
		/// </summary>
		protected override void OnOk()
		{
			if (m_scheduleControl != null)
			{
				m_scheduleControl.OnOk();
			}
		}
		protected override void OnCancel()
		{
			base.OnCancel();
		}
	}
}
