using System;
using System.IO;
using System.Net;
using Mono.Data.Sqlite;
using Xunit;

namespace ELM.WebViewer.Tests
{
	[CollectionDefinition("WebViewer")]
	public class WebViewerCollection : ICollectionFixture<WebViewerHost>
	{
	}

	/// <summary>
	/// The WebViewer's jobs, run as a user runs them: the stand-in web host serves a copy of the
	/// application and each test fetches its pages over HTTP.
	/// </summary>
	[Collection("WebViewer")]
	public class WebViewerTests
	{
		readonly WebViewerHost m_host;

		public WebViewerTests(WebViewerHost host)
		{
			m_host = host;
		}

		string Fetch(string path, string form = null)
		{
			return Expect(HttpStatusCode.OK, path, m_host.Fetch(path, form));
		}

		string Expect(HttpStatusCode status, string path, string page)
		{
			Assert.True(m_host.Status == status, path + ": " + m_host.Status + "\n" + page + "\n" + m_host.Log);
			return page;
		}

		string ReportDefinition(string file)
		{
			return File.ReadAllText(Path.Combine(m_host.AppFolder, "Reports", "Data", "ReportDefinitions", file));
		}

		[Fact]
		public void DefaultPageShowsTheFramesetTheScopePaneAndTheReportsFolder()
		{
			Assert.Contains("SRC=Summary.aspx", Fetch("default.aspx"));
			string scope = Fetch("default.aspx?scope");
			Assert.Contains("?XML=", scope);
			Assert.Contains("?SearchEvents", scope);
			Assert.Contains("MenuAction' value='5320'", Fetch("default.aspx?SearchEvents"));
			Assert.Contains("ELM Report Results Directory", Fetch("default.aspx?reportsfolder=Reports"));
		}

		[Fact]
		public void ResultsWithoutAnXmlParameterAndAReportsFolderListingShowTheirData()
		{
			Assert.Contains("<DIV ID='ResultsPane'>", Fetch("default.aspx?TypeE=1&MaxEvents=100&NOSORT=1&MenuAction=5320"));

			string folder = Path.Combine(m_host.AppFolder, "Reports", "Sizes");
			DateTime written = new DateTime(2020, 1, 2, 3, 4, 5);
			Directory.CreateDirectory(folder);
			File.WriteAllBytes(Path.Combine(folder, "small.htm"), new byte[1024]);
			File.WriteAllBytes(Path.Combine(folder, "large.htm"), new byte[3 * 1024 * 1024]);
			File.SetLastWriteTime(Path.Combine(folder, "small.htm"), written);
			string listing = Fetch("default.aspx?reportsfolder=Reports/Sizes");
			Directory.Delete(folder, true);
			Assert.Contains(">1KB<", listing);
			Assert.Contains(">3MB<", listing);
			Assert.Matches("<td align='center'>[^<]*2020[^<]*</td>", listing);
		}

		[Fact]
		public void SearchingEventsShowsTheMatchingEventsThroughResultsXslt()
		{
			Fetch("default.aspx?scope");
			using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(m_host.Root, "elm.db")))
			{
				c.Open();
				foreach (string[] computerMessage in new string[][] { new string[] { "WEBTEST01", "A bad block" }, new string[] { "OTHER02", "A bad block" }, new string[] { "WEBTEST03", "A bad sector" } })
					using (SqliteCommand cmd = new SqliteCommand("INSERT INTO PELVAVIOEvents (PELVAVIOType, PELVAVIOTimeGenerated, PELVAVIOComputer, PELVAVIOLog, PELVAVIOSource, PELVAVIOEventId, PELVAVIOMessage) VALUES ('E', @t, @c, 'System', 'Disk', 7, @m)", c))
					{
						cmd.Parameters.AddWithValue("@t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
						cmd.Parameters.AddWithValue("@c", computerMessage[0]);
						cmd.Parameters.AddWithValue("@m", computerMessage[1]);
						cmd.ExecuteNonQuery();
					}
			}
			string results = Fetch("default.aspx?TypeE=1&Computer=WEB*&MaxEvents=100&xml=&NOSORT=1&MenuAction=5320");
			Assert.Contains("<DIV ID='ResultsPane'>", results);
			Assert.Contains("WEBTEST01", results);
			Assert.DoesNotContain("OTHER02", results);

			// The page decodes the query string before the server splits it: a Boolean & stays in the searched value.
			results = Fetch("default.aspx?TypeE=1&Computer=WEB*&Message=bad%26block&MaxEvents=100&xml=&NOSORT=1&MenuAction=5320");
			Assert.Contains("WEBTEST01", results);
			Assert.DoesNotContain("WEBTEST03", results);
		}

