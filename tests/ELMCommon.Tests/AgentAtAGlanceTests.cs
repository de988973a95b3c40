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

			page.containers.Clear();
			Assert.True(page.ShowNormalAgentAtAGlance());
			Assert.Contains(typeof(CurrentOutagesContainer), Shown(page));
			Assert.Contains(typeof(AgentLastReportContainer), Shown(page));
			foreach (HtmlObject container in page.containers.OfType<HtmlObject>().Where(c => c is AgentLastReportContainer || c is AgentDashboardContainer))
			{
				container.CreateMenu(null, EventArgs.Empty);
				Assert.Contains(container.ContextMenuStrip.Items.Cast<System.Windows.Forms.ToolStripItem>(), item => item.Text == "Agent Properties");
			}

			page.containers.Clear();
			Assert.True(page.ShowInventoryAtAGlance());
			Assert.Equal(new[] { typeof(AgentInventoryOSContainer), typeof(AgentInventoryContainer) }, Shown(page));

			page.containers.Clear();
			Assert.True(page.ShowOutageAtAGlance());
			Assert.Equal(new[] { typeof(CurrentOutagesContainer) }, Shown(page));
			Assert.Equal("<B>Outages</B> - " + Environment.MachineName, page.LeftHeaderTitle);
		}

		[Fact]
		public void AgentInventoryContainerQueriesTheAgentsOwnRows()
		{
			Session session = TestEnv.NewSession();
			TNTAELib.ITNTAgent4 agent = Agent(session);
			TestEnv.Sql(session, "INSERT INTO PELVAVIOComputers (PELVAVIOComputer) SELECT '" + agent.ItemName + "' WHERE NOT EXISTS (SELECT 1 FROM PELVAVIOComputers WHERE PELVAVIOComputer = '" + agent.ItemName + "')");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOComputers (PELVAVIOComputer) VALUES ('OTHERAGENT')");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOInventory (PELVAVIOComputerIdx, PELVAVIOProductName, PELVAVIOProductPublisher, PELVAVIOProductVersion) SELECT PELVAVIOComputerIdx, 'Office Suite', 'Vendor', '12' FROM PELVAVIOComputers WHERE PELVAVIOComputer = '" + agent.ItemName + "'");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOInventory (PELVAVIOComputerIdx, PELVAVIOProductName, PELVAVIOProductPublisher, PELVAVIOProductVersion) SELECT PELVAVIOComputerIdx, 'Other Suite', 'Vendor', '3' FROM PELVAVIOComputers WHERE PELVAVIOComputer = 'OTHERAGENT'");

			string inventory = string.Join(" ", TestEnv.Rows(session, new AgentInventoryContainer(session, agent, null).Query).Cast<XmlNode>().Select(r => r.OuterXml));
			Assert.Contains("Office Suite", inventory);
			Assert.DoesNotContain("Other Suite", inventory);
		}

		[Fact]
		public void SystemInformationAndTheConfigurationReportAreBuiltBehindTheCheck()
		{
			Session session = TestEnv.NewSession();
			TNTAELib.ITNTAgent4 agent = Agent(session);
			SystemInformationAtAGlance page = new SystemInformationAtAGlance();
			page.Session = session;
			page.Agent = agent;
			page.containers.Clear();
			page.AddContainers(session, page.Browser);
			Assert.Equal("SystemInformationContainer", page.containers[0].GetType().Name);

			AgentConfigurationReport report = new AgentConfigurationReport();
			report.Session = session;
			report.Agent = agent;
			TestEnv.AnswerNextMessageBox(System.Windows.Forms.DialogResult.OK);
			report.AddContainers(session, report.Browser);
			XmlDocument definition = new XmlDocument();
			definition.Load(System.IO.Path.Combine(TestEnv.Folder, "ELM", "elmAgentConfigurationReportDefinition.xml"));
			Assert.NotNull(definition.SelectSingleNode("/ConfigurationReport/agent[@name='" + agent.ItemName + "']"));
		}
	}
}
