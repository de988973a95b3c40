/*
 * Defines a palette whose colors come from one override returning a fixed list of 23 colors, built
 * with three-component FromArgb and therefore fully opaque.
 */
namespace Valdezo.Glib.Styles
{
     public class DullPalette : ColorPalette
     {
          public DullPalette()
          {
          }

          #region #protected#
          /// <summary>
          /// Entries keep the order written here, so inserting or removing one shifts which color
          /// every later index receives.
          /// </summary>
          protected override System.Drawing.Color[] GetColor()
          {
               // Each call allocates a fresh array, so changing a returned array does not alter
               // the colors any later call returns.
               return new System.Drawing.Color[]
			{System.Drawing.Color.FromArgb(0xcc, 0xcc, 0x33),
			System.Drawing.Color.FromArgb(0x99, 0xcc, 0x33),
			System.Drawing.Color.FromArgb(0x99, 0x99, 0x33),
			System.Drawing.Color.FromArgb(0xcc, 0x99, 0x33),
			System.Drawing.Color.FromArgb(0xcc, 0x66, 0x33),
			System.Drawing.Color.FromArgb(0x99, 0x33, 0x33),
			System.Drawing.Color.FromArgb(0xcc, 0x33, 0x66),
			System.Drawing.Color.FromArgb(0x99, 0x33, 0x99),
			System.Drawing.Color.FromArgb(0xcc, 0x33, 0xcc),
			System.Drawing.Color.FromArgb(0x66, 0x33, 0xcc),
			System.Drawing.Color.FromArgb(0x33, 0x33, 0x99),
			System.Drawing.Color.FromArgb(0x66, 0x33, 0x33),
			System.Drawing.Color.FromArgb(0x66, 0xcc, 0x33),
			System.Drawing.Color.FromArgb(0x33, 0xcc, 0xcc),
			System.Drawing.Color.FromArgb(0x33, 0xcc, 0x33),
			System.Drawing.Color.FromArgb(0x99, 0x66, 0x99),
			System.Drawing.Color.FromArgb(0x99, 0x66, 0x66),
			System.Drawing.Color.FromArgb(0x99, 0x99, 0x99),
			System.Drawing.Color.FromArgb(0x99, 0x99, 0x66),
			System.Drawing.Color.FromArgb(0x66, 0x99, 0x66),
			System.Drawing.Color.FromArgb(0x66, 0x99, 0x99),
			System.Drawing.Color.FromArgb(0x66, 0x66, 0x66),
			System.Drawing.Color.FromArgb(0x66, 0x66, 0x99)};
          }
          #endregion
     }
}
