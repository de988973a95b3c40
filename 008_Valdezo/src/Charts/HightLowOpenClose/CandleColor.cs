using System.Drawing.Design;

// Valdezo
using Valdezo.Elements.Background;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Design.UIEditors;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Styles;

namespace Valdezo.Charts.HightLowOpenClose
{
	#region new
	/// <summary>
	/// Specifies the initial candle color.
    /// Candle sticks can be either black &amp; white, or as it traditionally is, red and white...
    /// White values suggest a growth in the value of the item by the end of the period, whereas a Black(red) value would indicate a drop.
	/// </summary>
	public enum CandleColor
	{
        /// <summary>
        /// Make the candles show up as Black or White
        /// </summary>
        BlackWhite,
		/// <summary>
        /// Make the candles show up as the traditional Red and White.
		/// </summary>
        RedWhite,
	}
	#endregion
}
