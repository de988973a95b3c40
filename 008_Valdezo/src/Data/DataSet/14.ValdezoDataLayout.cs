/*
 * Keeps the settings that say which table row or column holds axis labels, which rows or columns
 * hold data, and whether series run along columns or rows, and raises ValdezoDataLayoutChanged
 * when a setting really changes. Label numbers and range lengths are checked against the sizes
 * given to setRealDataRange, so that call should come before the setters for its bounds to apply.
 * Range text is turned into index arrays by CalculateDataRange. Separately, createLayout sizes two
 * index maps, which setColumnIndex and setRowIndex fill in order through shared write cursors, and
 * GetColumnIndex and getRowIndex read them back.
 */
using System;
using System.Collections ;

using System.Text.RegularExpressions ; 

namespace Valdezo.Data.DataSet
{
	/// <summary>
	/// Define the data layout for DataSet.
	/// </summary>
	public class ValdezoDataLayout 
	{

        #region variable declare
		/// <summary>
		/// While true, the LabelColumnNumber setter ignores every new value.
		/// </summary>
		private bool firstColumnIsLabel ;
		
        private bool firstRowIsLabel ;
		
        private DemoDataType datatype ;
		
        private bool selected_column_label ;
		
        private bool selected_row_label ;
		
        private bool selected_column_data ;
		
        private bool selected_row_data ;
		
        /// <summary>
        /// datainRow and datainColumn are kept opposite by the two DataSeries setters; InitValue
        /// sets only datainColumn, so datainRow stays at its default false.
        /// </summary>
        private bool datainRow ;
		
        private bool datainColumn ;
		
        /// <summary>
        /// Write cursors for setRowIndex and setColumnIndex; each call continues where the last one
        /// stopped until resetIndex sets them back to 0.
        /// </summary>
        private int rIndex ;
		
        private int cIndex ;
		
        /// <summary>
        /// Maps a layout position to a real index; sized by createLayout or the internal
        /// constructor, and empty after the public constructors.
        /// </summary>
        private int[] Index_Column ;
		
        private int[] Index_Row ;
		
        /// <summary>
        /// 0 means no label column; any other accepted value also sets selected_column_label.
        /// </summary>
        private int selected_column_label_index ;
		
        private int selected_row_label_index ;
		
        /// <summary>
        /// Comes from a parsed DataColumnsRange or from ColumnsDataRangeIndex directly; null until
        /// one of them sets it.
        /// </summary>
        private int[] selected_column_data_index ;
		
        private int[] selected_row_data_index ;
		
        /// <summary>
        /// Raw range text, compared before parsing so that setting the same text again does
        /// nothing.
        /// </summary>
        private string dataSelectedColumns ;
		
        private string dataSelectedRows ;
		
        private int nColumn ;
		
        private int nRow ;
        #endregion

        #region note
        /// <summary>
        /// declare a value with Real DataRange.
        /// </summary>
		private int realColumns ;

		/// <summary>
		/// realRows is the upper bound for LabelRowNumber and the length limit for DataRowsRange;
		/// while it is 0, the length check is skipped but LabelRowNumber can only stay 0.
		/// </summary>
		private int realRows ;

		/// <summary>
		/// minimumPercentage and scalePercentage are only stored and returned here; no other member
		/// of this class reads them.
		/// </summary>
		private float minimumPercentage ; 

		private float scalePercentage ;
        #endregion

        #region delegate
		public event EventHandler ValdezoDataLayoutChanged ; 
        #endregion



		/// <summary>
		/// nColumn and nRow are still 0 here, so both index maps start empty.
		/// </summary>
		public ValdezoDataLayout()
		{
			Index_Column = new int[nColumn];
			
            Index_Row = new int[nRow];

            minimumPercentage = 0f;

            scalePercentage = 0f;

            InitValue();
		}
		
        /// <summary>
        /// this() runs first and sets both percentages to 0; they are then overwritten.
        /// </summary>
        public ValdezoDataLayout(float minimumPercentage,
            float scalePercentage) : this()
		{
			this.minimumPercentage = minimumPercentage ;
			this.scalePercentage = scalePercentage ;
		}
        
        /// <summary>
        /// this() has already run InitValue and built empty maps; this body sets the sizes,
        /// reallocates the maps and runs InitValue a second time.
        /// </summary>
        internal ValdezoDataLayout(int ncolumn , int nrow) :
            this()
		{
			this.nColumn = ncolumn ;
			this.nRow = nrow ;
			Index_Column = new int[ncolumn] ;
			Index_Row = new int [nrow] ;
			InitValue() ;
		}


