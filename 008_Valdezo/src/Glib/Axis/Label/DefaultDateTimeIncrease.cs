namespace Valdezo.Glib.Axis.Label
{
	/// <summary>
	/// The step between two DateTime axis labels. Each named unit is multiplied by the axis scale;
	/// Custom steps by the axis' CustomTimeSpan, or by one day when that is zero.
	/// </summary>
	public enum DefaultDateTimeIncrease
	{
		Years,
		Months,
		Weeks,
		Days,
		Hours,
		Minutes,
		Seconds,
		Milliseconds,
		Ticks,
		Custom
	}
}
