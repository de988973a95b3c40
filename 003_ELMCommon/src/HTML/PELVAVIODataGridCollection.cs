using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using PELVAVIO.Utils;

namespace ELM.Common.HTML
{
	/// <summary>
	/// Summary description for PELVAVIODataGridCollection.
	/// </summary>
	public class PELVAVIODataGridCollection: WebControl
	{
		#region Member Variables
		public static Style			s_objGridItemStyle;
		public static Style			s_objAlternatingGridItemStyle;
		public static Style			s_objHeaderItemStyle;
		private String				m_psBreakOnColumnName	= String.Empty;
		private ArrayList			m_DataGridList;
		private DataView            m_pdvDataView;
		private Panel               m_objContainer			= new Panel();
		private PELVAVIODataGrid.PELVAVIODataGridType		m_peDataGridType;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the ArrayList of PELVAVIODataGrids.
		/// </summary>
		public ArrayList DataGridList
		{
			get { return m_DataGridList; }
		}

		/// <summary>
		/// Gets or sets the DataView that will be used to as a data source.
		/// </summary>
		public DataView DataViewSource
		{
			get { return m_pdvDataView; }
			set { m_pdvDataView = value; }
		}

		/// <summary>
		/// Gets or sets the name of the column to break on.  This will cause a 
		/// new grid to be created when the column changes.
		/// </summary>
		public String BreakOnColumnName
		{
			get { return m_psBreakOnColumnName;  }
			set { m_psBreakOnColumnName = value; }
		}

		/// <summary>
		/// Determines whether or not the grid will break when a column value changes.
		/// </summary>
		public bool IsBreakOnColumnEnabled
		{
			get { return (m_psBreakOnColumnName.Length > 0); }
		}

		/// <summary>
		/// Gets the count of PELVAVIODataGrids that were created.
		/// </summary>
		public int PELVAVIODataGridCount
		{
			get { return m_DataGridList.Count;}
		}

