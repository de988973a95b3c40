/*
 * Paints a filled square marker by filling a polygon through the four corners of the given
 * rectangle. One overload always uses blue and the other uses the color passed in.
 */
#region Using Directives

using System.Drawing;

#endregion

namespace Valdezo.Elements.Markers
{
	/// <summary>
	/// Square markers is a derived class of Marker.
	/// </summary>
	public class Square : Marker
	{
		#region Costructor
		
		public Square()
		{
		}
		#endregion Constructor

		#region Rendering
		public override void DrawMarker(System.Drawing.Graphics g, System.Drawing.Rectangle rect)
		{
			SolidBrush brush = new SolidBrush(Color.Blue);
			Point[] pts = new Point[4];			
			// The corners run clockwise from top-left using Right and Bottom, so rect (10,20,6,4)
			// gives (10,20), (16,20), (16,24) and (10,24).
			pts[0] = new Point(rect.X, rect.Y);
			pts[1] = new Point(rect.Right, rect.Y);
			pts[2] = new Point(rect.Right, rect.Bottom);
			pts[3] = new Point(rect.X, rect.Bottom);
			g.FillPolygon(brush, pts);
			brush.Dispose();
		}
		public override void DrawMarker(Graphics g, Rectangle rect, Color color)
		{
			SolidBrush brush = new SolidBrush(color);
			Point[] pts = new Point[4];			
			pts[0] = new Point(rect.X, rect.Y);
			pts[1] = new Point(rect.Right, rect.Y);
			pts[2] = new Point(rect.Right, rect.Bottom);
			pts[3] = new Point(rect.X, rect.Bottom);
			g.FillPolygon(brush, pts);
			brush.Dispose();
		}
		#endregion Rendering
	}
}
