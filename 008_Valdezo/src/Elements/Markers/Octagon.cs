/*
 * Fills a regular octagon marker centred in the given rectangle, in blue or in a supplied colour.
 */
using System;
using System.Drawing;

namespace Valdezo.Elements.Markers
{
	/// <summary>
	/// Summary description for Octagon.
	/// </summary>
	public class Octagon:Marker
	{
		public Octagon()
		{
		}

		public override void DrawMarker(System.Drawing.Graphics g, Rectangle rect)
		{
			
			int w = rect.Width;
			int h = rect.Height;

			SolidBrush b  = new SolidBrush(Color.Blue);

			Point[] f = new Point[8];
			// 360/8 is integer division giving 45, turned into radians, so the eight vertices sit
			// 45 degrees apart starting on the positive x axis. The radius is rect.Width/2 in
			// integer arithmetic and the height is ignored: width 10 gives vertices such as (5,0)
			// and (4,4).
			float factor = 360/f.Length*(float)Math.PI/180;
			for(int i = 0; i< f.Length; i++)
			{
				f[i] = new Point(Convert.ToInt32(rect.Width/2* Math.Cos(i* factor)), Convert.ToInt32(rect.Width/2* Math.Sin(i*factor)));
			}
			// The vertices are built around (0,0) and moved to the rectangle's centre by this
			// translation; Restore then puts back the caller's transform.
			System.Drawing.Drawing2D.GraphicsState state = g.Save();
			g.TranslateTransform(rect.X + rect.Width/2 ,rect.Y +rect.Height/2);
			g.FillPolygon(b, f);
			b.Dispose();
			g.Restore(state);
		}
		public override void DrawMarker(System.Drawing.Graphics g, Rectangle rect, Color color)
		{
			int w = rect.Width;
			int h = rect.Height;

			SolidBrush b  = new SolidBrush(color);
			Point[] f = new Point[8];
			float factor = 360/f.Length*(float)Math.PI/180;
			for(int i = 0; i< f.Length; i++)
			{
				f[i] = new Point(Convert.ToInt32(rect.Width/2* Math.Cos(i* factor)), Convert.ToInt32(rect.Width/2* Math.Sin(i*factor)));
			}

			System.Drawing.Drawing2D.GraphicsState state = g.Save();
			g.TranslateTransform(rect.X + rect.Width/2 ,rect.Y +rect.Height/2);
			g.FillPolygon(b, f);
			b.Dispose();
			g.Restore(state);
		}
	}
}
