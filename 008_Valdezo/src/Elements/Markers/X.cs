/*
 * Draws an X marker: two 2-pixel lines run corner to corner across the rectangle, in blue by
 * default or in the color the caller passes.
 */
using System.Drawing;

namespace Valdezo.Elements.Markers
{
	public class X:Marker
	{
		public X():base()
		{
		}
		public override void DrawMarker(Graphics g,Rectangle rect)
		{
			Pen pen = new Pen(Color.Blue,2);
			g.DrawLine(pen,rect.Left,rect.Top,rect.Right,rect.Bottom);
			g.DrawLine(pen,rect.Left,rect.Bottom,rect.Right,rect.Top);
			pen.Dispose();
		}
		public override void DrawMarker(Graphics g, Rectangle rect, Color color)
		{
			Pen pen = new Pen(color,2);
			g.DrawLine(pen,rect.Left,rect.Top,rect.Right,rect.Bottom);
			g.DrawLine(pen,rect.Left,rect.Bottom,rect.Right,rect.Top);
			pen.Dispose();
		}
	}
}
