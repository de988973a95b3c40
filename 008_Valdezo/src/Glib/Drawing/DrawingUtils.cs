/*
 * Draws rounded and balloon-shaped outlines, frame borders and shadows, chart legend keys,
 * stock-price legend samples and color-scale legends with GDI+ on a Graphics the caller supplies.
 * The DefinePath overloads hold the shared geometry, corner arcs joined by edge lines, which the
 * frame, shadow and fill methods stroke or fill. DefineInternalPath, DefineImageFrameInnerPath and
 * GetCoveringPath shrink that outline to describe inner areas. DrawLegendSymbol switches on the
 * item's symbol to draw a line, pie, circle, marker, doughnut or rectangle, and DrawSurfaceLegend
 * labels a gradient bitmap made by the palette builders. The class keeps no state, so its methods
 * can be called in any order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Valdezo.Elements.Background;
using Valdezo.Elements.Frame;
using Valdezo.Elements.Legend;
using Valdezo.Elements.Markers;
using Valdezo.Glib.Container.Layout;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Utils.Debug;

namespace Valdezo.Glib.Drawing
{
    /// <summary>
    /// Methods that return a GraphicsPath or Bitmap hand ownership to the caller. The Draw and Fill
    /// methods dispose each pen, brush and path they create before returning.
    /// </summary>
    public class DrawingUtils
    {
        #region Public Methods

        /// <summary>
        /// Strokes the rounded outline from the integer DefinePath with a one-pixel pen of the
        /// given color. Each corner arc sits in a square whose side is radius, so the visible curve
        /// has half that radius.
        /// </summary>
        public static void DrawRoundRectangle(Graphics g, Color color, Rectangle bound, int radius)
        {
            GraphicsPath gp = DefinePath(bound.X, bound.Y, bound.Width, bound.Height, radius);
            Pen pen = new Pen(color);
            g.DrawPath(pen, gp);
            gp.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Builds a closed rounded box with a pointer whose tip is location. offset is a percentage
        /// of the box width: width 200 and offset 10 give thumbLength 20. With left true the box
        /// keeps bound's position, and the pointer's base lies on the top edge from x + thumbLength
        /// to x + 2 * thumbLength; bound.X 100 gives a base from 120 to 140. The caller disposes
        /// the returned path.
        /// </summary>
        public static GraphicsPath GetBalloon(PointF location, RectangleF bound, int offset, int radius, bool left)
        {
            GraphicsPath gp = new GraphicsPath();
            float thumbLength = bound.Width * offset * .01f;
            float x = bound.X;
            float y = bound.Y;
            float width = bound.Width;
            float height = bound.Height;
            if (left)
            {
                // The figure starts at the tip and runs to the far end of the pointer's base. The
                // final top-edge line ends at the base's near end, and CloseFigure joins that
                // point back to the tip to form the triangle. Consecutive segments in one figure
                // are joined automatically, so the outline is continuous.
                gp.AddLine(location.X, location.Y, x + thumbLength * 2, y);
                gp.AddLine(x + thumbLength * 2 + radius, y, x + width - radius, y);
                gp.AddArc(x + width - radius, y, radius, radius, 270, 90);
                gp.AddLine(x + width, y + radius, x + width, y + height - radius);
                gp.AddArc(x + width - radius, y + height - radius, radius, radius, 0, 90);
                gp.AddLine(x + width - radius, y + height, x + radius, y + height);
                gp.AddArc(x, y + height - radius, radius, radius, 90, 90);
                gp.AddLine(x, y + height - radius, x, y + radius);
                gp.AddArc(x, y, radius, radius, 180, 90);
                gp.AddLine(x + radius, y, x + thumbLength, y);
                gp.CloseFigure();
            }
            else
            {
                // For a right-hand balloon the box moves left by its width plus thumbLength, so it
                // ends thumbLength before bound.X. The pointer's base then lies from x + width - 2
                // * thumbLength to x + width - thumbLength. Example: bound.X 300, width 200 and
                // thumbLength 20 give x 80 and a base from 240 to 260.
                x -= width + thumbLength;
                gp.AddLine(location.X, location.Y, x + (width - thumbLength), y);
                gp.AddLine(x + (width - thumbLength) + radius, y, x + width - radius, y);
                gp.AddArc(x + width - radius, y, radius, radius, 270, 90);
                gp.AddLine(x + width, y + radius, x + width, y + height - radius);
                gp.AddArc(x + width - radius, y + height - radius, radius, radius, 0, 90);
                gp.AddLine(x + width - radius, y + height, x + radius, y + height);
                gp.AddArc(x, y + height - radius, radius, radius, 90, 90);
                gp.AddLine(x, y + height - radius, x, y + radius);
                gp.AddArc(x, y, radius, radius, 180, 90);
                gp.AddLine(x + radius, y, x + (width - thumbLength * 2), y);
                gp.CloseFigure();
            }

            return gp;
        }

        /// <summary>
        /// Paints a soft shadow offset 5 pixels right and down, then the solid rounded rectangle on
        /// top of it. Only the right and bottom strips of the shadow stay visible.
        /// </summary>
        public static void FillRoundShadowRectangle(Graphics g, Color color, Color shadowColor, Rectangle bound,
                                                    int radius)
        {
            int shadowWidth = 5;
            GraphicsPath gp = DefinePath(bound.X, bound.Y, bound.Width, bound.Height, radius);
            // FocusScales shrinks the gradient's inner region by shadowWidth on each side,
            // relative to the path width. A 100-pixel-wide path gives 1 - 10/100 = 0.9, and both
            // axes use this width-based factor. The gradient runs from shadowColor in the focus
            // region to transparent at the outline.
            float sw = (1 - ((float) shadowWidth*2/gp.GetBounds().Width));
            PathGradientBrush brush = new PathGradientBrush(gp)
                                          {
                                              CenterPoint = new Point(0, 0),
                                              CenterColor = shadowColor,
                                              SurroundColors = new Color[] {Color.Transparent},
                                              FocusScales = new PointF(sw, sw),
                                          };
            // The brush was built from the unshifted path before this translation. The fill below
            // uses the outline after the shift.
            Matrix m = new Matrix();
            m.Translate(shadowWidth, shadowWidth);
            gp.Transform(m);
            g.FillPath(brush, gp);
            // Painted last so the body covers the shadow except along the offset strips. It builds
            // its own path from the unshifted bound.
            FillRoundRectangle(g, color, bound, radius);
            gp.Dispose();
            m.Dispose();
            brush.Dispose();
        }

        public static void FillRoundRectangle(Graphics g, Color color, Rectangle bound, int radius)
        {
            GraphicsPath gp = DefinePath(bound.X, bound.Y, bound.Width, bound.Height, radius);
            SolidBrush brush = new SolidBrush(color);
            g.FillPath(brush, gp);
            gp.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Traces a closed rounded rectangle clockwise from the top edge: top line, top-right arc
        /// starting at 270 degrees, right line, bottom-right arc from 0, bottom line, bottom-left
        /// arc from 90, left line, top-left arc from 180. Every arc sweeps 90 degrees inside a
        /// radius-by-radius square at its corner. The caller disposes the returned path.
        /// </summary>
        public static GraphicsPath DefinePath(int x, int y, int width, int height, int radius)
        {
            GraphicsPath gp = new GraphicsPath();
            gp.AddLine(x + radius, y, x + width - radius, y);
            gp.AddArc(x + width - radius, y, radius, radius, 270, 90);
            gp.AddLine(x + width, y + radius, x + width, y + height - radius);
            gp.AddArc(x + width - radius, y + height - radius, radius, radius, 0, 90);
            gp.AddLine(x + width - radius, y + height, x + radius, y + height);
            gp.AddArc(x, y + height - radius, radius, radius, 90, 90);
            gp.AddLine(x, y + height - radius, x, y + radius);
            gp.AddArc(x, y, radius, radius, 180, 90);
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// Traces the same outline as the integer overload, but each corner can be round or square.
        /// roundCorner must hold at least four flags, in the order top-left, top-right,
        /// bottom-left, bottom-right; fewer throw IndexOutOfRangeException. A square corner gets
        /// radius zero, so both adjoining lines reach the exact corner and no arc is added there.
        /// </summary>
        public static GraphicsPath DefinePath(float x, float y, float width, float height, float radius,
                                              params bool[] roundCorner)
        {
            GraphicsPath gp = new GraphicsPath();
            float radiusTopLeft = radius;
            float radiusTopRight = radius;
            float radiusBottomLeft = radius;
            float radiusBottomRight = radius;
            if (!roundCorner[0]) radiusTopLeft = 0;
            if (!roundCorner[1]) radiusTopRight = 0;
            if (!roundCorner[2]) radiusBottomLeft = 0;
            if (!roundCorner[3]) radiusBottomRight = 0;
            gp.AddLine(x + radiusTopLeft, y, x + width - radiusTopRight, y);
            if (roundCorner[1])
            {
                gp.AddArc(x + width - radius, y, radius, radius, 270, 90);
            }
            gp.AddLine(x + width, y + radiusTopRight, x + width, y + height - radiusBottomRight);
            if (roundCorner[3])
            {
                gp.AddArc(x + width - radius, y + height - radius, radius, radius, 0, 90);
            }
            gp.AddLine(x + width - radiusBottomRight, y + height, x + radiusBottomLeft, y + height);
            if (roundCorner[2])
            {
                gp.AddArc(x, y + height - radius, radius, radius, 90, 90);
            }
            gp.AddLine(x, y + height - radiusBottomLeft, x, y + radiusTopLeft);
            if (roundCorner[0])
            {
                gp.AddArc(x, y, radius, radius, 180, 90);
            }
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// Returns the outline of the area left inside a frame: the rounded path, inset by the
        /// border and trimmed on the side or sides the shadow takes. Each call writes the argument
        /// values to MDebug.Log.
        /// </summary>
        public static GraphicsPath DefineInternalPath(float x, float y, float width, float height, float cornerRadius,
                                                      int borderWidth, int shadowAngle, float shadowWidth,
                                                      params bool[] roundCorner)
        {
            MDebug.Log(" (DrawingUtils) DefineInternalPath X : " + x + ", Y: " + y + "{" + width + ", " + height +
                       "}RoundRadius" + cornerRadius + " BorderWidth : " + borderWidth + " ShadowWidth: " + shadowWidth);
            var gp = new GraphicsPath();
            // The radius shrinks by twice the border only when it is greater than that amount.
            // Radius 20 with border 3 becomes 14, while radius 5 with border 3 stays 5.
            if (cornerRadius > borderWidth*2) cornerRadius -= borderWidth*2;
        	float cornerRadiusTopLeft = cornerRadius;
        	float cornerRadiusTopRight = cornerRadius;
        	float cornerRadiusBottomLeft = cornerRadius;
        	float cornerRadiusBottomRight = cornerRadius;

            // The path is inset by borderWidth on every side, so width and height each lose twice
            // the border.
            x += borderWidth;
            y += borderWidth;
            width -= borderWidth*2;
            height -= borderWidth*2;
            // Each shadowAngle removes shadowWidth from one or two sides. Angle 0 trims the right,
            // 90 the top, 180 the left and 270 the bottom. Angles 1-89 trim top and right, 91-179
            // top and left, 181-269 left and bottom, and 271-359 right and bottom; any other angle
            // trims nothing. Example: 100x60 at the origin with border 2, angle 45 and shadow 4
            // gives x 2, y 6, width 92, height 52.
            if (shadowAngle == 0)
            {
                width -= shadowWidth;
            }
            else if (shadowAngle == 90)
            {
                y += shadowWidth;
                height -= shadowWidth;
            }
            else if (shadowAngle == 180)
            {
                x += shadowWidth;
                width -= shadowWidth;
            }
            else if (shadowAngle == 270)
            {
                height -= shadowWidth;
            }
            else if (shadowAngle >= 1 && shadowAngle <= 89)
            {
                y += shadowWidth;
                width -= shadowWidth;
                height -= shadowWidth;
            }
            else if (shadowAngle >= 91 && shadowAngle <= 179)
            {
                y += shadowWidth;
                x += shadowWidth;
                width -= shadowWidth;
                height -= shadowWidth;
            }
            else if (shadowAngle >= 181 && shadowAngle <= 269)
            {
                x += shadowWidth;
                width -= shadowWidth;
                height -= shadowWidth;
            }
            else if (shadowAngle >= 271 && shadowAngle <= 359)
            {
                width -= shadowWidth;
                height -= shadowWidth;
            }

            // The four corner flags follow the same rule and order as in the float DefinePath. The
            // arcs below use the reduced cornerRadius.
            if (!roundCorner[0]) cornerRadiusTopLeft = 0;
            if (!roundCorner[1]) cornerRadiusTopRight = 0;
            if (!roundCorner[2]) cornerRadiusBottomLeft = 0;
            if (!roundCorner[3]) cornerRadiusBottomRight = 0;

            gp.AddLine(x + cornerRadiusTopLeft, y, x + width - cornerRadiusTopRight, y);
            if (roundCorner[1])
            {
                gp.AddArc(x + width - cornerRadius, y, cornerRadius, cornerRadius, 270, 90);
            }
            gp.AddLine(x + width, y + cornerRadiusTopRight, x + width, y + height - cornerRadiusBottomRight);
            if (roundCorner[3])
            {
                gp.AddArc(x + width - cornerRadius, y + height - cornerRadius, cornerRadius, cornerRadius, 0, 90);
            }
            gp.AddLine(x + width - cornerRadiusBottomRight, y + height, x + cornerRadiusBottomLeft, y + height);
            if (roundCorner[2])
            {
                gp.AddArc(x, y + height - cornerRadius, cornerRadius, cornerRadius, 90, 90);
            }
            gp.AddLine(x, y + height - cornerRadiusBottomLeft, x, y + cornerRadiusTopLeft);
            if (roundCorner[0])
            {
                gp.AddArc(x, y, cornerRadius, cornerRadius, 180, 90);
            }
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// The factors are percentages of the full size. Width 200, height 100, left 10, right 5,
        /// top 20 and bottom 10 give margins of 20 and 20 and an inner size of 170 by 70. The
        /// rectangle starts at (leftMargin, topMargin) and goes to DefineInternalPath with border
        /// 0, so only the radius reduction and shadow trimming apply after that.
        /// </summary>
        public static GraphicsPath DefineImageFrameInnerPath(float x, float y, float width, float height,
                                                             float leftFactor, float rightFactor, float topFactor,
                                                             float bottomFactor, float cornerRadius, int shadowAngle,
                                                             float shadowWidth, params bool[] roundCorner)
        {
        	float leftMargin = (leftFactor/100f)*width;
            float topMargin = (topFactor/100f)*height;
            float shrinkedWidth = width - leftMargin - (rightFactor/100f*width);
            float shrinkedHeihgt = height - topMargin - (bottomFactor/100f*height);
            return DefineInternalPath(leftMargin, topMargin, shrinkedWidth, shrinkedHeihgt, cornerRadius, 0, shadowAngle, shadowWidth, roundCorner);
        }

        /// <summary>
        /// Returns an integer rounded path scaled down from size, with a fixed scale, offset factor
        /// and radius for each style. shade2 uses 0.96, 0.007 and 16; every other style uses 0.954,
        /// 0.0085 and 1. Example for shade2 at 500x300: w 480, h 288, x (int)3.36 = 3, y (int)2.016
        /// = 2. Each call logs the style.
        /// </summary>
        public static GraphicsPath GetCoveringPath(ImageFrameStyle imageFrameStyle, Size size)
        {
            MDebug.Log("Getting Path for ..." + imageFrameStyle);
            if (imageFrameStyle.Equals(ImageFrameStyle.shade2))
            {
                float factor = .007f;
                float s = .96f;
                var r = 16;
                var w = (int) (size.Width*s);
                var h = (int) (size.Height*s);
                var x = (int) (w*factor);
                var y = (int) (h*factor);
                return DefinePath(x, y, (int) (size.Width*s), (int) (size.Height*s), r);
            }
            else
            {
                float factor = .0085f;
                var s = .954f;
                var r = 1;
                var w = (int) (size.Width*s);
                var h = (int) (size.Height*s);
                var x = (int) (w*factor);
                var y = (int) (h*factor);
                return DefinePath(x, y, w, h, r);
            }
        }

        /// <summary>
        /// Fills the whole frame outline with a path gradient, WhiteSmoke in the focus region and
        /// shadowColor at the outline. Bounds under 10 pixels on either side are skipped, which
        /// also keeps the divisions below away from tiny or zero sizes. Example: width 200, border
        /// 2 and shadow 8 give ws = 1 - 10/200 = 0.95.
        /// </summary>
        public static void FillFrameShadow(Graphics g, RectangleF bound, float cornerRadius, float borderWidth,
                                           float shadowWidth, float shadowAngle, Color shadowColor,
                                           params bool[] roundCorner)
        {
            if (bound.Width < 10 || bound.Height < 10) return;
            GraphicsPath gp = DefinePath(bound.X, bound.Y, bound.Width, bound.Height, cornerRadius, roundCorner);
            float ws = 1 - (borderWidth + shadowWidth)/bound.Width;
            float hs = 1 - (borderWidth + shadowWidth)/bound.Height;
            PointF centerPoint;
            // The four right angles put the gradient center at the midpoint of the left, bottom,
            // right or top edge. Any other angle asks Graphics2D.PointinArc for a point, passing
            // the bound's center, half its shorter side and 180 - shadowAngle.
            if (shadowAngle == 0)
            {
                centerPoint = new PointF(bound.X, (bound.Top + bound.Bottom)/2);
            }
            else if (shadowAngle == 90)
            {
                centerPoint = new PointF((bound.Left + bound.Right)/2, bound.Bottom);
            }
            else if (shadowAngle == 180)
            {
                centerPoint = new PointF(bound.Right, (bound.Top + bound.Bottom)/2);
            }
            else if (shadowAngle == 270)
            {
                centerPoint = new PointF((bound.Left + bound.Right)/2, bound.Top);
            }
            else
            {
                centerPoint = Graphics2D.PointinArc(new PointF((bound.Left + bound.Right)/2, (bound.Top + bound.Bottom)/2),
                                                    Math.Min(bound.Width, bound.Height)/2, 180 - shadowAngle);
            }
            var brush = new PathGradientBrush(gp)
            {
                CenterPoint = centerPoint,
                CenterColor = Color.WhiteSmoke,
                SurroundColors = new[] {shadowColor},
                FocusScales = new PointF(ws, hs)
            };
            g.FillPath(brush, gp);

            gp.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Works like FillFrameShadow, but on a path the caller supplies and keeps; the path is not
        /// disposed here. The focus region is transparent and the outline is shadowColor, so only
        /// the shadow band shows, and ws and hs use shadowWidth alone. Example: bounds of 100x50
        /// with shadow 5 give ws 0.95 and hs 0.9.
        /// </summary>
        public static void FillPathShadow(Graphics g, GraphicsPath gp, float shadowWidth, float shadowAngle,
                                          Color shadowColor)
        {
            RectangleF bound = gp.GetBounds();
            if (bound.Width < 10 || bound.Height < 10) return;
            float ws = 1 - (shadowWidth)/bound.Width;
            float hs = 1 - (shadowWidth)/bound.Height;
            PointF centerPoint;
            if (shadowAngle == 0)
            {
                centerPoint = new PointF(bound.X, (bound.Top + bound.Bottom)/2);
            }
            else if (shadowAngle == 90)
            {
                centerPoint = new PointF((bound.Left + bound.Right)/2, bound.Bottom);
            }
            else if (shadowAngle == 180)
            {
                centerPoint = new PointF(bound.Right, (bound.Top + bound.Bottom)/2);
            }
            else if (shadowAngle == 270)
            {
                centerPoint = new PointF((bound.Left + bound.Right)/2, bound.Top);
            }
            else
            {
                centerPoint = Graphics2D.PointinArc(new PointF((bound.Left + bound.Right)/2, (bound.Top + bound.Bottom)/2),
                                                    Math.Min(bound.Width, bound.Height)/2, 180 - shadowAngle);
            }
            var brush = new PathGradientBrush(gp)
            {
                CenterPoint = centerPoint,
                CenterColor = Color.Transparent,
                SurroundColors = new[] {shadowColor},
                FocusScales = new PointF(ws, hs)
            };
            g.FillPath(brush, gp);
            brush.Dispose();
        }

        /// <summary>
        /// Inset alignment keeps the stroke inside the outline, so a frame borderWidth wide grows
        /// inward from bound.
        /// </summary>
        public static void DrawColorFrame(Graphics g, RectangleF bound, float borderWidth, float cornerRadius,
                                          Color frameColor, DashStyle dashStyle, params bool[] roundCorner)
        {
            GraphicsPath gp = DefinePath(bound.X, bound.Y, bound.Width, bound.Height, cornerRadius, roundCorner);
            var pen = new Pen(frameColor, borderWidth) {DashStyle = dashStyle, Alignment = PenAlignment.Inset};
            g.DrawPath(pen, gp);
            gp.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// The hatch brush draws foreColor lines on a frameColor background, and the pen strokes
        /// with that brush. The pen is disposed before the brush it uses.
        /// </summary>
        public static void DrawHatchFrame(Graphics g, RectangleF bound, float borderWidth, float cornerRadius,
                                          Color frameColor, Color foreColor, DashStyle dashStyle, HatchStyle hatchStyle,
                                          params bool[] roundCorner)
        {
            GraphicsPath gp = DefinePath(bound.X, bound.Y, bound.Width, bound.Height, cornerRadius, roundCorner);
            var hb = new HatchBrush(hatchStyle, foreColor, frameColor);
            var pen = new Pen(hb, borderWidth) {DashStyle = dashStyle, Alignment = PenAlignment.Inset};
            
            g.DrawPath(pen, gp);
            gp.Dispose();
            pen.Dispose();
            hb.Dispose();
        }

        /// <summary>
        /// Draws the legend key for item inside bound, choosing the shape by item.Symbol; any
        /// symbol without its own case becomes a filled rectangle. Antialiasing is switched on for
        /// the caller's Graphics and stays on after return.
        /// </summary>
        public static void DrawLegendSymbol(Graphics g, RectangleF bound, LegendItem item)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            switch (item.Symbol)
            {
                case LegendSymbol.Line:
                    Pen pen = new Pen(item.SymbolColor, 2);
                    // More than one symbol color gives five striped segments. A single color gives
                    // one 2-pixel line through the vertical middle.
                    if (item.SymbolColors.Length > 1)
                    {
                        DrawMultiColorLineSymbol(g, bound, item.SymbolColors);
                    }
                    else
                    {
                        g.DrawLine(pen, bound.Location.X, bound.Location.Y + bound.Height/2,
                                   bound.Location.X + bound.Width, bound.Location.Y + bound.Height/2);
                    }
                    // MarkerType holds a name that is parsed into the MarkerType enum, and
                    // Enum.Parse throws if the name matches no member. The marker box shrinks by
                    // 20% of the width on each side, on both axes: a 20x10 bound becomes 12x2 at
                    // offset (4, 4).
                    if (item.MarkerType != null)
                    {
                        float length = bound.Width*.2f;
                        bound.Inflate(-length, -length);
                        Marker marker =
                            MarkerFactory.MakeMarker(
                                (MarkerType) Enum.Parse(typeof (MarkerType), item.MarkerType));
                        marker.Draw(g, Rectangle.Round(bound), item.SymbolColor);
                    }
                    pen.Dispose();
                    break;
                case LegendSymbol.Pie:
                    // The box grows 1.8 times from its top-left corner, and the pie spans 180 to
                    // 270 degrees, which is the upper-left quarter. The quarter's corner therefore
                    // lands at 0.9 of the original size: a 10x10 bound gives an 18x18 ellipse
                    // centered 9 pixels in from the corner on each axis.
                    bound.Width *= 1.8f;
                    bound.Height *= 1.8f;
                    // The fill comes from the item's background fill first, then its brush, then a
                    // solid SymbolColor brush. A black outline is drawn in all three cases.
                    if (item.BackgroundFillObject != null)
                    {
                        GraphicsPath gp = new GraphicsPath();
                        gp.AddPie(Rectangle.Round(bound), 180, 90);
                        item.BackgroundFillObject.ApplyBackground(g, 255, gp);
                        gp.Dispose();
                    }
                    else if (item.Brush != null)
                    {
                        g.FillPie(item.Brush, Rectangle.Round(bound), 180, 90);
                    }
                    else
                    {
                        var brush = new SolidBrush(item.SymbolColor);
                        g.FillPie(brush, Rectangle.Round(bound), 180, 90);
                        brush.Dispose();
                    }
                    g.DrawPie(Pens.Black, Rectangle.Round(bound), 180, 90);
                    break;
                case LegendSymbol.Circle:
                    if (item.Brush != null)
                    {
                        g.FillEllipse(item.Brush, bound);
                    }
                    else if (item.BubbleLighting)
                    {
                        // For bubble lighting, a radial gradient runs from white at the center to
                        // SymbolColors at the rim. A one-pixel SymbolColor outline follows.
                        GraphicsPath gp = new GraphicsPath();
                        gp.AddEllipse(bound);
                        PathGradientBrush brush = new PathGradientBrush(gp)
                                                      {
                                                          CenterPoint =
                                                              new PointF((bound.Left + bound.Right)/2,
                                                                         (bound.Top + bound.Bottom)/2),
                                                          CenterColor = Color.White,
                                                          SurroundColors = item.SymbolColors
                                                      };
                        g.FillEllipse(brush, bound);
                        Pen p = new Pen(item.SymbolColor);
                        g.DrawEllipse(p, bound);
                        p.Dispose();
                        brush.Dispose();
                        gp.Dispose();
                        break;
                    }
                    else
                    {
                        SolidBrush brush = new SolidBrush(item.SymbolColor);
                        g.FillEllipse(brush, Rectangle.Round(bound));
                        brush.Dispose();
                    }
                    break;
                case LegendSymbol.Scatter:
                    // A scatter item without a marker name draws nothing.
                    if (item.MarkerType != null)
                    {
                        Marker marker =
                            MarkerFactory.MakeMarker(
                                (MarkerType) Enum.Parse(typeof (MarkerType), item.MarkerType));
                        marker.Draw(g, Rectangle.Round(bound), item.SymbolColor);
                        break;
                    }
                    break;
                case LegendSymbol.Doughnut:
                    // Graphics2D.FillDoughnut receives the bound's bottom-right corner as its
                    // point, 0.4 of the width and the full width as its two lengths, and the
                    // 90-degree sweep from 180 used for pie keys.
                    var img = new Graphics2D();
                    if (item.BackgroundFillObject != null)
                    {
                        // The item's fill is handed over through a new BackgroundStyle whose
                        // FillObject.Clone is given the item's fill object.
                        var bgStyle = new BackgroundStyle();
                        bgStyle.FillObject.Clone(item.BackgroundFillObject);
                        img.FillDoughnut(g, bgStyle, new PointF(bound.Right, bound.Bottom), bound.Width*.4f, bound.Width,
                                         180, 90);
                        bgStyle = null;
                    }
                    else
                    {
                        img.FillDoughnut(g, new PointF(bound.Right, bound.Bottom), bound.Width*.4f, bound.Width, 180, 90,
                                         Color.Black, item.SymbolColor, true);
                    }
                    img = null;
                    break;
                default:

                    // The rectangle key uses its own order of choice: the background fill first,
                    // then multi-color stripes, then a solid fill.
                    if (item.BackgroundFillObject != null)
                    {
                        item.BackgroundFillObject.ApplyBackground(g, 255, bound);
                    }
                    else if (item.SymbolColors.Length > 1)
                    {
                        DrawMultiColorSymbol(g, bound, item.SymbolColors);
                    }
                    else
                    {
                        SolidBrush brush = new SolidBrush(item.SymbolColor);
                        g.FillRectangle(brush, bound);
                        brush.Dispose();
                    }
                    break;
            }
        }

        /// <summary>
        /// Splits bound into five equal vertical stripes and cycles through colors. Two colors give
        /// A, B, A, B, A, and three give A, B, C, A, B. The array must not be empty, because
        /// colors[0] is read first.
        /// </summary>
        public static void DrawMultiColorSymbol(Graphics g, RectangleF bound, Color[] colors)
        {
            float w = bound.Width*(1/5f);
            SolidBrush brush = new SolidBrush(colors[0]);
            for (int i = 0; i < 5; i++)
            {
                brush.Color = colors[i%colors.Length];
                g.FillRectangle(brush, bound.X + i*w, bound.Y, w, bound.Height);
            }
            brush.Dispose();
        }

        /// <summary>
        /// Uses the same five-stripe cycle, but each stripe is only 2 pixels tall and ends at the
        /// vertical middle of bound, forming a dashed colored line.
        /// </summary>
        public static void DrawMultiColorLineSymbol(Graphics g, RectangleF bound, Color[] colors)
        {
            float w = bound.Width*(1/5f);
            SolidBrush brush = new SolidBrush(colors[0]);
            for (int i = 0; i < 5; i++)
            {
                brush.Color = colors[i%colors.Length];
                g.FillRectangle(brush, bound.X + i*w, (bound.Top + bound.Bottom)/2 - 2, w, 2);
            }
            brush.Dispose();
        }

        /// <summary>
        /// Draws a sample price bar with labeled parts. A vertical line at the center runs from 20%
        /// to 80% of the height, a left tick at 40% marks the open and a right tick at 60% marks
        /// the close.
        /// </summary>
        public static void DrawHLOCLegend(Graphics g, RectangleF bound, Color fillColor, Color foreColor, Font font)
        {
            Pen pen = new Pen(fillColor, 1.5f);

            // The pen stays 1.5 wide unless 5% of the shorter side, rounded up, exceeds 2. An
            // 80x60 bound gives ceil(3) = 3, so the pen becomes 3 wide; both candle methods use
            // the same rule.
            float p = (float) Math.Ceiling(Math.Min(bound.Width*0.05f, bound.Height*0.05f));
            if (p > 2)
            {
                pen.Width = p;
            }

            SolidBrush brush = new SolidBrush(foreColor);
            PointF pHigh = new PointF((bound.Left + bound.Right)/2, bound.Top + bound.Height*0.2f);
            PointF pLow = new PointF((bound.Left + bound.Right)/2, bound.Bottom - bound.Height*0.2f);

            PointF pOpen = new PointF((bound.Left + bound.Right)/2, bound.Top + bound.Height*0.4f);
            PointF pOpen1 = new PointF(bound.Left + bound.Width*0.3f, bound.Top + bound.Height*0.4f);

            PointF pClose = new PointF((bound.Left + bound.Right)/2, bound.Top + bound.Height*0.6f);
            PointF pClose1 = new PointF(bound.Left + bound.Width*0.7f, bound.Top + bound.Height*0.6f);

            g.DrawLine(pen, pHigh, pLow);
            g.DrawLine(pen, pOpen, pOpen1);
            g.DrawLine(pen, pClose, pClose1);

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            // Far line alignment puts High's text above the top point, and Near puts Low's text
            // below the bottom point.
            format.LineAlignment = StringAlignment.Far;
            g.DrawString("High", font, brush, pHigh, format);
            format.LineAlignment = StringAlignment.Near;
            g.DrawString("Low", font, brush, pLow, format);

            // The shared format switches to vertical text only at this point. High and Low stay
            // horizontal, while Open and Close are drawn rotated at the tick ends.
            format.FormatFlags = StringFormatFlags.DirectionVertical;
            format.Alignment = StringAlignment.Center;

            format.LineAlignment = StringAlignment.Far;
            g.DrawString("Open", font, brush, pOpen1, format);
            format.LineAlignment = StringAlignment.Near;
            g.DrawString("Close", font, brush, pClose1, format);
            format.Dispose();

            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Splits bound along its longer side into two halves, with the black candle in the first
        /// (left or top) and the white candle in the second. Example: 120x40 gives two 60x40
        /// halves, and 40x120 gives two 40x60 halves.
        /// </summary>
        public static void DrawCandleLegend(Graphics g, RectangleF bound, Color fillColor, Color foreColor, Font font)
        {
            RectangleF blackCandleBound;
            RectangleF whiteCandleBound;
            if (bound.Width > bound.Height)
            {
                blackCandleBound = new RectangleF(bound.Location, new SizeF(bound.Width/2, bound.Height));
                whiteCandleBound = new RectangleF((bound.Left + bound.Right)/2, bound.Y, bound.Width/2, bound.Height);
            }
            else
            {
                blackCandleBound = new RectangleF(bound.Location, new SizeF(bound.Width, bound.Height/2));
                whiteCandleBound = new RectangleF(bound.X, (bound.Top + bound.Bottom)/2, bound.Width, bound.Height/2);
            }
            DrawBlackCandleLegend(g, blackCandleBound, fillColor, foreColor, font);
            DrawWhiteCandleLegend(g, whiteCandleBound, fillColor, foreColor, font);
        }

        /// <summary>
        /// Draws a wick from 20% to 80% of the height and a body filled with fillColor. The body
        /// spans from (40%, 30%) to (60%, 70%) of bound.
        /// </summary>
        private static void DrawBlackCandleLegend(Graphics g, RectangleF bound, Color fillColor, Color foreColor,
                                                  Font font)
        {
            var pen = new Pen(fillColor, 1.5f) {Alignment = PenAlignment.Center};
            float p = (float) Math.Ceiling(Math.Min(bound.Width*0.05f, bound.Height*0.05f));
            if (p > 2)
            {
                pen.Width = p;
            }
            SolidBrush sbrush = new SolidBrush(foreColor);
            SolidBrush brush = new SolidBrush(fillColor);

            PointF pHigh = new PointF((bound.Left + bound.Right)/2, bound.Top + bound.Height*0.2f);
            PointF pLow = new PointF((bound.Left + bound.Right)/2, bound.Bottom - bound.Height*0.2f);
            PointF pOpen = new PointF(bound.Left + bound.Width*0.4f, bound.Top + bound.Height*0.3f);
            PointF pClose = new PointF(bound.Left + bound.Width*0.6f, bound.Top + bound.Height*0.7f);

            g.DrawLine(pen, pHigh, pLow);
            g.FillRectangle(brush, pOpen.X, pOpen.Y, Math.Abs(pOpen.X - pClose.X), Math.Abs(pOpen.Y - pClose.Y));

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Far;
            g.DrawString("High", font, sbrush, pHigh, format);
            format.LineAlignment = StringAlignment.Near;
            g.DrawString("Low", font, sbrush, pLow, format);

            // Open is right-aligned so it ends at the body's upper-left corner, and Close starts
            // at the lower-right corner. Both are centered vertically on those points.
            format.LineAlignment = StringAlignment.Center;
            format.Alignment = StringAlignment.Far;
            g.DrawString("Open", font, sbrush, pOpen, format);
            format.Alignment = StringAlignment.Near;
            g.DrawString("Close", font, sbrush, pClose, format);
            format.Dispose();

            sbrush.Dispose();
            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Uses the same geometry as the black candle, but fills the body white. After the wick is
        /// drawn at full width, the pen drops to 0.5 to outline the body.
        /// </summary>
        private static void DrawWhiteCandleLegend(Graphics g, RectangleF bound, Color fillColor, Color foreColor,
                                                  Font font)
        {
            var pen = new Pen(fillColor, 1.5f) {Alignment = PenAlignment.Center};

            float p = (float) Math.Ceiling(Math.Min(bound.Width*0.05f, bound.Height*0.05f));
            if (p > 2)
            {
                pen.Width = p;
            }
            SolidBrush sbrush = new SolidBrush(foreColor);
            SolidBrush brush = new SolidBrush(Color.White);
            PointF pHigh = new PointF((bound.Left + bound.Right)/2, bound.Top + bound.Height*0.2f);
            PointF pLow = new PointF((bound.Left + bound.Right)/2, bound.Bottom - bound.Height*0.2f);
            PointF pOpen = new PointF(bound.Left + bound.Width*0.4f, bound.Top + bound.Height*0.3f);
            PointF pClose = new PointF(bound.Left + bound.Width*0.6f, bound.Top + bound.Height*0.7f);

            g.DrawLine(pen, pHigh, pLow);
            g.FillRectangle(brush, pOpen.X, pOpen.Y, Math.Abs(pOpen.X - pClose.X), Math.Abs(pOpen.Y - pClose.Y));
            pen.Width = 0.5f;
            pen.Alignment = PenAlignment.Center;
            g.DrawRectangle(pen, pOpen.X, pOpen.Y, Math.Abs(pOpen.X - pClose.X), Math.Abs(pOpen.Y - pClose.Y));

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Far;
            g.DrawString("High", font, sbrush, pHigh, format);
            format.LineAlignment = StringAlignment.Near;
            g.DrawString("Low", font, sbrush, pLow, format);

            format.LineAlignment = StringAlignment.Center;
            format.Alignment = StringAlignment.Far;
            // Labels are swapped relative to the black candle: Close sits at the body's upper-left
            // corner and Open at its lower-right.
            g.DrawString("Close", font, sbrush, pOpen, format);
            format.Alignment = StringAlignment.Near;
            g.DrawString("Open", font, sbrush, pClose, format);

            sbrush.Dispose();
            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Draws a color-scale key: a gradient strip from CreateColorPalette or
        /// CreateVerticalColorPalette, then one label per color at evenly spaced positions. The
        /// Left and Bottom positions lay the strip horizontally with vertical text; any other
        /// position stacks the bands vertically with horizontal labels. When min and max are both
        /// zero the labels are percentages.
        /// </summary>
        public static void DrawSurfaceLegend(Graphics g, RectangleF bound, Color[] colors, float min, float max,
                                             Position position, Color foreColor, Font font)
        {
            bool isVertical = ((int) (Position.Left) == (int) (position) ||
                               position == Position.Bottom);
            int num = colors.Length;
            float itemLength;
            bool enoughSpace = true;
            float palleteLength;

            SolidBrush brush = new SolidBrush(foreColor);
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;

            // A sample label is measured: "99.99" for the percentage case, or max in F2 format
            // otherwise. If it is longer than 60% of the bound's width (its height when
            // isVertical), the strip fills the whole bound and the labels are centered over it
            // instead of sitting beside it.
            if (max == 0 && min == 0)
            {
                if (!isVertical)
                {
                    SizeF size = g.MeasureString("99.99", font);
                    if (size.Width > bound.Width*.6f)
                    {
                        enoughSpace = false;
                    }
                }

                if (isVertical)
                {
                    float labelLength = g.MeasureString("99.99", font).Width;
                    if (labelLength > bound.Height*.6f)
                    {
                        enoughSpace = false;
                    }
                }
            }
            else
            {
                if (!isVertical)
                {
                    SizeF size = g.MeasureString(max.ToString("F2"), font);
                    if (size.Width > bound.Width*.6f)
                    {
                        enoughSpace = false;
                    }
                }

                if (isVertical)
                {
                    float labelLength = g.MeasureString(max.ToString("F2"), font).Width;
                    if (labelLength > bound.Height*.6f)
                    {
                        enoughSpace = false;
                    }
                }
            }

            if (isVertical)
            {
                format.FormatFlags = StringFormatFlags.DirectionVertical;
                if (enoughSpace)
                {
                    // When there is enough room the strip takes 40% of the height, and labels
                    // start just below it, a further 5% of the height down.
                    palleteLength = bound.Height*.4f;
                }
                else
                {
                    palleteLength = bound.Height;
                }

                Bitmap bmp = CreateColorPalette(new RectangleF(0, 0, bound.Width, palleteLength), colors);
                g.DrawImage(bmp, Rectangle.Ceiling(bound), 0, 0, bound.Width, bound.Height, GraphicsUnit.Pixel);
                bmp.Dispose();
                // Labels are spaced width / (num - 1) apart, so the first sits at the left edge
                // and the last at the right. Five colors on a 200-wide bound give steps of 50.
                itemLength = bound.Width/(num - 1);
                float y = bound.Top + palleteLength;
                float x = bound.Left;

                if (!enoughSpace)
                {
                    y = bound.Top + bound.Height*.5f;
                    format.Alignment = StringAlignment.Center;
                }
                float space = bound.Height*.05f;
                string label = string.Empty;
                PointF labelPoint = PointF.Empty;
                for (int i = 0; i < num; i++)
                {
                    // Five colors with min and max both zero give 0%, 25%, 50%, 75% and 100%. Min
                    // 10 and max 30 give 10.00, 15.00, 20.00, 25.00 and 30.00, and the two end
                    // labels are formatted from min and max directly.
                    if (max == 0 && min == 0)
                    {
                        label = ((((float) i)/(num - 1))*100).ToString("F0") + "%";
                    }
                    else if (i == 0)
                    {
                        label = min.ToString("F2");
                    }
                    else if (i == num - 1)
                    {
                        label = max.ToString("F2");
                    }
                    else
                    {
                        label = (min + (((float) i)/(num - 1))*(max - min)).ToString("F2");
                    }
                    // With vertical text the line alignment acts across the strip. The first label
                    // uses Near, the last Far and the rest Center, which pulls the end labels
                    // inward from the edges.
                    if (i == 0)
                    {
                        format.LineAlignment = StringAlignment.Near;
                    }
                    else if (i == num - 1)
                    {
                        format.LineAlignment = StringAlignment.Far;
                    }
                    else
                    {
                        format.LineAlignment = StringAlignment.Center;
                    }
                    labelPoint = new PointF(x, y + space);
                    g.DrawString(label, font, brush, labelPoint, format);
                    x += itemLength;
                }
            }
            else
            {
                // This layout mirrors the vertical one. The strip takes 40% of the width, or all
                // of it when space is short, and the labels run from the bottom upward beside it,
                // offset by 5% of the width.
                if (enoughSpace)
                {
                    palleteLength = bound.Width*.4f;
                }
                else
                {
                    palleteLength = bound.Width;
                }
                Bitmap bmp = CreateVerticalColorPalette(new RectangleF(0, 0, palleteLength, bound.Height), colors);
                g.DrawImage(bmp, Rectangle.Round(bound), 0, 0, bound.Width, bound.Height, GraphicsUnit.Pixel);
                bmp.Dispose();
                itemLength = bound.Height/(num - 1);
                float y = bound.Bottom;
                float x = bound.Left + palleteLength;

                if (!enoughSpace)
                {
                    x = bound.Left + bound.Width*.5f;
                    format.Alignment = StringAlignment.Center;
                }

                float space = bound.Width*.05f;
                string label = string.Empty;
                PointF labelPoint = PointF.Empty;
                for (int i = 0; i < num; i++)
                {
                    if (max == 0 && min == 0)
                    {
                        label = ((((float) i)/(num - 1))*100).ToString("F0") + "%";
                    }
                    else if (i == 0)
                    {
                        label = min.ToString("F2");
                    }
                    else if (i == num - 1)
                    {
                        label = max.ToString("F2");
                    }
                    else
                    {
                        label = (min + (((float) i)/(num - 1))*(max - min)).ToString("F2");
                    }

                    // The bottom label uses Far so its text sits above bound.Bottom. The top label
                    // uses Near so it hangs below the top edge.
                    if (i == 0)
                    {
                        format.LineAlignment = StringAlignment.Far;
                    }
                    else if (i == num - 1)
                    {
                        format.LineAlignment = StringAlignment.Near;
                    }
                    else
                    {
                        format.LineAlignment = StringAlignment.Center;
                    }
                    labelPoint = new PointF(x + space, y);
                    g.DrawString(label, font, brush, labelPoint, format);
                    y -= itemLength;
                }
            }

            brush.Dispose();
            format.Dispose();
        }

        /// <summary>
        /// Builds a bitmap of gradient bands stacked vertically, one band per pair of adjacent
        /// colors, with colors[0] at the bottom and the last color at the top. A null array or
        /// fewer than two colors falls back to black and white. Example: height 100 with three
        /// colors gives two 50-pixel bands. Sizes are truncated to whole pixels, and the caller
        /// disposes the bitmap.
        /// </summary>
        internal static Bitmap CreateVerticalColorPalette(RectangleF paletteBound, params Color[] colors)
        {
            if (colors == null || colors.Length < 2)
            {
                colors = new[] {Color.Black, Color.White};
            }
            var bmp = new Bitmap((int) paletteBound.Width, (int) paletteBound.Height);
            var num = colors.Length - 1;
            float itemLength = paletteBound.Height/num;
            LinearGradientBrush brush = null;
            Graphics g = Graphics.FromImage(bmp);
            var y = paletteBound.Bottom;
            for (int i = 0; i < num; i++)
            {
                RectangleF rect;
                if (i < num)
                {
                    rect = new RectangleF(0, y - itemLength, paletteBound.Width, itemLength);
                }
                else
                {
                    rect = RectangleF.FromLTRB(0, paletteBound.Top, paletteBound.Right,
                                               paletteBound.Top + itemLength);
                }
                // An angle of -90 points the gradient upward, so each band starts with colors[i]
                // at its bottom and ends with colors[i + 1] at its top.
                brush = new LinearGradientBrush(rect, colors[i], colors[i + 1], -90);
                g.FillRectangle(brush, rect);
                brush.Dispose();
                y -= itemLength;
            }
            g.Dispose();
            return bmp;
        }

        /// <summary>
        /// Builds the horizontal counterpart, with bands running left to right and colors[0] at the
        /// left. Each band is width / (colors.Length - 1) wide, so a 100-wide strip with five
        /// colors gives 25-pixel bands. The same black-and-white fallback and caller ownership
        /// apply.
        /// </summary>
        internal static Bitmap CreateColorPalette(RectangleF paletteBound, params Color[] colors)
        {
            if (colors == null || colors.Length < 2)
            {
                colors = new[] {Color.Black, Color.White};
            }
            var bmp = new Bitmap((int) paletteBound.Width, (int) paletteBound.Height);
            var num = colors.Length - 1;
            float itemLength = paletteBound.Width/num;
            LinearGradientBrush brush = null;
            Graphics g = Graphics.FromImage(bmp);
            float x = 0;
            for (int i = 0; i < num; i++)
            {
                RectangleF rect;
                if (i < num)
                {
                    rect = new RectangleF(x, 0, itemLength, paletteBound.Height);
                }
                else
                {
                    rect = RectangleF.FromLTRB(paletteBound.Right - x, 0, paletteBound.Right,
                                               paletteBound.Bottom);
                }
                brush = new LinearGradientBrush(rect, colors[i], colors[i + 1], 0f);
                g.FillRectangle(brush, rect);
                brush.Dispose();
                x += itemLength;
            }
            g.Dispose();

            return bmp;
        }

        /// <summary>
        /// Draws the same horizontal palette into a fixed 100x1 bitmap, so with three colors each
        /// gradient band is 50 pixels long.
        /// </summary>
        internal static Bitmap CreateColorPalette(params Color[] colors)
        {
            var bound = new RectangleF(0, 0, 100, 1);
            if (colors == null || colors.Length < 2)
            {
                colors = new[] {Color.Black, Color.White};
            }
            var bmp = new Bitmap((int) bound.Width, (int) bound.Height);
            var num = colors.Length - 1;
            var itemLength = bound.Width/num;
            LinearGradientBrush brush = null;
            Graphics g = Graphics.FromImage(bmp);
            float x = 0;
            for (int i = 0; i < num; i++)
            {
                RectangleF rect;
                if (i < num)
                {
                    rect = new RectangleF(x, 0, itemLength, bound.Height);
                }
                else
                {
                    rect = RectangleF.FromLTRB(bound.Right - x, 0, bound.Right,
                                               bound.Bottom);
                }
                brush = new LinearGradientBrush(rect, colors[i], colors[i + 1], 0f);
                g.FillRectangle(brush, rect);
                brush.Dispose();
                x += itemLength;
            }
            g.Dispose();

            return bmp;
        }

        #endregion
    }
}
