/*
 * Draws value bars for charts with GDI+ by filling a bar's bound with a stack of shaded circles or
 * BarButton segments: bottom to top in the vertical layouts, left to right in the horizontal ones.
 * Each layout uses the bound's short side as the segment size, runs count+1 passes and trims the
 * last segment to the edge of the bound. The circle layouts call DrawPieButton, which fills an
 * ellipse and lays a white-to-gray path gradient over it. DrawRoundButton and DrawRoundButton2
 * apply the same shading to a rounded rectangle. The methods that translate the Graphics save its
 * state first and restore it on the normal path, so the caller's transform is kept.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Valdezo.Glib.Drawing.Drawing2D {
    public class BarItem2D {
        public BarItem2D() {
		}

        /// <summary>
        /// Stacks circles upward from the bottom edge, each as wide as the bound, and shrinks the
        /// top one to the space left. Example with Top 0, Bottom 100 and Width 30: count is 3, and
        /// circles start at y 70, 40 and 10. On the fourth pass the position would be -20, so the
        /// size is cut to 10, the circle moves to y 0 and is centered at x offset 10. When the
        /// height is an exact multiple of the width, the extra pass shrinks to 0 and is skipped.
        /// Any exception, including division by zero for a zero width, is swallowed.
        /// </summary>
        public static void DrawValueCylinder2DVertical(Graphics g, System.Drawing.Rectangle valueBound, Color faceColor) {
            try {
                int width = valueBound.Width;
                int count = valueBound.Height / valueBound.Width;
                int barVolume = valueBound.Width;

                Point p = new Point(valueBound.Left, valueBound.Bottom);
                int mg = 0;
                int tmpPos = valueBound.Bottom - barVolume;
                for (int i = 0; i <=count; i++) {
                    if (tmpPos < valueBound.Top) {
                        barVolume -= valueBound.Top - tmpPos;
                        tmpPos = valueBound.Top;
                    }
                    if (!barVolume.Equals(0)) {
                        p = new Point(valueBound.Left + (width - barVolume) / 2, tmpPos);
                        DrawPieButton(g, new Rectangle(p, new Size(barVolume, barVolume)), faceColor);
                    }
                    tmpPos = tmpPos - barVolume - mg;

                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Uses the same upward stacking with full-width BarButton segments, a 1-pixel gap between
        /// them, and a stop once the remaining height is zero or less. With Top 0, Bottom 100 and
        /// Width 30, segments start at y 70, 39 and 8, and the fourth is cut to height 7 at y 0.
        /// There is no exception handling here, so a zero width throws to the caller.
        /// </summary>
        public static void DrawValueRoundBar2DVertical(Graphics g, System.Drawing.Rectangle valueBound, int roundPercent, Color faceColor) {
            BarButton bb;
       
                int width = valueBound.Width;
                int count = valueBound.Height / valueBound.Width;
                int height = valueBound.Width;

                Point p = new Point(valueBound.Left, valueBound.Bottom);
                int mg = 1;
                int tmpPos = valueBound.Bottom - height;
                for (int i = 0; i <= count; i++) {
                    if (tmpPos < valueBound.Top) {
                        height -= valueBound.Top - tmpPos;
                        tmpPos = valueBound.Top;
                    }
                    if (height <= 0) {
                        break;
                    }
                    p = new Point(valueBound.Left, tmpPos);

              
                        bb = new BarButton();
                        bb.Width = width;
                        bb.Height = height;
                        bb.Location = p;
                        bb.BackColor = faceColor;
                        bb.ButtonRoundCorner = 10;
                        bb.DrawBarButton(g);

                    tmpPos = tmpPos - height - mg;

                }
         
        }

        /// <summary>
        /// Lays circles left to right, each cell as wide as the bound is high, and clips the last
        /// cell at the right edge. DrawPieButton then uses the smaller side, so a clipped cell
        /// gives a smaller circle centered vertically. For Left 0, Width 100 and Height 30, cells
        /// sit at x 0, 30 and 60, and the last is 10 wide at x 90. A zero-width final cell is
        /// dropped by DrawPieButton's size check. An exception is shown in a message box with its
        /// stack trace instead of propagating.
        /// </summary>
        public static void DrawValueCylinder2DHorizontal(Graphics g, System.Drawing.Rectangle valueBound, Color faceColor) {
            try {
                int height = valueBound.Height;
                int count = valueBound.Width / valueBound.Height;
                int width = valueBound.Height;

                Point p = new Point(valueBound.Left, valueBound.Top);

                int mg = 0;

                int tmpPos = valueBound.Left;
                for (int i = 0; i <= count; i++) {
                    if (tmpPos + width > valueBound.Right) {
                        width = valueBound.Right - tmpPos;
                    }
                    DrawPieButton(g, new Rectangle(p, new Size(width, height)), faceColor);

                    tmpPos += width + mg;

                    p = new Point(tmpPos, valueBound.Top);
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message + " : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// This is the horizontal form of DrawValueRoundBar2DVertical: BarButton segments as wide
        /// as the bound is high, with no gap and the last one clipped to the right edge. It has no
        /// early exit, so each of the count+1 passes creates a button.
        /// </summary>
        public static void DrawValueRoundBar2DHorizontal(Graphics g, System.Drawing.Rectangle valueBound, int roundPercent, Color faceColor) {
            BarButton bb;
            int height = valueBound.Height;
            int count = valueBound.Width / valueBound.Height;
            int width = valueBound.Height;

            Point p = new Point(valueBound.Left, valueBound.Top);

            int mg = 0;

            int tmpPos = valueBound.Left;
            for (int i = 0; i <= count; i++) {
                if (tmpPos + width > valueBound.Right) {
                    width = valueBound.Right - tmpPos;
                }
                 bb = new BarButton();
                        bb.Width = width;
                        bb.Height = height;
                        bb.Location = p;
                        bb.BackColor = faceColor;
                        bb.ButtonRoundCorner = 10;
                        bb.DrawBarButton(g);

                tmpPos += width + mg;

                p = new Point(tmpPos, valueBound.Top);

            }
        }

        /// <summary>
        /// Squares the rectangle by taking its shorter side. A tall rectangle keeps its circle
        /// vertically centered, and a wide one keeps it at the left: 10 wide by 30 high gives a
        /// 10-pixel circle with top offset 10. A zero size returns before the state is saved, so
        /// nothing needs restoring.
        /// </summary>
        public static void DrawPieButton(Graphics g, System.Drawing.Rectangle rect, Color faceColor) {
            int left = 0;
            int top = 0;
            if (rect.Width < rect.Height) {
                left = 0;
                top = rect.Height / 2 - rect.Width / 2;
                rect.Height = rect.Width;
            } else {
                rect.Width = rect.Height;
            }
            if(rect.Width.Equals(0)||rect.Height.Equals(0)) {
                return;
            }
			
            GraphicsState gs = g.Save();
        
            // Translating to the rectangle's corner lets the ellipse and the gradient center be
            // built in local coordinates; g.Restore undoes it.
            g.TranslateTransform(rect.X,rect.Y);
			
            Rectangle el = new Rectangle(left,top,rect.Width, rect.Height);
            SolidBrush sb = new SolidBrush(faceColor);
			
            GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(el);
            g.FillPath(sb,gp);

            // The solid fill gives the base color. The gradient drawn over it blends
            // half-transparent white at the center into translucent gray at the rim.
            PathGradientBrush p = new PathGradientBrush(gp);
            p.CenterColor = Color.FromArgb(128,Color.White);
            p.CenterPoint = new PointF(left + rect.Width/2f,top+rect.Height/2F);
            p.SurroundColors = new Color[]{Color.FromArgb(100,128,128,128)};
            g.FillPath(p,gp);
            p.Dispose();
            sb.Dispose();
            gp.Dispose();
            g.Restore(gs);
        }

        /// <summary>
        /// Fills a rectangle whose corner rounding is a percentage of its size, then shades it like
        /// DrawPieButton. roundPercent is clamped to 0..100, and the corner size is that percent of
        /// the width or of the height, whichever is smaller: 80x40 at 25 percent gives 20 and 10,
        /// so 10. Failures are swallowed, and the catch restores the state only if Save has already
        /// run.
        /// </summary>
        public static void DrawRoundButton(Graphics g, System.Drawing.Rectangle rect, int roundPercent, Color faceColor) {
            GraphicsState gs = null;
            try {
                if (roundPercent > 100) {
                    roundPercent = 100;
                }

                if (roundPercent < 0) {
                    roundPercent = 0;
                }

                Rectangle newRect = new Rectangle(0, 0, rect.Width, rect.Height);

                int roundWidth = (int)(roundPercent / 100f * rect.Width);
                int roundHeight = (int)(roundPercent / 100f * rect.Height);
                if (roundHeight < roundWidth) {
                    roundWidth = roundHeight;
                }
                gs = g.Save();

                g.TranslateTransform(rect.X,rect.Y);
			
                // 产生GraphicsPath
                GraphicsPath path = new GraphicsPath();

                // 产生圆直径
                if (roundWidth > rect.Width) {
                    roundWidth = rect.Width / 2;
                }

                // 圆角矩形
                if (roundWidth > 0) {
                    path.Dispose();
                    // DrawUtil builds the rounded path, so the empty path created above is
                    // disposed before it is replaced.
                    path = DrawUtil.GetGraphicsPath(newRect, roundWidth);
                } else // 矩形
                {
                    path.AddRectangle(newRect);
                }

                // 用单色画刷填充path
                SolidBrush SBrush = new SolidBrush(faceColor);
                g.FillPath(SBrush, path);

                //中心渐变
                float focus = (100 - roundPercent) / 10f;
                float focusX = 1 - focus * 2 / (float)newRect.Width;
                float focusY = 1 - focus * 2 / (float)newRect.Height;
                PathGradientBrush p = new PathGradientBrush(path);
                p.CenterColor = Color.FromArgb(128, Color.White);
                p.CenterPoint = new PointF(newRect.Width / 2f, newRect.Height / 2f);
                p.FocusScales = new PointF(focusX, focusY);
                p.SurroundColors = new Color[] { Color.FromArgb(100, 128, 128, 128) };
                g.FillPath(p, path);
                p.Dispose();

                SBrush.Dispose();
                path.Dispose();
                g.Restore(gs);
            } catch {
                if (gs != null) {
                    g.Restore(gs);
                }
            }
        }

        /// <summary>
        /// Draws the same shape as DrawRoundButton, but the state is saved before the try, so the
        /// catch can restore it without a null check.
        /// </summary>
        public static void DrawRoundButton2(Graphics g, System.Drawing.Rectangle rect, int roundPercent, Color faceColor) {
            if(roundPercent>100) {
                roundPercent = 100;
            }

            if(roundPercent<0) {
                roundPercent = 0;
            }

            Rectangle newRect = new Rectangle(0,0,rect.Width,rect.Height);

            int roundWidth = (int)(roundPercent/100f*rect.Width);
            int roundHeight = (int)(roundPercent/100f*rect.Height);
            if(roundHeight<roundWidth) {
                roundWidth = roundHeight;
            }
            GraphicsState gs = g.Save();
            try {

                g.TranslateTransform(rect.X,rect.Y);
			
                // 产生GraphicsPath
                GraphicsPath path = new GraphicsPath();

                // 产生圆直径
                if(roundWidth>rect.Width) {
                    roundWidth = rect.Width/2;
                }

                // 圆角矩形
                if(roundWidth>0) {
                    path.Dispose();
                    path = DrawUtil.GetGraphicsPath(newRect, roundWidth);
                }
                else // 矩形
                {
                    path.AddRectangle(newRect);
                }

                // 用单色画刷填充path
                SolidBrush SBrush = new SolidBrush(faceColor);
                g.FillPath(SBrush, path);

                //中心渐变
                float focus = (100-roundPercent)/10f;
                float focusX = 1-focus*2/(float)newRect.Width;
                float focusY = 1-focus*2/(float)newRect.Height;
                PathGradientBrush p = new PathGradientBrush(path);
                p.CenterColor = Color.FromArgb(128,Color.White);
                p.CenterPoint = new PointF(newRect.Width/2f,newRect.Height/2f);
                p.FocusScales = new PointF(focusX,focusY);
                p.SurroundColors = new Color[]{Color.FromArgb(100,128,128,128)};
                g.FillPath(p,path);
                p.Dispose();
			
                SBrush.Dispose();
                path.Dispose();
                g.Restore(gs);
            }catch {
                g.Restore(gs);
            }
        }
    }
}
