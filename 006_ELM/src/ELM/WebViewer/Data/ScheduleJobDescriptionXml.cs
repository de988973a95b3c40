/*
 * Wraps a SCHEDULE element that describes a scheduled report run: its frequency, its delivery
 * target, an embedded ReportFilter and a Results list of job outcomes. The parameterless
 * constructor builds a default schedule in a new document, with a new GUID id, a default filter
 * and a run date of tomorrow. The other constructor wraps an existing element. The properties map
 * to attributes of the Frequency and Delivery children. OutputFile expands placeholder tokens into
 * a disk path. The result methods keep entries unique by id and by file, with the newest entry
 * first.
 */
using System;
using System.Xml;
using System.Collections;
using ELM.WebViewer.Data;

namespace ELM.WebViewer.Data
{
	public class ScheduleJobDescriptionXml
	{
		System.Xml.XmlNode rootNode;

		public ScheduleJobDescriptionXml()
		{
			System.Xml.XmlDataDocument doc = new System.Xml.XmlDataDocument();
			doc.LoadXml(
				"<SCHEDULE id='' name='Schedule' report=''>" + 
				" <Frequency type='" + enumFreqType.Once.ToString() + "' hour='01:00 AM' date='' />" + 
				" <Delivery type='" + enumDeliveryType.Disk.ToString() + "' directory='" +
				@"Reports\Scheduled_Reports\%ScheduleName%' filename='%ReportName%_%Year%%Month%%Day%' />" + 
				"</SCHEDULE>");

			// The loaded string has no declaration, so FirstChild is the SCHEDULE element itself.
			rootNode = doc.FirstChild;

			XmlHelper.SetAttributeValue(rootNode, "id", System.Guid.NewGuid().ToString());

			// Appends the default ReportFilter child. The returned wrapper is not kept, because
			// later reads locate the filter through the ReportFilterXml property.
			ReportFilterXml.CreateNew( rootNode );
			
			// Set default date if user choses onc
			// Set to tomorrow to force the schedule to occur
			FrequencyDate = DateTime.Today.AddDays(1);
		}


		public ScheduleJobDescriptionXml(System.Xml.XmlNode rootNode)
		{
			this.rootNode = rootNode;
			if (rootNode.NodeType != XmlNodeType.Element)
			{
				string errorMsg = 
					string.Format("Invalid XML node type: {0}", rootNode.NodeType.ToString());

				throw new Exception(errorMsg);
			}
		}

		public System.Xml.XmlNode XmlNode
		{
			get
			{
				return rootNode;
			}
		}


		public void CopyTo( System.Xml.XmlNode target )
		{
			// Copies only the child nodes. The three schedule attributes are then set explicitly,
			// and any other attributes on the target are left untouched.
			target.InnerXml = XmlNode.InnerXml;
			
			XmlHelper.SetAttributeValue(target, "id", ID );
            XmlHelper.SetAttributeValue(target, "name", Name );
			XmlHelper.SetAttributeValue(target, "report", Report );
		}

		#region schedule properties
		public string ID
		{
			get { return XmlHelper.AttributeValue(rootNode, "id"); }
		}


		public string Name
		{
			get { return XmlHelper.AttributeValue(rootNode, "name"); }
			set { XmlHelper.SetAttributeValue(rootNode, "name", value); }
		}

		public string Report
		{
			get { return XmlHelper.AttributeValue(rootNode, "report"); }
			set { XmlHelper.SetAttributeValue(rootNode, "report", value); }
		}

		public string Description
		{
			get
			{
				// Builds the text from the schedule name, the filter's agent, the frequency name
				// and the short time. The short date is appended for every frequency except
				// Hourly.
				string desc = string.Format( "{0} {1} {2} {3}", Name, ReportFilterXml.Agent, Frequency.ToString(), FrequencyTime.ToShortTimeString() );
                
				if (Frequency != enumFreqType.Hourly)
				{
					desc = desc  + " " + FrequencyDate.ToShortDateString();
				}			

				return desc;
			}
		}

		#region Frequency info


		public enumFreqType Frequency
		{
			get
			{	
				// The parse ignores case. A missing type attribute or an unknown name throws
				// instead of returning a default.
				return (enumFreqType)System.Enum.Parse( 
					typeof(enumFreqType), 
					XmlHelper.ChildAttributeValue(rootNode, "Frequency", "type"),
					true );
			}
			set
			{
				XmlHelper.SetChildAttributeValue(rootNode, "Frequency", "type", value.ToString() );
			}
		}


		public DateTime FrequencyDate
		{
			get 
			{ 
				// Parses with the current culture. The empty default 'date' would throw a
				// FormatException, which is why the parameterless constructor sets tomorrow's
				// date.
				return Convert.ToDateTime( XmlHelper.ChildAttributeValue(rootNode, "Frequency", "date") ); 
			}
			set
			{
				XmlHelper.SetChildAttributeValue(rootNode, "Frequency", "date", value.ToShortDateString() );
			}
		}


