// Stand-in for the ELM server itself: its agents (at first the agent of this machine, in the
// category "All Agents"), agent categories, monitor items, alert views and server properties, kept
// in memory for the life of the process; its status documents; the result XML of its views and of
// an event search. Licence and evaluation properties are answered as expired, the licence type
// as the least (EVM, without the alert manager) unless a test sets them in the store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Text;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using PELVAVIOConstantsLib;

namespace ELMServer
{
	public static class StandInServer
	{
		public const int SessionItemType = 1;
		public const int AgentItemType = 2;
		public const int CategoryItemType = 3;
		public const int MonitorItemType = 4;

		/// <summary>The product the stand-in serves (ELM Enterprise Manager) and its version.</summary>
		public const string ProductCode = "EEM";
		public const string ProductName = "ELM Enterprise Manager";
		public const string Version = "6.7";

		/// <summary>The key the ELM parts decrypt the server's database settings with.</summary>
		public const string EncryptionKey = "{ENCRYPTION-KEY-PLACEHOLDER}";

		/// <summary>Set on an alert view, the property closes the alerts its value (a WHERE clause) selects.</summary>
		public const int CloseAlertsPropertyId = 4194358;

		public static readonly DateTime Started = DateTime.Now;
		public static readonly StandInItemCollection Agents = new StandInItemCollection("Agents", AgentItemType);
		public static readonly StandInItemCollection AgentCategories = new StandInItemCollection("Agent Categories", CategoryItemType);
		public static readonly StandInItemCollection Monitors = new StandInItemCollection("Monitor Items", MonitorItemType);
		public static readonly StandInView AlertView;
		public static readonly List<StandInView> Views = new List<StandInView>();
		private static readonly StandInItem s_properties = new StandInItem("Properties", SessionItemType);

		static StandInServer()
		{
			StandInAgent agent = new StandInAgent(Environment.MachineName);
			Agents.Add(agent);
			StandInItemCollection all = new StandInItemCollection("All Agents", CategoryItemType);
			all.Add(agent);
			AgentCategories.Add(all);
			AlertView = new StandInView(33619970, "Open Alerts", "Alerts not closed yet", "SELECT * FROM PELVAVIOAlerts WHERE PELVAVIOStatus = 0 ORDER BY PELVAVIOTimeGenerated DESC");
			Views.Add(AlertView);
			Views.Add(new StandInView(33619969, "Alerts", "All alerts", "SELECT * FROM PELVAVIOAlerts ORDER BY PELVAVIOTimeGenerated DESC"));
			Views.Add(new StandInView(33619971, "Closed Alerts", "Alerts closed", "SELECT * FROM PELVAVIOAlerts WHERE PELVAVIOStatus = 1 ORDER BY PELVAVIOTimeGenerated DESC"));
			Views.Add(new StandInView(35651590, "Computers", "Computers known to the database", "SELECT * FROM PELVAVIOComputers ORDER BY PELVAVIOComputer"));
			Views.Add(new StandInView(33685505, "Events", "The latest events", "SELECT * FROM PELVAVIOEvents ORDER BY PELVAVIOTimeGenerated DESC LIMIT 500"));
		}

		public static string Name
		{
			get { return Environment.MachineName; }
		}

