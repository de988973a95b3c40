/*
 * Shows a single DataRow as a two-column grid of names and values. DataSource hides the base
 * property with a DataRow. DataBind pivots that row into a table with one row per original column,
 * hands it to the base grid and binds, so the inherited header and cell formatting runs on the
 * pivoted table. Before that formatting, each data row's first cell gets a summary CSS class.
 */
using System.Web.UI.WebControls;
using System.Data;

namespace ELM.Common.HTML
{
    public class PELVAVIOSummaryGrid : PELVAVIODataGrid
    {
        private DataRow m_pdrDataSource;
        /// <summary>
        /// Hides, rather than overrides, the base property. Code working through PELVAVIODataGrid,
        /// such as GetHtmlString, sees only the base DataSource, which is set here only by
        /// DataBind.
        /// </summary>
        public new DataRow DataSource 
        {
            get { return m_pdrDataSource; }
            set { m_pdrDataSource = value; }
        }
        public const string CONST_CLASS_NAME_SUMMARYGRID_COLUMNN_NAME_CELL = "SummaryGridColumnNameCell";

        public PELVAVIOSummaryGrid()
        {
        }

        /// <summary>
        /// Also hides the base method, so calling DataBind through a PELVAVIODataGrid reference
        /// binds without pivoting the row.
        /// </summary>
        public new bool DataBind()
        {
            if(this.DataSource == null) return false;

            bool bRet = true;

            try
            {
                DataTable dataTable = new DataTable();

                bRet = GetDataTableFromDataRow(DataSource, ref dataTable);

                if (bRet)
                {
                    base.DataSource = dataTable;
                }

                if (bRet)
                {
                    base.DataBind();
                }
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        public static bool GetDataTableFromDataRow(DataRow drDataRow, ref DataTable dtDataTable)
        {
            if (drDataRow == null) return false;

            bool bRet = true;
            try
            {
                // Example: a row with Id=5 and Name="x" becomes the rows ("Id","5") and
                // ("Name","x"). Neither column is given a type, so both are strings and the base
                // grid HTML-encodes every non-blank value.
                DataTable dt = new DataTable("SummaryGridTable");
                DataColumn dc_ColumnNames = new DataColumn("ColumnNames");
                DataColumn dc_ColumnValues = new DataColumn("ColumnValues");

                dt.Columns.Add(dc_ColumnNames);
                dt.Columns.Add(dc_ColumnValues);

                string sColName = string.Empty;
                string sColValue = string.Empty;

                for (int i = 0; i < drDataRow.ItemArray.Length; i++)
                {
                    sColName = drDataRow.Table.Columns[i].ColumnName;
                    // ToString turns DBNull into an empty string, which the base formatting then
                    // leaves as it is.
                    sColValue = drDataRow.ItemArray[i].ToString();
                    dt.Rows.Add(new object[] { sColName, sColValue });
                }

                if (bRet)
                {
                    dtDataTable = dt;
                }
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        protected override bool WorkWithItemAndAlternateItemRows(ref DataGridItemEventArgs eArg)
        {
            // Cells[0] holds the original column name.
            eArg.Item.Cells[0].CssClass = CONST_CLASS_NAME_SUMMARYGRID_COLUMNN_NAME_CELL;
            
            return base.WorkWithItemAndAlternateItemRows(ref eArg);
        }
    }

}
