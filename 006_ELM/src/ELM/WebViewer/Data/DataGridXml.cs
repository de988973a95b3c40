/*
 * Renders a report section's data set as one or more HTML DataGrid tables inside a single Panel.
 * When a group-by column is set, the rows are split into one grid per run of equal group values.
 * The constructor reads the groupby_column attribute and the PARSEFIELD child nodes. When at least
 * one complete parse rule exists, CreateChildControls first runs ParseDataSet, which uses
 * ParseItem to pull target columns out of source text. Each grid then goes through
 * CreateGridHeadings, which builds bound columns, sort links from the query string and FORMAT
 * overrides, binds a DataView and records the grid in m_DataGridList so OnUnload can dispose it.
 * The three static styles are shared by all instances.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using ELM.Resources;
using ELM.WebViewer.Reports;
using ELM.WebViewer.Utilities;
using ELM.WebViewer.WebControls;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer.Data
{
	/// <summary>
	/// Summary description for DataGridXml.
	/// </summary>
	public class DataGridXml : PELVAVIOReportSection
	{
		/// <summary>
		/// Holds every grid, title row and table literal this section emits; its child count also
		/// feeds the grid IDs built in CreateGridHeadings.
		/// </summary>
		private Panel m_objContainer = new Panel();
        /// <summary>
        /// Shared by all instances and created in the static constructor; CreateGridHeadings merges
        /// them into each grid's item, alternating and header styles.
        /// </summary>
        public static Style s_objGridItemStyle;
        public static Style s_objAlternatingGridItemStyle;
        public static Style s_objHeaderItemStyle;

	    /// <summary>
	    /// Empty when the attribute is absent, which selects the single-grid path in
	    /// CreateChildControls.
	    /// </summary>
	    private string m_sGroupByColumn;
	    /// <summary>
	    /// Grids bound by CreateGridHeadings, kept so OnUnload can dispose them together with their
	    /// DataView sources.
	    /// </summary>
	    private ArrayList m_DataGridList;


        // Parse Attributes
        ArrayList m_ParseItemsList;
        /// <summary>
        /// Set in the constructor only when at least one complete PARSEFIELD was read; an exception
        /// while reading forces it back to false.
        /// </summary>
        bool      m_bDataSetNeedsParsing = false;

        /// <summary>
        /// One PARSEFIELD rule: find m_sKey in the text of m_sSourceColumn, take what follows up to
        /// m_sDelimiter, and store it in m_sTargetColumn.
        /// </summary>
        class CParseItem
        {
            public string m_sKey         = "";
            public string m_sDelimiter   = "";
            public string m_sSourceColumn= "";
            public string m_sTargetColumn= "";
        }

		public DataGridXml(PELVAVIOReport objPELVAVIOReport, System.Xml.XmlNode xmlSection) : base(objPELVAVIOReport, xmlSection)
		{
            m_sGroupByColumn = XmlHelper.AttributeValue(xmlSection, "groupby_column", "");
			m_DataGridList = new ArrayList();

            try
            {
                m_ParseItemsList = new ArrayList();
                XmlNodeList ParseNodesList = xmlSection.SelectNodes("PARSEFIELD");
                if ( ParseNodesList.Count > 0 )
                {
                    foreach ( XmlNode Node in ParseNodesList )
                    {
                        CParseItem Item = new CParseItem();
                        Item.m_sKey            = XmlHelper.AttributeValue( Node, "key");
                        Item.m_sDelimiter      = XmlHelper.AttributeValue( Node, "delimiter");
                        // The attribute holds escape sequences as literal text, so a delimiter
                        // written as a backslash followed by n becomes a single newline character;
                        // the same applies to r and t.
                        Item.m_sDelimiter      = Item.m_sDelimiter.Replace("\\r", "\r");
                        Item.m_sDelimiter      = Item.m_sDelimiter.Replace("\\n", "\n");
                        Item.m_sDelimiter      = Item.m_sDelimiter.Replace("\\t", "\t");
                        Item.m_sSourceColumn   = XmlHelper.AttributeValue( Node, "source_column");
                        Item.m_sTargetColumn   = XmlHelper.AttributeValue( Node, "target_column");

                        // Do not want to process this item if not all the necessary data is defined
                        if ( Item.m_sKey.Length > 0 && 
                            Item.m_sDelimiter.Length > 0 &&
                            Item.m_sSourceColumn.Length > 0 &&
                            Item.m_sTargetColumn.Length > 0 )
                        {
                             m_ParseItemsList.Add(Item);
                        }
                    }

                    // Reached only inside the Count > 0 branch; with no PARSEFIELD nodes the flag
                    // keeps its false default.
                    m_bDataSetNeedsParsing = m_ParseItemsList.Count > 0;
                }
            }
            catch(Exception Ex)
            {
                ErrorDetails.AppendException(Ex, Context);
                m_bDataSetNeedsParsing = false;
            }
 		}

        /// <summary>
        /// Creates the three shared styles, each carrying only a CSS class name.
        /// </summary>
        static DataGridXml()
        {
            if(s_objAlternatingGridItemStyle==null ||
               s_objGridItemStyle==null ||
               s_objHeaderItemStyle==null)
            {
                s_objGridItemStyle=new Style();
                s_objAlternatingGridItemStyle=new Style();
                s_objHeaderItemStyle=new Style();

                s_objGridItemStyle.CssClass="GridItem";
                s_objAlternatingGridItemStyle.CssClass="AlternateGridItem";
                s_objHeaderItemStyle.CssClass="HeaderItem";
            }
        }

       /// <summary>
       /// Releases every grid built for this request along with the DataView it was bound to.
       /// </summary>
       protected override void OnUnload(System.EventArgs e)
       {
			base.OnUnload(e);

			for(int i=0; i < m_DataGridList.Count; i++)
			{
				DataGrid dg=(DataGrid) m_DataGridList[i];
				DataView dataview=null;

				if(null != dg)
				{
					// The cast holds because CreateGridHeadings assigns a DataView as the data
					// source of every grid it records.
					dataview=(DataView) dg.DataSource;
					if(null != dataview)
						dataview.Dispose();

					dg.Dispose();
				}

			}
       }

		protected override void CreateChildControls()
		{
			base.CreateChildControls();
            Controls.Add(m_objContainer);

			// Only the empty container is rendered when there is no data set or it has no tables.
			DataSet objDataSet=ReportSectionDataSet;
			if(null==objDataSet || 0 >= objDataSet.Tables.Count)
				return;


                // Create a data set that is correctly parsed
                if ( m_bDataSetNeedsParsing )
                {
                DataSet NewParsedDataSet = ParseDataSet(objDataSet);
                    // ParseDataSet returns the source set itself when parsing fails, so the old
                    // set is disposed only when a new set came back.
                    if ( NewParsedDataSet != objDataSet )
                    {
                        objDataSet.Dispose(); // don't need previous data source
                objDataSet= NewParsedDataSet;
            }
                }




			objDataSet.CaseSensitive=false; // DataGrid sort must be case insensitive

			//recreate table from XML
			if(m_sGroupByColumn==string.Empty)
			{
				// Without a group-by column the whole first table goes into one grid.
				DataGrid dg=new DataGrid();
				m_objContainer.Controls.Add(dg);
				CreateGridHeadings(dg, objDataSet.Tables[0]);
				return;
			}
 
            // Process group by
			m_objContainer.Controls.Add(new LiteralControl("<table width='100%'>")); 
			// Rows are grouped by runs, not by distinct values: the table is scanned in its
			// existing order, and a grid is closed whenever the next row's group value differs.
			// For example, the values A, A, B, A give three grids: A with two rows, then B, then A
			// again.
			try
			{
				DataSet objTmpDs=null;
				DataTable objTmpDt=null;

				//create table and add rows after each unique row is found
                int rowCnt = objDataSet.Tables[0].Rows.Count;
				for(int i=0; i < rowCnt; i++)
				{
					DataRow dr = objDataSet.Tables[0].Rows[i];

					// Values are compared by their string form; a missing group-by column throws
					// here, the catch below records it, and the closing table tag is still
					// written.
					string sKeyValue = dr[m_sGroupByColumn].ToString();
					string sCompareValue = sKeyValue;


					// The last row always closes the current grid, since there is no next row to
					// compare with.
					bool bLastRow=i == rowCnt-1;

					// Create new table when look at first row
					if(objTmpDs==null)
					{
						objTmpDs=new DataSet("TmpDs");
						objTmpDs.CaseSensitive=false; // DataGrid sort must be case insensitive
						objTmpDt=new DataTable("TmpTable");
						objTmpDt.CaseSensitive=false; // DataGrid sort must be case insensitive
						objTmpDs.Tables.Add(objTmpDt);
						foreach(DataColumn dc in objDataSet.Tables[0].Columns)
						{
							// The group column is left out of each grid because its value is shown
							// in the title row instead.
							if(dc.ColumnName != m_sGroupByColumn)
							{
								objTmpDt.Columns.Add(dc.ColumnName, dc.DataType);
							}
						}

					}

					// Add current row
					{
					    // Copies by column name, so only the non-group columns of the source row
					    // are taken.
					    DataRow drTmp=objTmpDt.NewRow();
                        // Build up the new row
						foreach(DataColumn dc in objTmpDt.Columns)
						{
						    drTmp[dc.ColumnName]=dr[dc.ColumnName];
						}

						objTmpDt.Rows.Add(drTmp);
					}
					
 
                    // Look ahead at the group value of the next row
					if(! bLastRow)
					{
						DataRow drNext;
						drNext=objDataSet.Tables[0].Rows[i+1];
						sCompareValue=drNext[m_sGroupByColumn].ToString();
                    }
					
					// Create new datagrid and heading label when the row contents change.  Also create a new DataGrid
					// when the last row is reached
					if(sKeyValue.ToLower().Trim() != sCompareValue.ToLower().Trim() || bLastRow)
					{
						// The comparison above ignores case and surrounding spaces, so ' abc' and
						// 'ABC' stay in one grid; the title shows the value of the run's last row.
						DataGrid dg=new DataGrid();

						objTmpDs.AcceptChanges();
						objTmpDt.AcceptChanges();

						// Title row
						m_objContainer.Controls.Add(new LiteralControl(string.Format("\r\n<tr style='color:white;' bgcolor='{0}'><td><b>{1}</b>: {2}</td></tr>\n", AppSettings.ProductBackgroundColor, m_sGroupByColumn, HttpUtility.HtmlEncode(sKeyValue))));

						// Each grid sits in its own table cell directly below its title row.
						m_objContainer.Controls.Add(new LiteralControl("<tr><td>"));
						m_objContainer.Controls.Add(dg);
						CreateGridHeadings(dg, objTmpDs.Tables[0]);
						m_objContainer.Controls.Add(new LiteralControl("<br></td></tr>\n"));

						// Clearing both makes the next row start a fresh table with the same
						// columns.
						objTmpDs=null;
						objTmpDt=null;
					}
				}
			}
			catch(Exception e)
			{
				ELM.WebViewer.Reports.ErrorDetails.AppendException(e, Context);
			}

			// Written even after an exception, so the outer table is always closed.
			m_objContainer.Controls.Add(new LiteralControl("</table>"));
		}

		/// <summary>
		/// Configures one grid and binds it to a DataView of objTable. Columns are built in table
		/// order, so the index used in sort links is both the DataTable and the DataGrid column
		/// index. The ID is this control's ID plus the container's child count, taken after the
		/// grid was added; for example, section ID 'S' with 3 children gives 'S3'. The ID therefore
		/// matches across requests while the data is unchanged, and sorting applies only to the
		/// grid whose ID equals the request's grid parameter.
		/// </summary>
		private void CreateGridHeadings(DataGrid objDataGrid, DataTable objTable)
		{
			objTable.CaseSensitive=false; // DataGrid sort must be case insensitive

            // reset ID to avoid confusion
            objDataGrid.ID=this.ID + m_objContainer.Controls.Count.ToString();
            objDataGrid.CssClass="GridTable";
			objDataGrid.ItemStyle.MergeWith(s_objGridItemStyle);
            objDataGrid.AlternatingItemStyle.MergeWith(s_objAlternatingGridItemStyle);
			objDataGrid.HeaderStyle.MergeWith(s_objHeaderItemStyle);

			objDataGrid.AutoGenerateColumns=false;
			objDataGrid.Width=System.Web.UI.WebControls.Unit.Percentage(100);

			// A FontSize of zero or less leaves the grid font untouched.
			int nFontSize=FontSize;
			if(0 < nFontSize)
				objDataGrid.Font.Size=System.Web.UI.WebControls.FontUnit.Point(nFontSize);

			DataView dv=new DataView(objTable);

			string sQueryString=Page.Request.QueryString.ToString();
			// Cuts everything from the first '&sort' onward, so rebuilt links do not pile up sort,
			// grid and desc parameters; a query that starts with 'sort' is left whole because the
			// index must be above zero.
			if(0 < sQueryString.ToLower().IndexOf("&sort"))
                sQueryString = sQueryString.Substring(0,sQueryString.ToLower().IndexOf("&sort"));

			for(int i=0; i<objTable.Columns.Count; i++)
			{
				DataColumn dataColumn=objTable.Columns[i];

				BoundColumn objColumn=new BoundColumn();
                objColumn.ItemStyle.CssClass="GridCell";
				objColumn.DataField=dataColumn.ColumnName;
				objColumn.HeaderText=dataColumn.ColumnName;

				// Strings and dates keep the default alignment and Int32 is right-aligned; every
				// other type is right-aligned and shown with two decimals, so 3.14159 renders as
				// 3.14.
				if(objTable.Columns[i].DataType == typeof(string) || objTable.Columns[i].DataType == typeof(DateTime))
				{
				}
				else if(objTable.Columns[i].DataType == typeof(Int32))
				{
					// Integers
					objColumn.ItemStyle.HorizontalAlign=HorizontalAlign.Right;
					objColumn.HeaderStyle.HorizontalAlign=HorizontalAlign.Right;
				}
				else
				{
					// Double and others
					objColumn.ItemStyle.HorizontalAlign=HorizontalAlign.Right;
					objColumn.HeaderStyle.HorizontalAlign=HorizontalAlign.Right;
					objColumn.DataFormatString="{0:F2}";
				}

				// Sort links only outside of print view
				if(! IsPrintView)
					if(1 < objTable.Rows.Count)
						objColumn.HeaderText=string.Format("<a href='?{0}&sort={1}&grid={2}'>{3}</a>", HttpUtility.HtmlAttributeEncode(sQueryString), i, HttpUtility.HtmlAttributeEncode(objDataGrid.ID), objColumn.HeaderText);
				// Handle format nodes in the DataGrid section of Report Definition
                XmlNode xmlFormat=XmlHelper.Node(m_objXMLNode, "FORMAT[@column='{0}']", dataColumn.ColumnName);
				if(null != xmlFormat)
				{
                    objColumn.ItemStyle.CssClass=XmlHelper.AttributeValue(xmlFormat, "style", "GridCell");
                    objColumn.ItemStyle.Wrap=System.Convert.ToBoolean(XmlHelper.AttributeValue(xmlFormat, "wrap", true.ToString()));
					objColumn.ItemStyle.VerticalAlign=(VerticalAlign) Enum.Parse(typeof(VerticalAlign), XmlHelper.AttributeValue(xmlFormat, "valign", VerticalAlign.Middle.ToString()), true);
					objColumn.ItemStyle.HorizontalAlign=(HorizontalAlign) Enum.Parse(typeof(HorizontalAlign), XmlHelper.AttributeValue(xmlFormat, "align", HorizontalAlign.Left.ToString()), true);
                    int nWidth=System.Convert.ToInt32(XmlHelper.AttributeValue(xmlFormat, "width", "0"));
					if(0 < nWidth)
						objColumn.ItemStyle.Width=System.Web.UI.WebControls.Unit.Pixel(nWidth);
					// The per-column font size from FORMAT applies only in print view.
					if(IsPrintView)
					{
	                    int nFont=System.Convert.ToInt32(XmlHelper.AttributeValue(xmlFormat, "font", "0"));
						if(0 < nFont)
							objColumn.ItemStyle.Font.Size=System.Web.UI.WebControls.FontUnit.Point(nFont);
					}
				}

				objDataGrid.Columns.Add(objColumn);
			}

			// Handle column sorting
			if(Page.Request.QueryString["grid"]==objDataGrid.ID)
			{

				// The sort parameter is a column index, mapped back to the column name for the
				// DataView. Without desc, the sorted column's header becomes a link that adds
				// desc=1, so clicking it again reverses the order.
				if(null!=Page.Request.QueryString["sort"])
				{
					int nSortColumn=System.Convert.ToInt32(Page.Request.QueryString["sort"]);
					dv.Sort=objTable.Columns[nSortColumn].ColumnName;

					if(null!=Page.Request.QueryString["desc"])
						dv.Sort += " DESC";
					else
					{
						BoundColumn objColumn=(BoundColumn) objDataGrid.Columns[nSortColumn];
						objColumn.HeaderText=string.Format(@"<a href='?{0}&sort={1}&grid={2}&desc=1'>{3}</a>", HttpUtility.HtmlAttributeEncode(sQueryString), nSortColumn, HttpUtility.HtmlAttributeEncode(objDataGrid.ID), objColumn.DataField);
					}
				}
			}

			// Recorded before binding so OnUnload can dispose it.
			m_DataGridList.Add(objDataGrid);

			// Bind data
            objDataGrid.DataSource=dv;
            objDataGrid.DataBind();
		}

        /// <summary>
        /// Builds a new one-table data set from the first source table. It keeps the columns that
        /// are not parse sources, adds one column per distinct target, then fills each row with
        /// copied values and parsed values. Membership is tested against ';'-joined name lists with
        /// a leading ';', so a name matches only a whole entry: for sources 'Msg;Text;' the test
        /// string is ';Msg;Text;', and 'Ms' does not match. On any exception the partial set is
        /// disposed and the source set is returned unchanged.
        /// </summary>
        private DataSet ParseDataSet(DataSet sourceDataSet)
        {
            DataSet parsedDataSet       = new DataSet("DataSet");
            DataTable parsedDataTable   = new DataTable("Table");

            // Used to determine which fields we are parsing
            System.Text.StringBuilder parsedFieldsBuffer        = new System.Text.StringBuilder();
            System.Text.StringBuilder targetFieldsBuffer        = new System.Text.StringBuilder();
            string                    parsedFieldsList          = ""; // list of source fields for parsing ;
            string                    targetFieldList           = ""; // list of parsed fields ;

            try
            {
                foreach( CParseItem Item in m_ParseItemsList )
                {
                    parsedFieldsBuffer.Append( Item.m_sSourceColumn );
                    parsedFieldsBuffer.Append( ";" );

                    targetFieldsBuffer.Append( Item.m_sTargetColumn );
                    targetFieldsBuffer.Append( ";" );
                }

                parsedFieldsList = parsedFieldsBuffer.ToString();
                targetFieldList = targetFieldsBuffer.ToString();

                // Add the Parsed Table to the DataSet
                parsedDataSet.Tables.Add( parsedDataTable );

                // Add columns to the table
                // First add all columns from the source table which we are not parsing
                {
                    DataTable sourceDataTable = sourceDataSet.Tables[0];

                    foreach( DataColumn column in sourceDataTable.Columns )
                    {
                        string colName = column.ColumnName.ToString();

                        // Only add the columns which we are not parsing
                        if ( (";" + parsedFieldsList).IndexOf(";" + colName + ";") == -1 &&
                             parsedDataTable.Columns.Contains(colName) == false)
                        {
                            parsedDataTable.Columns.Add(colName,column.DataType);

                        }
                    }


                    // Now add all the columns which are being parsed
                    foreach( CParseItem item in m_ParseItemsList )
                    {
                        // A target that already exists, either as a kept source column or from an
                        // earlier item, is not added again; new target columns are added without a
                        // type, so they hold strings.
                        if ( parsedDataTable.Columns.Contains(item.m_sTargetColumn) == false )
                        {
                            parsedDataTable.Columns.Add(item.m_sTargetColumn);
                        }
                    }


                    // Now parse each row in the source table and place the values into the
                    // parsed table
                    foreach ( DataRow sourceDataRow in sourceDataTable.Rows  )
                    {
                        DataRow parsedDataRow = parsedDataTable.NewRow();

                        // Add existing data for those fields which we are not parsing
                        foreach ( DataColumn existingColumn in parsedDataTable.Columns )
                        {
                            // Columns named as targets are skipped here and filled by the parse
                            // loop instead, even when a source column of the same name was kept.
                            if ( (";" + targetFieldList).IndexOf(";" + existingColumn.ColumnName.ToString() + ";") == -1 )
                            {
                                parsedDataRow[existingColumn.ColumnName] = sourceDataRow[existingColumn.ColumnName];
                            }
                        }

                        // Add the parsed fields
                        foreach ( CParseItem item in m_ParseItemsList )
                        {
                            // Items run in list order, so when two items share a target column the
                            // later one wins.
                            parsedDataRow[item.m_sTargetColumn] = ParseItem(sourceDataRow[item.m_sSourceColumn].ToString(), item);
                        }

                        parsedDataTable.Rows.Add(parsedDataRow);
                    }

                    // Complete the table setup
                    parsedDataTable.AcceptChanges();
                    parsedDataSet.AcceptChanges();
                    
                }

            }
            catch( Exception exp )
            {
                ErrorDetails.AppendException(exp,Context);

                parsedDataSet.Dispose();
                parsedDataTable.Dispose();

                // Something went wrong use the existing table
                parsedDataSet = sourceDataSet;

            }

            return parsedDataSet;
        }

        /// <summary>
        /// Returns the trimmed text between the first occurrence of the key and the next delimiter
        /// after it, or up to the end when no delimiter follows; an absent key yields an empty
        /// string. For example, data 'Host=alpha; Port=8' with key 'Host=' and delimiter ';' gives
        /// 'alpha'.
        /// </summary>
        private string ParseItem( string sData, CParseItem parseItem )
        {
            string sRetVal = "";

            try
            {
                int nKeyPos = sData.IndexOf(parseItem.m_sKey);
                if (nKeyPos != -1)
                {
                    // Form a sub-string from the Key Position to the end of the string
                    // and then search for the value delimiter
                    int nValueStartPos = nKeyPos + parseItem.m_sKey.Length;
                    int nValueEndPos = sData.IndexOf(parseItem.m_sDelimiter, nValueStartPos);
                    string sTKeyValue = "";

                    if ( nValueEndPos != -1 )
                    {
                        sTKeyValue = sData.Substring(nValueStartPos, nValueEndPos - nValueStartPos);
                    }
                    else
                    {
                        sTKeyValue = sData.Substring(nValueStartPos);
                    }

                    sRetVal = sTKeyValue;
                    sRetVal = sRetVal.Trim();
                }
            }
            catch(Exception exp)
            {
                // Errors are recorded and the empty string is returned.
                ErrorDetails.AppendException(exp,Context);
            }

            return sRetVal;
        }	
	}
}
