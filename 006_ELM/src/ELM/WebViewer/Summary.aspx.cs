/*
 * Renders the summary frame of the web viewer by writing HTML straight to the response writer
 * instead of building controls. Render writes the help script, the head and body block, a heading
 * with the item name and registration text, and then four status containers in a fixed order
 * inside an indented div. Each container produces its own HTML from the XSLT folder. A container
 * that reports failure is replaced by a generic error box from GetContainerErrorHtml, so one
 * failing container does not stop the rest. An exception that escapes Render is traced and
 * replaced by a single error message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.Xsl;
using ELM.Containers;
using ELM.WebViewer.Data;
using ELM.WebViewer;
using ELM.WebViewer.Reports;
using ELM.Common.HTML;
using TNTCMNLib;
using TNTRELib;
using TNTWZLib;
using CalbeNia.ELM;

namespace ELM.WebViewer
{
	/// <summary>
	/// Summary status page of the web viewer.
	/// </summary>
	public class Summary : PELVAVIOWebPage
	{

		#region declarations
		private ITNTDatabase3 m_pITNTDatabase3 = null;

		/// <summary>
		/// Casts the session database to ITNTDatabase3 on first use and keeps it for the life of
		/// this page instance, so the two containers built from it in Render share one reference.
		/// </summary>
		private ITNTDatabase3 Database
		{
			get
			{
				if(m_pITNTDatabase3 == null)
				{
					m_pITNTDatabase3 = (ITNTDatabase3)ELMSession.PELVAVIOSession.Database;
				}
				return m_pITNTDatabase3;
			}
		}

		/// <summary>
		/// Composite format string: {0} is the page title, filled by the WriteLine(format, arg)
		/// call in Render. The show/hide script comes from BaseWebViewerContainer, and the block
		/// ends with the page's BodyTag.
		/// </summary>
		private string HTMLHeadingScriptBlock
		{
			get
			{
				return @"<HTML>
 <HEAD>
 	<TITLE>{0}</TITLE>
	<META HTTP-EQUIV=Content-Type content=text/html; charset=iso-8859-1>
	<LINK rel=stylesheet type='text/css' href='Default.css'>
	<LINK rel=stylesheet type='text/css' href='ELMMMC.css'>
" + BaseWebViewerContainer.GetShowHideScriptForHeading() + @" </HEAD>
" + BodyTag;
			}
		}
		#endregion // declarations

		#region internal overrides
		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			string sHtml;
			try
			{
				// When present, the help script is written before the HTML element itself.
				string sHelpFile = HelpPageScript;
				if(sHelpFile != string.Empty)
					writer.WriteLine(sHelpFile);
				writer.WriteLine(HTMLHeadingScriptBlock, ELMSession.PELVAVIOSession.ItemName);
				// Show the default header information for summary screen.
				TNTCMNLib.ITNTConfiguration pConfig = (TNTCMNLib.ITNTConfiguration)ELMSession.PELVAVIOSession.Configuration;
				string sName = ELMSession.PELVAVIOSession.ItemName;
				string sReg = pConfig.LicenseExpires;
				
				// Load the element containing the registration info.
				XmlDocument xmlDoc = DocumentManagerXml.LoadXml(ELMSession.PELVAVIOSession, 17);
				// The Registration attribute of the /Item element replaces the licence expiry
				// value read above before the heading is written.
				XmlNode xNode = xNode = xmlDoc.SelectSingleNode( "/Item" );
				// Get Registration Info
				sReg = XmlHelper.AttributeValue( xNode, "Registration" );
				Global.ShowHeading(writer, Request.ApplicationPath, sName, sReg, Request, Server);
				writer.WriteLine(@"<div class=Indent>");
				// Create a list to store our containers.
				List<BaseWebViewerContainer> Containers = new List<BaseWebViewerContainer>();
				Containers.Add(new ApplicationOutagesContainer(Database));
				Containers.Add(new AgentStatusContainer(ELMSession.PELVAVIOSession));
				Containers.Add(new DatabaseStatusContainer(Database));
				Containers.Add(new ELMServerStatusContainer(ELMSession.PELVAVIOSession));

				// Containers render in list order. A false result from GetContainerHtml swaps in
				// the error box, and if building that box also fails, sHtml is left empty and an
				// empty line is written for that slot.
				foreach(BaseWebViewerContainer container in Containers)
				{
					if( !container.GetContainerHtml(this.FullFolderPathELMMMCXSLT, out sHtml) )
					{
						GetContainerErrorHtml(container, out sHtml);
					}
					writer.WriteLine(sHtml);
				}
				writer.WriteLine(@"</div>");

			}
			catch(Exception err)
			{
				// Anything written before the exception stays on the page, and the error div is
				// appended after it.
				using( CalbeNia.ELM.PELVAVIOTrace tnttrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "Render") )
				{
					tnttrace.TraceException(err);
				}
				writer.WriteLine(HtmlObject.GetDivErrorMessageHtmlString("There was an error while attempting to render this page."));
			}
		}
		#endregion // internal overrides

		/// <summary>
		/// Wraps a fixed error message in a message table and a new container titled after the
		/// failed one. It falls back to a generic caption when the container is null or its title
		/// is blank. Returns false with sHtml empty if building fails or throws.
		/// </summary>
		private bool GetContainerErrorHtml(BaseWebViewerContainer bwvContainer, out string sHtml)
		{
			sHtml = string.Empty;
			bool bReturn = true;

			try
			{
				string sCaption = "Error while rendering container.";
				if(bwvContainer!=null && bwvContainer.Title.Trim()!= string.Empty)
				{
					sCaption = bwvContainer.Title;
				}
				string sErr = HtmlObject.GetDivErrorMessageHtmlString("There was an error while attempting to render this container.");
				string sMsgTable = BaseWebViewerContainer.GetMessageTableHtml(WebVeiwerDisplayStatus.Error, sErr);
				BaseWebViewerContainer NewContainer = new BaseWebViewerContainer(sCaption, sMsgTable);
				string sMyContainer = string.Empty;
				if(bReturn)
				{
					bReturn = NewContainer.GetContainerHtml(out sMyContainer);
				}

				if(bReturn)
				{
					sHtml = sMyContainer;
				}
			}
			catch(Exception err)
			{
				using( CalbeNia.ELM.PELVAVIOTrace tnttrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "GetContainerErrorHtml") )
				{
					tnttrace.TraceException(err);
				}
				bReturn = false;
			}

			return bReturn;
		}
	}
}
