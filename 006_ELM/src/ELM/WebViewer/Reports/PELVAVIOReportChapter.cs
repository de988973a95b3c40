/*
 * Builds one chapter of a report page from its XML node. Each child element whose name is a known
 * section tag becomes a section control, and CreateChildControls later lays those sections out in
 * a table under an optional heading. The chapter's title, description and enabled flag are read
 * from and written to the node's attributes, so the XML stays the only store of those settings.
 * Sections are placed left to right by their percentage widths, and a new row starts when the next
 * section would push the row past 100.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Collections;

using ELM.Common;
using ELM.Common.Database;
using ELM.WebViewer.Data;

namespace ELM.WebViewer.Reports
{
	public class PELVAVIOReportChapter : WebControl
	{
		private Table m_objMainTable;
		private ArrayList m_arrSections;
		protected XmlNode m_objXMLNode;		// xml hook to def file
		private PELVAVIOReport m_objPELVAVIOReport;


		public PELVAVIOReportChapter(PELVAVIOReport objPELVAVIOReport, XmlNode xmlChapter)
		{
			try
			{
				m_objXMLNode = xmlChapter;
				m_objPELVAVIOReport = objPELVAVIOReport;
				m_objMainTable = new Table();
				m_arrSections = new ArrayList();
				// Section IDs are formed from this title-based ID while sections are added. The
				// GUID assigned after the loop replaces only the chapter's own ID, so the sections
				// keep the earlier prefix.
				ID = "Chapter"+Title.GetHashCode().ToString("x"); //used to ensure uniqueness of _SESSION variables for now

				XmlNodeList xmlSections = xmlChapter.SelectNodes("*");
				PELVAVIOReportSection objSection;
				foreach (XmlNode xmlSection in xmlSections)
				{
					objSection = null;
					// Elements with any other name are skipped, leaving objSection null.
					switch(xmlSection.Name) 
					{
						case "TNTDATAGRID":						// GROUPED LIST
							objSection = new DataGridXml(m_objPELVAVIOReport, xmlSection);
							break;
						case "TNTSUMMARYGRID":						// SUMMARY LIST
							objSection = new DataGridSummaryXml(m_objPELVAVIOReport,xmlSection);	
							break;
						case "TNTBARCHART":
							objSection = new BarChartXml(m_objPELVAVIOReport,xmlSection);
							break;
						case "TNTDOUGHNUTCHART":
							objSection = new DoughnutChartXml(m_objPELVAVIOReport,xmlSection);
							break;
						case "TNTPIECHART":
							objSection = new PieChartXml(m_objPELVAVIOReport,xmlSection);
							break;
						case "TNTAREACHART":
							objSection = new AreaChartXml(m_objPELVAVIOReport,xmlSection);
							break;
						case "TNTLINECHART":
							objSection = new LineChartXml(m_objPELVAVIOReport,xmlSection);
							break;
						case "TNTHTML":
							objSection = new TNTHTML(m_objPELVAVIOReport,xmlSection);
							
							break;
					}
					if( objSection != null ) {			//sometimes the section is disabled
						AddSection(objSection);
					}
				}
			
				ID = System.Guid.NewGuid().ToString().Replace("-","");
				
			}
			catch (SystemException)
			{
				throw;
			}
		}

		
		/// <summary>
		/// Numbers sections in the order they are added, so the first gets the suffix _S0 and the
		/// second _S1.
		/// </summary>
		private void AddSection(PELVAVIOReportSection pelvavioReportSectionIn)
		{
			pelvavioReportSectionIn.ID = ID + "_S" + m_arrSections.Count.ToString();
			m_arrSections.Add(pelvavioReportSectionIn);
		}

		public string Title
		{
			get
			{
				return XmlHelper.AttributeValue(m_objXMLNode,"title");
			}
		}

		public string Description
		{
			get
			{
				return XmlHelper.AttributeValue(m_objXMLNode,"description");
			}
		}

		public override bool Enabled
		{
			get
			{
				// A missing attribute counts as enabled. The comparison ignores case, so any value
				// other than true disables the chapter.
				return XmlHelper.AttributeValue(m_objXMLNode,"enabled","true").ToLower() == "true";
			}

			set
			{
				XmlHelper.SetAttributeValue(m_objXMLNode,"enabled",value.ToString());
			}
		}

		public XmlNodeList GlossaryNodes
		{
			get
			{
				return m_objXMLNode.SelectNodes(String.Format(".//{0}","GlossaryEntry"));
			}
		}
    
		protected override void Render(HtmlTextWriter writer)
		{
			base.Render (writer);
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls(); 
			m_objMainTable.Width = Unit.Percentage(100);

			string title = "";
			if(Title != String.Empty)
				title += Title;
			// With both present, the heading is the title, a line break, then the description in
			// small normal-weight text.
			if(Description != String.Empty) {
				if(Title != String.Empty)
					title += "<br>";
				title += "<span style='font-size:small;font-weight:normal;'>"+Description+"</span>";
			}
			if(title != String.Empty) {
				TableRow objTableRow = new TableRow();
				TableCell objTableCell = new TableCell();
				objTableCell.Text = "<h2>"+title+"</h2>";
				// The table uses a 20-column grid: the heading spans all of it and each section
				// spans its share of it.
				objTableCell.ColumnSpan = 20;
				objTableRow.Cells.Add(objTableCell);
				m_objMainTable.Rows.Add(objTableRow);
			}

			TableRow rowCurr = new TableRow();
			foreach(object sectionObj in m_arrSections)
			{
				PELVAVIOReportSection objPELVAVIOReportSection = (PELVAVIOReportSection) sectionObj;
				if( objPELVAVIOReportSection != null) {
					
					// Row width accumulates section widths. For sections of 50, 50 and 60 percent,
					// the first two share a row because 100 is not over 100, and the third starts
					// a new one.
					if ((rowCurr == null) || (rowCurr.Width.Value + objPELVAVIOReportSection.Width.Value > 100))	// if can cover, start another row
					{
						rowCurr = new TableRow();
					}
					TableCell objTableCell = new TableCell();
			
					objTableCell.Width = objPELVAVIOReportSection.Width;
					rowCurr.Width = Unit.Percentage(rowCurr.Width.Value + objPELVAVIOReportSection.Width.Value);
					// A 50 percent section spans 20 * 0.5 = 10 columns; the cast truncates, so 33
					// percent gives 6.
					objTableCell.ColumnSpan =(int)(20*(objTableCell.Width.Value/100.0));
					objTableCell.Controls.Add(objPELVAVIOReportSection);
					objTableCell.Wrap = true;
					objTableCell.VerticalAlign = VerticalAlign.Top;
					rowCurr.Cells.Add(objTableCell);
					m_objMainTable.Rows.Add(rowCurr);
				}
			}
			
			Controls.Add(m_objMainTable);
		}
	}

}
