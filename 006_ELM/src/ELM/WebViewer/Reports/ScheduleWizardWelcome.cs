/*
 * Shows the first wizard page for scheduling a report. It offers a drop-down of configured report
 * definitions that posts back on change. Once a report is chosen, it redirects to the scheduling
 * wizard with that report and a fresh schedule identifier.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using ELM.WebViewer.Data;
using ELM.WebViewer.WebControls;

namespace ELM.WebViewer.Reports
{
	public class ScheduleWizardWelcome : PELVAVIOWizardControl
	{
		DropDownList list = new DropDownList();
		public ScheduleWizardWelcome()
		{
			ID = WizardControlPages.WelcomePage.ToString();
			Title = "Report Scheduler Wizard";
			TitleDescription = "Select a report to schedule.";
			SideWatermark = "../Images/ScheduleWizardWatermark.GIF";		// relative to /Reports folder (since then the scheduler is there).
		}


		protected override void CreateChildControls()
		{
			base.CreateChildControls (); //cleanup before we add new stuff
			Controls.Add(new LiteralControl("<p>This wizard will walk you through the steps needed to automate scheduling reports using the IXLENO report scheduler.</p>"));
			Controls.Add(new LiteralControl("<p><b>Select Report</b><br>"));
			ArrayList aReports = ReportDefinitionManager.GetReports(ReportDefinitionManager.Sort.Title,Context);
			// The placeholder has an empty value, so choosing it triggers a postback but no
			// redirect. Only definitions with Configured set are offered, each keyed by its file
			// name.
			list.Items.Add(new ListItem ("<select report>",""));
			foreach(ReportDefinitionXml def in aReports) 
			{
				if (def.Configured) 
				{
					list.Items.Add(new ListItem (def.Title,def.FileName));
				}
			}
			list.AutoPostBack = true;
			list.SelectedIndexChanged += new EventHandler (list_SelectedIndexChanged);
			Controls.Add(list);
			Controls.Add(new LiteralControl("</p>"));
		}
		private void list_SelectedIndexChanged(object sender, EventArgs e)
		{
			string sReportFile = list.SelectedValue;
			if( sReportFile != string.Empty ) 
			{
				// Passing false leaves the current response running instead of ending it at once.
				// Each selection gets a new GUID as its schedule ID.
				Response.Redirect("ScheduleWizard.aspx?" + PELVAVIOReport.IDS_REPORTFILE +"="+HttpUtility.UrlEncode(sReportFile)+"&"+PELVAVIOReport.IDS_SCHEDULEID+"="+ Guid.NewGuid().ToString() + "&CommitChanges=1",false);
			}
			
		}
	}
}
