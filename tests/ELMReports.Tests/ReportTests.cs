using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ELM.Common;
using ELMCommon.Tests;
using ELM.Common.Database;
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

		// A saved report whose row grid lists the saved reports, built section by section (into a report's own definition when one is given):
		// loading a stored definition stops at the chart licence check every section passes, so the jobs begin behind it.
		internal static ReportDefinition SavedDefinition(Session session, string name, ReportDefinition definition = null)
		{
			if (definition == null)
				definition = new ReportDefinition();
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
			Report report = new Report();
			report.Session = session;
			ReportDefinition saved = SavedDefinition(session, "Weekly " + Guid.NewGuid(), report.ReportDefinition);

			// Loading it back is refused at the chart licence check: the definition comes without its sections.
			Report loaded = new Report();
			loaded.Session = session;
			Assert.True(loaded.LoadDefinition(saved.Id));
			Assert.Equal(saved.Name, loaded.ReportDefinition.Name);
			Assert.Empty(loaded.ReportDefinition.ReportSections);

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

		static object Call(Report report, string method, params object[] args)
		{
			return typeof(Report).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(report, args);
		}

		// The definition as its row stores it.
		internal static XmlDocument Stored(Session session, Guid id)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(ELM.Common.Utils.HtmlEncodedString.Decode(TestEnv.Rows(session, "SELECT PELVAVIOReportDefinition FROM PELVAVIOReportDefinitions WHERE PELVAVIOReportIdx = '" + id + "'")[0].Attributes["ReportDefinition"].Value));
			return doc;
		}

		static string[] SavedSectionNames(Session session, Guid id)
		{
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			foreach (XmlNode name in Stored(session, id).SelectNodes("//ReportSection/@Name"))
				names.Add(name.Value);
			return names.ToArray();
		}

		[Fact]
		public void SectionsAreMovedCutPastedAndDeletedAndSaved()
		{
			Session session = TestEnv.NewSession();
			Report report = new Report();
			report.Session = session;
			ReportDefinition saved = SavedDefinition(session, "Edited " + Guid.NewGuid(), report.ReportDefinition);
			// Locking with the failed-lock dialog reloads the stored definition, which the chart licence check refuses: the lock is taken without
			// that reload, each edit nests in it and saves, and the lock's own finish saves the last one.
			Assert.True(report.LockReportForEditing(false));
			System.Collections.Generic.List<ReportSection> sections = report.ReportDefinition.ReportSections;

			Assert.True((bool)Call(report, "MoveReportSectionDown", sections[0]));
			Assert.Equal(new[] { "Reports", "Intro", "Count", "Terms" }, SavedSectionNames(session, saved.Id));

			ReportSection count = sections[2];
			report.SelectedItem = count;
			Assert.True((bool)Call(report, "CutReportSection", count));
			Assert.Equal(new[] { "Reports", "Intro", "Terms" }, SavedSectionNames(session, saved.Id));
			Assert.True(ReportSection.IsClipboardDataPresent() && ReportSection.IsClipboadDataUsable());

			Assert.True((bool)Call(report, "PasteReportSection"));
			Assert.Equal(new[] { "Reports", "Intro", "Terms", "Count" }, SavedSectionNames(session, saved.Id));
			Assert.NotEqual(count.Id, sections[3].Id);
			Assert.Equal(count.Sql, sections[3].Sql);

			report.SelectedItem = sections[0];
			Assert.True((bool)Call(report, "DeleteReportSection", sections[0]));
			Assert.True(report.Edit_Finish(null, null));
			Assert.Equal(new[] { "Intro", "Terms", "Count" }, SavedSectionNames(session, saved.Id));
		}

		[Fact]
		public void ChartSectionStaysBehindTheChartLicence()
		{
			ReportDefinition definition = new ReportDefinition();
			definition.AddReportSection(Section("Trend", ReportSectionStyle.Chart, "SELECT 1 AS Value"));
			definition.AddReportSection(Section("Intro", ReportSectionStyle.Html, "<p>Hello</p>"));
			definition.Render(TestEnv.NewSession());

			Assert.True(definition.RenderCompleted);
			Assert.Contains("license", definition.ReportSections[0].RenderedHtml, StringComparison.OrdinalIgnoreCase);
			Assert.Equal("<p>Hello</p>", definition.ReportSections[1].RenderedHtml);
		}

		[Fact]
		public void SectionThatCannotBeReadKeepsItsPlaceButBlocksTheSave()
		{
			ReportSection section = ReportSection.FromXml("<ReportSection Id='" + Guid.NewGuid() + "' Name='Old' Style='Gauge'><Sql>SELECT 1</Sql></ReportSection>");
			Assert.True(section.HasParseXmlError);

			ReportDefinition definition = new ReportDefinition();
			definition.AddReportSection(section);
			Assert.True(definition.HasParseXmlErrors);
			Assert.False(definition.Save(TestEnv.NewSession()));

			ReportSection good = Section("Html", ReportSectionStyle.Html, "<b>a & b</b>");
			good.BreakOnColumn = true;
			Assert.True(good == ReportSection.FromXml(good.Xml));
		}

		[Fact]
		public void SectionSqlTakesItsDateRangeAndAgentCategories()
		{
			ReportSection ranged = Section("Today", ReportSectionStyle.RowGrid, "SELECT * FROM PELVAVIOEvents WHERE PELVAVIOInDateRange(PELVAVIOEventDate,'LastWeek')");
			ranged.Properties["SQL_DATERANGE"] = PELVAVIODateRange.Today;
			Assert.Equal("SELECT * FROM PELVAVIOEvents WHERE PELVAVIOInDateRange(PELVAVIOEventDate,'Today')", ranged.FormattedSql);
			ranged.Properties["SQL_DATERANGE"] = PELVAVIODateRange.NoChange;
			Assert.Equal(ranged.Sql, ranged.FormattedSql);

			ReportSection section = Section("Events", ReportSectionStyle.RowGrid, "SELECT * FROM PELVAVIOEvents WHERE PELVAVIO_EVENT_COMPUTER_WHERE_CLAUSE");
			Assert.Equal("SELECT * FROM PELVAVIOEvents WHERE ( 1 = 1 )", section.FormattedSql);

			section.Properties["SQL_AGENTCATEGORY"] = "All Agents";
			Assert.Equal("SELECT * FROM PELVAVIOEvents WHERE ( 1 = 1 )", section.FormattedSql);

			section.Properties["SQL_AGENTCATEGORY_COLLECTION"] = "HOST1;O'NEIL";
			Assert.Equal("SELECT * FROM PELVAVIOEvents WHERE ( PELVAVIOComputer IN ( 'HOST1', 'O''NEIL' ) )", section.FormattedSql);
		}

		[Fact]
		public void RefreshWithoutAnAgentCategoryDropsTheCategoryFilter()
		{
			Report report = new Report();
			report.Session = TestEnv.NewSession();
			ReportSection section = Section("Events", ReportSectionStyle.RowGrid, "SELECT * FROM PELVAVIOEvents WHERE PELVAVIO_EVENT_COMPUTER_WHERE_CLAUSE");
			report.ReportDefinition.AddReportSection(section);

			report.RefreshBy(null, "Servers", null);
			Assert.NotEqual("SELECT * FROM PELVAVIOEvents WHERE ( 1 = 1 )", section.FormattedSql);
			report.RefreshBy(null, null, null);
			Assert.Equal("SELECT * FROM PELVAVIOEvents WHERE ( 1 = 1 )", section.FormattedSql);
		}

		[Fact]
		public void GlossaryRowsAreCopiedAndPastedThroughTheClipboard()
		{
			GlossaryDataGridView source = new GlossaryDataGridView();
			Glossary glossary = new Glossary();
			Entry entry = new Entry();
			entry.Keyword = "SLA";
			entry.Description = "Service level";
			glossary.GlossaryEntries.Add(entry);
			Entry second = new Entry();
			second.Keyword = "KPI";
			glossary.GlossaryEntries.Add(second);
			source.Glossary = glossary;
			DataGridView grid = (DataGridView)source.Controls.Find("dgvGlossaryEntries", true)[0];
			Form form = new Form();
			form.Controls.Add(source);
			form.Show();
			grid.Rows[0].Selected = true;
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			Assert.True((bool)typeof(GlossaryDataGridView).GetMethod("CopySelectedRowsToClipboard", flags).Invoke(source, null));

			GlossaryDataGridView target = new GlossaryDataGridView();
			target.Glossary = new Glossary();
			Assert.True((bool)typeof(GlossaryDataGridView).GetMethod("PasteFromClipboard", flags).Invoke(target, null));
			Assert.Equal("SLA", target.Glossary.GlossaryEntries[0].Keyword);

			// A cut leaves the other entry and the blank row for a new one; a shorter glossary set later is kept whole.
			Assert.True((bool)typeof(GlossaryDataGridView).GetMethod("CutSelectedRowsToClipboard", flags).Invoke(source, null));
			Assert.Equal(new[] { "KPI" }, source.Glossary.GlossaryEntries.Select(e => e.Keyword));
			Assert.Equal(2, grid.RowCount);
			source.Glossary = target.Glossary;
			Assert.Equal(new[] { "SLA" }, source.Glossary.GlossaryEntries.Select(e => e.Keyword));
		}
	}
}
