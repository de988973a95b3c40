/*
 * Serves the web viewer's main page and routes each request by its first query value. With no
 * query, or with reportspane, it writes a two-column frameset: the left frame reloads this page
 * with ?scope, and the right frame loads the summary or reports page. ?scope builds the navigation
 * pane from the session's item XML. Those links, the search form and column-sort clicks all come
 * back here and end in ShowResultsPane, which fetches result XML from the session, caches it and
 * renders it through results.xslt. Folder requests list report files below the site's Reports
 * folder. All output is added as literal controls in document order.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.IO;
using System.Text;
using System.Web;
using ELM.WebViewer;
using ELM.WebViewer.Data;
using ELM.WebViewer.Reports;
using CalbeNia.ELM;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer
{
public class _default : PELVAVIOWebPage
{
	public _default()
	{
	}
	/// <summary>
	/// Static HTML for the event search form, which submits by GET to this same page. The hidden
	/// MenuAction 5320 sends the submit to ShowResultsPane, which keeps the Message field in
	/// session, and NOSORT=1 is passed on to the stylesheet. Critical, Error, Warning and Audit
	/// Failure start checked, and MaxEvents defaults to 100.
	/// </summary>
	public static string SearchEventsHtml
	{
		get
		{
			string SearchEventsControl = ""; 
			SearchEventsControl += "<form method=GET> Enter the search criteria using wildcards (* or ?) and Boolean operators\n";
			SearchEventsControl += " (| or &amp;).&nbsp; Blanks are ignored when evaluating the event data.\n";
			SearchEventsControl += "<table>\n";
			SearchEventsControl += " <tr>\n";
			SearchEventsControl += "   <td align='right' valign='baseline'>Type</td>\n";
			SearchEventsControl += "   <td>   <input type='checkbox' name='TypeC' value='1' checked>Critical\n";
			SearchEventsControl += "   <input type='checkbox' name='TypeE' value='1' checked>Error\n";
			SearchEventsControl += "   <input type='checkbox' name='TypeW' value='1' checked>Warning\n";
			SearchEventsControl += "   <br>\n";
			SearchEventsControl += "   <input type='checkbox' name='TypeI' value='1'>Informational\n";
			SearchEventsControl += "   <input type='checkbox' name='TypeV' value='1'>Verbose\n";
			SearchEventsControl += "   <br/><input type='checkbox' name='TypeS' value='1'>Audit Success <input type='checkbox' name='TypeF' value='1' checked>Audit\n";
			SearchEventsControl += "   Failure</td>\n";
			SearchEventsControl += " </tr><tr>\n";
			SearchEventsControl += "   <td align='right' valign='baseline' width='100'>Computer</td>\n";
			SearchEventsControl += "   <td>&nbsp;<input type='text' name='Computer' size='39' value=''/></td>\n";
			SearchEventsControl += " </tr><tr>\n";
			SearchEventsControl += "   <td align='right' valign='baseline'>Event ID</td>\n";
			SearchEventsControl += "   <td>&nbsp;<input type='text' name='Event' size='11'/></td>\n";
			SearchEventsControl += " </tr><tr>\n";
			SearchEventsControl += "   <td align='right' valign='baseline'>Source</td>\n";
			SearchEventsControl += "   <td>&nbsp;<input type='text' name='Source' size='39'/></td>\n";
			SearchEventsControl += " </tr><tr>\n";
			SearchEventsControl += "   <td align='right' valign='baseline'>Category</td>\n";
			SearchEventsControl += "   <td>&nbsp;<input type='text' name='Category' size='39'/></td>\n";
			SearchEventsControl += " </tr><tr>\n";
			SearchEventsControl += "   <td align='right' valign='baseline'>User</td>\n";
			SearchEventsControl += "   <td>&nbsp;<input type='text' name='User' size='39'/></td>\n";
			SearchEventsControl += " </tr><tr>\n";
			SearchEventsControl += "   <td align='right' valign='baseline'>Message</td>\n";
			SearchEventsControl += "   <td>&nbsp;<input type='text' name='Message' size='69'/></td>\n";
			SearchEventsControl += " </tr><tr>\n";
			SearchEventsControl += "   <td align='right' valign='baseline'>&nbsp;</td>\n";
			SearchEventsControl += "   <td>Max Events Returned&nbsp;<input type='text' name='MaxEvents' size='6' value='100'/> (Range: 1 to 5000)</td>\n";
			SearchEventsControl += " </tr><tr>\n";
			SearchEventsControl += "   <td align='right' valign='baseline'>&nbsp;</td>\n";
			SearchEventsControl += "   <td><p align='center'><br><input type='submit' value='Start Search' name='SUBMIT'/></p></td>\n";
			SearchEventsControl += " </tr>\n";
			SearchEventsControl += " </table>\n";
			SearchEventsControl += " <input type='hidden' name='xml' value=''/>\n";
			SearchEventsControl += " <input type='hidden' name='NOSORT' value='1'/>\n";
			SearchEventsControl += " <input type='hidden' name='MenuAction' value='5320'/>\n";
			SearchEventsControl += "</form>\n";
			return SearchEventsControl;
		}
	}
	/// <summary>
	/// Builds the whole response as literal controls: the shared head start, then one pane, then
	/// the closing HTML tag. The scope pane closes HEAD itself after adding its BASE target; the
	/// other panes get HEAD closed in this method.
	/// </summary>
	protected override void CreateChildControls()
	{
		// The trace object is disposed right after the Begin message; nothing else in this method
		// is traced.
		using( CalbeNia.ELM.PELVAVIOTrace objTrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "CreateChildControls" )) 
		{
			objTrace.DebugTrace("Begin");
		}
		// Output top portion of the main document template
		Controls.Add( new System.Web.UI.LiteralControl(
			string.Format(@"<HTML>
 <HEAD>
 	<TITLE>{0}</TITLE>
	<META HTTP-EQUIV=Content-Type content=text/html; charset=iso-8859-1>
	<LINK rel=stylesheet type='text/css' href='Default.css'>
	<LINK rel=stylesheet type='text/css' href='ELMMMC.css'>
", ELMSession.PELVAVIOSession.ItemName)));

		{
            string sHelpScript = HelpPageScript;
            if (sHelpScript != string.Empty)
			    Controls.Add(new System.Web.UI.LiteralControl(sHelpScript));

			// QueryString[0] is the value of the first parameter. For a bare token such as ?scope
			// or ?SearchEvents that value is the token itself. For ?reportsfolder=Reports/X it is
			// Reports/X, which matches neither token and falls through to the key checks below.
			// Values are lower-cased before comparing, so ?SearchEvents matches searchevents.
			if( (Request.QueryString.Count > 0)
			&&  (Request.QueryString[0].ToLower() != "reportspane"))
			{
				// Only get into here if there are query strings and they are not reportspane.
				if(Request.QueryString[0].ToLower()=="scope")
					ShowScopePane();
				else
				{
					// The dialog script block goes into HEAD for every results-type pane, but not
					// for the scope pane.
					Controls.Add(new System.Web.UI.LiteralControl(fnDialog_ScriptBlock));
					AddLiteral(@"</HEAD>");
					// Output the BODY tag for the resultspane HTML file, the ScopePane is injected by ShowScopePane()
					AddLiteral(BodyTag);

					// The checks run in this order, so a first value of searchevents wins over any
					// folder key. Anything unmatched, including the ?XML=n links from the scope
					// pane, goes to ShowResultsPane.
					if(Request.QueryString[0].ToLower()=="searchevents")
						ShowSearchEventsPane();
					else if(Request.QueryString["reportsfolder"] != null)
					{
						ShowReportsFolder(true);
					}
					else if(Request.QueryString["editor_reports_folder"] != null)
					{
						ShowReportsFolder(false);
					}
					else
						ShowResultsPane();
				}
                // Closes BODY for every branch above, including the scope pane, which writes its
                // own BODY tag.
                Controls.Add(new System.Web.UI.LiteralControl("\n</BODY>"));
			}
			else
			// A Query string does not exist or is "reportspane".  Output HTML includes frameset and resultspane frames
			{
				// The left frame is fixed at 170 pixels and reloads this page with ?scope; its
				// links target the results frame.
				Controls.Add( new System.Web.UI.LiteralControl(@" <FRAMESET cols='170,*' FRAMEBORDER=0 BORDER=no FRAMESPACING=0>
	<FRAME NAME=scope TARGET=results SRC=?scope SCROLLING=no>
"));
				
				// At this point QueryString[0] can only be reportspane or absent, so this chooses
				// the reports page or the summary page for the right frame.
				if((Request.QueryString.Count > 0)
					&& (Request.QueryString[0].ToLower()=="reportspane"))
				 {
				 Controls.Add( new System.Web.UI.LiteralControl(
					 "\t<FRAME NAME=results TARGET=results SRC=reports>\n"));
				 }
				 else
				 {
				// Output the main Results Frame
				 Controls.Add( new System.Web.UI.LiteralControl(
					 "\t<FRAME NAME=results TARGET=results SRC=Summary.aspx>\n"));
				}

				// End the frameset
				Controls.Add( new System.Web.UI.LiteralControl(
					@"	<NOFRAMES>
		<BODY>
			<p>This page uses frames but your browser doesn't support them.</p>
		</BODY>
	</NOFRAMES>
 </FRAMESET>
"));

			}
			// Output footer portion of main document template
            Controls.Add(new System.Web.UI.LiteralControl("</HTML>"));
		}
	}
/// <summary>
/// Output the Scope Pane HTML page
/// </summary>
void ShowScopePane()
{
	string ELM_HELP_FILE = AppSettings.ProductHelpFile;
	// BASE target=results makes every relative link in this pane open in the results frame; the
	// ?XML links and the editor-reports link depend on it.
	Controls.Add(new System.Web.UI.LiteralControl(
		@"<BASE target=results>
</HEAD>
"));
	Controls.Add(new System.Web.UI.LiteralControl(
		@"<BODY Class='EEMWebViewerScopePane'>
"));
	StringBuilder sb = new StringBuilder();

	// With a debug parameter, the raw item XML is written inside an xmp block and CompleteRequest
	// is called, which skips the remaining pipeline events.
	if(Request.QueryString["debug"] != null)
	{
		Response.Write("<xmp>" + ELMSession.PELVAVIOSession.get_XML(17) + "</xmp>");
		HttpContext.Current.ApplicationInstance.CompleteRequest();
	}

	// Loads the session's item document. Each navigation entry below is the first second-level
	// element whose Type attribute equals a given number.
	XmlDocument xmlDoc = DocumentManagerXml.LoadXml(ELMSession.PELVAVIOSession, 17);
	AddLiteral(@"<!---- BEGIN ScopePane --->" + "\n");
	AddLiteral(@"<DIV ID='WebVeiwerScopePane'> " + "\n");
    sb.AppendFormat("<br><div class=headline><b>PELVAVIO Software</b><br><a href='.' target=_parent title='{0}'>{0}</a></div><hr size=1 color=white>\n", ELMSession.PELVAVIOSession.ItemName);

	// Button template: {0} is the href, {1} the link text, and {2} is appended to the text in the
	// tooltip.
	string sBtn="<small><div class=button><a href='{0}' title='{1} {2}'>{1}</a><span class='arrow button'>4</span></div></small>\n";

    // Get the elements one at a time and append them to a list.

	XmlNode xNode = null;
	// Open Alerts
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='33619970']" );
    // Each lookup is skipped when no element has that Type, so the pane shows only the entries the
    // document contains, in this fixed order. A link ?XML=Index comes back to this page, where its
    // first value is the index, so routing falls to ShowResultsPane.
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
		"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Alerts
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='33619969']" );
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
		"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Closed Alerts
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='33619971']" );
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
		"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Active Software
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='33619974']" );
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
		"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Application Heartbeats
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='35651593']" );
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
		"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Applications
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='35651586']" );
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
		"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Computer Heartbeats
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='35651594']" );
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
		"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Computers
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='35651590']" );
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
		"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Events log
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='33685505']" );
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
		"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Groups
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='35651587']" );
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
		"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Reset Configuration (configuration history)
	xNode = xmlDoc.SelectSingleNode(@"/*/*[@Type='35651591']");
	if (xNode != null)
	{
	sb.AppendFormat(sBtn,
	"?XML=" + XmlHelper.AttributeValue(xNode, "Index"),
	XmlHelper.AttributeValue(xNode, "Name"),
	XmlHelper.AttributeValue(xNode, "Description"));
	}	
	// MOM Alerts
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='35651592']" );
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
		"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Watchlist
	xNode = xmlDoc.SelectSingleNode( @"/*/*[@Type='33816579']" );
    if (xNode != null)
	{
	sb.AppendFormat(sBtn,
	"?XML="+ XmlHelper.AttributeValue( xNode, "Index" ),
		XmlHelper.AttributeValue( xNode, "Name" ),
		XmlHelper.AttributeValue( xNode, "Description" ));
	}
	// Show links to ELM Editor Reports
	System.IO.DirectoryInfo excReportDir = new System.IO.DirectoryInfo(Server.MapPath("./Reports/ELM Editor Reports"));
	// The editor-reports link appears only when that folder exists on disk. It routes to
	// ShowReportsFolder(false), and because its value Reports/... has its first slash at index 7,
	// that view lists files too.
	if(excReportDir.Exists)
	{
		sb.AppendFormat(sBtn, "./default.aspx?editor_reports_folder=Reports/ELM%20Editor%20Reports", "ELM Editor Results", "");
	}

		sb.AppendFormat(
			"<hr size=1 color=white>\r\n"
			);

	// Search Events
	sb.AppendFormat( sBtn, "?SearchEvents", 
				"Search Events",
				"Search the database for events" );

	// Registration Info
	xNode = xmlDoc.SelectSingleNode( "/Item" );
	// The Registration text from the /Item root is inserted as raw HTML at the bottom of the pane.
	sb.AppendFormat(@"<div id=registrationHTML class=comments><hr size=1 color=white>{0}</div>", XmlHelper.AttributeValue( xNode, "Registration" ));

	// All buttons are added as one literal before the footer, so the footer comes after the
	// registration text inside the scope DIV.
	Controls.Add(new System.Web.UI.LiteralControl(sb.ToString()));
	Global.ShowFooter(this);
	AddLiteral(@"</DIV>" + "\n");
	AddLiteral(@"<!---- END ScopePane --->" + "\n");
}
/// <summary>
/// Shows the main results portison of a request.
/// </summary>
void ShowResultsPane()
{
    // The decoded full query string is both the request passed to GetHTML and the cache key, so
    // two URLs that differ only in parameter order are cached separately.
    string sTemp = Server.UrlDecode(Request.QueryString.ToString());
    // MenuAction 4677 redirects to whatever GetHTML returns for this query. endResponse is false,
    // so the return is what keeps the pane from rendering.
    if (Request.QueryString["MenuAction"] == "4677")
	{
		Response.Redirect(ELMSession.PELVAVIOSession.GetHTML("", sTemp), false);
		return;
	}
	    
	// If we are requesting additional details, get the details from the Items table the first time.
	if(Request.QueryString["MenuAction"] == "5326")
	{
		// For MenuAction 5326 the result is fetched once and kept in session together with the xml
		// value it belongs to. Later sort clicks with the same xml value reuse it below instead of
		// calling GetHTML again.
		sTemp = ELMSession.PELVAVIOSession.GetHTML("", sTemp);
		this.Session["AgentGuid"]=Request.QueryString["xml"];
		this.Session["Events"]=sTemp;
	}
	
	// The search form submits MenuAction 5320, and its Message is kept so a later MenuAction 5339
	// request can re-append it. For example, Message=disk turns query q into q&Message=disk.
	if(Request.QueryString["MenuAction"] == "5320")
	{
		this.Session["QueryEventsMessage"]=Request.QueryString.Get("Message");
	}
	
	if(Request.QueryString["MenuAction"] == "5339")
	{
		string sMsg = (string)this.Session["QueryEventsMessage"];
		if(sMsg != null && sMsg.Length > 0)
			// add the messages column to the xml query.
			sTemp = sTemp + "&Message=" + sMsg;
	}
	    
	if(Request.QueryString["debug"] != null)
	{
	    Response.Write("<xmp>" + ELMSession.PELVAVIOSession.GetHTML("", sTemp) + "</xmp>");
		HttpContext.Current.ApplicationInstance.CompleteRequest();
	}
	    
	XmlDocument xmlDoc = null;
	// is the XML data in the cache?
	lock(this.GetType())
	{
		// The lock on the page type serializes cache lookup and filling across all requests for
		// this page. A cached entry is used only if it is an XmlDocument.
		object objData = this.Context.Cache.Get(sTemp);
		if(objData != null && objData.GetType() == typeof(System.Xml.XmlDocument))
		{
			xmlDoc = (XmlDocument)objData;
		}
		else
		{
			// Session reuse needs all three conditions: an xml parameter, a match with the stored
			// AgentGuid, and a SortColumn, as when re-sorting details loaded earlier.
			if(Request.QueryString["xml"] != null && (string)this.Session["AgentGuid"]==Request.QueryString["xml"] && Request.QueryString["SortColumn"]!=null)
			{
				string strXMLDetails = (string)this.Session["Events"];
				xmlDoc=new XmlDocument();
				// A null or one-character result leaves xmlDoc as an empty document that is
				// neither cached nor reported. Later lookups then find no nodes, and the heading
				// is blank.
				if(strXMLDetails != null && strXMLDetails.Length > 1)
				{
					try
					{
						xmlDoc.LoadXml(strXMLDetails);
						// Cached with no absolute expiry and a 20-second sliding window, so sorts
						// made within 20 seconds of each other keep reusing the parsed document.
						Cache.Insert(sTemp, xmlDoc, null, DateTime.MaxValue, TimeSpan.FromSeconds(20));
					}
					catch(Exception e)
					{
						// Unparsable XML shows the parser message and the raw text, then returns
						// before any heading or transform is added.
						StringBuilder sbErr = new StringBuilder();
						sbErr.AppendFormat("<h1>{0}</h1>", e.Message );
						sbErr.AppendFormat("<xmp>{0}</xmp>", strXMLDetails );
						Controls.Add(new System.Web.UI.LiteralControl(sbErr.ToString()));
						return;
					}
				}
			}
			else
			{
				string strXMLResultSet=ELMSession.PELVAVIOSession.GetHTML("",sTemp);				
				xmlDoc=new XmlDocument();
				if(strXMLResultSet != null && strXMLResultSet.Length > 1)
				{
					try
					{
						xmlDoc.LoadXml(strXMLResultSet);
						Cache.Insert(sTemp, xmlDoc, null, DateTime.MaxValue, TimeSpan.FromSeconds(20));
					}
					catch(Exception e)
					{
						StringBuilder sbErr = new StringBuilder();
						sbErr.AppendFormat("<h1>{0}</h1>", e.Message );
						sbErr.AppendFormat("<xmp>{0}</xmp>", strXMLResultSet );
						Controls.Add(new System.Web.UI.LiteralControl(sbErr.ToString()));
						return;
					}			
				}
			}
		}
	}
	
	XsltArgumentList args = null;
	args = new XsltArgumentList();
	string strParamNoSort="NOSORT";
	// NOSORT defaults to 0 for the stylesheet; the search form sends 1.
	if(Request.QueryString[strParamNoSort] == null )
	{
		args.AddParam(strParamNoSort, "", "0");
	}
	else
	{
		args.AddParam(strParamNoSort, "", Request.QueryString[strParamNoSort]);
	}
	
	// Check for sort column in the query string.  It will be added in for a click event on a ColumnTitle.
	if(Request.QueryString["SortColumn"] != null )
	{
		// Request is for a sort
		string sSortOrder="ascending";
		// Sort order is kept in session. Clicking the column already stored flips it, so ascending
		// becomes descending. Clicking a different column keeps the previous order rather than
		// resetting it.
		if(this.Session["SortOrder"] != null)
			sSortOrder=(string)this.Session["SortOrder"];
				
		if(Request.QueryString["SortColumn"] == (string)this.Session["SortColumn"])
		{
			//user clicked on the same column to sort, so reverse the order.
			if(sSortOrder == "ascending")
				sSortOrder="descending";
			else
				sSortOrder="ascending";
		}
		this.Session["SortColumn"]=Request.QueryString["SortColumn"];
		this.Session["SortOrder"] = sSortOrder;
		args.AddParam("SortColumn", "", this.Session["SortColumn"]);
	}

	// Finally check to see if there are query parameters for xml files...
	string strName = string.Empty;
	// The heading name is NAME plus ITEMMESSAGE on a new line; a missing element leaves its part
	// empty.
	if(xmlDoc.SelectSingleNode("TNTITEM/NAME")!=null)
		strName  = xmlDoc.SelectSingleNode("TNTITEM/NAME").InnerText;
	if(xmlDoc.SelectSingleNode("TNTITEM/ITEMMESSAGE")!=null)
		strName +="\n"+ xmlDoc.SelectSingleNode("TNTITEM/ITEMMESSAGE").InnerText;
	

	string strDescription  = string.Empty;
	if(xmlDoc.SelectSingleNode("TNTITEM/DESCRIPTION")!=null)
		strDescription = xmlDoc.SelectSingleNode("TNTITEM/DESCRIPTION").InnerText;
	
	ShowPageHeading(strName, strDescription);

	// SortOrder is passed whenever session holds one, even on requests without SortColumn.
	if(this.Session["SortOrder"] != null)
		args.AddParam("SortOrder", "", this.Session["SortOrder"]);
		
		// Now output the Results pane
		StringBuilder sb = new StringBuilder();
        sb.Append(@"<DIV ID='ResultsPane'>");
        System.IO.StringWriter sw = new System.IO.StringWriter(sb);
		// The stylesheet is loaded from results.xslt on every call and writes straight into the
		// same builder, after the opening DIV.
		XslTransform xTrans = new XslTransform();
		xTrans.Load(Server.MapPath("results.xslt"));
		xTrans.Transform(xmlDoc, args, sw,null);
		sw.Close();
		sb.Append("</DIV>");
		Controls.Add(new System.Web.UI.LiteralControl(sb.ToString()));
			// End Results Pane
}
/// <summary>
/// Show the search events controll on the results pane.
/// </summary>
void ShowSearchEventsPane()
{
	// A fixed heading plus the form from SearchEventsHtml; nothing here reads request data.
	string strName = "Search Events";

	string strDescription = "Enter search criteria in the form below";
	
	ShowPageHeading(strName, strDescription);
	AddLiteral(@"<DIV ID='SearchEventsControl'>");
	AddLiteral(SearchEventsHtml);
	Controls.Add(new System.Web.UI.LiteralControl(
@"</DIV>" + "\n"
));
}

