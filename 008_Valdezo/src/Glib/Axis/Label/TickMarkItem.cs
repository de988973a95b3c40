using System;
using System.Drawing;
using Valdezo.Elements;

namespace Valdezo.Glib.Axis.Label
{
	/// <summary>
	/// define the base class for TickMarkItem
	/// </summary>
	public abstract class TickMarkItem
	{
		PointF location;
		bool enable;

		private object _value="";
		/// <summary>
		/// initializa a new instance of TickMarkItem 
		/// </summary>
		public TickMarkItem(PointF location, object value)
		{
			this.location = location;
			if (value != null) _value = value;
			enable = true;
		}
		/// <summary>
		/// the enable is true which indicated the TickMarkItem can be showed or printed 
		/// @zh enable 为 True 则指示此 TickMarkItem 可以被显示或打印出来
		/// </summary>
		public bool Enable { get { return enable; } set { enable = value; } }
		/// <summary>
		/// the location where to draw the TickMarkItem
		/// @zh 标记显示位置
		/// </summary>
		public PointF Location { get { return location; } }

		/// <summary>
		/// the value of the TickMarkItem the real value on the axis
		/// </summary>
		public object Value { get { return _value; } }

		/// <summary>
		/// return the actual text
		/// </summary>
		public override string ToString() { return ToString(AxisLabelFormat.None); }
			

		/// <summary>
		/// return the actual text
		/// </summary>
		protected abstract string ToString(AxisLabelFormat format);

		/// <summary>
		/// get label with defined format
		/// </summary>
		public abstract string ToString(LabelFormat labelFormat);

		/// <summary>
		/// return the actual text
		/// </summary>
		public virtual string ToString(ILabelFormat iLabelFormat) { return iLabelFormat.Convert(_value); }
	}
}
