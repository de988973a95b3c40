// Stand-in for the ELM server's item collections: agents, agent categories (each one an agent
// collection with its monitor items), monitor items. A list of items in the stand-in's memory,
// found by name, index or position; a missing item throws DISP_E_MEMBERNOTFOUND as the server does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using PELVAVIOConstantsLib;

namespace ELMServer
{
	public class StandInItemCollection : StandInItem, TNTCMNLib.PELVAVIOFavoritesCollection, TNTAELib.ITNTAgentCollection,
		TNTAELib.ITNTAgentCategoryCollection, TNTAELib.ITNTMonitorCollection
	{
		private readonly List<StandInItem> m_items = new List<StandInItem>();
		private StandInItemCollection m_monitors;

		public StandInItemCollection(string name, int type) : base(name, type)
		{
		}

		/// <summary>The monitor items of an agent category.</summary>
		public StandInItemCollection Monitors
		{
			get
			{
				lock (m_items)
					return m_monitors ?? (m_monitors = new StandInItemCollection(ItemName + " Monitor Items", StandInServer.MonitorItemType));
			}
		}

		public int Count
		{
			get { lock (m_items) return m_items.Count; }
		}

		public bool Contains(StandInItem item)
		{
			lock (m_items)
				return m_items.Contains(item);
		}

		public void Add(object Item)
		{
			StandInItem item = (StandInItem)Item;
			lock (m_items)
				if (!m_items.Contains(item))
					m_items.Add(item);
			Modified = DateTime.Now;
		}

		/// <summary>Takes the item out: a monitor item from a category's monitor items, anything else from the list.</summary>
		public void Remove(object Item)
		{
			StandInItem item = Item as StandInItem ?? Lookup(Item);
			if (item is StandInMonitorItem && ItemType == StandInServer.CategoryItemType)
			{
				Monitors.Remove(item);
				return;
			}
			lock (m_items)
				m_items.Remove(item);
			Modified = DateTime.Now;
		}

		/// <summary>By position, by name or index (without case), or the item itself; DISP_E_MEMBERNOTFOUND when missing.</summary>
		public StandInItem Lookup(object index)
		{
			lock (m_items)
			{
				if (index is StandInItem && m_items.Contains((StandInItem)index))
					return (StandInItem)index;
				if (index != null && !(index is string) && !(index is StandInItem))
				{
					int n = Convert.ToInt32(index);
					if (n >= 0 && n < m_items.Count)
						return m_items[n];
				}
				string key = index as string;
				foreach (StandInItem item in m_items)
					if (key != null && (string.Equals(item.ItemName, key, StringComparison.OrdinalIgnoreCase)
						|| string.Equals(item.ItemIndex, key, StringComparison.OrdinalIgnoreCase)
						|| string.Equals(item.ItemIndex.Trim('{', '}'), key.Trim('{', '}'), StringComparison.OrdinalIgnoreCase)))
						return item;
			}
			throw new COMException("Member not found: " + index, DISP_E_MEMBERNOTFOUND);
		}

		/// <summary>
		/// "Property=Value" finds the item whose property holds the value ("XmlParsed.Index=..." is
		/// the index the item was imported with); anything else is a name or an index.
		/// </summary>
		public StandInItem FindItem(string query)
		{
			int eq = query == null ? -1 : query.IndexOf('=');
			if (eq < 0)
				return Lookup(query);
			string property = query.Substring(0, eq).Trim();
			string value = query.Substring(eq + 1).Trim().Trim('{', '}');
			lock (m_items)
				foreach (StandInItem item in m_items)
					if (string.Equals(Convert.ToString(item.get_Properties(property)).Trim('{', '}'), value, StringComparison.OrdinalIgnoreCase))
						return item;
			throw new COMException("Member not found: " + query, DISP_E_MEMBERNOTFOUND);
		}

		[System.Runtime.CompilerServices.IndexerName("ItemAt")]
		public TNTWZLib.ITNTItem this[object Index]
		{
			get { return Lookup(Index); }
		}

		public TNTWZLib.ITNTItem get_Item(object Index)
		{
			return Lookup(Index);
		}

		public TNTWZLib.ITNTItem Find(string Query)
		{
			return FindItem(Query);
		}

		public TNTWZLib.ITNTItem get_Find(string Query)
		{
			return FindItem(Query);
		}

		/// <summary>A new agent, added to the collection.</summary>
		public object New
		{
			get
			{
				StandInAgent agent = new StandInAgent("New Agent");
				Add(agent);
				if (this != StandInServer.Agents)
					StandInServer.Agents.Add(agent);
				return agent;
			}
		}

		/// <summary>
		/// Adds the items of the XML (the TNTITEMs of its TNTITEMCOLLECTIONs, else its root), each with NAME, INDEX,
		/// TYPE, DESCRIPTION as attributes or child elements; the index becomes XmlParsed.Index, and
		/// an item imported before under that index is updated.
		/// </summary>
		public void AddXMLItems(string Xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Xml);
			List<XmlElement> elements = new List<XmlElement>();
			foreach (XmlElement element in doc.SelectNodes("//TNTITEMCOLLECTION/TNTITEM"))
				elements.Add(element);
			if (elements.Count == 0)
				elements.Add(doc.DocumentElement);
			foreach (XmlElement element in elements)
			{
				Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (XmlAttribute attribute in element.Attributes)
					fields[attribute.Name] = attribute.Value;
				foreach (XmlNode child in element.ChildNodes)
					if (child is XmlElement && (!child.HasChildNodes || (child.ChildNodes.Count == 1 && child.FirstChild is XmlText)))
						fields[child.Name] = child.InnerText;
				string name, index, type, description;
				fields.TryGetValue("NAME", out name);
				fields.TryGetValue("INDEX", out index);
				fields.TryGetValue("DESCRIPTION", out description);
				StandInItem item = null;
				if (!string.IsNullOrEmpty(index))
					try { item = FindItem("XmlParsed.Index=" + index); } catch (COMException) { }
				if (item == null)
				{
					item = new StandInMonitorItem(name ?? "Monitor Item",
						fields.TryGetValue("TYPE", out type) ? Convert.ToInt32(type, type.StartsWith("0x") ? 16 : 10) : ItemType);
					Add(item);
				}
				item.ItemName = name ?? item.ItemName;
				item.Description = description ?? item.Description;
				if (!string.IsNullOrEmpty(index))
					item.set_Properties("XmlParsed.Index", index);
				foreach (KeyValuePair<string, string> field in fields)
					if (field.Key.ToUpperInvariant() != "NAME" && field.Key.ToUpperInvariant() != "INDEX")
						item.set_Properties(field.Key, field.Value);
			}
		}

