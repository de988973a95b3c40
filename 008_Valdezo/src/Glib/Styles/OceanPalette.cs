/*
 * Supplies a fixed list of nine blue colours to the ColorPalette base. GetColor builds a new array
 * on each call, so changing a returned array does not affect later calls.
 */
using System.Drawing;

namespace Valdezo.Glib.Styles
{
	/// <summary>
	///    <para> Palette of ocean blue colors.</para>
	/// </summary>
	public class OceanPalette : ColorPalette
	{

        public OceanPalette() { }

		protected override Color[] GetColor()
		{
			Color[] col = new Color[9];
			col[0] = Color.FromArgb( 176, 226, 255);
			col[1] = Color.FromArgb( 135, 206, 255);
			col[2] = Color.FromArgb( 0, 154, 205);
			col[3] = Color.FromArgb( 0, 191, 255);
			col[4] = Color.FromArgb( 99, 184, 255);
			col[5] = Color.FromArgb( 30, 144, 255);
			col[6] = Color.FromArgb( 0, 0, 238);
			col[7] = Color.FromArgb( 67, 110, 238);
			col[8] = Color.FromArgb( 131, 111, 255);
			
			return col;
		}
	}
}
