/*
 * Shows an expiry notice inside a Windows Forms WebBrowser. The constructor creates a div in the
 * browser's loaded document, appends it to the body when there is one, and adds a stylesheet.
 * Render later replaces that div's content with the table built by GetProductExpiredHtml, using
 * the Message field as the detail text, so Message has to be set before Render is called.
 */
namespace ELM.Common.HTML
{
    /// <summary>
    /// ProductExpired
    /// </summary>
    public class ProductExpired : HtmlObject
    {
        const string sHTMLObjectID = "ProductExpired";
        public const string sProductExpiredMessage = "The Product Evaluation License Expired";
        public string Message; 
        public Session Session = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session"></param>
        /// <param name="browser"></param>
        public ProductExpired(Session session, System.Windows.Forms.WebBrowser browser)
            : base(browser, "div", sHTMLObjectID)
        {
            this.Session = session;
            if (browser.Document != null)
            {
                // The div is created only when a document is loaded. If the body is missing, the
                // div is created but never attached, so content rendered into it is not displayed.
                this.HtmlContainer = browser.Document.CreateElement("div");
                if (browser.Document.Body != null)
                {
                    browser.Document.Body.AppendChild(this.HtmlContainer);
                }
            }
            // Add Style Sheet
            AddStylesheet(ELMMMCDotCSSFullPath);
        }

        public static string GetProductExpiredHtml(string sMessage)
        {
            // Template for string.Format: {0} receives the fixed expiry heading and {1} the
            // caller's message, so the template itself must contain no other braces or Format
            // throws.
            string sHTML = "<Table class='listview' style='DISPLAY:inline;MARGIN:5px;'>"
                + "<TR><TD>"
                + "<img style='float:left' src='images//I_eventerror_ne.ico'> \n"
                + "   <h2 class=red> \n"
                + "     <b>{0}</b> \n"
                + "   </h2> \n"
                + "   <div style='margin: 6 10 10 25'> \n"
                + "       <p>{1}</p> \n"
                + "       <p> \n"
                + "           Please contact your sales rep at \n"
                + "          <a href='http://www.calbenia.com' target=_blank>www.calbenia.com</a> \n"
                + "          for more information. \n"
                + "        </p> \n"
                + "    </div> \n"
                + "</TD></TR></TABLE> \n";

            string sProductExpiredHTML = string.Format(sHTML,
                sProductExpiredMessage, sMessage);

            return sProductExpiredHTML;
        }

        /// <summary>
        /// Render
        /// </summary>
        public override void Render()
        {
            // A null Message is formatted as an empty string, which leaves the detail paragraph
            // blank.
            this.HtmlContainer.InnerHtml = GetProductExpiredHtml(Message);
        }
    }
}
