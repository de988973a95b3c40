/*
 * Builds a GraphicsPath outlining a rectangle, with or without rounded corners, for callers to
 * fill or draw; the class holds no state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Valdezo.Glib.Drawing.Drawing2D
{
    public class DrawUtil
    {
        public DrawUtil()
        {
        }

        /// <summary>
        /// roundCorner sets the width and height of each corner's arc box, so the rounding radius
        /// is half of it. The caller owns the returned path and should dispose it.
        /// </summary>
        public static GraphicsPath GetGraphicsPath(Rectangle rect, Int32 roundCorner)
        {
            GraphicsPath Result = new GraphicsPath();
            if (roundCorner == 0)
            {
                Result.AddRectangle(rect);
            }
            else
            {
                // Corners and edges are added clockwise from the top-left, because GDI+ angles run
                // clockwise from the x-axis. For rect (0,0,100,50) and roundCorner 10, this arc
                // sits in (0,0,10,10).
                Result.AddArc(
                    new Rectangle(rect.X, rect.Y, roundCorner, roundCorner),
                    180, 90);
                Result.AddLine(rect.X + roundCorner, rect.Y, rect.Right - roundCorner, rect.Y);

                Result.AddArc(
                    new Rectangle(rect.Right - roundCorner, rect.Y, roundCorner, roundCorner),
                    270, 90);
                Result.AddLine(rect.Right, rect.Y + roundCorner, rect.Right, rect.Bottom - roundCorner);

                Result.AddArc(
                     new Rectangle(rect.Right - roundCorner, rect.Bottom - roundCorner, roundCorner, roundCorner),
                     0, 90);
                Result.AddLine(rect.Right - roundCorner, rect.Bottom, rect.X + roundCorner, rect.Bottom);

                Result.AddArc(
                     new Rectangle(rect.X, rect.Bottom - roundCorner, roundCorner, roundCorner),
                     90, 90);
                Result.AddLine(rect.X, rect.Bottom - roundCorner, rect.X, rect.Y + roundCorner);
            }
            return Result;
        }
    }
}
