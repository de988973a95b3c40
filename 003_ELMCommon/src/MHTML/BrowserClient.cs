/*
 * Fills an HtmlFile's DownloadedBytes, either through the inherited download or, when a WebBrowser
 * is set, from the browser's loaded document, which is UTF-8 encoded and then passed to the
 * inherited Decompress.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace ELM.Common.MHTML
{
  class BrowserClient : WebClient
  {
    #region Constructor
    
    public BrowserClient () : base ()
    {
      Clear ();
		}
    
    #endregion Constructor

    #region Getter/Setter

    private WebBrowser _WebBrowser;
    public WebBrowser WebBrowser
    {
      get { return _WebBrowser; }
      set { _WebBrowser = value; }
    }

    #endregion Getter/Setter

		public override void GetUrlData (HtmlFile htmlFile, System.DateTime ifModifiedSince)
		{
			// With no browser attached, the inherited download runs unchanged.
			if (WebBrowser == null)
			{
				base.GetUrlData (htmlFile, ifModifiedSince);
				return;
			}

      System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
      // If the document has no html element, DownloadedBytes keeps its earlier value.
      HtmlElementCollection headers = WebBrowser.Document.GetElementsByTagName("html");
      if (headers.Count > 0)
      {
        htmlFile.DownloadedBytes = encoding.GetBytes (headers[0].OuterHtml);
      }
			string contentEncoding = WebBrowser.Document.Encoding;
			HttpContentEncoding e;
			// A null Encoding returns here without calling Decompress, so the bytes stay as plain
			// UTF-8 text.
			if (contentEncoding == null)
			{
				e = HttpContentEncoding.None;
				return;
			}
			else
				if ( contentEncoding.ToLower() == "gzip")
				{
					e = HttpContentEncoding.Gzip;
				}
				else
					if (contentEncoding.ToLower () == "deflate")
					{
						e = HttpContentEncoding.Deflate;
					}
					else
					{
						e = HttpContentEncoding.Unknown;
					}
    
			htmlFile.DownloadedBytes = this.Decompress (htmlFile.DownloadedBytes, e);
    }
  }
}
