/*
 * Reports home page that builds its HTML as a sequence of AddLiteral calls plus a popup menu
 * control. CreateChildControls reads the category, Image and ServerAndDatabase query-string
 * values. With no category it lists the scheduler, the directory and every report category;
 * otherwise it lists that category's reports with sortable columns, per-report menu actions and a
 * side navigator from ShowMiniNavigator. Tables are opened in one method and closed in another, so
 * the order of calls forms the markup, and the chosen sort column and direction persist in session
 * state between requests.
 */
using System;
using System.Collections;
using System.IO;
using System.Web;
using System.Xml;

using ELM.WebViewer.Data;
using ELM.WebViewer.WebControls;
using ELM.Resources;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer.Reports
{
	public class _default : ELM.WebViewer.WebControls.PELVAVIODialog
    {
        private void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// InitializeComponent wires Page_Load to the Load event before base.OnInit runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new EventHandler(this.Page_Load);
        }

        #region Private Methods

        /// <summary>
        /// Encodes a value for a query string that sits inside an HTML attribute, applying URL
        /// encoding first and attribute encoding second; for example, "a b&amp;c" becomes
        /// "a+b%26c".
        /// </summary>
        private static string UrlParameter(string sValue)
        {
            return HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(sValue));
        }

        /// <summary>
        /// Writes the landing view: nested layout tables, fixed scheduler and directory rows, a
        /// separator, then one row per category linking back to this page with Category and Image
        /// set. Part of the outer layout is closed later by the markup CreateChildControls appends.
        /// </summary>
        protected void ShowReportCategoriesAndOptions(string sServerAndDatabaseName)
        {
            AddLiteral("<table border=0 width='100%'style='border: solid 0 transparent' ><tr>\n" +
                        "<td valign=top width='100%' colspan=2>");
            AddLiteral("<table cellpadding=5 cellspacing=0 width='100%'" +
                "style='border: solid 0 transparent'> \n" +
                "    <tr> \n" +
                "        <td></td> \n" +
                "    </tr> \n" +
                "    <tr> \n" +
                "        <td valign='bottom'> \n" +
                "            <table cellpadding=5 cellspacing=0 width='100%'" +
                "style='border: solid 0 transparent'> \n" +
                "                <tr> \n" +
                "                    <td></td> \n" +
                "                </tr> \n" +
                "                <tr> \n" +
                "                    <td valign='bottom'>" +
                "                        <table border=0 cellpadding=5 cellspacing=0 width='72%' " +
                "style='border: solid 0 transparent' id='AutoNumber2'> \n");


            //Scheduler
            string sHTMReportSchedule = @"<tr> 
    <td valign=top> 
        <a href='SchedulerPage.aspx'> 
            <img border=0 src='../images/D_reportschedule_ne.ico' width='20' height='20'> 
        </a> 
    </td> 
    <td valign=top> 
        <a href='SchedulerPage.aspx'> 
            <h2>{0}</h2> 
        </a> 
        <p>{1}</p> 
     </td> 
</tr> 
";
            // The scheduler texts are localized, while the directory row below uses fixed English
            // text.
            sHTMReportSchedule = string.Format(sHTMReportSchedule, LocalizedString.GetLocalizedStringByID("IDS_SCHEDULER"), LocalizedString.GetLocalizedStringByID("IDS_SCHEDULER_TOOLTIP"));
            AddLiteral(sHTMReportSchedule);

            //Report Directory
            string sHTMReportDirectory = @"<tr> 
    <td valign=top> 
        <a href='../Default.aspx?reportsfolder=Reports'> 
            <img border=0 src='../images/D_directory_ne.ico' width='20' height='20'> 
        </a> 
    </td> 
    <td valign=top> 
        <a href='../Default.aspx?reportsfolder=Reports'> 
            <h2>{0}</h2> 
        </a> 
        <p>{1}</p> 
    </td> 
</tr> 
";
            sHTMReportDirectory = string.Format(sHTMReportDirectory, "Directory", "View scheduled report results saved to disk.");
            AddLiteral(sHTMReportDirectory);

            string sHTMSeparator = @"<br/> 
<tr> 
    <td colspan=2> 
        <hr/> 
    </td> 
</tr> 
";
            AddLiteral(sHTMSeparator);

            XmlNodeList xmlnodelistCategories = ReportDefinitionManager.Categories;
            foreach (XmlNode xmlnode in xmlnodelistCategories)
            {
                string sCatgoryName = XmlHelper.AttributeValue(xmlnode, "name");
                string sImageFileName = XmlHelper.AttributeValue(xmlnode, "image");
                string sHTMFirst = string.Empty;
                // When a server and database are chosen, the category links also carry
                // ServerAndDatabase so the choice survives navigation.
                if (sServerAndDatabaseName != null && sServerAndDatabaseName.Length > 0)
                {
                    sHTMFirst = @"<tr> 
    <td valign=top> 
        <a href='?Category={0}&Image={1}&{2}={3}'> 
            <img border=0 src='../{1}' width='20' height='20'> 
        </a> 
    </td> 
    <td valign=top> 
        <a href='?Category={0}&Image={1}&{2}={3}'> 
            <h2>{0}</h2> 
        </a>";
                    sHTMFirst = string.Format(sHTMFirst, sCatgoryName, sImageFileName, "ServerAndDatabase", UrlParameter(sServerAndDatabaseName));
                    AddLiteral(sHTMFirst);
                }
                else
                {
                    sHTMFirst = @"<tr> 
    <td valign=top> 
        <a href='?Category={0}&Image={1}'> 
            <img border=0 src='../{1}' width='20' height='20'> 
        </a> 
    </td> 
    <td valign=top> 
        <a href='?Category={0}&Image={1}'> 
            <h2>{0}</h2> 
        </a> 
";
                    sHTMFirst = string.Format(sHTMFirst, sCatgoryName, sImageFileName);
                    AddLiteral(sHTMFirst);
                }


                string sHTMSecond = @"<p>{0}</p> 
    </td> 
 </tr>";
                // Each category row is closed by its description paragraph, which is written the
                // same way in both branches.
                sHTMSecond = string.Format(sHTMSecond, XmlHelper.AttributeValue(xmlnode, "description"));
                AddLiteral(sHTMSecond);
            }
            AddLiteral("<br>");


            // The script block holding fnDialog is registered once per page type, keyed by the
            // type name, so repeated calls do not add it twice.
            string key = this.GetType().ToString();
            if (!ClientScript.IsClientScriptBlockRegistered(key))
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), key, fnDialog_ScriptBlock);
            }

            string sHTMTableEnd = @"</table> 
        </td> 
    </tr> 
