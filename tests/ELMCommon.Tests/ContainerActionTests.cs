using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ELM.Common;
using ELM.Common.AtAGlance.Containers;
using ELM.Common.Database;
using ELM.Common.HTML;
using Xunit;

namespace ELMCommon.Tests
{
	public class ContainerActionTests
	{
		// The table row the user right-clicked: only its rowIndex is read.
		class SelectedRow : RealProxy
		{
			readonly int m_rowIndex;
			public SelectedRow(int rowIndex) : base(typeof(mshtml.DispHTMLTableRow)) { m_rowIndex = rowIndex; }
			public override IMessage Invoke(IMessage msg)
			{
				IMethodCallMessage call = (IMethodCallMessage)msg;
				return new ReturnMessage(call.MethodName == "get_rowIndex" ? (object)m_rowIndex : null, null, 0, call.LogicalCallContext, call);
			}
		}

		// Loads the container's rows as its query thread does and selects the first data row.
		static void SelectFirstRow(RowsetTable table)
		{
			ManualResetEvent done = new ManualResetEvent(false);
			Query query = new Query(table.Session, table.Query);
			query.QueryCompleted += delegate(object sender, QueryEventArgs e) { table.m_xmlDataDocument = e.dataSetXml; done.Set(); };
			query.Start();
			Assert.True(done.WaitOne(30000));
			typeof(RowsetTable).GetField("m_pIHTMLTableRowSelected", BindingFlags.NonPublic | BindingFlags.Instance)
				.SetValue(table, new SelectedRow(2).GetTransparentProxy());
		}

		static string Scalar(Session session, string sql)
		{
			string xml;
			long count;
			ELM.Common.Database.Utils.ExecuteQuery(session.ITNTDatabase, sql, out xml, out count);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			XmlNode value = doc.SelectSingleNode("//TNTROW/@*");
			return value == null ? null : value.Value;
		}

		// Runs an outage menu item's handler as its click does, answering Yes to its question. The handler then refreshes the
		// table, which needs the browser's document: Mono's WebBrowser holds none, so the refresh stops there.
		static void Choose(CurrentOutagesContainer outages, string handler)
		{
			TestEnv.AnswerNextMessageBox(DialogResult.Yes);
			TargetInvocationException stop = Assert.Throws<TargetInvocationException>(() => typeof(CurrentOutagesContainer).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(outages, new object[] { null, EventArgs.Empty }));
			Assert.IsType<Exception>(stop.InnerException);
			Assert.Equal("Cannot create html elements until the DocumentCompleted event is fired.", stop.InnerException.Message);
		}

		[Fact]
		public void CloseAnAlertAndAllAlertsOnTheDatabase()
		{
			Session session = TestEnv.NewSession();
			TestEnv.Sql(session, "INSERT INTO PELVAVIOAlerts (PELVAVIOType, PELVAVIOComputer, PELVAVIOSource, PELVAVIOEventId, PELVAVIOMessage, PELVAVIOTimeGenerated, PELVAVIOStatus) VALUES ('E', 'CLOSEHOST', 'Disk', 11, 'Disk failing', datetime('now', '+1 hour'), 0)");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOAlerts (PELVAVIOType, PELVAVIOComputer, PELVAVIOSource, PELVAVIOEventId, PELVAVIOMessage, PELVAVIOTimeGenerated, PELVAVIOStatus) VALUES ('W', 'OTHERHOST', 'Net', 12, 'Link down', datetime('now'), 0)");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOAlerts (PELVAVIOType, PELVAVIOComputer, PELVAVIOSource, PELVAVIOEventId, PELVAVIOMessage, PELVAVIOTimeGenerated, PELVAVIOStatus) VALUES ('E', 'CLOSEHOST', 'Memory', 11, 'Memory low', datetime('now', '-1 hour'), 0)");

			CurrentAlertsContainer alerts = new CurrentAlertsContainer(session, null);
			SelectFirstRow(alerts);
			// Closing refreshes the table, which throws here (see Choose): the user is told, not left guessing.
			System.Collections.Generic.List<string> shown = TestEnv.AnswerMessageBoxes(DialogResult.OK);
			alerts.CloseCurrentlySelectedAlert();
			Assert.Equal(new[] { "Error" }, shown);
			Assert.Equal("1", Scalar(session, "SELECT PELVAVIOStatus FROM PELVAVIOAlerts WHERE PELVAVIOSource = 'Disk'"));
			Assert.Equal("0", Scalar(session, "SELECT PELVAVIOStatus FROM PELVAVIOAlerts WHERE PELVAVIOComputer = 'OTHERHOST'"));
			Assert.Equal("0", Scalar(session, "SELECT PELVAVIOStatus FROM PELVAVIOAlerts WHERE PELVAVIOSource = 'Memory'"));

			TestEnv.AnswerMessageBoxes(DialogResult.Yes, DialogResult.OK);
			alerts.CloseAllOpenAlerts();
			Assert.Equal("0", Scalar(session, "SELECT count(*) FROM PELVAVIOAlerts WHERE PELVAVIOStatus = 0"));
		}

		[Fact]
		public void RemoveAndCloseAnOutageOnTheDatabase()
		{
			Session session = TestEnv.NewSession();
			TestEnv.Sql(session, "INSERT INTO PELVAVIOComputers (PELVAVIOComputer) VALUES ('AAAOUTAGE')");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOInventory (PELVAVIOComputerIdx, PELVAVIOProductName, PELVAVIOProductVersion) SELECT PELVAVIOComputerIdx, 'Web', '2' FROM PELVAVIOComputers WHERE PELVAVIOComputer = 'AAAOUTAGE'");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOOutage (PELVAVIOInventoryIdx, PELVAVIOStartTime, PELVAVIOReason) SELECT PELVAVIOInventoryIdx, '2026-02-03 04:05:06', 'Stopped' FROM PELVAVIOInventory WHERE PELVAVIOProductName = 'Web'");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOOutage (PELVAVIOInventoryIdx, PELVAVIOStartTime, PELVAVIOReason) SELECT PELVAVIOInventoryIdx, '2026-02-04 04:05:06', 'Crashed' FROM PELVAVIOInventory WHERE PELVAVIOProductName = 'Web'");
			const string open = "SELECT count(*) FROM PELVAVIOOutage WHERE PELVAVIOStopTime IS NULL AND PELVAVIOReason IN ('Stopped', 'Crashed')";
			CurrentOutagesContainer outages = new CurrentOutagesContainer(session, null);

			SelectFirstRow(outages);
			Choose(outages, "OnCloseMenuItem");
			Assert.Equal("1", Scalar(session, open));
			Assert.Equal("Stopped", Scalar(session, "SELECT PELVAVIOReason FROM PELVAVIOOutage WHERE PELVAVIOStopTime IS NULL AND PELVAVIOReason IN ('Stopped', 'Crashed')"));

			SelectFirstRow(outages);
			Choose(outages, "OnDeleteMenuItem");
			Assert.Equal("0", Scalar(session, open));
			Assert.Equal("1", Scalar(session, "SELECT count(*) FROM PELVAVIOOutage WHERE PELVAVIOReason = 'Crashed'"));
		}
	}
}
