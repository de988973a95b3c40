using System;
using System.IO;
using System.Xml;
using ELM.Common;

namespace ELMReports.Tests
{
	// The parts read %TEMP%, %APPDATA% and the stand-in's ELM_DATABASE: each test run gets its own.
	static class TestEnv
	{
		public static readonly string Folder = Path.Combine(Path.GetTempPath(), "ELMReports.Tests." + Guid.NewGuid().ToString("N"));

		static TestEnv()
		{
			Directory.CreateDirectory(Folder);
			Environment.SetEnvironmentVariable("TEMP", Folder);
			Environment.SetEnvironmentVariable("APPDATA", Folder);
			Environment.SetEnvironmentVariable("ELM_DATABASE", Path.Combine(Folder, "ELM.db"));
		}

		public static Session NewSession()
		{
			Session session = new Session();
			session.Server = "localhost";
			return session;
		}

		// Runs SQL on the stand-in's database and gives back its TNTROW rows.
		public static XmlNodeList Rows(Session session, string sql)
		{
			XmlDocument doc = new XmlDocument();
			lock (session.ITNTDatabase)
			{
				session.ITNTDatabase.SQLQuery = sql;
				session.ITNTDatabase.Execute();
				doc.LoadXml(session.ITNTDatabase.XML);
			}
			return doc.SelectNodes("//TNTROW");
		}
	}
}
