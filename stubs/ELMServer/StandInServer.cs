// Stand-in for the ELM server's own store: its agents, agent categories, monitor items, alert view
// and server properties, kept in memory for the life of the process. Licence and evaluation
// properties are answered as expired.
using System;
using System.Collections.Generic;
using PELVAVIOConstantsLib;

namespace ELMServer
{
	public static class StandInServer
	{
		public const int SessionItemType = 1;
		public const int AgentItemType = 2;
		public const int CategoryItemType = 3;
		public const int MonitorItemType = 4;
		public const int ViewItemType = 5;

		public static readonly StandInItemCollection Agents = new StandInItemCollection("Agents", AgentItemType);
		public static readonly StandInItemCollection AgentCategories = new StandInItemCollection("Agent Categories", CategoryItemType);
		public static readonly StandInItemCollection Monitors = new StandInItemCollection("Monitor Items", MonitorItemType);
		public static readonly StandInItem AlertView = new StandInItem("Current Alerts", ViewItemType);
		private static readonly StandInItem s_properties = new StandInItem("Properties", SessionItemType);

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

		public static object get_Properties(object PropertyId)
		{
			if (!(PropertyId is string))
			{
				switch ((PELVAVIOPropertyIdEnum)Convert.ToInt32(PropertyId))
				{
					case PELVAVIOPropertyIdEnum.PELVAVIOPropLicenseExpired:
					case PELVAVIOPropertyIdEnum.PELVAVIOPropEvaluationExpired:
						return true;
				}
			}
			return s_properties.get_Properties(PropertyId);
		}

		public static void set_Properties(object PropertyId, object Value)
		{
			s_properties.set_Properties(PropertyId, Value);
		}

		public static string GetHTML(string Page, string Parameters)
		{
			return "";
		}
	}
}
