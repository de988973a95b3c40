// Stand-in for what the ELM agent of this machine reports to the server: its performance counters
// (PerfData, counter ids as the agent dashboard names them) and its configuration report
// (SystemInformation categories and the XSLT that shows one), read from this machine.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Security;
using System.Text;
using System.Threading;

namespace ELMServer
{
	public static class SystemInformation
	{
		/// <summary>One Category of a configuration report: rows of Item name/value, an Item status class (Added, Changed, Deleted) when compared.</summary>
		public const string XslTemplate =
@"<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>
  <xsl:param name='recursiveCategories'/>
  <xsl:param name='chkFilter'/>
  <xsl:template match='Category'>
    <table class='listview'>
      <tr><th colspan='2' style='text-align:left'><xsl:value-of select='@name'/></th></tr>
      <xsl:for-each select=""Item[$chkFilter = '' or contains($chkFilter, @status)]"">
        <tr class='{@status}'><td><xsl:value-of select='@name'/></td><td><xsl:value-of select='@value'/></td></tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>";

		private static string Item(string name, object value)
		{
			return string.Format("<Item name=\"{0}\" value=\"{1}\"/>", SecurityElement.Escape(name),
				SecurityElement.Escape(Convert.ToString(value, CultureInfo.InvariantCulture)));
		}

		public static string NoInformation()
		{
			return "<SystemInformation><Category name=\"No Information Available\"/></SystemInformation>";
		}

		/// <summary>This machine's configuration: operating system, computer, drives, network adapters.</summary>
		public static string Report()
		{
			StringBuilder xml = new StringBuilder();
			xml.AppendFormat("<SystemInformation localDate=\"{0}\">", DateTime.Now.ToString("s", CultureInfo.InvariantCulture));
			xml.Append("<Category name=\"Operating System\">");
			xml.Append(Item("Name", Environment.OSVersion.Platform)).Append(Item("Version", Environment.OSVersion.Version));
			xml.Append(Item("64-bit", Environment.Is64BitOperatingSystem)).Append(Item("Runtime", Environment.Version));
			xml.Append("</Category><Category name=\"Computer\">");
			xml.Append(Item("Name", Environment.MachineName)).Append(Item("Processors", Environment.ProcessorCount));
			xml.Append(Item("User", Environment.UserName)).Append(Item("Domain", Environment.UserDomainName));
			xml.Append("</Category><Category name=\"Drives\">");
			foreach (DriveInfo drive in DriveInfo.GetDrives())
				if (drive.IsReady && drive.DriveType == DriveType.Fixed)
					xml.Append(Item(drive.Name, string.Format("{0} MB, {1} MB free", drive.TotalSize >> 20, drive.AvailableFreeSpace >> 20)));
			xml.Append("</Category><Category name=\"Network Adapters\">");
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
				xml.Append(Item(nic.Name, nic.OperationalStatus));
			xml.Append("</Category></SystemInformation>");
			return xml.ToString();
		}

		private static string Counter(int id, string name, double value)
		{
			return string.Format("<counter id=\"{0}\" name=\"{1}\" value=\"{2}\"/>", id, name, value.ToString(CultureInfo.InvariantCulture));
		}

		private static long[] CpuTimes()
		{
			if (!File.Exists("/proc/stat"))
				return null;
			string[] f = File.ReadAllLines("/proc/stat")[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			long idle = long.Parse(f[4]), total = 0;
			for (int i = 1; i < f.Length; i++)
				total += long.Parse(f[i]);
			return new long[] { idle, total };
		}

		private static double MemInfo(string key)
		{
			if (File.Exists("/proc/meminfo"))
				foreach (string line in File.ReadAllLines("/proc/meminfo"))
					if (line.StartsWith(key + ":"))
						return double.Parse(line.Substring(key.Length + 1).Trim().Split(' ')[0], CultureInfo.InvariantCulture) * 1024;
			return 0;
		}

		/// <summary>This machine's counters as PerfData: processor, memory, logical disks, system, network.</summary>
		public static string Performance()
		{
			long[] before = CpuTimes();
			Thread.Sleep(200);
			long[] after = CpuTimes();
			double busy = before == null || after[1] == before[1] ? 0 : 100.0 * (1 - (double)(after[0] - before[0]) / (after[1] - before[1]));
			StringBuilder xml = new StringBuilder("<PerfData>");
			xml.AppendFormat("<object id=\"238\" name=\"Processor\"><instance name=\"_Total\">{0}</instance></object>", Counter(6, "% Processor Time", Math.Round(busy, 2)));
			xml.AppendFormat("<object id=\"4\" name=\"Memory\"><instance name=\"\">{0}{1}</instance></object>",
				Counter(1382, "Available MBytes", Math.Floor(MemInfo("MemAvailable") / 1048576)), Counter(818, "Cache Bytes", MemInfo("Cached")));
			xml.Append("<object id=\"236\" name=\"LogicalDisk\">");
			foreach (DriveInfo drive in DriveInfo.GetDrives())
				if (drive.IsReady && drive.DriveType == DriveType.Fixed && drive.TotalSize > 0)
					xml.AppendFormat("<instance name=\"{0}\">{1}{2}</instance>", SecurityElement.Escape(drive.Name),
						Counter(408, "% Free Space", Math.Round(100.0 * drive.AvailableFreeSpace / drive.TotalSize, 2)), Counter(218, "Disk Bytes/sec", 0));
			xml.Append("</object>");
			int processes = Process.GetProcesses().Length;
			xml.AppendFormat("<object id=\"2\" name=\"System\"><instance name=\"\">{0}{1}</instance></object>",
				Counter(624, "System Up Time", Environment.TickCount / 1000), Counter(248, "Processes", processes));
			xml.Append("<object id=\"510\" name=\"Network Interface\">");
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				IPv4InterfaceStatistics stats = nic.GetIPv4Statistics();
				xml.AppendFormat("<instance name=\"{0}\">{1}{2}</instance>", SecurityElement.Escape(nic.Name),
					Counter(542, "Packets Outbound Errors", stats.OutgoingPacketsWithErrors), Counter(544, "Output Queue Length", stats.OutputQueueLength));
			}
			xml.Append("</object></PerfData>");
			return xml.ToString();
		}
	}
}
