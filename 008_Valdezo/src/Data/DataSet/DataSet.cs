/*
 * Exposes tabular numbers through one query contract in two forms: the first table of a DataSet,
 * or an in-memory two-dimensional double array. Callers ask either form for counts, labels, single
 * cells and minimum or maximum scans. The DataSet form must be given its DataSet through
 * DataSetBucket before any query, and it parses each cell's text with double.Parse on every call.
 * The array form sizes its storage and label arrays once in the constructor and indexes cells as
 * [column, row]. Both seed their scans from the first cell, so an empty source throws instead of
 * returning a default.
 */
using System;
using System.Data;

namespace Valdezo.Data.DataSet
{
    /// <summary>
    /// Reads only table 0 of the assigned DataSet, with column 0 holding row labels and later
    /// columns holding numbers stored as text.
    /// </summary>
    public class ValdezoSingleDataSet : IValdezoSingleDataSet
    {
        /// <summary>
        /// Row labels start switched on here, while the array form's flag starts false because its
        /// field is never assigned.
        /// </summary>
        private bool userowlabel = true;
        
        public bool UseRowLabel
        {
            get { return userowlabel; }
            set { userowlabel = value; }
        }

        /// <summary>
        /// Every accessor dereferences this, so a query made before DataSetBucket is set raises a
        /// NullReferenceException.
        /// </summary>
        private System.Data.DataSet ds;

        /// <summary>
        /// Gives the same figure as GetRowCount, the row count of table 0.
        /// </summary>
        public int DataMax
        {
            get { return ds.Tables[0].Rows.Count; }
        }

        public System.Data.DataSet DataSetBucket
        {
            get{return ds;}

            set{ds = value;}
        }

        public double[,] ArrayBucket
        {
            get {return null; }
            set { }
        }

        public string GetColumnType(int cIndex)
        {
            cIndex = 1;
            return "Hello";
        }

        public void setColumnType(int cIndex, string cType)
        {
           
        }

        public double GetDataMinColumn(int cIndex)
        {
            // Seeding from row 0 and scanning from row 1 means an empty table throws here. For
            // cells 5, 2 and 9 the running minimum goes 5, then 2.
            double min = double.Parse( ds.Tables[0].Rows[0][cIndex].ToString());

            double temp = 0;

            for (int i = 1; i < GetRowCount(); i++)
            {
                // Each cell is turned to text and parsed again, so a non-numeric cell raises a
                // FormatException from double.Parse.
                temp = double.Parse(ds.Tables[0].Rows[i][cIndex].ToString());

                if (temp < min)
                {
                    min = temp;
                }
            }

            return min;
        }

        public double GetDataMaxColumn(int cIndex)
        {
            // Mirrors the minimum scan; for 5, 2 and 9 the running maximum goes 5, then 9.
            double max = double.Parse(ds.Tables[0].Rows[0][cIndex].ToString());

            double temp = 0;

            for (int i = 1; i < GetRowCount(); i++)
            {
                temp = double.Parse(ds.Tables[0].Rows[i][cIndex].ToString());

                if (temp > max)
                {
                    max = temp;
                }
            }

            return max;
        }

        public int GetColumnCount()
        {
            // The count is fixed at two, so the whole-table scans below visit only column 1 and
            // leave the label column alone.
            return 2;
        }

        public string GetColumnLabel(int cIndex)
        {
            return ds.Tables[0].Columns[cIndex].ColumnName;
        }

        public string GetRowLabel(int rIndex)
        {
            // Row labels come from column 0 as text, whatever type that column stores.
            return ds.Tables[0].Rows[rIndex][0].ToString();
        }

        public int GetRowCount()
        {
            return ds.Tables[0].Rows.Count;            
        }

        public double GetDataMin()
        {
            try
            {
                // Seeded from the first value cell, row 0 of column 1. The outer loop also starts
                // at 1, so column 0 is never parsed.
                double min = double.Parse(ds.Tables[0].Rows[0][1].ToString());

                double temp = 0;

                // i walks columns and j walks rows, so every row of one column is read before
                // moving to the next column.
                for (int i = 1; i < GetColumnCount(); i++)
                {
                    for (int j = 0; j < GetRowCount(); j++)
                    {
                        temp = double.Parse(ds.Tables[0].Rows[j][i].ToString());

                        if (temp < min)
                        {
                            min = temp;
                        }
                    }
                }

                return min;
            }
            catch (System.NotFiniteNumberException nas)
            {
                // Only the message survives the wrap. A NotFiniteNumberException keeps its type,
                // but anything else, such as a FormatException from parsing, reaches the caller as
                // a plain Exception.
                throw new System.NotFiniteNumberException(nas.Message.ToString());
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message.ToString());
            }
            
            
        }