		public DateTime FrequencyTime
		{
			get 
			{ 
				// Only the time of day is meaningful. For example, the default "01:00 AM" parses
				// to 1:00 on the current date.
				return Convert.ToDateTime( XmlHelper.ChildAttributeValue(rootNode, "Frequency", "hour") ); 
			}
			set
			{
				XmlHelper.SetChildAttributeValue(rootNode, "Frequency", "hour", value.ToShortTimeString() );
			}
		}


		public bool FrequencyCompleted
		{
			get 
			{ 
				try 
				{ 
					return Convert.ToBoolean( XmlHelper.ChildAttributeValue(rootNode, "Frequency", "completed") ); 

				} 
				catch
				{
					// An attribute value that cannot be parsed as a boolean reads as false.
					return false;
				}
			}
			set
			{
				XmlHelper.SetChildAttributeValue(rootNode, "Frequency", "completed", value.ToString() );
			}
		}


		#endregion

		#region Report Filter
		public ELM.WebViewer.Data.ReportFilterXml ReportFilterXml
		{
			get
			{
				// Each access builds a new wrapper over the filter element.
				ELM.WebViewer.Data.ReportFilterXml node = ReportFilterXml.GetFromChildOf( rootNode );
				if ( node == null )
					node = ReportFilterXml.CreateNew( rootNode );

				return node;
			}
			set
			{
				ReportFilterXml node = ReportFilterXml;

				// Equals is not overridden in the shown classes, so it compares references. Any
				// other wrapper, even one over the same node, has its inner XML copied, while the
				// existing element keeps its own attributes, such as id.
				if ( !node.Equals( value ) )
					node.XmlNode.InnerXml = value.XmlNode.InnerXml;
			}
        }
		#endregion

		#region Delivery info
		public enumDeliveryType DeliveryType
		{
			get 
			{ 		
				return (enumDeliveryType)System.Enum.Parse( 
					typeof(enumDeliveryType), 
					XmlHelper.ChildAttributeValue(rootNode, "Delivery", "type"),
					true );
			}
			set
			{
				XmlHelper.SetChildAttributeValue(rootNode, "Delivery", "type", value.ToString() );
			}
		}

		public string DeliveryDirectory
		{
			get { return XmlHelper.ChildAttributeValue(rootNode, "Delivery", "directory", ""); }
			set { XmlHelper.SetChildAttributeValue(rootNode, "Delivery", "directory", value); }
		}

		public string DeliveryFilename
		{
			get { return XmlHelper.ChildAttributeValue(rootNode, "Delivery", "filename", ""); }
			set { XmlHelper.SetChildAttributeValue(rootNode, "Delivery", "filename", value); }
		}

		public string DeliveryEmail
		{
			get { return XmlHelper.ChildAttributeValue(rootNode, "Delivery", "email", ""); }
			set { XmlHelper.SetChildAttributeValue(rootNode, "Delivery", "email", value); }
		}

        /// <summary>
        /// Indicates whether or not the embedded report should be included with the email
        /// </summary>
		public bool DeliveryEmailContent
		{
			get 
			{ 
				// Reads as true when the emailContent attribute is absent.
				return Convert.ToBoolean( XmlHelper.ChildAttributeValue(rootNode, "Delivery", "emailContent", "True") ); 
			}
			set 
			{ 
				XmlHelper.SetChildAttributeValue(rootNode, "Delivery", "emailContent", value.ToString() ); 
			}
		}
        #endregion
		
        public string OutputFile
		{
			get
			{
				// Only disk delivery has an output path. For other delivery types the result is
				// null.
				if ( DeliveryType != enumDeliveryType.Disk )
					return null;

				DateTime today = DateTime.Now;

				// Relative directories are placed under the application path. For example, the
				// defaults give ApplicationPath\Reports\Scheduled_Reports\<schedule name>\<report
				// title>_<yyyy><MMM><dd>.
				string output = Global.ApplicationPath + "\\" + DeliveryDirectory + "\\";
				// A directory that starts with a backslash or contains a drive colon is treated as
				// absolute and used as it is.
				if ( DeliveryDirectory.StartsWith("\\") || DeliveryDirectory.Contains(":") )
					output = DeliveryDirectory;

				// A filename that contains a colon is a full path and replaces the directory
				// entirely.
				if ( DeliveryFilename.Contains(":") )
					output = DeliveryFilename;
				else
				{
					// Joins the directory and filename with exactly one backslash between them.
					if ( DeliveryFilename.StartsWith("\\") )
						output = output.TrimEnd('\\');
					else if ( !output.EndsWith("\\") )
						output = output + "\\";

					output = output + DeliveryFilename;
				}

				// %Month% becomes the abbreviated month name rather than a number, and %Hour% uses
				// the 12-hour clock.
				output = output.Replace("%Month%", today.ToString("MMM") );
				output = output.Replace("%Day%", today.ToString("dd") );
				output = output.Replace("%Year%", today.ToString("yyyy") );
				output = output.Replace("%Hour%", today.ToString("hh") );
				output = output.Replace("%Minute%", today.ToString("mm") );
				output = output.Replace("%ScheduleName%", Name );

				// Looks up the report definition by the Report attribute so that its title can
				// fill %ReportName%.
				ReportDefinitionXml report = ReportDefinitionManager.GetReport( Report, null);
                output = output.Replace("%ReportName%", report.Title);

				return output;
			}
		}

