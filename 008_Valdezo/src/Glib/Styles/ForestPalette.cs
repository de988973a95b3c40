using System.Drawing;

namespace Valdezo.Glib.Styles
{
	/// <summary>
	///    <para> Palette of forest green and brown colors.</para>
	/// </summary>
	public class ForestPalette : ColorPalette
	{

        public ForestPalette() { }

		protected override Color[] GetColor()
		{
			Color[] col = new Color[9];
			col[0] = Color.FromArgb( 34, 139, 34);
			col[1] = Color.FromArgb( 107, 142, 35);
			col[2] = Color.FromArgb( 139, 115, 85);
			col[3] = Color.FromArgb( 0, 100, 0);
			col[4] = Color.FromArgb( 154, 205, 50);
			col[5] = Color.FromArgb( 160, 82, 45);
			col[6] = Color.FromArgb( 46, 139, 87);
			col[7] = Color.FromArgb( 189, 183, 107);
			col[8] = Color.FromArgb( 85, 107, 47);
			
			return col;
		}
	}
}
