/*
 * Fills an upward-pointing triangle marker inside the given rectangle, in blue or in a supplied
 * colour.
 */
using System.Drawing;

namespace Valdezo.Elements.Markers
{
	/// <summary>
	/// Summary description for Triangle.
	/// </summary>
	public class Triangle:Marker
	{
		/// <summary>
		/// Constructors
		/// </summary>
		public Triangle()
		{  
		}
		public override void DrawMarker(System.Drawing.Graphics g, Rectangle rect)
		{
			DrawMarker(g, rect, Color.Blue);
		}
		public override void DrawMarker(System.Drawing.Graphics g, Rectangle rect ,Color color)
		{
			SolidBrush b  = new SolidBrush(color);
			Point[] p = new Point[3];
			// The bottom corners of rect form the base and the apex sits at the top centre.
			p[0] = new Point(rect.Left, rect.Bottom);
			p[1] = new Point(rect.Right, rect.Bottom);
			p[2] = new Point(rect.X + rect.Width/2, rect.Top);
			g.FillPolygon(b, p);
			b.Dispose();
		}

	}
}
