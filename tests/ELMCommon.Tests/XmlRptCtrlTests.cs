using System;
using System.Data;
using System.Threading;
using ELM.Common;
using ELM.Common.Database;
using Xunit;

namespace ELMCommon.Tests
{
	public class XmlRptCtrlTests
	{
		// A query's rows come back typed and renamed as its fields name them (what report sections and chart data sets get).
		[Fact]
		public void QueryResultSetIsTypedAndRenamed()
		{
			Session session = TestEnv.NewSession();
			TestEnv.Sql(session, "INSERT INTO PELVAVIOEvents (PELVAVIOComputer, PELVAVIOEventId, PELVAVIOMessage) VALUES ('TYPEDHOST', 4711, 'Disk full')");
			TestEnv.Sql(session, "INSERT INTO PELVAVIOEvents (PELVAVIOComputer, PELVAVIOEventId, PELVAVIOMessage) VALUES ('TYPEDHOST', NULL, 'No id')");

			DataSet dataSet = null;
			ManualResetEvent done = new ManualResetEvent(false);
			Query query = new Query(session, "SELECT PELVAVIOEventId, PELVAVIOMessage FROM PELVAVIOEvents WHERE PELVAVIOComputer = 'TYPEDHOST' ORDER BY PELVAVIOEventId DESC");
			query.QueryCompleted += delegate(object sender, QueryEventArgs e) { dataSet = e.dataSetResults; done.Set(); };
			query.Start();

			Assert.True(done.WaitOne(30000));
			DataTable table = dataSet.Tables[0];
			Assert.Equal("EventId", table.Columns[0].ColumnName);
			Assert.Equal(typeof(int), table.Columns[0].DataType);
			Assert.Equal("Message", table.Columns[1].ColumnName);
			Assert.Equal(typeof(string), table.Columns[1].DataType);
			Assert.Equal(4711, table.Rows[0]["EventId"]);
			Assert.Equal("Disk full", table.Rows[0]["Message"]);
			Assert.Equal(DBNull.Value, table.Rows[1]["EventId"]);
		}
	}
}
