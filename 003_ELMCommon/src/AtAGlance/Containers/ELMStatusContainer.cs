/*
 * Renders an ELM server status panel into a hosted browser: a header line with the title, then an
 * empty body line whose first child element is filled with the XSLT transform of an XML string
 * read from a session property. If reading or transforming fails, that element shows the exception
 * messages instead.
 */
using System;
using System.Windows.Forms;
using PELVAVIOConstantsLib;

using ELM.Common;
using ELM.Common.HTML;
using ELM.Common.Utils;

namespace ELM.Common.AtAGlance.Containers
{
	/// <summary>
	/// Summary description for ELMStatusContainer.
	/// </summary>
	public class ELMStatusContainer : RowsetTable
	{
		public const string sHTMLObjectID = "ELMStatusContainer";

        public ELMStatusContainer(Session session, WebBrowser browser)
			: base(session, browser)
		{
			Title = "<b>ELM Server Status</b>";
		}

		public override string Query
		{
			get { return null; }
		}

		public override void RenderTable()
		{
			// With a disconnected session nothing is rendered, not even the header.
			if (this.Session.Connected == false) return;

			// render initial empty table
			RenderLine(TableSectionType.Header, Title);
			HtmlElement span = RenderLine(TableSectionType.Body, "");

			HtmlElement div = span.FirstChild;
			try
			{
				// transform our data using xslt
                String xmlDoc = (String)this.Session.ITNTSession.get_Properties(PELVAVIOPropertyIdEnum.PELVAVIO_Prop_BackupDir);
				div.InnerHtml = XmlHelper.Transform(xmlDoc, AppSettings.ElmmmcXsltFilePath);
			}
            catch (Exception exc)
            {
                String errorMessage = String.Format("<p><b>{0}</b>", exc.Message);
                // Appends each nested inner message in turn, so outer "A" with inner "B" yields
                // "<p><b>A</b><br/>B</p>".
                for (Exception innerException = exc.InnerException; innerException != null; innerException = innerException.InnerException)
                {
                    errorMessage += @"<br/>" + innerException.Message;
                }
                div.InnerHtml = errorMessage + "</p>";
               
            }
		}

		/// <summary>
		/// Left empty so this container adds no menu of its own.
		/// </summary>
		protected override void CreateRowsetTableMenu(object sender, EventArgs e)
		{
		}
	}
}
