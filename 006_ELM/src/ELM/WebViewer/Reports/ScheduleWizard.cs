using System;
using ELM.Resources;
using ELM.WebViewer.WebControls;
using ELM.WebViewer.Data;

namespace ELM.WebViewer.Reports
{
    /// <summary>
    /// Wizard for scheduling a report job.
    /// </summary>
    public class ScheduleWizard : PELVAVIOWizardDialog
	{
		//used for identifying whether to execute the post completion event
		public static string IDS_COMMITCHANGES = "CommitChanges";
		
		ScheduleJobDescriptionXml m_jobDescription;
		string m_sWizardJobScheduleId;

		WizardControlPages m_WCP;

		string m_sReportName;

		/// <summary>
		/// Initializes a new instance of the ScheduleWizard class
		/// </summary>
		public ScheduleWizard() : base()
		{
			//maximum pages in this wizard
			MaxPage = Enum.GetNames(typeof(WizardControlPages)).Length;
		}

		/// <summary>
		/// Gets the window title of the dialog
		/// </summary>
		public override string WindowTitle
		{
			get
			{
				return "Report Scheduler Wizard";
			}
		}

		/// <summary>
		/// Sets the buttons on the wizard control page
		/// </summary>
		/// <param name="nPage">Active page number</param>
		private void SetPageButtons(int nPage)
		{
			m_WCP = (WizardControlPages)nPage;
			switch (m_WCP)
			{
				case WizardControlPages.FilterPage:
				case WizardControlPages.FrequencyPage:
				case WizardControlPages.DeliveryPage:
				case WizardControlPages.NamePage:
					ChangeButtonType(ButtonType.FINISH, ButtonType.NEXT);
					EnableButton(ButtonType.BACK, true);
					EnableButton(ButtonType.NEXT, true);
					EnableButton(ButtonType.CANCEL, true);
					EnableButton(ButtonType.HELP, true);
					break;
				case WizardControlPages.SummaryPage:
					EnableButton(ButtonType.BACK, true);
					EnableButton(ButtonType.CANCEL, true);
					EnableButton(ButtonType.HELP, true);
					ChangeButtonType(ButtonType.NEXT, ButtonType.FINISH);
					EnableButton(ButtonType.FINISH, true);
					break;
				case WizardControlPages.WelcomePage:
				default:
					EnableButton(ButtonType.BACK, false);
					if (GetReportNameFromQueryString() == null)
					{
						EnableButton(ButtonType.NEXT, false);
					}
					else
					{
						EnableButton(ButtonType.NEXT, true);
					}
					EnableButton(ButtonType.CANCEL, true);
					EnableButton(ButtonType.HELP, true);
					break;
			}
		}
	
