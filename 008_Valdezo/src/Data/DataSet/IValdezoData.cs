using System;
using System.Data;

namespace Valdezo.Data.DataSet
{
	/// <summary>
	/// Interface define DataSet adapt to included in
	/// Valdezo chart properties.
	/// </summary>
	public interface IValdezoData
	{
		/// <summary>
		/// Gets the count of column.
		/// </summary>
		/// <returns>The count of column.</returns>
		int GetColumnCount();

		/// <summary>
		/// Gets the column label
		/// </summary>
		/// <param name="cIndex">The index.</param>
		/// <returns>The column rattel.</returns>
		string GetColumnLabel(int cIndex);

		/// <summary>
		/// Gets the row label
		/// </summary>
		/// <param name="rIndex">The index.</param>
		/// <returns>The column rattel.</returns>
		string GetRowLabel(int rIndex);

		/// <summary>
		/// Gets the count of row.
		/// </summary>
		/// <returns>The count of row.</returns>
		int GetRowCount();

		/// <summary>
		/// Gets the minimum value.
		/// </summary>
		/// <returns>The minimum value.</returns>
		double GetDataMin();

		/// <summary>
		/// Gets the maximmum value.
		/// </summary>
		/// <returns>The maximum value.</returns>
		double GetDataMax();

		/// <summary>
		/// Gets the double value checked index.
		/// </summary>
		/// <param name="cIndex">The Column Index.</param>
		/// <param name="rIndex">The Row Index.</param>
		/// <returns></returns>
		double GetValue(int cIndex, int rIndex);

		/// <summary>
		/// Gets the string value checked index.
		/// </summary>
		/// <param name="cIndex">The Column.</param>
		/// <param name="rIndex">The Row.</param>
		/// <returns></returns>
		string GetStringValue(int cIndex, int rIndex);

		/// <summary>
		/// Gets the object value checked index.
		/// </summary>
		/// <param name="cIndex">The Column.</param>
		/// <param name="rIndex">The Row.</param>
		/// <returns></returns>
		object GetObjectValue(int cIndex, int rIndex);
	}

	/// <summary>
	/// Type of Demo data
	/// </summary>
	public enum DemoDataType{Normal, Single, Multi,XY,XYZ,StackedBar,DateTime,Financial, Scatter}
}
