using System;
using System.Linq;
using ELM.Common;
using ELM.Common.AtAGlance;
using ELM.Common.AtAGlance.Containers;
using ELM.Common.HTML;
using Xunit;
using PELVAVIOConstantsLib;

namespace ELMCommon.Tests
{
	public class AtAGlanceTests
	{
		[Fact]
		public void ServerAtAGlanceShowsProductExpiredFromItsStart()
		{
			ServerAtAGlance page = new ServerAtAGlance();
			page.Session = TestEnv.NewSession();

			Assert.Equal(2, page.containers.Count);
			Assert.IsType<ProductExpired>(page.containers[0]);
			Assert.IsType<PageFooter>(page.containers[1]);
		}

		static Type[] Containers(Session session)
		{
			ServerAtAGlance page = new ServerAtAGlance();
			page.Session = session;
			page.containers.Clear();
			page.AddContainers(session, page.Browser);
			return page.containers.ToArray().Select(c => c.GetType()).ToArray();
		}

		// The server's licence decides whether the alerts and the outages show: the stand-in answers the least
		// (no alert manager, usage type EVM); the fuller licence is set in its store.
		[Fact]
		public void ServerAtAGlanceContainersFollowTheServersLicenceBehindTheCheck()
		{
			Session session = TestEnv.NewSession();
			Assert.Equal(new[] { typeof(CurrentOutagesContainer), typeof(AgentStatusContainer), typeof(DatabaseStatusContainer), typeof(ELMStatusContainer) }, Containers(session));
			Assert.Contains("available only in ELM Enterprise Manager", new CurrentOutagesContainer(session, null).NoDataMessage);

			session.ITNTSession.set_Properties(PELVAVIOPropertyIdEnum.PELVAVIOProperty_HasAM, true);
			session.ITNTSession.set_Properties(PELVAVIOPropertyIdEnum.pelvavio_prop_License_Usage_Type, "EEM");
			try
			{
				Assert.Equal(new[] { typeof(CurrentOutagesContainer), typeof(CurrentAlertsContainer), typeof(AgentStatusContainer), typeof(DatabaseStatusContainer), typeof(ELMStatusContainer) }, Containers(session));
				Assert.Equal("No current application or server outages to report", new CurrentOutagesContainer(session, null).NoDataMessage);
			}
			finally
			{
				session.ITNTSession.set_Properties(PELVAVIOPropertyIdEnum.PELVAVIOProperty_HasAM, null);
				session.ITNTSession.set_Properties(PELVAVIOPropertyIdEnum.pelvavio_prop_License_Usage_Type, null);
			}
		}
	}
}