		/// <summary>The stand-in serves this machine only ("", ".", localhost, its name or address).</summary>
		public static bool IsThisMachine(string serverName)
		{
			if (string.IsNullOrEmpty(serverName))
				return true;
			string name = serverName.Trim().TrimStart('\\');
			return name == "." || name == "127.0.0.1" || name == "::1"
				|| string.Equals(name, "localhost", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(name, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Marks the server running (NormalShutdown 0) or stopped (1) where its clients look:
		/// HKLM\Software\PELVAVIO Software\ELM Enterprise Manager\6.7\Settings.
		/// </summary>
		public static void SetRunning(bool running)
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(
				string.Format(@"Software\PELVAVIO Software\{0}\{1}\Settings", ProductName, Version)))
				key.SetValue("NormalShutdown", running ? 0 : 1, RegistryValueKind.DWord);
		}

		public static object get_Properties(object PropertyId)
		{
			if (!(PropertyId is string))
			{
				switch ((PELVAVIOPropertyIdEnum)Convert.ToInt32(PropertyId))
				{
					case PELVAVIOPropertyIdEnum.PELVAVIOPropLicenseExpired:
					case PELVAVIOPropertyIdEnum.PELVAVIOPropEvaluationExpired:
						return true;
					case PELVAVIOPropertyIdEnum.PELVAVIOPropCurrentAlerts:
						return Convert.ToInt64(StandInSQLQuery.Scalar("SELECT EXISTS(SELECT 1 FROM PELVAVIOAlerts WHERE PELVAVIOStatus = 0)")) != 0;
					case PELVAVIOPropertyIdEnum.PELVAVIOProperty_HasAM:
						return s_properties.get_Properties(PropertyId) ?? false;
					case PELVAVIOPropertyIdEnum.pelvavio_prop_License_Usage_Type:
						return s_properties.get_Properties(PropertyId) ?? "EVM";
					case PELVAVIOPropertyIdEnum.PELVAVIO_Prop_FullImportDir:
						return ProductCode;
					case PELVAVIOPropertyIdEnum.tntpiPDConnectionString:
					case PELVAVIOPropertyIdEnum.tntpiPDDirectConnectionString:
					case PELVAVIOPropertyIdEnum.PELVAVIO_PROPID_LOGIN_DEFAULT_DBCONNECT_STRING:
						return StandInSQLQuery.ConnectionString;
					case PELVAVIOPropertyIdEnum.PELVAVIOPropertyIdStatsXmlUnavailableAgents:
					case PELVAVIOPropertyIdEnum.PELVAVIOPropertyIdUnavailableAgents:
						return UnavailableAgentsXml();
					case PELVAVIOPropertyIdEnum.PELVAVIO_Prop_BackupDir:
					case PELVAVIOPropertyIdEnum.kWZProperties_ServerConfiguration:
						return StatusXml();
					case PELVAVIOPropertyIdEnum.PELVAVIOPropertyIdModifiedTime:
						return s_properties.Modified;
				}
			}
			return s_properties.get_Properties(PropertyId);
		}

		public static void set_Properties(object PropertyId, object Value)
		{
			s_properties.set_Properties(PropertyId, Value);
		}

		/// <summary>&lt;unavailableAgents&gt; with an &lt;agent name="..." class="..."/&gt; for each enabled agent that does not report.</summary>
		public static string UnavailableAgentsXml()
		{
			StringBuilder xml = new StringBuilder("<unavailableAgents>");
			foreach (StandInAgent agent in Agents)
				if (agent.Enabled != 0 && !agent.IsReporting)
					xml.AppendFormat("<agent name=\"{0}\" index=\"{1}\" class=\"{2}\"/>", SecurityElement.Escape(agent.ItemName), agent.ItemIndex, agent.Class);
			return xml.Append("</unavailableAgents>").ToString();
		}

		/// <summary>The server's status: name, product, version, start, database, agents and open alerts.</summary>
		public static string StatusXml()
		{
			int unavailable = 0;
			foreach (StandInAgent agent in Agents)
				if (agent.Enabled != 0 && !agent.IsReporting)
					unavailable++;
			return string.Format("<ELMServerStatus name=\"{0}\" product=\"{1}\" version=\"{2}\" started=\"{3}\" database=\"{4}\" agents=\"{5}\" unavailableAgents=\"{6}\" openAlerts=\"{7}\" registration=\"{8}\"/>",
				SecurityElement.Escape(Name), ProductName, Version, StandInSQLQuery.FormatDate(Started), SecurityElement.Escape(StandInSQLQuery.FileName),
				Agents.Count, unavailable, StandInSQLQuery.Scalar("SELECT count(*) FROM PELVAVIOAlerts WHERE PELVAVIOStatus = 0"), Registration);
		}

		public static string Registration
		{
			get { return "The evaluation period has expired."; }
		}

		/// <summary>
		/// The results of a WebViewer request ("xml=index&amp;MenuAction=..."): the rows of the view
		/// named by xml as &lt;TNTITEM&gt;&lt;NAME/&gt;&lt;DESCRIPTION/&gt;&lt;TNTROWSET/&gt;&lt;/TNTITEM&gt;; without
		/// a view, the event search (Type*, Computer, Event, Source, Category, User, Message, MaxEvents).
		/// MenuAction 4677 answers the URL of the results.
		/// </summary>
		public static string GetHTML(string Page, string Parameters)
		{
			Dictionary<string, string> q = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string last = null;
			foreach (string pair in (Parameters ?? "").Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
					q[last = pair.Substring(0, eq)] = pair.Substring(eq + 1);
				else if (last != null)
					q[last] += "&" + pair;   // the caller decoded the query string: a piece without = is the value's own &
			}
			string index, action;
			q.TryGetValue("xml", out index);
			q.TryGetValue("MenuAction", out action);
			if (action == "4677")
				return "default.aspx?xml=" + Uri.EscapeDataString(index ?? "");
			foreach (StandInView view in Views)
				if (string.Equals(view.ItemIndex, index, StringComparison.OrdinalIgnoreCase))
					return Results(view.ItemName, view.Description, StandInSQLQuery.Rows(view.Sql));
			return SearchEvents(q);
		}

		private static string Results(string name, string description, string rows)
		{
			return string.Format("<TNTITEM><NAME>{0}</NAME><DESCRIPTION>{1}</DESCRIPTION>{2}</TNTITEM>",
				SecurityElement.Escape(name), SecurityElement.Escape(description), rows);
		}

		/// <summary>A field's search: alternatives split by |, each all of its &amp;-joined terms, * and ? wildcards.</summary>
		private static string Condition(string column, string value, bool contains, List<SqliteParameter> parameters)
		{
			List<string> any = new List<string>();
			foreach (string alternative in value.Split('|'))
			{
				List<string> all = new List<string>();
				foreach (string term in alternative.Split('&'))
				{
					string t = term.Trim();
					if (t.Length == 0)
						continue;
					string pattern = t.Replace("%", "\\%").Replace("_", "\\_").Replace('*', '%').Replace('?', '_');
					if (contains)
						pattern = "%" + pattern + "%";
					string p = "@p" + parameters.Count;
					parameters.Add(new SqliteParameter(p, pattern));
					all.Add(string.Format("{0} LIKE {1} ESCAPE '\\'", column, p));
				}
				if (all.Count > 0)
					any.Add("(" + string.Join(" AND ", all.ToArray()) + ")");
			}
			return any.Count == 0 ? null : "(" + string.Join(" OR ", any.ToArray()) + ")";
		}

		private static string SearchEvents(Dictionary<string, string> q)
		{
			List<SqliteParameter> parameters = new List<SqliteParameter>();
			List<string> where = new List<string>();
			List<string> types = new List<string>();
			foreach (string type in new string[] { "C", "E", "W", "I", "V", "S", "F" })
				if (q.ContainsKey("Type" + type))
				{
					string p = "@t" + type;
					parameters.Add(new SqliteParameter(p, type));
					types.Add(p);
				}
			if (types.Count > 0)
				where.Add("PELVAVIOType IN (" + string.Join(",", types.ToArray()) + ")");
			string[][] fields = {
				new string[] { "Computer", "PELVAVIOComputer" }, new string[] { "Event", "PELVAVIOEventId" },
				new string[] { "Source", "PELVAVIOSource" }, new string[] { "Category", "PELVAVIOCategory" },
				new string[] { "User", "PELVAVIOUserName" }, new string[] { "Message", "PELVAVIOMessage" } };
			foreach (string[] field in fields)
			{
				string value;
				if (q.TryGetValue(field[0], out value))
				{
					string condition = Condition(field[1], value, field[0] == "Message", parameters);
					if (condition != null)
						where.Add(condition);
				}
			}
			string max;
			int limit;
			if (!q.TryGetValue("MaxEvents", out max) || !int.TryParse(max, out limit))
				limit = 100;
			parameters.Add(new SqliteParameter("@max", Math.Max(1, Math.Min(5000, limit))));
			string sql = "SELECT * FROM PELVAVIOEvents" + (where.Count > 0 ? " WHERE " + string.Join(" AND ", where.ToArray()) : "")
				+ " ORDER BY PELVAVIOTimeGenerated DESC LIMIT @max";
			return Results("Search Events", "Events that match the search", StandInSQLQuery.Rows(sql, parameters.ToArray()));
		}
	}

	/// <summary>A view of the server (alerts, computers, events): its rows come from its query.</summary>
	public class StandInView : StandInItem
	{
		public readonly string Sql;

		public StandInView(int type, string name, string description, string sql) : base(name, type)
		{
			Description = description;
			Sql = sql;
		}

		/// <summary>Setting CloseAlertsPropertyId ("assignments \u001A condition \u001A") updates the open alerts the condition selects (all when it is empty).</summary>
		public override void set_Properties(object PropertyId, object Value)
		{
			if (!(PropertyId is string) && Convert.ToInt32(PropertyId) == StandInServer.CloseAlertsPropertyId)
			{
				string[] parts = Convert.ToString(Value).Split('\u001A');
				string condition = parts.Length > 1 ? parts[1].Trim() : string.Empty;
				StandInSQLQuery query = new StandInSQLQuery();
				query.SQLQuery = "UPDATE PELVAVIOAlerts SET " + parts[0] + " WHERE PELVAVIOStatus = 0" + (condition.Length > 0 ? " AND (" + condition + ")" : string.Empty);
				query.Execute();
				return;
			}
			base.set_Properties(PropertyId, Value);
		}
	}
}
