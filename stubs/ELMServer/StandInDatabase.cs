// Stand-in for the ELM server's database objects (TNTRE Database, SQL query): the code's SQL runs
// on a SQLite file, the environment variable ELM_DATABASE, created from ELMServer.sql when missing.
using System;
using System.IO;

namespace ELMServer
{
	public class StandInDatabase
	{
		public static string FileName
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("ELM_DATABASE");
				return string.IsNullOrEmpty(file) ? Path.Combine(Path.GetTempPath(), "ELM.db") : file;
			}
		}

		public static string ConnectionString
		{
			get { return "Data Source=" + FileName; }
		}

		public static DateTime LastWritten
		{
			get { return File.Exists(FileName) ? File.GetLastWriteTime(FileName) : DateTime.Now; }
		}
	}
}
