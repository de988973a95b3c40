using System;
using System.IO;
using System.Net;
using Mono.Data.Sqlite;
using Xunit;

namespace ELM.WebViewer.Tests
{
	[Collection("WebViewer")]
	public class SummaryAndSearchTests
	{
		readonly WebViewerHost m_host;

		public SummaryAndSearchTests(WebViewerHost host)
		{
			m_host = host;
		}

		string Fetch(string path)
		{
			string page = m_host.Fetch(path);
			Assert.True(m_host.Status == HttpStatusCode.OK, path + ": " + m_host.Status + "\n" + page + "\n" + m_host.Log);
			return page;
		}

		void AddEvent(string computer, string message)
		{
			using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(m_host.Root, "elm.db")))
			{
				c.Open();
				using (SqliteCommand cmd = new SqliteCommand("INSERT INTO PELVAVIOEvents (PELVAVIOType, PELVAVIOTimeGenerated, PELVAVIOComputer, PELVAVIOMessage) VALUES ('E', @t, @c, @m)", c))
				{
					cmd.Parameters.AddWithValue("@t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
					cmd.Parameters.AddWithValue("@c", computer);
					cmd.Parameters.AddWithValue("@m", message);
					cmd.ExecuteNonQuery();
				}
			}
		}

		// The status panels are formatted by 003's ELMMMC.xslt: the database's row counts and the server's open alerts.
		[Fact]
		public void SummaryStatusPanelsShowRowCountsAndOpenAlerts()
		{
			Fetch("default.aspx?scope");
			string page = Fetch("Summary.aspx");
			Assert.Contains("<td>PELVAVIOEvents</td>", page);
			Assert.Contains("<td>openAlerts</td>", page);
		}

		// The page decodes the query string before the server splits it: a Boolean & stays in the searched value.
		[Fact]
		public void EventSearchKeepsABooleanAnd()
		{
			Fetch("default.aspx?scope");
			AddEvent("ANDHOST", "Quasar alone");
			AddEvent("ANDHOST", "Quasar nothere");
			string results = Fetch("default.aspx?TypeE=1&Computer=ANDHOST&Message=Quasar%26nothere&MaxEvents=100&xml=&NOSORT=1&MenuAction=5320");
			Assert.Contains("Quasar nothere", results);
			Assert.DoesNotContain("Quasar alone", results);
		}
	}
}
