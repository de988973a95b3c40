/*
 * Axis tick label holding a DateTime value, shown with the current culture's short date and time
 * pattern or converted by a LabelFormat; any other value type throws InvalidCastException.
 */
using System;
using System.Drawing;

namespace Valdezo.Glib.Axis.Label
{
	/// <summary>
	/// Summary description for DateTimeItem.
	/// </summary>
	public class DateTimeItem:TickMarkItem
	{
		public DateTimeItem(PointF location, object value):base(location, value)
		{
		}

		protected override string ToString(AxisLabelFormat format) 
		{
			return ((DateTime)Value).ToString("g");
		}
		public override string ToString(LabelFormat labelFormat)
		{
			return labelFormat.DateTimeConvert(((DateTime)Value));
		}
	}
}
