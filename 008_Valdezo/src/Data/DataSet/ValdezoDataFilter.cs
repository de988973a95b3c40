/*
 * Wraps another IValdezoData source and presents it through a ValdezoDataLayout, so chart code
 * sees only the selected data cells, without label rows or columns, and always with series on the
 * column axis. The constructor runs CreateDataLayout once; it computes the visible counts and
 * fills the layout's column and row index maps. Every later lookup of values, strings, labels,
 * minimum or maximum translates layout indexes through those maps before it asks the wrapped
 * source. When series run in rows, the maps are built swapped and the value getters swap the
 * indexes back.
 */
using System;
using System.Data;

namespace Valdezo.Data.DataSet
{
	public class ValdezoDataFilter : IValdezoData
	{
		/// <summary>
		/// Holds the label and selection settings and, after CreateDataLayout runs, the maps from
		/// layout positions to source positions.
		/// </summary>
		private ValdezoDataLayout dataLayout ;

		/// <summary>
		/// The wrapped source; every read ends up here with translated indexes.
		/// </summary>
		private IValdezoData dataSet;

        /// <summary>
        /// Cached maximum of the wrapped source, filled by GetValue when first needed; 0 means it
        /// has not been fetched yet.
        /// </summary>
        private double dataMax;

		protected ValdezoDataFilter()
		{
            dataMax = 0;
		}
        
		public ValdezoDataFilter(IValdezoData dataset , ValdezoDataLayout layout)
		{
			this.dataSet = dataset;
			this.dataLayout = layout;
			// Must run before any getter, because the getters read the index maps it fills.
			CreateDataLayout() ;
		}
		

