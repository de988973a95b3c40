/*
 * Holds the same eighteen names in the same order as AxisLabelFormat, so shared names have equal
 * integers; Object adds value 18.
 */
using System;

namespace Valdezo.Glib.Axis.Label
{
    [Serializable]
    public enum FormatType
    {
        None, ShortDate, LongDate, ShortTime, LongTime, LongDateShortTime, LongDateLongTime, MonthDay, YearMonth, Currency,
        Decimal, Scientific, Fixed_Point, Number, Roundtrip, Percent, General, Custom, Object
    }
}
