using System;

using Valdezo.Charts;
using Valdezo.Charts.Pie;
using Valdezo.Elements.Background;
using Valdezo.Elements.Frame;
using Valdezo.Elements.Markers;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Styles;

//New
using Valdezo.Elements.Legend;

namespace Valdezo.Elements.Legend
{
	/// <summary>
	/// Represtned the HitTestState of the Legend.
	/// </summary>
	public enum HitTestState 
	{
		/// <summary>
		/// HitTest on normal state.
		/// </summary>
		Normal, 
		/// <summary>
		/// MouseClick of HitTest state.
		/// </summary>
		Click,
        /// <summary>
        /// MouseMove on hover state of HitTest.
        /// </summary>
		Hot,
		/// <summary>
		/// Reset HitTest state.
		/// </summary>
		Reset
	}

	/// <summary>
	/// Represtned the Legend icon symbol.
	/// </summary>
	public enum LegendSymbol 
	{
        /// <summary>
        /// A circle
        /// </summary>
		Circle,
        /// <summary>
        /// A candle
        /// </summary>
		Candle,
        /// <summary>
        /// A doughnut symbol
        /// </summary>
		Doughnut,
		/// <summary>
		/// HLOC style, used Line graphics for this symbol.
		/// </summary>
		HLOC,
        /// <summary>
        /// a line
        /// </summary>
		Line,
        /// <summary>
        /// A square
        /// </summary>
		Square,
        /// <summary>
        /// A piece of pie
        /// </summary>
		Pie,
		/// <summary>
		/// Scatter
		/// </summary>
		Scatter,
		/// <summary>
		/// Surface
		/// </summary>
		Surface
	}

	/// <summary>
	/// Event handler that is call when a legend item is hit tested.
	/// </summary>
	public delegate void LegendHitTestEventHandler(object sender, LegendHitTestEventArgs e);
	
	/// <summary>
	/// ILegend provides interface to Legend Class.
	/// </summary>
	public interface ILegend
	{
		/// <summary>
		/// Triged when user press mouse at the legend.
		/// </summary>
		event System.EventHandler LegendVisibleChanged;
		
		/// <summary>
		/// Responed from user mouse move on the legend.
		/// </summary>
		/// <param name="sender">The object that is called this.</param>
		/// <param name="liea">The LegendItemsEventArgs.</param>
		void LegendRespone(object sender, LegendItemsEventArgs liea);
	}
}
