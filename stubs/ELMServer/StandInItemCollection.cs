// Stand-in for the ELM server's item collections (agents, agent categories, monitor items): a
// list of items in the stand-in's memory, found by name, index or position.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace ELMServer
{
	public class StandInItemCollection : StandInItem, TNTCMNLib.PELVAVIOFavoritesCollection
	{
		protected readonly List<StandInItem> m_items = new List<StandInItem>();

		public StandInItemCollection(string name, int type) : base(name, type)
		{
		}

		public int Count
		{
			get { lock (m_items) return m_items.Count; }
		}

		public void Add(StandInItem item)
		{
			lock (m_items)
				if (!m_items.Contains(item))
					m_items.Add(item);
			Modified = DateTime.Now;
		}

		public void Remove(object item)
		{
			StandInItem found = Lookup(item);
			lock (m_items)
				m_items.Remove(found);
			Modified = DateTime.Now;
		}

		/// <summary>By position, by name or index (case-insensitive), or the item itself.</summary>
		public StandInItem Lookup(object index)
		{
			if (index == null)
				return null;
			lock (m_items)
			{
				if (index is StandInItem)
					return m_items.Contains((StandInItem)index) ? (StandInItem)index : null;
				if (!(index is string))
				{
					int n = Convert.ToInt32(index);
					return n >= 0 && n < m_items.Count ? m_items[n] : null;
				}
				string key = (string)index;
				foreach (StandInItem item in m_items)
					if (string.Equals(item.ItemName, key, StringComparison.OrdinalIgnoreCase)
						|| string.Equals(item.ItemIndex, key, StringComparison.OrdinalIgnoreCase))
						return item;
			}
			return null;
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
			string property = query.Substring(0, eq);
			string value = query.Substring(eq + 1);
			lock (m_items)
				foreach (StandInItem item in m_items)
					if (string.Equals(Convert.ToString(item.get_Properties(property)), value, StringComparison.OrdinalIgnoreCase))
						return item;
			return null;
		}

		/// <summary>Adds the items of an XML document: each element with a Name attribute.</summary>
		public void AddXMLItems(string Xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Xml);
			foreach (XmlElement element in doc.SelectNodes("//*[@Name]"))
			{
				StandInItem item = new StandInItem(element.GetAttribute("Name"), ItemType);
				foreach (XmlAttribute attribute in element.Attributes)
				{
					if (attribute.Name == "Name")
						continue;
					if (attribute.Name == "Index")
						item.set_Properties("XmlParsed.Index", attribute.Value);
					else
						item.set_Properties(attribute.Name, attribute.Value);
				}
				Add(item);
			}
		}

		public void DeleteItem(object Item)
		{
			Remove(Item);
		}

		[System.Runtime.CompilerServices.IndexerName("ItemAt")]
		public TNTCMNLib.ITNTItem this[object Index]
		{
			get { return Lookup(Index); }
		}

		public TNTCMNLib.ITNTItem get_Item(object Index)
		{
			return Lookup(Index);
		}

		public TNTCMNLib.ITNTItem Find(string Query)
		{
			return FindItem(Query);
		}

		public TNTCMNLib.ITNTItem get_Find(string Query)
		{
			return FindItem(Query);
		}

		public IEnumerator GetEnumerator()
		{
			lock (m_items)
				return m_items.ToArray().GetEnumerator();
		}
	}
}
