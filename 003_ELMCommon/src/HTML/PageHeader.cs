using System.Windows.Forms;

#pragma warning disable 1591

namespace ELM.Common.HTML
{
	/// <summary>
	/// The heading strip at the top of a page: the left title, the right title and an
	/// optional image, in one table.
	/// </summary>
	public class PageHeader : HtmlObject
	{
		public const string sHTMLObjectID = "PageHeader";
		public Session Session;

		public string LeftTitle = Session.ELMProductName();
		public string RightTitle = string.Empty;
		public string PageTitle = string.Empty;

		public PageHeader(Session session, WebBrowser browser)
			: base(browser, "div", sHTMLObjectID)
		{
			Session = session;

			if (browser.Document != null)
			{
				HtmlContainer = browser.Document.CreateElement("div");
				if (browser.Document.Body != null)
					browser.Document.Body.AppendChild(HtmlContainer);
			}

			AddStylesheet(ELMMMCDotCSSFullPath);
		}

		/// <summary>
		/// Builds the heading table; the image html goes in the right cell when bShowImage is set.
		/// </summary>
		public static bool GetHeadingTableHtml(string sLeftTitle, string sRightTitle, string sImageHtml, bool bShowImage, out string sTableHtml)
		{
			sTableHtml = string.Format(
				"<table class='heading' width='100%' cellspacing=0 cellpadding=4> \n" +
				"   <tr> \n" +
				"       <td style='text-align:left'>{0}</td> \n" +
				"       <td style='text-align:right'>{1}{2}</td> \n" +
				"   </tr> \n" +
				"</table> \n",
				sLeftTitle, sRightTitle, bShowImage ? sImageHtml : string.Empty);
			return true;
		}

		public override void Render()
		{
			string sTableHtml;
			GetHeadingTableHtml(LeftTitle, RightTitle, string.Empty, false, out sTableHtml);
			HtmlContainer.InnerHtml = sTableHtml;
			if (PageTitle.Length > 0 && WebBrowser != null && WebBrowser.Document != null)
				WebBrowser.Document.Title = PageTitle;
		}
	}
}