		public void DeleteItem(object Item)
		{
			StandInItem item = Item as StandInItem ?? Lookup(Item);
			lock (m_items)
				if (!m_items.Remove(item))
					throw new COMException("Member not found: " + Item, DISP_E_MEMBERNOTFOUND);
			foreach (StandInItemCollection category in StandInServer.AgentCategories)
				category.Monitors.Remove(item);
			Modified = DateTime.Now;
		}

		/// <summary>A category's monitor items are its property PELVAVIO_PI_AGENTS.</summary>
		public override object get_Properties(object PropertyId)
		{
			if (!(PropertyId is string) && (PELVAVIOPropertyIdEnum)Convert.ToInt32(PropertyId) == PELVAVIOPropertyIdEnum.PELVAVIO_PI_AGENTS)
				return Monitors;
			return base.get_Properties(PropertyId);
		}

		/// <summary>The collection as &lt;TNTITEM&gt; with its items in &lt;TNTITEMCOLLECTION&gt;.</summary>
		public override string get_XML(int Flags)
		{
			StringBuilder xml = new StringBuilder("<TNTITEM>");
			AppendFields(xml);
			xml.Append("<TNTITEMCOLLECTION>");
			foreach (StandInItem item in this)
			{
				xml.Append("<TNTITEM>");
				item.AppendFields(xml);
				xml.Append("</TNTITEM>");
			}
			xml.Append("</TNTITEMCOLLECTION></TNTITEM>");
			return xml.ToString();
		}

		public IEnumerator GetEnumerator()
		{
			lock (m_items)
				return m_items.ToArray().GetEnumerator();
		}
	}
}
