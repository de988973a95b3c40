/*
 * Shows the filter page of the schedule wizard and copies the user's choices into the job
 * description's report filter. CreateChildControls adds a date range chooser, an agent drop-down
 * and a record-count box. Each is added only when the report definition asks for it, and each is
 * preloaded from the stored filter. The record count is stored on TextChanged and again in OnNext,
 * and both places accept only an empty or all-digit value. OnNext writes the date range, agent and
 * record count back to the filter and returns false to keep the user on the page when the count
 * contains non-digits.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ELM.WebViewer.Data;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;
using ELM.WebViewer;

namespace ELM.WebViewer.Reports
{
    public class ScheduleWizardFilter : WebControls.PELVAVIOWizardControl
	{
		private ScheduleJobDescriptionXml jobDescription;
		/// <summary>
		/// These controls are created with the page object, so OnNext can read them even when
		/// CreateChildControls did not add them.
		/// </summary>
		WebControls.DateChooser DateChooser = new WebControls.DateChooser();
		DropDownList AgentChooser = new DropDownList();
		System.Web.UI.WebControls.TextBox txtNumRecordsToQuery = new System.Web.UI.WebControls.TextBox();
        ReportDefinitionXml m_reportDefinitionXml;

		public ScheduleWizardFilter(ScheduleJobDescriptionXml jobDescription, ReportDefinitionXml reportDefinitionXml)
		{
            m_reportDefinitionXml = reportDefinitionXml;
			this.jobDescription = jobDescription;
			// The control ID comes from the wizard page enum so the wizard can find this page by
			// name.
			this.ID = WizardControlPages.FilterPage.ToString();
			Title = "Report Filter Settings";
			TitleDescription = "Enter additional criteria to select data that will be included on the report output.";
			TitleImage = "../images/ScheduleWizardHeader.gif";
			}

		protected override void CreateChildControls()
		{
			base.CreateChildControls();
			
			ReportFilterXml filterDescription = jobDescription.ReportFilterXml;
			Controls.Add(new LiteralControl("<blockquote>"));
			Controls.Add(new LiteralControl("Enter data criteria to include on this report<br><br>\n"));

            // Each optional section checks the report definition for null first, so a missing
            // definition produces only the heading text.
            if (m_reportDefinitionXml != null && m_reportDefinitionXml.UsesDateRange)
			{
				DateChooser.ID = "DateChooser";
				DateChooser.Value = filterDescription.DateRangeType;
				DateChooser.Label = Resources.LocalizedString.GetLocalizedStringByID("IDS_DATE_RANGE");
				DateChooser.Attributes["style"] = "font-size:10pt;margin-left=3px;";
				Controls.Add(DateChooser);
			}

            if (m_reportDefinitionXml != null && m_reportDefinitionXml.AssignToAgents)
			{
                Controls.Add(new LiteralControl("<br><p>Select Agents<br>\n"));
                // Style and width are copied from the date chooser so the lists line up, whether
                // or not the date chooser was added.
                AgentChooser.Attributes["style"] = DateChooser.Attributes["style"];
                AgentChooser.Width = DateChooser.ListboxControl.Width;
                Controls.Add(AgentChooser);
                Controls.Add(new LiteralControl("</p>\n"));
                
                // The list is filled only while it has no items, so a second call does not add the
                // agents again.
                if (AgentChooser.Items.Count == 0)
                {
                    AgentChooser.Items.Add(new ListItem("All Agents"));
                    foreach (XmlNode node in m_reportDefinitionXml.Agents.SelectNodes("*"))
                    {
                        string sName = XmlHelper.AttributeValue(node, "name", "unknown");
                        // Agents with the same name appear once; "All Agents" always comes first.
                        if (AgentChooser.Items.FindByText(sName) == null)
                        {
                            AgentChooser.Items.Add(sName);
                        }
                    }
                }

                // Unselect the default selection before loading newly selected agent from the filter
                if (AgentChooser.SelectedItem != null) AgentChooser.SelectedItem.Selected = false;
                // Set the select item from the filter
                if (AgentChooser.Items.Count > 0)
                {
                    // Any earlier selection is cleared first so only the stored agent is selected;
                    // if that name is not in the list, no item is explicitly selected.
                    ListItem item = AgentChooser.Items.FindByText(filterDescription.Agent);
                    if (item != null) item.Selected = true;
                }
			}

            // The record-count box appears only for the report definition whose file name is
            // EventSummary.xml.
            if (m_reportDefinitionXml != null && m_reportDefinitionXml.FileName == "EventSummary.xml")
            {
                Controls.Add(new LiteralControl("<p>Enter the number of most recent events you would like this report to return.<br />Leave field blank to query all events in the selected time frame.<br />"));
                txtNumRecordsToQuery.Width = DateChooser.ListboxControl.Width;
                txtNumRecordsToQuery.TextChanged += new EventHandler(txtNumRecordsToQuery_TextChanged);
                Controls.Add(txtNumRecordsToQuery);
                txtNumRecordsToQuery.Text = filterDescription.NumberRecordsToQuery;
                Controls.Add(new LiteralControl("</p>\n"));
            }
            
            Controls.Add(new LiteralControl("</blockquote>"));
            
        }

        private void txtNumRecordsToQuery_TextChanged(object sender, EventArgs e)
        {
            ReportFilterXml filterDescription   = jobDescription.ReportFilterXml;

            // The regex matches any non-digit character, so "250" is stored and "25a" is ignored.
            // Empty text is stored too, which means all events in the range.
            if (this.txtNumRecordsToQuery.Text != string.Empty)
            {
                //First, only accept numbers.
                Regex regEx = new Regex("\\D");

                if (regEx.IsMatch(this.txtNumRecordsToQuery.Text))
                {
                    return;
                }
            }

            filterDescription.NumberRecordsToQuery = this.txtNumRecordsToQuery.Text;
        }

		public override bool OnNext()
		{
            // Repeats the digit check because TextChanged silently ignores bad input. On a match
            // an alert is queued, the box is reset to 1000 and the wizard stays on this page.
            if (this.txtNumRecordsToQuery != null && this.txtNumRecordsToQuery.Text != string.Empty)
            {
                //First, only accept numbers.
                Regex regEx = new Regex("\\D");

                if (regEx.IsMatch(this.txtNumRecordsToQuery.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "InvalidCharacters",
                        "alert('Non-digit characters are not allowed. Please try again.');", true);

                    int defaultCount = 1000;
                    this.txtNumRecordsToQuery.Text = defaultCount.ToString();
                    return false;
                }

            }

			ReportFilterXml newFilter = jobDescription.ReportFilterXml;
            newFilter.DateRangeType         = DateChooser.Value;
            // Agent items are added by name, so the selected value is the agent name, or "All
            // Agents".
            newFilter.Agent                 = AgentChooser.SelectedValue;
            newFilter.NumberRecordsToQuery  = this.txtNumRecordsToQuery.Text;
			return true;
		}
	}
}
