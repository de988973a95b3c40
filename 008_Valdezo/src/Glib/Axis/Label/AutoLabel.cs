namespace Valdezo.Glib.Axis.Label
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// The ways the axis may rearrange its labels when they overlap: in two staggered rows,
	/// rotated, or truncated.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AutoLabel
	{
		private bool staggered;
		private bool rotated;
		private bool truncated;

		/// <summary>
		/// Occurs when the value of this instance changes.
		/// </summary>
		[Browsable(false)]
		public event EventHandler ValueChanged;

		public AutoLabel()
		{
			this.staggered = true;
			this.rotated = true;
			this.truncated = false;
		}

		[NotifyParentProperty(true)]
		[DefaultValue(true), Description("Staggers overlapping labels in two rows.")]
		public bool Staggered
		{
			get { return this.staggered; }
			set
			{
				if (this.staggered != value)
				{
					this.staggered = value;
					this.OnValueChanged();
				}
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(true), Description("Rotates overlapping labels.")]
		public bool Rotated
		{
			get { return this.rotated; }
			set
			{
				if (this.rotated != value)
				{
					this.rotated = value;
					this.OnValueChanged();
				}
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(false), Description("Truncates overlapping labels.")]
		public bool Truncated
		{
			get { return this.truncated; }
			set
			{
				if (this.truncated != value)
				{
					this.truncated = value;
					this.OnValueChanged();
				}
			}
		}

		protected virtual void OnValueChanged()
		{
			if (this.ValueChanged != null)
			{
				this.ValueChanged(this, EventArgs.Empty);
			}
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
