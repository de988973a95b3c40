/*
 * Builds sample data sets. BuildDemoDataSet picks one of several hard-coded double grids, with
 * series and category names, by a key string. It wraps the grid in a ValdezoMultiArray through
 * BuildValdezoDataSet, then applies the names as labels. BuildValdezoDataSet also accepts an
 * ArrayList, and with the key "single" it fills a ValdezoSingleArray instead; CheckType decides
 * which copy path CopySingleDArray takes. The result is kept in arraydata and returned by
 * GetValdezoDataSet, so a build must run first.
 */
using System;
using System.Collections;

namespace Valdezo.Data.DataSet {
    /// <summary>
    /// Summary description for DemoArrayBuilder.
    /// </summary>
    public class DemoArrayBuilder : AbstractDataBuilder {
        /// <summary>
        /// Result of the last build; null until one runs.
        /// </summary>
        ValdezoDataSet arraydata;
        /// <summary>
        /// Grid and names set by the Init methods and consumed by BuildDemoDataSet; each Init
        /// method replaces all three.
        /// </summary>
        double[,] data;
        string[] seriesNames;
        string[] categoriesNames;

        /// <summary>
        /// Keys compare case-sensitively. Any unmatched key, including null, falls back to the
        /// default InitData grid.
        /// </summary>
        public override void BuildDemoDataSet(String cType) {
            if (cType == "XYZ") {
                InitXYZData();
            } else if (cType == "XY") {
                InitXYData();
            } else if (cType == "Single") {
                InitSingleData();
            }
            else if (cType =="StackedBar") {
                InitStackedBarData();
            }
            else if (cType =="DateTime") {
                InitDateTimeData();
            }
            else if (cType == "Financial") {
                InitFinancialData();
            }
            else if (cType == "Scatter") {
                InitScatterData();
            }
            else {
                InitData();
            }
            
            // encapsulate the data array
            cType = "multi";
            Object ob = data;
            BuildValdezoDataSet(cType,ref ob);
            InitLabel(seriesNames,categoriesNames);
        }

        public override void BuildValdezoDataSet(object typedObject) {
        }
        /// <summary>
        /// For an array, rows is dimension 0 and cols dimension 1, so the 4-by-31 financial grid
        /// gives rows 4, cols 31 and 124 values copied. An ArrayList counts as one row of Count
        /// columns. Any other type prints an error and keeps 1 by 1; the copy then returns false
        /// and the method throws.
        /// </summary>
        public override void BuildValdezoDataSet(string cType, ref object iob) { // cType is single or multi
            int cols=1,rows=1;
            if (CheckType(iob) == 1) {  //	if it is Array type
                Array ar = (Array)iob; 
                    cols = ar.GetLength(1);
                    rows = ar.GetLength(0); // according to x-y-z-chart
            } else if (CheckType(iob)==2) { 
                ArrayList arl = (ArrayList)iob;
                cols = arl.Count;
            } else {
                Console.WriteLine("Error");
            }
            // Only the exact string "single" picks the single array; every other value builds a
            // multi array.
            if (cType == "single") {
                arraydata = new ValdezoSingleArray(cols);
                if (!CopySingleDArray(ref iob, arraydata.ArrayBucket,cols)) {
                    throw new Exception(" Can't Copy Array ");
                }
            }
            else {
                arraydata = new ValdezoMultiArray(rows,cols);
                // rows*cols is the total element count; a false return from the copy becomes an
                // exception here.
                if (!CopySingleDArray(ref iob,arraydata.ArrayBucket,rows*cols)) {
                    throw new Exception(" Can't Copy Array ");
                }
            }
        }
        /// <summary>
        /// Get the data buffer
        /// </summary>		
        public override ValdezoDataSet GetValdezoDataSet() {
            // Returns null if no build has run.
            return arraydata;
        }

