using Valdezo.Data.DataSet;

namespace Valdezo.Data
{
	/// <summary>
	/// Defines the data and data layout a client chart works with.
	/// </summary>
	internal interface IClientData
	{
		/// <summary>
		/// Gets or sets the chart data.
		/// </summary>
		ValdezoDataSet ChartData{get;set;}

		/// <summary>
		/// Gets or sets the layout of the chart data.
		/// </summary>
		ValdezoDataLayout ChartDataLayout{get;set;}
	}
}
