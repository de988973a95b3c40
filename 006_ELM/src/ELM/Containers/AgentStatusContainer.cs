using System;
using ELM.Resources;

namespace ELM.Containers
{
	/// <summary>
	/// The agent status container, which renders the Agent Status info
	/// </summary>
	public class AgentStatusContainer : BaseWebViewerContainer
	{
		#region Constants
		public const string CONST_ERROR_MESSAGE_UNABLE_RETRIEVE_UNAVAIL_AGENTS = "Unable to retrieve agent information from the session.";
		#endregion //Constants

		#region Event Handlers

		/// <summary>
		/// Used to setup the necessary properties before rendering occurs. 
		/// </summary>
		/// <returns>False if errors occur, True otherwise</returns>
		protected override bool InternalPopulateNecessaryProperties()
		{
			string sXML = string.Empty;
			bool bOKFlag = GetAgentUnavailableXML(ELMSession, out sXML);
			if (bOKFlag==true)
			{
				this.Xml = sXML;
			}
			else
			{
				SetErrorMessage(CONST_ERROR_MESSAGE_UNABLE_RETRIEVE_UNAVAIL_AGENTS);
				this.Xml = string.Empty;
			}
			return base.InternalPopulateNecessaryProperties();
		}
		#endregion //Event Handlers

		#region Properties
		
		/// <summary>
		/// The DIV id to surround the container with.  This should be
		/// overridden on every container to ensure each container has 
		/// a unique ContainerDivID
		/// </summary>
		public override string ContainerDivID
		{
			get
			{
				return "AgentStatusContainer";
			}
		}

		/// <summary>
		/// The title of the container, displayed in the header
		/// </summary>
		public override string Title
		{
			get
			{
				return LocalizedString.GetLocalizedStringByID("IDS_CURRENT_AGENT_STATUS_CONTAINER_TITLE");
			}
		}

		/// <summary>
		/// When the SQL Query has no rows, the EmptyMessage is displayed
		/// instead in the body.  This should be overridden on every container.
		/// </summary>
		public override string EmptyMessage
		{
			get
			{
				return "<B>All agents are responding properly.</B> <BR> \nBased on the agent Last Report time, all agents are working correctly.";
			}
		}

		/// <summary>
		/// A brief description of the container, usually displayed
		/// in the help link hover
		/// </summary>
		public override string Description
		{
			get
			{
				return "This indicates the current status of the agents on your ELM Server.";
			}
		}

		#endregion //Properties

		#region Constructors
		/// <summary>
		/// Constructs a new Agent Status Content Box to surround the
		/// xml passed.
		/// </summary>
		/// <param name="pITNTSession3">the ITNTSession3 object</param>
		public AgentStatusContainer(TNTWZLib.ITNTSession3 pITNTSession3)
		{
			ContainerType = WebViewerContainerType.XML;
			SetSession(pITNTSession3);
		}
		#endregion  //Constructors

		#region Helper Functions

		public static bool GetAgentUnavailableXML(TNTWZLib.ITNTSession pITNTSession3, out string sXML)
		{
			sXML = string.Empty;
			if (pITNTSession3 == null)
				return false;

			bool bOKFlag = true;
			try
			{
				//Get the XML Payload to display
				string sPayload = (string)
					pITNTSession3.get_Properties(PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.PELVAVIOPropertyIdUnavailableAgents);
				
				System.Xml.XmlDocument xmlPayload = new System.Xml.XmlDocument();
				xmlPayload.LoadXml(sPayload);
				
				System.Xml.XmlNode unavailableAgentsNode = null;
				unavailableAgentsNode = xmlPayload.SelectSingleNode("//unavailableAgents");
				//Set the XML Payload before leaving, and discard the rest of the information
				string sNewXML = string.Empty;
				if (unavailableAgentsNode != null && unavailableAgentsNode.ChildNodes.Count>0)
				{
					sNewXML = unavailableAgentsNode.OuterXml;
				}
				sXML = sNewXML;
			}
			catch (System.Exception)
			{
				bOKFlag = false;
			}
			return bOKFlag;
		}
		#endregion
	}
}
