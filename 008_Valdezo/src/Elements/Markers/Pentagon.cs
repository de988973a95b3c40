/*
 * Draws a filled five-pointed polygon marker centred in the given rectangle. Both DrawMarker
 * overloads build the same five vertices on a circle around the origin. They then move the origin
 * to the rectangle's centre, rotate it, fill the shape and restore the Graphics state. They differ
 * only in brush colour: the first overload always uses blue.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Valdezo.Elements;
using Valdezo.Elements.Markers;
namespace Valdezo.Elements.Markers
{
	//============================================================
	// <T>表示五角形的图标类。</T>
	//============================================================
	public class Pentagon:Marker
	{
		public Pentagon()
		{
		}
		/// <summary>
						/// 绘制Marker
						/// </summary>
						/// <param name="g">指定Graphics对象。</param>
						/// <param name="rect">图标的绘制区域</param>
		public override void DrawMarker(Graphics g ,Rectangle rect)
		{
			SolidBrush  b = new SolidBrush(Color.Blue)  ;
			Point[] points = new Point[5]  ;
			// 360/5 is integer division, giving 72, which is then converted to radians (about
			// 1.2566), so vertex i sits at i*72 degrees.
			float angle_map = 360/points.Length*(float)Math.PI/180f  ;
			for (int i = 0 ; i < points.Length ; i++)
			{
				// The radius comes from the width alone, with integer halving: a width of 15 gives
				// radius 7, and each coordinate is rounded to the nearest pixel.
				points[i] = new Point(
					Convert.ToInt32(rect.Width/2*Math.Cos(i*angle_map)) ,
					Convert.ToInt32(rect.Width/2*Math.Sin(i*angle_map))) ;
			}
			// The state is saved so the translate and rotate below do not leak into later drawing
			// on g.
			GraphicsState state = g.Save() ;
			g.TranslateTransform(rect.X+rect.Width/2 , rect.Y+rect.Height/2);
			// Rotating by 54 degrees moves vertex 0 from 0 to 54 degrees, which puts the vertex at
			// 216 on 270 degrees. In GDI+ y-down space that vertex points straight up.
			g.RotateTransform(54f) ;			
			g.FillPolygon(b , points) ;
			g.Restore(state)  ;
			b.Dispose()  ;
		}
		/// <summary>
						/// 绘制Marker
						/// </summary>
						/// <param name="g">指定Graphics对象。</param>
						/// <param name="rect">图标的绘制区域</param>
		public override void DrawMarker(Graphics g ,Rectangle rect  , Color color)
		{
			SolidBrush  b = new SolidBrush(color)  ;
			Point[] points = new Point[5]  ;
			float angle_map = 360/points.Length*(float)Math.PI/180f  ;
			for (int i = 0 ; i < points.Length ; i++)
			{
				points[i] = new Point(
					Convert.ToInt32(rect.Width/2*Math.Cos(i*angle_map)) ,
					Convert.ToInt32(rect.Width/2*Math.Sin(i*angle_map))) ;
			}
			GraphicsState state = g.Save() ;
			g.TranslateTransform(rect.X+rect.Width/2 , rect.Y+rect.Height/2);
			g.RotateTransform(54f) ;			
			g.FillPolygon(b , points) ;
			g.Restore(state)  ;
			b.Dispose()  ;
		}
	}
}