		[Fact]
		public void SummaryShowsTheServerAndDatabaseContainers()
		{
			string page = Fetch("Summary.aspx");
			foreach (string container in new string[] { "CurrentOutagesContainer", "AgentStatusContainer", "DatabaseStatusContainer", "ELMStatusContainer" })
				Assert.Contains("<DIV ID='" + container + "'>", page);
			// The status panels are formatted by 003's ELMMMC.xslt: the database's row counts and the server's open alerts.
			Assert.Contains("<td>PELVAVIOEvents</td>", page);
			Assert.Contains("<td>openAlerts</td>", page);
		}

		[Fact]
		public void ReportsPageListsTheCategoriesAndTheirReports()
		{
			Assert.Contains("?Category=Events", Fetch("Reports/default.aspx"));
			string reports = Fetch("Reports/default.aspx?Category=Events&Image=Images/OnlineReport.gif");
			Assert.Contains("'EventSummary.xml'", reports);
			Assert.Contains("'ServiceEvents.xml'", reports);
		}

		[Fact]
		public void ReportPageShowsItsPartsAndItsSectionStopsAtSqlServer()
		{
			string page = Fetch("Reports/ReportPage.aspx?ReportFile=EventSummary.xml&sqldebug=1");
			Assert.Contains("<title>Event Summary</title>", page);
			Assert.Contains("Events by computer", page);
			Assert.Contains("An entry that a computer wrote to one of its event logs.", page);
			// the placeholders are filled before the query goes to SQL Server, which is not here
			Assert.DoesNotContain("@PELVAVIOStartRange", page);
			Assert.Contains("SqlException Error in SQL Query", page);
			Assert.Contains("Event Summary", Fetch("Reports/ReportPage.aspx?ReportFile=EventSummary.xml&Printable=true"));
		}

		[Fact]
		public void AnUnknownReportFileShowsTheErrorPage()
		{
			string page = Expect(HttpStatusCode.InternalServerError, "NoSuch.xml", m_host.Fetch("Reports/ReportPage.aspx?ReportFile=NoSuch.xml"));
			Assert.Contains("NoSuch.xml", page);
			Assert.True(File.Exists(Path.Combine(m_host.AppFolder, "Reports", "Data", "Errors", "System.err")));
		}

		[Fact]
		public void SavingSettingsAssignsTheAgentsWritesTheMonitorItemsAndTheReport()
		{
			// a report assigned to agents and not configured yet starts with its configuration steps
			Assert.Contains("has not been configured", Fetch("Reports/ReportPage.aspx?ReportFile=ServiceEvents.xml"));
			string path = "Reports/ReportSettings.aspx?ReportFile=ServiceEvents.xml&PELVAVIODialog=1";
			string page = Fetch(path);
			Assert.Contains("Add All", page);
			page = Fetch(path, WebViewerHost.FormData(page) + "&TabControl%24ctl03%24ctl01=Add+All");
			string saved = Expect(HttpStatusCode.OK, path, m_host.Click(path, page, "OK"));
			Assert.Contains("Service events", saved);
			Assert.DoesNotContain("No agents are selected", saved);
			Assert.Contains("<Category name=", ReportDefinition("ServiceEvents.xml"));
		}

		[Fact]
		public void SavingSettingsWithoutAgentsWarns()
		{
			string path = "Reports/ReportSettings.aspx?ReportFile=ServiceEvents.xml&PELVAVIODialog=1";
			string page = Fetch(path);
			Fetch(path, WebViewerHost.FormData(page) + "&TabControl%24ctl03%24ctl04=Remove+All");
			Assert.Contains("No agents are selected", Fetch(path + "&SaveSettings=Save"));
		}

		[Fact]
		public void ScheduleWizardCreatesANamedScheduleThatTheSchedulerListsAndDeletes()
		{
			string path = "Reports/ScheduleWizard.aspx?ReportFile=EventSummary.xml&PELVAVIODialog=1&CommitChanges=1";
			string page = Fetch(path);
			foreach (string title in new string[] { "Report Filter Settings", "Report Frequency Page", "Report Delivery Settings", "Schedule Name" })
			{
				page = Expect(HttpStatusCode.OK, path, m_host.Click(path, page, "NEXT"));
				Assert.Contains(title, page);
			}
			page = Expect(HttpStatusCode.OK, path, m_host.Click(path, page, "NEXT", "NamePage%24name=Nightly+summary"));
			Assert.Contains("Review Changes", page);
			Expect(HttpStatusCode.OK, path, m_host.Click(path, page, "FINISH"));
			Assert.Contains("name=\"Nightly summary\"", ReportDefinition("EventSummary.xml"));

			Assert.Contains("Nightly summary", Fetch("Reports/SchedulerPage.aspx?ReportFile=EventSummary.xml&PELVAVIODialog=1"));
			Assert.Contains("Nightly summary", Fetch("UnitTests/TestReportScheduler.aspx"));
			Assert.Contains("Report History", Fetch("Reports/ReportHistory.aspx?ReportFile=EventSummary.xml&PELVAVIODialog=1"));

			string scheduler = Fetch("Reports/SchedulerPage.aspx?ReportFile=EventSummary.xml&PELVAVIODialog=1");
			string key = System.Text.RegularExpressions.Regex.Match(scheduler, "fnShow\\('Menu\\d','(ReportFile=[^']*ScheduleID=[^']*)'").Groups[1].Value;
			string delete = "Reports/SchedulerPage.aspx?" + key + "&deleteschedule=1&saveonok=True&PELVAVIODialog=1";
			Assert.Contains("will be deleted", page = Fetch(delete));
			Expect(HttpStatusCode.OK, delete, m_host.Click(delete, page, "OK"));
			Assert.DoesNotContain("Nightly summary", ReportDefinition("EventSummary.xml"));
		}

