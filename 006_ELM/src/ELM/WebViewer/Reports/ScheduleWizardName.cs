using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ELM.WebViewer.Reports
{
	/// <summary>
	/// Wizard page for the name of a scheduled report job
	/// </summary>
	public class ScheduleWizardName : ELM.WebViewer.WebControls.PELVAVIOWizardControl
	{
		private System.Web.UI.WebControls.TextBox name;
		private System.Web.UI.WebControls.RequiredFieldValidator name_Validator;

		private PELVAVIOReport report;
		private ELM.WebViewer.Data.ScheduleJobDescriptionXml jobDescription;

		public ScheduleWizardName (PELVAVIOReport report, ELM.WebViewer.Data.ScheduleJobDescriptionXml jobDescription)
		{
			this.report = report;
			this.jobDescription = jobDescription;
			ID = WizardControlPages.NamePage.ToString ();

			Title = "Schedule Name";
			TitleDescription = "Below indicates the name of this schedule of the report.";
			TitleImage = "../images/ScheduleWizardHeader.gif";
		}

		protected override void CreateChildControls ()
		{
			base.CreateChildControls ();

			Controls.Add (new LiteralControl ("<blockquote>"));
			Controls.Add (new LiteralControl (string.Format ("<p>The name of this schedule of <b>{0}</b>: <br>", System.Web.HttpUtility.HtmlEncode (report.Title))));
			name = new System.Web.UI.WebControls.TextBox ();
			name.ID = "name";
			name.CssClass = "wizardEditTextBox";
			name.Width = Unit.Pixel (450);
			name.Text = jobDescription.Name;
			Controls.Add (name);
			name_Validator = new System.Web.UI.WebControls.RequiredFieldValidator ();
			name_Validator.CssClass = "wizardEditTextBox";
			name_Validator.ControlToValidate = name.ID;
			name_Validator.ErrorMessage = "A name is required";
			Controls.Add (name_Validator);
			Controls.Add (new LiteralControl ("</p>"));
			Controls.Add (new LiteralControl ("</blockquote>"));
		}

		/// <summary>
		/// Submit the next button
		/// </summary>
		/// <returns>True to transition to the desired screen, otherwise false.</returns>
		public override bool OnNext ()
		{
			if (!ChildControlsCreated)
				return true;

			name_Validator.IsValid = name.Text.Trim ().Length > 0;
			if (!name_Validator.IsValid)
				return false;

			jobDescription.Name = name.Text.Trim ();
			return true;
		}
	}
}
