/*
 * Builds the footer block at the bottom of an HTML page shown in a WinForms WebBrowser. The
 * constructor creates a div, appends it to the document body when one exists, picks the footer
 * markup from the application settings or a built-in strip, and adds a stylesheet. Render then
 * writes that markup into the div and centers it.
 */
using System.Windows.Forms;

using ELM.Common.Utils;

#pragma warning disable 1591

namespace ELM.Common.HTML
{
	public class PageFooter : HtmlObject
	{

		public const string sHTMLObjectID = "PageFooter";
		public Session Session;

		/// <summary>
		/// The constructor replaces this value from the "FooterHtml" setting, so this initializer
		/// only holds until construction.
		/// </summary>
		public string Contents = Utils.AppSettings.GetStringNodeValue("sFooterHtml","powered by ELM");

		public PageFooter(Session session, WebBrowser browser)
			: base(browser,"div",sHTMLObjectID)
		{
			Session = session;

			Contents = Utils.AppSettings.GetStringNodeValue("FooterHtml",GetHTMLFooterStrip(TNTLENImagesLocation));

			if (browser.Document != null)
			{
				// When the browser has no document yet, HtmlContainer stays unset and Render would
				// then have no element to fill.
				HtmlContainer = browser.Document.CreateElement("div");
				if (browser.Document.Body != null)
					browser.Document.Body.AppendChild(HtmlContainer);
			}

			AddStylesheet(ELMMMCDotCSSFullPath);
		}
        /// <summary>
        /// The path is put straight in front of the image file name, so it needs its own trailing
        /// separator.
        /// </summary>
        public  static string GetHTMLFooterStrip(string sImageFilePath)
        {
            string strFooter = "<!--- BEGIN Page Footer ---> \n" +
                "<a href='http://www.vendor.example/support' target=_blank style='border:0'> \n" +
                "   <img style='float:right' src='{0}PELVAVIO-logo-small.gif' width=40 height=30 border=0> \n" +
                "</a> \n" +
                "<p valign=bottom> \n" +
                "   <small> \n" +
                "       powered by ELM \n" +
                "   </small> \n" +
                "</p> \n" +
                "<!--- END Page Footer --->";

            return string.Format(strFooter,sImageFilePath);
        }
		public override void Render()
		{
			// An empty Contents leaves the container untouched, so no footer appears.
			if (Contents != string.Empty)
			{
				HtmlContainer.InnerHtml = "<br>&nbsp;<br>" + Contents;
				PELVAVIOElement(HtmlContainer).Style.textAlign = "center";
			}
		}
	}
}
