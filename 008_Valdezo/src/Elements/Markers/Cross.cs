/*
 * Draws a plus-shaped marker as two 2-pixel lines through the centre of the rectangle, one
 * vertical and one horizontal. The two-argument overload always uses blue; the other overload uses
 * the given colour.
 */
using System.Xml.Serialization;
using System.Drawing;

namespace Valdezo.Elements.Markers
{
	/// <summary>
	/// Cross-shaped marker.
	/// </summary>
	public class Cross : Marker
	{
		public Cross()
		{
		}

		public override void DrawMarker(System.Drawing.Graphics g, System.Drawing.Rectangle rect)
		{
			using (Pen pen = new Pen(Color.Blue, 2.0F))
			{
				// The centre uses integer division: with X=10 and Width=5, the vertical line runs
				// at x=12.
				g.DrawLine(pen, new Point(rect.X + rect.Width/2, rect.Top), new Point(rect.X + rect.Width/2, rect.Bottom));
				g.DrawLine(pen, new Point(rect.Left, rect.Height/2+rect.Y), new Point(rect.Right, rect.Height/2+rect.Y));
			}
		}
		public override void DrawMarker(System.Drawing.Graphics g, System.Drawing.Rectangle rect, Color color)
		{
			using (Pen pen = new Pen(color, 2.0F))
			{
				g.DrawLine(pen, new Point(rect.X + rect.Width/2, rect.Top), new Point(rect.X + rect.Width/2, rect.Bottom));
				g.DrawLine(pen, new Point(rect.Left, rect.Height/2+rect.Y), new Point(rect.Right, rect.Height/2+rect.Y));
			}
		}
	}
}