/// <summary>
/// Show the file system folder contests
/// </summary>
void ShowReportsFolder(bool bPublisherReports)
{
	// bPublisherReports selects which query key holds the folder path, reportsfolder or
	// editor_reports_folder. Every link built below reuses that key, so navigation stays in the
	// same mode. Callers reach here only when the key is present, so strSubfolder is not null.
	string keyindex = "editor_reports_folder";
	if(bPublisherReports)
		keyindex = "reportsfolder";


	// This alows the user to specify a subfolder in his querystring to view via the web - ?reportsfolder=any/subfolders/ok
	string strSubfolder = Request.QueryString[keyindex];

	string strName    = "ELM Editor Report Results Directory";
	if(bPublisherReports)
	{
		// The heading depends on the path text: any path containing Scheduled_Reports gets the
		// publisher title.
		if(strSubfolder.Contains("Scheduled_Reports"))
			strName    = "ELM Publisher Report Results Directory";
		else
			strName    = "ELM Report Results Directory";
	}
	string strDescription = "Browse the results of scheduled report instances.";
	
	ShowPageHeading(strName, strDescription);
	AddLiteral(@"<div class='indent'>");
	int iFileCount=0;
	string sBackToLink="&nbsp;";
	
	// using string formatting to allow for HTML to be embedded in the string.
	if(strSubfolder.IndexOf("/") > 1)
	{
		// The back link is built only when the first slash is at index 2 or later. For
		// Reports/Daily/Mon, sBackTo is Reports/Daily and sCurr is Mon. The back href reuses the
		// key, with sBackTo URL-encoded and then HTML-encoded for the attribute.
		sBackToLink = @"
<a href='?{2}={3}'> 
   <img alt='Back to {0}' border=0 src='images/D_updirectory_ne.ico'>Back to <B>{0}</B> 
</a> 
   <BR> 
   <BR> 
   <BR> 
Current Folder - <B> {1}</B> 
   <BR> 
   <BR> 
";
		string sBackTo = strSubfolder.Substring(0, strSubfolder.LastIndexOf("/")  );
		string sCurr = strSubfolder.Substring(strSubfolder.LastIndexOf("/")+1,  strSubfolder.Length - (strSubfolder.LastIndexOf("/")+1 ));
		sBackToLink = string.Format(sBackToLink, HttpUtility.HtmlEncode(sBackTo), HttpUtility.HtmlEncode(sCurr), keyindex,
			HttpUtility.HtmlEncode(HttpUtility.UrlEncode(sBackTo)));
	}

	// Outer two-cell table: the listing goes in the 80% cell, and the right cell holds the mini
	// navigator for publisher reports only.
	string strTableTag = @"
<table border=0 width='100%' style='border: solid 0 transparent'> 
   <tr> 
        <td width='80%'> 
 ";
	AddLiteral(strTableTag);

	// The path is mapped relative to this page and then checked with IsInReportsFolder. A folder
	// that is missing or resolves outside the site's Reports folder gets only the back link and No
	// files found.
	System.IO.DirectoryInfo rootDir = new System.IO.DirectoryInfo(Server.MapPath(strSubfolder));
	if(rootDir.Exists == false || !IsInReportsFolder(rootDir.FullName))
	{
		Controls.Add(new System.Web.UI.LiteralControl (
			sBackToLink + "<h1>No files found</h1>")
			);
	}
	else
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.AppendFormat("{0}", sBackToLink);
		sb.AppendFormat(@"<table border=0 class=PELVAVIORowSet width='100%'> 
");

		sb.AppendFormat(@"   <thead> 
");
		sb.AppendFormat(@"   <tr> 
");
		sb.AppendFormat(@"       <th>&nbsp;</th> 
");
		sb.AppendFormat(@"       <th>Name</th> 
");
		sb.AppendFormat(@"       <th>Size</th> 
");
		sb.AppendFormat(@"       <th>Modified</th> 
");
		sb.AppendFormat(@"   </tr> 
");
		sb.AppendFormat(@"   </thead> 
");

		sb.AppendFormat(@"   <tbody> 
");

		// Subfolders are listed at every level except any named data, in any letter case. Each row
		// links back here with the same key and the child path.
		foreach(DirectoryInfo subdir in rootDir.GetDirectories())
		{
			if(subdir.Name.ToLower() == "data")
				continue;
			sb.AppendFormat(@"   <tr> 
");
			sb.AppendFormat(@"       <td> 
");
			sb.AppendFormat(@"           <a href='?{1}={0}'><img alt='{2}' border=0 src='images/D_directory_ne.ico'></a> 
", 
				HttpUtility.HtmlEncode(HttpUtility.UrlEncode(strSubfolder + "/" + subdir.Name)), 
				keyindex,
				HttpUtility.HtmlEncode(strSubfolder + "/" + subdir.Name));
			sb.AppendFormat(@"       </td> 
");
			sb.AppendFormat(@"       <td> 
");
			sb.AppendFormat(@"           <a href='?{2}={0}'>{1}</a> 
", 
				HttpUtility.HtmlEncode(HttpUtility.UrlEncode(strSubfolder + "/" + subdir.Name)), 
				HttpUtility.HtmlEncode(subdir.Name),
				keyindex);
			sb.AppendFormat(@"       </td> 
");
			sb.AppendFormat(@"       <td>&nbsp;</td> 
");
			sb.AppendFormat(@"       <td align='center'>{0}</td> 
", 
				subdir.LastWriteTime.ToShortDateString() + " " + subdir.LastWriteTime.ToLongTimeString());
			sb.AppendFormat(@"   </tr>
");
		}

		// was there a file path specified?
		if(strSubfolder.IndexOf("/") > 1)
		{
			// Files are listed only when the path has a slash past index 1. A top-level path such
			// as Reports shows subfolders alone, with no count row.
			if(rootDir.Exists )
			{
				// Only .txt, .rtf, .asp, .mht, .htm and .html files are listed, compared
				// case-insensitively; other files are skipped and not counted.
				foreach(FileInfo rfile in rootDir.GetFiles())
				{
					// add files that have certain extensions
					if( rfile.Extension.ToLower() != ".txt" &&
						rfile.Extension.ToLower() != ".rtf" &&
						rfile.Extension.ToLower() != ".asp" &&
						rfile.Extension.ToLower() != ".mht" &&
						rfile.Extension.ToLower() != ".htm" &&
						rfile.Extension.ToLower() != ".html" )
							continue;

						string sLength;
						// Sizes use whole-unit integer division: 800 bytes gives 800B, 1500 gives
						// 1KB, and 3000000 gives 2MB.
						if(rfile.Length < 1024)
						{
							sLength = rfile.Length.ToString("D") + "B";
						}
						else  if(rfile.Length < 1024 * 1024)
						{
							sLength = (rfile.Length/1024).ToString("D") + "KB";
						}
						else
						{
							sLength = (rfile.Length/1024/1024).ToString("D") + "MB";

						}
	                    // The file link is the relative request path, opened in a new window, so
	                    // the web server serves the file directly.
	                    string sReportPath = strSubfolder + "/" + rfile.Name;

						sb.AppendFormat(@"<tr> 
");
						sb.AppendFormat(@"   <td> 
");
						sb.AppendFormat(@"       <a href='{0}' target=_blank><img border=0 src='images/file.jpg'></a>", 
							HttpUtility.HtmlEncode(sReportPath));
						sb.AppendFormat(@"   </td> 
");
						sb.AppendFormat(@"   <td> 
");
						sb.AppendFormat(@"       <a href='{0}' target=_blank>{1}</a>", 
							HttpUtility.HtmlEncode(sReportPath), 
							HttpUtility.HtmlEncode(rfile.Name));
						sb.AppendFormat(@"   </td> 
");
						sb.AppendFormat(@"   <td align='center'>{0}</td> 
",
							sLength );
						sb.AppendFormat(@"   <td align='center'>{0}</td> 
",
							rfile.LastWriteTime.ToShortDateString() + " " + rfile.LastWriteTime.ToLongTimeString());
						sb.AppendFormat(@"</tr> 
");
						iFileCount++; //only count the files we display
				}
			}
				
			sb.AppendFormat(@"   </tbody> 
");
			
			// With no listed files, a single message row spans all four columns, even when
			// subfolders were listed above. Otherwise a footer shows the count.
			if(iFileCount < 1)
			{
				sb.AppendFormat(@"<tr> 
");
				sb.AppendFormat(@"   <td align='center' colspan='4'> 
");
				sb.AppendFormat(@"       This folder contains no reports.");
				sb.AppendFormat(@"   </td> 
");
				sb.AppendFormat(@"</tr> 
");
			}
			else
			{
				sb.AppendFormat(@"   <tfoot> 
");
				sb.AppendFormat(@"<tr> 
");
				sb.AppendFormat(@"   <th align='right' colspan='4' style='font-size:smaller'> 
");
				sb.AppendFormat(@"       Report Count: <B> {0} </B>", 
					iFileCount.ToString());
				sb.AppendFormat(@"   </th> 
");
				sb.AppendFormat(@"</tr> 
");
				sb.AppendFormat(@"   </tfoot> 
");
			}
		}

			sb.AppendFormat(@"</table>");

		Controls.Add(new System.Web.UI.LiteralControl(sb.ToString()));
	}

	AddLiteral(@"</td> 
");
	AddLiteral(@"<td  valign=top> 
");
	// Only publisher report views show the mini navigator from the Reports page class.
	if(bPublisherReports)
	   ELM.WebViewer.Reports._default.ShowMiniNavigator(this, Request);
	AddLiteral(@"</td> 
");
	AddLiteral(@"</tr> 
");
	AddLiteral(@"</table> 
");
	AddLiteral("</div> \n");
}

/// <summary>
/// Resolves both paths to absolute form and drops trailing separators, then accepts the Reports
/// folder itself or anything below it, ignoring case. The separator appended to the base makes
/// ...\ReportsOld fail while ...\Reports\Daily passes.
/// </summary>
private bool IsInReportsFolder(string sPath)
{
	string sBase = Path.GetFullPath(Server.MapPath("./Reports")).TrimEnd(Path.DirectorySeparatorChar);
	string sFull = Path.GetFullPath(sPath).TrimEnd(Path.DirectorySeparatorChar);
	return sFull.Equals(sBase, StringComparison.OrdinalIgnoreCase)
		|| sFull.StartsWith(sBase + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
}
}
}
