using System;
using System.Xml;

namespace ELM.WebViewer.Data 
{
	/// <summary>
	/// Summary description for XmlHelper.
	/// </summary>
	public class XmlHelper
	{
		/// <summary>
		/// Do not allow the constructor of this class to be invoked externally
		/// </summary>
		private XmlHelper()  
		{
		}

		/// <summary>
		/// Return the value of the node
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="sNodeName"></param>
		/// <returns></returns>
		public static string NodeValue(
			XmlNode parent,
			string sNodeName,
			params object[] args)
		{
			if (parent == null)
			{
				return null;
			}
			
			XmlNode node = parent.SelectSingleNode(
				string.Format(sNodeName,args));
	
			if (node == null)
			{
				return null;
			}
			
			return node.InnerXml;
		}

		/// <summary>
		/// Return me a reference to the node
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="sNodeName"></param>
		/// <returns></returns>
		public static XmlNode Node(
			XmlNode parent,
			string sNodeName,
			params object[] args)
		{
			if(parent == null)
			{
				return null;
			}

			return(parent.SelectSingleNode(
				string.Format(sNodeName,args)));
		}


		/// <summary>
		/// Set the value of the selected node
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="sNodename"></param>
		/// <param name="sValue"></param>
		/// <returns></returns>
		public static XmlNode SetNodeValue(
			XmlNode parent,
			string sNodename, 
			string sValue)
		{
			if(parent == null)
			{
				return null;
			}

			XmlNode node = parent.SelectSingleNode(sNodename);
	
			if(node == null)
			{
				node = parent.OwnerDocument.CreateElement(sNodename);
				parent.AppendChild(node);
			}
	
			node.InnerXml = sValue;
	
			return node;
		}

		/// <summary>
		/// Add a new node value to parent node
		/// </summary>
		/// <param name="parent">Parent node</param>
		/// <param name="sNodename">Node name to add</param>
		/// <param name="sValue">Node value</param>
		/// <returns></returns>
		public static XmlNode AddNodeValue(
			XmlNode parent,
			string sNodename, 
			string sValue)
		{
			XmlNode node = parent.OwnerDocument.CreateElement(sNodename);
			parent.AppendChild(node);
			node.InnerXml = sValue;
			FormatXml(parent);
			return node;
		}

		/// <summary>
		/// Return the value of the selected attribute
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="sAttributeName"></param>
		/// <returns></returns>
		public static string AttributeValue(
			XmlNode parent,
			string sAttributeName)
		{
			return AttributeValue(parent,sAttributeName,null);
		}

		/// <summary>
		/// Return the value of the selected attribute
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="sAttributeName"></param>
		/// <param name="sDefault"></param>
		/// <returns></returns>
		public static string AttributeValue(
			XmlNode parent,
			string sAttributeName,
			string sDefault)
		{
			if(parent == null || parent.Attributes == null || 
				parent.Attributes[sAttributeName] == null) 
			{
				if(parent != null && parent.FirstChild != null && 
					parent.FirstChild.Attributes != null && 
					parent.FirstChild.Attributes[sAttributeName] != null) 
				{
					return parent.FirstChild.Attributes[sAttributeName].Value;
				}
				return sDefault;
			}
			else
			{
				return parent.Attributes[sAttributeName].Value;
			}
		}

		/// <summary>
		/// Return the value of the child node's selected attribute.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="childnodename"></param>
		/// <param name="sAttributeName"></param>
		/// <returns></returns>
		public static string ChildAttributeValue(
			XmlNode parent,
			string childnodename,
			string sAttributeName)
		{
			return ChildAttributeValue(parent,childnodename,sAttributeName,null);
		}

		/// <summary>
		/// Return the value of the child node's selected attribute.  
		/// If the attribute was not found, return a string containing the default value passed-in.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="childnodename"></param>
		/// <param name="sAttributeName"></param>
		/// <param name="sDefault"></param>
		/// <returns></returns>
		public static string ChildAttributeValue(
			XmlNode parent,
			string childnodename,
			string sAttributeName, 
			string sDefault)
		{
			XmlNode childnode = Node(parent,childnodename);
			if(childnode == null)
			{
				return sDefault;
			}
			string sValue = AttributeValue(childnode,sAttributeName);
			if(sValue == null)
			{
				return sDefault;
			}
			return sValue;
		}
	
		
		/// <summary>
		/// Set the value of the selected attribute
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="sAttributeName"></param>
		/// <param name="sValue"></param>
		/// <returns></returns>
		public static XmlAttribute SetAttributeValue(
			XmlNode parent,
			string sAttributeName, 
			string sValue)
		{
			XmlAttribute attribute = parent.Attributes[sAttributeName];
			
			if(attribute == null)
			{
				attribute = parent.OwnerDocument.CreateAttribute(sAttributeName);
				parent.Attributes.Append(attribute);
			}

			attribute.Value = sValue;

			return attribute;
		}

