// Stand-in for the ELM server's items (agents, monitor items, views): each one keeps its name,
// index, type, description, state, properties and write lock in the stand-in's own memory.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using PELVAVIOConstantsLib;

namespace ELMServer
{
	public class StandInItem : TNTWZLib.ITNTItem
	{
		public const int DISP_E_MEMBERNOTFOUND = unchecked((int)0x80020003);
		public const int PELVAVIO_E_ITEMLOCKEDBYANOTHERUSER = unchecked((int)0xC00013C3);

		private readonly Dictionary<object, object> m_properties = new Dictionary<object, object>();
		private object m_lock;

		public StandInItem(string name, int type)
		{
			ItemName = name;
			ItemType = type;
			ItemIndex = Guid.NewGuid().ToString("B").ToUpperInvariant();
			Enabled = 1;
			Description = "";
			Modified = DateTime.Now;
		}

		public string ItemName { get; set; }
		public string ItemIndex { get; set; }
		public int ItemType { get; set; }
		public string Description { get; set; }
		public int Enabled { get; set; }
		public DateTime Modified { get; set; }

		/// <summary>A property id is a number (an enum member) or a name.</summary>
		protected static object Key(object id)
		{
			return id is string ? id : (object)Convert.ToInt32(id);
		}

		public virtual object get_Properties(object PropertyId)
		{
			if (!(PropertyId is string) && (PELVAVIOPropertyIdEnum)Convert.ToInt32(PropertyId) == PELVAVIOPropertyIdEnum.PELVAVIOPropertyIdModifiedTime)
				return Modified;
			object value;
			lock (m_properties)
				m_properties.TryGetValue(Key(PropertyId), out value);
			return value;
		}

		public virtual void set_Properties(object PropertyId, object Value)
		{
			lock (m_properties)
			{
				if (Value == null)
					m_properties.Remove(Key(PropertyId));
				else
					m_properties[Key(PropertyId)] = Value;
			}
			Modified = DateTime.Now;
		}

		/// <summary>The item as &lt;TNTITEM&gt; with NAME, INDEX, TYPE, DESCRIPTION and ENABLED.</summary>
		public virtual string get_XML(int Flags)
		{
			StringBuilder xml = new StringBuilder("<TNTITEM>");
			AppendFields(xml);
			xml.Append("</TNTITEM>");
			return xml.ToString();
		}

		public void AppendFields(StringBuilder xml)
		{
			xml.AppendFormat("<NAME>{0}</NAME><INDEX>{1}</INDEX><TYPE>{2}</TYPE><DESCRIPTION>{3}</DESCRIPTION><ENABLED>{4}</ENABLED>",
				SecurityElement.Escape(ItemName), ItemIndex, ItemType, SecurityElement.Escape(Description), Enabled);
		}

		/// <summary>Locks the item for the lock object; another lock object holding it is refused.</summary>
		public void WriteLock(object pLock)
		{
			lock (m_properties)
			{
				if (m_lock != null && m_lock != pLock)
					throw new COMException("The item is locked by another user.", PELVAVIO_E_ITEMLOCKEDBYANOTHERUSER);
				m_lock = pLock;
			}
		}

		public void ReleaseWriteLock(object pLock)
		{
			lock (m_properties)
				if (m_lock == pLock)
					m_lock = null;
		}

		public override string ToString()
		{
			return ItemName;
		}
	}

	/// <summary>An agent: a monitored machine, with its monitor items and configuration report.</summary>
	public class StandInAgent : StandInItem, TNTAELib.ITNTAgent4
	{
		private readonly StandInItemCollection m_monitors = new StandInItemCollection("Monitor Items", StandInServer.MonitorItemType);

		public StandInAgent(string name) : base(name, StandInServer.AgentItemType)
		{
			Class = TNTAELib.PELVAVIOClassEnum.PELVAVIOClass_NtAgent;
		}

		public object MonitorCollection
		{
			get { return m_monitors; }
		}

		public int IPAgent { get; set; }
		public int Staged { get; set; }
		public TNTAELib.PELVAVIOClassEnum Class { get; set; }