        public double GetDataMax()
        {
            try
            {
                double max = double.Parse(ds.Tables[0].Rows[0][1].ToString());

                double temp = 0;

                for (int i = 1; i < GetColumnCount(); i++)
                {
                    for (int j = 0; j < GetRowCount(); j++)
                    {
                        temp = double.Parse(ds.Tables[0].Rows[j][i].ToString());

                        if (temp > max)
                        {
                            max = temp;
                        }
                    }
                }

                return max;
            }
            catch (System.NotFiniteNumberException nas)
            {
                throw new System.NotFiniteNumberException(nas.Message.ToString());
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message.ToString());
            }
        }

        public double GetValue(int cIndex, int rIndex)
        {

            cIndex = 1;

            try
            {
                return  double.Parse(ds.Tables[0].Rows[rIndex][cIndex].ToString());
            }
            catch (System.NotFiniteNumberException nas)
            {
                // The message adds the column and row numbers used, which helps locate the cell
                // that failed.
                throw new System.NotFiniteNumberException("Column number " + cIndex + " Row number " + rIndex + "Error " + nas.Message.ToString()); 
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message.ToString());
            }  
        }

        public string GetStringValue(int cIndex, int rIndex)
        {

            cIndex = 0;

            return ds.Tables[0].Rows[rIndex][cIndex].ToString();
        }

        public object GetObjectValue(int cIndex, int rIndex)
        {

            cIndex = 0;

            // Returns the stored cell object unparsed, unlike GetValue, which converts it to
            // double.
            return ds.Tables[0].Rows[rIndex][cIndex];
        }
    }

    /// <summary>
    /// Holds values in a two-dimensional array indexed [column, row]. Row labels, column labels and
    /// column type strings sit in parallel arrays sized to match.
    /// </summary>
    public class ValdezoMultiArray : IValdezoMultiDataSet
    {
        double[,] ar;
        string[] Rlabel;
        string[] Clabel;
        string[] CType;
        bool userowlabel;

        /// <summary>
        /// These counts are set at construction and do not follow a later ArrayBucket assignment.
        /// The min and max scans read the array's own bounds instead.
        /// </summary>
        int RSize;
        int CSize;

        public bool UseRowLabel
        {
            get { return userowlabel; }
            set { userowlabel = value; }
        }
      
        /// <summary>
        /// aSize is the column count (first dimension) and bSize the row count. For example, (3, 4)
        /// gives 3 columns of 4 rows, 4 row labels, and 3 column labels and types.
        /// </summary>
        public ValdezoMultiArray(int aSize, int bSize)
        {
            ar = new double[aSize,bSize];

            Rlabel=new string[bSize];

            Clabel = new string[aSize]; 

            CType = new string[aSize];

            RSize=bSize;

            CSize=aSize;
        }

        public int DataMax
        {
            // Total cell count; 3 columns by 4 rows gives 12.
            get { return RSize * CSize; }
        }

        public System.Data.DataSet DataSetBucket
        {
            get { return null; }

            set { }
        }

        public double[,] ArrayBucket
        {
            get { return ar; }
            set { ar=value; }
        }
        
        public string GetColumnType(int cIndex)
        {
            return CType[cIndex];
        }

        public void setColumnType(int cIndex, string cType)
        {
            CType[cIndex]= cType;
        }

        public double GetDataMinColumn(int cIndex)
        {
            double min = ar[cIndex, 0];
            // GetUpperBound(1) is the last row index, so the bound is inclusive. With 4 rows, the
            // loop checks rows 1 to 3 after seeding from row 0.
            for (int i = 1; i <= ar.GetUpperBound(1); i++)
            {
                if (ar[cIndex, i] < min)
                {
                    min = ar[cIndex, i];
                }
            }

            return min;
        }

        public double GetDataMaxColumn(int cIndex)
        {
            double max = ar[cIndex, 0];
            for (int i = 1; i <= ar.GetUpperBound(1); i++)
            {
                if (ar[cIndex, i] > max)
                {
                    max = ar[cIndex, i];
                }
            }

            return max;
        }

        public int GetColumnCount()
        {
            return CSize;
        }

        public string GetColumnLabel(int cIndex)
        {
            return Clabel[cIndex];
        }

        public void setColumnLabel(int cIndex,string label)
        {
            Clabel[cIndex] = label;
        }

        public int GetRowCount()
        {
            return RSize;
        }

        public string GetRowLabel(int rIndex)
        {
            return Rlabel[rIndex] ;
        }

        public void setRowLabel(int rIndex,string label)
        {
            Rlabel[rIndex]=label ;
        }

        public double GetDataMinRow(int rIndex)
        {
            double min = ar[0, rIndex];
            // Scans the first dimension, comparing every column at the one given row.
            for (int i = 1; i <= ar.GetUpperBound(0); i++)
            {
                if (ar[i, rIndex] < min)
                {
                    min = ar[i, rIndex];
                }
            }

            return min;
        }

        public double GetDataMaxRow(int rIndex)
        {
            double max = ar[0, rIndex];
            for (int i = 1; i <= ar.GetUpperBound(0); i++)
            {
                if (ar[i, rIndex] > max)
                {
                    max = ar[i, rIndex];
                }
            }

            return max;
        }

        public double GetDataMin()
        {
            // Seeding from [0,0] makes an array with no elements throw an
            // IndexOutOfRangeException.
            double min = ar[0, 0];
            double val;

            // foreach visits every element of the rectangular array with the last index varying
            // fastest, so the seed cell is compared with itself first.
            foreach (double d in ar)
            {
                val = (double)d;

                if (val < min)
                {
                    min = val;
                }
            }
            return min;
        }

        public double GetDataMax()
        {
            double max = ar[0, 0];
            double val;

            foreach (double d in ar)
            {
                val = (double)d;

                if (val > max)
                {
                    max = val;
                }
            }
            return max;
        }

        public double GetValue(int cIndex, int rIndex)
        {
            // The only bounds check is the array's own, which throws an IndexOutOfRangeException
            // for an index outside the sizes given at construction.
            return ar[cIndex, rIndex];
        }

        public string GetStringValue(int cIndex, int rIndex)
        {
            // Formats with double's default ToString, which uses the current culture.
            return ar[cIndex,rIndex].ToString();
        }

        public object GetObjectValue(int cIndex, int rIndex)
        {
            return ar[cIndex,rIndex];
        }
    }
}