        #region private methods
        /// <summary>
        /// Initialize data array
        /// </summary>
        void InitData() {
            // Default grid of four series with eight values each, matching the four series names
            // and eight category names.
            data    = new double[,] { {  1, 4, 3, 5, 5, 7, 7, 8},
										{  5, 7, 6, 8, 4, 4, 2, 1},
										{  4, 3, 2, 3, 6, 3, 4, 3},
                                        {  3, 1, 2, 4, 6, 8, 2, 1} };
            seriesNames = new String[] { "First","Second","Third","Fourth"};
            categoriesNames = new String[] { "Type 1",
                                     "Type 2",
                                     "Type 3",
                                     "Type 4",
                                     "Type 5",
                                     "Type 6",
                                     "Type 7",
                                     "Type 8"};
        }
        void InitScatterData() {
             // Four rows of ten values, matching the ten category names.
             data    = new double[,] { {  50, 55, 37, 24, 42, 49, 63, 72, 83, 59},
				                        {  3.6, 2.8, 2.5, 2.3, 3.8, 3, 3.8, 5, 6.4, 3.3},
			                            {  50, 55, 37, 24, 42, 49, 63, 72, 83, 59},
			                            {  1.6, 1.8, 0.8, 0.5, 1.3, 1.5, 2.3, 2.4, 2.9, 1.5} };
             seriesNames = new String[] { "First","Second","Third","Fourth"};
            categoriesNames = new String[] { "Type 1",
                                     "Type 2",
                                     "Type 3",
                                     "Type 4",
                                     "Type 5",
                                     "Type 6",
                                     "Type 7",
                                     "Type 8",
                                     "Type 9",
                                     "Type 10"};
        }
        void InitSingleData() {
             // A single row of four values with one series name and four category names.
             data    = new double[,] { {  40, 23, 24, 13} };
             seriesNames = new String[] { "Column #1"};
			 categoriesNames = new String[] { "Milk",
									  "Honey",
									  "Wheat",
									  "Butter"};
        }
        void InitDateTimeData() {
            // Three rows of eight values, with eight timestamp strings as category names; the last
            // columns are zero.
            data    = new double[,] { {  1,  2, 3,  4, -1, -2,  0, 0 },
										{  5,  7, 5,  1,  0,  2,  0, 0 },
										{  3,  2, 1, -1, -4,  0,  0, 0 } };
            seriesNames = new String[] { "Line","Pie","Bar"};
            categoriesNames = new String[] { "01/01/2002 15:00",
									  "02/01/2002  08:00",
									  "03/01/2002 22:00",
									  "04/01/2002 16:00",
									  "05/01/2002 07:00",
                                      "06/01/2002 10:00",
                                      "07/01/2002 12:00",
                                      "08/01/2002 00:00"};
        }

        /// <summary>
        /// Zero entries sit at the Sat and Sun categories. The HLOC chart's lower Y bound skips
        /// zeros, so these gaps do not stretch the axis down to zero.
        /// </summary>
        void InitFinancialData() {
           // Financial data is stored as 4 rows of 31 columns
           // high, low, open and close
           data    = new double[,] { {  2043, 2039, 2076, 2064, 2048,    0,    0, 2058, 2070, 2033, 2027, 2029,    0,    0, 2071, 2085, 2034, 2031, 2056,    0,    0, 2128, 2180, 2183, 2192, 2213,    0,    0, 2230, 2281, 2272 },
										{  1931, 1921, 1985, 2028, 1986,    0,    0, 1994, 1999, 1958, 1943, 1944,    0,    0, 1962, 2011, 1975, 1962, 1928,    0,    0, 2059, 2112, 2103, 2151, 2127,    0,    0, 2123, 2152, 2212 },
										{  2000, 1957, 1993, 2037, 2018,    0,    0, 2021, 2045, 2009, 1959, 1985,    0,    0, 2008, 2048, 2006, 2010, 1971,    0,    0, 2080, 2116, 2137, 2170, 2172,    0,    0, 2171, 2191, 2240 },
										{  1950, 1991, 2026, 2029, 2004,    0,    0, 2053, 2011, 1962, 1987, 2019,    0,    0, 2040, 2016, 1996, 1985, 2006,    0,    0, 2113, 2142, 2167, 2158, 2201,    0,    0, 2188, 2231, 2242 } };
           seriesNames = new String[] { "HightData","LowData","OpenData","CloseData" };
           categoriesNames = new String[] { "Mon 1",
										"Tue 2",
										"Wed 3",
										"Thu 4",
										"Fri 5",
										"Sat 6",
										"Sun 7",
										"Mon 8",
										"Tue 9",
										"Wed 10",
										"Thu 11",
										"Fri 12",
										"Sat 13",
										"Sun 14",
										"Mon 15",
										"Tue 16",
										"Wed 17",
										"Thu 18",
										"Fri 19",
										"Sat 20",
										"Sun 21",
										"Mon 22",
										"Tue 23",
										"Wed 24",
										"Thu 25",
										"Fri 26",
										"Sat 27",
										"Sun 28",
										"Mon 29",
										"Tue 30",
										"Wed 31"};
        }
        /// <summary>
        /// Three rows of thirteen values, one per category label.
        /// </summary>
        void InitXYZData() {
			// Longitude (x), Latitude (y), Crimerate (z)
			data	= new double[,] { { 10, 120, -25, -80,  63, 156,-129,-175,  96,  35, -75, -99,  29 },
										{ 100,  25, 100,-100, -12,  75, 166, -86,-177, 111,  69, -50,-143 },
										{ 2.36, 6.69, 3.65, 5.36, 8.56, 5.36, 7.29,  1.23, 4.69, 2.354, 5.58, 4.36, 6.24 } };
            seriesNames = new String[] { "Latitude","Longitute","Crimerate" };
            categoriesNames = new String[] { "1","2","3","4",
									  "5","6","7","8","9","10","11","12","13" };
			}