		/// <summary>
		/// Returns a associated page in the wizard, overrides PELVAVIOWizardDialog.GetPage
		/// </summary>
		/// <param name="nPage">Requested page number</param>
		/// <returns>PELVAVIOWizardControl based object associated with the specified page number</returns>
		protected override PELVAVIOWizardControl GetPage(int nPage)
		{
			if (GetReportNameFromQueryString() == null)
			{
				return (new ScheduleWizardWelcome());
			}

			//get a new schedule guid and report definition
			m_sWizardJobScheduleId = Request.QueryString[PELVAVIOReport.IDS_SCHEDULEID];
			PELVAVIOReport report = GetEditableReportObjectFromQueryString();
			if (report == null)
				return null;

			using (ELM.WebViewer.Data.ReportDefinitionXml.WriteLock l = report.Lock)
			{
				// if we have a report, and we have a scheduleid, then retrieve the jobdescription
				if (report != null && m_sWizardJobScheduleId != string.Empty)
				{
					m_sReportName = report.FileName;
					if (Session[m_sWizardJobScheduleId] != null)
					{
						//found it
						m_jobDescription = (ScheduleJobDescriptionXml)Session[m_sWizardJobScheduleId];
					}

					if (m_jobDescription == null)
						m_jobDescription = report.GetScheduleJob(m_sWizardJobScheduleId);
				}

				//if we still don't have a jobdescription, create a new one
				if (m_jobDescription == null)
				{
					m_jobDescription = new ScheduleJobDescriptionXml();
					m_jobDescription.Report = report.FileName;
					m_jobDescription.Name = report.Title + " Schedule";
				}

				//back into session
				Session[m_sWizardJobScheduleId] = m_jobDescription;

				//determine which buttons to display on the wizard
				SetPageButtons(nPage);
			
				//specify wizard page in the wizard control
                WizardControlPages pageID = (WizardControlPages)nPage;
				switch (pageID)
				{
					case WizardControlPages.NamePage:					//enter the name of the job
						return (new ScheduleWizardName(report, m_jobDescription));
					case WizardControlPages.FilterPage:				//select a filter
						return (new ScheduleWizardFilter(m_jobDescription, report.ReportDefinitionXml));
					case WizardControlPages.FrequencyPage:				//select a frequency
						return (new ScheduleWizardFrequency(m_jobDescription));
					case WizardControlPages.DeliveryPage:				//select a delivery method
						return (new ScheduleWizardDelivery(m_jobDescription));
					case WizardControlPages.SummaryPage:				//summary page
						return (new ScheduleWizardSummary(m_jobDescription));
					case WizardControlPages.WelcomePage:
					default:
						ActivePage = 0;
						PELVAVIOWizardControl wcp= new PELVAVIOWizardControl();
						wcp.ID = WizardControlPages.WelcomePage.ToString();
						wcp.Title = "Please click the Next button to continue";
						wcp.TitleDescription = "This wizard will walk you through the steps needed to schedule your reporting event using the ELM report scheduler.";
						wcp.SideWatermark = "../Images/ScheduleWizardWatermark.GIF";
						wcp.Controls.Add(new System.Web.UI.LiteralControl(String.Format("<p><b>{0}</b><br>{1}</p>", report.Title, report.Description)));
						return (wcp);
				}
			}
		}

		/// <summary>
		/// Event thats called when the user cancels the creation of the job
		/// </summary>
		protected override void OnCancel()
		{
			//clean up session if we didn't create a new report
			Session.Remove(m_sWizardJobScheduleId);
			if (Request.QueryString[IDS_COMMITCHANGES] == null)
			{
				//get rid of the cached file
				ClearEditReportCacheName();
			}
			base.OnCancel();
		}

		/// <summary>
		/// Event thats called when the user has completed the schedule job wizard successfully
		/// </summary>
		protected override void OnFinish()
		{
			try
			{
				//remove the wizard pages
				Controls.Clear();

				//if it had one, add it back to the report description
                ReportDefinitionXml rdef = GetEditableReportDefinitionFromQueryString();
				if (rdef != null)
				{
					m_jobDescription.FrequencyCompleted = false;
					
					//add or replace
					rdef.AddScheduleJob(m_jobDescription);

					//clean up session
					Session.Remove(m_sWizardJobScheduleId);

					//if the user asked to commit to disk, commit the changes to disk
					//if they didn't, keep them in cache until the next refresh
					if (Request.QueryString[IDS_COMMITCHANGES] != null)
					{
						using (rdef.Lock)
						{
							rdef.Save();
						}
					}
					else
					{
						ClearEditReportCacheName();
					}
				}
			}
			catch (Exception e)
			{
				string sNoSaveErrorMessage = LocalizedString.GetLocalizedStringByID("IDS_ERROR_SAVING_REPORT_DEFINITION");
				AddLiteral("</p>");
				AddLiteral("<p class='error'><b>{0}<br>{1}</font></b></p>",
					sNoSaveErrorMessage,
					e.Message);
				return;
			}
			base.OnFinish ();
		}
	}
}
