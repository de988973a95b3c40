/*
 * Holds the shared look of a chart element: a colour palette, fore and back colours, and a
 * background object. Any change is reported through the public StyleChanged delegate. ChartPalette
 * maps an enum choice to a new palette object, carries the old alpha and wireframe settings over,
 * and then raises the separate PaletteChanged event. The background is created on first access and
 * forwards its own changes, and BackColor also writes into the background's fill. Palette and
 * background edits reach listeners through the protected handlers, which all raise StyleChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using Valdezo.Utils.Debug;

namespace Valdezo.Glib.Styles
{
	/// <summary>
	/// Summary description for ElementStyle.
	/// </summary>
	public abstract class ElementStyle
	{ 
		private ColorPalette colorPalette;
		/// <summary>
		/// Enum choice behind ChartPalette; it only decides which palette object is created, and
		/// assigning ColorPalette directly does not update it.
		/// </summary>
		private Palette enumColorPalette;
		private Color backColor;
		private Color foreColor;
		private Image image;
		private Valdezo.Elements.Background.BackgroundStyle backObj;
		/// <summary>
		/// Backing delegate for PaletteChanged, raised only after a palette switch or a
		/// custom-palette request; ordinary edits go through StyleChanged instead.
		/// </summary>
		private EventHandler paletteChanged;
		public EventHandler StyleChanged;

		public event EventHandler PaletteChanged
		{
			add { paletteChanged += value; }
			remove { paletteChanged -= value; }
		}

		public ElementStyle()
		{
			this.colorPalette = new DefaultPalette();
			this.colorPalette.ValueChanged += new EventHandler(Palette_Changed);
			this.foreColor = Color.FromKnownColor(KnownColor.ControlText);
			this.backColor = Color.Transparent;
		}

		public ElementStyle(Image image, Color bkColor, Color fgColor):this()
		{
			BackColor = bkColor;
			ForeColor = fgColor;
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public virtual ColorPalette ColorPalette
		{
			get 
			{
				return colorPalette;
			}
			set 
			{
				if (colorPalette != value)
				{
					colorPalette = value;

					if (StyleChanged != null)
					{
						StyleChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(Palette.Default)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Palette ChartPalette
		{
			get 
			{
				return enumColorPalette;
			}
			set 
			{
				if (enumColorPalette != value)
				{
					enumColorPalette = value;
					// Read from the outgoing palette before the switch so the new palette can take
					// them over below.
					byte oldAlpha = colorPalette.Alpha;
					bool oldWireFrame = colorPalette.Wireframe;

					switch (enumColorPalette)
					{
						case Palette.Forest:
							ColorPalette = new ForestPalette();
							break;
						case Palette.MultiColor:
							ColorPalette = new MultiColorPalette();
							break;
						case Palette.Dull:
							ColorPalette = new DullPalette();
							break;
						case Palette.Ocean:
							ColorPalette = new OceanPalette();
							break;
						case Palette.Pastel:
							ColorPalette = new PastelPalette();
							break;
						case Palette.Custom:
							// An existing custom palette is kept; otherwise the colours currently
							// shown are copied into a new CustomPalette, so switching to Custom
							// starts from them.
							if (ColorPalette.GetType() != typeof(CustomPalette))
							{
								Color[] oldColors = colorPalette.Palettes; 
								ColorPalette = new CustomPalette();
								((CustomPalette)ColorPalette).Palettes = oldColors;
							}
							ColorPalette.UseCustomPalette += new EventHandler(ElementStyle_UseCustomPalette);
							break;
						default:
							ColorPalette = new DefaultPalette();
							break;
					}

					// Applied to the palette that has just replaced the old one, e.g. an alpha of
					// 128 on the old palette stays 128 on the new one.
					colorPalette.Alpha = oldAlpha;
					colorPalette.Wireframe = oldWireFrame;
					// Palette value edits are forwarded as StyleChanged through Palette_Changed.
					// Assigning a new palette object above already raised StyleChanged, so
					// listeners see that first and PaletteChanged last.
					colorPalette.ValueChanged += new EventHandler(Palette_Changed);

					if (paletteChanged != null)
					{
						paletteChanged(this, EventArgs.Empty);
					}
				}
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("The background color used to display text and graphics in the chart.")]
		[Browsable(false)]
		public virtual Color BackColor
		{
			get 
			{
				return this.backColor;
			}
			set 
			{
				if (backColor != value)
				{
					backColor = value;
					// Reading BackgroundObject creates it on first use, so the fill colour always
					// follows the back colour set here.
					BackgroundObject.FillObject.BackColor = value;

					if ( StyleChanged != null)
						StyleChanged(this, new EventArgs());
				}
			}
		}

		[Description("The forground color used to display text and graphics in the chart.")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Color), "ControlText")]
		public virtual Color ForeColor
		{
			get 
			{
				return foreColor;
			}
			set 
			{
				if (foreColor != value)
				{
					foreColor = value;			
					if (StyleChanged != null)
					{
						StyleChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public virtual Valdezo.Elements.Background.BackgroundStyle BackgroundObject
		{
			get 
			{
				// The lazily made instance is wired here, and an assigned one in the setter, to turn
				// its ValueChanged into StyleChanged.
				if (backObj == null)
				{
					backObj = new Valdezo.Elements.Background.BackgroundStyle(false);
					backObj.ValueChanged+=new EventHandler(ElementStyle_BackgroundValueChanged);
				}

				return backObj;
			}
			set
			{
				if ( this.backObj != value)
				{
					if (backObj != null)
						backObj.ValueChanged -= new EventHandler(ElementStyle_BackgroundValueChanged);
					backObj = value;
					if (backObj != null)
						backObj.ValueChanged += new EventHandler(ElementStyle_BackgroundValueChanged);

					if (StyleChanged != null)
					{
						StyleChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Always true, so the background object is always written by the designer; subclasses may
		/// override this.
		/// </summary>
		protected virtual bool ShouldSerializeBackgroundObject()
		{
			return true;
		}

		private bool ShouldSerializeForeColor()
		{
			// Matches the DefaultValue on ForeColor, so only a colour other than ControlText is
			// written out.
			return (this.foreColor != Color.FromKnownColor(KnownColor.ControlText));
		}

		private bool ShouldSerializePalette()
		{
			return (enumColorPalette != Palette.Default);
		}

		private bool ShouldSerializeCustomColor()
		{
			return (enumColorPalette == Palette.Custom);
		}

		protected virtual void ElementStyle_UseCustomPalette(object sender, EventArgs e)
		{
			if (paletteChanged != null)
			{
				paletteChanged(this, EventArgs.Empty);
			}
		}

		protected virtual void Palette_Changed(object sender, EventArgs e)
		{
			if (StyleChanged != null)
			{
				StyleChanged(this, EventArgs.Empty);
			}
		}

		protected virtual void ElementStyle_BackgroundValueChanged(object sender, EventArgs e)
		{
			if (StyleChanged != null)
			{
				StyleChanged(this, EventArgs.Empty);
			}
		}

		protected virtual void OnElementStyleChanged(EventArgs e)
		{
			if (StyleChanged != null)
			{
				StyleChanged(this, EventArgs.Empty);
			}
		}
	}
}
