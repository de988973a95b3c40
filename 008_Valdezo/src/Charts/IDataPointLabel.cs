using System.Drawing;
using Valdezo.Charts.Pie;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Styles;

namespace Valdezo.Charts
{
	/// <summary>
	/// IDataPointLabel interface.
	/// </summary>
	public interface IDataPointLabel 
	{
		/// <summary>
		/// Returns the DataPoints
		/// </summary>
		int Count{get;}	
			
		/// <summary>
		/// Returns / sets the Horizontal offSet
		/// </summary>
		float HorizontalOffSet{get;set;}
			
		/// <summary>
		/// Returns / sets the Vertical offSet
		/// </summary>
		float VerticalOffSet{get;set;}
			
		/// <summary>
		/// Sets / gets the bounding rectangle
		/// </summary>
		System.Drawing.Rectangle Bound{set;get;}

		/// <summary>
		/// Rturn / sets true if the point will use plot styles
		/// </summary>
		bool UsePlot{get;set;}

		/// <summary>
		/// UsetGet the DataPoint by passing the index.
		/// </summary>
		/// <param name="index">The index in range.</param>
		/// <returns>The DataPoint</returns>
		DataPoint GetDataPoint(int index);
			
		/// <summary>
		/// UsetGet the DataPoint by passing the column and row index.
		/// </summary>
		/// <param name="col">The column index in range.</param>
		/// <param name="row">The row index in range.</param>
		/// <returns>The DataPoint</returns>
		DataPoint GetDataPoint(int col, int row);

		/// <summary>
		/// Pointer to add DataPoint to by passing the column and row index.
		/// </summary>
		/// <param name="dataPoint">The DataPoint item.</param>
		void Add(DataPoint dataPoint);               

		/// <summary>
		/// Pointer to remove all DataPoint items.
		/// </summary>
		void Clear();
		    
		/// <summary>
		/// Pointer to DataPointLabelStyle and Plot to draw all DataPoint.
		/// </summary>
		/// <param name="g">The graphics</param>
		/// <param name="plot">The Plot</param>
		/// <param name="styles">The DataPointLabelStyle</param>
		void DrawDataPoint(Graphics g, Plot plot, DataPointLabelStyle styles);
	}
}
