/*
 * Builds ImageAttributes for drawing a bitmap with altered colors, either by swapping one exact
 * color for another or by shifting every pixel through a color matrix.
 */
namespace Valdezo.Glib.Drawing
{
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;

	/// <summary>
	///    Recolors a bitmap
	/// </summary>
	public class ImageUtils
	{
		public ImageUtils ()
		{
		}

		public static ImageAttributes RecolorBitmap(Color oldColor, Color newColor)
		{
			ImageAttributes attrib = new ImageAttributes();
			ColorMap map   = new ColorMap();
			ColorMap[] maps;

			map.OldColor = oldColor;
			map.NewColor = newColor;

			maps = new ColorMap[] {map};

			attrib.SetRemapTable(maps, ColorAdjustType.Bitmap);

			attrib.SetNoOp();

			return attrib;
		}

		public static ImageAttributes RecolorBitmapNew(Color oldColor)
		{
			ImageAttributes attrib = new ImageAttributes();

			// The fifth row is a translation added to every pixel, so each channel gains the given
			// color's component scaled to 0-1; a black pixel comes out as exactly that color, and
			// brighter channels clamp at 1.
			float[][] matrixRows ={
								new float[] {1, 0, 0, 0, 0,},
								new float[] {0, 1, 0, 0, 0,},
								new float[] {0, 0, 1, 0, 0,},
								new float[] {0, 0, 0, 1, 0,},
								new float[] {oldColor.R/255f, oldColor.G/255f, oldColor.B/255f, 0, 1,}
							   };

			ColorMatrix clrMatrix = new ColorMatrix(matrixRows);

			 attrib.SetColorMatrix(clrMatrix,
				ColorMatrixFlag.Default,
				ColorAdjustType.Bitmap);

			return attrib;
		}
	}
}
