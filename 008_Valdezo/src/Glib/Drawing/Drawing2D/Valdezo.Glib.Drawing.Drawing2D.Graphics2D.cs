/*
 * Draws pseudo-3D chart shapes with GDI+: vertical and horizontal cylinders, flat ribbons,
 * stair-step ribbons and curved ribbons, each pushed back in depth. Every method turns a front
 * outline into a back outline by moving points right by a share of depth.Width and up by the same
 * share of depth.Height. The z-order pair (0 to 100) picks which slice of that depth the shape
 * spans. Faces are painted in a fixed back-to-front order on the caller's Graphics, either with
 * plain colors and Wall.GetSideColor shades or through a BackgroundStyle and its BorderObject.
 * Brushes, pens and paths are created per call and disposed before returning.
 */
namespace Valdezo.Glib.Drawing.Drawing2D
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Valdezo.Elements.Background;


    public partial class Graphics2D : Plot, IDisposable
    {
        /// <summary>
        /// Represent a cross sectional of Cylinder that distal one border has straight line and other has elliptical arc.
        /// </summary>
        /// <exception cref="ArgumentException">this value should be between 0-100</exception>
        /// <exception cref="ArgumentException">The formZOrder Argument should be grater than toZOrder</exception>
        /// <param name="g"></param>
        /// <param name="fillStyle"></param>
        /// <param name="frontBound"></param>
        /// <param name="fromZOrder"></param>
        /// <param name="toZOrder"></param>
        /// <param name="depth"></param>
        public void FillCylinder(
            Graphics g, BackgroundStyle fillStyle,
            /*Bound representing 
             * start of edge(top side) bound*/
            RectangleF frontBound,
            float fromZOrder, float toZOrder,
            SizeF depth)
        {
            // Z-orders are percentages of the depth vector, so each must lie in 0..100 inclusive
            // before any geometry is built.
            if (fromZOrder < 0 || fromZOrder > 100)
            {
                throw new ArgumentException(
                 "this value should be between 0-100",
                 "fromZOrder");
            }

            if (toZOrder < 0 || toZOrder > 100)
            {
                throw new ArgumentException(
                    "this value should be between 0-100",
                    "toZOrder");
            }

            // The start slice must lie strictly in front of the end slice; equal values are
            // rejected too, because a zero span would give ellipses of zero height.
            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException(
                    "The formZOrder Argument should be grater than toZOrder",
                    "fromZOrder, toZOrder");
            }

            // A bound with zero or negative width or height draws nothing and returns quietly
            // instead of throwing.
            if (frontBound.Width <= 0 || frontBound.Height <= 0)
            {
                return;
            }

            #region variables

            /// <summary>
            /// Representing back bound of cylindrical drawing.
            /// </summary>
            RectangleF backBound = new RectangleF(frontBound.Location, frontBound.Size);
            // Moves the front bound back to the start slice. With frontBound (10,50,40,20), depth
            // (30,20) and fromZOrder 50, X becomes 10+15=25 and Y becomes 50-10=40; at fromZOrder
            // 0 the bound stays put.
            if (fromZOrder > 0)
            {
                backBound.X += depth.Width * (fromZOrder / 100);
                backBound.Y -= depth.Height * (fromZOrder / 100);
            }

            /// <summary>
            /// Representing  back bound of cylindrical drawing.
            /// </summary>
            RectangleF toBackBound = backBound;
            // Moves the back bound on by the span between the two slices. Example: backBound
            // (10,50), depth (30,20), fromZOrder 0, toZOrder 50 gives toBackBound at (25,40).
            toBackBound.X += depth.Width * ((toZOrder - fromZOrder) / 100);
            toBackBound.Y -= depth.Height * ((toZOrder - fromZOrder) / 100);


            /// <summary>
            /// half of eliipse around the cylindrical
            /// </summary>
            RectangleF rightTopHalf;

            /// <summary>
            /// ellipse around the cylindrical
            /// </summary>
            RectangleF rightBottomHalf;

            /// <summary>
            /// General garphics path
            /// </summary>
            GraphicsPath path = new GraphicsPath();

            #endregion

            // Upper ellipse, centred horizontally between the two bounds and as tall as the
            // vertical depth offset. With the numbers above it is X=(10+25)/2=17.5, Y=40, W=40,
            // H=50-40=10, so it spans Y 40..50.
            rightBottomHalf = new RectangleF(
                     (backBound.X + toBackBound.X) /
                     2,
                     toBackBound.Location.Y,
                     backBound.Width,
                     backBound.Y - toBackBound.Y);

            // Lower ellipse, the same size, placed at toBackBound.Bottom; with the same numbers it
            // spans Y 60..70. A depth.Height of 0 makes both ellipses flat.
            rightTopHalf = new RectangleF(new PointF(
                     (backBound.X + toBackBound.X) /
                      2, toBackBound.Bottom),
                     new SizeF(backBound.Width,
                     backBound.Y - toBackBound.Y));

            // right half elliptical 
            path.AddEllipse(rightTopHalf);
            // The lower ellipse is painted first so that the body and the upper ellipse, painted
            // later, are layered over it.
            fillStyle.ApplyBackgroundStyle(g, path);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);
            // Reset empties the shared path so the next figure does not merge with the ellipse
            // just drawn.
            path.Reset();


            // mid rectangular path.
            path.AddArc(rightBottomHalf, 0F, 180F);
            // The arc ends at the left middle of the upper ellipse (17.5,45 in the example). The
            // line drops to (17.5,65), which is exactly where the next arc starts. That holds
            // because the two bottoms differ by the ellipse height.
            path.AddLine(path.GetLastPoint(), new PointF(
                (backBound.X + toBackBound.X) / 2,
                (backBound.Bottom + toBackBound.Bottom) / 2));
            // Starting at 180° with a negative sweep traces the lower half of the bottom ellipse
            // from left to right. CloseFigure then joins its right end back to the start of the
            // first arc, so the body lies between the two lower half-arcs.
            path.AddArc(rightTopHalf, 180F, -180F);
            path.CloseFigure();
            fillStyle.ApplyBackgroundStyle(g, path);
            // The shadow is painted after the style fill and before the border, so the gradient
            // tints the body without hiding its outline.
            FillCylinderShadow(g, backBound, path);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);
            path.Reset();

            // bottom half elliptical
            path.AddEllipse(rightBottomHalf);
            fillStyle.ApplyBackgroundStyle(g, path);
            // Painted last, the upper ellipse acts as the visible cap. A translucent gray overlay
            // (alpha 80) darkens it after the style fill to set it apart from the body.
            SolidBrush sb = new SolidBrush(
                Color.FromArgb(80, Color.Gray));
            g.FillPath(sb, path);
            sb.Dispose();
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);

            // The path is disposed here, but the caller still owns the Graphics and the
            // BackgroundStyle.
            path.Dispose();
        }

        /// <summary>
        /// Paints a translucent gray-to-white linear gradient over the given path. The brush is
        /// sized from the bound rectangle rather than from the path, so the shading lines up with
        /// that rectangle.
        /// </summary>
        private void FillCylinderShadow(
            Graphics g,
            RectangleF bound, GraphicsPath gp,
            bool horizontal)
        {

            // An angle of -180 runs the gradient horizontally, which shades a vertical body from
            // side to side. An angle of -90 runs it vertically, which suits horizontal cylinders.
            float angle = -180;

            if (horizontal)
                angle = -90;

            LinearGradientBrush lgb = new LinearGradientBrush(bound,
                Color.FromArgb(100, 128, 128, 128),
                Color.FromArgb(100, Color.White), angle);

            // The sigma bell shape puts the full end color at 70% of the way along the gradient
            // and falls off on both sides, giving a highlight band instead of a plain ramp.
            lgb.SetSigmaBellShape(0.7F);
            g.FillPath(lgb, gp);
            lgb.Dispose();
        }

        /// <summary>
        /// The vertical-cylinder form, used by FillCylinder; it passes horizontal = false so the
        /// gradient runs at -180.
        /// </summary>
        private void FillCylinderShadow(
            Graphics g,
            RectangleF bound, GraphicsPath gp)
        {
            FillCylinderShadow(g, bound, gp, false);
        }

        #region FillHorizontalCylinder
        /// <summary>
        /// Represent a cross sectional of vertical Cylinder that proximal one border has straight line and other has elliptical arc.
        /// </summary>
        /// <exception cref="ArgumentException">this value should be between 0-100</exception>
        /// <exception cref="ArgumentException">The formZOrder Argument should be grater than toZOrder</exception>
        public void FillHorizontalCylinder(
            Graphics g, RectangleF frontBound,
            float fromZOrder, float toZOrder,
            SizeF depth, Color fillColor, Color borderColor, bool outLine)
        {

            // Draws a cylinder lying on its side: a left end cap, a body, then a right end cap,
            // filled with plain colors. The borders are stroked only when outLine is true. The
            // checks below match FillCylinder.
            if (fromZOrder < 0 || fromZOrder > 100)
            {
                throw new ArgumentException(
                 "this value should be between 0-100",
                 "fromZOrder");
            }

            if (toZOrder < 0 || toZOrder > 100)
            {
                throw new ArgumentException(
                    "this value should be between 0-100",
                    "toZOrder");
            }

            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException(
                    "The formZOrder Argument should be grater than toZOrder",
                    "fromZOrder, toZOrder");
            }

            if (frontBound.Width <= 0 || frontBound.Height <= 0)
            {
                return;
            }

            #region variables

            /// <summary>
            /// Representing back bound of cylindrical drawing.
            /// </summary>
            RectangleF backBound = new RectangleF(frontBound.Location, frontBound.Size);
            if (fromZOrder > 0)
            {
                backBound.X += depth.Width * (fromZOrder / 100);
                backBound.Y -= depth.Height * (fromZOrder / 100);
            }

            /// <summary>
            /// Representing  back bound of cylindrical drawing.
            /// </summary>
            RectangleF toBackBound = backBound;
            toBackBound.X += depth.Width * ((toZOrder - fromZOrder) / 100);
            toBackBound.Y -= depth.Height * ((toZOrder - fromZOrder) / 100);

            /// <summary>
            /// first 
            /// </summary>
            RectangleF firstBound;

            RectangleF lastBound;

            /// <summary>
            /// General garphics path
            /// </summary>
            GraphicsPath path = new GraphicsPath();

            #endregion

            // The right end cap starts at backBound.Right and sits halfway between the two bound
            // tops. Its width is the horizontal depth offset and its height is the bound height.
            // Example: backBound (10,50,40,20) with toBackBound.X 25 gives X=50, Y=45, W=15, H=20.
            firstBound = new RectangleF(new PointF(
                     backBound.Right ,
                      (backBound.Y + toBackBound.Y) /2),
                     new SizeF(toBackBound.Left - backBound.Left,
                     backBound.Height));

            // The left end cap has the same size but starts at backBound.X; with the example above
            // it is at X=10, Y=45.
            lastBound = new RectangleF(new PointF(
                     backBound.X,
                     (backBound.Y + toBackBound.Y) / 2),
                     new SizeF(toBackBound.Left - backBound.Left,
                     backBound.Height));

            // One brush is reused for every face by changing its color between fills; one pen
            // serves all the outlines.
            SolidBrush sb = new SolidBrush(fillColor);
            Pen pen = new Pen(borderColor);

            // draw first elliptical 
            path.AddEllipse(
                lastBound);

            // The left cap gets the left-side shade of fillColor from Wall.GetSideColor, and it is
            // painted first so the body overlaps it.
            sb.Color = Wall.GetSideColor(fillColor,
                WallSide.Left);
            g.FillPath(sb, path);
            if (outLine) g.DrawPath(pen, path);


            path.Reset();

            // draw middle rectangular path.
            path.AddArc(lastBound, 90F, 180F);
            // The arc from 90° with a 180° sweep runs up the left half of the left cap, bottom to
            // top. The line then runs along the top edge to backBound.Right.
            path.AddLine(path.GetLastPoint(),
                new PointF(backBound.Right,
                    (backBound.Y + toBackBound.Y) / 2
                    ));
            // From -90° the arc sweeps down the right half of the right cap. CloseFigure then
            // joins its bottom back to the bottom of the left arc, closing the body outline.
            path.AddArc(firstBound, -90F, 180F);
            path.CloseFigure();
            sb.Color = fillColor;

            g.FillPath(sb, path);
            // The body shading uses horizontal = true, so the gradient runs vertically across the
            // lying cylinder.
            FillCylinderShadow(g, backBound, path, true);

            if (outLine) g.DrawPath(pen, path);

            path.Reset();

            // draw last elliptical
            path.AddEllipse(firstBound);

            // The right cap is painted last, in the right-side shade, so it stays on top as the
            // visible end face.
            sb.Color = Wall.GetSideColor(fillColor,
                WallSide.Right);
            g.FillPath(sb, path);
            if (outLine) g.DrawPath(pen, path);



            // The path, brush and pen are all disposed here, and none of them outlives the call.
            path.Dispose();
            sb.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Uses the same geometry and drawing order as the color overload above. Each face is
        /// filled and bordered through fillStyle instead. The final cap also gets a translucent
        /// gray overlay.
        /// </summary>
        public void FillHorizontalCylinder(
        Graphics g, BackgroundStyle fillStyle,
        /*Bound representing 
         * start of edge(top side) bound*/
        RectangleF frontBound,
        float fromZOrder, float toZOrder,
        SizeF depth)
        {
            if (fromZOrder < 0 || fromZOrder > 100)
            {
                throw new ArgumentException(
                 "this value should be between 0-100",
                 "fromZOrder");
            }

            if (toZOrder < 0 || toZOrder > 100)
            {
                throw new ArgumentException(
                    "this value should be between 0-100",
                    "toZOrder");
            }

            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException(
                    "The formZOrder Argument should be grater than toZOrder",
                    "fromZOrder, toZOrder");
            }

            if (frontBound.Width <= 0 || frontBound.Height <= 0)
            {
                return;
            }


            #region variables

            /// <summary>
            /// Representing back bound of cylindrical drawing.
            /// </summary>
            RectangleF backBound = new RectangleF(frontBound.Location, frontBound.Size);
            if (fromZOrder > 0)
            {
                backBound.X += depth.Width * (fromZOrder / 100);
                backBound.Y -= depth.Height * (fromZOrder / 100);
            }

            /// <summary>
            /// Representing  back bound of cylindrical drawing.
            /// </summary>
            RectangleF toBackBound = backBound;
            toBackBound.X += depth.Width * ((toZOrder - fromZOrder) / 100);
            toBackBound.Y -= depth.Height * ((toZOrder - fromZOrder) / 100);


            /// <summary>
            /// first 
            /// </summary>
            RectangleF firstBound;

            RectangleF lastBound;

            /// <summary>
            /// General garphics path
            /// </summary>
            GraphicsPath path = new GraphicsPath();

            #endregion

            // These end caps are identical to the color overload. Their width equals
            // depth.Width*(toZOrder-fromZOrder)/100, so a zero depth.Width makes both caps flat.
            firstBound = new RectangleF(new PointF(
                     backBound.Right,
                      (backBound.Y + toBackBound.Y) / 2),
                     new SizeF(toBackBound.Left - backBound.Left,
                     backBound.Height));

            lastBound = new RectangleF(new PointF(
                     backBound.X,
                     (backBound.Y + toBackBound.Y) / 2),
                     new SizeF(toBackBound.Left - backBound.Left,
                     backBound.Height));

            // draw first elliptical 
            path.AddEllipse(
                lastBound);

            // The style fill comes before the border on each face, so the outline stays visible
            // above the fill.
            fillStyle.ApplyBackgroundStyle(g, path);         

            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);
            path.Reset();

            // draw middle rectangular path.
            path.AddArc(lastBound, 90F, 180F);
            // The body outline is built exactly as in the color overload: left half-arc, top line,
            // right half-arc, then closed.
            path.AddLine(path.GetLastPoint(),
                new PointF(backBound.Right,
                    (backBound.Y + toBackBound.Y) / 2
                    ));
            path.AddArc(firstBound, -90F, 180F);
            path.CloseFigure();
            fillStyle.ApplyBackgroundStyle(g, path);
            FillCylinderShadow(g, backBound, path, true);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);   
            path.Reset();

            // draw last elliptical
            path.AddEllipse(firstBound);

            fillStyle.ApplyBackgroundStyle(g, path);
            // The gray overlay (alpha 80) darkens only the right cap; it is disposed straight
            // after use because it is not shared with the other faces.
            SolidBrush sb = new SolidBrush(
                Color.FromArgb(80, Color.Gray));
            g.FillPath(sb, path);
            sb.Dispose();
            
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);

            path.Dispose();
        }
        #endregion

        #region Represent 3D colomns in charting

        /// <summary>
        /// Represent a solid colomn include [front, top, side] poligons
        /// </summary>
        /// <param name="g"></param>
        /// <param name="points"></param>
        /// <param name="depth"></param>
        /// <param name="fillColor"></param>
        /// <param name="borderColor"></param>
        /// <param name="outLine"></param>
        public void FillPerspectiveLines(Graphics g, PointF[] points, Size depth,
            Color fillColor, Color borderColor, bool outLine)
        {
            // Draws a flat ribbon from a polyline to a copy of it moved back by the full depth,
            // one quadrilateral per segment. At least two points are needed to make one segment.
            if (points.Length < 2)
            {
                throw new ArgumentException(
                    "The array of PointF much be grater than or equel two point.",
                    "points");
            }

            int pointsLen = points.Length;

            // The back copy is reversed, so in the quads below index pointsLen-1-i is the moved
            // copy of points[i] and index pointsLen-2-i is the moved copy of points[i+1].
            PointF[] pointsExtFront = new PointF[pointsLen];
            Array.Copy(points, pointsExtFront, pointsLen);
            Array.Reverse(pointsExtFront);

            for (int i = 0; i < pointsLen; i++)
            {
                // Measure 3 dimensional postion of each points
                pointsExtFront[i] = DetectDepth(pointsExtFront[i], depth);
            }


            SolidBrush sb = new SolidBrush(fillColor);
            Pen pen = new Pen(borderColor);

            // For n points there are n-1 quads. With 3 points, i=0 uses points 0 and 1 with back
            // entries 1 and 2, which are the moved points 1 and 0. The quad therefore goes around
            // the outline without crossing itself.
            for (int i = 0; i < pointsLen - 1; i++)
            {
                g.FillPolygon(sb, new PointF[] { 
                    points[i],
                    points[i + 1],
                    pointsExtFront[pointsLen - 2 - i],
                    pointsExtFront[pointsLen - 1 - i]
                });
                if (outLine) g.DrawPolygon(pen, new PointF[] { 
                    points[i],
                    points[i + 1],
                    pointsExtFront[pointsLen - 2 - i],
                    pointsExtFront[pointsLen - 1 - i]
                });
            }

            pen.Dispose();
            sb.Dispose();
        }

        /// <summary>
        /// Represent a solid colomn include [front, top, side] poligons
        /// </summary>
        /// <param name="g"></param>
        /// <param name="points"></param>
        /// <param name="depth"></param>
        /// <param name="fromZOrder"></param>
        /// <param name="toZOrder"></param>
        /// <param name="borderColor"></param>
        /// <param name="outLine"></param>
        /// <param name="fillColors"></param>
        public void FillPerspectiveLines(
    Graphics g, PointF[] points, Size depth, float fromZOrder, float toZOrder,
    Color borderColor, bool outLine, params Color[] fillColors)
        {
            // Draws the same ribbon, but between two depth slices: the front edge sits at
            // fromZOrder percent of the depth and the back edge at toZOrder percent.
            if (points.Length < 2)
            {
                throw new ArgumentException(
                    "The array of PointF much be grater than or equel two point.",
                    "points");
            }

            if (fromZOrder < 0 || fromZOrder > 100)
            {
                throw new ArgumentException(
                 "this value should be between 0-100",
                 "fromZOrder");
            }

            if (toZOrder < 0 || toZOrder > 100)
            {
                throw new ArgumentException(
                    "this value should be between 0-100",
                    "toZOrder");
            }

            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException(
                    "The formZOrder Argument should be grater than toZOrder",
                    "fromZOrder, toZOrder");
            }

            // The front copy keeps the input order and the back copy is reversed, so the back
            // indices pair with the front ones as in the first overload.
            int pointsLen = points.Length;

            PointF[] pointsExtFront = new PointF[pointsLen];
            Array.Copy(points, pointsExtFront, pointsLen);
            PointF[] pointsExtBack = new PointF[pointsLen];
            Array.Copy(points, pointsExtBack, pointsLen);
            Array.Reverse(pointsExtBack);

            // Example: depth (30,20), fromZOrder 20, toZOrder 60 moves front points by (+6,-4) and
            // back points by (+18,-12).
            for (int i = 0; i < pointsLen; i++)
            {
                pointsExtFront[i].X += depth.Width * (fromZOrder / 100);
                pointsExtFront[i].Y -= depth.Height * (fromZOrder / 100);

                pointsExtBack[i].X += depth.Width * (toZOrder / 100);
                pointsExtBack[i].Y -= depth.Height * (toZOrder / 100);
            }


            // fillColors must hold at least one color, because element 0 is read unconditionally.
            SolidBrush sb = new SolidBrush(fillColors[0]);
            Pen pen = new Pen(borderColor);

            for (int i = 0; i < pointsLen - 1; i++)
            {
                // Segment i uses fillColors[i] when it exists, otherwise the last color set stays.
                // With 3 segments and 2 colors the segments get color 0, color 1, color 1.
                if (i > 0 && i < fillColors.Length) sb.Color = fillColors[i];

                g.FillPolygon(sb, new PointF[] { 
                    pointsExtFront[i],
                    pointsExtFront[i + 1],
                    pointsExtBack[pointsLen - 2 - i],
                    pointsExtBack[pointsLen - 1 - i]
                });
                if (outLine) g.DrawPolygon(pen, new PointF[] { 
                    pointsExtFront[i],
                    pointsExtFront[i + 1],
                    pointsExtBack[pointsLen - 2 - i],
                    pointsExtBack[pointsLen - 1 - i]
                });
            }

            pen.Dispose();
            sb.Dispose();
        }

        /// <summary>
        /// Draws the same sliced ribbon, but each quad is filled and bordered through fillStyle as
        /// its own polygon.
        /// </summary>
        public void FillPerspectiveLines(
    Graphics g, PointF[] points, Size depth, float fromZOrder, float toZOrder,
    BackgroundStyle fillStyle)
        {
            if (points.Length < 2)
            {
                throw new ArgumentException(
                    "The array of PointF much be grater than or equel two point.",
                    "points");
            }

            if (fromZOrder < 0 || fromZOrder > 100)
            {
                throw new ArgumentException(
                 "this value should be between 0-100",
                 "fromZOrder");
            }

            if (toZOrder < 0 || toZOrder > 100)
            {
                throw new ArgumentException(
                    "this value should be between 0-100",
                    "toZOrder");
            }

            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException(
                    "The formZOrder Argument should be grater than toZOrder",
                    "fromZOrder, toZOrder");
            }

            int pointsLen = points.Length;

            PointF[] pointsExtFront = new PointF[pointsLen];
            Array.Copy(points, pointsExtFront, pointsLen);
            PointF[] pointsExtBack = new PointF[pointsLen];
            Array.Copy(points, pointsExtBack, pointsLen);
            Array.Reverse(pointsExtBack);

            for (int i = 0; i < pointsLen; i++)
            {
                pointsExtFront[i].X += depth.Width * (fromZOrder / 100);
                pointsExtFront[i].Y -= depth.Height * (fromZOrder / 100);

                pointsExtBack[i].X += depth.Width * (toZOrder / 100);
                pointsExtBack[i].Y -= depth.Height * (toZOrder / 100);
            }

            for (int i = 0; i < pointsLen - 1; i++)
            {
                PointF[] pf;
                pf = new PointF[] { 
                    pointsExtFront[i],
                    pointsExtFront[i + 1],
                    pointsExtBack[pointsLen - 2 - i],
                    pointsExtBack[pointsLen - 1 - i]
                };
                // The style fills each quad before its border, so later quads paint over the
                // borders of earlier ones where they overlap.
                fillStyle.ApplyBackgroundStyle(g, pf);
                fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, pf);
            }
        }

        /// <summary>
        /// Calculate 3 dimensional positions level
        /// </summary>
        /// <param name="point"></param>
        /// <param name="depth"></param>
        /// <returns></returns>
        private PointF DetectDepth(PointF point, SizeF depth)
        {
            // Moves a point right by depth.Width and up by depth.Height. The assignments change
            // only the local copy of the struct parameter; the caller's point is untouched. For
            // example, (5,50) with depth (10,5) becomes (15,45).
            return new PointF(
                point.X = point.X + depth.Width,
                point.Y = point.Y - depth.Height);
        }

        /// <summary>
        /// Calculate 3 dimensional positions level of points
        /// </summary>
        /// <param name="point"></param>
        /// <param name="depth"></param>
        /// <returns></returns>
        internal static PointF MakeDepth(PointF point, SizeF depth)
        {
            // Same full-depth shift as DetectDepth, but static and internal so other types can
            // share it.
            return new PointF(
                point.X = point.X + depth.Width,
                point.Y = point.Y - depth.Height);
        }

        /// <summary>
        /// Calculate 3 dimensional positions level of points
        /// </summary>
        /// <param name="point"></param>
        /// <param name="depth"></param>
        /// <returns></returns>
        internal static PointF MakeDepth(PointF point, SizeF depth, float zOrder)
        {
            // Scales the shift by zOrder percent. With depth (30,20) and zOrder 50, (5,50) becomes
            // (20,40); zOrder 0 returns the point unchanged.
            return new PointF(
                point.X = point.X + depth.Width * (zOrder / 100),
                point.Y = point.Y - depth.Height * (zOrder / 100));
        }

        /// <summary>
        /// Calculate 3 dimensional positions level
        /// </summary>
        /// <param name="point"></param>
        /// <param name="depth"></param>
        /// <param name="zOrder"></param>
        /// <returns></returns>
        private PointF DetectDepth(PointF point, SizeF depth, float zOrder)
        {
            // Instance form of the percentage shift; it gives the same result as the
            // three-argument MakeDepth.
            return new PointF(
                point.X = point.X + depth.Width * (zOrder / 100),
                point.Y = point.Y - depth.Height * (zOrder / 100));
        }

        /// <summary>
        /// Represent a solid colomn include [front, top, side] poligons
        /// </summary>
        /// <param name="g"></param>
        /// <param name="points"></param>
        /// <param name="depth"></param>
        /// <param name="fillColor"></param>
        /// <param name="borderColor"></param>
        /// <param name="outLine"></param>
        public void FillPerspectiveStepLines(Graphics g, PointF[] points, Size depth,
            Color fillColor, Color borderColor, bool outLine)
        {
            // Draws a stair-step ribbon. Each segment becomes a horizontal tread at the height of
            // points[i] and a vertical riser at the X of points[i+1], both extruded by the full
            // depth.
            if (points.Length < 2)
            {
                throw new ArgumentException(
                    "The array of PointF much be grater than or equel two point.",
                    "points");
            }

            #region Level 3 dimensional position

            int pointsLen = points.Length;
            PointF[] pointsExtBack = new PointF[pointsLen];
            Array.Copy(points, pointsExtBack, pointsLen);
            // The back copy is reversed and moved by the full depth, so back index pointsLen-1-i
            // matches points[i] and index pointsLen-2-i matches points[i+1].
            Array.Reverse(pointsExtBack);
            for (int i = 0; i < pointsLen; i++)
            {
                pointsExtBack[i] = DetectDepth(pointsExtBack[i], depth);
            }

            #endregion


            SolidBrush sb = new SolidBrush(fillColor);
            Pen pen = new Pen(borderColor);

            // Both corner points are reused structs that are overwritten on each pass of the loop.
            PointF topFill = new PointF(0, 0);
            PointF fillStepLocal = new PointF(0, 0);
            for (int i = 0; i < pointsLen - 1; i++)
            {
                // topFill is the front step corner. For p0=(0,100) and p1=(20,60) it is (20,100).
                topFill.X = points[i + 1].X;
                topFill.Y = points[i].Y;

                // fillStepLocal is the same corner on the back edge. With depth (10,5) the moved
                // points are (10,95) and (30,55), which gives (30,95).
                fillStepLocal.X = pointsExtBack[pointsLen - 2 - i].X;
                fillStepLocal.Y = pointsExtBack[pointsLen - 1 - i].Y;

                // The tread quad, which in the example is (0,100),(20,100),(30,95),(10,95), uses
                // the top-side shade of fillColor.
                sb.Color = Wall.GetSideColor(fillColor, WallSide.Top);
                g.FillPolygon(sb, new PointF[] { 
                    points[i],
                    topFill,
                    fillStepLocal,
                    pointsExtBack[pointsLen - 1 - i]
                });
                if (outLine) g.DrawPolygon(pen, new PointF[] { 
                    points[i],
                    topFill,
                    fillStepLocal,
                    pointsExtBack[pointsLen - 1 - i]
                });

                // The riser quad, which in the example is (20,100),(20,60),(30,55),(30,95), uses
                // the right-side shade. It is painted after the tread so it covers the tread where
                // they meet.
                sb.Color = Wall.GetSideColor(fillColor, WallSide.Right);
                g.FillPolygon(sb, new PointF[] { 
                    topFill,
                    points[i + 1],
                    pointsExtBack[pointsLen - 2 - i],
                    fillStepLocal
                });
                if (outLine) g.DrawPolygon(pen, new PointF[] { 
                    topFill,
                    points[i + 1],
                    pointsExtBack[pointsLen - 2 - i],
                    fillStepLocal
                });
            }

            pen.Dispose();
            sb.Dispose();
        }

        /// <summary>
        /// Represent a solid colomn include [front, top, side] poligons
        /// </summary>
        /// <param name="g"></param>
        /// <param name="points"></param>
        /// <param name="depth"></param>
        /// <param name="fromZOrder"></param>
        /// <param name="toZOrder"></param>
        /// <param name="borderColor"></param>
        /// <param name="outLine"></param>
        /// <param name="fillColors"></param>
        public void FillPerspectiveStepLines(
    Graphics g, PointF[] points, Size depth, float fromZOrder, float toZOrder,
    Color borderColor, bool outLine, params Color[] fillColors)
        {
            // Draws the same stair-step ribbon between two depth slices, with one base color per
            // segment from fillColors.
            if (points.Length < 2)
            {
                throw new ArgumentException(
                    "The array of PointF much be grater than or equel two point.",
                    "points");
            }

            if (fromZOrder < 0 || fromZOrder > 100)
            {
                throw new ArgumentException(
                 "this value should be between 0-100",
                 "fromZOrder");
            }

            if (toZOrder < 0 || toZOrder > 100)
            {
                throw new ArgumentException(
                    "this value should be between 0-100",
                    "toZOrder");
            }

            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException(
                    "The formZOrder Argument should be grater than toZOrder",
                    "fromZOrder, toZOrder");
            }

            int pointsLen = points.Length;

            PointF[] pointsExtFront = new PointF[pointsLen];
            Array.Copy(points, pointsExtFront, pointsLen);
            PointF[] pointsExtBack = new PointF[pointsLen];
            Array.Copy(points, pointsExtBack, pointsLen);
            Array.Reverse(pointsExtBack);

            for (int i = 0; i < pointsLen; i++)
            {
                pointsExtFront[i].X += depth.Width * (fromZOrder / 100);
                pointsExtFront[i].Y -= depth.Height * (fromZOrder / 100);

                pointsExtBack[i].X += depth.Width * (toZOrder / 100);
                pointsExtBack[i].Y -= depth.Height * (toZOrder / 100);
            }


            SolidBrush sb = new SolidBrush(fillColors[0]);
            Pen pen = new Pen(borderColor);

            // The base color drives both shades of a segment; at least one color must be passed,
            // because element 0 is read unconditionally.
            Color fillColor = fillColors[0];
            PointF topFill = new PointF(0, 0);
            PointF fillStepLocal = new PointF(0, 0);
            for (int i = 0; i < pointsLen - 1; i++)
            {
                // A segment without its own color keeps the previous one, as in
                // FillPerspectiveLines.
                if (i > 0 && i < fillColors.Length) fillColor = fillColors[i];

                // The step corners come from the moved front points, so the steps sit at the
                // fromZOrder slice rather than at the input points.
                topFill.X = pointsExtFront[i + 1].X;
                topFill.Y = pointsExtFront[i].Y;

                fillStepLocal.X = pointsExtBack[pointsLen - 2 - i].X;
                fillStepLocal.Y = pointsExtBack[pointsLen - 1 - i].Y;

                sb.Color = Wall.GetSideColor(fillColor, WallSide.Top);
                g.FillPolygon(sb, new PointF[] { 
                    pointsExtFront[i],
                    topFill,
                    fillStepLocal,
                    pointsExtBack[pointsLen - 1 - i]
                });
                if (outLine) g.DrawPolygon(pen, new PointF[] { 
                    pointsExtFront[i],
                    topFill,
                    fillStepLocal,
                    pointsExtBack[pointsLen - 1 - i]
                });

                sb.Color = Wall.GetSideColor(fillColor, WallSide.Right);
                g.FillPolygon(sb, new PointF[] { 
                    topFill,
                    pointsExtFront[i + 1],
                    pointsExtBack[pointsLen - 2 - i],
                    fillStepLocal
                });
                if (outLine) g.DrawPolygon(pen, new PointF[] { 
                    topFill,
                    pointsExtFront[i + 1],
                    pointsExtBack[pointsLen - 2 - i],
                    fillStepLocal
                });
            }

            pen.Dispose();
            sb.Dispose();
        }

        /// <summary>
        /// Draws the stair-step ribbon through fillStyle. Each riser also gets the gray overlay so
        /// it reads darker than the tread.
        /// </summary>
        public void FillPerspectiveStepLines(
    Graphics g, PointF[] points, Size depth, float fromZOrder, float toZOrder,
    BackgroundStyle fillStyle)
        {
            if (points.Length < 2)
            {
                throw new ArgumentException(
                    "The array of PointF much be grater than or equel two point.",
                    "points");
            }

            if (fromZOrder < 0 || fromZOrder > 100)
            {
                throw new ArgumentException(
                 "this value should be between 0-100",
                 "fromZOrder");
            }

            if (toZOrder < 0 || toZOrder > 100)
            {
                throw new ArgumentException(
                    "this value should be between 0-100",
                    "toZOrder");
            }

            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException(
                    "The formZOrder Argument should be grater than toZOrder",
                    "fromZOrder, toZOrder");
            }

            int pointsLen = points.Length;

            PointF[] pointsExtFront = new PointF[pointsLen];
            Array.Copy(points, pointsExtFront, pointsLen);
            PointF[] pointsExtBack = new PointF[pointsLen];
            Array.Copy(points, pointsExtBack, pointsLen);
            Array.Reverse(pointsExtBack);

            for (int i = 0; i < pointsLen; i++)
            {
                pointsExtFront[i].X += depth.Width * (fromZOrder / 100);
                pointsExtFront[i].Y -= depth.Height * (fromZOrder / 100);

                pointsExtBack[i].X += depth.Width * (toZOrder / 100);
                pointsExtBack[i].Y -= depth.Height * (toZOrder / 100);
            }

            PointF[] pf;

            PointF topFill = new PointF(0, 0);
            PointF fillStepLocal = new PointF(0, 0);
            // One translucent gray brush (alpha 80) serves every riser and is disposed after the
            // loop.
            SolidBrush sb = new SolidBrush(Color.FromArgb(80, Color.Gray));
            for (int i = 0; i < pointsLen - 1; i++)
            {
                topFill.X = pointsExtFront[i + 1].X;
                topFill.Y = pointsExtFront[i].Y;

                fillStepLocal.X = pointsExtBack[pointsLen - 2 - i].X;
                fillStepLocal.Y = pointsExtBack[pointsLen - 1 - i].Y;

                pf = new PointF[] { 
                    pointsExtFront[i],
                    topFill,
                    fillStepLocal,
                    pointsExtBack[pointsLen - 1 - i]
                };
                // The tread gets only the style fill and border, with no overlay.
                fillStyle.ApplyBackgroundStyle(g, pf);
                fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, pf);

                pf = new PointF[] { 
                    topFill,
                    pointsExtFront[i + 1],
                    pointsExtBack[pointsLen - 2 - i],
                    fillStepLocal
                };
                // For the riser, the order is style fill, then gray overlay, then border, so the
                // outline stays above the darkening.
                fillStyle.ApplyBackgroundStyle(g, pf);
                g.FillPolygon(sb, pf);
                fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, pf);
            }

            sb.Dispose();
        }

        public void FillPerspectiveCurves(Graphics g, PointF[] points, float tension, Size depth,
            Color fillColor, Color borderColor, bool outLine)
        {
            if (points.Length < 2)
            {
                throw new ArgumentException(
                    "The array of PointF much be grater than or equel two point.",
                    "points");
            }

            // Draws a curved ribbon. Each input segment is split into points by
            // GetCanonicalSegment and joined to the matching curve on a copy moved back by the
            // full depth.
            int pointsLen = points.Length;

            // The back copy is reversed, so back index pointsLen-1-k corresponds to the moved copy
            // of points[k].
            PointF[] pointsExtBack = new PointF[pointsLen];
            Array.Copy(points, pointsExtBack, pointsLen);
            Array.Reverse(pointsExtBack);

            for (int i = 0; i < pointsLen; i++)
            {
                // Measure 3 dimensional postion of each points
                pointsExtBack[i] = DetectDepth(pointsExtBack[i], depth);
            }


            SolidBrush sb = new SolidBrush(fillColor);
            Pen pen = new Pen(borderColor);
            GraphicsPath gp = new GraphicsPath();

            // segSize 10 is passed to GetCanonicalSegment with each four-point window.
            int segSize = 10;
            int segStart = 0;
            int seg2Start = 0;
            int seg3Start = 1;
            // The window starts as (0,0,1,2), with the first index repeated so the first segment
            // has a point before it. With only two points it starts as (0,0,1,1).
            int seg4Start = Math.Min(2, pointsLen - 1);

            for (int i = 0; i < pointsLen - 1; i++)
            {
                // The window slides one index per segment, and its last index is clamped at the
                // final point. For 4 points the windows are (0,0,1,2), (0,1,2,3) and (1,2,3,3).
                gp.AddLines(GetCanonicalSegment(
                    points[segStart],
                    points[seg2Start],
                    points[seg3Start],
                    points[seg4Start],
                    tension, segSize));
                // Reversing the path makes it run backwards along the front curve and end at the
                // start of that segment. The back curve added next begins near that point, so the
                // closed figure goes around the strip rather than crossing into a twisted shape.
                gp.Reverse();
                // These back indices pick the moved copies of the same four front points, in the
                // same order.
                gp.AddLines(GetCanonicalSegment(
                    pointsExtBack[pointsLen - 1 - segStart],
                    pointsExtBack[pointsLen - 1 - seg2Start],
                    pointsExtBack[pointsLen - 1 - seg3Start],
                    pointsExtBack[pointsLen - 1 - seg4Start],
                    tension, segSize));
                gp.CloseFigure();
                g.FillPath(sb, gp);
                if (outLine) g.DrawPath(pen, gp);
                gp.Reset();

                // This moves the window one point forward for the next segment.
                segStart = seg2Start;
                seg2Start = seg3Start;
                seg3Start = seg4Start;
                seg4Start++;

                // This clamp keeps the lookahead index in range, so on the last segment the final
                // point is repeated.
                if (seg4Start >= pointsLen)
                    seg4Start = pointsLen - 1;
            }

            gp.Dispose();
            pen.Dispose();
            sb.Dispose();
        }

        public void FillPerspectiveCurves(
    Graphics g, PointF[] points, float tension, Size depth,
    float fromZOrder, float toZOrder, Color borderColor, bool outLine,
    params Color[] fillColors)
        {
            // Draws the curved ribbon between two depth slices, with one fill color per segment
            // from fillColors.
            if (points.Length < 2)
            {
                throw new ArgumentException(
                    "The array of PointF much be grater than or equel two point.",
                    "points");
            }

            if (fromZOrder < 0 || fromZOrder > 100)
            {
                throw new ArgumentException(
                 "this value should be between 0-100",
                 "fromZOrder");
            }

            if (toZOrder < 0 || toZOrder > 100)
            {
                throw new ArgumentException(
                    "this value should be between 0-100",
                    "toZOrder");
            }

            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException(
                    "The formZOrder Argument should be grater than toZOrder",
                    "fromZOrder, toZOrder");
            }

            int pointsLen = points.Length;

            PointF[] pointsExtFront = new PointF[pointsLen];
            Array.Copy(points, pointsExtFront, pointsLen);
            PointF[] pointsExtBack = new PointF[pointsLen];
            Array.Copy(points, pointsExtBack, pointsLen);
            // The front copy keeps the input order and the back copy is reversed, so the index
            // mapping matches the first curve overload.
            Array.Reverse(pointsExtBack);

            for (int i = 0; i < pointsLen; i++)
            {
                pointsExtFront[i].X += depth.Width * (fromZOrder / 100);
                pointsExtFront[i].Y -= depth.Height * (fromZOrder / 100);

                pointsExtBack[i].X += depth.Width * (toZOrder / 100);
                pointsExtBack[i].Y -= depth.Height * (toZOrder / 100);
            }


            // fillColors must hold at least one color, because element 0 sets the first brush
            // color.
            SolidBrush sb = new SolidBrush(fillColors[0]);
            Pen pen = new Pen(borderColor);
            GraphicsPath gp = new GraphicsPath();

            int segSize = 10;
            int segStart = 0;
            int seg2Start = 0;
            int seg3Start = 1;
            int seg4Start = Math.Min(2, pointsLen - 1);

            for (int i = 0; i < pointsLen - 1; i++)
            {
                gp.AddLines(GetCanonicalSegment(
                    pointsExtFront[segStart],
                    pointsExtFront[seg2Start],
                    pointsExtFront[seg3Start],
                    pointsExtFront[seg4Start],
                    tension, segSize));
                gp.Reverse();

                gp.AddLines(GetCanonicalSegment(
                    pointsExtBack[pointsLen - 1 - segStart],
                    pointsExtBack[pointsLen - 1 - seg2Start],
                    pointsExtBack[pointsLen - 1 - seg3Start],
                    pointsExtBack[pointsLen - 1 - seg4Start],
                    tension, segSize));
                gp.CloseFigure();

                // The color changes only for segments after the first that have their own entry;
                // segments past the end of fillColors keep the last color.
                if (i < fillColors.Length && i != 0) sb.Color = fillColors[i];

                g.FillPath(sb, gp);
                if (outLine) g.DrawPath(pen, gp);
                gp.Reset();

                segStart = seg2Start;
                seg2Start = seg3Start;
                seg3Start = seg4Start;
                seg4Start++;

                if (seg4Start >= pointsLen)
                    seg4Start = pointsLen - 1;
            }

            gp.Dispose();
            pen.Dispose();
            sb.Dispose();
        }

        #endregion
    }
}
