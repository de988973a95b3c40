/*
 * An ASP.NET user control that renders the schedules of one report, or of every report when it is
 * built with a null report, as an HTML table of literal controls plus client-side popup menus.
 * When the query string holds deleteschedule or deleteschedulejobresults, it renders a delete
 * confirmation dialog instead. OnOk then performs the deletion under the report's lock, optionally
 * saves the report definition and writes a script that closes the dialog window.
 * DeleteFileCheckBox and DeleteDialogContents are shared between those steps. OnOk reads the
 * user's choice from a checkbox that only the dialog branch of CreateChildControls adds to the
 * page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Windows.Forms;
using ELM.Resources;
using ELM.WebViewer.Reports;
using ELM.WebViewer.Data;

namespace ELM.WebViewer.WebControls {
    public class ScheduleControl : System.Web.UI.UserControl {

		/// <summary>
		/// Used both as a menu name in the result links and as the name of the menu built last, so
		/// the two must stay equal.
		/// </summary>
		private const string m_sMenuViewErrorDetails = "MenuViewErrorDetails";

        /// <summary>
        /// A null value switches CreateChildControls to the all-reports table. The delete dialogs
        /// and OnOk dereference it.
        /// </summary>
        private PELVAVIOReport m_PELVAVIOReport;
		/// <summary>
		/// When true, OnOk saves the report definition and drops its cached copy. The value is also
		/// sent as saveonok in the delete-schedule menu URL, as "True" or "False".
		/// </summary>
		private bool m_bSaveChangesOnOk;

		/// <summary>
		/// Shared by the two dialog builders and OnOk. Keeping one instance lets OnOk read the
		/// state the dialog posted back.
		/// </summary>
		private HtmlInputCheckBox DeleteFileCheckBox = new HtmlInputCheckBox();
		private HtmlGenericControl DeleteDialogContents = new HtmlGenericControl("div");
        public ScheduleControl(PELVAVIOReport pelvavioReport) {
            this.ID = "ScheduleControl";
            m_PELVAVIOReport = pelvavioReport;
        }

	public bool SaveChangesOnOK {
		get {return m_bSaveChangesOnOk;}
		set {m_bSaveChangesOnOk = value;}
	}

        /// <summary>
        /// Picks one of three renderings: schedule delete dialog, job-result delete dialog, or the
        /// schedule table with its menus.
        /// </summary>
        protected override void CreateChildControls() {
            base.CreateChildControls();

            if (Request.QueryString["deleteschedule"] != null) {
                DeleteReportSchedule_CreateChildControls();
            }
            else if (Request.QueryString["deleteschedulejobresults"] != null) {
                DeleteReportScheduleJobResults_CreateChildControls();
            }
            else {
                // Default Add New action, which opens the wizard with only the commit flag. The
                // branches below replace it when a report is known.
                string sOnClick = "onclick=\"fnDialog('ScheduleWizard.aspx?" + ScheduleWizard.IDS_COMMITCHANGES + "=1','450px','550px')\" href='javascript:void(0)'";
		string szServerAndDatabase = Request.QueryString["ServerAndDatabase"];
		// URL-encoded for the query string and then JavaScript-escaped, because the value sits
		// inside a quoted JS string in an onclick attribute.
		string szServerAndDatabaseArg = HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(szServerAndDatabase));

                // On ReportSettings.aspx the wizard URL omits IDS_COMMITCHANGES. Elsewhere the
                // flag is added with value 1.
                if (Request.FilePath.IndexOf(@"ReportSettings.aspx") != -1) {
			if (szServerAndDatabase != null && szServerAndDatabase.Length > 0)
				sOnClick = "onclick=\"fnDialog('ScheduleWizard.aspx?ServerAndDatabase=" + szServerAndDatabaseArg + "&" + PELVAVIOReport.IDS_REPORTFILE + "=" + m_PELVAVIOReport.FileName + "','450px','550px')\" href='javascript:void(0)'";
			else
				sOnClick = "onclick=\"fnDialog('ScheduleWizard.aspx?" + PELVAVIOReport.IDS_REPORTFILE + "=" + m_PELVAVIOReport.FileName + "','450px','550px')\" href='javascript:void(0)'";
                }
                else if (m_PELVAVIOReport != null && Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID] == null) {
			if (szServerAndDatabase != null && szServerAndDatabase.Length > 0)
				sOnClick = "onclick=\"fnDialog('ScheduleWizard.aspx?ServerAndDatabase=" + szServerAndDatabaseArg + "&" + PELVAVIOReport.IDS_REPORTFILE + "=" + m_PELVAVIOReport.FileName + "&" + ScheduleWizard.IDS_COMMITCHANGES + "=1','450px','550px')\" href='javascript:void(0)'";
			else
				sOnClick = "onclick=\"fnDialog('ScheduleWizard.aspx?" + PELVAVIOReport.IDS_REPORTFILE + "=" + m_PELVAVIOReport.FileName + "&" + ScheduleWizard.IDS_COMMITCHANGES + "=1','450px','550px')\" href='javascript:void(0)'";
                }

                // A schedule id outside ReportSettings.aspx means a single schedule is shown, so a
                // title line replaces the Add New link.
                if (Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID] != null && Request.FilePath.IndexOf(@"ReportSettings.aspx") == -1) {
                    AddLiteral("<p><b>{0} {1}</b></p>", m_PELVAVIOReport.Title, LocalizedString.GetLocalizedStringByID("IDS_SCHEDULE"));
                }

                bool bDisplayAddNew = false;
                if (Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID] == null || Request.FilePath.IndexOf(@"ReportSettings.aspx") != -1) {
                    bDisplayAddNew = true;
                    AddLiteral("<p style='font-size:9;'><a {2} title='{3}'><img src='{0}' width=12 height=12> {1}</a>\n",
                          "../Images/AddNew.gif",
						  LocalizedString.GetLocalizedStringByID("IDS_ADDNEW"),
                          sOnClick, LocalizedString.GetLocalizedStringByID("IDS_ADDNEWTOOLTIP"));
                }

                // In report mode the table has Name and Frequency columns, with a header only if
                // schedules exist. In all-reports mode it always has four headed columns:
                // Schedule, Results, Frequency and Data Criteria.
                ArrayList arrScheduleJobDescriptions;
                if (m_PELVAVIOReport != null) {
                    arrScheduleJobDescriptions = m_PELVAVIOReport.ScheduleJobDescriptions;
                    // Line to separate AddNew from Name/Frequency row.
                    if (bDisplayAddNew) AddLiteral("<hr>");
		    
                    AddLiteral("<table ID='ScheduleControl' class=tntrowset border=0 cellspacing=0 width='100%'>");
                    if (arrScheduleJobDescriptions.Count > 0) {
                        AddLiteral("<tr><thead><th align='left'><b>Name</b></th><th align='left' colspan=2><b>Frequency</b></th></thead></tr>\n");
                    }
                }
                else {
                    arrScheduleJobDescriptions = ReportDefinitionManager.GetScheduleJobDescriptions(Context);
                    AddLiteral("<table ID='ScheduleControl' class=PELVAVIORowSet cellspacing=0 width='100%'>");
                    AddLiteral("<tr><thead><th class=navigate>Schedule</th><th>Results</th><th>Frequency</th><th nowrap>Data Criteria</th></thead></tr>\n");
                }

                AddLiteral("<tbody>");

				// Sorts the list in place. Rows are emitted in this order, and only those matching
				// the schedule id filter are emitted when one applies.
				arrScheduleJobDescriptions.Sort(new ScheduleComparer() );
                foreach (ScheduleJobDescriptionXml descr in arrScheduleJobDescriptions) {
                    // get the report name for using the "on-the-fly" version
                    ReportDefinitionXml rdx = ReportDefinitionManager.GetReport(descr.Report, Context);

                    // Filter on the selected schedule id
                    if (Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID] == null || Request.FilePath.IndexOf(@"ReportSettings.aspx") != -1 || descr.ID == Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID]) {
                        ArrayList arrScheduleJobResults = descr.ScheduleJobResults;

                        // Menu2 is Menu1 without the Job Results item, so schedules with no
                        // results do not offer it.
                        string sMenuName = "Menu1";
                        if (arrScheduleJobResults.Count == 0) sMenuName = "Menu2";

                        string link;
                        if (Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID] == null || Request.FilePath.IndexOf(@"ReportSettings.aspx") != -1) {
                            // Both click and right-click call fnShow with the menu name and a
                            // query fragment holding the report file and schedule id.
                            link = String.Format(@"<a onclick=""javascript:fnShow('{2}','{0}');"" oncontextmenu=""javascript:fnShow('{2}','{0}');"" href='javascript:void(0)'><img height=8 width=8 src='../images/ReportArchive.gif' border=0>{1}</a>",
                         PELVAVIOReport.IDS_REPORTFILE + "=" + descr.Report + "&" + PELVAVIOReport.IDS_SCHEDULEID + "=" + descr.ID,
                         HttpUtility.HtmlEncode(descr.Name),
                         sMenuName
                                 );
                            AddLiteral("<tr><td>{0}</td>", link);
                        }
                        else {
                            // In single-schedule view the name is plain text with no menu.
                            link = string.Format(@"<img height=8 width=8 src='../images/ReportArchive.gif' border=0>{0}", HttpUtility.HtmlEncode(descr.Name));
                            AddLiteral("<tr><td>{0}</td>", link);
                        }

                        string sResult, sResultTooltip;
                        // Completed is shown only for a weekly schedule whose frequency is
                        // complete. Every other case shows Pending with the next frequency date.
                        if (descr.FrequencyCompleted && descr.Frequency == enumFreqType.Weekly) {
                            sResult = LocalizedString.GetLocalizedStringByID("IDS_COMPLETED");
                            sResultTooltip = LocalizedString.GetLocalizedStringByID("IDS_COMPLETED_TOOLTIP");
                        }
                        else {
                            sResult = LocalizedString.GetLocalizedStringByID("IDS_PENDING") + " " + descr.FrequencyDate.ToShortDateString();
                            sResultTooltip = LocalizedString.GetLocalizedStringByID("IDS_PENDING_TOOLTIP");
                        }

                        // When results exist, the first one's status and start time replace the
                        // pending/completed text, and its inner XML becomes the tooltip.
                        if (arrScheduleJobResults.Count > 0) {
                            ScheduleJobResultXml result = (ScheduleJobResultXml)arrScheduleJobResults[0];
                            sResult = result.Result + "<br>" + result.Started.ToShortDateString() + " " + result.Started.ToShortTimeString();
                            sResultTooltip = result.Value;
                        }

                        // The result and data criteria columns belong only to the all-reports
                        // layout, and in that layout the row is closed after the data criteria
                        // cell.
                        if (m_PELVAVIOReport == null) {
                            AddLiteral("<td align=center title='{1}'>{0}</td>", sResult, sResultTooltip);
                        }

                        AddLiteral("<td align=center>{0} {1}</td>",
                              descr.Frequency,
                              descr.FrequencyTime.ToShortTimeString()
                         );

                        if (m_PELVAVIOReport == null) {
                            AddLiteral("<td align=center>{0}</td></tr>\n",
                                  descr.ReportFilterXml.DateRangeType + " " + descr.ReportFilterXml.Agent
                             );
                        }

                        // In report mode, each schedule with results gets a nested table with one
                        // row per job result.
                        if (m_PELVAVIOReport != null && arrScheduleJobResults.Count > 0) {
                            AddLiteral("<tr><td colspan=2 align=right zoom='90%'><table border=1 cellpadding=3 cellspacing=0 width='95%'>");
                            foreach (ScheduleJobResultXml result in arrScheduleJobResults) {
                                // An existing output file gets Menu3, which offers View Online
                                // Report and Delete.
                                if (File.Exists(result.FullPath)) {
                                    string sURL = String.Format(@"<a onclick=""javascript:fnShow('Menu3','{0}');"" oncontextmenu=""javascript:fnShow('Menu3','{0}');"" href='javascript:void(0)'><img height=8 width=8 src='../images/OnlineReport.gif' border=0>{1}</a>",
                                              PELVAVIOReport.IDS_REPORTFILE + "=" + descr.Report + "&" + PELVAVIOReport.IDS_SCHEDULEID + "=" + descr.ID + "&" + PELVAVIOReport.IDS_SCHEDULEDJOB + "=" + result.ID,
                                              result.Result
                                          );
                                    AddLiteral("<tr><td>{0}&nbsp;</td>", sURL);
							    }
                                else {
								    // With no output file, a matching error page is looked for
								    // beside it. For example, "C:\out\job.mht" becomes
								    // "C:\out\job_Errors.htm". If that page exists the
								    // error-details menu is used; otherwise Menu4, which has only
								    // Delete.
								    string szViewDetailResultPage = result.FullPath.Replace(".mht", "_Errors.htm");
								    FileInfo fiPage = new FileInfo(szViewDetailResultPage);

                                    string szMenuName = "Menu4";
								    if (fiPage.Exists) {
                                        szMenuName = m_sMenuViewErrorDetails; 
								    }

                                    string sURL = String.Format(@"<a onclick=""javascript:fnShow('{2}','{0}');"" oncontextmenu=""javascript:fnShow('{2}','{0}');"" href='javascript:void(0)'><img height=8 width=8 src='../images/OnlineReport.gif' border=0>{1}</a>",
                                              PELVAVIOReport.IDS_REPORTFILE + "=" + descr.Report + "&" + PELVAVIOReport.IDS_SCHEDULEID + "=" + descr.ID + "&" + PELVAVIOReport.IDS_SCHEDULEDJOB + "=" + result.ID,
                                              result.Result,
										      szMenuName
                                          );
                                    AddLiteral("<tr><td>{0}&nbsp;</td>", sURL);
                                }
                                AddLiteral("<td>{0}&nbsp;</td></tr>\n", result.Started.ToShortDateString());
                                // The result's inner XML is written into the page as is, on its
                                // own row.
                                if (result.Value != String.Empty) {
                                    AddLiteral("<tr><td colspan=2>{0}&nbsp;</td></tr>\n", result.Value);
                                }
                            }
                            AddLiteral("</tbody>");
                            AddLiteral("</table></td></tr>\n");
                        }
                    }
                }

                // The count covers all schedule descriptions in the list, including those the
                // schedule id filter skipped.
                if (arrScheduleJobDescriptions.Count > 0) {
	                AddLiteral("<tfoot> \n");
    	            AddLiteral("   <tr> \n");
        	        AddLiteral("       <th align='right' colspan='4'> \n");
	                AddLiteral("           Scheduled Instance Count: <B> {0} </B>", arrScheduleJobDescriptions.Count.ToString());
            	    AddLiteral("       </th> \n");
        	        AddLiteral("   </tr> \n");
    	            AddLiteral("</tfoot> \n");
                }
                else {
            	    AddLiteral("<tr> \n");
        	        AddLiteral("   <td align='center' colspan='4'> \n");
    	            AddLiteral("      There are no scheduled instances.");
                	AddLiteral("   </td> \n");
            	    AddLiteral("</tr> \n");
                }
                // hack to wrap things up
                this.Controls.Add(new LiteralControl(string.Format("</table></p>\n")));

                // for client side popup menu
                PopupMenu menu = new PopupMenu("Menu1");
                // Menu1's Add New reuses the sOnClick chosen above, so it carries the same wizard
                // URL and flags as the Add New link.
                menu.AddItem("../Images/AddNew.gif", LocalizedString.GetLocalizedStringByID("IDS_ADDNEW"),
                      sOnClick,
					  LocalizedString.GetLocalizedStringByID("IDS_ADDNEWTOOLTIP"));

                menu.AddItem("../Images/Properties.gif", LocalizedString.GetLocalizedStringByID("IDS_SETTINGS"),
                      "onclick=\"fnDialog('ScheduleWizard.aspx?mnuKEY&" + ScheduleWizard.IDS_COMMITCHANGES + "=1','450px','550px')\" href='javascript:void(0)'",
                      LocalizedString.GetLocalizedStringByID("IDS_SCHEDULESETTINGS_TOOLTIP"));
                menu.AddSeparator();
                menu.AddItem("../Images/ReportArchive.gif", LocalizedString.GetLocalizedStringByID("IDS_JOBRESULTS"),
                      "onclick=\"fnDialog('SchedulerPage.aspx?mnuKEY','450px','550px')\" href='javascript:void(0)'",
	LocalizedString.GetLocalizedStringByID("IDS_JOBRESULTS_TOOLTIP"));
                // Left out on ReportSettings.aspx, where that page is already open.
                if (Request.FilePath.IndexOf(@"ReportSettings.aspx") == -1) {
                    menu.AddItem("../Images/Properties.gif", LocalizedString.GetLocalizedStringByID("IDS_REPORTSETTINGS"),
                          "onclick=\"fnDialog('ReportSettings.aspx?mnuKEY','500px','700px')\" href='javascript:void(0)'",
	LocalizedString.GetLocalizedStringByID("IDS_REPORTSETTINGS_TOOLTIP"));
                }
                // The deleteschedule=1 parameter in this URL is what sends a later request into
                // the schedule delete dialog branch.
                menu.AddItem("../Images/Delete.gif", LocalizedString.GetLocalizedStringByID("IDS_DELETE"),
						"onclick=\"fnDialog('SchedulerPage.aspx?mnuKEY&deleteschedule=1&saveonok=" + m_bSaveChangesOnOk.ToString() + "','200px','300px');\" href='javascript:void(0)'",
						LocalizedString.GetLocalizedStringByID("IDS_DELETETOOLTIP"));
                this.Controls.Add(menu);

                // RemoveItem matches by the localized display text, so it must equal the text
                // given to AddItem for Job Results.
                PopupMenu menu2 = menu.Clone();
                menu2.RemoveItem(LocalizedString.GetLocalizedStringByID("IDS_JOBRESULTS"));
                menu2.Name = "Menu2";
                this.Controls.Add(menu2);

                // Menu3 opens the stored report output in a new window through the
                // viewschedulejobresults parameter.
                PopupMenu menu3 = new PopupMenu("Menu3");
                menu3.AddItem("../Images/OnlineReport.gif", LocalizedString.GetLocalizedStringByID("IDS_VIEWONLINEREPORT"),
                      "href='SchedulerPage.aspx?mnuKEY&viewschedulejobresults=.mht' target=_blank",
                      "");
                AddDeleteToPopupMenu(menu3);
                this.Controls.Add(menu3);
                PopupMenu menu4 = new PopupMenu("Menu4");
                AddDeleteToPopupMenu(menu4);
                this.Controls.Add(menu4);

				PopupMenu menu5 = new PopupMenu(m_sMenuViewErrorDetails);
				AddDeleteToPopupMenu(menu5);
				menu5.AddItem("../Images/OnlineReport.gif", "Details", "onclick=\"fnDialog('SchedulerPage.aspx?&mnuKEY&view_error_details=1','200px','300px');\" href='javascript:void(0)'", "View error details");		
				this.Controls.Add(menu5);
            }
		}

        /// <summary>
        /// The deleteschedulejobresults=1 parameter sends the next request into the job-result
        /// delete dialog.
        /// </summary>
        private void AddDeleteToPopupMenu(PopupMenu popupMenu) {
            popupMenu.AddItem("../Images/Delete.gif", LocalizedString.GetLocalizedStringByID("IDS_DELETE"),
                  "onclick=\"fnDialog('SchedulerPage.aspx?&mnuKEY&deleteschedulejobresults=1','200px','300px');\" href='javascript:void(0)'",
                  LocalizedString.GetLocalizedStringByID("IDS_DELETETOOLTIP"));
        }

        /// <summary>
        /// Nothing is rendered if no schedule matches the id in the query string.
        /// </summary>
        private void DeleteReportSchedule_CreateChildControls() {
            ScheduleJobDescriptionXml descr = m_PELVAVIOReport.GetScheduleJob(Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID]);
            if (descr != null) {
                // The paragraph shows the current time. Clicking it shows the page URL and reloads
                // the same address.
                DeleteDialogContents.Controls.Add(new LiteralControl(String.Format(
                    @"<script>
	function fnTest() {{
  alert(window.document.location.href);
window.document.location.replace(window.document.location.href); }}
</script>
<p onclick=""fnTest()"">{0}</p>",
                    DateTime.Now.ToLongTimeString())));
                DeleteDialogContents.Controls.Add(new LiteralControl(String.Format("<p><small><b><em>{0}</em> {1}</b></small></p>", HttpUtility.HtmlEncode(descr.Name), LocalizedString.GetLocalizedStringByID("IDS_VERIFYDELETE"))));
                DeleteDialogContents.Controls.Add(new LiteralControl("<p><small>Do you want to delete all scheduled<br>output files also?:"));
                DeleteFileCheckBox.ID = "DeleteFileCheckBox";
                // The check is case-insensitive, and OnOk stores "Yes", so the last choice is
                // pre-selected in later dialogs.
                if (Session["DeleteFile"] != null && Session["DeleteFile"].ToString().ToLower() == "yes") {
                    DeleteFileCheckBox.Checked = true;
                }
                DeleteDialogContents.Controls.Add(DeleteFileCheckBox);
                DeleteDialogContents.Controls.Add(new LiteralControl("</small></p>"));

                this.Controls.Add(DeleteDialogContents);
            }
        }

        /// <summary>
        /// The dialog is built only when the job result id in the query string resolves.
        /// </summary>
        private void DeleteReportScheduleJobResults_CreateChildControls() {
            ScheduleJobDescriptionXml descr = m_PELVAVIOReport.GetScheduleJob(Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID]);
            ScheduleJobResultXml results = m_PELVAVIOReport.ReportDefinitionXml.GetScheduleJobResult(Request.QueryString[PELVAVIOReport.IDS_SCHEDULEDJOB]);
            if (results != null) {
                DeleteDialogContents.Controls.Add(new LiteralControl(String.Format("<p><small><b><em>{0} {1} </em> {2}</b></small></p>",
                    HttpUtility.HtmlEncode(descr.Name),
                    results.Started.ToShortDateString(),
                    LocalizedString.GetLocalizedStringByID("IDS_VERIFYDELETE"))));
                DeleteDialogContents.Controls.Add(new LiteralControl("<p><small>Do you want to delete the<br>output file also?:"));
                DeleteFileCheckBox.ID = "DeleteFileCheckBox";
                if (Session["DeleteFile"] != null && Session["DeleteFile"].ToString().ToLower() == "yes") {
                    DeleteFileCheckBox.Checked = true;
                }
                DeleteDialogContents.Controls.Add(DeleteFileCheckBox);
                DeleteDialogContents.Controls.Add(new LiteralControl("</small></p>"));

                this.Controls.Add(DeleteDialogContents);
            }
        }

	/// <summary>
	/// Looks up the schedule and job result again from the query string. The two delete flags are
	/// checked separately, so a request carrying both runs both deletions.
	/// </summary>
	public void OnOk() {
                ScheduleJobDescriptionXml descr = m_PELVAVIOReport.GetScheduleJob(Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID]);
                ScheduleJobResultXml results = m_PELVAVIOReport.ReportDefinitionXml.GetScheduleJobResult(Request.QueryString[PELVAVIOReport.IDS_SCHEDULEDJOB]);

                // The lock is held across the removals and the optional save, so they run as one
                // step.
                using (m_PELVAVIOReport.Lock) {
                         if (Request.QueryString["deleteschedule"] != null) {
                                if (DeleteFileCheckBox.Checked) {
                                        Session["DeleteFile"] = "Yes";
                                        // Files are removed first, while the schedule is still
                                        // part of the report.
                                        descr.RemoveAllScheduleJobResultFiles();
                                } else {
                                        Session.Remove("DeleteFile");
                                }
                                m_PELVAVIOReport.RemoveScheduleJob(descr);
                         }

                         if (Request.QueryString["deleteschedulejobresults"] != null) {
                                if (DeleteFileCheckBox.Checked) {
                                        Session["DeleteFile"] = "Yes";
                                        // DeleteFile swallows I/O errors, so a failed file
                                        // deletion still removes the result entry.
                                        results.DeleteFile();
                                } else {
                                        Session.Remove("DeleteFile");
                                }
                                m_PELVAVIOReport.ReportDefinitionXml.RemoveScheduleJobResult(results);
                         }

                        if (m_bSaveChangesOnOk) {
                                 m_PELVAVIOReport.ReportDefinitionXml.Save();
                                 // Evicts the cached definition after saving, so the next load
                                 // reads the saved file.
                                 ReportDefinitionManager.DeleteTemporyReportDefinitionFromCache(m_PELVAVIOReport.FileName);
                        }
                }

                // Replaces the dialog body with a script that closes the dialog window once the
                // response loads.
                DeleteDialogContents.Controls.Clear();
                DeleteDialogContents.Controls.Add(new LiteralControl(@"<SCRIPT>
"));

                DeleteDialogContents.Controls.Add(new LiteralControl(@"window.close();
"));
                DeleteDialogContents.Controls.Add(new LiteralControl(@"</SCRIPT>
"));
        }



        /// <summary>
        /// Each call appends one LiteralControl. The format string is parsed by string.Format even
        /// with no args, so literal braces in it must be doubled, while braces inside args need no
        /// escaping.
        /// </summary>
        public void AddLiteral(string format, params object[] args) {
            this.Controls.Add(new LiteralControl(string.Format(format, args)));
        }
    }
}