        /// <summary>
        /// Recalculate the layout of DataSet
        /// </summary>
		public void ReCalculate()
		{
			// Only raises the change event, so subscribers can rebuild without any setting
			// changing.
			ValdezoDataLayout_Changed(EventArgs.Empty) ;
		}
		                  

		[System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public float MinimumPercentage
		{
			get
			{
				return minimumPercentage ;
			}
			set
			{
				minimumPercentage = value ;
			}
		}
		
        [System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public float ScalePercentage 
		{
			get
			{
				return scalePercentage ;
			}
			set
			{
				scalePercentage = value ;
			}
		}
                
        [System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public bool IsDefault 
		{
			get
			{
				// True only with no label row or column, no data range flags and series in
				// columns.
				if(LabelColumnNumber==0&&LabelRowNumber==0&&!selected_column_data&&!selected_row_data&&DataSeriesInColumns && !DataSeriesInRows)
				{
					return true ;
				}
				return false ;
			}
		}


		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.Description(
            "Enter column number for Label Axis. 0 for Disable this Option")]
		[System.ComponentModel.DefaultValue(0)]
		public int LabelColumnNumber
		{
			get
			{
				return selected_column_label_index ;
			}
			set
			{
				// Example: with realColumns 5, setting 3 stores 3 and sets the label flag, setting
				// 0 clears it, and 6 or -1 is silently ignored with no event.
				if(!firstColumnIsLabel&&selected_column_label_index!=value&&value>=0&&value<= realColumns)
				{
					
					selected_column_label_index = value  ;
					if(value>=1)
					{
						selected_column_label = true ;
					}
					else
					{
						selected_column_label = false ;
					}
					ValdezoDataLayout_Changed(EventArgs.Empty) ;
				}
			}
		}

		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.Description(
            "Enter row number for Label Axis. 0 for Disable this Option")]
		public int LabelRowNumber
		{
			get
			{
				return selected_row_label_index ;
			}
			set
			{
				// Same rule as LabelColumnNumber, bounded by realRows and blocked while
				// FirstRowasLabel is true.
				if(!firstRowIsLabel&&selected_row_label_index!=value&&value>=0&&value<=realRows)
				{
					
					selected_row_label_index = value ;
					if(value>=1)
					{
						selected_row_label = true ;
					}
					else
					{
						selected_row_label = false ;
					}
					ValdezoDataLayout_Changed(EventArgs.Empty) ;
				}
			}
		}

		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.Description(
            "Enter either a single data column number or a single data column data Range. For example, 1-3")]
		public string DataColumnsRange
		{
			get
			{
				return dataSelectedColumns ;
			}
			set
			{
					if(dataSelectedColumns!=value)
					{
						// Empty text clears only the flag; the previous index array stays in
						// selected_column_data_index.
						if(value==string.Empty)
						{
							selected_column_data = false ;
						}
						else
						{
							int[] selectedIndex =
                                CalculateDataRange(value) ;
							// Only the number of indices is checked, not their values: "2-4"
							// yields {2,3,4}, length 3, which passes when realColumns is 3 or
							// more, or 0.
							if(selectedIndex.Length <= realColumns||realColumns==0)
							{
								selected_column_data = true ;
								selected_column_data_index = selectedIndex ;
							}
							else
							{
								// On this throw the text, flag and index array keep their old
								// values and no event is raised.
								throw new ArgumentOutOfRangeException(
                                    " CustomDataColumnsRange "+selectedIndex.Length+" But Real DataRange is "+realColumns)	;
							}
						}
						// Reached only after an empty value or a successful parse, so the stored
						// text always matches the last accepted range.
						dataSelectedColumns = value ;
						ValdezoDataLayout_Changed(EventArgs.Empty) ;
					}

			}
		}

		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Description(
            "Enter either a single data row number or a single data row data Range. For example, 1,2,3")]
		public string DataRowsRange
		{
			get
			{
				return dataSelectedRows ;
			}
			set
			{
				if(dataSelectedRows!=value)
				{
					if(value==string.Empty)
					{
						selected_row_data = false ;
					}
					else
					{
						int[] selectedIndex =
                            CalculateDataRange(value) ;
						// Same length rule as for columns, against realRows, with 0 skipping the
						// check.
						if(selectedIndex.Length <= realRows||realRows==0)
						{
							selected_row_data = true ;
							selected_row_data_index = selectedIndex ;
						}
						else
						{
							throw new ArgumentOutOfRangeException(
                                " CustomDataRowsRange "+selectedIndex.Length+" But Real DataRange is "+realRows)	;
						}
					}
					dataSelectedRows = value ;
					ValdezoDataLayout_Changed(EventArgs.Empty) ;
				}
			}
		}

		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.Description(
            "Choose the display of your data series in columns.")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public bool DataSeriesInColumns
		{
			get
			{
				return datainColumn ;
			}
			set
			{
				if(datainColumn != value)
				{
					datainColumn = value ;
					// Setting either series property sets the other to its opposite, so
					// DataSeriesInColumns = false makes DataSeriesInRows true.
					datainRow = !value ;
					ValdezoDataLayout_Changed(EventArgs.Empty) ;
				}
			}
		}

