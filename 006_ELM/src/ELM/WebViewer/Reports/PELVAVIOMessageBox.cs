/*
 * Builds a small dialog that renames, copies or deletes a saved report definition. The action
 * comes from whichever of the rename, copy or delete query-string keys is present, checked in that
 * order. CreateChildControls renders the matching form. OnOk applies the action under the
 * definition's write lock, checks the typed name against the other reports before a rename, and
 * hands deletion to ReportDefinitionManager.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ELM.WebViewer.WebControls;
using ELM.WebViewer.Reports;
using ELM.WebViewer.Data;
using ELM.Resources;

namespace ELM.WebViewer.Reports
{
	/// <summary>
	/// Summary description for PELVAVIOMessageBox.
	/// </summary>
	public class PELVAVIOMessageBox : PELVAVIODialog
	{
		/// <summary>
		/// Placed above the name box, so OnOk can show a duplicate-name error in it.
		/// </summary>
		HtmlGenericControl m_htmlGenericControlMessage = new HtmlGenericControl("div");

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		public override string WindowTitle
		{
			get
			{
                // Uses the same key precedence as CreateChildControls and OnOk, so the title and
                // the form agree when several keys are present.
                if (Request.QueryString["rename"] != null)
					return "Rename Report";

				if (Request.QueryString["copy"] != null)
					return "Copy Report";

				if (Request.QueryString["delete"] != null)
					return "Delete Report";

				return base.WindowTitle;
			}
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls ();

            if (Request.QueryString["rename"] != null)
				ReportRename_CreateChildControls ();

			else if (Request.QueryString["copy"] != null)
				ReportCopy_CreateChildControls ();

			else if (Request.QueryString["delete"] != null)
				ReportDelete_CreateChildControls ();
		}

		private void ReportRename_CreateChildControls ()
		{
			ReportDefinitionXml reportDefinitionXml = GetEditableReportDefinitionFromQueryString ();

			// Without an editable definition nothing is added, and only the base dialog is shown.
			if (reportDefinitionXml == null)
				return;

			Controls.Add (m_htmlGenericControlMessage);

			// The title is attribute-encoded because it sits inside a single-quoted value; OnOk
			// reads the posted newname field.
			Controls.Add (new LiteralControl (string.Format ("<p>{0}: <input type=text size=40 name=newname value='{1}'></p>", LocalizedString.GetLocalizedStringByID ("IDS_NEWNAME"), HttpUtility.HtmlAttributeEncode (reportDefinitionXml.Title))));

			Controls.Add (new LiteralControl ("<p align=center>"));
            AddButton(ELM.WebViewer.WebControls.ButtonType.OK);
            AddButton(ELM.WebViewer.WebControls.ButtonType.CANCEL);
			Controls.Add (new LiteralControl ("</p>"));
		}

		private void ReportCopy_CreateChildControls ()
		{
			ReportDefinitionXml reportDefinitionXml = GetReportDefinitionFromQueryString ();

			Controls.Add (m_htmlGenericControlMessage);

			Controls.Add (new LiteralControl (string.Format ("<p>{0}: <input type=text size=40 name=newname value='{1}'></p>", LocalizedString.GetLocalizedStringByID ("IDS_NEWNAME"), HttpUtility.HtmlAttributeEncode ("Copy of " + reportDefinitionXml.Title))));

			Controls.Add (new LiteralControl ("<p align=center>"));
            AddButton(ELM.WebViewer.WebControls.ButtonType.OK);
            AddButton(ELM.WebViewer.WebControls.ButtonType.CANCEL);
			Controls.Add (new LiteralControl ("</p>"));
		}

		private void ReportDelete_CreateChildControls ()
		{
			ReportDefinitionXml reportDefinitionXml = GetEditableReportDefinitionFromQueryString ();

			if (reportDefinitionXml == null)
				return;

			// The title is HTML-encoded, and the buttons use the IDS_YES and IDS_NO resource
			// strings instead of the defaults.
			Controls.Add (new LiteralControl (string.Format ("<p>{0} {1}</p>", HttpUtility.HtmlEncode (reportDefinitionXml.Title), LocalizedString.GetLocalizedStringByID ("IDS_VERIFYDELETE"))));
			Controls.Add (new LiteralControl ("<p align=center>"));
			AddButton (ELM.WebViewer.WebControls.ButtonType.OK, "IDS_YES", "IDS_YES", true);
			AddButton (ELM.WebViewer.WebControls.ButtonType.CANCEL, "IDS_NO", "IDS_NO", true);
			Controls.Add (new LiteralControl ("</p>"));
		}

		protected override void OnOk ()
		{
			ReportDefinitionXml reportDefinitionXml = GetReportDefinitionFromQueryString ();

			if (reportDefinitionXml == null)
				return;

			// The write lock is held for the whole action and released when the using block ends,
			// including on the early returns.
			using (ReportDefinitionXml.WriteLock xmlLock = reportDefinitionXml.Lock)
			{
				// Rename existing report
                if (Request.QueryString["rename"] != null)
				{
					ArrayList reports = ReportDefinitionManager.GetReports (Context);
					// The edited report is taken out of the list first, so it is not compared
					// against the typed name.
					reports.Remove (reportDefinitionXml);
					foreach (ReportDefinitionXml xml in reports)
					{
						// Each other report's file name is compared with the typed name, ignoring
						// case; on a match the error is shown and the method returns without
						// calling base.OnOk.
						if (xml.FileName.ToLower () == Request.Form["newname"].ToLower ())
						{
							m_htmlGenericControlMessage.InnerHtml = "<p class=error>" + LocalizedString.GetLocalizedStringByID ("IDS_DUPLICATENAME") + "</p>";
							return;
						}
					}

					// The typed name becomes the title and is saved to the definition.
					reportDefinitionXml.Title = Request.Form["newname"];
					reportDefinitionXml.Save ();
				}
				// Duplicate existing report
				else if (Request.QueryString["copy"] != null)
				{
					ArrayList reports = ReportDefinitionManager.GetReports (Context);
					reports.Remove (reportDefinitionXml);
					foreach (ReportDefinitionXml xml in reports)
					{
						if (xml.FileName.ToLower () == Request.Form["newname"].ToLower ())
						{
							m_htmlGenericControlMessage.InnerHtml = "<p class=error>" + LocalizedString.GetLocalizedStringByID ("IDS_DUPLICATENAME") + "</p>";
							return;
						}
					}

					reportDefinitionXml.Save ();
				    throw new NotSupportedException("Renaming a report is not supported");
				}
				// Delete existing report
				else if (Request.QueryString["delete"] != null)
					ReportDefinitionManager.DeleteReport (reportDefinitionXml.FileName, Context);

				base.OnOk ();
			}
		}

	}
}
