/*
 * Builds the report page's side panel as one table of literal HTML and server controls, with
 * sections for chapters, a glossary link, filter criteria and options. Chapter and glossary links
 * point back to ReportPage.aspx with a chapter index, and every link carries the report file name
 * and, when present, ServerAndDatabase from the current query string, so those values survive
 * navigation. The date chooser, agent list and record-count box post back on change. Their
 * handlers write the new value into the ReportFilterXml returned by
 * PELVAVIOReport.GetReportFilterXml for this context and report definition.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;
using ELM.Resources;

using ELM.WebViewer;
using ELM.WebViewer.Utilities;
using ELM.WebViewer.WebControls;
using ELM.WebViewer.Data;
using AppSettings = ELM.Common.Utils.AppSettings;





namespace ELM.WebViewer.Reports
{
	/// <summary>
	/// This will generate the appripriate navigbar on the side of the report pages.
	/// </summary>
	public class PELVAVIOReportNavigator : System.Web.UI.UserControl
	{
		#region Constants
		/// <summary>
		/// Query string key for the chapter index; links write it and SelectedChapter reads it.
		/// </summary>
		public	const string CHAPTER				=  "Chapter";
		/// <summary>
		/// Query string key that, when present, overrides the agent chosen in the drop-down.
		/// </summary>
		public	const string AGENT					=  "Agent";
		#endregion

		#region Member Variables

		private ReportDefinitionXml m_objPELVAVIOReportDefinition;
		private Session ELMSession;
		// controls created
		private DateChooser DateChooser										= new DateChooser();
		private DropDownList AgentChooser									= new DropDownList();
		private TextBox txtQueryNumRecords									= new TextBox();


		#endregion


		#region Constructor

		public PELVAVIOReportNavigator(Session ELMSession, ReportDefinitionXml objPELVAVIOReportDefinition)
		{
			this.ELMSession = ELMSession;

			m_objPELVAVIOReportDefinition = objPELVAVIOReportDefinition;
		}


		#endregion

		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			string sType = GetType().ToString();
			// The dialog script is registered once per page per control type; fnDialog opens a
			// modal window and refreshes the page after it closes.
			if (Page.ClientScript.IsClientScriptBlockRegistered(sType) == false)
			{
				Page.ClientScript.RegisterClientScriptBlock(GetType(),
					sType,@"
<script language=javascript><!--
	function fnDialog(sURL,sHeight,sWidth)
	{
		var sSettings = 
			'center:yes; dialogHeight:' + sHeight + '; dialogWidth:' + sWidth + '; resizable:yes; status:no; scroll:yes;';

		window.showModalDialog(sURL,'',sSettings);
		document.execCommand('Refresh');
	}
	--></script>
");
			}

			string			sBackgroundColor	= AppSettings.ProductBackgroundColor;

			Controls.Add(new LiteralControl(
				"<table border=1 BorderColor=" + sBackgroundColor + " cellpadding=1 cellspacing=0 " +
				"style='font-size:XX-Small;'>"));						//At this time, there are no localized strings.

			// Copied into every link URL; a missing value formats as an empty string.
			string sReportFile				= Context.Request.QueryString[PELVAVIOReport.IDS_REPORTFILE];

			Controls.Add(new LiteralControl(
				"<tr bgcolor=" + sBackgroundColor + " style='color:white'><td nowrap><small>&nbsp;Chapters</small></td></tr>\n")); //At this time, there are no localized strings.

			Controls.Add(new LiteralControl(
				"<tr><td nowrap>"));


			string sElmServerAndDB		= Request.QueryString["ServerAndDatabase"];

			//list chapters if they are enabled
			XmlNodeList listChapters = m_objPELVAVIOReportDefinition.Chapters;
			// i is the position in the full chapter list and drives the bold check; iChapterIndex
			// is incremented only when a link is emitted and is what the URL carries. For example,
			// if chapter 0 is disabled, the link for chapter 1 carries Chapter=0.
			int i, iChapterIndex = 0;
			for (i = 0; i < listChapters.Count; i++)
			{
				XmlNode nodeChapter		= listChapters[i];

				// The default is "True", so a chapter is hidden only when its enabled attribute is
				// "false" in any letter case. AttributeValue also falls back to the first child's
				// attribute.
				bool bEnabled			= XmlHelper.AttributeValue(listChapters[i],"enabled","True").ToLower() != "false";

				if(bEnabled == true)
				{
					string sTitle		= XmlHelper.AttributeValue(nodeChapter,"title");
					// A chapter whose title is the empty string gets no link.
					if(sTitle == string.Empty)
					{
						continue;
					}
					string sDescription	= XmlHelper.AttributeValue(nodeChapter,"description");

					// Titles over 30 characters are cut to 27 characters plus "...", so a
					// 35-character title becomes exactly 30 characters.
					if(sTitle.Length > 30)
					{
						sTitle			= sTitle.Substring(0,27) + "...";
					}

					if(i == SelectedChapter(Context))
					{
						sTitle			= "<b>" + sTitle + "</b>";
					}


					// Note that IDS_REPORTFILE is not localized - it is really a report file name
					HyperLink hlTitle	= new HyperLink();

					hlTitle.Text		= sTitle;
					hlTitle.ToolTip		= sDescription;

					if(sElmServerAndDB != null && sElmServerAndDB.Length > 0)
					{
						// Note that ServerAndDatabase is not localized - it is really for internal use
						hlTitle.NavigateUrl	= string.Format("ReportPage.aspx?{0}={1}&{2}={3}&{4}={5}",
							PELVAVIOReport.IDS_REPORTFILE,sReportFile,CHAPTER,iChapterIndex++, "ServerAndDatabase", sElmServerAndDB);
					}
					else
					{
						hlTitle.NavigateUrl	= string.Format("ReportPage.aspx?{0}={1}&{2}={3}",
							PELVAVIOReport.IDS_REPORTFILE,sReportFile,CHAPTER,iChapterIndex++);
					}
			
					hlTitle.CssClass = "NavigationItem";

					Controls.Add(new LiteralControl("<span class='arrow button'>4</span>"));
					Controls.Add(hlTitle);
					Controls.Add(new LiteralControl("&nbsp;<br>"));
				}
			}

			// add the glossary entry if there are glossary entries
			if (this.m_objPELVAVIOReportDefinition.GlossaryNodes.Count > 0)
			{
				string sGlossary	= "Glossary";								//At this time, there are no localized strings.

				if(SelectedChapter(Context) == listChapters.Count)
				{
					sGlossary		= "<b>" + sGlossary + "</b>";
				}

				HyperLink hlGlossary= new HyperLink();

				hlGlossary.Text		            = sGlossary;
				if(sElmServerAndDB != null && sElmServerAndDB.Length > 0)
				{
					// Note that ServerAndDatabase is not localized - it is really for internal use
					hlGlossary.NavigateUrl	    = string.Format("ReportPage.aspx?{0}={1}&{2}={3}&{4}={5}",
						PELVAVIOReport.IDS_REPORTFILE,sReportFile,CHAPTER,listChapters.Count, "ServerAndDatabase", sElmServerAndDB);
				}
				else
				{
					hlGlossary.NavigateUrl	    = string.Format("ReportPage.aspx?{0}={1}&{2}={3}",
						PELVAVIOReport.IDS_REPORTFILE,sReportFile,CHAPTER,listChapters.Count);
				}

				hlGlossary.CssClass = "NavigationItem";

				Controls.Add(new LiteralControl("<span class='arrow button'>4</span>"));
				Controls.Add(hlGlossary);
				Controls.Add(new LiteralControl("&nbsp;<br>"));
			}

			Controls.Add(new LiteralControl(
				"</td></tr>\n"));

			// The Filter Criteria section appears only when the report uses a date range or is
			// assigned to agents.
			if(m_objPELVAVIOReportDefinition.UsesDateRange || m_objPELVAVIOReportDefinition.AssignToAgents == true)
			{
				Controls.Add(new LiteralControl(
					"<tr bgcolor=" + sBackgroundColor + " style='color:white'><td nowrap>" +				//At this time, there are no localized strings.
					"<small>&nbsp;Filter Criteria</small></td></tr>\n"));								//At this time, there are no localized strings.

				Controls.Add(new LiteralControl(
					"<tr><td nowrap>"));




				if(m_objPELVAVIOReportDefinition.UsesDateRange == true)
				{
					Controls.Add(new LiteralControl(
						"<small>&nbsp;" +  LocalizedString.GetLocalizedStringByID("IDS_DATE_RANGE") + "</small><br>"));


					ReportFilterXml objPELVAVIOReportSettings;
					objPELVAVIOReportSettings	= PELVAVIOReport.GetReportFilterXml(Context,m_objPELVAVIOReportDefinition);

					DateChooser.ID			= "DateChooser";
					// Starts from the saved filter value, so the chooser reflects the current
					// setting after each postback.
					DateChooser.Value		= objPELVAVIOReportSettings.DateRangeType;
					DateChooser.Attributes["style"] = "font-size:8pt;margin-left=3px;";
					DateChooser.ListboxControl.SelectedIndexChanged
						+= new EventHandler(DateChooser_SelectedIndexChanged);
					DateChooser.ListboxControl.AutoPostBack = true;
					DateChooser.ListboxControl.Width = Unit.Percentage(97);
					Controls.Add(DateChooser);
					Controls.Add(new LiteralControl("<br>"));
				}

				if(m_objPELVAVIOReportDefinition.AssignToAgents == true)
				{
					Controls.Add(new LiteralControl(
						"<small>&nbsp;Agents</small><br>\n"));												//At this time, there are no localized strings.

					// Takes the date chooser's style and width. If the date block did not run,
					// these are whatever DateChooser already holds, because this method has not
					// set them.
					AgentChooser.Attributes["style"] = DateChooser.Attributes["style"];
					AgentChooser.SelectedIndexChanged += new EventHandler(AgentChooser_SelectedIndexChanged);
					AgentChooser.AutoPostBack = true;
					AgentChooser.Width = DateChooser.ListboxControl.Width;
					Controls.Add(AgentChooser);

					// On a fresh build the list is empty, so the handler is called directly to
					// fill it. This needs at least one agent node, because the handler falls back
					// to the first category.
					if(AgentChooser.Items.Count == 0 && m_objPELVAVIOReportDefinition.Agents.SelectNodes("*").Count > 0)
					{
						AgentChooser_SelectedIndexChanged(null,null);
					}

					Controls.Add(new LiteralControl("<br>"));
				}

				// The record-count box is only shown for a report definition whose file name is
				// exactly "EventSummary.xml".
				if(m_objPELVAVIOReportDefinition.FileName == "EventSummary.xml")
				{
					Controls.Add(new LiteralControl(
						"<small>&nbsp;Number of events:</small><br>\n"));									//At this time, there are no localized strings.

					ReportFilterXml objPELVAVIOReportSettings;
					objPELVAVIOReportSettings = PELVAVIOReport.GetReportFilterXml(Context,m_objPELVAVIOReportDefinition);

					txtQueryNumRecords.Text = objPELVAVIOReportSettings.NumberRecordsToQuery;
					txtQueryNumRecords.AutoPostBack = true;
					txtQueryNumRecords.Width = Unit.Percentage(97);
					txtQueryNumRecords.TextChanged += new EventHandler(txtQueryNumRecords_TextChanged);
					Controls.Add(new LiteralControl("&nbsp;"));
					Controls.Add(txtQueryNumRecords);

				}

				Controls.Add(new LiteralControl(
					"</td></tr>\n"));
			}

			Controls.Add(new LiteralControl(
				"<tr bgcolor=" + sBackgroundColor + " style='color:white'><td nowrap>" +												//At this time, there are no localized strings.
				"<small>&nbsp;Options</small></td></tr>\n"));																		//At this time, there are no localized strings.
			
			Controls.Add(new LiteralControl(
				"<tr><td nowrap>"));


			HyperLink hlPrintView				= new HyperLink();
			hlPrintView.Text					= "Print View";												//At this time, there are no localized strings.
			if(sElmServerAndDB != null && sElmServerAndDB.Length > 0)
			{
				// Note that ServerAndDatabase is not localized - it is really for internal use
				// additionally, neither IDS_REPORTFILE nor IDS_PRINTABLE are actually localized anywhere,
				// they exists only as query strings
				hlPrintView.NavigateUrl			= string.Format("ReportPage.aspx?{0}={1}&{2}={3}&{4}={5}",
					PELVAVIOReport.IDS_REPORTFILE,sReportFile,PELVAVIOReport.IDS_PRINTABLE,"true", "ServerAndDatabase", sElmServerAndDB);
			}
			else
			{
				hlPrintView.NavigateUrl			= string.Format("ReportPage.aspx?{0}={1}&{2}={3}",
					PELVAVIOReport.IDS_REPORTFILE,sReportFile,PELVAVIOReport.IDS_PRINTABLE,"true");
			}

			hlPrintView.CssClass = "NavigationItem";

			Controls.Add(new LiteralControl("<span class='arrow button'>4</span>"));
			Controls.Add(hlPrintView);
			Controls.Add(new LiteralControl("<br>"));
			
			Controls.Add(new LiteralControl("<span class='arrow button'>4</span>"));
			// The settings dialog URL sits inside a JavaScript string inside an onclick attribute,
			// so each value goes through ScriptUrlValue.
			if(sElmServerAndDB != null && sElmServerAndDB.Length > 0)
			{
				// Note that ServerAndDatabase is not localized - it is really for internal use
				Controls.Add(new LiteralControl(
					string.Format("<a class=NavigationItem onclick=\"fnDialog('ReportSettings.aspx?{0}={1}&{2}={3}','500px','700px')\" " + 
					"href='javascript:void(0)'>{4}</a>",
					// Note that IDS_REPORTFILE is not localized - it is really a report file name
					"ServerAndDatabase",ScriptUrlValue(sElmServerAndDB),PELVAVIOReport.IDS_REPORTFILE,ScriptUrlValue(sReportFile),LocalizedString.GetLocalizedStringByID("IDS_SETTINGS")
					)));
			}
			else
			{
			Controls.Add(new LiteralControl(
				string.Format("<a class=NavigationItem onclick=\"fnDialog('ReportSettings.aspx?{0}={1}','500px','700px')\" " + 
				"href='javascript:void(0)'>{2}</a>",
				// Note that IDS_REPORTFILE is not localized - it is really a report file name
				PELVAVIOReport.IDS_REPORTFILE,ScriptUrlValue(sReportFile),LocalizedString.GetLocalizedStringByID("IDS_SETTINGS")
				)));
			}

			HyperLink hlClose				= new HyperLink();
			hlClose.Text					= LocalizedString.GetLocalizedStringByID("IDS_CLOSEWINDOW");

			// Closing is done in script; the void URL keeps the link from navigating.
			hlClose.Attributes["onclick"]	= "javascript:window.close()";
			hlClose.NavigateUrl				= "javascript:void(0)";
			hlClose.CssClass = "NavigationItem";

			Controls.Add(new LiteralControl("<br>"));
			Controls.Add(new LiteralControl("<span class='arrow button'>4</span>"));
			Controls.Add(hlClose);

			Controls.Add(new LiteralControl(
				"</td></tr>\n</table>\n"));
			return;
		}

		/// <summary>
		/// Encodes in nesting order: URL-encode the value for the query string, then escape it for
		/// a JavaScript string literal, then HTML-encode it for the attribute.
		/// </summary>
		private static string ScriptUrlValue(string sValue)
		{
			return HttpUtility.HtmlAttributeEncode(
				HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(sValue)));
		}

		#region Event Handlers

		/// <summary>
		/// An empty entry is saved as is. Any non-digit triggers an alert, resets the box to "1000"
		/// and returns without saving. For example, "12a" is rejected while "500" is stored.
		/// </summary>
		private void txtQueryNumRecords_TextChanged(object sender, EventArgs e)
		{
			ReportFilterXml objPELVAVIOReportSettings;
			objPELVAVIOReportSettings						= PELVAVIOReport.GetReportFilterXml(Context,m_objPELVAVIOReportDefinition);

			string sNumber=this.txtQueryNumRecords.Text;

			if (sNumber != String.Empty)
			{
				System.Text.RegularExpressions.Regex digitCheck=new System.Text.RegularExpressions.Regex(@"\D");
				if (digitCheck.IsMatch(sNumber))
				{
					Page.ClientScript.RegisterStartupScript(GetType(), "InvalidCharacters",
						"alert('Non-digit characters are not allowed. Please try again.');", true);
					txtQueryNumRecords.Text="1000";

					return;
				}
			}

			objPELVAVIOReportSettings.NumberRecordsToQuery= txtQueryNumRecords.Text;
		}

		/// <summary>
		/// Returns 0 when the chapter key is absent. Convert.ToInt32 throws on a non-numeric value.
		/// </summary>
		public static int SelectedChapter(HttpContext Context)
		{
			// Note that CHAPTER is not localized - it is really a parameter represenation
			if(Context.Request.QueryString[CHAPTER] != null)
			{
				return Convert.ToInt32(Context.Request.QueryString[CHAPTER]);
			}
			return 0;
		}

		private void DateChooser_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ReportFilterXml objPELVAVIOReportSettings;
			objPELVAVIOReportSettings				= PELVAVIOReport.GetReportFilterXml(Context,m_objPELVAVIOReportDefinition);

			objPELVAVIOReportSettings.DateRangeType	= DateChooser.Value;
		}

		/// <summary>
		/// The category list is built from each agent node's name attribute. Each category is
		/// expanded through AgentUtilities.CategoryAgents into a list of distinct agent names. The
		/// saved agent and category are then reconciled, and the drop-down is refilled with the
		/// sorted categories first and the sorted agents after them.
		/// </summary>
		private void AgentChooser_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// save the current agent category
			ArrayList alAgents			= new ArrayList();
			foreach(XmlNode nodeAgent in m_objPELVAVIOReportDefinition.Agents.SelectNodes("*"))
			{
				alAgents.Add(XmlHelper.AttributeValue(nodeAgent,"name"));
			}

			ArrayList alCategoryAgents			= new ArrayList();

			foreach(string sAgent in alAgents)
			{
				NameValueCollection nvcAgents	= AgentUtilities.CategoryAgents(ELMSession,sAgent);
				foreach(string sAgentKey in nvcAgents.Keys)
				{
					// IndexOf keeps the agent list free of duplicates when categories share
					// agents.
					if(alCategoryAgents.IndexOf(nvcAgents[sAgentKey]) < 0)
					{
						alCategoryAgents.Add(nvcAgents[sAgentKey]);
					}
				}
			}

			ReportFilterXml objPELVAVIOReportSettings;
			objPELVAVIOReportSettings				= PELVAVIOReport.GetReportFilterXml(Context,m_objPELVAVIOReportDefinition);

			// The AGENT query string value wins over the drop-down; the drop-down is used only
			// when no such value is present and its selection is not empty.
			string sNewAgent				= Context.Request.QueryString[AGENT];
			if(sNewAgent != null)
			{
				objPELVAVIOReportSettings.Agent	= sNewAgent;
			}
			else if(AgentChooser.SelectedValue != string.Empty)
			{
				objPELVAVIOReportSettings.Agent	= AgentChooser.SelectedValue;
			}

			// if the agent has become a category set the category correctly
			if(objPELVAVIOReportSettings.Agent != string.Empty && alAgents.IndexOf(objPELVAVIOReportSettings.Agent) >= 0)
			{
				objPELVAVIOReportSettings.Category = objPELVAVIOReportSettings.Agent;
			}

			// make sure the category is set to a valid setting
			if(alAgents.IndexOf(objPELVAVIOReportSettings.Category) < 0)
			{
				objPELVAVIOReportSettings.Category = alAgents[0].ToString();
			}


			// make sure the agent is set to a valid setting
			if(alAgents.IndexOf(objPELVAVIOReportSettings.Agent) < 0 && alCategoryAgents.IndexOf(objPELVAVIOReportSettings.Agent) < 0)
			{
				objPELVAVIOReportSettings.Agent = objPELVAVIOReportSettings.Category;
			}

			AgentChooser.Items.Clear();

			alAgents.Sort();
			foreach(string sAgent in alAgents)
			{
				// add the category to the options
				AgentChooser.Items.Add(sAgent);
			}

			alCategoryAgents.Sort();
			foreach(string sAgent in alCategoryAgents)
			{
				// add the agent to the options
				AgentChooser.Items.Add(sAgent);
			}

			// Selection is matched by text; if no item matches, nothing is selected here.
			ListItem li = AgentChooser.Items.FindByText(objPELVAVIOReportSettings.Agent);
			if( li != null )
				li.Selected = true;
		}


		#endregion

	}
}
