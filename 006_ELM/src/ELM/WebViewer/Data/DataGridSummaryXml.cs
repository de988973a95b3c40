/*
 * Renders a report section as one small name/value table per data row, headed by that row's value
 * in the configured group-by column. It adds nothing beyond the base section when no group-by
 * column is set or when there is no data. Only the first table of the section's DataSet is used,
 * and row styles come from DataGridXml's static styles. The DataView is kept in a field so
 * OnUnload can dispose of it.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Xml;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Schema;

using ELM.Resources;
using ELM;
using ELM.WebViewer;
using ELM.WebViewer.Reports;

using System.Xml.Serialization;
using ELM.Common;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer.Data
{
	public class DataGridSummaryXml: PELVAVIOReportSection
	{
		#region Private Variables

		private DataView m_DataView;
		private string m_sGroupByColumn = "";
		#endregion

		public DataGridSummaryXml(PELVAVIOReport objPELVAVIOReport, XmlNode xmlSection): base(objPELVAVIOReport, xmlSection)
		{
			// A missing attribute gives an empty name, which switches the summary off in
			// CreateChildControls.
			m_sGroupByColumn = XmlHelper.AttributeValue(xmlSection, "groupby_column", "");
		}


		protected override void CreateChildControls() 
		{
			base.CreateChildControls();
			if (m_sGroupByColumn.Length <= 0)
				return;

			DataSet ds = ReportSectionDataSet;

			if (ds == null)
				return;
  
			m_DataView = ds.Tables[0].DefaultView;

			//Output Group By Column
			int rows =0;

			this.Controls.Add(new LiteralControl("<table width='100%'>"));

			foreach(DataRowView oRowView in m_DataView )
			{
				System.Web.UI.WebControls.Table objSummaryTable = new System.Web.UI.WebControls.Table();
				objSummaryTable.CssClass = "GridTable";
				objSummaryTable.Attributes["width"] = "100%";
				objSummaryTable.CellSpacing = 0;
				objSummaryTable.BorderWidth =1;
				string sGroupByDescription = oRowView[m_sGroupByColumn].ToString();

				foreach(DataColumn oColumn in m_DataView.Table.Columns)
				{
					// The group-by column is matched without regard to case; it appears in the
					// heading, not as a row.
					if (oColumn.ColumnName.ToString().ToLower() != m_sGroupByColumn.ToLower()  )
					{
						TableRow objTableRow = new TableRow();
                        
						if((rows++)%2 ==1)
						{
							objTableRow.CssClass = DataGridXml.s_objGridItemStyle.CssClass;
						}
						else
						{
							objTableRow.CssClass = DataGridXml.s_objAlternatingGridItemStyle.CssClass;
						}

						// first cell the column name.
						TableCell objNameCell = new TableCell();
						objNameCell.Text = System.Web.HttpUtility.HtmlEncode(oColumn.ColumnName);
						objTableRow.Cells.Add(objNameCell);
						//Second cell is the column value.
						TableCell objTableCell = new TableCell();
						objTableCell.HorizontalAlign = HorizontalAlign.Right;
						// A DBNull value shows an error message in place of a value.
						if(oRowView[oColumn.Ordinal].GetType()==typeof(System.DBNull))
						{
							objTableCell.Text = System.String.Format("<font class=error>Column '{0}' does not exist</font>",System.Web.HttpUtility.HtmlEncode(oColumn.ColumnName));
						}
						else if (oColumn.DataType ==typeof(string) || oColumn.DataType ==typeof(System.DateTime))
						{
							objTableCell.Text  =System.Web.HttpUtility.HtmlEncode(oRowView[oColumn.Ordinal].ToString());
						}
						else if(oColumn.DataType == typeof(int))
						{
							int iValue = (int)oRowView[oColumn.Ordinal];
							// For example, 12345 is shown as "12,345", with separators taken from
							// the current culture.
							objTableCell.Text  =iValue.ToString("#,##0");
						}
						else if(oColumn.DataType == typeof(double) || oColumn.DataType == typeof(float))
						{
							double dValue = Convert.ToDouble(oRowView[oColumn.Ordinal]);
							// For example, 1234.5 is shown as "1,234.5000".
							objTableCell.Text  =dValue.ToString("#,##0.0000");
						}
						else
						{
							objTableCell.Text  =System.Web.HttpUtility.HtmlEncode(oRowView[oColumn.Ordinal].ToString());
						}
						objTableRow.Cells.Add(objTableCell);
						objSummaryTable.Rows.Add(objTableRow);

					}
				}
				// Each group is one row of the outer table: a heading row in the product color,
				// then a row holding the summary table.
				this.Controls.Add(new LiteralControl(
					"<tr style='color:white;' bgcolor='" + AppSettings.ProductBackgroundColor + 
					"'><td><b>" + System.Web.HttpUtility.HtmlEncode(m_sGroupByColumn) + "</b>:   " + System.Web.HttpUtility.HtmlEncode(sGroupByDescription) + "</td></tr>\n"));

				this.Controls.Add(new LiteralControl("<tr><td>"));

				this.Controls.Add(objSummaryTable);
				this.Controls.Add(new LiteralControl("<br></td></tr>\n"));
		
			}//End Foreach.
			this.Controls.Add(new LiteralControl("</table>"));
		}

		protected override void OnUnload(EventArgs e)
		{

			base.OnUnload (e);
			if (m_DataView !=null)
			{
				// Releases the view when the control unloads; the field is cleared so it is not
				// used again.
				m_DataView.Dispose();
			}

			m_DataView = null;
		}

	}
}
