/*
 * Settings dialog for an editable report named in the query string. Normally it renders a title
 * block, OK and Cancel buttons, and a tab control with schedule and properties tabs, plus an
 * agents tab when the report is assigned to agents. With deleteschedule or
 * deleteschedulejobresults in the query it shows only the schedule control. OK and Apply redirect
 * back to the same URL with SaveSettings added, and OnInit of that request calls SaveSettings,
 * which writes a progress page straight to the response, saves the definition and completes the
 * request.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using ELM.WebViewer.Data;
using ELM.WebViewer.Utilities;
using ELM.WebViewer.WebControls;
using ButtonType = ELM.WebViewer.WebControls.ButtonType;

using Valdezo.Charts;

using ELM.Resources;


namespace ELM.WebViewer.Reports
{
	/// <summary>
	/// Summary description for ReportSettings.
	/// </summary>
	public class ReportSettings : PELVAVIODialog
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		protected override void OnInit(EventArgs e)
		{
            InitializeComponent();
			base.OnInit(e);

            // Present only on the request produced by the OnOk or OnApply redirect, and handled
            // before CreateChildControls runs.
            if (null != Request.QueryString["SaveSettings"])
                SaveSettings(Request.QueryString["SaveSettings"]);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}

		public override string WindowTitle
		{
			get
			{
				// Falls back to the base title when the query string names no report.
				PELVAVIOReport objPELVAVIOReport = GetReportObjectFromQueryString();
				if(null != objPELVAVIOReport)
					return objPELVAVIOReport.Title + " Settings";

				return base.WindowTitle;
			}
		}

		/// <summary>
		/// Created on every render that has a report, so OnOk can hand it the delete action.
		/// </summary>
		private ScheduleControl m_ReportScheduleControl;
		private SelectAgentsControl m_SelectAgentsControl;

		protected override void CreateChildControls()
		{
			base.CreateChildControls();
			PELVAVIOReport objReport=GetEditableReportObjectFromQueryString();

			if(null == objReport)
				return;

			m_ReportScheduleControl=new ScheduleControl(objReport);

            // Delete mode: only the schedule control and centred OK and Cancel buttons are shown,
            // and OnOk passes the action to the schedule control.
            if(null!=Request.QueryString["deleteschedule"] ||
                null != Request.QueryString["deleteschedulejobresults"])
			{
                Controls.Add(m_ReportScheduleControl);
				ButtonBar.Controls.Add(new LiteralControl("<p align=center>"));
				AddButton( ButtonType.OK );
				AddButton( ButtonType.CANCEL );
				ButtonBar.Controls.Add(new LiteralControl("</p>"));
				return;
			}

			Controls.Add(new LiteralControl(
				@"<table> 
   <tr>
       <td width='100%' valign=top> 
"));
    		HtmlGenericControl controlHeading=new HtmlGenericControl("span");
			controlHeading.ID="Heading";
			controlHeading.Attributes["class"]="Dialog";
			controlHeading.Controls.Add(new LiteralControl(
				objReport.Title + @"
<br> 
<small>" + objReport.Description + @"</small> 
"));

			// Tells the user to press F1 for help on any page
		    controlHeading.Controls.Add(new LiteralControl
			    ( String.Format( @"<br> 
<small><small>{0}<small></small> 
", LocalizedString.GetLocalizedStringByID("IDS_F1_FORHELP") )));

            Controls.Add(controlHeading);
			Controls.Add(new LiteralControl(@"</td> 
 <td valign=top align=right>
"));
			ButtonBar.Controls.Add(new LiteralControl(@"<table> 
 <tr> 
     <td valign=top> 
"));
			AddButton( ButtonType.OK );
			AddButton( ButtonType.CANCEL );
			ButtonBar.Controls.Add(new LiteralControl(@"     </td> 
 </tr> 
</table>
"));
			Controls.Add(new LiteralControl(@"     </td> 
 </tr> 
</table>
"));


			ELM.WebViewer.WebControls.TabControl tab=new TabControl();
			Controls.Add(tab);

			// Add select agents control, but only if the report requires it
			HtmlGenericControl control;
			// The agents tab comes first when present; the schedule and properties tabs are always
			// added.
			if(objReport.AssignToAgents)
			{

				m_SelectAgentsControl=new SelectAgentsControl(objReport);
				m_SelectAgentsControl.Attributes["class"]="Dialog";
				control=tab.Add(LocalizedString.GetLocalizedStringByID("IDS_AGENTS"), m_SelectAgentsControl);
				control.Controls.AddAt(0, new LiteralControl("<p><small>" + LocalizedString.GetLocalizedStringByID("SelectAgentsDescription") + "</p></small>"));
				control.Attributes["title"]=LocalizedString.GetLocalizedStringByID("IDS_AGENTSTOOLTIP");
			}

			// Add schedule control
			control=tab.Add(LocalizedString.GetLocalizedStringByID("IDS_SCHEDULE"), m_ReportScheduleControl);
			control.Attributes["title"]=LocalizedString.GetLocalizedStringByID("IDS_SCHEDULETOOLTIP");

			// Add report summary (properities) control
			ReportSummaryControl objReportSummaryControl=new ReportSummaryControl(objReport);
			control=tab.Add(LocalizedString.GetLocalizedStringByID("IDS_PROPERTIES"), objReportSummaryControl);
			control.Attributes["title"]=LocalizedString.GetLocalizedStringByID("IDS_PROPERTIESTOOLTIP");
		}

		protected override void OnOk()
		{
            // Other OK clicks redirect rather than save in place, so the save runs in OnInit of a
            // fresh request; the false argument keeps the current request from being aborted.
            if(null != Request.QueryString["deleteschedule"] ||
                null != Request.QueryString["deleteschedulejobresults"])
			{
                m_ReportScheduleControl.OnOk();
				base.OnOk();
				return;
			}

			// Close dialog and save Settings
            Response.Redirect(Request.Path + "?" + Request.QueryString.ToString() + "&SaveSettings=Save", false);
		}

		protected override void OnApply()
		{
			// Close dialog and save Settings
            Response.Redirect(Request.Path + "?" + Request.QueryString.ToString() + "&SaveSettings=Apply", false);
		}
			
		/// <summary>
		/// Writes the response by hand with buffering off, so progress text reaches the browser
		/// while EnsureMonitorItemsExist and EnsureMonitorItemsAssigned run under the report lock.
		/// On success the page closes itself, with an alert first when the report needs agents and
		/// none were found. On failure it shows the error and a Cancel button that navigates back
		/// to the dialog URL without SaveSettings. In both cases the edit cache is cleared and the
		/// request is completed.
		/// </summary>
		private void SaveSettings(string sMethod)
		{
			PELVAVIOReport objPELVAVIOReport=null;
			string url=Request.Path + "?" + Request.QueryString.ToString();
			// Strips SaveSettings and everything after it, so 'x?id=1&SaveSettings=Save' becomes
			// 'x?id=1', which is where the error page's button returns.
			url=url.Substring(0,url.IndexOf("&SaveSettings"));
			string jCloseWindow="window.navigate(\"" + HttpUtility.JavaScriptStringEncode(url) + "\");";

            Response.Clear();
            Response.BufferOutput = false;
            Response.Write("<font size=1><form method=put>");

			try
			{
				objPELVAVIOReport=GetEditableReportObjectFromQueryString();

				using(objPELVAVIOReport.Lock)
				{
					// On save, end with JavaScript window close. If there was a problem, throw in active server page;
					// don't do close
					Response.Output.Write("<LINK href='PELVAVIOReport.css' type='text/css' rel='stylesheet' media='screen'>");
					Response.Output.Write("<p><b>{0}</b>...", LocalizedString.GetLocalizedStringByID("IDS_SAVING_CHANGES"));
					Context.Trace.Write("Calling EnsureMonitorItemsExist\n");
					objPELVAVIOReport.EnsureMonitorItemsExist(ELMSession, Response.Output);

					Context.Trace.Write("Calling EnsureMonitorItemsAssigned\n");
					objPELVAVIOReport.EnsureMonitorItemsAssigned(ELMSession, Response.Output);

					Context.Trace.Write("Calling HasAssignedAgents\n");
					bool bHasAgents=HasAssignedAgents(objPELVAVIOReport);
					Response.Write("</p>");

					if(objPELVAVIOReport.AssignToAgents && (! bHasAgents))
					{
						string sWarning=LocalizedString.GetLocalizedStringByID("IDS_WARNING_NO_AGENTS");
						Response.Write(string.Format(
							@"<script language=javascript><!--
alert('{0}');
window.close();
--></script>
", sWarning));
					}
					else
					{
                        Response.Write(string.Format(
							@"<script language=javascript><!--
window.close();
--></script>
"));
						
					}

					Context.Trace.Write("Writing close response\n");
					// Once the steps above succeed, the Close button only closes the window.
					jCloseWindow="window.close();";
					Response.Write( 
						string.Format(
						"<input type=button onclick='{0}' value='{1}' title='{2}'>", 
						HttpUtility.HtmlAttributeEncode(jCloseWindow),
						LocalizedString.GetLocalizedStringByID("IDS_CLOSE"), 
						LocalizedString.GetLocalizedStringByID("IDS_CLOSETOOLTIP")
						) 
						);

					// The definition file is locked separately while it is written, nested inside
					// the report lock.
					using(objPELVAVIOReport.ReportDefinitionXml.Lock)
					{
						// Always save the ReportDefinition.xml file after changing the ReportDefinition
						// to ensure the new ModifiedDate is correctly set
						objPELVAVIOReport.ReportDefinitionXml.Save();
					}
				}
			}
			catch(Exception e)
			{
                string sError = LocalizedString.GetLocalizedStringByID("IDS_ERROR_SAVING_REPORT_DEFINITION");
				Response.Write("</p>");
				Response.Write(string.Format("<p class='error'><b>{0}<br>{1}</font></b></p>", sError, e.Message));
				Response.Write(string.Format("<form method=put><input type=button onclick='{0}' value='{1}' title='{2}'></form>", 
					HttpUtility.HtmlAttributeEncode(jCloseWindow),
					LocalizedString.GetLocalizedStringByID("IDS_CANCEL"), 
					LocalizedString.GetLocalizedStringByID("IDS_CANCELTOOLTIP")
					) );

			}

			Response.Write("</form></font>");
			// Runs after both success and failure.
			ClearEditCache();
            HttpContext.Current.ApplicationInstance.CompleteRequest();
        }

		/// <summary>
		/// True only when the report is agent-assigned and at least one assigned category name
		/// resolves to one or more agents; the search stops at the first such category, and an
		/// empty assignment list gives false.
		/// </summary>
		protected bool HasAssignedAgents(PELVAVIOReport report)
		{
			if(! report.AssignToAgents)
				return false; // Report is not assigned to agents, so the proper answer to this question is no
			
			foreach(XmlNode node in report.AssignedAgents)
			{
                string agentname=XmlHelper.AttributeValue(node, "name");
				NameValueCollection coll=AgentUtilities.CategoryAgents(ELMSession, agentname);
				if(0 < coll.Count)	// Report is assigned to agents and we have agents, so return true;
				    return true;
			}

			return false;
		}
	}
}
