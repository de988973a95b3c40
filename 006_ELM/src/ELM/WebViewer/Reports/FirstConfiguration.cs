/*
 * Shows a three-step getting-started page for a report that still needs configuring, or sends the
 * browser straight to the report page when it does not. Page_Load and CreateChildControls each
 * resolve the report from the query string on demand into one shared field, so whichever runs
 * first loads it. A non-empty ServerAndDatabase query value is carried into every generated link,
 * so the following pages receive the same value.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using ELM.WebViewer.WebControls;
using ELM.Resources;

namespace ELM.WebViewer.Reports 
{	
	/// <summary>
	/// Wrapper so that the regular submenu to display nested reports never shows up
	/// </summary>
	public class FirstConfiguration : PELVAVIODialog
	{	public	const	string		IDS_BASEWINDOW		= "BaseWindow";
		/// <summary>
		/// Filled lazily from the query string and stays null when no report can be resolved; in
		/// that case the page adds none of its step content.
		/// </summary>
		private PELVAVIOReport		m_objPELVAVIOReport		= null;

		#region Page Events
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(m_objPELVAVIOReport == null)
				m_objPELVAVIOReport	= this.GetReportObjectFromQueryString();
			
			// A report counts as configured when it is not assigned to agents, or when its
			// AssignedAgents node has at least one child element. For example, AssignToAgents true
			// with zero children keeps the user here on the configuration steps.
			if(m_objPELVAVIOReport != null)
			{	if(!m_objPELVAVIOReport.AssignToAgents || (m_objPELVAVIOReport.AssignToAgents && m_objPELVAVIOReport.AssignedAgents.SelectNodes("*").Count > 0))
				{	string strServerAndDatabase = Request.QueryString["ServerAndDatabase"];
					if (strServerAndDatabase != null && strServerAndDatabase.Length > 0)
						Response.Redirect(string.Format("ReportPage.aspx?{0}={1}&{2}={3}",PELVAVIOReport.IDS_REPORTFILE,m_objPELVAVIOReport.FileName, "ServerAndDatabase", strServerAndDatabase),false);
					else
						Response.Redirect(string.Format("ReportPage.aspx?{0}={1}",PELVAVIOReport.IDS_REPORTFILE,m_objPELVAVIOReport.FileName),false);
				}	
			}			
		}
		#endregion

		#region Overriden functions
		protected override void CreateChildControls()
		{
			// The base dialog call runs first, and it may already have written a close page or a
			// wrapping frameset for this request.
			base.CreateChildControls();
			if(m_objPELVAVIOReport == null)
				m_objPELVAVIOReport	= this.GetReportObjectFromQueryString();

			if(m_objPELVAVIOReport == null)						// if there is no report object, there is nothing more to do
				return;

			Global.ShowHeading(	this,
								string.Format("<h1>{0}</h1><p>{1}</p>", m_objPELVAVIOReport.Title, LocalizedString.GetLocalizedStringByID("IDS_CONFIGURATIONINTRO")), 
								"<p><small>Tip: get started by<br>configuring report settings.</small></p>");


			// Builds a two-column table with one row per step: a large step number on the left,
			// and the step title plus its link on the right.
			Table				outerTable		= new Table();
			outerTable.CellSpacing				= 0;
			outerTable.CellPadding				= 5;
			TableRow			outerRow		= new TableRow();
			TableCell			outerCell		= new TableCell();
			
			outerCell.Controls.Add(new LiteralControl("<tr><td><font size=6>1</font></td>"));
			outerRow.Cells.Add(outerCell);

			outerCell = new TableCell();
			outerCell.Controls.Add(new LiteralControl("<p><b>"+LocalizedString.GetLocalizedStringByID("IDS_CONFIGURATIONSTEPONETITLE")+"</b><br>"));
			ModalDialogHyperLink	menu ;
			string	strServerAndDatabase = Request.QueryString["ServerAndDatabase"];
			if (strServerAndDatabase != null && strServerAndDatabase.Length > 0)
				menu		= new ModalDialogHyperLink(string.Format("ReportSettings.aspx?{0}={1}&{2}={3}",PELVAVIOReport.IDS_REPORTFILE,m_objPELVAVIOReport.FileName
					, "ServerAndDatabase", strServerAndDatabase));
				else
				menu		= new ModalDialogHyperLink(string.Format("ReportSettings.aspx?{0}={1}",PELVAVIOReport.IDS_REPORTFILE,m_objPELVAVIOReport.FileName));
			
			// The localized step text is formatted with the icon path as its argument.
			menu.Text			= LocalizedString.FormatMessage("IDS_CONFIGURATIONSTEPONE", "../Images/Properties.gif") + "<br/></p>";
			outerCell.Controls.Add(menu);
			outerRow.Cells.Add(outerCell);
			outerTable.Rows.Add(outerRow);

			outerRow		= new TableRow();
			outerCell		= new TableCell();
			outerCell.Controls.Add(new LiteralControl("<tr><td><font size=6>2</font></td>"));
			outerRow.Cells.Add(outerCell);
			
			outerCell = new TableCell();
			outerCell.Controls.Add(new LiteralControl("<p><b>"+LocalizedString.GetLocalizedStringByID("IDS_CONFIGURATIONSTEPTWOTITLE")+"</b><br>"));
			// Step two opens the schedule wizard with its commit-changes flag set to 1.
			if (strServerAndDatabase != null && strServerAndDatabase.Length > 0)
				menu		= new ModalDialogHyperLink(string.Format("ScheduleWizard.aspx?{0}={1}&{2}=1&{3}={4}",PELVAVIOReport.IDS_REPORTFILE,
					m_objPELVAVIOReport.FileName, ScheduleWizard.IDS_COMMITCHANGES, "ServerAndDatabase", strServerAndDatabase));
				else
				menu		= new ModalDialogHyperLink(string.Format("ScheduleWizard.aspx?{0}={1}&{2}=1",PELVAVIOReport.IDS_REPORTFILE,
					m_objPELVAVIOReport.FileName, ScheduleWizard.IDS_COMMITCHANGES));
			// The wizard gets a fixed 550 by 450 pixel dialog.
			menu.DialogWidth	= "550px";
			menu.DialogHeight	= "450px";
			menu.Text			= LocalizedString.FormatMessage("IDS_CONFIGURATIONSTEPTWO", "../Images/ReportArchive.gif", "../Images/Properties.gif") + "<br/></p>";
			outerCell.Controls.Add(menu);
			outerRow.Cells.Add(outerCell);
			outerTable.Rows.Add(outerRow);

			outerRow		= new TableRow();
			outerCell		= new TableCell();
			outerCell.Controls.Add(new LiteralControl("<tr><td><font size=6>3</font></td>"));
			outerRow.Cells.Add(outerCell);
			
			outerCell = new TableCell();
			outerCell.Controls.Add(new LiteralControl("<p><b>"+LocalizedString.GetLocalizedStringByID("IDS_CONFIGURATIONSTEPTHREETITLE")+"</b><br>"));
			// Add back to report top
			LiteralControl	ls;	
			if (strServerAndDatabase != null && strServerAndDatabase.Length > 0)
			{
				// Step three is a plain anchor back to the report page, and target=_parent loads
				// it outside the frame that PELVAVIODialog wraps dialogs in. The ServerAndDatabase
				// value is URL encoded, and the whole address is attribute-encoded for the
				// single-quoted href.
				ls = new LiteralControl("<a href='"+HttpUtility.HtmlAttributeEncode("ReportPage.aspx?"+string.Format("{0}={1}&{2}={3}", PELVAVIOReport.IDS_REPORTFILE, m_objPELVAVIOReport.FileName
				, "ServerAndDatabase", HttpUtility.UrlEncode(strServerAndDatabase)))+"' target=_parent>"+LocalizedString.FormatMessage("IDS_CONFIGURATIONSTEPTHREE", "")+"</a><br/></p>");
				}
			else
				{
				ls = new LiteralControl("<a href='"+HttpUtility.HtmlAttributeEncode("ReportPage.aspx?"+string.Format("{0}={1}", PELVAVIOReport.IDS_REPORTFILE, m_objPELVAVIOReport.FileName))+"' target=_parent>"+LocalizedString.FormatMessage("IDS_CONFIGURATIONSTEPTHREE", "")+"</a><br/></p>");
				}
			outerCell.Controls.Add(ls);

			outerRow.Cells.Add(outerCell);
			outerTable.Rows.Add(outerRow);

			// Without a BaseWindow query value, an extra row offers a Close Window link to
			// '?close'. PELVAVIODialog.CreateChildControls answers that link with a page that only
			// calls window.close.
			if(Request.QueryString[IDS_BASEWINDOW] == null)
			{	outerRow	= new TableRow();
				outerCell	= new TableCell();
				outerCell.Controls.Add(new LiteralControl("<tr><td>&nbsp;</td>"));
				outerRow.Cells.Add(outerCell);
				outerCell = new TableCell();
				outerCell.Controls.Add(new LiteralControl("<br><br><p>[<b><a href='?close' target=_parent>Close Window</a></b>]</p>"));
				outerRow.Cells.Add(outerCell);
				outerTable.Rows.Add(outerRow);
			}
			
			Controls.Add(outerTable);
			Controls.Remove(m_objPELVAVIOReport);						// for performance reason we don't render the report object
		}
		#endregion


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
