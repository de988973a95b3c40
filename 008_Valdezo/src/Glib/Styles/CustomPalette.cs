using System;
using System.Drawing;

namespace Valdezo.Glib.Styles
{
	/// <summary>
	/// Allow User to define custom Color palette
	/// </summary>
	public class CustomPalette : ColorPalette
	{
		public override  event EventHandler UseCustomPalette;
		/// <summary>
		/// Default Constructor
		/// </summary>
		public CustomPalette()
		{

		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="palettecolor"></param>
		public CustomPalette(Color[] palettecolor)
		{
			paletteColor = palettecolor;

		}

		/// <summary>
		/// Default pallete
		/// </summary>
		/// <returns></returns>
		protected override Color[] GetColor()
		{
			Color[] l_palette = new Color[4];
			l_palette[0] = Color.Green;
			l_palette[1] = Color.YellowGreen;
			l_palette[2] = Color.DarkGreen;
			l_palette[3] = Color.LightGreen;
			return l_palette;
		}
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		/// <summary>
		/// returns the defined color palette 
		/// </summary>
		public override Color[] Palettes
		{
			get
			{
				if (paletteColor == null)
				{
					paletteColor = GetColor();
				}
				return paletteColor;
			}
			set
			{
				paletteColor = value;
				if (UseCustomPalette != null)
				{
					UseCustomPalette(this,EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Should serialize pallette return true.
		/// </summary>
		/// <returns></returns>
		protected override bool ShouldSerializePalettes()
		{
			return true;
		}
	}
}
