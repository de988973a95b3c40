using System;
using System.ComponentModel;
using System.Drawing;

namespace Valdezo
{
	/// <summary>
	/// Represents one color of a custom palette
	/// </summary>
	[
	TypeConverter(typeof(Valdezo.Glib.Design.TypeConverters.CustomPaletteItemTypeConverter))
	]
	public sealed class CustomPaletteItem
	{
		#region Property Member
		Color color;
		#endregion

		#region Constructor

		public CustomPaletteItem():this(Color.Empty)
		{
		}

		public CustomPaletteItem(Color color)
		{
			this.color = color;
		}
		#endregion 

		#region Property

		/// <summary>
		/// The color of this palette entry
		/// </summary>
		[Category("Custom Palette"),
		Description("The color of this palette entry.")]
		public Color Color
		{
			get{return this.color;}
			set{this.color = value;}
		}
		#endregion

		public override string ToString()
		{
			return color.Name;
		}
	}
}
