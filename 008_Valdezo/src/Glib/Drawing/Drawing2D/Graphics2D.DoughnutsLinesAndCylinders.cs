using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Valdezo.Elements.Background;
using Valdezo.Advanced;
using Valdezo.Glib.Drawing.Drawing3D;

namespace Valdezo.Glib.Drawing.Drawing2D {
    public partial class Graphics2D : Plot, IDisposable {

        /// <summary>
        /// Render a single segment of curved area with a properly plottd image to the specified <see cref="System.Drawing.Graphics"/>.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="fillColor">The System.Drawing.Color to use to draw face of the object.</param>
        /// <param name="borderColor">The System.Drawing.Color to use to draw the outline of the object or null no edge required.</param>
        /// <param name="depth"></param>
        /// <param name="tension"></param>
        /// <param name="resolution"></param>
        /// <param name="outLine"></param>
        /// <param name="bottomLeft"></param>
        /// <param name="topLeft"></param>
        /// <param name="topRight"></param>
        /// <param name="bottomRight"></param>
        /// <param name="curves"></param>
        /// <param name="bottomCurves"></param>
        private void DrawCurvedAreaSegment(Graphics g, Color fillColor, Color borderColor, SizeF depth, float tension, int resolution, bool outLine, PointF bottomLeft, PointF topLeft, PointF topRight, PointF bottomRight, PointF[] curves, PointF[] bottomCurves) {
            SolidBrush brush = new SolidBrush(fillColor);
            Pen pen = new Pen(borderColor);
            GraphicsPath path = new GraphicsPath();
            PointF[] canonicalSegment = GetCanonicalSegment(curves[0], curves[1], curves[2], curves[3], tension, resolution);
            PointF[] pfs = GetCanonicalSegment(DetectDepth(curves[0], depth), DetectDepth(curves[1], depth), DetectDepth(curves[2], depth), DetectDepth(curves[3], depth), tension, resolution);
            // bottom
            PointF[] bottomSegement = GetCanonicalSegment(bottomCurves[0], bottomCurves[1], bottomCurves[2], bottomCurves[3], tension, resolution);
            PointF[] bottomTargetSegment = GetCanonicalSegment(DetectDepth(bottomCurves[0], depth), DetectDepth(bottomCurves[1], depth), DetectDepth(bottomCurves[2], depth), DetectDepth(bottomCurves[3], depth), tension, resolution);
            //  bottom
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Bottom);
            path.AddLines(bottomSegement);
            path.Reverse();
            path.AddLines(bottomTargetSegment);
            path.CloseFigure();
            g.FillPath(brush, path);
            // back
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Back);
            path.Reset();
            path.AddLines(pfs);
            path.AddLine(DetectDepth(bottomRight, depth), DetectDepth(bottomLeft, depth));
            path.CloseFigure();
            g.FillPath(brush, path);
            if (outLine)
                g.DrawPath(pen, path);
            // left
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Left);
            PointF[] leftSideArea = { bottomLeft, topLeft, DetectDepth(topLeft, depth), DetectDepth(bottomLeft, depth) };
            g.FillPolygon(brush, leftSideArea);
            if (outLine)
                g.DrawPolygon(pen, leftSideArea);
            // right
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Right);
            PointF[] rightSideArea = { bottomRight, topRight, DetectDepth(topRight, depth), DetectDepth(bottomRight, depth) };
            g.FillPolygon(brush, rightSideArea);
            if (outLine)
                g.DrawPolygon(pen, rightSideArea);
            // top
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Top);
            path.Reset();
            path.AddLines(canonicalSegment);
            path.Reverse();
            path.AddLines(pfs);
            path.CloseFigure();
            g.FillPath(brush, path);
            if (outLine)
                g.DrawPath(pen, path);
            // front
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Front);
            path.Reset();
            path.AddLines(canonicalSegment);
            path.Reverse();
            path.AddLines(bottomSegement);
            path.CloseFigure();
            g.FillPath(brush, path);
            if (outLine)
                g.DrawPath(pen, path);
            path.Dispose();
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Represent 3D look area with two sides, union defined point set.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="tension">This must be equal to or greater than 0.</param>
        /// <param name="depth">Size of area</param>
        /// <param name="fillColor">The System.Drawing.Color to use to draw face of the object.</param>
        /// <param name="borderColor">The System.Drawing.Color to use to draw the outline of the object or null no edge required.</param>
        /// <param name="outLine"></param>
        public void Fill2SidePerspectiveCurvedArea(Graphics g, float tension, PointF[] bottomPoints, PointF[] topPoints, SizeF depth, Color fillColor, Color borderColor, bool outLine) {
            SolidBrush brush = new SolidBrush(fillColor);
            Pen pen = new Pen(borderColor);
            GraphicsPath path = new GraphicsPath(FillMode.Winding);
            int topCount = topPoints.Length;
            int bottomCount = bottomPoints.Length;
            PointF[] invertPoints = GenerateInvertedPoint(topPoints, depth, 0);
            PointF[] bottomInvertPoints = GenerateInvertedPoint(bottomPoints, depth, 0);
            // draw surface
            int resolution = 10;
            int p1Index = 0, p2Index = 0, p3Index = 1, p4Index = Math.Min(2, bottomCount - 1);
            for (int i = 0; i < bottomCount - 1; i++) {
                path.AddLines(GetCanonicalSegment(bottomPoints[p1Index], bottomPoints[p2Index], bottomPoints[p3Index], bottomPoints[p4Index], tension, resolution));
                path.Reverse();
                path.AddLines(GetCanonicalSegment(bottomInvertPoints[p1Index], bottomInvertPoints[p2Index], bottomInvertPoints[p3Index], bottomInvertPoints[p4Index], tension, resolution));
                path.CloseFigure();
                g.FillPath(brush, path);
                if (outLine)
                    g.DrawPath(pen, path);
                path.Reset();
                p1Index = p2Index;
                p2Index = p3Index; p3Index = p4Index;
                p4Index++;
                if (p4Index >= bottomCount)
                    p4Index = bottomCount - 1;
            }
            // left
            path.Reset();
            path.AddLine(bottomPoints[0], topPoints[0]);
            path.AddLine(invertPoints[0], bottomInvertPoints[0]);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Left);
            g.FillPath(brush, path);
            if (outLine)
                g.DrawPath(pen, path);
            // right
            path.Reset();
            path.AddLine(bottomPoints[bottomCount - 1], topPoints[topCount - 1]);
            path.AddLine(invertPoints[topCount - 1], bottomInvertPoints[bottomCount - 1]);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Right);
            g.FillPath(brush, path);
            if (outLine)
                g.DrawPath(pen, path);
            path.Reset();
            p1Index = 0;
            p2Index = 0;
            p3Index = 1;
            p4Index = Math.Min(2, topCount - 1);
            path.Reset();
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Top);
            for (int i = 0; i < topCount - 1; i++) {
                path.AddLines(GetCanonicalSegment(topPoints[p1Index], topPoints[p2Index], topPoints[p3Index], topPoints[p4Index], tension, resolution));
                path.Reverse();
                path.AddLines(GetCanonicalSegment(invertPoints[p1Index], invertPoints[p2Index], invertPoints[p3Index], invertPoints[p4Index], tension, resolution));
                path.CloseFigure();
                g.FillPath(brush, path);
                if (outLine)
                    g.DrawPath(pen, path);
                path.Reset();
                p1Index = p2Index;
                p2Index = p3Index; p3Index = p4Index;
                p4Index++;
                if (p4Index >= topCount)
                    p4Index = topCount - 1;
            }
            // front
            path.Reset();
            path.AddCurve(topPoints, tension);
            Array.Reverse(bottomPoints);
            path.AddCurve(bottomPoints, tension);
            brush.Color = Wall.GetSideColor(fillColor, WallSide.Front);
            g.FillPath(brush, path);
            if (outLine)
                g.DrawPath(pen, path);
            Array.Reverse(bottomPoints);
            path.Dispose();
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Represent 3D look area with two sides, union defined point set.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="tension">This must be equal to or greater than 0.</param>
        /// <param name="depth">Size of area.</param>
        /// <param name="fromZOrder">Percent of perspective's delta from 0(far side) to 100(front side).</param>
        /// <param name="toZOrder">Percent of perspective's delta from 0(far side) to 100(front side).</param>
        /// <param name="borderColor">The System.Drawing.Color to use to draw the outline of the object or null no edge required.</param>
        /// <param name="outLine"></param>
        /// <param name="alpha"></param>
        /// <param name="fillColors">The System.Drawing.Color to use to draw face of the object.</param>
        public void Fill2SidePerspectiveCurvedArea(Graphics g, float tension, PointF[] bottomPoints, PointF[] topPoints, Size depth, float fromZOrder, float toZOrder, Color borderColor, bool outLine, byte alpha, params Color[] fillColors) {
            if (topPoints.Length < 2)
                throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");
            if (fromZOrder < 0f || fromZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "fromZOrder");
            if (toZOrder < 0f || toZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "toZOrder");
            if (fromZOrder >= toZOrder)
                throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
            SizeF innerDepth = new SizeF(depth.Width * ((toZOrder - fromZOrder) / 100), depth.Height * ((toZOrder - fromZOrder) / 100));
            int topCount = topPoints.Length;
            PointF[] invertPoints = GenerateInvertedPoint(topPoints, depth, fromZOrder);
            PointF[] bottomInvertPoints = GenerateInvertedPoint(bottomPoints, depth, fromZOrder);
            // draw surface
            if (fillColors.Length == 1) {
                Fill2SidePerspectiveCurvedArea(g, tension, bottomInvertPoints, invertPoints, innerDepth, Color.FromArgb(alpha, fillColors[0]), borderColor, outLine);
            } else {
                Color fillColor = fillColors[0];
                int resolution = 10;
                int p1Index = 0, p2Index = 0, p3Index = 1, p4Index = Math.Min(2, topCount - 1);
                for (int i = 0; i < topCount - 1; i++) {
                    fillColor = Color.FromArgb(alpha, fillColors[i % fillColors.Length]);
                    DrawCurvedAreaSegment(g, fillColor, borderColor, innerDepth, tension, resolution, outLine, bottomInvertPoints[i], invertPoints[i], invertPoints[i + 1], bottomInvertPoints[i + 1],
                        new PointF[] { invertPoints[p1Index], invertPoints[p2Index], invertPoints[p3Index], invertPoints[p4Index] },
                        new PointF[] { bottomInvertPoints[p1Index], bottomInvertPoints[p2Index], bottomInvertPoints[p3Index], bottomInvertPoints[p4Index] });
                    p1Index = p2Index;
                    p2Index = p3Index; p3Index = p4Index;
                    p4Index++;
                    if (p4Index >= topCount)
                        p4Index = topCount - 1;
                }
            }
        }

        /// <summary>
        /// Represent 3D look area with two sides, union defined point set.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="tension">This must be equal to or greater than 0.</param>
        /// <param name="depth">Size of area.</param>
        /// <param name="fromZOrder">Percent of perspective's delta from 0(far side) to 100(front side).</param>
        /// <param name="toZOrder">Percent of perspective's delta from 0(far side) to 100(front side).</param>
        /// <param name="fillStyle">The <see cref="BackgroundStyle"/> object wich define appearance of area painted.</param>
        public void Fill2SidePerspectiveCurvedArea(Graphics g, float tension, PointF[] bottomPoints, PointF[] topPoints, Size depth, float fromZOrder, float toZOrder, BackgroundStyle fillStyle) {
            if (topPoints.Length < 2)
                throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");
            if (fromZOrder < 0f || fromZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "fromZOrder");
            if (toZOrder < 0f || toZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "toZOrder");
            if (fromZOrder >= toZOrder)
                throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
            SolidBrush brush = new SolidBrush(Color.FromArgb(80, Color.Gray));
            Color borderColor = Color.FromArgb(80, Color.Gray);
            int resolution = 10;
            int p1Index = 0, p2Index = 0, p3Index = 1, p4Index = 2;
            GraphicsPath path = new GraphicsPath(FillMode.Winding);
            SizeF innerDepth = new SizeF(depth.Width * ((toZOrder - fromZOrder) / 100), depth.Height * ((toZOrder - fromZOrder) / 100));
            int topCount = topPoints.Length;
            int bottomCount = bottomPoints.Length;
            PointF[] invertPoints = GenerateInvertedPoint(topPoints, depth, fromZOrder);
            PointF[] bottomInvertPoints = GenerateInvertedPoint(bottomPoints, depth, fromZOrder);
            PointF[] invertInvertPoints = GenerateInvertedPoint(invertPoints, innerDepth);
            PointF[] bottomInvertInvertPoints = GenerateInvertedPoint(bottomInvertPoints, innerDepth);
            // left
            path.AddLine(bottomInvertPoints[0], invertPoints[0]);
            path.AddLine(invertInvertPoints[0], bottomInvertInvertPoints[0]);
            fillStyle.ApplyBackgroundStyle(g, path);
            brush.Color = Wall.GetSideColor(borderColor, WallSide.Left);
            g.FillPath(brush, path);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);
            // right
            path.Reset();
            path.AddLine(bottomInvertPoints[bottomCount - 1], invertPoints[topCount - 1]);
            path.AddLine(invertInvertPoints[topCount - 1], bottomInvertInvertPoints[bottomCount - 1]);
            fillStyle.ApplyBackgroundStyle(g, path);
            brush.Color = Wall.GetSideColor(borderColor, WallSide.Right);
            g.FillPath(brush, path);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);
            path.Reset();
            p1Index = 0;
            p2Index = 0;
            p3Index = 1;
            p4Index = Math.Min(2, topCount - 1);
            path.Reset();
            for (int i = 0; i < topCount - 1; i++) {
                path.AddLines(GetCanonicalSegment(invertPoints[p1Index], invertPoints[p2Index], invertPoints[p3Index], invertPoints[p4Index], tension, resolution));
                path.Reverse();
                path.AddLines(GetCanonicalSegment(invertInvertPoints[p1Index], invertInvertPoints[p2Index], invertInvertPoints[p3Index], invertInvertPoints[p4Index], tension, resolution));
                path.CloseFigure();
                fillStyle.ApplyBackgroundStyle(g, path);
                fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);
                path.Reset();
                p1Index = p2Index;
                p2Index = p3Index; p3Index = p4Index;
                p4Index++;
                if (p4Index >= topCount)
                    p4Index = topCount - 1;
            }
            // front
            path.Reset();
            path.AddCurve(invertPoints, tension);
            Array.Reverse(bottomInvertPoints);
            path.AddCurve(bottomInvertPoints, tension);
            fillStyle.ApplyBackgroundStyle(g, path);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, path);
            {
                path.Dispose();
                brush.Dispose();
            }
        }
        /// <summary>
        /// Draws a filled in pie shape with an outline or only draw the outline.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="center">the center point of the pie's circle</param>
        /// <param name="near">The distance to the inner of pie's arc.</param>
        /// <param name="far">The distance to the outer of pie's arc.</param>
        /// <param name="start"></param>
        /// <param name="sweep"></param>
        /// <param name="edgecolor">The color of the outline.</param>
        /// <param name="fillcolor"></param>
        /// <param name="outLine"></param>
        public void FillDoughnut(Graphics g, PointF center, float near, float far, float start, float sweep, Color edgecolor, Color fillColor, bool outLine) {
            GraphicsPath dPath = this.GetDoughnutPath(center, near, far, start, sweep);
            SolidBrush brush = new SolidBrush(fillColor);
            Pen pen = new Pen(edgecolor);
            g.FillPath(brush, dPath);
            if (outLine)
                g.DrawPath(pen, dPath);
            dPath.Dispose();
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Draws a filled in pie shape with an outline or only draw the outline.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="fillStyle"></param>
        /// <param name="center">the center point of the pie's circle</param>
        /// <param name="near">The distance to the inner of pie's arc.</param>
        /// <param name="far">The distance to the outer of pie's arc.</param>
        /// <param name="start"></param>
        /// <param name="sweep"></param>
        public void FillDoughnut(Graphics g, BackgroundStyle fillStyle, PointF center, float near, float far, float start, float sweep) {
            GraphicsPath dPath = this.GetDoughnutPath(center, near, far, start, sweep);
            fillStyle.ApplyBackgroundStyle(g, dPath);
            fillStyle.BorderObject.ApplyBorder(g, fillStyle.Alpha, dPath);
            dPath.Dispose();
        }

        /// <summary>
        /// Gets a GraphicsPath for a doughnut piece whose center is the given center point.
        /// </summary>
        /// <param name="center">the center point of the pie's circle</param>
        /// <param name="near">The distance to the inner of pie's arc.</param>
        /// <param name="far">The distance to the outer of pie's arc.</param>
        /// <param name="start"></param>
        /// <param name="sweep"></param>
        /// <returns>The <see cref="Drawing2D.GraphicsPath"/> object.</returns>
        public GraphicsPath GetDoughnutPath(PointF center, float near, float far, float start, float sweep) {
            GraphicsPath section = new GraphicsPath();
            PointF sLocation = center;
            sLocation.X -= near;
            sLocation.Y -= near;
            SizeF sSize = new SizeF(near * 2, near * 2);
            RectangleF sRect = new RectangleF(sLocation, sSize);
            section.AddArc(sRect, start, sweep);

            PointinArc(center, near, start); // start of the inside of the doughnut
            PointinArc(center, far, start); // end of the outside of the doughnut slice

            PointF fLocation = center;
            fLocation.X -= far;
            fLocation.Y -= far;
            SizeF fSize = new SizeF(far * 2, far * 2);
            RectangleF fRect = new RectangleF(fLocation, fSize);
            section.AddArc(fRect, start + sweep, -sweep);
            section.CloseAllFigures();
            return section;
        }

        /// <summary>
        /// Calc point in specified arc.
        /// </summary>
        /// <param name="center">Center of cycle which define the arc.</param>
        /// <param name="radius">Radius of cycle which define the arc.</param>
        /// <param name="angle">Angle of cycle which define the arc.</param>
        /// <returns></returns>
        public static PointF PointinArc(PointF center, float radius, float angle) {
            return new PointF() {
                X = (float)(center.X + radius * Math.Cos(GraphicsUtil.ToRadians(angle))),
                Y = (float)(center.Y + radius * Math.Sin(GraphicsUtil.ToRadians(angle)))
            };
        }

        /// <summary>
        ///  Draws a single StepLine using specified Pen and two points.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="pen">The System.Drawing.Pen that determines the color, width, and style of the line segment.</param>
        /// <param name="pt1">These points represents the start and end points of the line segment.</param>
        /// <param name="pt2">These points represents the start and end points of the line segment.</param>
        public void DrawStepLine(Graphics g, Pen pen, PointF pt1, PointF pt2) {
            PointF p1 = new PointF(pt2.X, pt1.Y);
            g.DrawLine(pen, pt1, p1);
            g.DrawLine(pen, p1, pt2);
        }
        /// <summary>
        /// Draws a series of line segments using specified Pen and a PointF Array.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="pen">The System.Drawing.Pen that determines the color, width, and style of the line segment.</param>
        /// <param name="pts">The points that represents the points to connect.</param>
        public void DrawStepLines(Graphics g, Pen pen, PointF[] pts) {
            for (int i = 0; i < pts.Length - 1; i++)
                this.DrawStepLine(g, pen, pts[i], pts[i + 1]);
        }

        /// <summary>
        /// Draws a series of line segments using specified Pen and a PointF Array.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="pen">The System.Drawing.Pen that determines the color, width, and style of the line segment.</param>
        /// <param name="pts">The points that represents the points to connect.</param>
        public void DrawLines(Graphics g, Pen pen, PointF[] pts) {
            g.DrawLines(pen, pts);
        }

        /// <summary>
        /// Draws a series of line segments using specified Pen and a PointF Array with big value. 
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="pen">The System.Drawing.Pen that determines the color, width, and style of the line segment.</param>
        /// <param name="pts">The points that represents the points to connect.</param>
        /// <param name="connectedStyles">The inner style of points in Pts array.</param>
        public void DrawLines(Graphics g, Pen pen, PointF[] pts, InternalConnectedStyle[] connectedStyles) {
            System.Collections.ArrayList points = new System.Collections.ArrayList(pts.Length);
            bool encounteredVisiblePoints = false;
            for (int i = 0; i < pts.Length; i++) {
                if (connectedStyles[i] == InternalConnectedStyle.ZeroValue) {
                    points.Add(new PointF(pts[i].X, this.World2Screen(0, 0).Y));
                    encounteredVisiblePoints = true;
                } else if (connectedStyles[i] == InternalConnectedStyle.Skipped) {
                    encounteredVisiblePoints = true;
                } else {
                    points.Add(pts[i]);
                }
            }
            PointF[] pfs = new PointF[points.Count];
            points.CopyTo(pfs);
            if (encounteredVisiblePoints) {
                if (pfs.Length > 1)
                    g.DrawLines(pen, pfs);
            } else {
                for (int i = 0; i < pfs.Length - 1; i++) {
                    if (connectedStyles[i] == InternalConnectedStyle.Default &&
                        connectedStyles[i + 1] == InternalConnectedStyle.Default)
                        g.DrawLine(pen, pfs[i], pfs[i + 1]);
                }
            }
        }

        /// <summary>
        ///  Draws a series of curve segments using specified Pen and a PointF Array.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="pen">The System.Drawing.Pen that determines the color, width, and style of the line segment.</param>
        /// <param name="pts">The points that represents the points to connect.</param>
        /// <param name="tension"></param>
        public void DrawCurve(Graphics g, Pen pen, PointF[] pts, float tension) {
            g.DrawCurve(pen, pts, tension);
        }

        /// <summary>
        /// Draw 3D box with specified style.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="borderPen">The System.Drawing.Pen that determines the color, width, and style of the border of box segment.</param>
        /// <param name="frontBound">Indicate the bound of front side of the box.</param>
        /// <param name="fromZOrder">Determining the position of the front side of rectangle in three dimension.</param>
        /// <param name="toZOrder">Determining the position of the far side of rectangle in three dimension.</param>
        /// <param name="depth">Depth from one side to other side.</param>
        public void DrawPerspectiveBox(Graphics g, Pen borderPen, RectangleF frontBound, float fromZOrder, float toZOrder, SizeF depth) {
            if (fromZOrder < 0f || fromZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "fromZOrder");
            if (toZOrder < 0f || toZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "toZOrder");
            if (fromZOrder >= toZOrder)
                throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
            RectangleF front = new RectangleF(frontBound.Location, frontBound.Size);
            if (fromZOrder > 0) {
                front.X += depth.Width * (fromZOrder / 100);
                front.Y -= depth.Height * (fromZOrder / 100);
            }
            RectangleF far = front;
            far.X += depth.Width * ((toZOrder - fromZOrder) / 100);
            far.Y -= depth.Height * ((toZOrder - fromZOrder) / 100);
            g.DrawPolygon(borderPen, Wall.GetSideRectangle(front, far, WallSide.Bottom));
            g.DrawPolygon(borderPen, Wall.GetSideRectangle(front, far, WallSide.Back));
            g.DrawPolygon(borderPen, Wall.GetSideRectangle(front, far, WallSide.Left));
            g.DrawPolygon(borderPen, Wall.GetSideRectangle(front, far, WallSide.Right));
            g.DrawPolygon(borderPen, Wall.GetSideRectangle(front, far, WallSide.Front));
            g.DrawPolygon(borderPen, Wall.GetSideRectangle(front, far, WallSide.Top));
        }

        /// <summary>
        /// Draw Horizontal 3D Cylinder using specified pen.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="borderPen">The System.Drawing.Pen that determines the color, width, and style of the border of box segment.</param>
        /// <param name="frontBound">Indicate the bound of front side of the box.</param>
        /// <param name="fromZOrder">Determining the position of the front side of rectangle in three dimension.</param>
        /// <param name="toZOrder">Determining the position of the far side of rectangle in three dimension.</param>
        /// <param name="depth">Depth from one side to other side.</param>
        public void DrawHorizontalCylinder(Graphics g, Pen borderPen, RectangleF frontBound, float fromZOrder, float toZOrder, SizeF depth) {
            if (fromZOrder < 0f || fromZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "fromZOrder");
            if (toZOrder < 0f || toZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "toZOrder");
            if (fromZOrder >= toZOrder)
                throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
            if (frontBound.Width <= 0 || frontBound.Height <= 0)
                return;
            RectangleF front = new RectangleF(frontBound.Location, frontBound.Size);
            if (fromZOrder > 0) {
                front.X += depth.Width * (fromZOrder / 100);
                front.Y -= depth.Height * (fromZOrder / 100);
            }
            RectangleF far = front;
            far.X += depth.Width * ((toZOrder - fromZOrder) / 100);
            far.Y -= depth.Height * ((toZOrder - fromZOrder) / 100);
            RectangleF rFarSide = default(RectangleF);
            RectangleF rForward = default(RectangleF);
            GraphicsPath TopSurface = new GraphicsPath();
            rFarSide = new RectangleF(new PointF(front.Right, (front.Y + far.Y) / 2), new SizeF(far.Left - front.Left, front.Height));
            rForward = new RectangleF(new PointF(front.X, (front.Y + far.Y) / 2), new SizeF(far.Left - front.Left, front.Height));
            TopSurface.AddEllipse(rForward);
            g.DrawPath(borderPen, TopSurface);
            TopSurface.Reset();
            TopSurface.AddArc(rForward, 90, 180);
            TopSurface.AddLine(TopSurface.GetLastPoint(), new PointF(front.Right, (front.Y + far.Y) / 2));
            TopSurface.AddArc(rFarSide, -90, 180);
            TopSurface.CloseFigure();
            g.DrawPath(borderPen, TopSurface);
            TopSurface.Reset();
            TopSurface.AddEllipse(rFarSide);
            g.DrawPath(borderPen, TopSurface);
            TopSurface.Dispose();
        }

        /// <summary>
        /// Draw Perspective 2D Vertical Cylinder
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="borderPen">The System.Drawing.Pen that determines the color, width, and style of the border of box segment.</param>
        /// <param name="frontBound">Indicate the bound of front side of the box.</param>
        /// <param name="fromZOrder">Determining the position of the front side of rectangle in three dimension.</param>
        /// <param name="toZOrder">Determining the position of the far side of rectangle in three dimension.</param>
        /// <param name="depth">Depth from one side to other side.</param>
        public void DrawCylinder(Graphics g, Pen borderPen, RectangleF frontBound, float fromZOrder, float toZOrder, SizeF depth) {
            if (fromZOrder < 0f || fromZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "fromZOrder");
            if (toZOrder < 0f || toZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "toZOrder");
            if (fromZOrder >= toZOrder)
                throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
            if (frontBound.Width <= 0 || frontBound.Height <= 0)
                return;
            RectangleF front = new RectangleF(frontBound.Location, frontBound.Size);
            if (fromZOrder > 0) {
                front.X += depth.Width * (fromZOrder / 100);
                front.Y -= depth.Height * (fromZOrder / 100);
            }
            RectangleF far = front;
            far.X += depth.Width * ((toZOrder - fromZOrder) / 100);
            far.Y -= depth.Height * ((toZOrder - fromZOrder) / 100);
            RectangleF rside = default(RectangleF);
            RectangleF rForward = default(RectangleF);
            GraphicsPath TopSurface = new GraphicsPath();
            rside = new RectangleF((front.X + far.X) / 2, far.Location.Y, front.Width, front.Y - far.Y);
            rForward = new RectangleF(new PointF((front.X + far.X) / 2, far.Bottom), new SizeF(front.Width, front.Y - far.Y));
            TopSurface.AddEllipse(rForward);
            g.DrawPath(borderPen, TopSurface);
            TopSurface.Reset();
            TopSurface.AddArc(rside, 0, 180);
            TopSurface.AddLine(TopSurface.GetLastPoint(), new PointF((front.X + far.X) / 2, (front.Bottom + far.Bottom) / 2));
            TopSurface.AddArc(rForward, 180, -180);
            TopSurface.CloseFigure();
            g.DrawPath(borderPen, TopSurface);
            TopSurface.Reset();
            TopSurface.AddEllipse(rside);
            g.DrawPath(borderPen, TopSurface);
            TopSurface.Dispose();
        }


        /// <summary>
        /// Draw a series of line segments using specified Pen and a PointF Array organized with perspective.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="borderPen">The System.Drawing.Pen that determines the color, width, and style of the line segment.</param>
        /// <param name="points">These points represents a line segment which aren't a closed.</param>
        /// <param name="depth">Depth from one side to other side.</param>
        /// <param name="fromZOrder">Determining the position of the front side of rectangle in three dimension.</param>
        /// <param name="toZOrder">Determining the position of the far side of rectangle in three dimension.</param>
        public void DrawPerspectiveLines(Graphics g, Pen borderPen, PointF[] points, Size depth, float fromZOrder, float toZOrder) {
            points = (PointF[])points.Clone();
            if (points.Length < 2)
                throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");
            if (fromZOrder < 0f || fromZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "fromZOrder");
            if (toZOrder < 0f || toZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "toZOrder");
            if (fromZOrder >= toZOrder)
                throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
            int num = points.Length;
            PointF[] pfs = new PointF[num];
            Array.Copy(points, pfs, num);
            Array.Reverse(pfs);
            for (int i = 0; i < num; i++) {
                points[i].X += depth.Width * (fromZOrder / 100);
                points[i].Y -= depth.Height * (fromZOrder / 100);
                pfs[i].X += depth.Width * (toZOrder / 100);
                pfs[i].Y -= depth.Height * (toZOrder / 100);
            }
            for (int i = 0; i < num - 1; i++) {
                g.DrawPolygon(borderPen, new PointF[] { points[i], points[i + 1], pfs[num - 2 - i], pfs[num - 1 - i] });
            }
        }

        /// <summary>
        ///  Draw a series of step line segments using specified Pen and a PointF Array organized with perspective.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object that represents the surface to be drawn upon.</param>
        /// <param name="borderPen">The System.Drawing.Pen that determines the color, width, and style of the line segment.</param>
        /// <param name="points">These points represents a step line segment which aren't a closed.</param>
        /// <param name="depth">Depth from one side to other side.</param>
        /// <param name="fromZOrder">Determining the position of the front side of rectangle in three dimension.</param>
        /// <param name="toZOrder">Determining the position of the far side of rectangle in three dimension.</param>
        public void DrawPerspectiveStepLines(Graphics g, Pen borderPen, PointF[] points, Size depth, float fromZOrder, float toZOrder) {
            points = (PointF[])points.Clone();
            if (points.Length < 2)
                throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");
            if (fromZOrder < 0f || fromZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "fromZOrder");
            if (toZOrder < 0f || toZOrder > 100f)
                throw new ArgumentException("this value should be between 0-100", "toZOrder");
            if (fromZOrder >= toZOrder)
                throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
            int num = points.Length;
            PointF[] pfs = new PointF[num];
            Array.Copy(points, pfs, num);
            Array.Reverse(pfs);
            for (int i = 0; i < num; i++) {
                points[i].X += depth.Width * (fromZOrder / 100);
                points[i].Y -= depth.Height * (fromZOrder / 100);
                pfs[i].X += depth.Width * (toZOrder / 100);
                pfs[i].Y -= depth.Height * (toZOrder / 100);
            }
            PointF step1 = new PointF(0, 0);
            PointF step2 = new PointF(0, 0);
            for (int i = 0; i < num - 1; i++) {
                step1.X = points[i + 1].X;
                step1.Y = points[i].Y;
                step2.X = pfs[num - 2 - i].X;
                step2.Y = pfs[num - 1 - i].Y;
                g.DrawPolygon(borderPen, new PointF[] { points[i], step1, step2, pfs[num - 1 - i] });
                g.DrawPolygon(borderPen, new PointF[] { step1, points[i + 1], pfs[num - 2 - i], step2 });
            }
        }
    }
}
