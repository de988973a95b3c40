/*
 * Wraps a System.Data.DataSet and exposes its first table, Tables[0], as a grid of chart values
 * addressed by column and row index. Every accessor reads that table on demand through the ds
 * field, so DataSetBucket must be assigned before any other member is used. The UseRowLabel flag
 * is true by default and marks column 0 as a text label column. The row-wise and whole-table
 * minimum and maximum scans skip that column. Values are read by parsing each cell's ToString
 * text, and GetValue turns DBNull or non-numeric cells into 0.
 */
using System;
using Microsoft.VisualBasic;

namespace Valdezo.Data.DataSet
{
	/// <summary>
	/// Summary description for ValdezoMultiDataSet.
	/// </summary>
	public class ValdezoMultiDataSet: IValdezoMultiDataSet, ValdezoDataSet, IValdezoData
	{
		public ValdezoMultiDataSet()
		{
		}
		private System.Data.DataSet ds;
		/// <summary>
		/// Defaults to true, so column 0 is taken as labels until a caller sets UseRowLabel to
		/// false.
		/// </summary>
		private bool userowlabel=true;
	
		#region IValdezoMultiDataSet interface functions
	
		public  bool UseRowLabel
		{
			get
			{
				return this.userowlabel;
			}
			set
			{
				userowlabel=value;
			}
		}
		#endregion

		#region Public Functions

#region ValdezoDataSet Members

		public int DataMax
		{
			get
			{
				// Counts every cell, including the label column: 3 rows by 4 columns gives 12.
				int cnt=0;
				int rows=this.ds.Tables[0].Rows.Count;
				int cols=this.ds.Tables[0].Columns.Count;

				cnt=rows*cols;
				return cnt;
			}
		}


		public System.Data.DataSet DataSetBucket
		{
			get 
			{
				return ds;
			}
			set 
			{
				ds=value;
			}
		}

		
		
		public double[,] ArrayBucket 
		{
			get 
			{
				return null;
			}
			set 
			{
			}
		}

		#endregion

		public string GetColumnType(int cIndex)
		{
			cIndex=1;
			return "Hello";
		}
		public void setColumnType(int cIndex,string cType)
		{
			
		}
		public double GetDataMinColumn(int cIndex)
		{
			// Seeds the minimum with row 0 and scans the remaining rows. An empty table throws on
			// Rows[0], and a cell whose text is not a double makes double.Parse throw, since
			// nothing is caught here.
			double globalmin=(double)double.Parse(ds.Tables[0].Rows[0][cIndex].ToString());

			double localmin=0;
			for(int row=1;row<this.GetRowCount();row++)
			{
				localmin=(double)double.Parse(ds.Tables[0].Rows[row][cIndex].ToString());
				if(localmin<globalmin)
				{
					globalmin=localmin;			
				}
				
			}
			return globalmin;
		}
		public double GetDataMaxColumn(int cIndex)
		{
			// Mirrors GetDataMinColumn with the comparison reversed; the same empty-table and
			// parse rules apply.
			double globalmax=(double)double.Parse(ds.Tables[0].Rows[0][cIndex].ToString());

			double localmax=0;
			for(int row=1;row<this.GetRowCount();row++)
			{
				localmax=(double)double.Parse(ds.Tables[0].Rows[row][cIndex].ToString());
				if(localmax>globalmax)
				{
					globalmax=localmax;			
				}
				
			}
			return globalmax;
		}
		public int GetColumnCount()
		{
			return this.ds.Tables[0].Columns.Count;
		}
		public string GetColumnLabel(int cIndex)
		{
			return this.ds.Tables[0].Columns[cIndex].ColumnName;
		}

		public string GetRowLabel(int rIndex)
		{
			
				// Reads column 0 whatever UseRowLabel holds.
				return this.ds.Tables[0].Rows[rIndex][0].ToString();
			
		}
		public int GetRowCount()
		{
			return this.ds.Tables[0].Rows.Count;
		}
		public double GetDataMinRow(int rIndex)
		{
			// The first data column is 1 when UseRowLabel is set and 0 otherwise. That cell seeds
			// the minimum and the loop starts one past it, so with labels on and 4 columns,
			// columns 1 through 3 are compared.
			double globalmin=(double)double.Parse(ds.Tables[0].Rows[rIndex][userowlabel?1:0].ToString());

			double localmin=0;
			for(int column=(userowlabel?1:0)+1;column<this.GetColumnCount();column++)
			{
				localmin=(double)double.Parse(ds.Tables[0].Rows[rIndex][column].ToString());
				if(localmin<globalmin)
				{
					globalmin=localmin;			
				}
				
			}
			return globalmin;

		}
		public double GetDataMaxRow(int rIndex)
		{
			// Same column range as GetDataMinRow, keeping the largest parsed value instead.
			double globalmax=(double)double.Parse(ds.Tables[0].Rows[rIndex][userowlabel?1:0].ToString());

			double localmax=0;
			for(int column=(userowlabel?1:0)+1;column<this.GetColumnCount();column++)
			{
				localmax=(double)double.Parse(ds.Tables[0].Rows[rIndex][column].ToString());
				if(localmax>globalmax)
				{
					globalmax=localmax;			
				}
				
			}
			return globalmax;
		}

