using System;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ELM.Common;
using ELM.Common.AtAGlance;
using ELM.Common.AtAGlance.Containers;
using ELM.Common.Database;
using ELM.Common.HTML;
using ELM.Common.Utils;
using Xunit;

namespace ELMCommon.Tests
{
	public class AtAGlanceTests
	{
		// What the code's rowset containers do with their query: run it and transform the rowset.
		internal static string RowsetHtml(Session session, string sql)
		{
			XmlDataDocument rows = null;
			ManualResetEvent done = new ManualResetEvent(false);
			Query query = new Query(session, sql);
			query.QueryCompleted += delegate(object sender, QueryEventArgs e) { rows = e.dataSetXml; done.Set(); };
			query.Start();
			Assert.True(done.WaitOne(30000));
			return XmlHelper.Transform(rows, "res://tntlen.dll/script/elmRowsetTable.xslt");
		}

		[Fact]
		public void ServerAtAGlanceShowsProductExpiredFromItsStart()
		{
			ServerAtAGlance page = new ServerAtAGlance();
			page.Session = TestEnv.NewSession();

			Assert.Equal(2, page.containers.Count);
			Assert.IsType<ProductExpired>(page.containers[0]);
			Assert.IsType<PageFooter>(page.containers[1]);
		}

		[Fact]
		public void ServerAtAGlanceContainersBehindTheCheckBuildTheirHtml()
		{
			Session session = TestEnv.NewSession();
			ServerAtAGlance page = new ServerAtAGlance();
			page.Session = session;
			page.containers.Clear();
			page.AddContainers(session, page.Browser);
			Assert.Contains(page.containers.ToArray(), c => c is CurrentOutagesContainer);
			Assert.Contains(page.containers.ToArray(), c => c is AgentStatusContainer);
			Assert.Contains(page.containers.ToArray(), c => c is DatabaseStatusContainer);
			Assert.Contains(page.containers.ToArray(), c => c is ELMStatusContainer);

			TestEnv.Sql(session, "INSERT INTO PELVAVIOComputers (PELVAVIOComputer) VALUES ('OUTAGEHOST')");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOInventory (PELVAVIOComputerIdx, PELVAVIOProductName, PELVAVIOProductVersion) SELECT PELVAVIOComputerIdx, 'Mail', '7' FROM PELVAVIOComputers WHERE PELVAVIOComputer = 'OUTAGEHOST'");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOOutage (PELVAVIOInventoryIdx, PELVAVIOStartTime, PELVAVIOReason) SELECT PELVAVIOInventoryIdx, '2026-01-02 03:04:05', 'Service stopped' FROM PELVAVIOInventory WHERE PELVAVIOProductName = 'Mail'");
			string outages = RowsetHtml(session, new CurrentOutagesContainer(session, page.Browser).Query);
			Assert.Contains("OUTAGEHOST", outages);
			Assert.Contains("Mail 7", outages);
			Assert.Contains("Outage Object", outages);

			TestEnv.Sql(session, "INSERT INTO PELVAVIOAlerts (PELVAVIOType, PELVAVIOComputer, PELVAVIOSource, PELVAVIOEventId, PELVAVIOMessage, PELVAVIOTimeGenerated, PELVAVIOStatus) VALUES ('E', 'ALERTHOST', 'Disk', 7, 'Disk failing', datetime('now'), 0)");
			string alerts = RowsetHtml(session, new CurrentAlertsContainer(session, page.Browser).Query);
			Assert.Contains("ALERTHOST", alerts);
			Assert.Contains("Disk failing", alerts);

			string agents = XmlHelper.Transform((string)session.ITNTSession.get_Properties(PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.PELVAVIOPropertyIdStatsXmlUnavailableAgents), AppSettings.ElmmmcXsltFilePath);
			Assert.Contains("agents are not responding", agents);

			string status = XmlHelper.Transform((string)session.ITNTSession.get_Properties(PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.PELVAVIO_Prop_BackupDir), AppSettings.ElmmmcXsltFilePath);
			Assert.Contains("<table", status);

			string properties;
			session.ITNTDatabaseSQLQueryField.GetDatabaseProperties(out properties);
			Assert.Contains("<table", XmlHelper.Transform(properties, AppSettings.ElmmmcXsltFilePath));
		}
	}
}
