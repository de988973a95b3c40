using System;
using System.ComponentModel;
using System.Drawing;

using Valdezo.Elements.Background;

namespace Valdezo.Elements.Legend
{
	/// <summary>
	/// One entry of a legend: a symbol drawn in a color (or several colors, a brush or a
	/// background fill) and the text beside it.
	/// </summary>
	[TypeConverter(typeof(Valdezo.Glib.Design.TypeConverters.LegendItemTypeConverter))]
	public class LegendItem
	{
		private LegendSymbol symbol;
		private Color symbolColor;
		private Color[] symbolColors;
		private string text;
		private string markerType;
		private Brush brush;
		private BackgroundFillObject backgroundFillObject;
		private bool bubbleLighting;
		private float minimumValue;
		private float maximumValue;

		/// <summary>
		/// Occurs when the symbol, a color or the text changes.
		/// </summary>
		public event EventHandler ValueChanged;

		public LegendItem() : this(LegendSymbol.Square, Color.Black, string.Empty)
		{
		}

		public LegendItem(LegendSymbol symbol, Color symbolColor, string text)
		{
			this.symbol = symbol;
			this.symbolColor = symbolColor;
			this.text = text;
		}

		public LegendSymbol Symbol
		{
			get { return symbol; }
			set { if (symbol != value) { symbol = value; OnValueChanged(); } }
		}

		public Color SymbolColor
		{
			get { return symbolColor; }
			set { if (symbolColor != value) { symbolColor = value; OnValueChanged(); } }
		}

		/// <summary>
		/// The colors of a symbol drawn in several colors; SymbolColor alone unless set.
		/// </summary>
		public Color[] SymbolColors
		{
			get { return symbolColors != null && symbolColors.Length > 0 ? symbolColors : new Color[] { symbolColor }; }
			set { symbolColors = value; OnValueChanged(); }
		}

		public string Text
		{
			get { return text; }
			set { if (text != value) { text = value; OnValueChanged(); } }
		}

		/// <summary>
		/// The name of the MarkerType drawn on the symbol, or null for none.
		/// </summary>
		public string MarkerType
		{
			get { return markerType; }
			set { markerType = value; }
		}

		/// <summary>
		/// The brush that fills the symbol instead of SymbolColor, when set.
		/// </summary>
		[Browsable(false)]
		public Brush Brush
		{
			get { return brush; }
			set { brush = value; }
		}

		/// <summary>
		/// The series fill that paints the symbol instead of SymbolColor, when set.
		/// </summary>
		[Browsable(false)]
		public BackgroundFillObject BackgroundFillObject
		{
			get { return backgroundFillObject; }
			set { backgroundFillObject = value; }
		}

		/// <summary>
		/// Shades a circle symbol from a white centre, as the bubble chart does.
		/// </summary>
		public bool BubbleLighting
		{
			get { return bubbleLighting; }
			set { bubbleLighting = value; }
		}

		/// <summary>
		/// The lowest value of the color scale of a surface symbol.
		/// </summary>
		public float MinimumValue
		{
			get { return minimumValue; }
			set { minimumValue = value; }
		}

		/// <summary>
		/// The highest value of the color scale of a surface symbol.
		/// </summary>
		public float MaximumValue
		{
			get { return maximumValue; }
			set { maximumValue = value; }
		}

		private void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		public override string ToString()
		{
			return text;
		}
	}
}