		public double GetDataMin()
		{
			try{
				double globalmin;
				try
				{
					// If the first data cell does not parse, or the table has no rows, the seed
					// becomes double.MaxValue so that any parsable cell replaces it. An empty or
					// all-text table therefore returns double.MaxValue.
					globalmin=(double)double.Parse(ds.Tables[0].Rows[0][userowlabel?1:0].ToString());
				}
				catch
				{
					globalmin=double.MaxValue;

				}

				double localmin=0;
				for(int column=(userowlabel?1:0);column<this.GetColumnCount();column++)
				{
					for(int row=0;row<this.GetRowCount();row++)
					{
						try
						{
							localmin=(double)double.Parse(ds.Tables[0].Rows[row][column].ToString());
						}
						catch
						{
							// An unparsable cell scores double.MaxValue, which can never pass the
							// less-than test, so text cells are passed over instead of stopping
							// the scan.
							localmin=double.MaxValue;

						}
						if(localmin<globalmin)
						{
							globalmin=localmin;			
						}
				
					}
				}
				return globalmin;
			}
			catch (System.NotFiniteNumberException e)
			{
				// Rethrown as a new exception carrying only the message; any other exception type
				// reaches the caller as a plain System.Exception.
				throw new System.NotFiniteNumberException(e.Message.ToString()); 			
			}
			catch (System.Exception e)
			{
				throw new System.Exception(e.Message.ToString());			
			}

			
		}
		public double GetDataMax()
		{
			try{
				double globalmax;
				try
				{
					globalmax=(double)double.Parse(ds.Tables[0].Rows[0][userowlabel?1:0].ToString());
				}
				catch
				{
					// Same scheme as GetDataMin with double.MinValue as the neutral value, so an
					// empty or all-text table returns double.MinValue.
					globalmax=double.MinValue;

				}

				double localmax=0;
				for(int column=(userowlabel?1:0);column<this.GetColumnCount();column++)
				{
					for(int row=0;row<this.GetRowCount();row++)
					{
						try
						{
							localmax=(double)double.Parse(ds.Tables[0].Rows[row][column].ToString());
						}
						catch
						{
							localmax=double.MinValue;

						}
						if(localmax>globalmax)
						{
							globalmax=localmax;			
						}
				
					}
				}
				return globalmax;
			}
			catch (System.NotFiniteNumberException e)
			{ 				
				throw new System.NotFiniteNumberException(e.Message.ToString()); 			
			}			
			catch (System.Exception e)
			{
				throw new System.Exception(e.Message.ToString());			
			}
		}
		/// <summary>
		/// The column index comes first, then the row.
		/// </summary>
		public double GetValue(int cIndex,int rIndex)
		{
			try
			{
				// DBNull and cells that Information.IsNumeric rejects both yield 0, so a caller
				// cannot tell a missing value from a real zero.
				if(ds.Tables[0].Rows[rIndex][cIndex]==System.DBNull.Value)
				{return 0;}
				else if(Information.IsNumeric(ds.Tables[0].Rows[rIndex][cIndex])==true)
				{
					return System.Convert.ToDouble(ds.Tables[0].Rows[rIndex][cIndex].ToString());
				}
				else
				{
					return 0;
				}
			}
		
			catch (System.NotFiniteNumberException e)
			{ 				
				// Adds the column and row numbers to the message so the failing cell can be
				// located.
				throw new System.NotFiniteNumberException("Column number "+cIndex+" Row number "+rIndex+
                    "Error "+e.Message.ToString());			
			}			
			catch (System.Exception e)
			{
				throw new System.Exception(e.Message.ToString());			
			}

		}
		public string GetStringValue(int cIndex,int rIndex)
		{
			// Returns the raw cell text with no numeric handling; an out-of-range index throws.
			return this.ds.Tables[0].Rows[rIndex][cIndex].ToString();
		}
		public object GetObjectValue(int cIndex,int rIndex)
		{
			return this.ds.Tables[0].Rows[rIndex][cIndex];
		}

		#endregion
	}
}
