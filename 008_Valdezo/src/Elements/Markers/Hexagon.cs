/*
 * Fills a regular hexagon marker centred in the given rectangle, in blue or in a caller-supplied
 * colour. Both overloads compute six vertices around the origin at a radius of half the rectangle
 * width, then move the Graphics origin to the rectangle centre, fill the polygon and restore the
 * earlier state. The size comes from the width alone, so a non-square rectangle still gets a
 * regular hexagon.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Valdezo.Utils.Debug;

namespace Valdezo.Elements.Markers
{
    /// <summary>
    /// Summary description for Hexagon.
    /// </summary>
    public class Hexagon : Marker
    {
        public Hexagon()
        {
        }

        #region Marker Implementation
        public override void DrawMarker(Graphics g, Rectangle rect)
        {

            int width = rect.Width;
            int height = rect.Height;

            SolidBrush brush = new SolidBrush (Color.Blue);


            Point[] polygon_points = new Point[6];
            // The step angle is 360/6 = 60 degrees, about 1.047 radians; the integer division is
            // exact only because the array holds six points.
            float myAngle = ((360 / polygon_points.Length) * (float) Math.PI / 180);
            for(int i = 0; i < polygon_points.Length; i++)
            {
                // Vertex i is (r·cos(60i°), r·sin(60i°)) with r = Width/2 in integer division. For
                // a width of 10, r is 5 and vertex 1 is (2.5, 4.33); Convert.ToInt32 rounds half
                // to even, which gives (2, 4).
                polygon_points[i] = new Point (System.Convert.ToInt32((rect.Width/2) * Math.Cos(i * myAngle)),
                    System.Convert.ToInt32((rect.Width/2) * Math.Sin(i * myAngle)));				
            }
            // The vertices are relative to the origin, so the translation is needed to place them.
            // Saving and restoring keeps that translation from shifting whatever the caller draws
            // next.
            GraphicsState state = g.Save();
            g.TranslateTransform (rect.X+ rect.Width/2,rect.Y+ rect.Height/2);
            g.FillPolygon (brush, polygon_points);
            g.Restore(state);
            brush.Dispose();
        }

        public override void DrawMarker(Graphics g, Rectangle rect, Color color)
        {

            int width = rect.Width;
            int height = rect.Height;

            SolidBrush brush = new SolidBrush (color);


            Point[] polygon_points = new Point[6];
            float myAngle = ((360 / polygon_points.Length) * (float) Math.PI / 180);
            for(int i = 0; i < polygon_points.Length; i++)
            {
                polygon_points[i] = new Point (System.Convert.ToInt32((rect.Width/2) * Math.Cos(i * myAngle)),
                    System.Convert.ToInt32((rect.Width/2) * Math.Sin(i * myAngle)));				
            }
            GraphicsState state = g.Save();
            g.TranslateTransform (rect.X+ rect.Width/2,rect.Y+ rect.Height/2);
            g.FillPolygon (brush, polygon_points);
            g.Restore(state);
            brush.Dispose();
        }
        #endregion
    }
}
