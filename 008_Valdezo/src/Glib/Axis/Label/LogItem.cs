using System;
using System.Drawing;

namespace Valdezo.Glib.Axis.Label
{
	/// <summary>
	/// define the logarithm item
	/// </summary>
	public class LogItem : TickMarkItem
	{
		/// <summary>
		/// Initialize a new instance of the LogItem
		/// </summary>
		public LogItem(PointF location, object value, bool enable) : base(location, value) 
		{
			this.Enable = enable;
		}

		/// <summary>
		/// return the String object value
		/// </summary>
		protected override string ToString(AxisLabelFormat format)
		{
			return ((double)Value).ToString("F5");
		}

		/// <summary>
		/// return the String object value
		/// </summary>
		public override string ToString(LabelFormat labelFormat)
		{
			return labelFormat.DoubleConvert((double)this.Value);
		}
	}
}