		/// <summary>
		/// Gets or sets the type of grid that should be created.
		/// </summary>
		public PELVAVIODataGrid.PELVAVIODataGridType DataGridType
		{
			get{ return m_peDataGridType;}
			set{ m_peDataGridType = value;}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Creates an empty collection.
		/// </summary>
		public PELVAVIODataGridCollection()
		{
			m_DataGridList = new ArrayList();
		}

		/// <summary>
		/// Creates a collection that uses the given DataView as its data source.
		/// </summary>
		/// <param name="dvDataSource"></param>
		public PELVAVIODataGridCollection(DataView dvDataSource): this()
		{
			this.DataViewSource = dvDataSource;
		}
		#endregion

		#region Data Binding Methods
		/// <summary>
		/// Does the databind.
		/// </summary>
		/// <returns></returns>
		public bool Databind()
		{
			//Make sure we have been given a valid DataView.
			if (this.DataViewSource == null)						return false;

			bool bResult = true;
			try
			{
				//Add our container (panel)
				if (this.Controls.Contains(m_objContainer) == false)	this.Controls.Add(m_objContainer);

				//Create our grids based on the type chosen
				if (this.DataGridType == PELVAVIODataGrid.PELVAVIODataGridType.RowGrid)
					bResult = CreateRowGrid();
				else if(this.DataGridType == PELVAVIODataGrid.PELVAVIODataGridType.SummaryGrid)
					bResult = CreateSummaryGrid();
				else
					bResult = false;
			}
			catch
			{
				bResult = false;
			}
			return bResult;
		}

		/// <summary>
		/// Clears out the list of grids.
		/// </summary>
		public void Clear()
		{
			if (m_DataGridList != null)
				m_DataGridList.Clear();
		}

		/// <summary>
		/// Creates a series of summary grids.
		/// These are created one at a time, one for each row.
		/// </summary>
		private bool CreateSummaryGrid()
		{
			//Make sure our data source is valid.
			if (this.DataViewSource == null)						return false;
			
			bool bResult = true;
			try
			{
				//Refresh our list
				if (m_DataGridList != null)
					m_DataGridList.Clear();

				//Process each row
				foreach (DataRowView drvDataRow in this.DataViewSource)
				{
					bResult = CreateNewSummaryGrid(drvDataRow.Row);
					if (bResult == false)	break;
				}
			}
			catch
			{
				bResult = false;
			}
			return bResult;
		}

		/// <summary>
		/// Creates a summary grid from a single data row.
		/// </summary>
		/// <param name="drDataRow"></param>
		/// <returns></returns>
		private bool CreateNewSummaryGrid(DataRow drDataRow)
		{
			if (drDataRow == null)		return false;

			bool bResult = true;
			try
			{
				PELVAVIOSummaryGrid objNewGrid = new PELVAVIOSummaryGrid();
				objNewGrid.DataSource = drDataRow;
				objNewGrid.ShowHeader = false;
				objNewGrid.DataBind();

				//Add the grid to our list.
				this.DataGridList.Add(objNewGrid);
			}
			catch
			{
				bResult = false;
			}

			return bResult;
		}

		/// <summary>
		/// Creates a series of row grids using the DataView source in various ways
		/// depending on the property limits.
		/// </summary>
		/// <returns></returns>
		private bool CreateRowGrid()
		{
			//Make sure our data source is valid.
			if (this.DataViewSource == null)						return false;
						
			bool bResult = true;
			try
			{
				//Refresh our list
				if (m_DataGridList != null)
					m_DataGridList.Clear();

				//Bind our grids
				DataTable objTable = this.DataViewSource.ToTable();
				if (objTable == null)
				{
					bResult = false;
				}
				else
				{
					objTable.CaseSensitive = false;
				}
				
				//Use MultipleTableRowStyle=false
				if (bResult == true && this.IsBreakOnColumnEnabled == false)
				{
					PELVAVIODataGrid objDataGrid = new PELVAVIODataGrid();
					objDataGrid.AlternatingItemStyle.CssClass = "alternaterow";
					m_objContainer.Controls.Add(objDataGrid);
					String sID = ID + m_objContainer.Controls.Count.ToString();
					CreateGridHeadings(
						objDataGrid, 
						objTable, 
						sID, 
						12,
						Page,
						null,
						false);

					m_DataGridList.Add(objDataGrid);
				}
					//Use MultipleTableRowStyle= true.  
					//This allows us to create a new grid every time the value found 
					//in the BreakOnColumnName property changes.
				else if (bResult == true && this.IsBreakOnColumnEnabled == true)
				{
					//Create 1 table
					m_objContainer.Controls.Add( new LiteralControl("<table width='100%'>"));
					
					DataTable objTmpTable = null;
					//Loop through all of the rows in the table.
					//IMPORTANT NOTE ABOUT THIS LOOP:  This loop should cause no performance problems because
					//                                our tables are small.  Our biggest table shouldn't have more 
					//                                than a few thousand rows, but this is an O(n) Algorithm and 
					//                                therefor doesn't need to worry to much about sorting.
					//                                This means it shouldn't use much CPU and the table should be sorted in memory at this point if it is
					//                                going to have any problems.
					//What we do here is create a new table with only a single row, then we add that row to
					//our grid;  Then, we check the next row to see if the single column that we are 
					//breaking on has changed ( IsBreakOnColumnEnabled ).  If it has changed, a clone of the original
					//datatable gets generated.  We drop down and start the process again checking for 
					//more changes in our table.  This process repeats until we have created a 
					//grid for each row.
					int iRowCount = DataViewSource.Count;
					for(int i=0; i < iRowCount; i++)
					{						
						//Get our breaking road and value first row
						DataRow drDataRow  = DataViewSource[i].Row;
						String sBreakingColumName	= drDataRow[m_psBreakOnColumnName].ToString();

						//Declare our next rows variables.
						String sNextRowsBreakingColumnName  = sBreakingColumName;

						//Bool so we it's easier to remember when we're at the last row
						bool IsLastRow				= (i == iRowCount - 1);
															
						//Create a new temporary table
						//The new table will hold all items the have the same value as this table
						if (objTmpTable == null)
						{
							objTmpTable = new DataTable("TmpTable");
							objTmpTable.CaseSensitive = false;

							//Create the columns from the original table, but don't add the 
							//columns that we are breaking on.  This way we can display the 
							//breaking value in the header of the grid.
							foreach(DataColumn objCol in DataViewSource.Table.Columns)
							{
								if(objCol.ColumnName != m_psBreakOnColumnName)
									objTmpTable.Columns.Add(objCol.ColumnName, objCol.DataType);
							}
						}

						//Get the next row so we can determine whether or not we want to break to a new grid.
						DataRow objNewRow = objTmpTable.NewRow();
						foreach(DataColumn objCol in objTmpTable.Columns)
						{
							objNewRow[objCol.ColumnName] = drDataRow[objCol.ColumnName];
						}
						objTmpTable.Rows.Add(objNewRow);
						
						//Process our next row unless we are in the last row.
						if(IsLastRow == false)
						{
							DataRow objNextRow				= DataViewSource[i+1].Row;
							sNextRowsBreakingColumnName		= objNextRow[m_psBreakOnColumnName].ToString();
						}

						//If there is a break in the series, or
						//if we are at the last row.
						//
						//Make a new grid
						if(sBreakingColumName.ToLower().Trim() != sNextRowsBreakingColumnName.ToLower().Trim()
							|| IsLastRow)
						{
							m_objContainer.Controls.Add(new LiteralControl("<tr><td>"));
							String sGridCaption = String.Format("<b>{0}</b>: {1}", m_psBreakOnColumnName, HttpUtility.HtmlEncode(sBreakingColumName));
							PELVAVIODataGrid objDataGrid = new PELVAVIODataGrid(sGridCaption);
							objDataGrid.AlternatingItemStyle.CssClass = "alternaterow";
							objTmpTable.AcceptChanges();
							m_objContainer.Controls.Add(objDataGrid);
							String sID = ID + m_objContainer.Controls.Count.ToString();
							m_DataGridList.Add(CreateGridHeadings(
									objDataGrid, 
									objTmpTable, 
									sID, 
									12,
									Page,
									null,
									false));

							//Get rid of the tmp table.
							m_objContainer.Controls.Add(new LiteralControl("<br></td></tr>\n"));
							objTmpTable = null;
						}//--End if--
						
					}//--End for--

					//Finish off our table
					m_objContainer.Controls.Add( new LiteralControl("</table>"));

				}//--End if-- (multipleRowsStyle=true)
			}
			catch (Exception exc)
			{
				using (CalbeNia.ELM.PELVAVIOTrace objTrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "CreateRowGrid"))
				{
					objTrace.TraceException(exc);
				}
				bResult = false;
			}

			return bResult;
		}
		#endregion

