/*
 * Renders an ASP.NET test page that checks report definition queries against a SQL Server database
 * whose connection string comes from the unit test settings. CreateChildControls picks a mode from
 * the query string: a list of reports (optionally running every query of every report), a chapter
 * and section grid for one report, or a single query. The grid path goes through
 * TestAllQueriesInReport, TestAllQueriesInChapter, TestAllQueriesInSection and TestQueryInSection.
 * Each query then runs through ExecuteQuery, OutputQuery, QueryString and ConnectionString. The
 * counter fields are shared across that whole walk and read only once rendering is done, so the
 * summary is written last into a div placed near the top.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.XPath;
using ELM.Common;
using ELM.WebViewer;
using ELM.WebViewer.Data;
using ELM.WebViewer.Reports;

namespace ELM.WebViewer.UnitTests
{
	//***************************************************************************
	public class TestDatabaseQuery : TestIndexPage
		{
		#region DATABASE_TYPE ENUM
		/// <summary>
		/// Each member drives one pass of the per-database loop in TestAllQueriesInSection. Its
		/// ToString name is matched against a query's dbtype attribute and against the dbtype query
		/// string value.
		/// </summary>
		private enum DATABASE_TYPE
			{
			MSSQLServer,
			}
		#endregion
		#region Private Fields
		/// <summary>
		/// Set together with m_Query in TestQueryInSection, so the date chooser's event handler
		/// knows which query to run and against which database type.
		/// </summary>
		private string			m_sDbType;
		private DataGrid			m_DataGrid;
		private LiteralControl	m_QueryDisplay;
		private QueryXml			m_Query;
		/// <summary>
		/// Raised when a query runs without error, by ConnectionString for a query it cannot test,
		/// and for a section with no matching query; exceptions caught in ExecuteQuery raise only
		/// m_nQuerysFailed.
		/// </summary>
		private int m_nQuerysTested;
		private int m_nQuerysFailed;
		/// <summary>
		/// Counts queries skipped because no SQL Server connection string is configured; each of
		/// these is also counted in m_nQuerysTested.
		/// </summary>
		private int m_nQuerysNotTested;
		/// <summary>
		/// Raised by TestAllQueriesInChapter for each chapter whose enabled attribute is not
		/// "true"; that chapter's queries are still tested.
		/// </summary>
		private int m_nChaptersDisabled;
		#endregion
		#region User Interface Controls


		/// <summary>
		/// QueryString reads StartDate and EndDate from this control on every call, including paths
		/// where it is never added to the page.
		/// </summary>
		private ELM.WebViewer.WebControls.DateChooser DateChooser =	new ELM.WebViewer.WebControls.DateChooser();
		/// <summary>
		/// Every control this class adds through Controls ends up inside this form, which the date
		/// chooser's automatic postback needs.
		/// </summary>
		private HtmlForm				m_Form =	new HtmlForm();
		#endregion
		//---------------------------------------------------------------------------
		#region Page_Load & InitializeComponent
		private void Page_Load(object sender, System.EventArgs e)
			{
			}
		//---------------------------------------------------------------------------
		override public ControlCollection Controls
			{
			get
				{
				// Redirects Controls to the form's collection, so every Controls.Add in this class
				// nests content inside m_Form; only base.Controls reaches the page itself.
				return m_Form.Controls;
				}
			}
		//---------------------------------------------------------------------------
		protected override void CreateChildControls() 
			{
			base.CreateChildControls();
			// The form has to go through base.Controls, because the overridden Controls would add
			// the form to its own collection.
			base.Controls.Add(m_Form);
			Controls.Add(new LiteralControl("<center><font size=3><b><a href='testdatabasequery.aspx'>Reports Database Query Test Page</a></b></font></center><br><hr><br>"));
			HtmlGenericControl div = new HtmlGenericControl("div");
			// The summary div sits before the results but is filled only at the end of this
			// method, once every test has updated the counters.
			Controls.Add(div);
			// Any of these three parameters selects the chapter and section grid for the report
			// file named in the query string. Query string lookup ignores case, so Chapter here is
			// the same value TestAllQueriesInChapter filters on.
			if (Request.QueryString["displayreportqueries"]!=null ||
												Request.QueryString["testallqueriesinreport"]!=null ||
												Request.QueryString["Chapter"]!=null)
				{
				this.TestAllQueriesInReport(this.Request.QueryString[PELVAVIOReport.IDS_REPORTFILE]);
				}
			else if (this.Request.QueryString["query"]!=null)
				{
				ReportDefinitionXml rdXml;
				rdXml = ReportDefinitionManager.GetReport(this.Request.QueryString[PELVAVIOReport.IDS_REPORTFILE], null);
				XmlNodeList xQuerys = rdXml.QueryNodes;
				// The Query value is a zero-based index into the report's QUERY nodes; a
				// non-numeric value makes Convert.ToInt32 throw.
				XmlNode xQueryNode = xQuerys[Convert.ToInt32(this.Request.QueryString["Query"])];
				QueryXml	xExecute = new QueryXml(xQueryNode);
				StringBuilder sb = new StringBuilder();
				sb.Append("<ul><li>To test a query, click on it below</li><li>To test all queries in this report click <a href='?testallqueriesinreport=1" +
							string.Format("&{0}={1}", PELVAVIOReport.IDS_REPORTFILE, rdXml.FileName) + "'>HERE</a></li></ul><br>");
				sb.Append("<table border=1 cellpadding=10 cellspacing=0>");
				sb.AppendFormat("<tr><th align=left colspan=2>Filename: <a href='file://{0}' target=_blank>{0}</a></th></tr>\n", rdXml.FileInfo.FullName);
				sb.AppendFormat("<tr><th align=left colspan=2>Title: {0}</th></tr>\n", rdXml.Title);
				// TestQuery adds its own table with the section title, the substituted SQL text
				// and the test result for this one query.
				TestQuery(xExecute, Convert.ToInt32(this.Request.QueryString["Query"]));
				}
			else
				{
				// The default mode lists every report sorted by title, ascending, one row per
				// report. Each row links to that report's grid in a new window.
				ReportDefinitionManager.Sort    sortby    = ReportDefinitionManager.Sort.Title;
				ReportDefinitionManager.Direction direction = ReportDefinitionManager.Direction.Ascending;
				ArrayList list = ReportDefinitionManager.GetReports(sortby, direction, Context);
				Controls.Add(new LiteralControl("<ul><li>To test all queries in a report, or an individual query in a report select the report name below<li>To test all queries in all the reports click <a href='?testallreportqueries=1'>HERE</a></ul><br>"));
				Controls.Add(new LiteralControl("<center><table border=1 cellpadding=0 cellspacing=0>"));
				Controls.Add(new LiteralControl("<tr><th align='center'>Modified</th><th align='center'>Name</th><th align='center'>Description</th></tr>" ));
				foreach (ReportDefinitionXml xReportList in list)
					{
					Controls.Add(new LiteralControl(String.Format("<tr><td>{0}</td><td nowrap>", xReportList.FileInfo.LastWriteTime.Date)));
					Controls.Add(new LiteralControl(
						String.Format("<a href='?displayreportqueries=1&{0}={1}' target=_blank>", PELVAVIOReport.IDS_REPORTFILE, xReportList.FileName) +
						xReportList.Title +
						"</a></td><td>" +
						xReportList.Description));

					if (xReportList.SQLDebug == true)
						{
						Controls.Add(new LiteralControl("<br><b><font color=#ff0033>SQL Debug is enabled!</font></b>"));
						}
					Controls.Add(new LiteralControl("</td>"));
					// The extra result column appears only when every query of every report is
					// being run.
					if (Request.QueryString["testallreportqueries"]!=null)
						{
						// Taking the shared counters before this report's queries and subtracting
						// afterwards gives per-report figures. For example, failed going from 2 to
						// 3 and tested from 5 to 9 shows "1 of 4 Failed".
						int nQuerysFailed = this.m_nQuerysFailed;
						int nQuerysTested = this.m_nQuerysTested;
						int nChaptersDisabled = this.m_nChaptersDisabled;
						XmlNodeList xQuerys = xReportList.QueryNodes;
						for (int nQuery=0; nQuery<xQuerys.Count; nQuery++)
							{
							XmlNode xQueryNode = xQuerys[nQuery];
							QueryXml	xQuery = new QueryXml(xQueryNode);
							// The returned text is not used; only the changes this run makes to
							// the counters matter here.
							this.ExecuteQuery(xQuery, DATABASE_TYPE.MSSQLServer);
							}
						nQuerysFailed = this.m_nQuerysFailed - nQuerysFailed;
						nQuerysTested = this.m_nQuerysTested - nQuerysTested;
						nChaptersDisabled = this.m_nChaptersDisabled - nChaptersDisabled;
						Controls.Add(new LiteralControl("<td>"));
						if (nQuerysFailed>0)
							Controls.Add(new LiteralControl(String.Format("<font color=#ff0033><a href='?displayreportqueries=1&{0}={1}' target=_blank>{2} of {3} Failed</a></font>", PELVAVIOReport.IDS_REPORTFILE, xReportList.FileName, nQuerysFailed, nQuerysTested)));
						else
							Controls.Add(new LiteralControl(String.Format("{0} Succeeded", nQuerysTested)));
						if (nChaptersDisabled>0)
							Controls.Add(new LiteralControl(String.Format("<font color=#ff0033><a href='?displayreportqueries=1&{0}={1}' target=_blank>{2} Chapters Disabled</a></font>", PELVAVIOReport.IDS_REPORTFILE, xReportList.FileName, nChaptersDisabled)));
						Controls.Add(new LiteralControl("</td>"));
						}
					Controls.Add(new LiteralControl("</tr>"));
					}
				Controls.Add(new LiteralControl("</table></center>"));
				}
			div.Controls.Add(new LiteralControl("<p>"));
			// Worked example: with 10 tested, 2 not tested and none failed, the line reads "8 of
			// 10 tests were successfull", because not-tested queries are included in the tested
			// count.
			if (this.m_nQuerysTested>0)
				{
				if (this.m_nQuerysFailed>0)
					{
					div.Controls.Add(new LiteralControl(String.Format("<b><font color=#ff0033>{0} of  {1} tests Failed</font></b><br>", this.m_nQuerysFailed, this.m_nQuerysTested)));
					}
				else
					{
					div.Controls.Add(new LiteralControl(String.Format("<b>{0} of {1} tests were successfull</b><br>", this.m_nQuerysTested - this.m_nQuerysNotTested, this.m_nQuerysTested)));
					}
				}
			if (this.m_nQuerysNotTested > 0)
				{
				div.Controls.Add(new LiteralControl(String.Format("<b><font color=#ff0033>{0} of {1} queries were not tested</font></b>", this.m_nQuerysNotTested, this.m_nQuerysTested)));
				}
			if (this.m_nChaptersDisabled > 0)
				{
				div.Controls.Add(new LiteralControl(String.Format("<b><font color=#ff0033>{0} report chapters are disabled</font></b>", this.m_nChaptersDisabled)));
				}
			div.Controls.Add(new LiteralControl("</p>"));
			}
		#endregion
		//---------------------------------------------------------------------------
		void DisplayQueriesForReport(string reportName)
			{
			// Lists every QUERY node of the named report in a two-column table, calling TestQuery
			// once per node with its position as the index.
			ReportDefinitionXml rdXml;
			rdXml = ReportDefinitionManager.GetReport(reportName, null);
			this.Controls.Add(new LiteralControl("<ul><li>To test a query, click on it below</li><li>To test all queries in this report click <a href='?testallqueriesinreport=1" +
							string.Format("&{0}={1}", PELVAVIOReport.IDS_REPORTFILE, rdXml.FileName) + "'>HERE</a></li></ul><br>"));
			
			this.Controls.Add(new LiteralControl("<table border=1 cellpadding=10 cellspacing=0>"));
			this.Controls.Add(new LiteralControl(string.Format("<tr><th align=left colspan=2>Title: {0}</th></tr>\n", rdXml.Title)));
			this.Controls.Add(new LiteralControl(string.Format("<tr><th align=left colspan=2>Filename: <a href='file://{0}' target=_blank>{0}</a></th></tr>\n", rdXml.FileInfo.FullName)));
			XmlNodeList xQuerys = rdXml.QueryNodes;
			for (int nQuery=0; nQuery<xQuerys.Count; nQuery++)
				{
				XmlNode xQueryNode = xQuerys[nQuery];
				QueryXml	xQuery = new QueryXml(xQueryNode);
				this.Controls.Add(new LiteralControl(string.Format("<tr><td colspan=2>") ));
				this.TestQuery(new QueryXml(xQueryNode), nQuery);
				this.Controls.Add(new LiteralControl(string.Format("</td></tr>") ));
				}
			this.Controls.Add(new LiteralControl("</table>"));
			}
		//---------------------------------------------------------------------------
		void TestAllQueriesInReport(string reportName)
			{
			// Renders one table for the report and passes each node of its Chapters list to
			// TestAllQueriesInChapter, which adds the chapter, section and query rows.
			ReportDefinitionXml rdXml;
			rdXml = ReportDefinitionManager.GetReport(reportName, null);
			
			this.Controls.Add(new LiteralControl("<table border=1 cellpadding=3 cellspacing=0>\n"));
			this.Controls.Add(new LiteralControl(string.Format("<tr><td>Title</td><th align=left colspan=3>{0}</th></tr>\n", rdXml.Title)));
			this.Controls.Add(new LiteralControl(string.Format("<tr><td>Filename</td><th align=left colspan=3><a href='file://{0}' target=_blank>{0}</a></th></tr>\n", rdXml.FileInfo.FullName)));
			XmlNodeList xChapters = rdXml.Chapters;
			foreach (XmlNode idxChapter in xChapters)
				{
				TestAllQueriesInChapter(idxChapter);
				}
			this.Controls.Add(new LiteralControl("</table>\n"));
			}
		//---------------------------------------------------------------------------
		void TestAllQueriesInChapter(XmlNode Chapter)
			{
			// Text and comment nodes among the chapters are ignored.
			if (Chapter.NodeType != XmlNodeType.Element)
				return;
			// With a chapter parameter, only the chapter whose title attribute equals it exactly
			// is shown; a chapter without a title is compared as "(empty)".
			if (	this.Request.QueryString["chapter"]!=null &&
					XmlHelper.AttributeValue(Chapter, "title", "(empty)") != this.Request.QueryString["chapter"] )
				{
				return;
				}
			// A chapter with no QUERY element anywhere beneath it produces no row at all.
			if (Chapter.SelectNodes(".//QUERY").Count==0)
				return;;
			StringBuilder sb = new StringBuilder();
			this.Controls.Add(new LiteralControl(String.Format("<tr><td>{1}</td><th align=left colspan=3>{0}",
					XmlHelper.AttributeValue(Chapter, "title", "(empty)"), Chapter.Name)));
			// Any enabled value other than "true", compared without case, marks the chapter
			// disabled; a missing attribute counts as enabled.
			if (XmlHelper.AttributeValue(Chapter, "enabled", "true").ToLower()!="true")
				{
				this.Controls.Add(new LiteralControl("&nbsp;&nbsp;<font color=#ff0033>Chapter is Disabled</font>"));
				this.m_nChaptersDisabled++;
				}
			this.Controls.Add(new LiteralControl("</th></tr>\n"));
			// Every element child is treated as a section; the filtering happens in
			// TestAllQueriesInSection.
			XmlNodeList xSections = Chapter.SelectNodes("*");
			foreach (XmlNode idxSections in xSections)
				{
				this.TestAllQueriesInSection(idxSections);
				}
			}
		//---------------------------------------------------------------------------
		void TestAllQueriesInSection(XmlNode Section)
			{
			// sectionName filters on the element name, while the section parameter below filters
			// on the title attribute; both are set by the links built in TestQueryInSection.
			if (	this.Request.QueryString["sectionName"]!=null &&
					this.Request.QueryString["sectionName"] != Section.Name)
				return;
			if (Section.NodeType != XmlNodeType.Element)
				return;
			// Sections without any QUERY descendant are skipped, so they add no empty row.
			if (Section.SelectNodes(".//QUERY").Count==0)
				return;
			if (	this.Request.QueryString["section"]!=null &&
					XmlHelper.AttributeValue(Section, "title", "(empty)") != this.Request.QueryString["section"] )
				{
				return;
				}
			XmlNode xParentNode = Section.ParentNode;
			this.Controls.Add(new LiteralControl(String.Format("<tr><td>{1}</td><th align=left colspan=3>{0}</th></tr>\n",
						XmlHelper.AttributeValue(Section, "title", "(empty)"), Section.Name)));
			this.Controls.Add(new LiteralControl("<tr><td>QUERY</td>\n"));
			// Adds one result cell per DATABASE_TYPE member; with the single member this gives one
			// SQL Server cell after the QUERY label.
			foreach (DATABASE_TYPE idxDatabaseType in Enum.GetValues(typeof (DATABASE_TYPE)))
				{
				this.TestQueryInSection(Section, idxDatabaseType.ToString());
				}
			this.Controls.Add(new LiteralControl("</tr>\n"));
			}
		//---------------------------------------------------------------------------
		void TestQueryInSection(XmlNode Section, string sDbType)
			{
			XmlNode xQueryNode = null;
			// The dbtype parameter limits output to one database type, compared without case.
			if (	Request.QueryString["dbtype"]!=null &&
					sDbType.ToLower() != Request.QueryString["dbtype"].ToLower())
				{
				return;
				}
			XmlNode xParentNode = Section.ParentNode;
			// Only direct QUERY children are searched here, unlike the descendant checks that
			// decide whether the section is shown at all.
			XmlNodeList xQuerys = Section.SelectNodes("QUERY");
			foreach (XmlNode idxQuery in xQuerys)
				{
				// The first QUERY whose dbtype attribute contains the type name, ignoring case, is
				// used. For example, dbtype="MSSQLServer" matches the MSSQLServer pass, and a
				// query without a dbtype attribute never matches.
				if (idxQuery.NodeType == XmlNodeType.Element)
					if (XmlHelper.AttributeValue(idxQuery, "dbtype", "").ToLower().IndexOf(sDbType.ToLower())>-1)
						{
						xQueryNode = idxQuery;
						break;
						}
				}
			this.Controls.Add(new LiteralControl(String.Format("<td>{0}<br>", sDbType)));
				// A section with no matching query counts as both tested and failed.
				if (xQueryNode==null)
					{
					this.Controls.Add(new LiteralControl(String.Format("<font color=#ff0033>No Query Defined</font>") ));
					this.m_nQuerysTested++;
					this.m_nQuerysFailed++;
					}
				else
					{
					// Works on a deep copy of the query node rather than on the node held by the
					// loaded report definition.
					QueryXml	xExecute = new QueryXml(xQueryNode.CloneNode(true));
					// With dbtype set, the page shows this one query interactively: a date range
					// chooser, a grid of returned rows and the SQL text.
					if (this.Request.QueryString["dbtype"]!=null)
						{
						this.Controls.Add(new LiteralControl(String.Format("</td></tr><tr><td colspan=2>") ));
						this.DateChooser.ID = "DateChooser";
						this.DateChooser.Value = Common.Database.PELVAVIODateRange.ThisWeek;
                        this.DateChooser.Attributes["style"] = "font-size:8pt;margin-left=3px;";
						// The handler is attached on every request, so the listbox's automatic
						// postback reaches it once the controls are rebuilt.
						this.DateChooser.ListboxControl.SelectedIndexChanged += new EventHandler(DateChooser_SelectedIndexChanged);
						this.DateChooser.ListboxControl.AutoPostBack = true;
						this.Controls.Add(new LiteralControl(String.Format("<b>{0}</b>&nbsp;", "Select Test Date Range")));
						this.Controls.Add(this.DateChooser);
						this.Controls.Add(new LiteralControl(String.Format("<br>")));
						
						this.m_DataGrid = new DataGrid();
						this.m_DataGrid.AutoGenerateColumns = true;
						this.Controls.Add(this.m_DataGrid);

						this.m_QueryDisplay = new LiteralControl();
						this.Controls.Add(new LiteralControl(String.Format("</td></tr><tr><td colspan=2>") ));
						this.Controls.Add(this.m_QueryDisplay);
						this.m_Query = xExecute;
						this.m_sDbType = sDbType;
						// On the first request no selection change fires, so the handler is called
						// directly to fill the grid for the ThisWeek range set above.
						if (!this.IsPostBack)
							this.DateChooser_SelectedIndexChanged(null, null);
						}
					else
						{
						// Otherwise the cell links to a page narrowed to this one query by chapter
						// title, section title, dbtype and section element name. The link text is
						// the ExecuteQuery result, so the query runs while the link is built.
						this.Controls.Add(new LiteralControl(String.Format("<a href='?&{0}={1}&chapter={2}&section={3}&dbtype={4}&sectionName={5}' target=_blank>{6}</a>",
								PELVAVIOReport.IDS_REPORTFILE, HttpUtility.UrlEncode(Request.QueryString[PELVAVIOReport.IDS_REPORTFILE]),
								HttpUtility.UrlEncode(XmlHelper.AttributeValue(xParentNode, "title", "(empty)")), HttpUtility.UrlEncode(XmlHelper.AttributeValue(Section, "title", "(empty)")), HttpUtility.UrlEncode(sDbType), HttpUtility.UrlEncode(Section.Name),
								ExecuteQuery(xExecute, (DATABASE_TYPE)Enum.Parse(typeof(DATABASE_TYPE), sDbType, true))) ));
						}
					}
			this.Controls.Add(new LiteralControl("</td>\n"));
			}
		//---------------------------------------------------------------------------
		private void DateChooser_SelectedIndexChanged(object sender, System.EventArgs e)
			{
			// Used both for the first load and for listbox postbacks; it reads m_Query and
			// m_sDbType, which TestQueryInSection sets.
			try
				{
				DataSet ds = OutputQuery(m_Query, (DATABASE_TYPE)Enum.Parse(typeof(DATABASE_TYPE), m_sDbType, true));
				// Only the first table of the returned data set is bound.
				DataView dv = new DataView(ds.Tables[0]);
				m_DataGrid.DataSource = dv;
				m_DataGrid.DataBind();
				}
			catch (Exception ex)
				{
				// The error message is appended after the other page content rather than shown in
				// the grid.
				this.Controls.Add(new LiteralControl(String.Format("<b><font color=#ff0033>{0}</font></b><br>", ex.Message) ));
				}
			// m_sDbType came from an enum ToString, so this case-sensitive parse matches. The SQL
			// text is shown even when the run failed.
			m_QueryDisplay.Text = this.QueryString(m_Query, (DATABASE_TYPE)Enum.Parse(typeof(DATABASE_TYPE), m_sDbType) );
			}
		//---------------------------------------------------------------------------
		private void TestQuery(QueryXml xmlQuery, int index)
			{
			// Builds the whole table in one string and adds it as a single literal; the query text
			// column is filled before the query is executed.
			StringBuilder sb = new StringBuilder();
			sb.Append("<table border=1 cellpadding=3 cellspacing=0>");
			sb.AppendFormat("<tr><th align=left colspan=3>Section: {0}</th></tr>", XmlHelper.AttributeValue(xmlQuery.QueryNode.ParentNode, "title"));
			sb.AppendFormat("<tr><td width=150>{0}</td>\n<td>{1}</td>\n<td>{2}</td></tr>\n",
				DATABASE_TYPE.MSSQLServer,
				this.QueryString(xmlQuery, DATABASE_TYPE.MSSQLServer),
				this.ExecuteQuery(xmlQuery, DATABASE_TYPE.MSSQLServer)
				);
			sb.Append("</table>");
			this.Controls.Add(new LiteralControl(sb.ToString()));
			}
		//---------------------------------------------------------------------------
		private string ExecuteQuery(QueryXml Query, DATABASE_TYPE enDatabaseType)
			{
			// Turns OutputQuery's outcome into display text: "Succeeded", the not-tested link text
			// carried by a NotImplementedException, or a red failure message.
			string			sResult	= "Succeeded";
			DataSet			ds = null;
			try
				{
				ds = OutputQuery(Query, enDatabaseType);
				this.m_nQuerysTested++;
				}
			catch (NotImplementedException ex)
				{
				// A NotImplementedException comes from ConnectionString, which has already counted
				// the query as tested and not tested, so no counter changes here.
				sResult = ex.Message;
				}
			catch (Exception ex)
				{
				m_nQuerysFailed++;
				string sMessage = ex.Message;
				// Appends every inner exception message on its own line, outermost first, so the
				// underlying cause is shown as well.
				while (ex.InnerException != null)
					{
					ex = ex.InnerException;
					sMessage += "<br>" + ex.Message;
					}
				sResult = "<font color=#ff0033>Failed:  " + sMessage + "</font>" ;
				}
			// Only the outcome is kept; the data set is disposed straight away.
			if (ds != null)
				ds.Dispose();
			
			return sResult;
			}
		//---------------------------------------------------------------------------
		private DataSet OutputQuery(QueryXml Query, DATABASE_TYPE enDatabaseType)
			{
			// Runs the query so that the database parses it and resolves its tables and columns,
			// while the added (1=0) condition keeps any rows from coming back.
			DataSet			ds = null;
			
			IDbConnection	dbConnection = null;
			IDbDataAdapter	dbDataAdapter = null;
			string			sQuery;

			
			sQuery	= this.QueryString(Query, enDatabaseType);
			// Replace changes every occurrence, and lowercase where is checked before uppercase.
			// For example, "SELECT a FROM t WHERE b=1;" becomes "SELECT a FROM t WHERE (1=0) and
			// b=1;". Without WHERE, the condition goes before GROUP BY or ORDER BY, and a query
			// with none of these keywords becomes an empty string.
			if (sQuery.IndexOf("where")>-1)
				sQuery = sQuery.Replace("where", "where (1=0) and");
			else if (sQuery.IndexOf("WHERE")>-1)
				sQuery = sQuery.Replace("WHERE", "WHERE (1=0) and");
			else if (sQuery.IndexOf("GROUP BY")>-1)
				sQuery = sQuery.Replace("GROUP BY", "WHERE (1=0) GROUP BY");
			else if (sQuery.IndexOf("ORDER BY")>-1)
				sQuery = sQuery.Replace("ORDER BY", "WHERE (1=0) ORDER BY");
			else
				sQuery = "";
			switch (enDatabaseType)
				{
				case DATABASE_TYPE.MSSQLServer	:
					System.Data.SqlClient.SqlConnection     sqlConnection;
					// ConnectionString may throw NotImplementedException here, before any
					// connection object exists.
					sqlConnection = new System.Data.SqlClient.SqlConnection(ConnectionString(enDatabaseType));
					if (sqlConnection != null)
						{
						dbConnection = sqlConnection;
						dbDataAdapter = new System.Data.SqlClient.SqlDataAdapter(sQuery, sqlConnection);
						}
					break;
				default	:
					throw new InvalidOperationException("Invalid enDatabaseType Type (" + enDatabaseType.ToString()  + ")");
				}
			
			if (dbDataAdapter != null)
				{
				ds = new DataSet();
				// Fill opens the closed connection itself and closes it again afterwards, so no
				// explicit Open call is made.
				dbDataAdapter.Fill(ds);
				}
			
			if (dbConnection != null)
				{
				dbConnection.Close();
				}
			
			return ds;
			}
		//---------------------------------------------------------------------------
		private string ConnectionString(DATABASE_TYPE enDatabaseType)
			{
			// Reads the SQL Server connection string from the //TestDatabaseQuery/SQLServer node
			// of the unit test settings.
			string					sConnection;
			switch (enDatabaseType)
				{
				case DATABASE_TYPE.MSSQLServer	:
					// Without that node, the query is counted as tested and as not tested, and the
					// exception carries the link text that ExecuteQuery displays.
					if (UnitTestSettings("//TestDatabaseQuery/SQLServer") == null)
						{
						this.m_nQuerysNotTested++;
						this.m_nQuerysTested++;
						throw new NotImplementedException("<a href='testsettings.xml' target=_blank>Not tested</a>");
						}
					sConnection = UnitTestSettings("//TestDatabaseQuery/SQLServer").InnerText.Trim();
					break;
				default	:
					throw new InvalidOperationException("Invalid enDatabaseType Type (" + enDatabaseType.ToString()  + ")");
				}
			// Removes tabs and line breaks, so a connection string wrapped over several lines in
			// the XML becomes a single line.
			sConnection = sConnection.Replace("\t", "");
			sConnection = sConnection.Replace("\r", "");
			sConnection = sConnection.Replace("\n", "");
			return sConnection;
			}
		//---------------------------------------------------------------------------
		private string QueryString(QueryXml Query, DATABASE_TYPE enDatabaseType)
			{
			// Both the SQL text shown on the page and the SQL that OutputQuery runs come from
			// here.
			string		sQuery;		
			string		sDate = "";

			Query.ParseDateFormat(Common.Database.PELVAVIODateRange.LastWeek);
			// The range start and end come from the date chooser, formatted by
			// Global.FormattedDateTimeforDatabase. The computer and performance server
			// placeholders become conditions that match any non-empty value.
			sDate	= Global.FormattedDateTimeforDatabase(this.DateChooser.StartDate);
			Query.ReplaceInQuery("@PELVAVIOStartRange", sDate);
			sDate	= Global.FormattedDateTimeforDatabase(this.DateChooser.EndDate);
			Query.ReplaceInQuery("@PELVAVIOEndRange", sDate);
			Query.ReplaceInQuery("@PELVAVIOComputerWhereClause", "(PELVAVIOComputer <> '')");
			Query.ReplaceInQuery("@PELVAVIOPerfServerWhereClause", "(PELVAVIOPerfServer <> '')");

			sQuery	= Query.QueryString;
			sQuery	= sQuery.Replace("\r\n", " ");
			sQuery	= sQuery.Replace("\t", " ");
			// A single pass halves runs of spaces rather than collapsing them: four spaces become
			// two.
			sQuery	= sQuery.Replace("  ", " ");
			// Adds a semicolon only when one is missing, so a query that already ends with one
			// keeps just one.
			if (sQuery.EndsWith(";")==false)
				sQuery = sQuery + ";";
			return sQuery;
			}
		//---------------------------------------------------------------------------
		override protected void OnInit(EventArgs e)
			{
			// InitializeComponent runs before base.OnInit, so the Page_Load handler is attached
			// before the page raises Load.
			InitializeComponent();
			base.OnInit(e);
			}
		private void InitializeComponent()
			{
			this.Load += new System.EventHandler(this.Page_Load);
			}
		}
	}
