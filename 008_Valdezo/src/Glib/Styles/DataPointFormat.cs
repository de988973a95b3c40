using System;
using System.ComponentModel;

namespace Valdezo.Glib.Styles
{
	/// <summary>
	/// Chooses which parts of a data point its label shows: the label (or the value when the
	/// point has no label), the column, the row, the percent and the value.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DataPointFormat
	{
		private bool label = true;
		private bool column;
		private bool row;
		private bool percent;
		private bool value;

		public DataPointFormat()
		{
		}

		[NotifyParentProperty(true), DefaultValue(true), Description("Shows the label of the data point.")]
		public bool Label
		{
			get { return label; }
			set { if (label != value) { label = value; OnValueChanged(); } }
		}

		[NotifyParentProperty(true), DefaultValue(false), Description("Shows the column label of the data point.")]
		public bool Column
		{
			get { return column; }
			set { if (column != value) { column = value; OnValueChanged(); } }
		}

		[NotifyParentProperty(true), DefaultValue(false), Description("Shows the row label of the data point.")]
		public bool Row
		{
			get { return row; }
			set { if (row != value) { row = value; OnValueChanged(); } }
		}

		[NotifyParentProperty(true), DefaultValue(false), Description("Shows the percent of the data point.")]
		public bool Percent
		{
			get { return percent; }
			set { if (percent != value) { percent = value; OnValueChanged(); } }
		}

		[NotifyParentProperty(true), DefaultValue(false), Description("Shows the value of the data point.")]
		public bool Value
		{
			get { return this.value; }
			set { if (this.value != value) { this.value = value; OnValueChanged(); } }
		}

		protected virtual void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		public event EventHandler ValueChanged;
	}
}
