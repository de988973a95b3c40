using System;
using System.ComponentModel;

namespace Valdezo.Advanced
{
	/// <summary>
	/// Tells how the charts show data points that carry no data: a value that marks a point as
	/// empty (HiddenValue), how a line meets such a point (ConnectedStyle), and whether zero
	/// values still get a visible sliver (ShowZeroDataPoint).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class EmptyDataPointStyle
	{
		private double hiddenValue = double.NaN;
		private ConnectedStyle connectedStyle = ConnectedStyle.Hidden;
		private bool showZeroDataPoint;

		public EmptyDataPointStyle()
		{
		}

		public bool Clone(EmptyDataPointStyle emptyDataPointStyle)
		{
			try
			{
				HiddenValue = emptyDataPointStyle.HiddenValue;
				ConnectedStyle = emptyDataPointStyle.ConnectedStyle;
				ShowZeroDataPoint = emptyDataPointStyle.ShowZeroDataPoint;
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The value that marks a data point as empty; NaN marks none.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(double.NaN),
		Description("The value that marks a data point as empty.")]
		public double HiddenValue
		{
			get { return hiddenValue; }
			set
			{
				if (!hiddenValue.Equals(value))
				{
					hiddenValue = value;
					OnStyleChanged();
				}
			}
		}

		[NotifyParentProperty(true), DefaultValue(ConnectedStyle.Hidden),
		Description("How a line is drawn through an empty data point.")]
		public ConnectedStyle ConnectedStyle
		{
			get { return connectedStyle; }
			set
			{
				if (connectedStyle != value)
				{
					connectedStyle = value;
					OnStyleChanged();
				}
			}
		}

		[NotifyParentProperty(true), DefaultValue(false),
		Description("Draws data points of zero value so that they can be seen.")]
		public bool ShowZeroDataPoint
		{
			get { return showZeroDataPoint; }
			set
			{
				if (showZeroDataPoint != value)
				{
					showZeroDataPoint = value;
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// True when the style changes anything: it shows zero points or names a hidden value.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsApply
		{
			get { return showZeroDataPoint || !double.IsNaN(hiddenValue); }
		}

		public double GetHiddenValue()
		{
			return hiddenValue;
		}

		public event EventHandler StyleChanged;

		protected virtual void OnStyleChanged()
		{
			if (StyleChanged != null)
				StyleChanged(this, EventArgs.Empty);
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
