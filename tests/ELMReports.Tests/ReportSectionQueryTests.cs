using System;
using System.Threading;
using ELM.Common;
using ELM.Reports.CustomReports;
using ELMCommon.Tests;
using Xunit;
using ReportSectionStyle = ELM.Common.HTML.HtmlObject.ReportSectionStyle;

namespace ELMReports.Tests
{
	public class ReportSectionQueryTests
	{
		static string RenderRowGrid(Session session, string sql)
		{
			ReportSection section = new ReportSection();
			section.Name = "Events";
			section.Style = ReportSectionStyle.RowGrid;
			section.Sql = sql;
			ManualResetEvent done = new ManualResetEvent(false);
			section.OnRenderCompleted += delegate { done.Set(); };
			section.Render(session);
			Assert.True(done.WaitOne(30000));
			return section.RenderedHtml;
		}

		// Rows with a Message column are rows; the query's own Error row is the no-data answer.
		[Fact]
		public void RowGridShowsRowsWithAMessageColumnAndNoDataForTheErrorRow()
		{
			Session session = TestEnv.NewSession();
			TestEnv.Sql(session, "INSERT INTO PELVAVIOEvents (PELVAVIOComputer, PELVAVIOEventId, PELVAVIOMessage) VALUES ('SECTIONHOST', 9, 'Quota exceeded on D')");

			string rows = RenderRowGrid(session, "SELECT PELVAVIOComputer, PELVAVIOMessage FROM PELVAVIOEvents WHERE PELVAVIOComputer = 'SECTIONHOST'");
			Assert.Contains("Quota exceeded on D", rows);
			Assert.DoesNotContain("No data to report", rows);

			Assert.Contains("No data to report", RenderRowGrid(session, "SELECT Nothing FROM NoSuchTable"));
		}
	}
}
