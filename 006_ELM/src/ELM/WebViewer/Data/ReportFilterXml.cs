/*
 * Wraps a ReportFilter element that holds a date range type, the agent and category selection, and
 * a record count. CreateNew reuses an existing ReportFilter under a parent or builds a default
 * one. With no parent, it builds the element in a standalone document. The properties read and
 * write attributes of the DateRange, Agents and NumRecordsToQuery children through XmlHelper. The
 * date properties and Description derive their dates from the stored range type through
 * PELVAVIODateRangeType.
 */
using System;
using System.Xml;
using System.Collections.Specialized;

using ELM.WebViewer.Reports;
using ELM.WebViewer.Utilities;

namespace ELM.WebViewer.Data
{
	public class ReportFilterXml : BaseClassXml
    {
        #region Report Filter CreateNew
		public static ReportFilterXml CreateNew(System.Xml.XmlNode parent)
		{
			XmlNode node = null;
			if (parent != null)
				node = parent.SelectSingleNode("ReportFilter");	// check for existing

			// Only a newly built node is appended, so an existing ReportFilter is returned as it
			// is, without being reset or duplicated.
			bool appendNewNode = false;
			if (node == null)
				appendNewNode = true;

			// Create new node
			if (node == null)
			{
				if (parent == null)
				{
					XmlDataDocument doc = new System.Xml.XmlDataDocument();
					doc.LoadXml("<ReportFilter />\n");
					// The clone is detached, but its OwnerDocument is still the temporary document
					// that was loaded here.
					node = doc.FirstChild.CloneNode(true);
				}
				else
					node = parent.OwnerDocument.CreateElement("ReportFilter");

				BaseClassXml.SetAttributeValue(node, "id", System.Guid.NewGuid().ToString() );

				// Replaces any content with the defaults: a DateRange of type NoChange, an empty
				// Agents element and a record count of 1000.
				node.InnerXml = 
					" <DateRange type='" + ELM.Common.Database.PELVAVIODateRange.NoChange.ToString() + "' />\n" + 
					" <Agents />\n" + 
					" <NumRecordsToQuery count='" + "1000" + "' />\n";

				// Merges adjacent text nodes left by the whitespace in the fragment above.
				node.Normalize();
			}

			if (parent != null)
			{
				if (appendNewNode) parent.AppendChild( node );
			}
			return new ReportFilterXml(node);
		}


		public static ReportFilterXml GetFromChildOf( System.Xml.XmlNode parent )
		{
			ReportFilterXml node = new ReportFilterXml( Node( parent, "ReportFilter" ) );
			if ( node.rootNode == null )
				node = new ReportFilterXml( parent );

			return node;
		}
		#endregion

		public ReportFilterXml(System.Xml.XmlNode rootNode)
		{
			this.rootNode = rootNode;
			// Only element nodes can carry the attributes the properties rely on, so text or
			// document nodes are rejected.
			if (rootNode.NodeType != XmlNodeType.Element)
			{
				string errorMsg = 
					string.Format("Invalid XML node type: {0}", rootNode.NodeType.ToString());

				throw new Exception(errorMsg);
			}
		}

        #region Report Filter Getters and Setters

		public ELM.Common.Database.PELVAVIODateRange DateRangeType
		{
			get 
			{
				return PELVAVIODateRangeType.Convert( XmlHelper.ChildAttributeValue(rootNode, "DateRange", "type") );
			}
			set 
			{
				XmlHelper.SetChildAttributeValue(rootNode, "DateRange", "type", value.ToString() );
			}
		}

		public string Description
		{
			get
			{
				ELM.Common.Database.PELVAVIODateRange type = this.DateRangeType;

				DateTime startDate, endDate;
				PELVAVIODateRangeType.GetDateRange( type, out startDate, out endDate );
			

				// Joins the range type name, both computed dates in the default DateTime format,
				// and the Agent attribute, all separated by spaces.
				return string.Format( "{0} {1} - {2} {3}", type.ToString(), startDate, endDate, Agent );
			}
		}

		public NameValueCollection FilteredAgents( Session ELMSession )
		{
			NameValueCollection columns = new NameValueCollection();

			string selectedAgent = XmlHelper.ChildAttributeValue(rootNode, "Agents", "Agent", "All Agents");
			// The comparison ignores case, so a selection of "All Agents" returns an empty
			// collection without looking up any category agents.
			if ( selectedAgent.ToLower() == "all agents" )
				return columns;
				
			// Any other selection is resolved through AgentUtilities.CategoryAgents using the
			// caller's session.
			columns = ELM.WebViewer.Utilities.AgentUtilities.CategoryAgents( ELMSession, selectedAgent );

			return columns;
		}

		public string Agent
		{
			// Agent and Category are both stored as attributes of the same Agents child, named
			// Agent and ui_category.
			get { return XmlHelper.ChildAttributeValue(rootNode, "Agents", "Agent", string.Empty); }
			set { XmlHelper.SetChildAttributeValue(rootNode, "Agents", "Agent", value); }
		}

		public string NumberRecordsToQuery
		{
			get 
			{ 
				string defaultValue = "1000";
				// The count is kept as a string and is not parsed or range-checked here.
				return XmlHelper.ChildAttributeValue(rootNode, "NumRecordsToQuery", "count", defaultValue);
			}
			set { XmlHelper.SetChildAttributeValue(rootNode, "NumRecordsToQuery", "count", value); }
		}

		public string Category
		{
			get 
			{ 
				string defaultCategory = string.Empty;
				return XmlHelper.ChildAttributeValue(rootNode, "Agents", "ui_category", defaultCategory);
			}
			set { XmlHelper.SetChildAttributeValue(rootNode, "Agents", "ui_category", value); }
		}

		public DateTime StartDate
		{
			get
			{
				// Each call reads the DateRange type again, so it follows any change made to the
				// filter.
				return PELVAVIODateRangeType.StartDateOf( DateRangeType );
			}
		}

		public DateTime EndDate
		{
			get
			{
				return PELVAVIODateRangeType.EndDateOf( DateRangeType );
			}
		}
        
		#endregion
    }
}
