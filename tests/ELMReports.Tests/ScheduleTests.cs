using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using ELM.Common;
using ELMCommon.Tests;
using ELM.Common.Database;
using ELM.Reports.CustomReports;
using ELM.Reports.CustomReports.ReportSchedule;
using ELM.Reports.CustomReports.ReportSchedule.Containers;
using PELVAVIO.Tpf.Reports;
using Xunit;

namespace ELMReports.Tests
{
	public class ScheduleTests
	{
		// A schedule that runs once, now, for a saved report.
		static Schedule DueSchedule(Session session, ReportDefinition report)
		{
			Schedule schedule = Schedule.New(session, report.Id);
			schedule.Definition.Frequency = ScheduleTypeEnum.Once;
			DateTime now = DateTime.Now.AddMinutes(-1);
			schedule.Definition.RunOnDay = now.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
			schedule.Definition.RunAtTime = now.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
			return schedule;
		}

		static string Status(Session session, Guid scheduleIdx)
		{
			XmlNodeList rows = TestEnv.Rows(session, "SELECT PELVAVIOScheduleStatus FROM PELVAVIOReportSchedules WHERE PELVAVIOScheduleIdx = '" + scheduleIdx + "'");
			return rows.Count == 0 ? null : rows[0].Attributes["ScheduleStatus"].Value;
		}

		[Fact]
		public void ScheduleIsStoredListedRunAndDeleted()
		{
			Session session = TestEnv.NewSession();
			ReportDefinition report = ReportTests.SavedDefinition(session, "Scheduled " + Guid.NewGuid());
			Schedule schedule = DueSchedule(session, report);
			schedule.SetFile(Path.Combine(TestEnv.Folder, "%ReportName%"));
			schedule.Definition.Delivery.DeliveryFormat = Formats.Csv;
			Assert.True(schedule.StoreScheduleData(session));

			ArrayList due;
			Assert.True(Schedule.GetArrayListOfReportsScheduledToRun(session, out due));
			Schedule stored = null;
			foreach (Schedule s in due)
				if (s.ScheduleIDX == schedule.ScheduleIDX)
					stored = s;
			Assert.NotNull(stored);
			Assert.True(stored.ScheduledToRunAtDateTime <= DateTime.Now);
			Assert.Equal(ScheduleDeliveryType.File, stored.Definition.Delivery.DeliveryType);

			ScheduleList list = new ScheduleList();
			list.AddContainers(session, list.Browser);
			Assert.Contains(list.containers.ToArray(), c => c is ScheduledReportScheduleContainer);
			Assert.Contains(list.containers.ToArray(), c => c is CompletedReportScheduleContainer);

			Assert.True(stored.RunReportSchedule(session));
			Assert.Equal("Completed", Status(session, schedule.ScheduleIDX));
			Assert.True(File.Exists(Path.Combine(TestEnv.Folder, report.Name + ".csv")));
			XmlNodeList result = TestEnv.Rows(session, "SELECT PELVAVIOScheduleResult FROM PELVAVIOReportSchedules WHERE PELVAVIOScheduleIdx = '" + schedule.ScheduleIDX + "'");
			Assert.Contains(report.Name, result[0].Attributes["ScheduleResult"].Value);

			Assert.True(Schedule.DeleteResult(session, schedule.ScheduleIDX));
			Assert.Null(Status(session, schedule.ScheduleIDX));
		}

		[Fact]
		public void RunThatCannotDeliverItsFileIsReportedAsFailed()
		{
			Session session = TestEnv.NewSession();
			ReportDefinition report = ReportTests.SavedDefinition(session, "Undelivered " + Guid.NewGuid());
			Schedule schedule = DueSchedule(session, report);
			// The delivery folder is taken by a file, so the report cannot be written there.
			Directory.CreateDirectory(TestEnv.Folder);
			string blocked = Path.Combine(TestEnv.Folder, "blocked " + Guid.NewGuid());
			File.WriteAllText(blocked, "");
			schedule.SetFile(Path.Combine(blocked, "%ReportName%"));
			schedule.Definition.Delivery.DeliveryFormat = Formats.Csv;
			Assert.True(schedule.StoreScheduleData(session));

			Assert.False(schedule.RunReportSchedule(session));
			Assert.Equal("Completed", Status(session, schedule.ScheduleIDX));
			Assert.True(Schedule.DeleteResult(session, schedule.ScheduleIDX));
		}

