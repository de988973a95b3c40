/*
 * Wraps one XML element, held in rootNode, and reads or writes its attributes and child nodes
 * through XPath. Each instance helper passes rootNode to a static overload that takes the parent
 * explicitly, so the same logic also works on any other node. Getters return null when the node or
 * attribute is missing. Setters create a missing attribute or element in the parent's owner
 * document. The parameterless constructor leaves rootNode null, so a subclass or caller must
 * assign it before any member is used.
 */
using System;
using System.Xml;

namespace ELM.WebViewer.Data
{
	public class BaseClassXml
	{
		/// <summary>
		/// Public and shared with subclasses. While it is null, every member that reads it throws a
		/// NullReferenceException.
		/// </summary>
		public XmlNode rootNode;

		public BaseClassXml()
		{
		}

		#region Properties

		public XmlNode XmlNode
		{
			get
			{
				return rootNode;
			}
		}

		public string ID
		{
			get { return AttributeValue("id"); }
			set { SetAttributeValue("id", value); }
		}

		/// <summary>
		/// NodeName - Xml NodeType
		/// </summary>
		public string NodeName 
		{
			get { return rootNode.Name; }
		}
		/// <summary>
		/// Name - 'name' Attribute Value, used like a displayable title
		/// </summary>
		public string Name 
		{
			get { return AttributeValue("name"); }
			set { SetAttributeValue("name", value); }
		}

		public string Value
		{
			get { return AttributeValue("value"); }
			set { SetAttributeValue("value", value); }
		}

		#endregion

		public override String ToString()
		{
			return rootNode.OuterXml;
		}


		#region XML Utilities
		
		public string NodeValue( string sNodeName, params object[] args )
		{
			return NodeValue(rootNode,sNodeName,args);
		}

		public static string NodeValue(
			XmlNode parent,
			string sNodeName, params object[] args  )
		{
			XmlNode node = parent.SelectSingleNode(string.Format(sNodeName,args));
			if (node == null)
				return null;

			return node.InnerXml;
		}


		public XmlNode Node( string sNodeName, params object[] args )
		{
			return Node(rootNode, sNodeName, args);
		}

		public static XmlNode Node(
			XmlNode parent,
			string sNodeName, params object[] args  )
		{
			return parent.SelectSingleNode(string.Format(sNodeName,args));
		}


		public XmlNode SetNodeValue(string sNodename, string sValue)
		{
			return SetNodeValue(rootNode,sNodename,sValue);
		}

		/// <summary>
		/// sNodename serves both as the XPath and as the name of any element created, so it must be
		/// a plain child element name. A path such as "a/b" cannot be used as an element name.
		/// </summary>
		public static XmlNode SetNodeValue(
			XmlNode parent,
			string sNodename, 
			string sValue)
		{
			XmlNode node = parent.SelectSingleNode(sNodename);
			if (node == null)
			{
				node = parent.OwnerDocument.CreateElement(sNodename);
				parent.AppendChild(node);
			}

			// InnerXml parses sValue as markup, so the value must be a well-formed fragment or
			// have its special characters escaped.
			node.InnerXml = sValue;
			return node;
		}


		public string AttributeValue( string sAttributeName )
		{
			return AttributeValue(rootNode,sAttributeName);
		}

		public static string AttributeValue(
			XmlNode parent,
			string sAttributeName )
		{
			// Returning null lets callers tell a missing attribute apart from one whose value is
			// empty.
			if ( parent.Attributes[sAttributeName] == null )
				return null;

			return parent.Attributes[sAttributeName].Value;
		}


		public string ChildAttributeValue( string childnodename, string sAttributeName )
		{
			return ChildAttributeValue(rootNode,childnodename,sAttributeName);
		}

		/// <summary>
		/// Returns null both when the child element is absent and when the child lacks the
		/// attribute.
		/// </summary>
		public static string ChildAttributeValue(
			XmlNode parent,
			string childnodename, 
			string sAttributeName )
		{
			System.Xml.XmlNode child = Node(parent,childnodename);
			if ( child == null )
				return null;

			return AttributeValue(child,sAttributeName);
		}
		


		public XmlAttribute SetAttributeValue(string sAttributeName,string sValue)
		{
			return SetAttributeValue(rootNode,sAttributeName,sValue);
		}

		public static XmlAttribute SetAttributeValue(
			XmlNode parent,
			string sAttributeName, 
			string sValue )
		{
			// An existing attribute is reused, so repeated sets never produce a duplicate
			// attribute.
			XmlAttribute attr = parent.Attributes[sAttributeName];
			if (attr == null)
			{
				attr = parent.OwnerDocument.CreateAttribute(sAttributeName);
				parent.Attributes.Append(attr);
			}
			attr.Value = sValue;
			return attr;
		}



		public XmlAttribute SetChildAttributeValue(string childnodename,string sAttributeName,string sValue)
		{
			return SetChildAttributeValue(rootNode,childnodename,sAttributeName,sValue);
		}

		/// <summary>
		/// Unlike SetNodeValue, this creates nothing when the child element is absent and returns
		/// null instead.
		/// </summary>
		public static XmlAttribute SetChildAttributeValue(
			XmlNode parent,
			string childnodename, 
			string sAttributeName, 
			string sValue )
		{
			System.Xml.XmlNode child = Node(parent,childnodename);
			if ( child == null )
				return null;

			return SetAttributeValue(child,sAttributeName,sValue);
		}


		public void RemoveAttribute( string sAttributeName )
		{
			RemoveAttribute( rootNode, sAttributeName );
		}

		/// <summary>
		/// Removing an attribute that is not present does nothing.
		/// </summary>
		public static void RemoveAttribute(
			XmlNode parent,
			string sAttributeName )
		{
			XmlAttribute attr = parent.Attributes[sAttributeName];
			if (attr != null)
				parent.Attributes.Remove(attr);
		}


		#endregion
	}
}
