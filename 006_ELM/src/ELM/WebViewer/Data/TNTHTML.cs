/*
 * Renders a report section whose content is the section XML element's inner markup, which is
 * written into the page as a literal control.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;

using ELM.WebViewer.Reports;
using ELM.Resources;

namespace ELM.WebViewer.Data
{
    public class TNTHTML : ELM.WebViewer.Reports.PELVAVIOReportSection
    {
        #region Public Members

        public TNTHTML(PELVAVIOReport objPELVAVIOReport, XmlNode xmlSection) : base(objPELVAVIOReport,xmlSection)
        {
        }

        #endregion Public Members

        #region Protected Members
		protected override void CreateChildControls()
		{
            base.CreateChildControls();
            // This is added after the base call because the base clears Controls; if it were added
            // earlier, it would be wiped.
            this.Controls.Add(new LiteralControl(m_objXMLNode.InnerXml));
		}
        #endregion Protected Members
	}
}
