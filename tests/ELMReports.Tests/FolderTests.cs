using System;
using ELM.Common;
using ELMCommon.Tests;
using ELM.Reports.CustomReports;
using TNTCMNLib;
using Xunit;
using ReportSectionStyle = ELM.Common.HTML.HtmlObject.ReportSectionStyle;

namespace ELMReports.Tests
{
	public class FolderTests
	{
		// The console's root folder: the entry with the empty Id.
		static ReportFolder Root(Session session)
		{
			ReportFolder root = new ReportFolder();
			root.Id = Guid.Empty;
			return root.GetRootFolder(session, Guid.Empty);
		}

		[Fact]
		public void FoldersAndReportsAreSavedExportedDeletedAndImported()
		{
			Session session = TestEnv.NewSession();
			ReportFolder folder = (ReportFolder)Root(session).CreateNew(FolderEntryType.Folder);
			folder.ReportName = "Weekly " + Guid.NewGuid();
			folder.Save();
			ReportFolderEntry entry = folder.CreateNew(FolderEntryType.Report);
			entry.ReportName = "Alerts";
			entry.ReportDefinition.AddReportSection(ReportTests.Section("Intro", ReportSectionStyle.Html, "<p>Alerts</p>"));
			entry.ReportDefinition.Description = "Alerts of the week";
			entry.Save();
			Assert.Equal("<p>Alerts</p>", ReportTests.Stored(session, entry.Id).SelectSingleNode("//ReportSection/Html").InnerText);

			ReportFolder reread = (ReportFolder)Root(session)[folder.ReportName];
			reread.RootFolder(session, Guid.Empty);
			ReportFolderEntry rereadEntry = (ReportFolderEntry)reread["Alerts"];
			Assert.Equal(entry.Id, rereadEntry.Id);
			Assert.Equal("Alerts of the week", rereadEntry.ReportDefinition.Description);

			string xml = rereadEntry.Xml;
			Assert.True(rereadEntry.Delete(0));
			Assert.Empty(TestEnv.Rows(session, "SELECT PELVAVIOReportName FROM PELVAVIOReportDefinitions WHERE PELVAVIOReportIdx = '" + entry.Id + "'"));

			reread.ImportReportXml((ITNTSession4)session.ITNTSession, xml);
			Assert.Single(TestEnv.Rows(session, "SELECT PELVAVIOReportName FROM PELVAVIOReportDefinitions WHERE PELVAVIOReportIdx = '" + entry.Id + "'"));

			Assert.True(reread.Delete(0));
			Assert.Empty(TestEnv.Rows(session, "SELECT PELVAVIOReportName FROM PELVAVIOReportDefinitions WHERE PELVAVIOReportIdx = '" + folder.Id + "' OR PELVAVIOParentFolder = '" + folder.Id + "'"));
		}
	}
}
