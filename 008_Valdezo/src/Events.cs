namespace Valdezo
{
	/// <summary>
	/// Event handler that is call when chart is painting.
	/// </summary>
	public delegate void ChartPaintEventHandler(object sender, ChartPaintEventArgs e);
}

namespace Valdezo.Charts
{
	using Valdezo.Glib.Styles;
	using Valdezo.Elements.Legend;

	/// <summary>
	/// Event handler that is call when a data point label is drawn automatically.
	/// </summary>
	public delegate void AutoDrawEventHandler(object sender, DataPointLabelEventArgs e);

	/// <summary>
	/// Event handler that is call when the chart view changes.
	/// </summary>
	public delegate void ChartViewEventHandler(object sender, ChartViewEventArgs e);

	/// <summary>
	/// Event handler that is call when the legend requests its items.
	/// </summary>
	public delegate void LegendRequestEventHandler(object sender, LegendItemsEventArgs e);
}
