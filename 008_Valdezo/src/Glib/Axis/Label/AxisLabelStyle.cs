/*
 * Holds the display settings for an axis's labels: angle, color, font, flip, stagger, visibility
 * and an AutoLabel. Every setter stores the new value and raises ValueChanged; the scalar setters
 * do so only when the value differs. Changes raised by the AutoLabel are forwarded as this
 * object's own ValueChanged. The constructor defaults match the DefaultValue attributes, which the
 * designer uses to decide what to serialize, so the two must change together.
 */
namespace Valdezo.Glib.Axis.Label
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using Valdezo.Glib.Design.UIEditors;
	using Valdezo.Glib.Styles;

	[DefaultProperty("LabelAngle")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AxisLabelStyle
	{

		private bool flipText;
		private int angle;
		private AutoLabel autoLabel;
		private Color color;
		private Font font;
		private bool staggered;
		private bool visible;

		/// <summary>
		/// Occurs when the value of this instance changes.
		/// </summary>
		[Browsable(false)]
		public event EventHandler ValueChanged;

		#region Properties
		/// <summary>
		/// Initializes a new instance of the <see cref="AxisLabelStyle"/> class.
		/// </summary>
		public AxisLabelStyle()
		{
			this.autoLabel = new AutoLabel();
			this.color = Color.Black;
			this.font = new Font("Tahoma", 8f);
			this.staggered = false;
			this.angle = 0;
			this.flipText = false;
			this.visible = true;
			// Subscribes to the initial AutoLabel so its changes reach ValueChanged.
			this.autoLabel.ValueChanged += new EventHandler(this.AxisLabelStyle_AutoLabelValueChanged);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AutoLabel AutoLabel
		{
			get
			{
				return this.autoLabel;
			}
			set
			{
				// Moves the change subscription from the old AutoLabel to the new one, so a
				// replaced instance no longer raises events here. Null is accepted, and
				// ValueChanged fires even when the same instance is assigned.
				if (this.autoLabel != null)
				{
					this.autoLabel.ValueChanged -= new EventHandler(this.AxisLabelStyle_AutoLabelValueChanged);
				}
				this.autoLabel = value;
				if (this.autoLabel != null)
				{
					this.autoLabel.ValueChanged += new EventHandler(this.AxisLabelStyle_AutoLabelValueChanged);
				}
				this.OnValueChanged();
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(false), Description("Flipped the text display.")]
		public bool FlippedText
		{
			get
			{
				return this.flipText;
			}
			set
			{
				if (this.flipText != value)
				{
					this.flipText = value;
					this.OnValueChanged();
				}
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(false), Description("Two level text display.")]
		public bool Staggered
		{
			get
			{
				return this.staggered;
			}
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
		[DefaultValue(0), Editor(typeof(RadiusScrollUIEditor), typeof(System.Drawing.Design.UITypeEditor)), Description("The angle of the label rotation.")]
		public int LabelAngle
		{
			get
			{
				return this.angle;
			}
			set
			{
				if (this.angle != value)
				{
					this.angle = value;
					this.OnValueChanged();
				}
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Color), "Black"), Description("The color of the label.")]
		public Color LabelColor
		{
			get
			{
				return this.color;
			}
			set
			{
				if (this.color != value)
				{
					this.color = value;
					this.OnValueChanged();
				}
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Font), "Tahoma, 8"), Description("The font style of the axis label.")]
		public Font LabelFont
		{
			get
			{
				return this.font;
			}
			set
			{
				// Font does not overload !=, so this compares references; assigning a new but
				// equal Font still raises ValueChanged.
				if (this.font != value)
				{
					this.font = value;
					this.OnValueChanged();
				}
			}
		}

		[DefaultValue(true), Description("A value indicating whether the axis label is displayed or hidden."), NotifyParentProperty(true),  RefreshProperties(RefreshProperties.Repaint)]
		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					this.OnValueChanged();
				}
			}
		}
		#endregion

		private void AxisLabelStyle_AutoLabelValueChanged(object sender, EventArgs e)
		{
			// Keeps the AutoLabel that raised the change as the current one, then passes the
			// change on.
			this.autoLabel = (AutoLabel) sender;
			this.OnValueChanged();
		}

		/// <summary>
		/// Called when [value changed].
		/// </summary>
		protected virtual void OnValueChanged()
		{
			// Sends this instance as sender with empty args; subclasses can override to react to
			// every change.
			if (this.ValueChanged != null)
			{
				this.ValueChanged(this, EventArgs.Empty);
			}
		}	
	}
}
