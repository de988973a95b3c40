using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using ELM.Common;
using ELM.Common.Database;
using Xunit;
using Utils = ELM.Common.Database.Utils;

namespace ELMCommon.Tests
{
	public class SessionQueryTests
	{
		[Fact]
		public void SessionServerAndConnectionStringChangesRedirectIt()
		{
			Session session = TestEnv.NewSession();
			TNTCMNLib.ITNTSession3 first = session.ITNTSession;
			session.Server = "localhost";
			Assert.Same(first, session.ITNTSession);
			session.Server = Environment.MachineName;
			Assert.NotSame(first, session.ITNTSession);
			session.Server = "no-such-server.invalid";
			Assert.False(session.Connected);

			session = TestEnv.NewSession();
			session.ConnectionString = "Data Source=elsewhere;Initial Catalog=Archive";
			Assert.False(session.IsPrimaryDatabase);
			session.ConnectionString = (string)session.ITNTSession.get_Properties(PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.tntpiPDConnectionString);
			Assert.True(session.IsPrimaryDatabase);
			Assert.Equal("PrimaryDatabaseConnectionString", session.ConnectionString);
		}

		[Fact]
		public void QueryRunsTheSqlOnItsThreadAndBringsRowsAsXmlAndDataSet()
		{
			Session session = TestEnv.NewSession();
			TestEnv.Sql(session, "INSERT INTO PELVAVIOComputers (PELVAVIOComputer) VALUES ('QUERYHOST')");

			string xml = null;
			DataSet dataSet = null;
			int threadId = 0;
			ManualResetEvent done = new ManualResetEvent(false);
			Query query = new Query(session, "SELECT PELVAVIOComputer FROM PELVAVIOComputers WHERE PELVAVIOComputer = 'QUERYHOST'");
			query.QueryCompleted += delegate(object sender, QueryEventArgs e)
			{
				xml = e.dataSetXml.OuterXml;
				dataSet = e.dataSetResults;
				threadId = Thread.CurrentThread.ManagedThreadId;
				done.Set();
			};
			query.Start();

			Assert.True(done.WaitOne(30000));
			Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, threadId);
			Assert.Contains("<TNTROW", xml);
			Assert.Contains("QUERYHOST", xml);
			Assert.Equal("QUERYHOST", dataSet.Tables[0].Rows[0]["Computer"]);
		}

		[Fact]
		public void QueryWithBadSqlAnswersTheNoDataRow()
		{
			Session session = TestEnv.NewSession();
			string xml = null;
			ManualResetEvent done = new ManualResetEvent(false);
			Query query = new Query(session, "SELECT Nothing FROM NoSuchTable");
			query.QueryCompleted += delegate(object sender, QueryEventArgs e) { xml = e.dataSetXml.OuterXml; done.Set(); };
			query.Start();

			Assert.True(done.WaitOne(30000));
			Assert.Contains("Error=\"No data to report.\"", xml);
		}

		[Fact]
		public void UtilsExecuteAndValidateQueriesOnTheDatabase()
		{
			Session session = TestEnv.NewSession();
			TestEnv.Sql(session, "INSERT INTO PELVAVIOComputers (PELVAVIOComputer) VALUES ('UTILSHOST')");

			string xml;
			long count;
			Assert.True(Utils.ExecuteQuery(session.ITNTDatabase, "SELECT PELVAVIOComputer FROM PELVAVIOComputers WHERE PELVAVIOComputer = 'UTILSHOST'", out xml, out count));
			Assert.Contains("UTILSHOST", xml);
			Assert.Equal(1L, count);

			string message;
			Assert.True(Utils.IsSQLQueryValid(session, "SELECT PELVAVIO_TOP_CLAUSE PELVAVIOComputer FROM PELVAVIOComputers", out message));
			Assert.False(Utils.IsSQLQueryValid(session, "SELECT Nothing FROM NoSuchTable", out message));
			Assert.NotEqual(string.Empty, message);
		}

		[Fact]
		public void TransformTNTXMLtoDataSetNamesTheColumns()
		{
			string xml = "<TNTROWSET><TNTROW PELVAVIOComputer='HOST' PDSource='Disk' /></TNTROWSET>";
			DataSet dataSet = null;

			Assert.True(Utils.TransformTNTXMLtoDataSet(ref xml, "PELVAVIOComputer:3;PDSource:3", ref dataSet));
			Assert.Equal("Computer", dataSet.Tables[0].Columns[0].ColumnName);
			Assert.Equal("Source", dataSet.Tables[0].Columns[1].ColumnName);
			Assert.Equal("HOST", dataSet.Tables[0].Rows[0]["Computer"]);

			string empty = " ";
			Assert.False(Utils.TransformTNTXMLtoDataSet(ref empty, null, ref dataSet));
		}

		[Fact]
		public void CacheManagerKeepsAndDeletesItems()
		{
			Assert.NotNull(TestEnv.Folder);
			string file = CacheManager.Add("cache-test", "<TNTROWSET />");
			Assert.True(File.Exists(file));
			Assert.StartsWith(TestEnv.Folder, file.Replace('\\', '/'));

			CacheManager.Delete("cache-test");
			Assert.False(File.Exists(file));
			Assert.Null(CacheManager.Get("cache-test"));
			Assert.True(CacheManager.IsExpired("cache-test"));
		}

		[Fact]
		public void CacheManagerCleanerRunsAgainAfterAStopAndStart()
		{
			FieldInfo thread = typeof(CacheManager).GetField("s_CacheManagerThread", BindingFlags.NonPublic | BindingFlags.Static);
			CacheManager.Start();
			CacheManager.Stop();
			CacheManager.Start();
			try
			{
				Thread.Sleep(500);
				Assert.True(((Thread)thread.GetValue(null)).IsAlive);
			}
			finally
			{
				CacheManager.Stop();
			}
		}
	}
}
