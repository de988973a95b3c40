/*
 * Lists eighteen label formats, None through Custom; FormatType repeats these names and adds
 * Object.
 */
using System;

namespace Valdezo.Glib.Axis.Label
{ 
	[Serializable]
	public enum AxisLabelFormat
	{
		None, ShortDate, LongDate, ShortTime, LongTime, LongDateShortTime, LongDateLongTime, MonthDay, YearMonth, Currency,
        Decimal, Scientific, Fixed_Point, Number, Roundtrip, Percent, General, Custom
	}
}
