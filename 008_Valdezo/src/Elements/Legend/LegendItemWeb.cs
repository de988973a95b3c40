using System;
using System.ComponentModel;
using System.Drawing;

namespace Valdezo.Elements.Legend
{
	/// <summary>
	/// A legend entry written by the page author (CustomItems of the legend): a symbol, its
	/// color and the text beside it.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class LegendItemWeb
	{
		private LegendSymbol symbol;
		private Color symbolColor;
		private string text;

		/// <summary>
		/// Occurs when the symbol, the color or the text changes.
		/// </summary>
		public event EventHandler ValueChanged;

		public LegendItemWeb() : this(LegendSymbol.Square, Color.Black, string.Empty)
		{
		}

		public LegendItemWeb(LegendSymbol symbol, Color symbolColor, string text)
		{
			this.symbol = symbol;
			this.symbolColor = symbolColor;
			this.text = text;
		}

		[NotifyParentProperty(true), DefaultValue(LegendSymbol.Square), Description("The symbol of the item.")]
		public LegendSymbol Symbol
		{
			get { return symbol; }
			set { if (symbol != value) { symbol = value; OnValueChanged(); } }
		}

		[NotifyParentProperty(true), DefaultValue(typeof(Color), "Black"), Description("The color of the symbol.")]
		public Color SymbolColor
		{
			get { return symbolColor; }
			set { if (symbolColor != value) { symbolColor = value; OnValueChanged(); } }
		}

		[NotifyParentProperty(true), DefaultValue(""), Description("The text of the item.")]
		public string Text
		{
			get { return text; }
			set { if (text != value) { text = value; OnValueChanged(); } }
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
