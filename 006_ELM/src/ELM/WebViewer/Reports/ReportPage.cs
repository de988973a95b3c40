using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using TNTWZLib;

namespace ELM.WebViewer.Reports
{
	/// <summary>
	/// ReportPage knows how to resolve the parent reports object.
	/// It renders a report XML object first, then renders the indicated theme.
	/// </summary>
	public class ReportPage : PELVAVIOWebPage
	{
		private PELVAVIOReport m_objPELVAVIOReport;

		protected override void CreateChildControls()
		{
			// add theme body to the page
			HtmlGenericControl oChild = new HtmlGenericControl("body");
			oChild.ID = "body";
			Controls.Add(oChild);

			base.CreateChildControls ();
			if(m_objPELVAVIOReport == null) {
				m_objPELVAVIOReport = GetReportObjectFromQueryString();
			}
			if(!Controls.Contains(m_objPELVAVIOReport)) {
				Controls.Add(m_objPELVAVIOReport);
			}
			if(m_objPELVAVIOReport.AssignToAgents && !m_objPELVAVIOReport.Configured) {
				if(!m_objPELVAVIOReport.IsScheduledJob) {
					string sServerAndDatabase = Request.QueryString["ServerAndDatabase"];
					if(sServerAndDatabase != null && sServerAndDatabase.Length > 0) {
						Response.Redirect(string.Format("FirstConfiguration.aspx?{0}={1}&{2}={3}",
							ELM.WebViewer.Reports.PELVAVIOReport.IDS_REPORTFILE, m_objPELVAVIOReport.FileName,
							"ServerAndDatabase", sServerAndDatabase), false);
					} else {
						Response.Redirect(String.Format("FirstConfiguration.aspx?{0}={1}",
							ELM.WebViewer.Reports.PELVAVIOReport.IDS_REPORTFILE, m_objPELVAVIOReport.FileName), false);
					}
				} else { // IsScheduledJob
					Response.Write("<h1>No agents assigned to the report.</h1>");
					System.Web.HttpContext.Current.ApplicationInstance.CompleteRequest();
				}
				return;
			}

			string sScheduleId = Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID];
			if(sScheduleId != null ) {
				System.Collections.ArrayList ScheduleJobDescriptions = m_objPELVAVIOReport.ScheduleJobDescriptions;
				foreach(ELM.WebViewer.Data.ScheduleJobDescriptionXml scheduleJobDescription in ScheduleJobDescriptions)
				{
					if(scheduleJobDescription.ID == sScheduleId) {
						m_objPELVAVIOReport.ReportFilterXml = scheduleJobDescription.ReportFilterXml;
						break;
					}
				}
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// This is a user control and thus does not have HTML, head or body tags like theme.html does.
			// Add a header here, then render the report, and then add the end HTML here too.
			// DO NOT single quote this <!DOCTYPE or it might not pick up the doc type and quirks mode
			string sHEADER = @"
<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN' >
<html>
<head>
	<title>{0}</title>
	<meta content='JavaScript' name='vs_defaultClientScript'>
	<meta content='http://schemas.microsoft.com/intellisense/ie5' name='vs_targetSchema'>
	<meta http-equiv='Page-Exit' content='progid:DXImageTransform.Microsoft.Strips(Duration=1.500,motion=rightdown)' />
	<link href='PELVAVIOReport.css' type='text/css' rel='stylesheet'>
</head>
";
			writer.Write(sHEADER, HttpUtility.HtmlEncode(m_objPELVAVIOReport.Title));

			Session[PELVAVIOReport.IDS_REPORTTITLE] = m_objPELVAVIOReport.Title;
			base.Render (writer);
			Session.Remove(PELVAVIOReport.IDS_REPORTTITLE);

			writer.Write("\n</html>");
		}
	}
}