		[System.ComponentModel.Description(
            "Choose the display of your data series in rows.")]
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[System.ComponentModel.DefaultValue(false)]
		public bool DataSeriesInRows 
		{
			get
			{
				return datainRow ;
			}
			set
			{
				if(datainRow != value)
				{
					datainRow = value ;
					datainColumn = !value ;
					ValdezoDataLayout_Changed(EventArgs.Empty) ;
				}
			}
		}



		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.Description(
            "Determines whether the first column is Axis Label")]
		public bool FirstColumnasLabel
		{
			get
			{
				return firstColumnIsLabel ;
			}
			set
			{
				if(firstColumnIsLabel!=value)
				{
					firstColumnIsLabel=value ;
					ValdezoDataLayout_Changed(EventArgs.Empty) ;
				}
			}
		}

		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.Description(
            "Determines whether the first row is Axis Label")]
		public bool FirstRowasLabel
		{
			get
			{
				return firstRowIsLabel ;
			}
			set
			{
				// Reads through the getter, which returns the same firstRowIsLabel field.
				if(FirstRowasLabel!=value)
				{
					firstRowIsLabel = value ;
					ValdezoDataLayout_Changed(EventArgs.Empty) ;
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public DemoDataType DataType
		{
			get
			{
				return datatype ;
			}
			set
			{
				if(datatype != value)
				{
					datatype = value ;
					ValdezoDataLayout_Changed(EventArgs.Empty) ;
				}
			}
		}

        
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public int[] ColumnsDataRangeIndex
		{
			get
			{
				return selected_column_data_index ;
			}
			set
			{
				// Writes the array directly: the flag, the range text and the change event are not
				// touched.
				selected_column_data_index = value ;
			}
		}
		
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public int[] RowsDataRangeIndex
		{
			get
			{
				return selected_row_data_index ; 
			}
			set
			{
				selected_row_data_index = value ;
			}
		}
		

		[System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public bool SelectedColumnLabel
		{
			get
			{
				return selected_column_label ; 
			}
			set
			{
				// The Selected* setters only change their flag; the index values and the event are
				// not touched.
				selected_column_label = value ;
			}
		}

        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public bool SelectedRowLabel
		{
			get
			{
				return selected_row_label ; 
			}
			set
			{
				selected_row_label = value ;
			}
		}
		
        [System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public bool SelectedColumnData
		{
			get
			{
				return selected_column_data ; 
			}
			set
			{
				selected_column_data = value ;
			}
		}
		
        [System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public bool SelectedRowData
		{
			get
			{
				return selected_row_data ; 
			}
			set
			{
				selected_row_data = value ;
			}
		}
		
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public int ColumnCount
		{
			get
			{
				return nColumn ;
			}
			set
			{
				// Changes the count only; Index_Column keeps its size until createLayout rebuilds
				// it.
				nColumn = value ;
			}
		}
		
        [System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public int RowCount
		{
			get
			{
				return nRow ;
			}
			set
			{
				nRow = value ;
			}
		}


		
        /// <summary>
        /// Set Init Value.
        /// </summary>
		private void InitValue()
		{
			// Leaves datainRow, the range strings and both index maps unchanged.
			firstColumnIsLabel = false ;

			firstRowIsLabel = false ;

			selected_column_label = false ;

			selected_row_label = false ;

			selected_column_data = false ;
			
            selected_row_data = false ;
			
            datainColumn = true ;

			selected_column_label_index  = 0;

			selected_row_label_index = 0;			
		}


		/// <summary>
		/// Only stores the bounds; no event is raised and the current label numbers and ranges are
		/// not checked again.
		/// </summary>
		internal void setRealDataRange(
            int nColumns, int nRows)
		{
			realColumns = nColumns ;
			realRows = nRows ;
		}
		
        /// <summary>
        /// Drops any earlier mapping; it must run before setColumnIndex and setRowIndex so that the
        /// cursors and maps agree.
        /// </summary>
        internal void createLayout(int ncolumn , int nrow)
		{
			nColumn = ncolumn ; 
			nRow = nrow ;
			resetIndex() ;
			Index_Column = new int[ncolumn] ;
			Index_Row = new int [nrow];
		}

		
        /// <summary>
		/// Get Real column index for use in data layout.
        ///</summary>
		internal int GetColumnIndex(int cIndex)
		{
			// cIndex must be below the column count of the last createLayout, or the array access
			// throws IndexOutOfRangeException.
			return  Index_Column[cIndex] ;
		}

		
        /// <summary>
		/// Get Real row index for use in data layout.
        ///</summary>
		internal int getRowIndex(int rIndex)
		{
			return Index_Row[rIndex] ;
		}

		
        /// <summary>
        /// Reset Index.
        /// </summary>
		private void resetIndex()
		{
			cIndex = 0 ;
			rIndex = 0 ;
		}
		
        /// <summary>
        /// Set Real Column Index.
        /// </summary>
		internal void setColumnIndex(int[] RealIndex)
		{
			// Appends after earlier calls: after createLayout(4, n), setColumnIndex({7,8}) then
			// setColumnIndex({9}) fills positions 0 to 2 with 7, 8, 9; going past the map length
			// throws IndexOutOfRangeException.
			for(int i = 0 ; i<RealIndex.Length ; i++)
			{
				Index_Column[cIndex] = RealIndex[i] ;
				cIndex++ ;
			}
		}

        /// <summary>
        /// Set Real Rows Index.
        /// </summary>
		internal void setRowIndex(int[] RealIndex)
		{
			for(int i = 0  ; i<RealIndex.Length ; i++)
			{
				Index_Row[rIndex] = RealIndex[i] ;
				rIndex++ ;
			}
		}
		
		private int[] CalculateDataRange(string input)
		{
			// Each piece returned by FindRangeWord is parsed on its own and its indices are
			// appended in order.
			string[] temp = Valdezo.Utils.TxtFormat.CustomFormat.FindRangeWord(input);
			
            int[] selectedIndex ;

			ArrayList selectedIndexs = new ArrayList() ; 
			
            // The first pattern sends any piece with a digit followed by a hyphen down the range
            // path; the second also needs digits after the hyphen, so "3-" reaches the throw.
            Regex isInvaildRegex = new Regex(@"(\d)-(\d)?")  ; 
			
            Regex roughRegex= new Regex(@"(?<start>[\d]+)-(?<stop>[\d]+)");
			
            Match m  ;
			
            int start = 0 ;

			int stop = 0;

			try
			{
				// With no pieces the result is an empty array, which the range setters accept with
				// their selection flag set to true.
				if(temp.Length>0)
				{
					for(int i = 0 ; i< temp.Length ; i ++)
					{
						if(isInvaildRegex.IsMatch(temp[i]))
						{
							m = roughRegex.Match(temp[i]);
							if(m.Success)
							{
								start = int.Parse(m.Groups["start"].Value) ;
								stop = int.Parse(m.Groups["stop"].Value) ;								
								// "1-3" adds 1, 2, 3; a reversed range such as "5-2" adds nothing,
								// without an error.
								for(int index = start ; index <= stop ; index ++)
									selectedIndexs.Add(index) ;
							}
							else
							{
								throw new Exception("Can't Convert this Statment to Data Range ");
							}
						}
						else
						{
							// Any other piece must be a whole integer after trimming, or int.Parse
							// throws and the catch below reports it.
							selectedIndexs.Add(int.Parse(temp[i].Trim())) ;
						}
					} 
				}
			}
			catch
			{
				// Any failure inside the try, including the throw above, is replaced by a plain
				// Exception with this message, so the original exception is not passed on.
				throw new Exception("Can't Convert this Statment to Data Range ");
			}

			// Indices keep the order they were added, and duplicates are kept.
			selectedIndex =new int[selectedIndexs.Count];
			
            selectedIndexs.CopyTo(selectedIndex);

			return selectedIndex ;
		}

		
        /// <summary>
        /// EventHandle
        /// </summary>
		private void ValdezoDataLayout_Changed(EventArgs e)
		{
			// Handlers run synchronously with this layout as sender; with no subscribers nothing
			// happens.
			if (this.ValdezoDataLayoutChanged != null)
                this.ValdezoDataLayoutChanged(this, e);
		}
	}
}