		/// <summary>
		/// Set the value of the selected attribute
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="sAttributeName"></param>
		/// <param name="sValue"></param>
		/// <returns></returns>
		public static XmlAttribute SetChildAttributeValue(
			XmlNode parent,
			string childnodename,
			string sAttributeName, 
			string sValue)
		{
			XmlNode childnode = Node(parent,childnodename);
			if(childnode == null)
			{
				return null;
			}
			return SetAttributeValue(childnode,sAttributeName,sValue);
		}

		/// <summary>
		/// Remove an attribute from the given parent node
		/// </summary>
		/// <param name="parent">Parent node of attribute</param>
		/// <param name="sAttributeName">Attribute name to remove</param>
		public static void RemoveAttribute(
			XmlNode parent,
			string sAttributeName)
		{
			XmlAttribute attribute = parent.Attributes[sAttributeName];
			if(attribute != null)
			{
				parent.Attributes.Remove(attribute);
			}
		}

		public static void RemoveNode(
			XmlNode parent,
			string sName)
		{
			XmlNode node = parent.SelectSingleNode(sName);
			if(node != null)
			{
				parent.RemoveChild(node);
			}
		}

		public static void RemoveAllNodes(
			XmlNode parent,
			string sName)
		{
			XmlNodeList nodes = parent.SelectNodes(sName);
			foreach(XmlNode node in nodes)
			{
				parent.RemoveChild(node);
			}
			FormatXml(parent);
		}

		public static void RemoveAllNodes(
			XmlNode parent)
		{
			parent.RemoveAll();
			while(parent.ChildNodes.Count > 0)
			{
				parent.RemoveChild(parent.FirstChild);
			}
			FormatXml(parent);
		}

		/// <summary>
		/// Use for only nicer looking tab delimited views in the database
		/// </summary>
		/// <param name="node"></param>
		public static void FormatXml(XmlNode node)
		{
			string sTabs = "\r\n";

			XmlNode sibling;
			for(sibling = node.PreviousSibling; sibling != null;
				sibling = sibling.PreviousSibling)
			{
				if(sibling.NodeType == XmlNodeType.Whitespace && sibling.InnerText != sTabs) 
				{
					sTabs = sibling.InnerText;
					break;
				}
			}

			sTabs = sTabs.Replace("\r\n\r\n","\r\n");

			if(node.PreviousSibling != null)
			{
				if(node.PreviousSibling.NodeType != XmlNodeType.Whitespace)
				{
					XmlWhitespace tab = node.OwnerDocument.CreateWhitespace(sTabs);
					node.ParentNode.InsertBefore(tab, node);
				}
				else if(node.PreviousSibling.InnerText != sTabs)
				{
					node.PreviousSibling.InnerText = sTabs;
				}
			}

			while(node.FirstChild != null && node.FirstChild.NodeType == XmlNodeType.Whitespace)
			{
				node.RemoveChild(node.FirstChild);
			}

			//recursively call this method for each child node
			XmlNodeList list = node.SelectNodes("*");

			foreach(XmlNode child in list)
			{
				while(child.NextSibling != null && 
					child.NextSibling.NodeType == XmlNodeType.Whitespace) 
				{
					node.RemoveChild(child.NextSibling);
				}
			
				XmlWhitespace childIndent = node.OwnerDocument.CreateWhitespace(sTabs + " ");
				node.InsertBefore(childIndent,child);

				FormatXml(child);
			}

			if(list.Count > 0) 
			{
				XmlWhitespace closingIndent = node.OwnerDocument.CreateWhitespace(sTabs);
				node.AppendChild(closingIndent);
			}

			if(node.NextSibling == null)
			{
				XmlWhitespace tabs = node.OwnerDocument.CreateWhitespace(sTabs);
			}
		}
	}
}
