using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Valdezo.Data.DataSet
{
	/// <summary>
	/// Valdezo Dataset interface.
	/// </summary>
	public interface ValdezoDataSet: IValdezoData
	{
		/// <summary>
		/// Valdezo use RowLabel value from first column, if this value  is true.
		/// </summary>
		bool UseRowLabel{get;set;}
		
		/// <summary>
		/// Gets the maximum of data.
		/// </summary>
		int DataMax{get;}

		/// <summary>
		/// Gets or sets the internal DataSet buket.
		/// </summary>
		System.Data.DataSet DataSetBucket{get;set;}
		
		/// <summary>
		/// Gets or sets the internal Array buket.
		/// </summary>
		double[,] ArrayBucket{get;set;}

		/// <summary>
		/// Gets the minimum value of column.index.
		/// </summary>
		/// <param name="cIndex">The index.</param>
		/// <returns>The minimum value</returns>
		double GetDataMinColumn(int cIndex);

		/// <summary>
		/// Gets the maximum value of column.index.
		/// </summary>
		/// <param name="cIndex">The index.</param>
		/// <returns>The maximun value</returns>
		double GetDataMaxColumn(int cIndex);

        /// <summary>
        /// Gets the Column Type
        /// </summary>
        /// <param name="cIndex">Column Index</param>
        string GetColumnType(int cIndex);

        /// <summary>
        /// Sets the Column Type
        /// </summary>
        /// <param name="cIndex">Column Index</param>
        /// <param name="cType">Column Type</param>
        void setColumnType(int cIndex, string cType);
	}
}
