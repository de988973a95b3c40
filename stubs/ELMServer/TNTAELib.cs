// Stand-in for the ELM server's agent type library (TNTAELib): agents, agent collections and
// categories, monitor items and their collections.
namespace TNTAELib
{
	public enum PELVAVIOClassEnum
	{
		PELVAVIOClass_NtAgent = 1,
		PELVAVIOClass_UxAgent = 2,
		PELVAVIOClass_EssAgent = 3,
		PELVAVIOClass_JavaAEServer = 4,
		TNTCLASS_MONITOR_AGENT = 5,
		TNTCLASS_ACTIVITY_AGENT = 6,
		TNTCLASS_DATAVIEW_AGENT = 7,
		TNTCLASS_AVAILABILITY_AGENT = 8,
	}

	public interface ITNTAgent : TNTWZLib.ITNTItem
	{
		/// <summary>The monitor items assigned to the agent.</summary>
		object MonitorCollection { get; }
	}

	public interface ITNTAgent4 : ITNTAgent
	{
		int IPAgent { get; }
		int Staged { get; }
		PELVAVIOClassEnum Class { get; }
		/// <summary>The agent's configuration report: "ReportData", "ReportHistory" or "ReportXslTemplate".</summary>
		object get_ConfigurationReportData(string Name, object Parameters);
	}

	/// <summary>Agents, or an agent category (its agents; its monitor items are property PELVAVIO_PI_AGENTS).</summary>
	public interface ITNTAgentCollection : TNTWZLib.ITNTItemCollection
	{
		/// <summary>A new agent, added to the collection.</summary>
		object New { get; }
		void Remove(object Item);
	}

	public interface ITNTAgentCategoryCollection : TNTWZLib.ITNTItemCollection
	{
	}

	public interface ITNTMonitorCollection : TNTWZLib.ITNTItemCollection
	{
		void Add(object Item);
	}

	public interface ITNTMonitorItem : TNTWZLib.ITNTItem
	{
	}

	public interface ITNTMonitorItem2 : ITNTMonitorItem
	{
		/// <summary>The agent categories the monitor item is assigned to, and the default ones.</summary>
		void GetAgentCollectionsEx(string Index, out TNTWZLib.ITNTItemCollection AgentCollections, out TNTWZLib.ITNTItemCollection DefaultAgentCollections);
	}
}
