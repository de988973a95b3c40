/*
 * Draws a star marker by filling the marker rectangle with a PathGradientBrush built on five
 * points. The brush paints only inside its point path, so the filled area is star-shaped. Both
 * overloads use the same geometry; one uses black and the other the given color.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Valdezo.Elements.Markers
{
	/// <summary>
	/// Define a Star marker
	/// @zh 星形的标记
	/// </summary>
	public class Star : Marker
	{
		/// <summary>
		/// Initialize a new instance of the Star
		/// </summary>
		public Star() : base() { }

		/// <summary>
		/// draw Star marker
		/// </summary>
		public override void DrawMarker(Graphics g, Rectangle rect)
		{
			// Keeps the centre but doubles the size. For example, (10,10,8,8) becomes (6,6,16,16),
			// and both are centred at (14,14).
			rect = new Rectangle(0, 0, 0, 0) { X = rect.X - rect.Width / 2, Y = rect.Y - rect.Height / 2, Width = rect.Width * 2, Height = rect.Height * 2 };
			Point[] points = new Point[5];
			int w = rect.Width;
			int h = rect.Height;
			for (int loop = 0; loop < points.Length; ++loop)
			{
				// Consecutive points are 0.8π (144°) apart, starting at -0.5π, the top of the
				// rectangle in screen coordinates. Joining them in order skips every other vertex
				// and traces a five-pointed star.
				double angle = (loop * 0.8 - 0.5) * Math.PI;
				// The 0.48 radius keeps points just inside the rectangle. With w=h=16 at (6,6),
				// loop 0 gives (14,6).
				points[loop] = new Point((int)(w * (0.5 + 0.48 * Math.Cos(angle))) + rect.X, (int)(h * (0.5 + 0.48 * Math.Sin(angle))) + rect.Y);
			}

			PathGradientBrush brush = new PathGradientBrush(points);
			brush.CenterColor = Color.Black;
			brush.SurroundColors = new Color[] { Color.Black };

			g.FillRectangle(brush, rect);
			brush.Dispose();
		}

		/// <summary>
		/// draw Star marker with color
		/// </summary>
		public override void DrawMarker(Graphics g, Rectangle rect, Color color)
		{
			rect = new Rectangle(0, 0, 0, 0) { X = rect.X - rect.Width / 2, Y = rect.Y - rect.Height / 2, Width = rect.Width * 2, Height = rect.Height * 2 };
			Point[] points = new Point[5];
			int w = rect.Width;
			int h = rect.Height;
			for (int loop = 0; loop < points.Length; ++loop)
			{
				double angle = (loop * 0.8 - 0.5) * Math.PI;
				points[loop] = new Point((int)(w * (0.5 + 0.48 * Math.Cos(angle))) + rect.X, (int)(h * (0.5 + 0.48 * Math.Sin(angle))) + rect.Y);
			}

			PathGradientBrush brush = new PathGradientBrush(points);
			brush.CenterColor = color;
			brush.SurroundColors = new Color[] { color };

			g.FillRectangle(brush, rect);
			brush.Dispose();
		}
	}
}
