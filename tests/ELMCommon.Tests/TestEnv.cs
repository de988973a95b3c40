using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ELM.Common;

namespace ELMCommon.Tests
{
	// The parts read %TEMP%, %APPDATA% and the stand-in's ELM_DATABASE: each test run gets its own.
	// Shared with tests/ELMReports.Tests, which compiles this file too.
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

		// Runs SQL on the stand-in's database and gives back its TNTROW rows.
		public static XmlNodeList Rows(Session session, string sql)
		{
			XmlDocument doc = new XmlDocument();
			lock (session.ITNTDatabase)
			{
				Sql(session, sql);
				doc.LoadXml(session.ITNTDatabase.XML);
			}
			return doc.SelectNodes("//TNTROW");
		}

		// Answers the modal MessageBox that the code shows with the given button.
		public static void AnswerNextMessageBox(DialogResult answer)
		{
			AnswerMessageBoxes(answer);
		}

		// Answers the modal boxes the code shows, one after another, with the given buttons; gives back their captions.
		public static System.Collections.Generic.List<string> AnswerMessageBoxes(params DialogResult[] answers)
		{
			System.Collections.Generic.List<Form> answered = new System.Collections.Generic.List<Form>();
			System.Collections.Generic.List<string> captions = new System.Collections.Generic.List<string>();
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal && !answered.Contains(form))
					{
						answered.Add(form);
						captions.Add(form.Text);
						form.DialogResult = answers[answered.Count - 1];
						if (answered.Count == answers.Length)
							timer.Stop();
						return;
					}
				}
			};
			timer.Start();
			return captions;
		}
	}
}
