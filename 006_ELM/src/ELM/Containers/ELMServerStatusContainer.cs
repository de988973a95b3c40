using System;
using CalbeNia.ELM;
using EvnoVia;
using TNTWZLib;
using ELM.Resources;
using PELVAVIOConstantsLib;

namespace ELM.Containers
{
	public class ELMServerStatusContainer : BaseWebViewerContainer
	{
        public const string CONST_STRING_ERROR_MESS_STATUS_FROM_SESSION = "We are unable unable to get the server status from the ELM session.";



		public override string Title
		{
			get{return(LocalizedString.GetLocalizedStringByID("IDS_CURRENT_ELM_SERVER_STATUS_CONTAINER_TITLE"));}
		}

		public override string ContainerDivID
		{
			get{return("ELMStatusContainer");}
		}

		public override string Description
		{
			get{return("This contains information regarding how your ELM Server is running.");}
		}

        public ELMServerStatusContainer(ITNTSession3 pITNTSession3){
            ContainerType = WebViewerContainerType.XML;
            SetSession(pITNTSession3);
        }

		protected override bool InternalPopulateNecessaryProperties()
		{
			// get the status (we have a session, we need to get the XML retrieved from the ELM server)
			string							sXML			= string.Empty;
			bool							bWorked			= GetELMServerStatusXMLFromSession(this.ELMSession, out sXML);

			// verify did we get the information from the server
			if (bWorked && sXML.Trim() != string.Empty)
			{
				// ok, worked, set the XML
				this.Xml = sXML;
				// we are done
			}
			else
			{
				// nope, report failure to the global container
				this.SetErrorMessage(CONST_STRING_ERROR_MESS_STATUS_FROM_SESSION);
				// make sure nothing is showing and leave with error information
				this.Xml = string.Empty;
			}
			// all done
			return(base.InternalPopulateNecessaryProperties());
		}



        private static bool GetELMServerStatusXMLFromSession(ITNTSession3 pITNTSession3, out string sXML){
			sXML		= string.Empty;
			if (pITNTSession3 == null){
				return false;
			}
			bool			bOk		= true;
			try{
				sXML			= (string)pITNTSession3.get_Properties((int)PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.kWZProperties_ServerConfiguration);
			}catch(Exception e){
				// report an error
				using(PELVAVIOTrace tr		= new PELVAVIOTrace("ELMServerStatusContainer", "GetELMServerStatusXMLFromSession")){
					tr.TraceException(e);
				}
				bOk			= false;
			}
			return bOk;
		}

	}
}