		private void CreateDataLayout()
		{
			int columnCount = this.dataSet.GetColumnCount() ; // column of dataSet
			int rowCount = this.dataSet.GetRowCount() ; // row of dataSet

			// Gives the layout the raw source size before any label or selection adjustment.
			dataLayout.setRealDataRange(columnCount , rowCount);

			// if user select data range , then change data range to selected
			if(dataLayout.SelectedColumnData == true)
			{
				// A user-selected range replaces the full count with the number of selected
				// indexes.
				columnCount = dataLayout.ColumnsDataRangeIndex.Length ;
			}

			if(dataLayout.SelectedRowData == true)
			{
				rowCount = dataLayout.RowsDataRangeIndex.Length ;
			}
			// Because ValdezoDataSet.GetColumnCount() data not included Column Label or Row label
			// So need to simply take the Column Label and Row Label dataset.
			if( (dataLayout.FirstColumnasLabel == true)||(dataLayout.SelectedColumnLabel == true) )
			{
				// A label column is subtracted only when no explicit column range is selected,
				// because a selected range already lists data columns only. For example, 5 source
				// columns with the first used as a label leave 4 data columns.
				if (dataLayout.SelectedColumnData == false)
				{
					columnCount--;
				}
			}
			if( (dataLayout.FirstRowasLabel == true)||(dataLayout.SelectedRowLabel == true) )
			{
				if (dataLayout.SelectedRowData == false)
				{
					rowCount-- ;
				}
			}
				
			// The layout's column axis always holds series, so with series in rows the counts are
			// swapped: 3 source columns by 10 rows become 10 layout columns by 3 layout rows.
			if(dataLayout.DataSeriesInRows == true)
			{
				//Special case , if column count could be row count
				int temp = columnCount ;
				columnCount = rowCount ; 
				rowCount = temp ;
			}

			dataLayout.createLayout(columnCount , rowCount ) ;

			//store the offset between the dataLayout index to the ValdezoDataSet index
			int rowIndexOffset = 0;
			int columnIndexOffset = 0;
			
			//store the index of row label or column label.
			int rowLabelIndex=-1 , columnLabelIndex=-1;
			
			// Row and Column of ValdezoDataSet offset value
			int[] rowIndexValue=new int[rowCount];
			int[] columnIndexValue=new int[columnCount];

			// if first row or first column is label, the columnCounterOffset = 1 , rowCounterOffset = 1
			// else they all equal 0. Except user select Label data , then gap need to plus 1 ;
			if((dataLayout.FirstColumnasLabel == true)&&(dataLayout.DataSeriesInColumns == true))
				columnIndexOffset = 1 ;
			
			if((dataLayout.FirstColumnasLabel == true)&&(dataLayout.DataSeriesInRows == true) )
				rowIndexOffset = 1 ;

			if((dataLayout.FirstRowasLabel == true)&&(dataLayout.DataSeriesInRows == false))
				rowIndexOffset = 1 ;

			if((dataLayout.FirstRowasLabel == true)&&(dataLayout.DataSeriesInRows == true))
				columnIndexOffset = 1 ;
			
			// LabelColumnNumber and LabelRowNumber are 1-based, hence the -1; with series in rows,
			// a picked label column lies on the layout's row axis.
			if(dataLayout.SelectedColumnLabel == true)
			{    if (dataLayout.DataSeriesInRows == false)
					columnLabelIndex = dataLayout.LabelColumnNumber - 1 ;
				else
					rowLabelIndex = dataLayout.LabelColumnNumber - 1 ;
			}
				
			if(dataLayout.SelectedRowLabel == true)
			{   if (dataLayout.DataSeriesInRows == false)
					rowLabelIndex = dataLayout.LabelRowNumber - 1 ;
				else
					columnLabelIndex = dataLayout.LabelRowNumber - 1 ;
			}
			
			// calculate the dataLayout[,] index corresponse to the ValdezoDataSet[,]         
			for(int i = 0; i < columnCount; i++)
			{
				//columnLabelIndex , rowLabelIndex was initialise as -1 , therefore if no label selected it is just all equal index offset.
				if((i >= columnLabelIndex)&&(columnLabelIndex != -1) )
				{
					columnIndexValue[i]= i+1 ;  // provided to the Array
				}
				else
				{
					columnIndexValue[i]= i + columnIndexOffset;  // provided to the Array
				}
			}
			for(int j = 0; j < rowCount; j++)
			{
				// The same skip applies to rows: with label row 1 (index 0), every layout row j
				// maps to source row j+1.
				if((j >= rowLabelIndex)&&(rowLabelIndex != -1) )
				{
					rowIndexValue[j]= j+1 ;  // provided to the Array
				}
				else
				{
					rowIndexValue[j]= j + rowIndexOffset;  // provided to the Array
				}
			}
	
			
			// Selected ranges are used as the maps directly. In the rows case, the selected row
			// range becomes the series (column) map and the selected column range becomes the row
			// map.
			if(dataLayout.DataSeriesInColumns == true)
			{
				// if Column data selected
				if(dataLayout.SelectedColumnData == true)
				{
					dataLayout.setColumnIndex(dataLayout.ColumnsDataRangeIndex);
				}
				else
				{
					dataLayout.setColumnIndex(columnIndexValue);
				}

                if (dataLayout.SelectedRowData == true)
                {
                    dataLayout.setRowIndex(dataLayout.RowsDataRangeIndex);
                }
                else
                {
                    dataLayout.setRowIndex(rowIndexValue);
                }
			}
			else // Data Series in Rows
			{ 
				if(dataLayout.SelectedRowData == true)
				{
					dataLayout.setColumnIndex(dataLayout.RowsDataRangeIndex);
				}
				else
				{
					dataLayout.setColumnIndex(columnIndexValue);
				}

                if (dataLayout.SelectedColumnData == true)
                {
                    dataLayout.setRowIndex(dataLayout.ColumnsDataRangeIndex);
                }
                else
                {
                    dataLayout.setRowIndex(rowIndexValue);
                }
			}

			
		}


		public void CheckDataType()
		{
			
		}

