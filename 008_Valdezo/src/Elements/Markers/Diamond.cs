/*
 * Fills a solid diamond inscribed in a rectangle, with its four corners at the midpoints of the
 * rectangle's sides. One overload always paints blue and the other paints the caller's color; each
 * disposes its brush when drawing ends.
 */
using System.Drawing;

namespace Valdezo.Elements.Markers
{
    public class Diamond : Marker
    {
        public Diamond()
        {
        }

        /// <summary>
        /// Paints in fixed blue; apart from the color it builds the same polygon as the overload
        /// below.
        /// </summary>
        public override void DrawMarker(System.Drawing.Graphics g, System.Drawing.Rectangle rect)
        {
        	using (SolidBrush sb = new SolidBrush(Color.Blue))
        	{
	        	int width = rect.Width;
	            int height = rect.Height;
	            
	            Point[] points = new Point[4];
	            // Corners run left, top, right, bottom, e.g. rect (0,0,10,10) gives
	            // (0,5),(5,0),(10,5),(5,10); integer halving drops the remainder of odd sizes.
	            points[0] = new Point(rect.Left, rect.Y + rect.Height/2);
	            points[1] = new Point(rect.X + rect.Width/2, rect.Top);
	            points[2] = new Point(rect.Right, rect.Y + rect.Height/2);
	            points[3] = new Point(rect.X + rect.Width/2, rect.Bottom);
	            
	            g.FillPolygon(sb, points);
        	}
        }

        public override void DrawMarker(Graphics g, Rectangle rect, Color color)
        {
            using (SolidBrush sb = new SolidBrush(color))
            {
	        	int width = rect.Width;
	            int height = rect.Height;
	            
	            Point[] points = new Point[4];
	            points[0] = new Point(rect.Left, rect.Y + rect.Height/2);
	            points[1] = new Point(rect.X + rect.Width/2, rect.Top);
	            points[2] = new Point(rect.Right, rect.Y + rect.Height/2);
	            points[3] = new Point(rect.X + rect.Width/2, rect.Bottom);
	            
	            g.FillPolygon(sb, points);
            }
        }
    }
}