		[Fact]
		public void UnitTestPagesRun()
		{
			Assert.Contains("Unit Test Home", Fetch("UnitTests/TestIndex.aspx"));
			Assert.Contains("Testing DateChooser", Fetch("UnitTests/TestDateChooser.aspx"));
			Assert.Contains("Event Summary", Fetch("UnitTests/TestReportSettings.aspx"));
			Assert.Contains("Reports Database Query Test Page", Fetch("UnitTests/testdatabasequery.aspx"));
			Assert.Contains("Unit Test Home", Fetch("UnitTests/TestELMServer.aspx?PELVAVIOMonitorItem=true"));
		}

		[Fact]
		public void PagesTakeAWeightedLanguageCloseTheirFooterAndACloseRequestClosesTheWindow()
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("http://127.0.0.1:{0}/Reports/default.aspx?Category=Events&Image=Images/OnlineReport.gif", m_host.Port));
			request.Headers["Accept-Language"] = "en-US;q=0.8, de-DE;q=0.5";
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			using (StreamReader r = new StreamReader(response.GetResponseStream()))
			{
				string reports = r.ReadToEnd();
				Assert.Contains("'EventSummary.xml'", reports);
				Assert.Contains("</tfoot>", reports);
			}
			string closed = Fetch("Reports/FirstConfiguration.aspx?close");
			Assert.Contains("window.close();", closed);
			Assert.DoesNotContain("<FRAMESET", closed);
		}

		[Fact]
		public void ScheduleWizardAnswersANonDigitRecordCountInThePage()
		{
			string path = "Reports/ScheduleWizard.aspx?ReportFile=EventSummary.xml&PELVAVIODialog=1&CommitChanges=1";
			string page = Expect(HttpStatusCode.OK, path, m_host.Click(path, Fetch(path), "NEXT"));
			Assert.Contains("Report Filter Settings", page);
			string count = System.Text.RegularExpressions.Regex.Match(page, "<input type=\"text\"[^>]*name=\"([^\"]*)\"").Groups[1].Value;
			page = Expect(HttpStatusCode.OK, path, m_host.Click(path, page, "NEXT", System.Web.HttpUtility.UrlEncode(count) + "=12a"));
			Assert.Contains("Report Filter Settings", page);
			Assert.Contains("Non-digit characters are not allowed", page);
		}

		[Fact]
		public void ChartElementImagesAreServedAndTheirOldFilesRemoved()
		{
			// A page of the application with the chart library's label, frame and legend.
			File.WriteAllText(Path.Combine(m_host.AppFolder, "ChartElements.aspx"), "<%@ Page Language=\"C#\" %><script runat=\"server\">void Page_Load(object sender, EventArgs e) {"
				+ " foreach (System.Web.UI.WebControls.Image image in new System.Web.UI.WebControls.Image[] { new Valdezo.Elements.Label.ValdezoLabelWeb(), new Valdezo.Elements.Frame.ValdezoFrameWeb(), new Valdezo.Elements.Legend.ValdezoLegendWeb() })"
				+ " { image.Width = 100; image.Height = 30; form1.Controls.Add(image); } }</script><html><body><form id=\"form1\" runat=\"server\"></form></body></html>");
			string temp = Path.Combine(m_host.AppFolder, "Temp");
			Directory.CreateDirectory(temp);
			string page = null;
			for (int i = 0; i < 12; i++)
				page = Fetch("ChartElements.aspx");
			System.Text.RegularExpressions.MatchCollection images = System.Text.RegularExpressions.Regex.Matches(page, "src=\"([^\"]+)\"");
			Assert.Equal(3, images.Count);
			foreach (System.Text.RegularExpressions.Match image in images)
				Fetch(image.Groups[1].Value);
			Assert.True(Directory.GetFiles(temp).Length < 12, "the images of earlier requests stay");
		}
	}
}
