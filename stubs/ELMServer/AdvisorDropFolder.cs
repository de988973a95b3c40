// Stand-in for the ELM server's desktop notifications (ELM Advisor advise sinks). Events come
// from a drop folder, the environment variable ELM_NOTIFICATIONS: every file put there is read,
// one event a line "Type|Source|Category|EventID|User|Machine|Message" (Type: Error, Warning,
// Information, SuccessAudit, FailureAudit), sent to every advised sink and deleted.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using TNTCMNLib;

namespace ELMServer
{
	public static class AdvisorDropFolder
	{
		private static readonly List<ITNTELMAdvisorAdviseSink> s_sinks = new List<ITNTELMAdvisorAdviseSink>();
		private static Timer s_timer;

		public static void Advise(ITNTELMAdvisorAdviseSink sink)
		{
			lock (s_sinks)
			{
				if (!s_sinks.Contains(sink))
					s_sinks.Add(sink);
				if (s_timer == null)
					s_timer = new Timer(delegate { Poll(); }, null, 0, 500);
			}
		}

		public static void Unadvise(ITNTELMAdvisorAdviseSink sink)
		{
			lock (s_sinks)
			{
				s_sinks.Remove(sink);
				if (s_sinks.Count == 0 && s_timer != null)
				{
					s_timer.Dispose();
					s_timer = null;
				}
			}
		}

		/// <summary>Reads the drop folder once and sends its events to the advised sinks.</summary>
		public static void Poll()
		{
			string folder = Environment.GetEnvironmentVariable("ELM_NOTIFICATIONS");
			if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
				return;
			lock (s_sinks)
			{
				if (s_sinks.Count == 0)
					return;
				string[] files = Directory.GetFiles(folder);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					string[] lines;
					try
					{
						lines = File.ReadAllLines(file);
						File.Delete(file);
					}
					catch (IOException)
					{
						continue; // still being written: next time
					}
					foreach (string line in lines)
					{
						string eventData = ToEventData(line);
						if (eventData == null)
							continue;
						string message = eventData.Substring(eventData.LastIndexOf((char)3) + 1);
						foreach (ITNTELMAdvisorAdviseSink sink in s_sinks.ToArray())
						{
							try
							{
								sink.SendDesktopNotification(eventData, message);
							}
							catch (Exception)
							{
								s_sinks.Remove(sink); // the client is gone
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// "Type|Source|Category|EventID|User|Machine|Message" to the server's wire form: event type,
		/// time as OADate, source, category, event id, user, machine, is-alert, message, split by char 3.
		/// </summary>
		public static string ToEventData(string line)
		{
			string[] f = line.Split(new char[] { '|' }, 7);
			if (f.Length < 7)
				return null;
			string type;
			switch (f[0].Trim())
			{
				case "Error": type = "1"; break;
				case "Warning": type = "2"; break;
				case "SuccessAudit": type = "8"; break;
				case "FailureAudit": type = "16"; break;
				default: type = "4"; break;
			}
			int eventId;
			int.TryParse(f[3].Trim(), out eventId);
			string time = DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture);
			return string.Join(((char)3).ToString(), new string[] {
				type, time, f[1], f[2], eventId.ToString(CultureInfo.InvariantCulture), f[4], f[5], "1", f[6] });
		}
	}
}