		#region Utility Methods

		/// <summary>
		/// Builds the bound columns of the grid from the table's columns
		/// and binds the table to the grid.
		/// </summary>
		/// <param name="objDataGrid"></param>
		/// <param name="objTable"></param>
		/// <param name="sID"></param>
		/// <param name="iFontSize"></param>
		/// <param name="Page"></param>
		/// <param name="xnObjXmlNode"></param>
		/// <param name="IsPrintView"></param>
		/// <returns></returns>
		private static PELVAVIODataGrid CreateGridHeadings(PELVAVIODataGrid objDataGrid, DataTable objTable, String sID, int iFontSize, Page Page, 
			XmlNode xnObjXmlNode, bool IsPrintView)
		{
			objTable.CaseSensitive = false;
			objDataGrid.ID = sID;

			//Create a local instance
			objDataGrid.ItemStyle.MergeWith(s_objGridItemStyle);
			objDataGrid.AlternatingItemStyle.MergeWith(s_objAlternatingGridItemStyle);
			objDataGrid.HeaderStyle.MergeWith(s_objHeaderItemStyle);
			objDataGrid.AutoGenerateColumns = false;
			
			//See if we have a font size passed to us
			int iCurFontSize = iFontSize;
				
			//If we found a font size, set it.
			if (iCurFontSize > 0)
				objDataGrid.Font.Size = FontUnit.Point(iCurFontSize);
				
			//Create a data view from our datatable
			DataView dv = new DataView( objTable );

			//Set our command
			String assetid = "this";
			for(int col=0; col<objTable.Columns.Count; col++)
			{
				//Get our current column, and create a wrapper.
				DataColumn dtCurCol				= objTable.Columns[col];
				BoundColumn objBoundColumn	= new BoundColumn(); 
				objBoundColumn.DataField		= dtCurCol.ColumnName;
				objBoundColumn.HeaderText		= dtCurCol.ColumnName;
					
				//Right align numbers.
				if(objTable.Columns[col].DataType != typeof(System.String)
					&& objTable.Columns[col].DataType != typeof(System.DateTime))
				{
					//Ints are right aligned; other numbers are also formatted with two decimals.
					if(objTable.Columns[col].DataType == typeof(System.Int32))
					{
						objBoundColumn.HeaderStyle.HorizontalAlign = HorizontalAlign.Right;
					}
					else
					{
						objBoundColumn.HeaderStyle.HorizontalAlign = HorizontalAlign.Right;
						objBoundColumn.DataFormatString = "{0:F2}";
					}
					
				}//--End if--
					
				//If this isn't print view, allow us to sort the grids.
				if (IsPrintView == false && objTable.Rows.Count > 1)
					objBoundColumn.HeaderText = String.Format(@"<a href='?{0}&sort={1}&grid={2}'>{3}</a>", assetid, col.ToString(), objDataGrid.ID, objBoundColumn.HeaderText );
		
				//Add this column to the end of the gridview.
				objDataGrid.Columns.Add(objBoundColumn);
			}//--End for--

			//Bind the data to the grid
			objDataGrid.DataSource = dv ;
			objDataGrid.DataBind();

			return objDataGrid;
		}
		#endregion
	}
}