	#region ScheduleJobResult Methods
		
        public void AddScheduleJobResult(ScheduleJobResultXml item)
		{
			// Removing any entry with the same id first keeps the ids unique in Results.
			RemoveScheduleJobResult( item.ID );

			System.Xml.XmlNode results = rootNode.SelectSingleNode("Results");
			if (results == null)
			{
				results = rootNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Results", null);
				rootNode.AppendChild(results);
			}

			// Delete any entries that have the same file
			XmlNodeList matches = results.SelectNodes( 
				string.Format("{0}[@file={1}]", ScheduleJobResultXml.NODENAME, ELM.Common.Utils.XmlHelper.XPathLiteral(item.File)) );
			foreach( System.Xml.XmlNode dupNode in matches )
			{
				results.RemoveChild(dupNode);
			}

			// Add new one
			System.Xml.XmlNode newResult = rootNode.OwnerDocument.CreateElement(ScheduleJobResultXml.NODENAME);
			item.CopyTo(newResult);

			// Insert as first child
			results.PrependChild(newResult);

			XmlHelper.FormatXml(results);
		}

		public void RemoveScheduleJobResult( string sID )
		{
			System.Xml.XmlNode results = rootNode.SelectSingleNode("Results");
			System.Xml.XmlNode matches = null;

			if ( results != null )
				matches = rootNode.SelectSingleNode( @"//*[@id='" + sID + "']" );
				
			if ( matches != null )
				results.RemoveChild(matches);
		}

		public void RemoveAllScheduleJobResultFiles()
		{
			System.Xml.XmlNode results = rootNode.SelectSingleNode("Results");
			if ( results == null )
				return;

			// Clone child node list here, 'results' will be changed during the loop
			System.Xml.XmlNodeList children = results.Clone().ChildNodes;

			foreach( XmlNode node in children )
			{
				// Whitespace and other non-element children are skipped. For each element, its
				// file is deleted first, and then its entry is removed by id.
				if ( node.NodeType == XmlNodeType.Element )
				{
					ScheduleJobResultXml jobResultXml = new ScheduleJobResultXml(node);
					jobResultXml.DeleteFile();
					this.RemoveScheduleJobResult( jobResultXml.ID );
				}
			}
		}

		public ScheduleJobResultXml GetScheduleJobResult(string sID)
		{
			System.Xml.XmlNode matches = rootNode.SelectSingleNode( @"//*[@id='" + sID + "']" );

			if ( matches != null )
				return new ScheduleJobResultXml(matches);
			else
				return null;
		}


		/// <summary>
		/// Returns the first entry in Results, which is the one most recently added through
		/// AddScheduleJobResult, or null when there are none.
		/// </summary>
		public ScheduleJobResultXml GetScheduleJobResult()
		{
			System.Xml.XmlNode m_node = rootNode.SelectSingleNode(
				string.Format(@"Results/{0}", 
				ScheduleJobResultXml.NODENAME) );

			if ( m_node != null )
				return new ScheduleJobResultXml(m_node);

			return null;
		}

		/// <summary>
		/// Removes all results that are still marked as in progress
		/// </summary>
		public void RemoveOrphanedJobResultEntries()
		{
			System.Xml.XmlNode results = rootNode.SelectSingleNode("Results");
			if ( results == null )
				return;

            // Matches entries whose result attribute equals the INPROGRESS value exactly.
            XmlNodeList matches = results.SelectNodes(
				string.Format("{0}[@result='{1}']", ScheduleJobResultXml.NODENAME, ScheduleJobResultXml.INPROGRESS) );

			foreach( System.Xml.XmlNode m_node in matches )
			{
				results.RemoveChild(m_node);
			}

		}

		/// <summary>
		/// Removes all results that are marked as having errors in the report
		/// </summary>
		public void RemoveErrorJobResultEntries()
		{
			System.Xml.XmlNode results = rootNode.SelectSingleNode("Results");
			if ( results == null )
				return;

            XmlNodeList matches = results.SelectNodes(
				string.Format("{0}[@result='{1}']", ScheduleJobResultXml.NODENAME, ScheduleJobResultXml.ERRORSINREPORT) );

			foreach( System.Xml.XmlNode m_node in matches )
			{
				results.RemoveChild(m_node);
			}

		}


		public ArrayList ScheduleJobResults
		{
			get
			{
				// Each wrapper points at a live node, so changes made through it edit this
				// schedule's document.
				ArrayList results = new ArrayList();

				System.Xml.XmlNodeList nodeList = rootNode.SelectNodes(
					string.Format(@"Results/{0}", 
					ScheduleJobResultXml.NODENAME) );

				foreach( XmlNode node in nodeList )
				{
					results.Add( new ScheduleJobResultXml(node) );
				}

				return results;
			}
		}
		#endregion



		#endregion
	}
}