		public string GetColumnLabel(int cIndex)
		{
            // Skips the leading label column so that layout column 0 reads source column 1, unless
            // a selected range already lists exact source columns.
            if (dataLayout.FirstColumnasLabel == true && dataLayout.SelectedColumnData == false)
            {
                cIndex++;
            }

            // With a header row, the label is the cell in source row 0 of that column. With a
            // selected column range, the index is translated first, through the row map when
            // series run in rows, because CreateDataLayout stored the column range there.
            if (dataLayout.FirstRowasLabel == true)
            {
                if (dataLayout.SelectedColumnData == false)
                {
                    return (dataSet.GetStringValue(cIndex, 0));
                }
                else
                {
                    if (dataLayout.DataSeriesInColumns == true)
                    {
                        return (dataSet.GetStringValue(dataLayout.GetColumnIndex(cIndex), 0));
                    }
                    else
                    {
                        return (dataSet.GetStringValue(dataLayout.getRowIndex(cIndex), 0));
                    }
                }
            }
            else if (dataLayout.SelectedRowLabel == true)
            {
                // A user-picked label row is 1-based, so source row LabelRowNumber - 1 holds the
                // labels.
                if (dataLayout.SelectedColumnData == false)
                {
                    return dataSet.GetStringValue(cIndex, dataLayout.LabelRowNumber - 1);
                }
                else
                {
                    if (dataLayout.DataSeriesInColumns == true)
                    {
                        return dataSet.GetStringValue(dataLayout.GetColumnIndex(cIndex), dataLayout.LabelRowNumber - 1);
                    }
                    else
                    {
                        return dataSet.GetStringValue(dataLayout.getRowIndex(cIndex), dataLayout.LabelRowNumber - 1);
                    }
                }
            }
            else
            {
                // With no label row at all, the source's own column label is used.
                if (dataLayout.SelectedColumnData == false)
                {
                    return (dataSet.GetColumnLabel(cIndex));
                }
                else
                {
                    if (dataLayout.DataSeriesInColumns == true)
                    {
                        return (dataSet.GetColumnLabel(dataLayout.GetColumnIndex(cIndex)));
                    }
                    else
                    {
                        return (dataSet.GetColumnLabel(dataLayout.getRowIndex(cIndex)));
                    }
                }

            }
		}

		public string GetRowLabel(int rIndex)
		{
            // Works like GetColumnLabel on the other axis: it skips the header row, then reads the
            // label from column 0, from the picked label column or from the source's row labels,
            // translating through the maps when a row range is selected.
            if (dataLayout.FirstRowasLabel == true && dataLayout.SelectedRowData == false)
                rIndex++;
            if (dataLayout.FirstColumnasLabel == true)
            {
                if (dataLayout.SelectedRowData == false)
                {
                    return dataSet.GetStringValue(0, rIndex);
                }
                else
                {
                    if (dataLayout.DataSeriesInColumns == true)
                    {
                        return dataSet.GetStringValue(0, dataLayout.getRowIndex(rIndex));
                    }
                    else
                    {
                        return dataSet.GetStringValue(0, dataLayout.GetColumnIndex(rIndex));
                    }
                }
            }
            else
                if (dataLayout.SelectedColumnLabel == true)
                {
                    if (dataLayout.SelectedRowData == false)
                    {
                        return dataSet.GetStringValue(dataLayout.LabelColumnNumber - 1, rIndex);
                    }
                    else //SelectedRowData == true
                    {
                        if (dataLayout.DataSeriesInColumns == true)
                        {
                            return dataSet.GetStringValue(dataLayout.LabelColumnNumber - 1, dataLayout.getRowIndex(rIndex));
                        }
                        else
                        {
                            return dataSet.GetStringValue(dataLayout.LabelColumnNumber - 1, dataLayout.GetColumnIndex(rIndex));
                        }
                    }
                }
                else
                {
                    if (dataLayout.SelectedRowData == true)
                    {
                        if (dataLayout.DataSeriesInColumns == true)
                        {
                            return dataSet.GetRowLabel(dataLayout.getRowIndex(rIndex));
                        }
                        else
                        {
                            return dataSet.GetRowLabel(dataLayout.GetColumnIndex(rIndex));
                        }
                    }
                    else
                    {
                        return dataSet.GetRowLabel(rIndex); //olny return row label in the table (ie no datasets selected)
                    }
                }
		}

       
		// if someone wants to get a value.
		// the correspond index number will be different from the row Index
		public double GetValue(int cIndex, int rIndex)
		{
            double value;
            if (dataLayout.DataSeriesInColumns == true) // legend is on the column
            {
                // With series in columns, the layout column and row map straight to the source
                // column and row.
                value = dataSet.GetValue(dataLayout.GetColumnIndex(cIndex), dataLayout.getRowIndex(rIndex));
            }
            else
            {
                // With series in rows, the row map gives the source column and the column map
                // gives the source row, which undoes the swap made in CreateDataLayout.
                value = dataSet.GetValue(dataLayout.getRowIndex(rIndex), dataLayout.GetColumnIndex(cIndex));
            }


            // When MinimumPercentage is set, values below that share of the source maximum are
            // replaced by ScalePercentage of it. With a maximum of 200, MinimumPercentage 5
            // and ScalePercentage 3, the threshold is 10, so 4 becomes 6 while 12 stays 12.
            if (dataLayout != null && dataLayout.MinimumPercentage != 0)
            {
                // The maximum comes from the wrapped source, not from the filtered view, and
                // is fetched once; a source maximum of 0 is fetched again on every call.
                if (dataMax == 0)
                {
                    dataMax = dataSet.GetDataMax();
                }

                if (dataLayout.MinimumPercentage != 0 && value < dataMax * (dataLayout.MinimumPercentage / 100f))
                {
                    value = dataMax * (dataLayout.ScalePercentage / 100f);
                }

            }

            return value;
		}

