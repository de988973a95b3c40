/*
 * Fills a downward-pointing triangle marker inside the given rectangle, in blue or in a supplied
 * colour.
 */
using System.Drawing;

namespace Valdezo.Elements.Markers
{
	/// <summary>
	/// Summary description for InvertedTriangle.
	/// </summary>
	public class InvertedTriangle:Marker
	{
		/// <summary>
		/// Constructors
		/// </summary>
		public InvertedTriangle()
		{  
		}
		public override void DrawMarker(System.Drawing.Graphics g, Rectangle rect)
		{

			int w = rect.Width;
			int h = rect.Height;

			SolidBrush b  = new SolidBrush(Color.Blue);
			Point[] p = new Point[3];
			// The top corners of rect form the base and the apex sits at the bottom centre, so
			// rect (0,0,10,8) gives (0,0), (10,0) and (5,8).
			p[0] = new Point(rect.Left, rect.Top);
			p[1] = new Point(rect.Right, rect.Top);
			p[2] = new Point(rect.X + rect.Width/2, rect.Bottom);
			g.FillPolygon(b, p);
			b.Dispose();
		}
		public override void DrawMarker(System.Drawing.Graphics g, Rectangle rect ,Color color)
		{
			int w = rect.Width;
			int h = rect.Height;

			SolidBrush b  = new SolidBrush(color);
			Point[] p = new Point[3];
			p[0] = new Point(rect.Left, rect.Top);
			p[1] = new Point(rect.Right, rect.Top);
			p[2] = new Point(rect.X + rect.Width/2, rect.Bottom);
			g.FillPolygon(b, p);
			b.Dispose();
		}

	}
}