        /// <summary>
        /// Three rows of twelve values, matching the twelve category labels.
        /// </summary>
        void InitXYData() {
			// Longitude (x), Latitude (y)
			data	= new double[,] { {   120, -25, -80,  63, 156,-129,-175,  96,  35, -75, -99,  29 },
										{ 25, 100,-100, -12,  75, 166, -86,-177, 111,  69, -50,-143 },
										{  6.69, 3.65, 5.36, 8.56, 5.36, 7.29,  1.23, 4.69, 2.354, 5.58, 4.36, 6.24 } };
            seriesNames = new String[] { "Latitude","Longitute","Crimerate" };
            categoriesNames = new String[] { "#1","#2","#3","#4",
									  "#5","#6","#7","#8","#9","#10","#11","#12" };
        }

        /// <summary>
        /// Four rows of eight values, matching the eight category labels.
        /// </summary>
        void InitStackedBarData() {
           data     = new double[,]  { { 28.86, 37.4, 41.48, 35.33, 35.45, 35.98, 27.86, 19.42},
										{ 26.76, 17.22, 26.48, 24.59, 25.71, 35.1, 39.55, 37.76 }, 
										{ 47.77, 54.97, 63.2, 69.71, 68.48, 73.46, 77.58, 69.81 }, 
										{ 65.58, 72.9, 74.02, 76.89, 77.2, 76.61, 69.3, 74.15 } };
		   seriesNames = new String[] { "Series 1", "Series 2","Series 3","Series 4"};
		   categoriesNames = new String[] {"#1","#2","#3","#4","#5","#6","#7","#8"};
        }

        /// <summary>
        /// Series names become column labels and category names become row labels, index by index.
        /// The cast throws InvalidCastException unless arraydata is a ValdezoMultiArray.
        /// </summary>
        void InitLabel(String[] colName, String[] rowName) { // for Muti-D array
            for (int i=0;i<colName.Length;i++) {
                ((ValdezoMultiArray)arraydata).setColumnLabel(i,colName[i]);
            }
            for (int i=0;i<rowName.Length;i++) {
                ((ValdezoMultiArray)arraydata).setRowLabel(i,rowName[i]);
            }
        }

        /// <summary>
        /// Array sources use Array.Copy, which treats multidimensional arrays as one row-major
        /// sequence, so a double[,] source fills des row by row. A len larger than either array
        /// makes Array.Copy throw, which is caught and reported as false.
        /// </summary>
        bool CopySingleDArray(ref Object source, double[,] des, int len) { // len is the length of the ending filled array
			Array  dd = des;
            if (CheckType(source) == 1) { // array type from single array
                try {
                   Array.Copy((Array)source,dd,len);
                   return true;
                }  
                catch(Exception e) {
                    Console.WriteLine("Debug "+e.Message);
                    return false;
                }
            } else if (CheckType(source) == 2) {
                try {
                    ArrayList src = (ArrayList)source;
                    int w = des.GetLength(1);
                    for (int i = 0; i < len; i++) {
                        des[i / w, i % w] = Convert.ToDouble(src[i]);
                    }
                    return true;
                } catch {
                    return false;
                }
            }
            // Types other than arrays and ArrayList cannot be copied.
            return false;
        }

        /// <summary>
        /// Returns 1 for any array type (HasElementType), 2 for exactly ArrayList but not its
        /// subclasses, and 0 otherwise; a null argument throws NullReferenceException.
        /// </summary>
        int CheckType(Object ob) {
            Type tp = ob.GetType();
            if (ob.GetType().HasElementType) { // Array Type
               return 1;
            } else if (tp == typeof(ArrayList)) {
                return 2;
            }
            return 0;
        }
        #endregion
    }
}
