/*
 * Renders the report header as one literal HTML table holding a logo, the cached configuration
 * name, the report title and the report's date span. Print view, detected from the query string,
 * drops the colored background, border and help link and uses a different logo. The dates come
 * from the report's StartDate and EndDate, given the database last-written value when
 * ServerAndDatabase is in the query string, or 0 otherwise.
 */
using System;
using System.IO;									//StreamReader
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using ELM.WebViewer;
using ELM.WebViewer.Utilities;
using ELM.WebViewer.WebControls;
using ELM.WebViewer.Data;
using AppSettings = ELM.Common.Utils.AppSettings;
using ELM.Resources;

namespace ELM.WebViewer.Reports
{
	/// <summary>
	/// Renders HTML for the header of the report.
	/// </summary>
	public class PELVAVIOReportHeader:WebControl
	{
		#region Member Variables
	
		/// <summary>
		/// Static, so it is shared by every header in the process; it is filled by the first
		/// constructor whose read succeeds, and while it stays null each new header retries.
		/// </summary>
		private static		string							m_sELMVersion;

		private				PELVAVIOReport						m_PELVAVIOReport;
		public				Session							ELMSession;

		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Constructor that contstructs a report header for the given report.
		/// </summary>
		public PELVAVIOReportHeader(PELVAVIOReport pelvavioReport)
		{
			ELMSession						= pelvavioReport.ELMSession;
			m_PELVAVIOReport						= pelvavioReport;
			// A GUID with its dashes removed gives each header its own control ID.
			ID								= System.Guid.NewGuid().ToString().Replace("-","");

			// store the version for future renderings - PELVAVIO Configuration version
			if(m_sELMVersion == null)
			{
				// Any exception from reading ItemName is swallowed; the name then stays null and
				// the title's small line renders empty.
				try
				{
					m_sELMVersion			= ELMSession.PELVAVIOSession.ItemName;
				}
				catch
				{
				}
			}
		}


		#endregion Constructor

		#region Public Methods

		/// <summary>
		/// Used to create the report
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			StringBuilder sbXml				= new StringBuilder();

			string			sBackgroundColor= AppSettings.ProductBackgroundColor;

			sbXml.AppendFormat("<table width='100%' ");

			// The background color, white text and border are only added outside print view, and
			// the next branch closes the table tag in either case.
			if(!IsPrintView)
			{
				sbXml.AppendFormat("bgcolor={0} style='color:white;' border=1 ",sBackgroundColor);
			}

			if(IsPrintView)
			{
				sbXml.AppendFormat("cellpadding=2 cellspacing=0><tr><td>");
				sbXml.AppendFormat("<img border=0 src='../Images/PELVAVIO-logo-smallw.gif' height=60 width=90 align='left'>");
			}
			else
			{
				sbXml.AppendFormat(">" +
					"<tr>" +
					"<td bgcolor=" + sBackgroundColor + " height='20'>");
				sbXml.AppendFormat("<a onclick=\"javascript:fnShowHelp('ReportPage.htm')\" title='{1}'",sBackgroundColor,LocalizedString.GetLocalizedStringByID("IDS_F1_FORHELP"));
				sbXml.AppendFormat(" href='javascript:void(0)'><img border='0' src='../Images/Help.gif' width='32' height='32' align='right'></a>");
				sbXml.AppendFormat("<img border=0 src='../Images/PELVAVIO-logo-small.gif' height=60 width=90 align='left'>");
			}

			// title
			sbXml.AppendFormat("<h2 align=center style='margin-bottom:0px;'><small>{0}</small><br>{1}<br>",m_sELMVersion,m_PELVAVIOReport.Title);

			// start and end date
			int iDateDatabaseLastWritten			= 0;

			string sServerAndDatabase				= Context.Request.QueryString["ServerAndDatabase"];
			if(sServerAndDatabase != null && sServerAndDatabase.Length > 0)
			{
				iDateDatabaseLastWritten			= ELMSession.PELVAVIOSession.get_DateDatabaseLastWritten(sServerAndDatabase);
			}
			DateTime dtEndDate							= m_PELVAVIOReport.EndDate(iDateDatabaseLastWritten);
			// EndDate is shown less one day. For example, a start of 1 Jan and an end of 3 Jan
			// gives 2 Jan > 1 Jan, so "1 Jan - 2 Jan" is shown. An end of 2 Jan gives 1 Jan, which
			// is not later than the start, so only the long form of the start date is shown.
			if (dtEndDate.AddDays(-1) > m_PELVAVIOReport.StartDate(iDateDatabaseLastWritten))
			{
				sbXml.AppendFormat("<small><small>{0} - {1}</small></small>",
					m_PELVAVIOReport.StartDate(iDateDatabaseLastWritten).ToShortDateString(),
					m_PELVAVIOReport.EndDate(iDateDatabaseLastWritten).AddDays(-1).ToShortDateString());
			}
			else
			{
				sbXml.AppendFormat("<small><small>{0}</small></small>",
					m_PELVAVIOReport.StartDate(iDateDatabaseLastWritten).ToLongDateString());
			}
			sbXml.AppendFormat("</h2></td></tr></table>\n");

			Controls.Add(new LiteralControl(sbXml.ToString()));

			return;
		}

		#endregion Public Methods

		/// <summary>
		/// Returns true or false whether or not the page requested is printable.
		/// </summary>
		/// <returns></returns>
		public bool IsPrintView
		{
			// True whenever the printable key is present with any value, even an empty one.
			get
			{
				return(Context.Request.QueryString[PELVAVIOReport.IDS_PRINTABLE] != null);
			}
		}
	}
}
