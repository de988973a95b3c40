// Stand-in for the ELM server's items (agents, categories, monitor items, views): each one keeps
// its name, index, type, description, state and properties in the stand-in's own memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;

namespace ELMServer
{
	public class StandInItem : TNTCMNLib.ITNTItem
	{
		private readonly Dictionary<object, object> m_properties = new Dictionary<object, object>();

		public StandInItem(string name, int type)
		{
			ItemName = name;
			ItemType = type;
			ItemIndex = Guid.NewGuid().ToString("B").ToUpper();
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

		/// <summary>The item as XML: its name, index, type and named properties.</summary>
		public virtual string get_XML(int Flags)
		{
			System.Text.StringBuilder xml = new System.Text.StringBuilder();
			xml.AppendFormat("<Item Name=\"{0}\" Index=\"{1}\" Type=\"{2}\" Enabled=\"{3}\" Description=\"{4}\"",
				SecurityElement.Escape(ItemName), ItemIndex, ItemType, Enabled, SecurityElement.Escape(Description));
			lock (m_properties)
				foreach (KeyValuePair<object, object> p in m_properties)
					if (p.Key is string && !(p.Value is Array))
						xml.AppendFormat(" {0}=\"{1}\"", p.Key, SecurityElement.Escape(Convert.ToString(p.Value)));
			xml.Append("/>");
			return xml.ToString();
		}

		public void WriteLock(object pLock)
		{
		}

		public void ReleaseWriteLock(object pLock)
		{
		}

		public override string ToString()
		{
			return ItemName;
		}
	}
}
