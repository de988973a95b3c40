/*
 * Test page that lists every report definition, sorted by title in ascending order, as rows of one
 * HTML table. For each report it shows the title, file path, description and modification date. It
 * then flags enabled SQL debugging and disabled chapters, lists agent categories when the report
 * is assigned to agents, and prints the settings of each scheduled job whose frequency is not
 * completed. The listing is skipped when a Report query parameter is present. Page_Load is
 * attached in OnInit through InitializeComponent.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ELM.WebViewer.Data;

using System.Xml;

namespace ELM.WebViewer.UnitTests {
	public class TestReportSettings : TestIndexPage {
		private void Page_Load(object sender, System.EventArgs e) {}
		
		protected override void CreateChildControls() {
			base.CreateChildControls();
			
			//bail if this is in report mode
			//
			if( Request.QueryString["Report"] != null ) return;
			
			this.Controls.Add( new LiteralControl(@"<center><font size=3><b><a href='testdatabasequery.aspx'>Reports Database Query Test Page</a></b></font></center><br><hr><br>") );
			
			
			ReportDefinitionManager.Sort sort = ReportDefinitionManager.Sort.Title;
			ReportDefinitionManager.Direction dir = ReportDefinitionManager.Direction.Ascending;
			
			// The HTTP context is passed in so the manager can locate the report definitions for
			// this request.
			ArrayList reportDefs = ReportDefinitionManager.GetReports(sort, dir, Context);
			this.Controls.Add( new LiteralControl("<center><table border=1 cellpadding=1 cellspacing=0>") );
			
			// Each definition starts with a colored separator row, followed by its own detail
			// rows.
			foreach( ReportDefinitionXml def in reportDefs ) {
				this.Controls.Add( new LiteralControl(String.Format("<tr bgcolor=#663366><td colspan=3>&nbsp;</td></tr>", def.Title)) );
				this.Controls.Add( new LiteralControl(String.Format("<tr><td nowrap colspan=3><b>{0}</b></td></tr>", HttpUtility.HtmlEncode(def.Title))) );
				this.Controls.Add( new LiteralControl(String.Format("<tr><td nowrap colspan=3><a href='file://{0}'>{0}</a></td></tr>", def.FileInfo.FullName)) );
				this.Controls.Add( new LiteralControl(String.Format("<tr><td nowrap>Description</td><td colspan=2>{0}</td></tr>", HttpUtility.HtmlEncode(def.Description))) );
				// Date drops the time of day, so the value prints as midnight in the culture's
				// default DateTime format.
				this.Controls.Add( new LiteralControl(String.Format("<tr><td nowrap>Modified</td><td colspan=2>{0}</td></tr>", def.FileInfo.LastWriteTime.Date)) );
				
				//sqldebug
				//
				if( def.SQLDebug ) {
					this.Controls.Add( new LiteralControl("<tr><td>sqldebug attribute</td><td colspan=2><b><font color=#ff0033>SQL Debug is enabled!</font></b></td></tr>") );
				}
				
				
				//test the each chapter to make sure it is enabled
				//
				XmlNodeList chapters = def.Chapters;
				foreach( XmlNode chapter in chapters ) {
					// A chapter with no enabled attribute defaults to "true" and counts as
					// enabled. Because the value is lowercased, "TRUE" also counts as enabled,
					// while any other value, such as "false" or "0", is flagged.
					if( XmlHelper.AttributeValue(chapter, "enabled", "true").ToLower() != "true" ) {
						this.Controls.Add( new LiteralControl(String.Format("<tr><td nowrap>Chapter</td><td colspan=2><b><font color=#ff0033>Chapter ({0}) is Disabled!</font></b></td></tr>\n", HttpUtility.HtmlEncode(XmlHelper.AttributeValue(chapter, "title", "(empty)")))) );
					}
				}
				
				if( def.AssignToAgents ) {
					//show the agent categories
					//
					XmlNodeList agentCategories = def.Agents.SelectNodes("*");
					// The row is added only when at least one category exists, so an empty agent
					// list adds nothing.
					if( agentCategories.Count > 0 ) {
						this.Controls.Add( new LiteralControl("<tr><td nowrap valign=top>Agent Categories</td><td colspan=2>\n") );
						
						string agents = string.Empty;
						// Names are HTML-encoded and joined with a trailing space, and a missing
						// name shows as "(error)". For example, categories A and B give "A B ".
						foreach( XmlNode agentCategory in agentCategories )
							agents = agents + HttpUtility.HtmlEncode(XmlHelper.AttributeValue(agentCategory, "name", "(error)")) + " ";
						
						this.Controls.Add( new LiteralControl(agents) );
						this.Controls.Add( new LiteralControl("&nbsp;</td></tr>\n") );
					}
				}
				
				string title = "Scheduled Job";
				// The first cell holds the section title only on the Name row; later rows put a
				// non-breaking space there so each job reads as one block.
				string tableRowFormat = "<tr><td valign=top>{0}</td><td valign=top>{1}</td><td>{2}</td></tr>\n";
				
				XmlNodeList nodes = def.ScheduleJobDescriptions;
				foreach( XmlNode node in nodes ) {
					ScheduleJobDescriptionXml scheduleJobDescription = new ScheduleJobDescriptionXml(node);
					// Jobs whose FrequencyCompleted is true are not listed.
					if( !scheduleJobDescription.FrequencyCompleted ) {
						this.Controls.Add( new LiteralControl(String.Format(tableRowFormat, title, "Name", HttpUtility.HtmlEncode(Convert.ToString(scheduleJobDescription.Name)))) );
						this.Controls.Add( new LiteralControl(String.Format(tableRowFormat, "&nbsp;", "Description", HttpUtility.HtmlEncode(Convert.ToString(scheduleJobDescription.Description)))) );
						this.Controls.Add( new LiteralControl(String.Format(tableRowFormat, "&nbsp;", "Frequency", scheduleJobDescription.Frequency)) );
						this.Controls.Add( new LiteralControl(String.Format(tableRowFormat, "&nbsp;", "FrequencyDate", scheduleJobDescription.FrequencyDate)) );
						this.Controls.Add( new LiteralControl(String.Format(tableRowFormat, "&nbsp;", "FrequencyTime", scheduleJobDescription.FrequencyTime)) );
						this.Controls.Add( new LiteralControl(String.Format(tableRowFormat, "&nbsp;", "DeliveryType", scheduleJobDescription.DeliveryType)) );
						this.Controls.Add( new LiteralControl(String.Format(tableRowFormat, "&nbsp;", "DeliveryDirectory", HttpUtility.HtmlEncode(Convert.ToString(scheduleJobDescription.DeliveryDirectory)))) );
						this.Controls.Add( new LiteralControl(String.Format(tableRowFormat, "&nbsp;", "DeliveryFilename", HttpUtility.HtmlEncode(Convert.ToString(scheduleJobDescription.DeliveryFilename)))) );
						this.Controls.Add( new LiteralControl(String.Format(tableRowFormat, "&nbsp;", "OutputFile", HttpUtility.HtmlEncode(Convert.ToString(scheduleJobDescription.OutputFile)))) );
						this.Controls.Add( new LiteralControl(String.Format(tableRowFormat, "&nbsp;", "ReportFilter.Category", HttpUtility.HtmlEncode(Convert.ToString(scheduleJobDescription.ReportFilterXml.Agent)))) );
						this.Controls.Add( new LiteralControl(String.Format(tableRowFormat, "&nbsp;", "ReportFilter.DateRangeType", scheduleJobDescription.ReportFilterXml.DateRangeType)) );
					}
				}
			}
		}
		
		protected override void OnInit(System.EventArgs e) {
			// The Load handler is attached before base.OnInit runs, so it is already in place when
			// the page raises Load later.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent() {
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
