/*
 * Summary page of the report schedule wizard: it shows the fields of one job description as
 * read-only style text in a multi-line box before the wizard finishes.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ELM.WebViewer.WebControls;
using ELM.WebViewer.Data;

namespace ELM.WebViewer.Reports
{
	public class ScheduleWizardSummary : ELM.WebViewer.WebControls.PELVAVIOWizardControl
	{
		protected System.Web.UI.WebControls.TextBox m_SumTextBox;
		private ELM.WebViewer.Data.ScheduleJobDescriptionXml jobDescription;

		public ScheduleWizardSummary(ELM.WebViewer.Data.ScheduleJobDescriptionXml jobDescription)
		{
			this.jobDescription = jobDescription;

			ID = WizardControlPages.SummaryPage.ToString();
			Title = "Review Changes";
			TitleDescription = "Please review the Report schedule definition for accuracy.";
			// Setting SideWatermark switches the base page to the side-image layout and narrows
			// the content panel to 340px, which the text box width matches.
			SideWatermark = "../Images/ScheduleWizardWatermark.GIF";
		}

		protected override void CreateChildControls()
		{
			// The base adds the title table first, so the text box follows it inside the content
			// panel.
			base.CreateChildControls ();
			m_SumTextBox = new System.Web.UI.WebControls.TextBox();
			m_SumTextBox.ID = "m_SumTextBox";
			m_SumTextBox.CssClass = "WizardPage";
			m_SumTextBox.Style["position"] = "absolute";
			m_SumTextBox.Style["top"] = "60px";
			m_SumTextBox.Style["height"] = "245px";
			m_SumTextBox.Style["left"] = "0px";
			m_SumTextBox.Style["width"] = "340px";
			m_SumTextBox.Font.Name = "Microsoft Sans Serif";
			m_SumTextBox.Font.Size = FontUnit.XSmall;
			m_SumTextBox.TextMode = TextBoxMode.MultiLine;
			m_SumTextBox.Wrap = false;
			Controls.Add (m_SumTextBox);
			CustomizePage();
		}

		private void CustomizePage() {
			// The time is printed on a 12-hour clock with AM/PM: 14:05:00 shows as "02:05:00 PM".
			string sBuilder = "{0}\n\nFrequency:\n  {1}\n  Start {2} {3}\n\nDirectory:\n{4}\n\nFile:\n{5}\n\nEmail:\n{6}\n\n";
			m_SumTextBox.Text = String.Format(sBuilder, 
				jobDescription.Name, 
				jobDescription.Frequency.ToString(),
				jobDescription.FrequencyTime.ToString("hh:mm:ss tt"),
				jobDescription.FrequencyDate.ToString("MMMM dd, yyyy"),
				jobDescription.DeliveryDirectory,
				jobDescription.DeliveryFilename,
				jobDescription.DeliveryEmail);
		}
	}
}