		public object GetObjectValue(int cIndex, int rIndex)
		{
			try
			{
				// Uses the same orientation rule as GetValue but without the percentage floor; it
				// returns -1 if neither orientation flag is set or the lookup throws.
				if(dataLayout.DataSeriesInColumns == true) // legend is on the column
				{
					return dataSet.GetObjectValue(dataLayout.GetColumnIndex(cIndex), dataLayout.getRowIndex(rIndex));	
				}
				else if(dataLayout.DataSeriesInRows == true) // legend is on the row
				{
					return dataSet.GetObjectValue(dataLayout.getRowIndex(rIndex), dataLayout.GetColumnIndex(cIndex));	
				}
				
				return -1;
			}
			catch
			{
				return -1;
			}
		}

        public string GetStringValue(int cIndex, int rIndex)
		{
            try
            {
                // String counterpart of GetObjectValue, with "-1" as its failure value.
                if (dataLayout.DataSeriesInColumns == true) // legend is on the column
                {
                    return dataSet.GetStringValue(dataLayout.GetColumnIndex(cIndex), dataLayout.getRowIndex(rIndex));
                }
                else if (dataLayout.DataSeriesInRows == true) // legend is on the row
                {
                    return dataSet.GetStringValue(dataLayout.getRowIndex(rIndex), dataLayout.GetColumnIndex(cIndex));
                }
                return "-1";
            }
            catch
            {
                return "-1";
            }		
		}

		public int GetColumnCount()
		{
			// These are the layout's counts, so they already exclude labels and are swapped when
			// series run in rows.
			return dataLayout.ColumnCount ;
		}

		public int GetRowCount()
		{
			return dataLayout.RowCount;
		}
		
		public double GetDataMin()
		{
            double dataMin = 0;
            double currentValue = 0; 

            // The scan is seeded with the first cell, so the result is a real data value even when
            // every value is positive. With no cells the loops do not run and the initial 0 is
            // returned.
            if (dataLayout.ColumnCount > 0 && dataLayout.RowCount > 0)
                currentValue = GetValue(0, 0);

			for(int j = 0 ; j < dataLayout.ColumnCount; j++)
			{
				for(int i = 0; i < dataLayout.RowCount; i++)
				{
					// Every layout cell is read through GetValue, so the minimum reflects the
					// index mapping and the percentage floor.
					dataMin = GetValue(j , i ) ;
					if( dataMin < currentValue )
					{
						currentValue =dataMin;
					}
				}
			}

			return currentValue;
		}
		
		public double GetDataMax()
		{
            // This local shadows the dataMax field, so the scan never fills the cache that
            // GetValue uses.
            double dataMax = 0;
            double currentValue = 0; 

            if (dataLayout.ColumnCount > 0 && dataLayout.RowCount > 0)
                currentValue = GetValue(0, 0);

			for(int j = 0 ; j < dataLayout.ColumnCount; j++)
			{
				for(int i = 0; i < dataLayout.RowCount; i++)
				{
					// Same scan as GetDataMin, keeping the largest value instead.
					dataMax = GetValue(j , i ) ;
					if( dataMax > currentValue )
					{
						currentValue =dataMax;
					}
				}
			}

			return currentValue;
		}

	}
}
