using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ELM.Common;
using ELM.Reports.CustomReports;
using ELM.Reports.CustomReports.ReportGlossary;
using PELVAVIO.Data;
using PELVAVIO.Tpf.Reports;
using Xunit;
using ReportSectionStyle = ELM.Common.HTML.HtmlObject.ReportSectionStyle;

namespace ELMReports.Tests
{
	public class ReportTests
	{
		internal static ReportSection Section(string name, ReportSectionStyle style, string value)
		{
			ReportSection section = new ReportSection();
			section.Name = name;
			section.Style = style;
			if (style == ReportSectionStyle.Html)
				section.Html = value;
			else
				section.Sql = value;
			return section;
		}

		// A saved report whose row grid lists the saved reports.
		internal static ReportDefinition SavedDefinition(Session session, string name)
		{
			ReportDefinition definition = new ReportDefinition();
			definition.Name = name;
			definition.AddReportSection(Section("Intro", ReportSectionStyle.Html, "<p>Weekly</p>"));
			definition.AddReportSection(Section("Reports", ReportSectionStyle.RowGrid, "SELECT PELVAVIOReportName AS ReportName FROM PELVAVIOReportDefinitions"));
			definition.AddReportSection(Section("Count", ReportSectionStyle.SummaryGrid, "SELECT COUNT(*) AS Reports FROM PELVAVIOReportDefinitions"));
			ReportSection glossary = Section("Terms", ReportSectionStyle.Glossary, null);
			Entry entry = new Entry();
			entry.Keyword = "ELM";
			entry.Description = "Event log monitor";
			glossary.Glossary.GlossaryEntries.Add(entry);
			definition.AddReportSection(glossary);
			Assert.True(definition.Save(session));
			return definition;
		}

		[Fact]
		public void ReportRendersItsSectionsAndIsWrittenAsPdfAndCsv()
		{
			Session session = TestEnv.NewSession();
			ReportDefinition saved = SavedDefinition(session, "Weekly " + Guid.NewGuid());

			Report report = new Report();
			report.Session = session;
			Assert.True(report.LoadDefinition(saved.Id));
			Assert.Equal(4, report.ReportDefinition.ReportSections.Count);

			Result result = report.CreateDefaultXML();
			Assert.True(result.IsOK);
			Assert.True(report.RenderCompleted);
			Assert.Contains(saved.Name, report.ReportDefinition.ReportSections[1].RenderedHtml);
			Assert.Contains("Event log monitor", report.ReportDefinition.ReportSections[3].RenderedHtml);

			foreach (Formats format in new[] { Formats.Pdf, Formats.Csv })
			{
				ReportProvider provider = new ReportProvider();
				provider.Details = new ReportDetails();
				provider.Details.Format = format;
				provider.Details.ReportPath = Path.Combine(TestEnv.Folder, "weekly." + format);
				provider.Details.Content = new DataContainer(typeof(DataContainer).Name, result.Content);
				Assert.True(provider.Open().IsOK);
				Assert.True(provider.Execute().IsOK);
				Assert.True(provider.Close().IsOK);
			}
			Assert.Contains(saved.Name, File.ReadAllText(Path.Combine(TestEnv.Folder, "weekly.Csv")));
			Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(TestEnv.Folder, "weekly.Pdf")));
		}
	}
}
