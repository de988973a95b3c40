/*
 * Serves the report history dialog for one report definition, with three modes chosen by the query
 * string. With an id and no delete parameter, OnLoad streams that job result's file straight to
 * the browser and ends the response. With delete=1, CreateChildControls renders only a
 * confirmation form. With any other delete value it runs OnOk, which removes the result under the
 * definition's write lock, saves, and may delete the file, and then renders the history table.
 * Each table row links back to this page for viewing or deleting. ReportArchiveInfo is a small
 * holder that gives each archive file a process-unique number and a display name.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using ELM.WebViewer.WebControls;
using ELM.Resources;
using ELM.WebViewer.Data;

namespace ELM.WebViewer.Reports
{
	public class ReportHistory : ELM.WebViewer.WebControls.PELVAVIODialog
	{
		public override string WindowTitle {
			get {
				// Only the confirmation mode, delete=1, gets the delete title; the delete=0 path
				// keeps the plain title.
				if(Request.QueryString["delete"] == "1") {
					return "Delete Report History";
				}
				return "Report History";
			}
		}
		
		protected override void OnLoad(EventArgs e) {
			if(Request.QueryString["id"] != null && Request.QueryString["delete"] == null) {
				// The purpose here is to view a single historical report.
				ELM.WebViewer.Data.ReportDefinitionXml objReportDef = 
					GetReportDefinitionFromQueryString();
				ELM.WebViewer.Data.ScheduleJobResultXml jobResult = objReportDef.GetScheduleJobResult(Request.QueryString["id"]);
				// Both a result unknown to the definition and a result whose file is gone are
				// reported as page errors; the message shows the id or the missing path.
				if(jobResult == null || !File.Exists(jobResult.FullPath)) {
					PageLevelError("Scheduled job results not found: " +
						(jobResult == null ? Request.QueryString["id"] : jobResult.FullPath));
					return;
				} else {
					Response.Clear();
					// The result file is sent whole as a MIME message, which suits the .mht links
					// built below; Response.End stops the page, so base.OnLoad and rendering are
					// skipped.
					Response.ContentType = "message/rfc822";
					StreamReader sr = new StreamReader(jobResult.FullPath);
					Response.Output.Write(sr.ReadToEnd());
					sr.Close();
					Response.End();
				}
			}
			base.OnLoad (e);
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls ();
			
			string sKey = this.GetType().ToString();
			// Registers fnDialog once per page type, since the delete links call it to open the
			// confirmation dialog.
			if(!ClientScript.IsClientScriptBlockRegistered(sKey)) {
				ClientScript.RegisterClientScriptBlock(this.GetType(), sKey, PELVAVIOWebPage.fnDialog_ScriptBlock);
			}

			// See if the user is deleting a result.
			// Most dialogs in this project have validation and event handling capability via base class PELVAVIODialog
			// but doing separate dialog page rendering here.
			string sDeleteId = Request.QueryString["delete"];
			// Example: delete=1 shows only the confirmation; delete=0, or the OK post from that
			// form, runs OnOk and then falls through to redraw the table without the removed row.
			if(sDeleteId == "1") { // Verify deletion
				ReportHistoryDelete_CreateChildControls();
				return;
			} else if(sDeleteId != null) { // Do the delete
				OnOk();
			}

			// Do this dialog
			ELM.WebViewer.Data.ReportDefinitionXml objReportDef = GetEditableReportDefinitionFromQueryString();
			if(objReportDef == null) {
				PageLevelError(LocalizedString.GetLocalizedStringByID("Invalid Report Object"));
				return;
			}
			HtmlGenericControl span = new HtmlGenericControl("span");
			span.ID = "Heading";
			span.Controls.Add(new LiteralControl(
				"<h1><img border=0 width=16 height=16 src='../images/ReportArchive.gif' align='absmiddle'></img>" +
				HttpUtility.HtmlEncode(objReportDef.Title) +
				" - " + ELM.Resources.LocalizedString.GetLocalizedStringByID("IDS_REPORTHISTORY") +
				"<br><small>" + HttpUtility.HtmlEncode(objReportDef.Description) +
				"</small></h1>"));
			Controls.Add(span);

			// Loop available result names and report each entry
			ArrayList alScheduleJobResults = objReportDef.ScheduleJobResults;
			Controls.Add(new LiteralControl("<table cellspacing=0 cellpadding=3 border=1>"));
			Controls.Add(new LiteralControl("<tr><th>&nbsp;</th><th>Name</th><th>Result</th><th>Completed</th><th>Duration <small>h:m:s</small></th></tr>"));
			// The dialog marker is removed so that the confirmation dialog opened from these links
			// gets the report parameters without it.
			string sQueryString = Request.QueryString.ToString().Replace("&PELVAVIODialog=1", "");
			// Each result is one table row: a delete link, a view link or job name, the result and
			// value, the completion time, and the duration.
			foreach(ELM.WebViewer.Data.ScheduleJobResultXml res in alScheduleJobResults) {
				// Link for delete
				Controls.Add(new LiteralControl("<tr><td valign=top>"));
				// A result with a file asks for confirmation in a dialog, because the file may
				// also be deleted; one without a file links straight to delete=0, which removes it
				// at once.
				if(File.Exists(res.FullPath)) {
					Controls.Add(new LiteralControl(
						String.Format("[<a href='javascript:void(0)' onclick=\"fnDialog('?id={0}&{1}&delete=1','200px','300px')\">Delete</a>]",
						HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(res.ID)),
						HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(sQueryString)))));
				} else {
					Controls.Add(new LiteralControl(
						String.Format("[<a href='?id={0}&{1}&delete=0'\">Delete</a>]",
						HttpUtility.HtmlAttributeEncode(res.ID), HttpUtility.HtmlAttributeEncode(sQueryString))));
				}
				Controls.Add(new LiteralControl("</td>"));
				// Link for file if it exists
				ELM.WebViewer.Data.ScheduleJobDescriptionXml job = res.ScheduleJobDescriptionXml;
				string sTask = "&nbsp;";
				// Rows whose result has no job description show a blank task name.
				if(job != null) {
					sTask = HttpUtility.HtmlEncode(job.Name);
				}
				if(File.Exists(res.FullPath)) {
					// The view link keeps the full query string and adds id, which sends the next
					// request through the streaming branch in OnLoad.
					Controls.Add(new LiteralControl(
						String.Format("<td valign=top><a href='?id={0}&{1}&filetype=.mht' target=_blank>View {2}</a></td>",
						HttpUtility.HtmlAttributeEncode(res.ID), HttpUtility.HtmlAttributeEncode(Request.QueryString.ToString()), sTask)));			
				} else {
					Controls.Add(new LiteralControl(
						String.Format("<td valign=top>{0}</td>", sTask)));			
				}
				// Job Status info
				Controls.Add(new LiteralControl(
					String.Format("<td valign=top>{0} {1}</td>",
					HttpUtility.HtmlEncode(Convert.ToString(res.Result)), HttpUtility.HtmlEncode(Convert.ToString(res.Value)))));
				Controls.Add(new LiteralControl("<td valign=top>"));
				// The completion time is shown only while the file exists; otherwise the cell is
				// left blank.
				if(File.Exists(res.FullPath)) {
					Controls.Add(new LiteralControl(
						String.Format("<small>{0} {1}</small>",
						res.Completed.ToShortDateString(), res.Completed.ToShortTimeString())));
				} else {
					Controls.Add(new LiteralControl("&nbsp;"));
				}
				Controls.Add(new LiteralControl("</td>"));
				Controls.Add(new LiteralControl(
					String.Format("<td valign=top><small>{0}</small></td></tr>",
					res.Duration)));
			}
			Controls.Add(new LiteralControl("</table>"));
		}

		private void ReportHistoryDelete_CreateChildControls()
		{
			ELM.WebViewer.Data.ReportDefinitionXml objReportDef = GetEditableReportDefinitionFromQueryString();
			if(objReportDef == null)
				return;
			// Get script job result and don't manipulate some of the locking if null
			ELM.WebViewer.Data.ScheduleJobResultXml res = null;
			if(objReportDef != null) {
				res = objReportDef.GetScheduleJobResult(Request.QueryString["id"]);
			}
			ELM.WebViewer.Data.ScheduleJobDescriptionXml job = null;
			if(res != null) {
				// The OK button and the file checkbox appear only when the result and its job are
				// found; Cancel is always added, so a stale id still lets the user close the
				// dialog.
				job = res.ScheduleJobDescriptionXml;
			}
			if( job != null ) {
				Controls.Add(new LiteralControl(
					String.Format("<p>{0} {1}</p>", HttpUtility.HtmlEncode(job.Name), 
									ELM.Resources.LocalizedString.GetLocalizedStringByID("IDS_VERIFYDELETE")
								)));
				Controls.Add(new LiteralControl("</p>"));

				// Add Delete file question
				Controls.Add(new LiteralControl(
					"<p>Delete the report file: " 
					+ "<input type=checkbox name=DeleteFile value=Yes"));
				// The checkbox starts checked when the session holds "Yes" under DeleteFile.
				if(Session["DeleteFile"] != null && ((string)Session["DeleteFile"] == "Yes")) {
					Controls.Add(new LiteralControl(" checked "));
				}
				Controls.Add(new LiteralControl(
					"><br><small>Check this box to delete the report file associated with this entry</small></p>"));
				Controls.Add(new LiteralControl("<p align=center>"));
				AddButton(WebControls.ButtonType.OK);
			}
			AddButton(WebControls.ButtonType.CANCEL);
			Controls.Add(new LiteralControl("</p>"));
		}

		protected override void OnOk()
		{
			ELM.WebViewer.Data.ReportDefinitionXml objReportDef = GetEditableReportDefinitionFromQueryString();
			if(objReportDef == null)
				return;
			// The write lock covers the removal, the save and the file delete, so no other editor
			// sees the definition between these steps.
			using (ReportDefinitionXml.WriteLock lo = objReportDef.Lock) {
				// Get script job result and don't manipulate some of the locking if null
				ELM.WebViewer.Data.ScheduleJobResultXml res = null;
				if (objReportDef != null) {
					res = objReportDef.GetScheduleJobResult(Request.QueryString["id"]);
				}
				ELM.WebViewer.Data.ScheduleJobDescriptionXml job = null;
				if (res != null) {
					job = res.ScheduleJobDescriptionXml;
				}
				if (job != null) {
					// A result found but without a job description is not removed, yet the
					// definition is still saved.
					job.RemoveScheduleJobResult(res.ID);
				}
				objReportDef.Save();
				// Delete the file last, if any
				string sDeleteFile = Request.Form["DeleteFile"];
				// The file goes only when the posted checkbox value is "Yes"; an unchecked box
				// posts nothing, so the entry is removed and the file kept.
				if (sDeleteFile == "Yes" && res != null) {
					res.DeleteFile();
				}
			}
			
			base.OnOk ();
		}
	}

	internal class ReportArchiveInfo
	{
		string m_strFullName;
		string m_strName;
		string m_strReportSectionID;
		DateTime m_objCreationTime;
		int m_iInternalIndex;
		/// <summary>
		/// Shared by all instances; Interlocked.Increment gives each new instance the next number,
		/// starting at 1, even across threads.
		/// </summary>
		static int m_iStaticIndexCounter;

		public ReportArchiveInfo(string strFullName, string strName, string strReportSectionID, DateTime objCreationTime)
		{
			m_strFullName = strFullName;
			m_strName = strName;
			m_strReportSectionID = strReportSectionID;
			m_objCreationTime = objCreationTime;

			m_iInternalIndex = System.Threading.Interlocked.Increment(ref m_iStaticIndexCounter);

		}


		public string FullName	// Full directory path and file name for this specific ReportArchive file
		{
			get { return m_strFullName; }
		}
		public string Name	// Just the file name
		{
			get { return m_strName; }
		}
		public string ReportSectionID
		{
			get { return m_strReportSectionID; }
		}
		public int ID
		{
			get { return m_iInternalIndex; }
		}
		/// <summary>
		/// Strips a trailing ".mht" and then as many trailing characters as ReportSectionID has:
		/// for example, "Weekly7.mht" with section "7" gives "Weekly7", then "Weekly".
		/// </summary>
		public string DisplayName
		{
			get { 
				string sName = this.Name;
				if( sName.EndsWith(".mht"))
					sName = sName.Substring(0, sName.Length-4);
				sName = sName.Substring(0, sName.Length-ReportSectionID.Length);
				return sName;
			}
		}
	}
}
