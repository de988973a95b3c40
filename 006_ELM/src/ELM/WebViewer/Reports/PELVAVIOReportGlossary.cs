/*
 * Renders a list of glossary XML nodes as a bordered report box: a caption row with the localized
 * "Glossary" title, then an inner two-column table of keywords and definitions. The constructor
 * stores the nodes, and Length reports how many there are. The tables are built in
 * CreateChildControls, which merges duplicate keywords and sorts the rows before adding them. Any
 * SystemException raised while building is passed to ErrorDetails.AppendException instead of being
 * thrown.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Xml;

using ELM.Resources;
using ELM.WebViewer.Data;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer.Reports
{
	public class PELVAVIOReportGlossary : WebControl
	{
		private XmlNodeList m_objXMLGlossaryNodes;

		public PELVAVIOReportGlossary(XmlNodeList xmlNodes)
		{
			// Removing the hyphens from a new GUID gives a 32-character hex ID, unique for each
			// instance.
			this.ID = Guid.NewGuid().ToString().Replace("-","");
			this.m_objXMLGlossaryNodes = xmlNodes;
		}

		public int Length
		{
			get 
			{
				// A null node list counts as zero entries here.
				if (this.m_objXMLGlossaryNodes == null)
				{
					return 0;
				}
				return this.m_objXMLGlossaryNodes.Count;
			}
		}

		protected override void CreateChildControls()
		{
            try
            {
			    base.CreateChildControls();
			
			    this.Style["margin-top"] = "6px";

			    if (this.m_objXMLGlossaryNodes.Count > 0)
			    {
				    System.Web.UI.WebControls.Table oOuterTable = new System.Web.UI.WebControls.Table();
				    oOuterTable.BorderWidth = Unit.Pixel(1);
				
				    TypeConverter clrTypeConverter = TypeDescriptor.GetConverter(typeof(Color));

				    // The configured string goes through the Color type converter, which accepts
				    // both color names and "#RRGGBB" values.
				    oOuterTable.BorderColor=(Color)clrTypeConverter.ConvertFromString(AppSettings.ProductBackgroundColor);
				    oOuterTable.BorderStyle=BorderStyle.Solid;
				    oOuterTable.CellSpacing=0;
				    oOuterTable.CellPadding=3;
				    oOuterTable.Font.Size=FontUnit.XXSmall;
				    oOuterTable.CssClass="GridTable";
				    oOuterTable.Attributes["width"] = "100%";

				    System.Web.UI.WebControls.Table oInnerTable = new System.Web.UI.WebControls.Table();
				    oInnerTable.BorderWidth = Unit.Pixel(1);
				    oInnerTable.CellSpacing=0;
				    oInnerTable.CellPadding=3;
				    oInnerTable.Font.Size=FontUnit.XXSmall;
				    oInnerTable.CssClass="GridTable";
				    oInnerTable.Width = Unit.Percentage(99);

				    TableRow oCaptionRow = new TableRow();
				    TableCell oCaptionCell = new TableCell();
				    oCaptionCell.Text=string.Concat("<p><b>", LocalizedString.GetLocalizedStringByID("Glossary"), "</b></p>");
				    oCaptionCell.ColumnSpan=20;
				    oCaptionCell.ForeColor=Color.White;
				    oCaptionRow.Cells.Add(oCaptionCell);
				    // The caption row takes the border color as its background, so the white
				    // caption text reads as a band on the border.
				    oCaptionRow.BackColor = oOuterTable.BorderColor;

				    oOuterTable.Rows.Add(oCaptionRow);

				    //ADD VERTICLE INNER CELL SO WE CAN ALIGN THE INNER TABLE
				    TableRow oVerticleInnerRow = new TableRow();
				    TableCell oVerticalInnerCell = new TableCell();
				    oVerticalInnerCell.Style["verticle-align"] = "middle";
				    oVerticalInnerCell.Controls.Add(oInnerTable);
				    oVerticleInnerRow.Cells.Add(oVerticalInnerCell);
				    oVerticleInnerRow.HorizontalAlign = HorizontalAlign.Center;
				    oOuterTable.Rows.Add(oVerticleInnerRow);

				    //ADD INNER CELLS TO THE ROW
				    TableRow oHeadRow=new TableRow();
				    TableCell oKeyWordHeader = new TableCell();
				    TableCell oDefinitionHeader = new TableCell();
				    oHeadRow.CssClass = "HeaderItem";
				    oKeyWordHeader.Text="Key Word";
				    oKeyWordHeader.Wrap = false;
				    oDefinitionHeader.Text="Definition";
				    oHeadRow.Cells.Add(oKeyWordHeader);
				    oHeadRow.Cells.Add(oDefinitionHeader);
				    oInnerTable.Rows.Add(oHeadRow);

				    //ADD A SORTED LIST/ DUPE CHECK
				    SortedList oWordsToDefine = new SortedList();
				    // Only the first node for each keyword is kept; for example, nodes A=1, B=2,
				    // A=3 yield A→1 and B→2.
				    foreach (XmlNode glossaryNode in this.m_objXMLGlossaryNodes)
				    {
					    string word = XmlHelper.AttributeValue(glossaryNode,"keyword");
					    if (!oWordsToDefine.ContainsKey(word))
					    {
						    oWordsToDefine[word] = XmlHelper.AttributeValue(glossaryNode,"value");
					    }
				    }

				    int iRowCounter = 0;
				    TableRow oRow;
				    TableCell oKeyWord,oDefinition;
				    // SortedList returns its keys in sorted order, so the rows appear sorted by
				    // keyword whatever the order in the XML.
				    foreach (string key in oWordsToDefine.Keys)
				    {
					    //ADD ANOTHER ROW TO THE GRID
					    oRow=new TableRow();
					    // The counter is incremented after the test, so the first row (0) is
					    // GridItem, the second (1) is AlternateGridItem, and so on.
					    if (iRowCounter++%2==0)
						    oRow.CssClass = "GridItem";
					    else
						    oRow.CssClass = "AlternateGridItem";

					    oKeyWord = new TableCell();
					    oDefinition = new TableCell();
					    oKeyWord.Text=key;
					    oKeyWord.Wrap = false;
					    oDefinition.Text=(string)oWordsToDefine[key];

					    oRow.Cells.Add(oKeyWord);
					    oRow.Cells.Add(oDefinition);
					    oInnerTable.Rows.Add(oRow);
				    }

				    //ADD THE TABLE
				    this.Controls.Add(oOuterTable);
			    }
            }
            catch (System.SystemException ex)
            {
                // The error is recorded against the current HttpContext, and the glossary is left
                // with whatever children were already added.
                ErrorDetails.AppendException(ex, Context);
            }
		}
	}
}
