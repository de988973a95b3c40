/*
 * A WebForms DataGrid that renders result tables as HTML with fixed CSS classes, an optional title
 * row and per-cell formatting. When the header item is created, a titled grid inserts a title row
 * spanning all columns, once. On data binding, header cells are tagged with their index. Each data
 * row records its index and formats every cell by column type: a one-character "type" value
 * becomes an image-and-text table, strings are HTML-encoded, and other types are right-aligned,
 * with long values losing any fraction. The helpers return bool and swallow exceptions, so a
 * failing cell keeps its bound text.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using ELM.Common.Utils;

namespace ELM.Common.HTML
{
    public class PELVAVIODataGrid : System.Web.UI.WebControls.DataGrid
    {
        /// <summary>
        /// Attribute written on each data cell, holding the name of its DataTable column.
        /// </summary>
        public const string CONST_COLUMN_NAME_ATRRIBUTE = "columnname";
        public const string CONST_CLASS_NAME_TNTTYPEIMAGE = "PELVAVIOTypeImage";
        public const string CONST_CLASS_NAME_TNTTYPETEXT = "PELVAVIOTypeText";
        public const string CONST_CLASS_NAME_NOBORDER = "NoBorder";
        public const string CONST_CLASS_NAME_ROWGRID_COLUMNNAME_ROW = "RowGridColumnNameRow";
        public const string CONST_CLASS_NAME_TNTDATAGRID_GROUPBY_ROW = "PELVAVIODataGridGroupByRow";
        /// <summary>
        /// Attribute written on each data row, holding its ItemIndex; for example, the third data
        /// row gets "2".
        /// </summary>
        public const string CONST_INDEX_DATASOURCE_ROW = "PELVAVIODatasourceRowIndex";
        //=====================================
        //	Variables.
        //=====================================
        protected string m_psTitle = string.Empty;
        private bool m_pbShowPELVAVIOTypeImages = true;
        /// <summary>
        /// Set by the titled constructor and cleared once the title row is added, so the title row
        /// is inserted at most once per instance.
        /// </summary>
        protected bool m_bTitleRowNeedsToBeSet = false;
        /// <summary>
        /// Header cell count captured just before the title row is built and used for its colspan.
        /// </summary>
        private int m_iHeaderCellCount = 0;

        #region Properties
        public bool ShowPELVAVIOTypeImages
        {
            get { return m_pbShowPELVAVIOTypeImages; }
            set { m_pbShowPELVAVIOTypeImages = value; }
        }
        #endregion //Properties

        /// <summary>
        /// Chains to the default constructor, so a titled grid gets the same CSS and full width.
        /// </summary>
        public PELVAVIODataGrid(string sTitle)
            : this()
        {
            m_psTitle = sTitle;
            m_bTitleRowNeedsToBeSet = true;
        }

        public enum PELVAVIODataGridType
        {
            RowGrid,
            SummaryGrid
        }
        public PELVAVIODataGrid()
        {
            CssClass = "ListView";
            Width = Unit.Percentage(100);
            AlternatingItemStyle.CssClass = "alternaterow";
        }

        #region Overrides
        protected override void OnItemCreated(DataGridItemEventArgs e)
        {
            base.OnItemCreated(e);

            // Runs only for the header item, and only while a non-empty title is still pending.
            if (e.Item.ItemType == ListItemType.Header && (m_bTitleRowNeedsToBeSet && m_psTitle != string.Empty && m_psTitle.Length > 0)) 
            {
                 m_iHeaderCellCount = e.Item.Cells.Count;
                 CreateDataGridTitleRow();
            }
        }

        protected override void OnItemDataBound(DataGridItemEventArgs e)
        {
            base.OnItemDataBound(e);
            if (e.Item.ItemType == ListItemType.Header)
            {
                WorkWithHeaderRow(ref e);
            }
            else if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                WorkWithItemAndAlternateItemRows(ref e);
            }
        }
        #endregion //Overrides

        protected virtual bool WorkWithHeaderRow(ref DataGridItemEventArgs eArgs)
        {
            if (eArgs == null) return false;

            bool bRet = true;
            try
            {
                if (bRet)
                {
                    // Putting the row in the TableHeader section makes it render inside thead.
                    eArgs.Item.TableSection = TableRowSection.TableHeader;
                }

                if (bRet)
                {
                    eArgs.Item.CssClass = CONST_CLASS_NAME_ROWGRID_COLUMNNAME_ROW;

                    // Each header cell gets its position; with three columns, the col values are
                    // "0", "1" and "2".
                    for (int i = 0; i < eArgs.Item.Cells.Count; i++)
                    {
                        eArgs.Item.Cells[i].Attributes["col"] = i.ToString();
                    }
                }
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        protected virtual bool CreateDataGridTitleRow()
        {
            bool bRet = true;
            try
            {
                // Created as an Item row but placed in the header section, so it renders with the
                // header.
                DataGridItem rowTitle = new DataGridItem(0, 0, ListItemType.Item);
                rowTitle.TableSection = TableRowSection.TableHeader;

                TableCell cellTitle = new TableCell();
                cellTitle.Attributes.Add("colspan", Math.Max(this.Columns.Count, m_iHeaderCellCount).ToString());
                cellTitle.Text = m_psTitle;

                rowTitle.Cells.Add(cellTitle);

                rowTitle.CssClass = CONST_CLASS_NAME_TNTDATAGRID_GROUPBY_ROW;
                // Controls[0] is the grid's child table, so the row is added to it. Any exception
                // here leaves the flag set and returns false.
                this.Controls[0].Controls.Add(rowTitle);

                for (int i = 0; i < this.Columns.Count; i++)
                {
                    BoundColumn column = (BoundColumn)this.Columns[i];
                    string sColumnName = column.HeaderText;
                }

                this.m_bTitleRowNeedsToBeSet = false;
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        protected virtual bool WorkWithItemAndAlternateItemRows(ref DataGridItemEventArgs eArg)
        {
            if (eArg == null) return false;

            bool bRet = true;
            try
            {
                eArg.Item.TableSection = TableRowSection.TableBody;
                eArg.Item.Attributes[CONST_INDEX_DATASOURCE_ROW] = eArg.Item.ItemIndex.ToString();

                // Only DataRowView items are formatted. Grid cell i is treated as DataTable column
                // i, so the cells must follow the table's column order.
                if (eArg.Item.DataItem is DataRowView)
                {
                    DataRowView drv = (DataRowView)eArg.Item.DataItem;

                    int iColCount = drv.DataView.Table.Columns.Count;
                    for (int i = 0; i < iColCount; i++)
                    {
                        // The per-cell result is ignored, so one failed cell does not stop the
                        // remaining cells.
                        WorkWithItemAndAlternateItemCells(drv, i, ref eArg);
                    }
                }
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        protected virtual bool WorkWithItemAndAlternateItemCells(DataRowView drvDataRowView, int iColumnIndex, ref DataGridItemEventArgs eArg)
        {
            if (drvDataRowView == null || drvDataRowView.DataView.Table == null) return false;
            if (iColumnIndex < 0) return false;
            if (eArg == null) return false;

            bool bRet = true;
            try
            {
                string sColumnName = string.Empty;
                sColumnName = drvDataRowView.DataView.Table.Columns[iColumnIndex].ColumnName;
                eArg.Item.Cells[iColumnIndex].Attributes[CONST_COLUMN_NAME_ATRRIBUTE] = sColumnName;

                string sInnerCellHtml = string.Empty;
                // The image form applies only when images are on, the column is named "type"
                // (ignoring case and spaces), and the trimmed cell text is exactly one character;
                // for example, " E " qualifies.
                if (ShowPELVAVIOTypeImages && sColumnName.Trim().ToLower() == "type" && eArg.Item.Cells[iColumnIndex].Text.Trim().Length == 1)
                {
                    if (GetPELVAVIOTypeTableCellTextWithImage(eArg.Item.Cells[iColumnIndex], ref sInnerCellHtml))
                    {
                        eArg.Item.Cells[iColumnIndex].Text = sInnerCellHtml;
                        eArg.Item.Cells[iColumnIndex].HorizontalAlign = HorizontalAlign.Right;
                    }
                }
                else
                {
                    string sCellText = string.Empty;
                    Type tyCellDataType = drvDataRowView.DataView.Table.Columns[iColumnIndex].DataType;

                    if (bRet)
                    {
                        sCellText = eArg.Item.Cells[iColumnIndex].Text;
                    }

                    // Blank cells are left untouched and report false.
                    if (sCellText.Trim() == string.Empty)
                    {
                        bRet = false;
                    }

                    if (bRet)
                    {
                        // String columns are HTML-encoded. If encoding fails, the cell keeps its
                        // bound text.
                        if (tyCellDataType == typeof(string))
                        {
                            bRet = EncodeCellTextWithHtmlEncoding(ref sCellText);
                        }
                        else
                        {
                            eArg.Item.Cells[iColumnIndex].HorizontalAlign = HorizontalAlign.Right;
                            // A long value starting with a digit is cut at its last '.'; for
                            // example, "1234.00" becomes "1234". Text starting with '-' is left as
                            // it is.
                            if (tyCellDataType == typeof(long))
                            {
                                if (Char.IsDigit(sCellText[0]))
                                {
                                    int iLastIndexOf = sCellText.LastIndexOf(".");
                                    if (iLastIndexOf != -1)
                                    {
                                        sCellText = sCellText.Substring(0, iLastIndexOf);
                                    }
                                }
                            }
                        }
                    }

                    if (bRet)
                    {
                        eArg.Item.Cells[iColumnIndex].Text = sCellText;
                    }
                }
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        protected virtual bool GetPELVAVIOTypeTableCellTextWithImage(TableCell tcType, ref string sTableCellTextWithImage)
        {
            if (tcType == null || tcType.Text.Trim().Length < 1) return false;

            bool bRet = true;
            try
            {
                string sTypeValue = tcType.Text;
                string sPELVAVIOTypeImagePath = string.Empty;
                // If no image path is found, sInnerHtml stays empty and the method returns false
                // without changing the out value.
                bRet = HtmlObject.GetEventTypeImagePath(sTypeValue, ref sPELVAVIOTypeImagePath);

                string sInnerHtml = string.Empty;
                if (bRet)
                {
                    // Layout: the image goes in the first cell and the original type text in the
                    // second, each with its own CSS class.
                    sInnerHtml = @"
                        <TABLE class='{0}' width=100% >
                            <TR >
                                <TD class='{1}'>
                                    <IMG class='{1}' src='{2}'>
                                </TD>
                                <TD class='{3}'>
                                    {4}
                                </TD>
                            </TR>
                        </TABLE>";
                    sInnerHtml = string.Format(sInnerHtml,
                        CONST_CLASS_NAME_NOBORDER,
                        CONST_CLASS_NAME_TNTTYPEIMAGE,
                        sPELVAVIOTypeImagePath,
                        CONST_CLASS_NAME_TNTTYPETEXT,
                        sTypeValue);
                }

                if (sInnerHtml.Trim() == string.Empty)
                {
                    bRet = false;
                }

                if (bRet)
                {
                    sTableCellTextWithImage = sInnerHtml;
                }

            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }


        public bool GetHtmlString(ref string sHtml)
        {
            // Checks DataGrid.DataSource, so it returns false, with sHtml unchanged, until data
            // has been assigned.
            if (DataSource == null) return false;

            bool bRet = true;

            try
            {
                // Any rendering exception is traced and reported as false.
                sHtml = AppSettings.GetInnerHtml(this);
            }
            catch (Exception ex)
            {
                using (CalbeNia.ELM.PELVAVIOTrace trace = new CalbeNia.ELM.PELVAVIOTrace(GetType(), "GetHtmlString"))
                {
                    trace.TraceException(ex);
                }
                bRet = false;
            }

            return bRet;
        }

        public static bool EncodeCellTextWithHtmlEncoding(ref string sHtml)
        {
            // Whitespace-only input returns false and leaves the value as it is.
            if (sHtml.Trim() == string.Empty) return false;

            bool bRet = true;

            try
            {
                HtmlEncodedString heDisplay = null;
                if (bRet)
                {
                    heDisplay = new HtmlEncodedString(sHtml);
                }
                if (heDisplay == null)
                {
                    bRet = false;
                }

                string sEncodedHtml = string.Empty;
                if (bRet)
                {
                    sEncodedHtml = heDisplay.Encode();
                }
                // An empty encoding result counts as failure, so the caller keeps the unencoded
                // text.
                if (sEncodedHtml.Trim() == string.Empty)
                {
                    bRet = false;
                }

                if (bRet)
                {
                    sHtml = sEncodedHtml;
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                using (CalbeNia.ELM.PELVAVIOTrace trace = new CalbeNia.ELM.PELVAVIOTrace("ELM.Common.HTML.PELVAVIODataGrid", "EncodeCellTextWithHtmlEncoding"))
                {
                    trace.TraceException(ex);
                }
            }

            return bRet;
        }
    }
}