		/// <summary>The stand-in hears from the agent of this machine only.</summary>
		public bool IsReporting
		{
			get { return StandInServer.IsThisMachine(ItemName); }
		}

		public override object get_Properties(object PropertyId)
		{
			if (!(PropertyId is string) && (PELVAVIOPropertyIdEnum)Convert.ToInt32(PropertyId) == PELVAVIOPropertyIdEnum.PELVAVIOProperty_AGENT_PLATFORM
				&& base.get_Properties(PropertyId) == null)
				return IsReporting ? Environment.OSVersion.ToString() : "";
			if ("CpuPerformance".Equals(PropertyId) && base.get_Properties(PropertyId) == null)
			{
				if (!IsReporting)
					throw new COMException("The agent is not responding.");
				return SystemInformation.Performance();
			}
			return base.get_Properties(PropertyId);
		}

		/// <summary>Flag 1 (pelvavio_agent_xml_last_report): &lt;AgentLastReport Name LastReport ...&gt;.</summary>
		public override string get_XML(int Flags)
		{
			if (Flags != (int)PELVAVIOAgentXmlEnum.pelvavio_agent_xml_last_report)
				return base.get_XML(Flags);
			return string.Format("<AgentLastReport Name=\"{0}\" LastReport=\"{1}\" Platform=\"{2}\" Enabled=\"{3}\"/>",
				SecurityElement.Escape(ItemName), IsReporting ? StandInSQLQuery.FormatDate(DateTime.Now) : "Never",
				SecurityElement.Escape(Convert.ToString(get_Properties(PELVAVIOPropertyIdEnum.PELVAVIOProperty_AGENT_PLATFORM))), Enabled);
		}

		/// <summary>
		/// The configuration report kept as the agent's property of that name; the agent of this
		/// machine reports its own system information.
		/// </summary>
		public object get_ConfigurationReportData(string Name, object Parameters)
		{
			object value = base.get_Properties(Name);
			if (value != null)
				return value;
			switch (Name)
			{
				case "ReportData":
					return IsReporting ? SystemInformation.Report() : SystemInformation.NoInformation();
				case "ReportHistory":
					return "<history/>";
				case "ReportXslTemplate":
					return SystemInformation.XslTemplate;
				default:
					return "";
			}
		}
	}

	/// <summary>A monitor item; a performance collector among them validates the performance tables.</summary>
	public class StandInMonitorItem : StandInItem, TNTAELib.ITNTMonitorItem2, TNTPDELib.ITNTPerformanceCollector, TNTPDELib.ITNTPerformanceCounterCollection
	{
		public StandInMonitorItem(string name, int type) : base(name, type)
		{
		}

		public override object get_Properties(object PropertyId)
		{
			if (!(PropertyId is string) && (PELVAVIOPropertyIdEnum)Convert.ToInt32(PropertyId) == PELVAVIOPropertyIdEnum.PELVAVIO_PI_ITEM_PARSED_INDEX)
				return base.get_Properties("XmlParsed.Index") ?? ItemIndex;
			return base.get_Properties(PropertyId);
		}

		/// <summary>The agent categories whose monitor items hold this one; no default categories.</summary>
		public void GetAgentCollectionsEx(string Index, out TNTWZLib.ITNTItemCollection AgentCollections, out TNTWZLib.ITNTItemCollection DefaultAgentCollections)
		{
			StandInItemCollection categories = new StandInItemCollection("Agent Categories", StandInServer.CategoryItemType);
			foreach (StandInItemCollection category in StandInServer.AgentCategories)
				if (category.Monitors.Contains(this))
					categories.Add(category);
			AgentCollections = categories;
			DefaultAgentCollections = new StandInItemCollection("Default Agent Categories", StandInServer.CategoryItemType);
		}

		public object get_Counters(object Filter)
		{
			return this;
		}

		public void ValidatePerformanceTables()
		{
			using (StandInSQLQuery.Open())
			{
			}
		}
	}
}