		[Fact]
		public void WeeklyAndMonthlySchedulesRunNextOnTheirDayNotLaterToday()
		{
			Session session = TestEnv.NewSession();
			DateTime tomorrow = DateTime.Today.AddDays(1);
			Schedule schedule = Schedule.New(session, Guid.NewGuid());
			// The run time is later today, but today is not a run day.
			schedule.Definition.RunAtTime = DateTime.Today.AddHours(23).AddMinutes(59).ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
			schedule.Definition.Frequency = ScheduleTypeEnum.Weekly;
			schedule.Definition.RunOnMonday = tomorrow.DayOfWeek == DayOfWeek.Monday;
			schedule.Definition.RunOnTuesday = tomorrow.DayOfWeek == DayOfWeek.Tuesday;
			schedule.Definition.RunOnWednesday = tomorrow.DayOfWeek == DayOfWeek.Wednesday;
			schedule.Definition.RunOnThursday = tomorrow.DayOfWeek == DayOfWeek.Thursday;
			schedule.Definition.RunOnFriday = tomorrow.DayOfWeek == DayOfWeek.Friday;
			schedule.Definition.RunOnSaturday = tomorrow.DayOfWeek == DayOfWeek.Saturday;
			schedule.Definition.RunOnSunday = tomorrow.DayOfWeek == DayOfWeek.Sunday;
			DateTime next;
			Assert.True(schedule.GetNextScheduleDateTime(out next));
			Assert.Equal(tomorrow, next.Date);

			schedule.Definition.Frequency = ScheduleTypeEnum.Monthly;
			schedule.Definition.RunOnDay = tomorrow.Day.ToString();
			Assert.True(schedule.GetNextScheduleDateTime(out next));
			Assert.Equal(tomorrow, next.Date);
		}

		[Fact]
		public void StoredResultKeepsTheSecondsOfItsTimes()
		{
			ScheduleResult result = new ScheduleResult();
			result.Started = new DateTime(2026, 3, 4, 10, 15, 12);
			result.Finished = new DateTime(2026, 3, 4, 10, 15, 47);
			ScheduleResult read = ScheduleResult.FromXml(result.ToXml());
			Assert.Equal(result.Started, read.Started);
			Assert.Equal(TimeSpan.FromSeconds(35), read.TimeUsed);
		}

		[Fact]
		public void ScheduleDialogStoresANewScheduleAndEditsIt()
		{
			Session session = TestEnv.NewSession();
			ReportDefinition report = ReportTests.SavedDefinition(session, "Dialog " + Guid.NewGuid());
			string byReport = "SELECT PELVAVIOScheduleIdx FROM PELVAVIOReportSchedules WHERE PELVAVIOReportIdx = '" + report.Id + "'";

			// The dialog starts from the last stored delivery: make it one that needs no more input.
			ELM.Common.Utils.PersonalSettings.Item("ScheduleDelivery").Value = ScheduleDeliveryType.Database.ToString();
			ELM.Common.Utils.PersonalSettings.Item("UseSmtpAuthentication").Value = bool.FalseString;
			ScheduleDialog dialog = new ScheduleDialog(session, true, false, PELVAVIODateRange.NoChange);
			dialog.New(session, report.Id);
			dialog.btnNext.PerformClick();
			dialog.btnFinish.PerformClick();
			XmlNodeList rows = TestEnv.Rows(session, byReport);
			Assert.Single(rows);
			Guid scheduleIdx = new Guid(rows[0].Attributes["ScheduleIdx"].Value);
			Assert.Equal(dialog.ScheduleIdx, scheduleIdx);

			ScheduleDialog edit = new ScheduleDialog(session, true, false, PELVAVIODateRange.NoChange);
			edit.Edit(session, scheduleIdx);
			Assert.Equal(report.Id, edit.ReportIdx);
			edit.btnFinish.PerformClick();
			Assert.Single(TestEnv.Rows(session, byReport));
		}

