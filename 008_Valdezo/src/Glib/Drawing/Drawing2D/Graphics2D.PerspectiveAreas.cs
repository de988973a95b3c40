/*
 * Draws pseudo-3D chart areas with GDI+: a series of points is extruded along a depth offset into
 * a prism, and its bottom, back, left, right, top and front faces are filled one at a time, each
 * in the side colour Wall.GetSideColor gives or painted through a BackgroundStyle. The public
 * entry points check their arguments and shift the input forward by a front z-order percentage of
 * the depth. They then either draw the whole prism or split it into one box per pair of
 * neighbouring points through DrawAreaSegment. FillPerspectiveCurves instead builds smooth strips
 * from cardinal-spline spans produced by GetCanonicalSegment. Each brush, pen and path a method
 * creates is disposed at the end of that method.
 */
namespace Valdezo.Glib.Drawing.Drawing2D
{
    using Valdezo.Elements.Background;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public partial class Graphics2D : Plot, IDisposable
    {
        /// <summary>
        /// Fills a smooth ribbon between two copies of the curve through points, one placed at the
        /// front depth fromZOrder and one at toZOrder. Each pair of neighbouring points gives its
        /// own closed strip, which fillStyle paints and borders. Tension scales the spline
        /// tangents, and depth is the full offset that the two percentages take fractions of.
        /// </summary>
        public void FillPerspectiveCurves(System.Drawing.Graphics g, System.Drawing.PointF[] points, float tension, System.Drawing.Size depth, float fromZOrder, float toZOrder, Valdezo.Elements.Background.BackgroundStyle fillStyle)
        {
            // One span needs at least two points. The checks below also require both z-orders to
            // lie in 0..100 and fromZOrder to be strictly below toZOrder, so the back copy always
            // lies deeper than the front.
            if (points.Length < 2)
            {
                throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");
            }
            if ((fromZOrder < 0f) || (fromZOrder > 100f))
            {
                throw new ArgumentException("this value should be between 0-100", "fromZOrder");
            }
            if ((toZOrder < 0f) || (toZOrder > 100f))
            {
                throw new ArgumentException("this value should be between 0-100", "toZOrder");
            }
            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
            }
            int length = points.Length;
            System.Drawing.PointF[] frontPoints = new System.Drawing.PointF[length];
            System.Array.Copy(points, frontPoints, length);
            // The back copy is stored reversed. The path loop reads it as backPoints[(length - 1)
            // - k], which is original point k again.
            System.Drawing.PointF[] backPoints = new System.Drawing.PointF[length];
            System.Array.Copy(points, backPoints, length);
            System.Array.Reverse(backPoints);
            // Each copy moves right by its percentage of depth.Width and up (smaller Y) by the
            // same percentage of depth.Height. For depth 50x30 and fromZOrder 20, a front point
            // moves by +10 in X and -6 in Y.
            for (int i = 0; i < length; i++)
            {
                frontPoints[i].X += depth.Width * (fromZOrder / 100f);
                frontPoints[i].Y -= depth.Height * (fromZOrder / 100f);
                backPoints[i].X += depth.Width * (toZOrder / 100f);
                backPoints[i].Y -= depth.Height * (toZOrder / 100f);
            }
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            // Ten samples per span, running from the span's start point to its end point
            // inclusive.
            int resolution = 10;
            // These four indices are the neighbours a cardinal span needs, and they are clamped at
            // the ends. For 4 points the spans use (0,0,1,2), (0,1,2,3) and (1,2,3,3). Math.Min
            // keeps afterNext valid when only two points are given.
            int previous = 0;
            int current = 0;
            int next = 1;
            int afterNext = Math.Min(2, length - 1);
            for (int j = 0; j < (length - 1); j++)
            {
                // This is the front piece from point current to point next. Reversing the path
                // then makes it run from next back to current, so the back piece appended after it
                // starts beside the point where the front piece ends.
                path.AddLines(this.GetCanonicalSegment(frontPoints[previous], frontPoints[current], frontPoints[next], frontPoints[afterNext], tension, resolution));
                path.Reverse();
                // This is the back piece for the same span, running from current to next.
                // CloseFigure joins its end to the front piece's start, giving one closed strip.
                path.AddLines(this.GetCanonicalSegment(backPoints[(length - 1) - previous], backPoints[(length - 1) - current], backPoints[(length - 1) - next], backPoints[(length - 1) - afterNext], tension, resolution));
                path.CloseFigure();
                // Each strip is filled and bordered on its own. The path is then cleared so the
                // next span starts empty.
                fillStyle.ApplyBackgroundStyle(g, path);
                fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);
                path.Reset();
                // Slide the window one point along, holding afterNext at the last index once it
                // runs past the end.
                previous = current;
                current = next;
                next = afterNext;
                afterNext++;
                if (afterNext >= length)
                {
                    afterNext = length - 1;
                }
            }
            path.Dispose();
        }

        /// <summary>
        /// Samples the full cardinal spline through points into one array of (length - 1) *
        /// resolution points. Its neighbour indices advance the same way as in
        /// FillPerspectiveCurves, so the first span repeats point 0 as its outer neighbour.
        /// </summary>
        private System.Drawing.PointF[] GetCurvePoints(System.Drawing.PointF[] points, float tension, int resolution)
        {
            int length = points.Length;
            System.Drawing.PointF[] destinationArray = new System.Drawing.PointF[(length - 1) * resolution];
            int previous = 0;
            int current = 0;
            int next = 1;
            int afterNext = 2;
            for (int i = 0; i < (length - 1); i++)
            {
                // Block i holds span i's samples, starting at offset i * resolution. The last
                // sample of one block and the first of the next are the same joint point, because
                // each span ends exactly where the next begins.
                System.Array.Copy(this.GetCanonicalSegment(points[previous], points[current], points[next], points[afterNext], tension, resolution), 0, destinationArray, i * resolution, resolution);
                previous = current;
                current = next;
                next = afterNext;
                afterNext++;
                if (afterNext >= length)
                {
                    afterNext = length - 1;
                }
            }
            return destinationArray;
        }

        /// <summary>
        /// Evaluates one cubic span of a cardinal spline from pt1 to pt2, with pt0 and pt3 only
        /// shaping the end tangents. Each tangent is tension times the chord between that end's
        /// neighbours. The coefficients are the Hermite basis expanded into powers of t, so t = 0
        /// gives pt1 and t = 1 gives pt2, up to rounding.
        /// </summary>
        private System.Drawing.PointF[] GetCanonicalSegment(System.Drawing.PointF pt0, System.Drawing.PointF pt1, System.Drawing.PointF pt2, System.Drawing.PointF pt3, float tension, int resolution)
        {
            System.Drawing.PointF[] segment = new System.Drawing.PointF[resolution];
            float tangent1X = tension * (pt2.X - pt0.X);
            float tangent1Y = tension * (pt2.Y - pt0.Y);
            float tangent2X = tension * (pt3.X - pt1.X);
            float tangent2Y = tension * (pt3.Y - pt1.Y);
            // Worked example with tension 0, pt1.X = 0 and pt2.X = 10: cubicX = -20 and quadraticX
            // = 30. So t = 0.5 gives -2.5 + 7.5 = 5, the midpoint, and t = 1 gives -20 + 30 = 10.
            float cubicX = ((tangent1X + tangent2X) + (2f * pt1.X)) - (2f * pt2.X);
            float cubicY = ((tangent1Y + tangent2Y) + (2f * pt1.Y)) - (2f * pt2.Y);
            float quadraticX = ((-2f * tangent1X) - tangent2X) - (3f * pt1.X);
            quadraticX += 3f * pt2.X;
            float quadraticY = ((-2f * tangent1Y) - tangent2Y) - (3f * pt1.Y);
            quadraticY += 3f * pt2.Y;
            float linearX = tangent1X;
            float linearY = tangent1Y;
            float constantX = pt1.X;
            float constantY = pt1.Y;
            for (int i = 0; i < resolution; i++)
            {
                // t runs evenly from 0 to 1 inclusive. With resolution 10 it steps by 1/9, so the
                // first and last samples are the span's end points.
                float t = ((float) i) / ((float) (resolution - 1));
                segment[i].X = ((((cubicX * t) * t) * t) + ((quadraticX * t) * t)) + (linearX * t) + constantX;
                segment[i].Y = ((((cubicY * t) * t) * t) + ((quadraticY * t) * t)) + (linearY * t) + constantY;
            }
            return segment;
        }

        /// <summary>
        /// Computes the same span as GetCanonicalSegment and strokes it with pen twice: once as the
        /// sampled curve and once as each sample mapped through DetectDepth with depth. The result
        /// outlines the front and back edges of the span, and nothing is filled.
        /// </summary>
        private void DrawCanonicalSegment(System.Drawing.Graphics g, System.Drawing.Brush brush, System.Drawing.Pen pen, System.Drawing.PointF pt0, System.Drawing.PointF pt1, System.Drawing.PointF pt2, System.Drawing.PointF pt3, System.Drawing.SizeF depth, float tension, int resolution)
        {
            System.Drawing.PointF[] curvePoints = new System.Drawing.PointF[resolution];
            System.Drawing.PointF[] depthPoints = new System.Drawing.PointF[resolution];
            float tangent1X = tension * (pt2.X - pt0.X);
            float tangent1Y = tension * (pt2.Y - pt0.Y);
            float tangent2X = tension * (pt3.X - pt1.X);
            float tangent2Y = tension * (pt3.Y - pt1.Y);
            float cubicX = ((tangent1X + tangent2X) + (2f * pt1.X)) - (2f * pt2.X);
            float cubicY = ((tangent1Y + tangent2Y) + (2f * pt1.Y)) - (2f * pt2.Y);
            float quadraticX = ((-2f * tangent1X) - tangent2X) - (3f * pt1.X);
            quadraticX += 3f * pt2.X;
            float quadraticY = ((-2f * tangent1Y) - tangent2Y) - (3f * pt1.Y);
            quadraticY += 3f * pt2.Y;
            float linearX = tangent1X;
            float linearY = tangent1Y;
            float constantX = pt1.X;
            float constantY = pt1.Y;
            for (int i = 0; i < resolution; i++)
            {
                float t = ((float) i) / ((float) (resolution - 1));
                curvePoints[i].X = ((((cubicX * t) * t) * t) + ((quadraticX * t) * t)) + (linearX * t) + constantX;
                curvePoints[i].Y = ((((cubicY * t) * t) * t) + ((quadraticY * t) * t)) + (linearY * t) + constantY;
                // Each sample's depth counterpart is stored at the same index, so the two
                // polylines have matching points.
                depthPoints[i] = this.DetectDepth(curvePoints[i], depth);
            }
            g.DrawLines(pen, curvePoints);
            g.DrawLines(pen, depthPoints);
        }

        /// <summary>
        /// Draws a prism from the outline startPoint, points, stopPoint extruded by depth. The
        /// faces are drawn in the order bottom, back, left, right, top, front; each is filled with
        /// the colour Wall.GetSideColor derives from fillColor for that side and outlined with
        /// borderColor when outLine is set. Later faces paint over earlier ones, so the front face,
        /// drawn last, covers what lies behind it.
        /// </summary>
        public void FillPerspectiveArea(System.Drawing.Graphics g, System.Drawing.PointF[] points, System.Drawing.PointF startPoint, System.Drawing.PointF stopPoint, System.Drawing.SizeF depth, System.Drawing.Color fillColor, System.Drawing.Color borderColor, bool outLine)
        {
            int length = points.Length;
            // This is a reversed copy mapped through DetectDepth, so backPoints[0] is the
            // counterpart of the last front point.
            System.Drawing.PointF[] backPoints = new System.Drawing.PointF[length];
            System.Array.Copy(points, backPoints, length);
            System.Array.Reverse(backPoints);
            for (int i = 0; i < length; i++)
            {
                backPoints[i] = this.DetectDepth(backPoints[i], depth);
            }
            // One brush serves every face; only its colour changes between faces.
            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(fillColor);
            System.Drawing.Pen pen = new System.Drawing.Pen(borderColor);
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Bottom);
            // The bottom face joins the two base points to their depth counterparts, with the
            // corners listed in drawing order.
            System.Drawing.PointF[] bottomSide = new System.Drawing.PointF[] { startPoint, stopPoint, this.DetectDepth(stopPoint, depth), this.DetectDepth(startPoint, depth) };
            g.FillPolygon(brush, bottomSide);
            if (outLine)
            {
                g.DrawPolygon(pen, bottomSide);
            }
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Back);
            // The back face runs from the counterpart of stopPoint along the reversed back curve
            // to the counterpart of startPoint. It is then closed into one figure.
            path.AddLine(this.DetectDepth(stopPoint, depth), backPoints[0]);
            path.AddLines(backPoints);
            path.AddLine(path.GetLastPoint(), this.DetectDepth(startPoint, depth));
            path.CloseFigure();
            g.FillPath(brush, path);
            if (outLine)
            {
                g.DrawPath(pen, path);
            }
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Left);
            // The side faces connect each base point with the nearest end of the curve and with
            // their depth counterparts.
            System.Drawing.PointF[] leftSide = new System.Drawing.PointF[] { startPoint, points[0], this.DetectDepth(points[0], depth), this.DetectDepth(startPoint, depth) };
            g.FillPolygon(brush, leftSide);
            if (outLine)
            {
                g.DrawPolygon(pen, leftSide);
            }
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Right);
            System.Drawing.PointF[] rightSide = new System.Drawing.PointF[] { stopPoint, points[length - 1], this.DetectDepth(points[length - 1], depth), this.DetectDepth(stopPoint, depth) };
            g.FillPolygon(brush, rightSide);
            if (outLine)
            {
                g.DrawPolygon(pen, rightSide);
            }
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Top);
            // There is one top quad per pair of neighbouring points. backPoints[(length - 2) - j]
            // is the counterpart of points[j + 1] and backPoints[(length - 1) - j] is that of
            // points[j], so the corners go round the quad without crossing.
            for (int j = 0; j < (length - 1); j++)
            {
                System.Drawing.PointF[] topSide = new System.Drawing.PointF[] { points[j], points[j + 1], backPoints[(length - 2) - j], backPoints[(length - 1) - j] };
                g.FillPolygon(brush, topSide);
                if (outLine)
                {
                    g.DrawPolygon(pen, topSide);
                }
            }
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Front);
            // The path is reused for the front face after Reset. It runs from startPoint up the
            // curve and down to stopPoint, and CloseFigure adds the base edge.
            path.Reset();
            path.AddLine(startPoint, points[0]);
            path.AddLines(points);
            path.AddLine(path.GetLastPoint(), stopPoint);
            path.CloseFigure();
            g.FillPath(brush, path);
            if (outLine)
            {
                g.DrawPath(pen, path);
            }
            path.Dispose();
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Draws the area in a slice of the full depth. Everything moves forward by fromZOrder
        /// percent of depth, and the prism is segmentDepth deep, the gap between the two
        /// percentages. With one colour the whole area goes through the single-colour
        /// FillPerspectiveArea; with more, each span becomes its own box. alpha replaces the alpha
        /// of every fill colour.
        /// </summary>
        public void FillPerspectiveArea(System.Drawing.Graphics g, System.Drawing.PointF[] points, System.Drawing.PointF startPoint, System.Drawing.PointF stopPoint, System.Drawing.Size depth, float fromZOrder, float toZOrder, System.Drawing.Color borderColor, bool outLine, byte alpha, params System.Drawing.Color[] fillColors)
        {
            if (points.Length < 2)
            {
                throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");
            }
            if ((fromZOrder < 0f) || (fromZOrder > 100f))
            {
                throw new ArgumentException("this value should be between 0-100", "fromZOrder");
            }
            if ((toZOrder < 0f) || (toZOrder > 100f))
            {
                throw new ArgumentException("this value should be between 0-100", "toZOrder");
            }
            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
            }
            int length = points.Length;
            // Points are shifted in a copy, so the caller's array is unchanged. startPoint and
            // stopPoint are PointF values, so shifting them in place affects only this call.
            System.Drawing.PointF[] shiftedPoints = new System.Drawing.PointF[length];
            System.Array.Copy(points, shiftedPoints, length);
            // For depth 50x30, fromZOrder 20 and toZOrder 60, segmentDepth is 20x12, and every
            // point moves by +10 in X and -6 in Y.
            System.Drawing.SizeF segmentDepth = new System.Drawing.SizeF(depth.Width * ((toZOrder - fromZOrder) / 100f), depth.Height * ((toZOrder - fromZOrder) / 100f));
            startPoint.X += depth.Width * (fromZOrder / 100f);
            startPoint.Y -= depth.Height * (fromZOrder / 100f);
            stopPoint.X += depth.Width * (fromZOrder / 100f);
            stopPoint.Y -= depth.Height * (fromZOrder / 100f);
            for (int i = 0; i < length; i++)
            {
                shiftedPoints[i].X += depth.Width * (fromZOrder / 100f);
                shiftedPoints[i].Y -= depth.Height * (fromZOrder / 100f);
            }
            // fillColors must hold at least one colour, since both branches read from it.
            if (fillColors.Length == 1)
            {
                this.FillPerspectiveArea(g, shiftedPoints, startPoint, stopPoint, segmentDepth, System.Drawing.Color.FromArgb(alpha, fillColors[0]), borderColor, outLine);
            }
            else
            {
                System.Drawing.Color color = fillColors[0];
                // Colours cycle by span index: with 3 colours and 5 points, the four spans use
                // colours 0, 1, 2, 0.
                for (int j = 0; j < (length - 1); j++)
                {
                    color = System.Drawing.Color.FromArgb(alpha, fillColors[j % fillColors.Length]);
                    // Each box drops vertically from the span's two points to the baseline at
                    // startPoint.Y, so neighbouring boxes share a side.
                    this.DrawAreaSegment(g, color, borderColor, segmentDepth, outLine, new System.Drawing.PointF(shiftedPoints[j].X, startPoint.Y), shiftedPoints[j], shiftedPoints[j + 1], new System.Drawing.PointF(shiftedPoints[j + 1].X, startPoint.Y));
                }
            }
        }

        /// <summary>
        /// Works like the vertical colour overload, and its single-colour path is identical. With
        /// several colours, each box extends sideways from its two points to the vertical line at
        /// startPoint.X, which gives horizontal bands.
        /// </summary>
        public void FillHorizontalPerspectiveArea(System.Drawing.Graphics g, System.Drawing.PointF[] points, System.Drawing.PointF startPoint, System.Drawing.PointF stopPoint, System.Drawing.Size depth, float fromZOrder, float toZOrder, System.Drawing.Color borderColor, bool outLine, byte alpha, params System.Drawing.Color[] fillColors)
        {
            if (points.Length < 2)
            {
                throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");
            }
            if ((fromZOrder < 0f) || (fromZOrder > 100f))
            {
                throw new ArgumentException("this value should be between 0-100", "fromZOrder");
            }
            if ((toZOrder < 0f) || (toZOrder > 100f))
            {
                throw new ArgumentException("this value should be between 0-100", "toZOrder");
            }
            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
            }
            int length = points.Length;
            System.Drawing.PointF[] shiftedPoints = new System.Drawing.PointF[length];
            System.Array.Copy(points, shiftedPoints, length);
            System.Drawing.SizeF segmentDepth = new System.Drawing.SizeF(depth.Width * ((toZOrder - fromZOrder) / 100f), depth.Height * ((toZOrder - fromZOrder) / 100f));
            startPoint.X += depth.Width * (fromZOrder / 100f);
            startPoint.Y -= depth.Height * (fromZOrder / 100f);
            stopPoint.X += depth.Width * (fromZOrder / 100f);
            stopPoint.Y -= depth.Height * (fromZOrder / 100f);
            for (int i = 0; i < length; i++)
            {
                shiftedPoints[i].X += depth.Width * (fromZOrder / 100f);
                shiftedPoints[i].Y -= depth.Height * (fromZOrder / 100f);
            }
            if (fillColors.Length == 1)
            {
                this.FillPerspectiveArea(g, shiftedPoints, startPoint, stopPoint, segmentDepth, System.Drawing.Color.FromArgb(alpha, fillColors[0]), borderColor, outLine);
            }
            else
            {
                System.Drawing.Color color = fillColors[0];
                for (int j = 0; j < (length - 1); j++)
                {
                    color = System.Drawing.Color.FromArgb(alpha, fillColors[j % fillColors.Length]);
                    // The base corners keep each point's Y and take startPoint.X.
                    this.DrawAreaSegment(g, color, borderColor, segmentDepth, outLine, new System.Drawing.PointF(startPoint.X, shiftedPoints[j].Y), shiftedPoints[j], shiftedPoints[j + 1], new System.Drawing.PointF(startPoint.X, shiftedPoints[j + 1].Y));
                }
            }
        }

        /// <summary>
        /// Draws the prism with BackgroundStyle painting. The front curve is shifted by fromZOrder
        /// and the back curve by toZOrder, while the depth corners of start, stop and the curve
        /// ends come from DetectDepth with segmentDepth. Each face except the front gets the style,
        /// then a grey fill in that side's colour from Wall.GetSideColor, then the style's border.
        /// The front face gets the style and border only.
        /// </summary>
        public void FillPerspectiveArea(System.Drawing.Graphics g, System.Drawing.PointF[] points, System.Drawing.PointF startPoint, System.Drawing.PointF stopPoint, System.Drawing.Size depth, float fromZOrder, float toZOrder, Valdezo.Elements.Background.BackgroundStyle fillStyle)
        {
            if (points.Length < 2)
            {
                throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");
            }
            if ((fromZOrder < 0f) || (fromZOrder > 100f))
            {
                throw new ArgumentException("this value should be between 0-100", "fromZOrder");
            }
            if ((toZOrder < 0f) || (toZOrder > 100f))
            {
                throw new ArgumentException("this value should be between 0-100", "toZOrder");
            }
            if (fromZOrder >= toZOrder)
            {
                throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
            }
            int length = points.Length;
            System.Drawing.PointF[] frontPoints = new System.Drawing.PointF[length];
            System.Array.Copy(points, frontPoints, length);
            System.Drawing.PointF[] backPoints = new System.Drawing.PointF[length];
            System.Array.Copy(points, backPoints, length);
            System.Array.Reverse(backPoints);
            System.Drawing.SizeF segmentDepth = new System.Drawing.SizeF(depth.Width * ((toZOrder - fromZOrder) / 100f), depth.Height * ((toZOrder - fromZOrder) / 100f));
            for (int i = 0; i < length; i++)
            {
                frontPoints[i].X += depth.Width * (fromZOrder / 100f);
                frontPoints[i].Y -= depth.Height * (fromZOrder / 100f);
                backPoints[i].X += depth.Width * (toZOrder / 100f);
                backPoints[i].Y -= depth.Height * (toZOrder / 100f);
            }
            startPoint.X += depth.Width * (fromZOrder / 100f);
            startPoint.Y -= depth.Height * (fromZOrder / 100f);
            stopPoint.X += depth.Width * (fromZOrder / 100f);
            stopPoint.Y -= depth.Height * (fromZOrder / 100f);
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            // Grey at alpha 80 is the base for the side colours. The brush's starting colour is
            // replaced before any face is filled.
            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(80, System.Drawing.Color.Gray));
            System.Drawing.Color fillColor = System.Drawing.Color.FromArgb(80, System.Drawing.Color.Gray);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Bottom);
            System.Drawing.PointF[] bottomSide = new System.Drawing.PointF[] { startPoint, stopPoint, this.DetectDepth(stopPoint, segmentDepth), this.DetectDepth(startPoint, segmentDepth) };
            // Each face is painted in the same order: style first, grey side colour over it,
            // border last, so the outline stays on top.
            fillStyle.ApplyBackgroundStyle(g, bottomSide);
            g.FillPolygon(brush, bottomSide);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, bottomSide);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Back);
            // These backPoints come from the toZOrder shift, not from DetectDepth, and
            // backPoints[0] is the deep copy of the last point.
            path.AddLine(this.DetectDepth(stopPoint, segmentDepth), backPoints[0]);
            path.AddLines(backPoints);
            path.AddLine(path.GetLastPoint(), this.DetectDepth(startPoint, segmentDepth));
            path.CloseFigure();
            fillStyle.ApplyBackgroundStyle(g, path);
            g.FillPath(brush, path);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Left);
            System.Drawing.PointF[] leftSide = new System.Drawing.PointF[] { startPoint, frontPoints[0], this.DetectDepth(frontPoints[0], segmentDepth), this.DetectDepth(startPoint, segmentDepth) };
            fillStyle.ApplyBackgroundStyle(g, leftSide);
            g.FillPolygon(brush, leftSide);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, leftSide);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Right);
            System.Drawing.PointF[] rightSide = new System.Drawing.PointF[] { stopPoint, frontPoints[length - 1], this.DetectDepth(frontPoints[length - 1], segmentDepth), this.DetectDepth(stopPoint, segmentDepth) };
            fillStyle.ApplyBackgroundStyle(g, rightSide);
            g.FillPolygon(brush, rightSide);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, rightSide);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Top);
            for (int j = 0; j < (length - 1); j++)
            {
                // This uses the same index pairing as the colour overload: the two back corners
                // are the deep copies of frontPoints[j + 1] and frontPoints[j].
                System.Drawing.PointF[] topSide = new System.Drawing.PointF[] { frontPoints[j], frontPoints[j + 1], backPoints[(length - 2) - j], backPoints[(length - 1) - j] };
                fillStyle.ApplyBackgroundStyle(g, topSide);
                g.FillPolygon(brush, topSide);
                fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, topSide);
            }
            path.Reset();
            // The front face runs from startPoint along the shifted curve to stopPoint and closes
            // along the base.
            path.AddLine(startPoint, frontPoints[0]);
            path.AddLines(frontPoints);
            path.AddLine(path.GetLastPoint(), stopPoint);
            path.CloseFigure();
            fillStyle.ApplyBackgroundStyle(g, path);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);
            path.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Draws one box for the quad bottomLeft, topLeft, topRight, bottomRight and its
        /// counterparts from DetectDepth. The bottom, back, left, right and top faces each get the
        /// style, a grey fill at alpha 100 in that side's colour from Wall.GetSideColor, and the
        /// border, in that order. The front quad gets only the style and border.
        /// </summary>
        private void DrawAreaSegment(System.Drawing.Graphics g, BackgroundStyle fillStyle, System.Drawing.SizeF depth, System.Drawing.PointF bottomLeft, System.Drawing.PointF topLeft, System.Drawing.PointF topRight, System.Drawing.PointF bottomRight)
        {
            System.Drawing.Color fillColor = System.Drawing.Color.FromArgb(100, 0x80, 0x80, 0x80);
            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(fillColor);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Bottom);
            System.Drawing.PointF[] bottomSide = new System.Drawing.PointF[] { bottomLeft, bottomRight, this.DetectDepth(bottomRight, depth), this.DetectDepth(bottomLeft, depth) };
            fillStyle.ApplyBackgroundStyle(g, bottomSide);
            g.FillPolygon(brush, bottomSide);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, bottomSide);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Back);
            System.Drawing.PointF[] backSide = new System.Drawing.PointF[] { this.DetectDepth(bottomLeft, depth), this.DetectDepth(bottomRight, depth), this.DetectDepth(topRight, depth), this.DetectDepth(topLeft, depth) };
            fillStyle.ApplyBackgroundStyle(g, backSide);
            g.FillPolygon(brush, backSide);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, backSide);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Left);
            System.Drawing.PointF[] leftSide = new System.Drawing.PointF[] { bottomLeft, topLeft, this.DetectDepth(topLeft, depth), this.DetectDepth(bottomLeft, depth) };
            fillStyle.ApplyBackgroundStyle(g, leftSide);
            g.FillPolygon(brush, leftSide);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, leftSide);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Right);
            System.Drawing.PointF[] rightSide = new System.Drawing.PointF[] { bottomRight, topRight, this.DetectDepth(topRight, depth), this.DetectDepth(bottomRight, depth) };
            fillStyle.ApplyBackgroundStyle(g, rightSide);
            g.FillPolygon(brush, rightSide);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, rightSide);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Top);
            System.Drawing.PointF[] topSide = new System.Drawing.PointF[] { topLeft, topRight, this.DetectDepth(topRight, depth), this.DetectDepth(topLeft, depth) };
            fillStyle.ApplyBackgroundStyle(g, topSide);
            g.FillPolygon(brush, topSide);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, topSide);
            System.Drawing.PointF[] frontSide = new System.Drawing.PointF[] { bottomLeft, bottomRight, topRight, topLeft };
            fillStyle.ApplyBackgroundStyle(g, frontSide);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, frontSide);
            brush.Dispose();
        }

        /// <summary>
        /// Draws one box the same way as the style overload but fills all six faces, front
        /// included, with side colours Wall.GetSideColor derives from fillColor. Each face is
        /// outlined with borderColor when outLine is set, and the front face is drawn last, over
        /// the others.
        /// </summary>
        private void DrawAreaSegment(System.Drawing.Graphics g, System.Drawing.Color fillColor, System.Drawing.Color borderColor, System.Drawing.SizeF depth, bool outLine, System.Drawing.PointF bottomLeft, System.Drawing.PointF topLeft, System.Drawing.PointF topRight, System.Drawing.PointF bottomRight)
        {
            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(fillColor);
            System.Drawing.Pen pen = new System.Drawing.Pen(borderColor);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Bottom);
            System.Drawing.PointF[] bottomSide = new System.Drawing.PointF[] { bottomLeft, bottomRight, this.DetectDepth(bottomRight, depth), this.DetectDepth(bottomLeft, depth) };
            g.FillPolygon(brush, bottomSide);
            if (outLine)
            {
                g.DrawPolygon(pen, bottomSide);
            }
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Back);
            System.Drawing.PointF[] backSide = new System.Drawing.PointF[] { this.DetectDepth(bottomLeft, depth), this.DetectDepth(bottomRight, depth), this.DetectDepth(topRight, depth), this.DetectDepth(topLeft, depth) };
            g.FillPolygon(brush, backSide);
            if (outLine)
            {
                g.DrawPolygon(pen, backSide);
            }
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Left);
            System.Drawing.PointF[] leftSide = new System.Drawing.PointF[] { bottomLeft, topLeft, this.DetectDepth(topLeft, depth), this.DetectDepth(bottomLeft, depth) };
            g.FillPolygon(brush, leftSide);
            if (outLine)
            {
                g.DrawPolygon(pen, leftSide);
            }
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Right);
            System.Drawing.PointF[] rightSide = new System.Drawing.PointF[] { bottomRight, topRight, this.DetectDepth(topRight, depth), this.DetectDepth(bottomRight, depth) };
            g.FillPolygon(brush, rightSide);
            if (outLine)
            {
                g.DrawPolygon(pen, rightSide);
            }
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Top);
            System.Drawing.PointF[] topSide = new System.Drawing.PointF[] { topLeft, topRight, this.DetectDepth(topRight, depth), this.DetectDepth(topLeft, depth) };
            g.FillPolygon(brush, topSide);
            if (outLine)
            {
                g.DrawPolygon(pen, topSide);
            }
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Front);
            System.Drawing.PointF[] frontSide = new System.Drawing.PointF[] { bottomLeft, bottomRight, topRight, topLeft };
            g.FillPolygon(brush, frontSide);
            if (outLine)
            {
                g.DrawPolygon(pen, frontSide);
            }
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Returns a new array with each input point mapped through DetectDepth with depth and
        /// zOrder. The input array is not written to.
        /// </summary>
        private System.Drawing.PointF[] GenerateInvertedPoint(System.Drawing.PointF[] input, System.Drawing.SizeF depth, float zOrder)
        {
            System.Drawing.PointF[] result = new System.Drawing.PointF[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                result[i] = this.DetectDepth(input[i], depth, zOrder);
            }
            return result;
        }

        /// <summary>
        /// Same as the overload above, but without a zOrder, so each point is mapped through the
        /// two-argument DetectDepth.
        /// </summary>
        private System.Drawing.PointF[] GenerateInvertedPoint(System.Drawing.PointF[] input, System.Drawing.SizeF depth)
        {
            System.Drawing.PointF[] result = new System.Drawing.PointF[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                result[i] = this.DetectDepth(input[i], depth);
            }
            return result;
        }
    }
}
