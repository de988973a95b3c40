using System;
using System.IO;
using System.Windows.Forms;
using ELM.Common;

namespace ELMCommon.Tests
{
	// The part reads %TEMP%, %APPDATA% and the stand-in's ELM_DATABASE: each test run gets its own.
	static class TestEnv
	{
		public static readonly string Folder = Path.Combine(Path.GetTempPath(), "ELMCommon.Tests." + Guid.NewGuid().ToString("N"));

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

		public static void Sql(Session session, string sql)
		{
			lock (session.ITNTDatabase)
			{
				session.ITNTDatabase.SQLQuery = sql;
				session.ITNTDatabase.Execute();
			}
		}

		// Answers the modal MessageBox that the code shows with the given button.
		public static void AnswerNextMessageBox(DialogResult answer)
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal)
					{
						timer.Stop();
						form.DialogResult = answer;
						return;
					}
				}
			};
			timer.Start();
		}
	}
}
