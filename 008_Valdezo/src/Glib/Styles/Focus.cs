using System;
using System.ComponentModel;

namespace Valdezo.Glib.Styles
{
	/// <summary>
	/// Tells along which axes the chart's guide lines follow the mouse:
	/// X for the vertical guide line, Y for the horizontal one.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Focus
	{
		private bool x = true;
		private bool y = true;

		public Focus()
		{
		}

		[NotifyParentProperty(true), DefaultValue(true), Description("Shows the guide line along the X axis.")]
		public bool X
		{
			get { return x; }
			set { if (x != value) { x = value; OnValueChanged(); } }
		}

		[NotifyParentProperty(true), DefaultValue(true), Description("Shows the guide line along the Y axis.")]
		public bool Y
		{
			get { return y; }
			set { if (y != value) { y = value; OnValueChanged(); } }
		}

		protected virtual void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		public event EventHandler ValueChanged;

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
