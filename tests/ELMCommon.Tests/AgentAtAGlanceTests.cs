using System;
using System.Linq;
using System.Xml;
using ELM.Common;
using ELM.Common.AtAGlance;
using ELM.Common.AtAGlance.AgentConfiguration;
using ELM.Common.AtAGlance.Containers;
using ELM.Common.HTML;
using ELM.Common.Utils;
using Xunit;

namespace ELMCommon.Tests
{
	public class AgentAtAGlanceTests
	{
		static TNTAELib.ITNTAgent4 Agent(Session session)
		{
			return (TNTAELib.ITNTAgent4)session.ITNTSession.AgentCollection[Environment.MachineName];
		}

		static Type[] Shown(BaseAtAGlance page)
		{
			return page.containers.ToArray().Select(c => c.GetType()).ToArray();
		}

		[Fact]
		public void AgentAtAGlanceShowsItsViewsBehindTheLicenceCheck()
		{
			Session session = TestEnv.NewSession();
			AgentAtAGlance page = new AgentAtAGlance();
			page.Session = session;
			page.Agent = Agent(session);
			Assert.Equal(new[] { typeof(ProductExpired), typeof(PageFooter) }, Shown(page));

			page.containers.Clear();
			Assert.True(page.ShowNormalAgentAtAGlance());
			Assert.Contains(typeof(CurrentOutagesContainer), Shown(page));
			Assert.Contains(typeof(AgentLastReportContainer), Shown(page));

			page.containers.Clear();
			Assert.True(page.ShowInventoryAtAGlance());
			Assert.Equal(new[] { typeof(AgentInventoryOSContainer), typeof(AgentInventoryContainer) }, Shown(page));

			page.containers.Clear();
			Assert.True(page.ShowOutageAtAGlance());
			Assert.Equal(new[] { typeof(CurrentOutagesContainer) }, Shown(page));
			Assert.Equal("<B>Outages</B> - " + Environment.MachineName, page.LeftHeaderTitle);
		}

		[Fact]
		public void AgentContainersBuildTheirHtmlFromTheAgentAndItsRows()
		{
			Session session = TestEnv.NewSession();
			TNTAELib.ITNTAgent4 agent = Agent(session);
			TestEnv.Sql(session, "INSERT INTO PELVAVIOComputers (PELVAVIOComputer) SELECT '" + agent.ItemName + "' WHERE NOT EXISTS (SELECT 1 FROM PELVAVIOComputers WHERE PELVAVIOComputer = '" + agent.ItemName + "')");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOInventory (PELVAVIOComputerIdx, PELVAVIOProductName, PELVAVIOProductPublisher, PELVAVIOProductVersion) SELECT PELVAVIOComputerIdx, 'Office Suite', 'Vendor', '12' FROM PELVAVIOComputers WHERE PELVAVIOComputer = '" + agent.ItemName + "'");

			string inventory = AtAGlanceTests.RowsetHtml(session, new AgentInventoryContainer(session, agent, null).Query);
			Assert.Contains("Office Suite", inventory);
			Assert.Contains("Publisher", inventory);

			string lastReport = agent.get_XML((int)PELVAVIOConstantsLib.PELVAVIOAgentXmlEnum.pelvavio_agent_xml_last_report);
			XmlDocument report = new XmlDocument();
			report.LoadXml(lastReport);
			string html = XmlHelper.Transform(lastReport, "res://tntlen.dll/script/elmAgentAtAGlance.xslt");
			Assert.Contains(report.SelectSingleNode("//@LastReport").Value, html);
		}

		[Fact]
		public void SystemInformationComparesAndTheConfigurationReportIsBuiltBehindTheCheck()
		{
			Session session = TestEnv.NewSession();
			TNTAELib.ITNTAgent4 agent = Agent(session);
			SystemInformationAtAGlance page = new SystemInformationAtAGlance();
			page.Session = session;
			page.Agent = agent;
			Assert.IsType<ProductExpired>(page.containers[0]);
			page.containers.Clear();
			page.AddContainers(session, page.Browser);
			Assert.Equal("SystemInformationContainer", page.containers[0].GetType().Name);

			// what CompareAgent_Thread does with a date of the agent's history
			string data = (string)agent.get_ConfigurationReportData("ReportData", null);
			((TNTCMNLib.ITNTItem)agent).set_Properties("ReportHistory", "<history><diff date='2026-01-01 10:00:00'>" + data + "</diff></history>");
			XmlDocument history = new XmlDocument();
			history.LoadXml((string)agent.get_ConfigurationReportData("ReportHistory", null));
			string date = DateTime.Parse(history.SelectSingleNode("/*/diff/@date").Value, System.Globalization.DateTimeFormatInfo.InvariantInfo).ToString("u").TrimEnd('Z');
			string merged, compared;
			session.GetXmlParser().MergeHistory(data, history.OuterXml, date, out merged);
			session.GetXmlParser().CompareContent(data, merged, out compared);
			XmlDocument comparison = new XmlDocument();
			comparison.LoadXml(compared);
			Assert.NotNull(comparison.SelectSingleNode("/*/Right"));

			AgentConfigurationReport report = new AgentConfigurationReport();
			report.Session = session;
			report.Agent = agent;
			Assert.IsType<ProductExpired>(report.containers[0]);
			TestEnv.AnswerNextMessageBox(System.Windows.Forms.DialogResult.OK);
			report.AddContainers(session, report.Browser);
			XmlDocument definition = new XmlDocument();
			definition.Load(System.IO.Path.Combine(TestEnv.Folder, "ELM", "elmAgentConfigurationReportDefinition.xml"));
			Assert.NotNull(definition.SelectSingleNode("/ConfigurationReport/agent[@name='" + agent.ItemName + "']"));
		}
	}
}
