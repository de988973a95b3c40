using System;
using System.Collections;
using System.Xml;

namespace Valdezo.Utils.Serialization
{
	/// <summary>
	/// Helpers for reading a saved style back. A style is saved as the elements of the
	/// dictionary its GenerateXmlStyle returns: one child element per key holding the value as
	/// text, and a nested style as a child element holding its own elements, among them its
	/// "Name".
	/// </summary>
	public sealed class SerializeUtils
	{
		private SerializeUtils()
		{
		}

		/// <summary>
		/// Finds, among the children of xmlDoc, the element that holds the style of obj: the one
		/// whose Name element carries the name obj writes into its style (or its XmlName), else
		/// the one named so. Returns null when there is none.
		/// </summary>
		public static XmlNode QueryXml(XmlNode xmlDoc, IStyleSerializer obj)
		{
			if (xmlDoc == null || obj == null)
				return null;

			string styleName = null;
			IDictionary style = obj.GenerateXmlStyle();
			if (style != null && style["Name"] != null)
				styleName = style["Name"].ToString();
			string xmlName = obj.XmlName;

			foreach (XmlNode child in xmlDoc.ChildNodes)
			{
				if (child.NodeType != XmlNodeType.Element)
					continue;
				XmlElement name = child["Name"];
				if (name != null && (name.InnerText == styleName || name.InnerText == xmlName))
					return child;
			}
			foreach (XmlNode child in xmlDoc.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && (child.Name == styleName || child.Name == xmlName))
					return child;
			}
			return null;
		}

		/// <summary>
		/// True when name is one of the nodes a style is told to leave alone when it is read back.
		/// </summary>
		public static bool IsIgnoreNode(string name, object[] ignoreNode)
		{
			if (ignoreNode == null || name == null)
				return false;
			foreach (object node in ignoreNode)
			{
				if (node != null && name == node.ToString())
					return true;
			}
			return false;
		}
	}
}
