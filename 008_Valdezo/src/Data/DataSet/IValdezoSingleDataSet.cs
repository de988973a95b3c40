using System;
using System.Data;

namespace Valdezo.Data.DataSet
{
	/// <summary>
	/// Valdezo single series Dataset interface.
	/// </summary>
	public interface IValdezoSingleDataSet : ValdezoDataSet, IValdezoData
	{
		/// <summary>
		/// Valdezo use RowLabel value from first column, if this value  is true.
		/// </summary>
		new bool UseRowLabel{get;set;}

		/// <summary>
		/// Gets the maximum of data.
		/// </summary>
		new int DataMax{get;}

		/// <summary>
		/// Gets or sets the internal DataSet buket.
		/// </summary>
		new System.Data.DataSet DataSetBucket{get;set;}

		/// <summary>
		/// Gets or sets the internal Array buket.
		/// </summary>
		new double[,] ArrayBucket{get;set;}

		/// <summary>
		/// Gets the Column Type
		/// </summary>
		/// <param name="cIndex">Column Index</param>
		new string GetColumnType(int cIndex);

		/// <summary>
		/// Sets the Column Type
		/// </summary>
		/// <param name="cIndex">Column Index</param>
		/// <param name="cType">Column Type</param>
		new void setColumnType(int cIndex, string cType);

		/// <summary>
		/// Gets the minimum value of column.index.
		/// </summary>
		/// <param name="cIndex">The index.</param>
		new double GetDataMinColumn(int cIndex);

		/// <summary>
		/// Gets the maximum value of column.index.
		/// </summary>
		/// <param name="cIndex">The index.</param>
		new double GetDataMaxColumn(int cIndex);

		/// <summary>
		/// Gets the count of column.
		/// </summary>
		new int GetColumnCount();

		/// <summary>
		/// Gets the column label
		/// </summary>
		/// <param name="cIndex">The index.</param>
		new string GetColumnLabel(int cIndex);

		/// <summary>
		/// Gets the row label
		/// </summary>
		/// <param name="rIndex">The index.</param>
		new string GetRowLabel(int rIndex);

		/// <summary>
		/// Gets the count of row.
		/// </summary>
		new int GetRowCount();

		/// <summary>
		/// Gets the minimum value.
		/// </summary>
		new double GetDataMin();

		/// <summary>
		/// Gets the maximmum value.
		/// </summary>
		new double GetDataMax();

		/// <summary>
		/// Gets the double value checked index.
		/// </summary>
		/// <param name="cIndex">The Column Index.</param>
		/// <param name="rIndex">The Row Index.</param>
		new double GetValue(int cIndex, int rIndex);

		/// <summary>
		/// Gets the string value checked index.
		/// </summary>
		/// <param name="cIndex">The Column.</param>
		/// <param name="rIndex">The Row.</param>
		new string GetStringValue(int cIndex, int rIndex);

		/// <summary>
		/// Gets the object value checked index.
		/// </summary>
		/// <param name="cIndex">The Column.</param>
		/// <param name="rIndex">The Row.</param>
		new object GetObjectValue(int cIndex, int rIndex);
	}
}
