/*
 * Formats a DateTime axis value as tick-label text, either as a short date or through a
 * LabelFormat's DateConvert.
 */
using System;
using System.Drawing;

namespace Valdezo.Glib.Axis.Label
{
	class DateTimeItem : TickMarkItem
	{
		public DateTimeItem(PointF location, object value) : base(location, value) { }

		protected override string ToString(AxisLabelFormat format)
		{
			// Value holds "" when constructed with null, so any non-DateTime value yields empty
			// text.
			if((this.Value as DateTime?) == null)
				return "";
			DateTime time = (DateTime)this.Value;
			return time.ToShortDateString(); 
		}

		public override string ToString(LabelFormat labelFormat)
		{
			if(labelFormat.Type == LabelFormatType.None) labelFormat.Type = LabelFormatType.Data;
			return labelFormat.DateConvert((DateTime)this.Value);
		}
	}
}