		[Fact]
		public void MonthlyScheduleOpensForEditingUnderADayFirstCulture()
		{
			Session session = TestEnv.NewSession();
			ReportDefinition report = ReportTests.SavedDefinition(session, "Monthly " + Guid.NewGuid());
			Schedule schedule = Schedule.New(session, report.Id);
			schedule.Definition.Frequency = ScheduleTypeEnum.Monthly;
			schedule.Definition.RunOnDay = "20";
			schedule.Definition.RunAtTime = "10:00";
			Assert.True(schedule.StoreScheduleData(session));

			System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
			try
			{
				ScheduleDialog edit = new ScheduleDialog(session, true, false, PELVAVIODateRange.NoChange);
				edit.Edit(session, schedule.ScheduleIDX);
				Assert.Equal(report.Id, edit.ReportIdx);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void StoredDeliveryBecomesTheNextSchedulesDefault()
		{
			Session session = TestEnv.NewSession();
			ReportDefinition report = ReportTests.SavedDefinition(session, "Defaults " + Guid.NewGuid());
			Schedule schedule = DueSchedule(session, report);
			schedule.SetSendTo("ops@example.com", "mail.example.com", "elm@example.com");
			schedule.Definition.Delivery.UseSmtpAuthentication = true;
			Assert.True(schedule.StoreScheduleData(session));

			ScheduleDelivery next = ScheduleDelivery.New();
			Assert.Equal(ScheduleDeliveryType.Email, next.DeliveryType);
			Assert.Equal("mail.example.com", next.EmailServer);
			Assert.True(next.UseSmtpAuthentication);
		}

		// Takes one mail on a port of this machine, as an SMTP server does, and gives back what was sent.
		static string ReceiveOneMail(TcpListener listener)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				StreamWriter writer = new StreamWriter(stream, Encoding.ASCII);
				writer.NewLine = "\r\n";
				writer.AutoFlush = true;
				writer.WriteLine("220 localhost");
				StringBuilder mail = new StringBuilder();
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.StartsWith("EHLO") || line.StartsWith("HELO"))
						writer.WriteLine("250 localhost");
					else if (line == "DATA")
					{
						writer.WriteLine("354 go on");
						while ((line = reader.ReadLine()) != null && line != ".")
							mail.AppendLine(line);
						writer.WriteLine("250 queued");
					}
					else if (line == "QUIT")
					{
						writer.WriteLine("221 bye");
						break;
					}
					else
						writer.WriteLine("250 ok");
				}
				return mail.ToString();
			}
		}

		// Runs a stored schedule as the scheduler's program does, in a domain of its own: the mail client reads its
		// port from the program's configuration (the schedule names the SMTP server alone), which Mono reads once a domain.
		public class ScheduleRun : MarshalByRefObject
		{
			public bool Run(Guid scheduleIdx)
			{
				try
				{
					Session session = new Session();
					session.Server = "localhost";
					ArrayList due;
					Schedule.GetArrayListOfReportsScheduledToRun(session, out due);
					foreach (Schedule s in due)
						if (s.ScheduleIDX == scheduleIdx)
							return s.RunReportSchedule(session);
					return false;
				}
				finally
				{
					CalbeNia.ELM.PELVAVIOTrace.StopTracerThread();
				}
			}
		}

		[Fact]
		public void ScheduledRunIsMailedAsPdfToTheSmtpServer()
		{
			Session session = TestEnv.NewSession();
			ReportDefinition report = ReportTests.SavedDefinition(session, "Mailed " + Guid.NewGuid());
			Schedule schedule = DueSchedule(session, report);
			schedule.SetSendTo("ops@example.com", "127.0.0.1", "elm@example.com");
			schedule.Definition.Delivery.DeliveryFormat = Formats.Pdf;
			Assert.True(schedule.StoreScheduleData(session));

			// A free port of this machine, set as the SMTP port (system.net/mailSettings/smtp/network) of the program's configuration.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			AppDomainSetup setup = new AppDomainSetup();
			setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
			setup.ConfigurationFile = Path.Combine(TestEnv.Folder, "mail.config");
			File.WriteAllText(setup.ConfigurationFile, "<configuration><system.net><mailSettings><smtp><network port='" + ((IPEndPoint)listener.LocalEndpoint).Port + "' /></smtp></mailSettings></system.net></configuration>");
			AppDomain program = AppDomain.CreateDomain("scheduler", null, setup);

			string mail = null;
			Thread server = new Thread(() => mail = ReceiveOneMail(listener));
			server.IsBackground = true;
			server.Start();
			try
			{
				ScheduleRun run = (ScheduleRun)program.CreateInstanceAndUnwrap(typeof(ScheduleRun).Assembly.FullName, typeof(ScheduleRun).FullName);
				Assert.True(run.Run(schedule.ScheduleIDX));
				Assert.True(server.Join(30000));
			}
			finally
			{
				AppDomain.Unload(program);
			}
			listener.Stop();

			Assert.Contains("ops@example.com", mail);
			Assert.Contains(report.Name, mail);
			Assert.Contains("Content-Disposition: attachment", mail, StringComparison.OrdinalIgnoreCase);
			Assert.Contains("JVBERi0", mail);
		}

		[Fact]
		public void SchedulerResetsInterruptedRuns()
		{
			Session session = TestEnv.NewSession();
			ReportDefinition report = ReportTests.SavedDefinition(session, "Interrupted " + Guid.NewGuid());
			Schedule schedule = DueSchedule(session, report);
			schedule.SetNone();
			Assert.True(schedule.StoreScheduleData(session));
			lock (session.ITNTDatabase)
			{
				session.ITNTDatabase.SQLQuery = "UPDATE PELVAVIOReportSchedules SET PELVAVIOScheduleStatus = 'Running' WHERE PELVAVIOScheduleIdx = '" + schedule.ScheduleIDX + "'";
				session.ITNTDatabase.Execute();
			}

			Scheduler scheduler = new Scheduler();
			scheduler.Start();
			try
			{
				Thread.Sleep(3000);
				Assert.Equal("Scheduled", Status(session, schedule.ScheduleIDX));
			}
			finally
			{
				scheduler.Stop();
			}
		}
	}
}
