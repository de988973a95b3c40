/*
 * Draws an asterisk marker inside the given rectangle as four 2-pixel strokes: one vertical, one
 * horizontal and two diagonals. One overload draws in black and the other in a color the caller
 * passes.
 */
namespace Valdezo.Elements.Markers
{
	using System;
	using System.Drawing;
	/// <summary>
	/// Asterisk
	/// </summary>
	public class Asterisk : Marker
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public Asterisk():base()
		{
		}

		/// <summary>
		/// Draw method
		/// </summary>
		/// <param name="g">The Graphics.</param>
		/// <param name="rect">The Rectangle.</param>
		public override void DrawMarker(Graphics g, Rectangle rect)
		{
			Pen p = new Pen(Color.Black,2.0f);
			// Both ends of each diagonal move inward by Width/√2 − Width/2 on both axes, where
			// Width/2 is integer division and Convert.ToInt32 rounds the result. For Width 10 the
			// inset is 7.07 − 5 = 2.07, so the line runs from (X+2, Top+2) to (Right−2, Bottom−2).
			// Height is not used for this inset.
			g.DrawLine(p,Convert.ToInt32(rect.X-(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Top-(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Right+(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Bottom+(rect.Width/2-rect.Width/Math.Sqrt(2.0))));
			// Mirrors the first diagonal, from bottom-left to top-right, with the same inset.
			g.DrawLine(p,Convert.ToInt32(rect.X-(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Bottom+(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Right+(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Top-(rect.Width/2-rect.Width/Math.Sqrt(2.0))));
			// The vertical and horizontal strokes cross the full rectangle through its center.
			// Integer halves round down, so a width of 9 puts the vertical stroke at X+4.
			g.DrawLine(p,new Point(rect.X+rect.Width/2,rect.Top),new Point(rect.X+rect.Width/2,rect.Bottom));
			g.DrawLine(p,new Point(rect.Left,rect.Height/2+rect.Y),new Point(rect.Right,rect.Height/2+rect.Y));
			p.Dispose();
		}

		/// <summary>
		/// overload Draw method
		/// </summary>
		/// <param name="g">The Graphics.</param>
		/// <param name="rect">The Rectangle.</param>
		/// <param name="color">The Color.</param>
		public override void DrawMarker(Graphics g, Rectangle rect, Color color)
		{
			// Draws the same four strokes as the black overload, using the given color.
			Pen p = new Pen(color,2.0f);
			g.DrawLine(p,Convert.ToInt32(rect.X-(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Top-(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Right+(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Bottom+(rect.Width/2-rect.Width/Math.Sqrt(2.0))));
			g.DrawLine(p,Convert.ToInt32(rect.X-(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Bottom+(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Right+(rect.Width/2-rect.Width/Math.Sqrt(2.0))),Convert.ToInt32(rect.Top-(rect.Width/2-rect.Width/Math.Sqrt(2.0))));
			g.DrawLine(p,new Point(rect.X+rect.Width/2,rect.Top),new Point(rect.X+rect.Width/2,rect.Bottom));
			g.DrawLine(p,new Point(rect.Left,rect.Height/2+rect.Y),new Point(rect.Right,rect.Height/2+rect.Y));
			p.Dispose();
		}
	}
}
