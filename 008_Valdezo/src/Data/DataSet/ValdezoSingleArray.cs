/*
 * Holds one series of doubles in a 1-by-N array, with a label for each row, and answers the single
 * data set queries from it. The value getters ignore the column index they are given and always
 * read column 0. GetDataMin and GetDataMax scan every element of the array.
 */
using System.Data;
using Valdezo.Glib.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Data.SqlClient;
using Valdezo.Utils.Debug;

namespace Valdezo.Data.DataSet
{
	public class ValdezoSingleArray : IValdezoSingleDataSet
	{
		private double[,] ar;
		private string[] Rlabel;
		/// <summary>
		/// Two slots, so column indexes 0 and 1 are both accepted by the label and type accessors,
		/// although GetColumnCount reports 1.
		/// </summary>
		private string[] Clabel = new string[2];
		private string[] CType = new string[2];
		private int RSize;
		private bool userowlabel = true;


		public bool UseRowLabel
		{
			set{userowlabel = value;}
			get{return userowlabel;}
		}


		
		/// <summary>
		/// aSize sets both the number of values and the number of row labels. RSize is fixed here
		/// and is not updated when ArrayBucket is replaced.
		/// </summary>
		public ValdezoSingleArray(int aSize)
		{
			ar = new double[1, aSize];
			Rlabel = new string[aSize];
			RSize = aSize;
		}


		/// <summary>
		/// The length of the second dimension, which is the count of values.
		/// </summary>
		public int DataMax {get{return ar.GetLength(1);}}


		//-- interface property member
		public System.Data.DataSet DataSetBucket
		{
			// Gives no DataSet, and anything assigned is dropped.
			get{return null;}
			set {}
		}

		public double[,] ArrayBucket
		{
			set {ar = value;}
			get {return ar;}
		}



	
		
		#region IValdezoData 成員

		public string GetColumnType(int cIndex)
		{
			return CType[cIndex];
		}

		public void setColumnType(int cIndex, string cType)
		{
			CType[cIndex] = cType;
		}

		/// <summary>
		/// Scans row cIndex; only row 0 exists in an array built by the constructor. With aSize 0,
		/// the first read throws.
		/// </summary>
		public double GetDataMinColumn(int cIndex)
		{
			double minV = ar[cIndex, 0];
			for (int i=1; i<= ar.GetUpperBound(1);i++)
			{
				if (ar[cIndex, i] < minV) 
					minV = ar[cIndex, i];
			}
			return minV;
		}

		public double GetDataMaxColumn(int cIndex)
		{
			double maxV = ar[cIndex, 0];
			for (int i=1; i<= ar.GetUpperBound(1);i++)
			{
				if (ar[cIndex, i] > maxV) 
					maxV = ar[cIndex, i];
			}
			return maxV;
		}

		
		#endregion

		#region IValdezoDataSet 成員

		public int GetColumnCount()
		{
			return 1;
		}
		public string GetColumnLabel(int cIndex)
		{
			return Clabel[cIndex];
		}
		public void setColumnLabel(int cIndex, string label)
		{
			Clabel[cIndex] = label;
		}
		public int GetRowCount()
		{
			return RSize;
		}
		public string GetRowLabel(int rIndex)
		{
			return Rlabel[rIndex];
		}
		public void setRowLabel(int rIndex, string label)
		{
			Rlabel[rIndex] = label;
		}
		public double GetDataMin()
		{
			// foreach over a 2-D array visits every element. Seeding from ar[0,0] throws when the
			// array is empty.
			double minV = ar[0,0];
			foreach (double v in ar)
			{
				if (v < minV) 
					minV = v;
			}

			return minV;
		}

		public double GetDataMax()
		{
			double maxV = ar[0,0];
			foreach (double v in ar)
			{
				if (v > maxV) 
					maxV = v;
			}
			return maxV;
		}
		public double GetValue(int cIndex, int rIndex)
		{
			// The column index is forced to 0 because there is only one series.
			cIndex = 0;
			return ar[cIndex, rIndex];
		}
		public string GetStringValue(int cIndex, int rIndex)
		{
			cIndex =0;
			return ar[cIndex, rIndex].ToString();
		}
		public object GetObjectValue(int cIndex, int rIndex)
		{
			cIndex = 0;
			return ar[cIndex, rIndex];
		}

		#endregion
	}
}