</table> 
";
            AddLiteral(sHTMTableEnd);

        }//ShowReportCategories

        /// <summary>
        /// Lists one category's reports as a table with sortable Report Name and Description
        /// headers. It writes a row per report, an optional link to the report's latest scheduled
        /// result, a count footer, and the Menu1 popup that every row opens with its file name. It
        /// ends by opening a side cell and filling it with ShowMiniNavigator.
        /// </summary>
        protected void ShowReports(string sServerAndDatabaseName, string sCategory, string sImageFile)
        {
            string sortOrder = "ascending"; //The default sort order
            // A sort parameter toggles the stored direction when it names the stored column and
            // otherwise keeps it. Starting from an empty session, sort=1 stores column "1" and
            // then matches it, so the first click gives descending and a second sort=1 gives
            // ascending. A following sort=2 keeps the current direction and stores column "2".
            if (Request.QueryString["sort"] != null)
            {
                if (Session["SortOrder"] != null)
                {
                    sortOrder = (string)Session["SortOrder"];
                }
                if (Session["SortColumn"] == null)
                {
                    Session["SortColumn"] = Request.QueryString["sort"];
                }

                //If they're clicking the same column again
                if (Request.QueryString["sort"] == (string)Session["SortColumn"])
                {
                    //Toggle the value of sortOrder
                    if (sortOrder == "ascending")
                    {
                        sortOrder = "descending";
                    }
                    else
                    {
                        sortOrder = "ascending";
                    }
                }
                Session["SortOrder"] = sortOrder;
                Session["SortColumn"] = Request.QueryString["sort"];
            }
            // Only a stored column "2" sorts by description; anything else, including no stored
            // column, sorts by title. The direction is descending only when "descending" is
            // stored.
            ReportDefinitionManager.Sort sortBy = ReportDefinitionManager.Sort.Title;
            if (Session["SortColumn"] != null && ((string)Session["SortColumn"] == "2"))
            {
                sortBy = ReportDefinitionManager.Sort.Description;
            }

            ReportDefinitionManager.Direction sortIn = ReportDefinitionManager.Direction.Ascending;
            if (Session["SortOrder"] != null && ((string)Session["SortOrder"] == "descending"))
            {
                sortIn = ReportDefinitionManager.Direction.Descending;
            }

            // The list is enumerated as ReportDefinitionXml entries, and its count also drives the
            // empty-category row and the footer.
            ArrayList alist = ReportDefinitionManager.GetReportsInCategory(sCategory, sortBy, sortIn, this.Context);


            AddLiteral("<table border=0 width='100%'style='border: solid 0 transparent' ><tr>\n" +
                "<td valign=top width='100%' colspan=2>");
            string sHTM = @"<table border=0 width='100%' style='border: solid 0 transparent' > 
   <tr> 
       <td valign='top'> 
           <table width='100%' border=1 cellpadding=0 cellspacing=0 class='PELVAVIORowset'> 
               <thead> 
               <tr> 
                   <th> 
                       <a class='navigate' href='?Category={0}&Image={1}&sort=1'>Report Name</a> 
                   </th> 
                   <th> 
";



            // Category and image are URL- and attribute-encoded before going into the header sort
            // links.
            sHTM = string.Format(sHTM, UrlParameter(sCategory), UrlParameter(sImageFile));
            AddLiteral(sHTM);
            string sViewDescription = string.Format("<a href='?Category={0}&Image={1}&sort=2' class='navigate'>Description</a>",
                                                                UrlParameter(sCategory), UrlParameter(sImageFile));

            AddLiteral(sViewDescription);

            AddLiteral("</th> \n");
            AddLiteral("</tr>");
            AddLiteral("</thead> \n");
            // An empty category still gets the header, plus a single message row.
            if (alist.Count == 0)
            {
                string sMessage = @"<tr> 
   <td> 
       <center>This Report Category is empty for this product.</center> 
   </td> 
</tr> 
 ";
                AddLiteral(sMessage);
            }

            foreach (ReportDefinitionXml rd in alist)
            {
                string sLink;
                string sScheduleLink;

                // Configured reports show a bold title. Both branches open Menu1 through fnShow
                // with the report's file name on left or right click, and differ only in weight
                // and status-bar text.
                if (rd.Configured)
                {
                    sLink = "<tr>" + 
                            "<td width='33%' valign=top><p><a onclick=\"javascript:fnShow('Menu1','{0}');\" oncontextmenu=\"javascript:fnShow('Menu1','{0}');\"" +
                            " onmouseover=\"status='Report is configured to View';return true;\" href='javascript:void(0)'><b>{1}</b></a></p></td>\n";
                    AddLiteral(sLink, rd.FileName, rd.Title);

                    string sDescriptionLink = "<td width='66%' valign=top><p><a onclick=\"javascript:fnShow('Menu1','{0}');\" oncontextmenu=\"javascript:fnShow('Menu1','{0}');\"" +
                            " onmouseover=\"status='Report is configured to View';return true;\" href='javascript:void(0)'>{1}</a>";
                    AddLiteral(sDescriptionLink, rd.FileName, rd.Description);
                }
                else
                {
                    sLink = "<tr>" +
                            "<td width='33%' valign=top><p><a onclick=\"javascript:fnShow('Menu1','{0}');\" oncontextmenu=\"javascript:fnShow('Menu1','{0}');\"" +
                            " onmouseover=\"status='Report Settings are not configured to View';return true;\" href='javascript:void(0)'>{1}</a></p></td>\n";
                    AddLiteral(sLink, rd.FileName, rd.Title);

                    string sDescriptionLink = "<td width='66%' valign=top><p><a onclick=\"javascript:fnShow('Menu1','{0}');\" oncontextmenu=\"javascript:fnShow('Menu1','{0}');\"" +
                            " onmouseover=\"status='Report Settings are not configured to View';return true;\" href='javascript:void(0)'>{1}</a>";
                    AddLiteral(sDescriptionLink, rd.FileName, rd.Description);
                }


                ScheduleJobResultXml sjrx = rd.ScheduleJobResult;
                // A result is linked only when its file exists on disk and it has a job
                // description. The link opens the .mht result through SchedulerPage in a new
                // window, labelled with the job name and completion time.
                if (sjrx != null)
                {
                    if (File.Exists(sjrx.FullPath))  //skip reports that aren't completed
                    {
                        ScheduleJobDescriptionXml sjdx = sjrx.ScheduleJobDescriptionXml;
                        string sLast = "&nbsp;";
                        if (sjdx != null)
                        {
                            sLast = string.Format("{0} created {1}", sjdx.Name, sjrx.Completed.ToString());

                        string sLastResultLink = "</p><p style='margin-left:10;'><img src='../Images/OnlineReport.gif' border=0 width=8 height=8><a {0}>{1}</a>";
                        AddLiteral(sLastResultLink, "href='SchedulerPage.aspx?" + PELVAVIOReport.IDS_REPORTFILE + "=" +
                            sjdx.Report + "&" + PELVAVIOReport.IDS_SCHEDULEDJOB + "=" + sjrx.ID + 
                            "&viewschedulejobresults=.mht' target=_blank", sLast);
                        }
                    }
                }
                // Closes the paragraph, cell and row opened above, whether or not a result link
                // was added.
                AddLiteral("</p></td></tr>");

            }//alist

            // The footer with the report count appears only for non-empty lists.
            if (alist.Count > 0)
            {
                AddLiteral("<tfoot> \n");
                AddLiteral("   <tr> \n");
                AddLiteral("       <th colspan=2 align=right> \n");
                AddLiteral("           Report Count: <B>{0}</B> \n", alist.Count);
                AddLiteral("       </th> \n");
                AddLiteral("   </tr> \n");
                AddLiteral("</tfoot> \n");
            }

            AddLiteral("</table>");

            // One popup menu serves every row. Its item URLs hold the token mnuKEY in the
            // report-file parameter, and each row passes its file name to fnShow together with
            // this menu's name.
            PopupMenu pm = new PopupMenu("Menu1");
            pm.AddItem("../Images/Scheduler.gif", LocalizedString.GetLocalizedStringByID("IDS_SCHEDULER"),
                string.Format("href='SchedulerPage.aspx?{0}=mnuKEY'", PELVAVIOReport.IDS_REPORTFILE));
            if (sServerAndDatabaseName != null && sServerAndDatabaseName.Length > 0)
            {
                pm.AddItem("../Images/OnlineReport.gif", LocalizedString.GetLocalizedStringByID("IDS_VIEWONLINEREPORT"),
                    string.Format("href='ReportPage.aspx?{0}={1}&{2}=mnuKEY' target=_blank", "ServerAndDatabase",
                        UrlParameter(sServerAndDatabaseName), PELVAVIOReport.IDS_REPORTFILE));
                // Print preview adds the printable parameter set to true, which IsPrintView on the
                // report sections detects.
                pm.AddItem("../Images/PrintPreview.gif", LocalizedString.GetLocalizedStringByID("IDS_VIEWPRINTPREVIEW"),
                    string.Format("href='ReportPage.aspx?{0}={1}&{2}=mnuKEY&{3}=true' target=_blank", "ServerAndDatabase",
                        UrlParameter(sServerAndDatabaseName), PELVAVIOReport.IDS_REPORTFILE, PELVAVIOReport.IDS_PRINTABLE));
            }
            else
            {
                pm.AddItem("../Images/OnlineReport.gif", LocalizedString.GetLocalizedStringByID("IDS_VIEWONLINEREPORT"),
                    string.Format("href='ReportPage.aspx?{0}=mnuKEY' target=_blank", PELVAVIOReport.IDS_REPORTFILE));
                pm.AddItem("../Images/PrintPreview.gif", LocalizedString.GetLocalizedStringByID("IDS_VIEWPRINTPREVIEW"),
                    string.Format("href='ReportPage.aspx?{0}=mnuKEY&{1}=true' target=_blank", PELVAVIOReport.IDS_REPORTFILE, PELVAVIOReport.IDS_PRINTABLE));
            }
            pm.AddSeparator();
            string strSettings  = null;
            // The settings link sits inside a JavaScript string inside an onclick attribute. The
            // server name is therefore URL-encoded, then JavaScript-string-encoded, then
            // attribute-encoded, innermost context first.
            if (sServerAndDatabaseName != null && sServerAndDatabaseName.Length > 0)
            {
                strSettings = string.Format("onclick=\"fnDialog('ReportSettings.aspx?{0}=mnuKEY&{1}={2}','500px','700px')\" href='javascript:void(0)'",
                    PELVAVIOReport.IDS_REPORTFILE, "ServerAndDatabase",
                    HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(sServerAndDatabaseName))));
            }
            else
            {
                strSettings = string.Format("onclick=\"fnDialog('ReportSettings.aspx?{0}=mnuKEY','500px','700px')\" href='javascript:void(0)'",
                    PELVAVIOReport.IDS_REPORTFILE);
            }
            
            pm.AddItem("../Images/Properties.gif", LocalizedString.GetLocalizedStringByID("IDS_SETTINGS"), strSettings,
                LocalizedString.GetLocalizedStringByID("IDS_SETTINGSTOOLTIP"));
            

            Controls.Add(pm);

            // Closes the reports table's layout cell and opens a side cell for the navigator;
            // CreateChildControls writes the closing tags after this returns.
            AddLiteral("</table></td><td valign=top>");
          
            ShowMiniNavigator(this, Request);

        }//ShowReports


        #endregion Private Methods
        
        #region Protected Members

		/// <summary>
		/// Chooses the view from the query string after the base class builds its controls, then
		/// appends the closing cell, table, body and html tags shared by both views.
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls();

            // ASP.NET query-string lookups ignore case, so this finds the Category parameter that
            // the generated links use.
            string category = Request.QueryString["category"];
            string image = Request.QueryString["Image"];

            string sBanner  = AppSettings.Value["ApplicationTitle"];
            string sSubHeading = string.Empty;

            string sServerAndDatabaseName = Request.QueryString["ServerAndDatabase"];  
		    // Only a missing category shows the landing view; an empty category value takes the
		    // reports branch and keeps the application title as the banner.
		    if (category == null)
            {
                sSubHeading ="View and configure report settings.";
				ShowPageHeading(sBanner, sSubHeading);
				ShowReportCategoriesAndOptions(sServerAndDatabaseName);
            }
            else
            {
                if (category != null && category.Trim() != "")
            	{
            	    // For a non-blank category the banner becomes the HTML-encoded name plus "
            	    // Reports", e.g. "Security Reports".
            	    sBanner = HttpUtility.HtmlEncode(category) + " Reports";
            	} 		        
                // The subheading comes from the category node's description attribute and stays
                // empty if the node or the attribute is missing.
                XmlNode xmlnodeCategory = ReportDefinitionManager.GetCategoryNode(category);
                if (xmlnodeCategory != null && xmlnodeCategory.Attributes["description"] != null)
                { 
                    sSubHeading  = xmlnodeCategory.Attributes["description"].Value.ToString();
                }	

				ShowPageHeading(sBanner, sSubHeading);
				ShowReports(sServerAndDatabaseName, category, image);
            }

            AddLiteral("&nbsp;</td></tr></table>");
            AddLiteral("</body>");
            AddLiteral("</html>");
        }

        /// <summary>
        /// Writes a small right-floated navigation table into the given page: Home, scheduler and
        /// directory links, then one short link per category. It is static so any PELVAVIOWebPage
        /// can call it, and link prefixes depend on whether the requested file sits under a reports
        /// path.
        /// </summary>
        public static void ShowMiniNavigator(PELVAVIOWebPage page, HttpRequest httpRequest)
        {
            bool bInMain = false; // false: files in Reports folder, true: main directory.
            string sRequestedPath = page.Request.FilePath.ToLower();

            // Any requested path without "reports" (compared in lower case) counts as the main
            // directory; for example, "/elm/default.aspx" is main and "/elm/reports/default.aspx"
            // is not.
            if (sRequestedPath.IndexOf("reports") == -1)
            {
                bInMain = true;
            }

            XmlNodeList xmlnodelistCategories = ReportDefinitionManager.Categories;

            string sHTMFirst = @"<table ID='ReportsNavTable' border=1 class='listview' cellpadding=0 cellspacing=0 style='float:right; width:100;'> 
<tr> 
       <th style='font-size:7pt;'>&nbsp;ELM Publisher</th> 
</tr>";
            page.AddLiteral(sHTMFirst);

            string sHTMOptionsHeading = @"
<tr> 
       <th style='font-size:7pt;'>&nbsp;Options</th> 
</tr>
";
            string sServerAndDatabase = httpRequest.QueryString["ServerAndDatabase"];
            // This defaults to a single space; when a server and database are given, it becomes
            // "&ServerAndDatabase=" plus the encoded value and is appended to the scheduler,
            // directory and category links.
            string sServerAndDatabaseQueryString = " ";
            if (sServerAndDatabase != null && sServerAndDatabase.Length > 0)
            {
                sServerAndDatabaseQueryString = string.Format("&{0}={1}", "ServerAndDatabase", UrlParameter(sServerAndDatabase));
            }


            string sHTMFirst3 = string.Empty;
            string sHTMScheduler = string.Empty;
            string sHTMDirectory = string.Empty;
            // Main-directory pages reach the report pages through ./Reports/, while pages in the
            // reports folder link up to ../Default.aspx for the directory.
            if (bInMain)
            {
                sHTMFirst3 = @"
<tr> 
   <td nowrap style='font-size:8pt;'> 
       <span class='arrow'>4</span> 
           <a href='./Reports/Default.aspx'>Home</a> 
   </td> 
</tr> 
";
                page.AddLiteral(sHTMFirst3);
                page.AddLiteral(sHTMOptionsHeading);

                sHTMScheduler = @"<tr>
<td nowrap style='font-size:8pt;'>
	       <span class='arrow'>4</span> 
       <a href='Reports/SchedulerPage.aspx?{0}'>{1}</a>&nbsp;<br>";
                sHTMScheduler = string.Format(sHTMScheduler, sServerAndDatabaseQueryString, LocalizedString.GetLocalizedStringByID("IDS_SCHEDULER"));
                page.AddLiteral(sHTMScheduler);
                sHTMDirectory = @"
       <span class='arrow'>4</span> 
           <a href='./Default.aspx?reportsfolder=Reports{0}'>{1}</a>&nbsp;<br>";
                sHTMDirectory = string.Format(sHTMDirectory , sServerAndDatabaseQueryString, "Directory");
                page.AddLiteral(sHTMDirectory);
            }
            else
            {
                sHTMFirst3 = @"
<tr> 
       <td nowrap style='font-size:8pt;'> 
           <span class='arrow'>4</span> 
   		<a href='./Default.aspx'>Home</a> 
       </td> 
</tr> 
";
                page.AddLiteral(sHTMFirst3);
                page.AddLiteral(sHTMOptionsHeading);


                sHTMScheduler = @"<tr>
<td nowrap style='font-size:8pt;'>
	<span class='arrow'>4</span> 
   <a href='SchedulerPage.aspx?{0}'>{1}</a>&nbsp;<br/> 
";
                sHTMScheduler = string.Format(sHTMScheduler, sServerAndDatabaseQueryString, LocalizedString.GetLocalizedStringByID("IDS_SCHEDULER"));
                page.AddLiteral(sHTMScheduler);
                sHTMDirectory = @"
<span class='arrow'>4</span> 
   <a href='../Default.aspx?reportsfolder=Reports{0}'>{1}</a>&nbsp;<br>";
                sHTMDirectory = string.Format(sHTMDirectory, sServerAndDatabaseQueryString, "Directory");
                page.AddLiteral(sHTMDirectory);
            }


            // Closes the Options cell and row opened in whichever branch ran.
            page.AddLiteral("   </td> \n");
            page.AddLiteral("</tr> \n");


            sHTMFirst3 = @"
<tr> 
       <th style='font-size:7pt;'>&nbsp;Reports</th> 
</tr>";
            page.AddLiteral(sHTMFirst3);


            string sHTMCellStart = @"
<tr> 
   <td nowrap style='font-size:8pt;'> 
";
            page.AddLiteral(sHTMCellStart);

            for (int index = 0; index < xmlnodelistCategories.Count; index++)
            {
                string sImageFile = XmlHelper.AttributeValue(xmlnodelistCategories[index], "image");
                string sCatgoryName = XmlHelper.AttributeValue(xmlnodelistCategories[index], "name");

                // Truncate after the first word.  For now, one word only.
                string sCatgoryNameTruncated = sCatgoryName;
                // Names with a space after the first character are cut to the first word plus
                // "...", so "Event Logs" shows as "Event..."; the link itself still uses the full
                // name.
                if (sCatgoryNameTruncated.IndexOf(" ") > 0)
                {
                    sCatgoryNameTruncated = sCatgoryNameTruncated.Substring(0, sCatgoryNameTruncated.IndexOf(" ")) + "...";
                }

                if (bInMain)
                {
                    page.AddLiteral("<span class='arrow'>4</span><a href='./Reports/default.aspx?Category={0}&Image={1}{3}'>{2}</a>&nbsp;",
                       sCatgoryName, sImageFile, sCatgoryNameTruncated, sServerAndDatabaseQueryString);
                }
                else
                {
                    page.AddLiteral("<span class='arrow'>4</span><a href='./default.aspx?Category={0}&Image={1}{3}'>{2}</a>&nbsp;",
                       sCatgoryName, sImageFile, sCatgoryNameTruncated, sServerAndDatabaseQueryString);
                }
                // Line breaks go between entries only, not after the last one.
                if (index < xmlnodelistCategories.Count - 1)
                {
                    page.AddLiteral("<br>");
                }
            }

            page.AddLiteral("</td></tr>");
            page.AddLiteral("</table></td><tr></table>");
        }
		#endregion
    }
}
