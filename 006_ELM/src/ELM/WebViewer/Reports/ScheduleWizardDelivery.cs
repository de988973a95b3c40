/*
 * Shows a wizard page where the user sets the directory and file name for a scheduled report's
 * output, pre-filled from the job description given to the constructor. OnNext checks both fields.
 * It writes them back to that job description only when both pass and otherwise returns false,
 * which keeps the wizard on this page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ELM.WebViewer.Reports
{
	/// <summary>
	/// Wizard page for the directory and file name a scheduled report is delivered to
	/// </summary>
	public class ScheduleWizardDelivery : ELM.WebViewer.WebControls.PELVAVIOWizardControl
	{
		private System.Web.UI.WebControls.TextBox directory;
		private System.Web.UI.WebControls.RequiredFieldValidator directory_Validator;

		private System.Web.UI.WebControls.TextBox filename;
		private System.Web.UI.WebControls.RequiredFieldValidator filename_Validator;

		private ELM.WebViewer.Data.ScheduleJobDescriptionXml jobDescription;

		public ScheduleWizardDelivery (ELM.WebViewer.Data.ScheduleJobDescriptionXml jobDescription)
		{
			this.jobDescription = jobDescription;
			ID = WizardControlPages.DeliveryPage.ToString ();

			Title = "Report Delivery Settings";
			TitleDescription = "Below indicates the name and the directory that the report will be stored.";
			TitleImage = "../images/ScheduleWizardHeader.gif";
		}

		protected override void CreateChildControls ()
		{
			base.CreateChildControls ();

			Controls.Add (new LiteralControl ("<blockquote>"));

			Controls.Add (new LiteralControl ("<p>The directory where the report  will be stored in: <br>"));
			Controls.Add (new LiteralControl ("<b>"));
			directory = new System.Web.UI.WebControls.TextBox ();
			directory.ID = "directory";
			directory.CssClass = "wizardEditTextBox";
			directory.Width = Unit.Pixel (450);
			// The text boxes start from the stored values, so returning to the page shows earlier
			// entries.
			directory.Text = jobDescription.DeliveryDirectory;
			Controls.Add (directory);
			Controls.Add (new LiteralControl ("</b>"));
			directory_Validator = new System.Web.UI.WebControls.RequiredFieldValidator ();
			directory_Validator.CssClass = "wizardEditTextBox";
			// The required-field validators are tied to the boxes by ID; OnNext also sets their
			// state and message directly.
			directory_Validator.ControlToValidate = directory.ID;
			directory_Validator.ErrorMessage = "The directory is not valid";
			Controls.Add (directory_Validator);
			Controls.Add (new LiteralControl ("</p>"));

			Controls.Add (new LiteralControl ("<p>The name of the file produced: <br>"));
			Controls.Add (new LiteralControl ("<b>"));
			filename = new System.Web.UI.WebControls.TextBox ();
			filename.ID = "filename";
			filename.CssClass = "wizardEditTextBox";
			filename.Width = directory.Width;
			filename.Text = jobDescription.DeliveryFilename;
			Controls.Add (filename);
			Controls.Add (new LiteralControl ("</b>"));
			filename_Validator = new System.Web.UI.WebControls.RequiredFieldValidator ();
			filename_Validator.CssClass = "wizardEditTextBox";
			filename_Validator.ControlToValidate = filename.ID;
			filename_Validator.ErrorMessage = "A filename value is required";
			Controls.Add (filename_Validator);
			Controls.Add (new LiteralControl ("</p>"));

			// The placeholders listed here are shown only as help; this page stores the text with
			// them unexpanded.
			Controls.Add (new LiteralControl ("<p><small>Note you can use the following variables in the file name or directory;<code><small><table><tr><td>%ReportName%</td><td>%Month%</td><td>%Day%</td><td>%Year%</td></tr><tr><td>%ScheduleName%</td><td>%Hour%</td><td>%Minute%</td><td></td></tr></table></small></code></small></p>"));

			Controls.Add (new LiteralControl ("</blockquote>"));
		}

		/// <summary>
		/// Submit the next button
		/// </summary>
		/// <returns>True to transition to the desired screen, otherwise false.</returns>
		public override bool OnNext ()
		{
			// Before CreateChildControls has run there are no boxes to read, so the wizard
			// advances without changing the job description.
			if (!ChildControlsCreated)
				return true;

			// Validate controls
			filename_Validator.IsValid = true;
			// Both validators are reset first, so a failure from an earlier attempt does not
			// linger.
			directory_Validator.IsValid = true;

			try
			{
				// Environment variables are expanded only for the emptiness check. For example,
				// %TEMP% expands to a non-empty path and passes. A placeholder such as
				// %ReportName% that matches no variable stays as typed, so a value made only of
				// placeholders also passes.
				string directoryToValidate = Environment.ExpandEnvironmentVariables (directory.Text);
				if (directoryToValidate.Length == 0)
					throw new Exception ("A directory path is required");
				// The check is nested so a directory failure skips the file name check; a file
				// name failure is caught here and leaves the directory marked valid.
				try
				{
					string filenameToValidate = Environment.ExpandEnvironmentVariables (filename.Text);
					if (filenameToValidate.Length == 0)
						throw new Exception ("A filename is required");
				}
				catch (Exception e)
				{
					filename_Validator.IsValid = false;
					filename_Validator.ErrorMessage = e.Message;
				}
			}
			catch (Exception e)
			{
				directory_Validator.IsValid = false;
				directory_Validator.ErrorMessage = e.Message;
			}

			if (directory_Validator.IsValid == false || filename_Validator.IsValid == false)
				return false;

			// The raw text is stored, not the expanded form.
			jobDescription.DeliveryDirectory = directory.Text;
			jobDescription.DeliveryFilename = filename.Text;

			return true;
		}

	}
}
