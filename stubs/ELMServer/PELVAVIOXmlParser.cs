// Stand-in for the ELM server's XML parser (TNTCMN.PELVAVIOXmlParser): the configuration report's
// history and comparison. A history is <history><diff date="...">report</diff>...</history>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace TNTCMNLib
{
	public interface ITNTXmlParser2
	{
		void MergeHistory(string Current, string History, string Date, out string Result);
		void CompareContent(string Left, string Right, out string Result);
	}

	public class PELVAVIOXmlParser : ITNTXmlParser2
	{
		/// <summary>The report as it was at Date (as the history menu shows it), else the current one.</summary>
		public void MergeHistory(string Current, string History, string Date, out string Result)
		{
			Result = Current;
			XmlDocument history = new XmlDocument();
			history.LoadXml(History);
			foreach (XmlElement diff in history.SelectNodes("/*/diff[@date]"))
			{
				string shown = DateTime.Parse(diff.GetAttribute("date"), DateTimeFormatInfo.InvariantInfo).ToString("u", DateTimeFormatInfo.InvariantInfo);
				if (shown.TrimEnd('Z') == Date && diff.FirstChild is XmlElement)
					Result = diff.InnerXml;
			}
		}

		/// <summary>
		/// &lt;Compare&gt;&lt;Left&gt;left&lt;/Left&gt;&lt;Right&gt;right&lt;/Right&gt;&lt;/Compare&gt;, each Item of the right
		/// report marked status="Added" or "Changed" against the left one, left Items it lacks added as "Deleted".
		/// </summary>
		public void CompareContent(string Left, string Right, out string Result)
		{
			XmlDocument left = new XmlDocument(), right = new XmlDocument();
			left.LoadXml(Left);
			right.LoadXml(Right);
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (XmlElement item in left.SelectNodes("//Category/Item"))
				values[Path(item)] = item.GetAttribute("value");
			HashSet<string> seen = new HashSet<string>();
			foreach (XmlElement item in right.SelectNodes("//Category/Item"))
			{
				string path = Path(item), value;
				seen.Add(path);
				if (!values.TryGetValue(path, out value))
					item.SetAttribute("status", "Added");
				else if (value != item.GetAttribute("value"))
					item.SetAttribute("status", "Changed");
			}
			foreach (XmlElement item in left.SelectNodes("//Category/Item"))
			{
				if (seen.Contains(Path(item)))
					continue;
				XmlElement category = (XmlElement)right.SelectSingleNode(CategoryPath((XmlElement)item.ParentNode));
				if (category == null)
					continue;
				XmlElement deleted = (XmlElement)right.ImportNode(item, true);
				deleted.SetAttribute("status", "Deleted");
				category.AppendChild(deleted);
			}
			Result = "<Compare><Left>" + left.DocumentElement.OuterXml + "</Left><Right>" + right.DocumentElement.OuterXml + "</Right></Compare>";
		}

		private static string CategoryPath(XmlElement category)
		{
			string path = "";
			for (XmlNode node = category; node is XmlElement && node.Name == "Category"; node = node.ParentNode)
				path = "/Category[@name='" + ((XmlElement)node).GetAttribute("name").Replace("'", "") + "']" + path;
			return "/*" + path;
		}

		private static string Path(XmlElement item)
		{
			return CategoryPath((XmlElement)item.ParentNode) + "/" + item.GetAttribute("name");
		}
	}
}
