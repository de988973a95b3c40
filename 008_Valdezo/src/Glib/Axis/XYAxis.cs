/*
 * Draws an XY chart axis's grid work onto a GDI+ Graphics: major grid lines with optional
 * alternating (interlaced) bands, minor grid lines, minor tick marks, a perspective (depth-offset)
 * major grid, and a scroll bar. Every grid and tick method first calls the inherited
 * GenerateLabel, returns without drawing when it gives null, and turns each label's world Location
 * into screen coordinates with plot.World2Screen. The style field holds the axis settings; XYStyle
 * reads it as an XYAxisStyle, so Style must hold that type whenever these methods run. The
 * opppositeAxisInverted flag swaps Near and Far in Side, which places the tick marks, and decides
 * which viewport edge a perspective grid line starts from. SetAxisDataRange changes one span of
 * the data bound and then raises the change and invalidation events.
 */
namespace Valdezo.Glib.Axis
{
    using Valdezo.Elements.Background;
    using Valdezo.Glib.Axis.Label;
    using Valdezo.Glib.Container.Layout;
    using Valdezo.Glib.Drawing;
    using Valdezo.Glib.Drawing.Drawing2D;
    using Valdezo.Glib.Grid;
    using Valdezo.Utils.Debug;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Axis drawn along one screen direction; whether the methods below draw vertical or horizontal
    /// lines follows from Style.AxisType.
    /// </summary>
    public class XYAxis : Valdezo.Glib.Axis.Axis
    {
        /// <summary>
        /// Backing store for Style; the public constructor fills it with an XYAxisStyle, and
        /// XYStyle casts it back to that type on every read.
        /// </summary>
        private Valdezo.Glib.Axis.AxisStyle style;
        /// <summary>
        /// When true, Side swaps Near and Far, and the perspective grid starts its lines at the
        /// bottom (horizontal axis) or right (vertical axis) viewport edge instead of the top or
        /// left.
        /// </summary>
        private bool opppositeAxisInverted;

        /// <summary>
        /// Sets the label type to value labels; the public constructor chains here, so this runs
        /// before its style is created.
        /// </summary>
        protected XYAxis()
        {
            base.LabelType = AxisLabelTypes.ValueLabel;
        }

        /// <summary>
        /// Builds and binds the axis style directly through the field, not through the Style
        /// setter, so no unbind takes place and no StyleChanged event is raised during
        /// construction.
        /// </summary>
        public XYAxis(string axisName, AxisTypes axisType) : this()
        {
            MDebug.Log(" (XYAxis) Constructor ");
            this.style = new XYAxisStyle(axisName, axisType);
            this.BindAxisStyle();
        }

        /// <summary>
        /// Draws one major grid line per label across the whole viewport, and when Interlaced is
        /// set also fills every other gap between lines with AlternateColor. The minor grid is
        /// drawn at the end, so it appears only when the axis and its major grid are both visible.
        /// DrawMinorGrid returns at once if the labels are null.
        /// </summary>
        public void DrawMajorGrid(Plot plot, System.Drawing.Graphics g)
        {
            if (this.Style.Visible && this.XYStyle.MajorGrid.Visible)
            {
                AxisLabels labels = this.GenerateLabel();
                if (labels != null)
                {
                    // FromArgb keeps the RGB of the grid colour and replaces its alpha with
                    // MajorGrid.Alpha; an alpha outside 0 to 255 makes FromArgb throw
                    // ArgumentException.
                    System.Drawing.Color color = System.Drawing.Color.FromArgb((int) this.XYStyle.MajorGrid.Alpha, this.XYStyle.MajorGrid.Color);
                    Pen pen = new Pen(color, (float) this.XYStyle.MajorGrid.Thickness);
                    pen.DashStyle = this.XYStyle.MajorGrid.DashStyle;
                    // A horizontal axis gets vertical grid lines, so only X changes per label and
                    // Y spans the viewport; a vertical axis gets horizontal lines.
                    bool horizontal = this.Style.AxisType == AxisTypes.Horizontal;
                    PointF lineStart = System.Drawing.Point.Empty;
                    PointF lineEnd = System.Drawing.Point.Empty;
                    if (horizontal)
                    {
                        lineStart.Y = (float) plot.ViewportBound.Top;
                        lineEnd.Y = (float) plot.ViewportBound.Bottom;
                        // Plain mode: labels are drawn in the order GenerateLabel returned them,
                        // because no band depends on their order.
                        if (!this.XYStyle.Interlaced)
                        {
                            for (int i = 0; i < labels.Count; i++)
                            {
                                PointF labelPoint = plot.World2Screen(labels[i].Location);
                                lineStart.X = (lineEnd.X = labelPoint.X);
                                g.DrawLine(pen, lineStart, lineEnd);
                            }
                        }
                        else
                        {
                            // Holds the screen X of the previous grid line; each band at an even
                            // index j fills the span from this X to the current line.
                            float previousX = 0f;
                            System.Drawing.Color alternateColor = System.Drawing.Color.FromArgb((int) this.XYStyle.MajorGrid.Alpha, this.XYStyle.AlternateColor);
                            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(alternateColor);
                            // Sorting by value makes neighbouring labels neighbouring lines on
                            // screen, so the alternating fill runs in value order.
                            labels.SortbyValue();
                            for (int j = 0; j < labels.Count; j++)
                            {
                                PointF labelPoint = plot.World2Screen(labels[j].Location);
                                if (j == 0)
                                {
                                    // For the first label the band starts at the screen X of the
                                    // world bound's left edge. Example: labels at screen X 100,
                                    // 150, 200, 250 fill from that edge to 100 at j=0 and from 150
                                    // to 200 at j=2.
                                    previousX = plot.World2Screen(plot.WorldBound.Left, plot.WorldBound.Top).X;
                                }
                                lineStart.X = lineEnd.X = labelPoint.X;
                                if ((j % 2) == 0)
                                {
                                    // Min and Max keep the rectangle's width positive whichever
                                    // side of the current line the previous X lies on, for example
                                    // on an inverted axis.
                                    RectangleF rect = RectangleF.FromLTRB(Math.Min(previousX, lineStart.X), lineStart.Y, Math.Max(previousX, lineStart.X), lineEnd.Y);
                                    g.FillRectangle(brush, rect);
                                }
                                g.DrawLine(pen, lineStart, lineEnd);
                                previousX = lineStart.X;
                            }
                            // With an even count the last label has an odd index, so the stretch
                            // past it would be left blank by the loop; this block fills the
                            // stretches between the outermost labels and the viewport edges. At
                            // least two labels are required.
                            if (((labels.Count % 2) == 0) && (labels.Count > 1))
                            {
                                PointF rightLabelPoint;
                                PointF leftLabelPoint;
                                int edge;
                                // The labels are sorted by value, so on an inverted axis the
                                // highest-value label is the leftmost one on screen and the
                                // lowest-value label is the rightmost.
                                if (this.XYStyle.Inverted)
                                {
                                    leftLabelPoint = (PointF) plot.World2Screen(labels[labels.Count - 1].Location);
                                    rightLabelPoint = (PointF) plot.World2Screen(labels[0].Location);
                                }
                                else
                                {
                                    leftLabelPoint = (PointF) plot.World2Screen(labels[0].Location);
                                    rightLabelPoint = (PointF) plot.World2Screen(labels[labels.Count - 1].Location);
                                }
                                // A left edge band is filled only when the outermost label lies
                                // inside the viewport's left edge.
                                if (leftLabelPoint.X > plot.ViewportBound.Left)
                                {
                                    edge = plot.ViewportBound.Left;
                                    RectangleF leftBand = RectangleF.FromLTRB(Math.Min(leftLabelPoint.X, (float) edge), lineStart.Y, Math.Max(leftLabelPoint.X, (float) edge), lineEnd.Y);
                                    g.FillRectangle(brush, leftBand);
                                }
                                // Likewise the right band is filled only when the outermost label
                                // ends before the viewport's right edge; with the four-label
                                // example it spans 250 to the right edge.
                                if (rightLabelPoint.X < plot.ViewportBound.Right)
                                {
                                    edge = plot.ViewportBound.Right;
                                    RectangleF rightBand = RectangleF.FromLTRB(Math.Min(rightLabelPoint.X, (float) edge), lineStart.Y, Math.Max(rightLabelPoint.X, (float) edge), lineEnd.Y);
                                    g.FillRectangle(brush, rightBand);
                                }
                            }
                            // The brush belongs to the interlaced branch only; the pen is disposed
                            // after both axis directions have been drawn.
                            brush.Dispose();
                        }
                    }
                    else
                    {
                        // Vertical axis: each line spans the viewport from left to right and only
                        // Y is taken from the label.
                        lineStart.X = (float) plot.ViewportBound.Left;
                        lineEnd.X = (float) plot.ViewportBound.Right;
                        if (!this.XYStyle.Interlaced)
                        {
                            for (int k = 0; k < labels.Count; k++)
                            {
                                PointF labelPoint = plot.World2Screen(labels[k].Location);
                                lineStart.Y = lineEnd.Y = labelPoint.Y;
                                g.DrawLine(pen, lineStart, lineEnd);
                            }
                        }
                        else
                        {
                            float previousY = 0f;
                            System.Drawing.Color alternateColor = System.Drawing.Color.FromArgb((int) this.XYStyle.MajorGrid.Alpha, this.XYStyle.AlternateColor);
                            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(alternateColor);
                            labels.SortbyValue();
                            for (int m = 0; m < labels.Count; m++)
                            {
                                PointF labelPoint = plot.World2Screen(labels[m].Location);
                                if (m == 0)
                                {
                                    // The first band starts at the screen Y of the world bound's
                                    // (Left, Top) corner, in the same way as the horizontal case
                                    // above.
                                    previousY = plot.World2Screen(plot.WorldBound.Left, plot.WorldBound.Top).Y;
                                }
                                lineStart.Y = lineEnd.Y = labelPoint.Y;
                                if ((m % 2) == 0)
                                {
                                    // Each band spans the full viewport width, with Min and Max
                                    // putting the smaller screen Y on top.
                                    RectangleF rect = RectangleF.FromLTRB(lineStart.X, Math.Min(lineStart.Y, previousY), lineEnd.X, Math.Max(lineStart.Y, previousY));
                                    g.FillRectangle(brush, rect);
                                }
                                g.DrawLine(pen, lineStart, lineEnd);
                                previousY = lineStart.Y;
                            }
                            // This is the even-count edge fill of the horizontal case, applied to
                            // the bottom and top viewport edges.
                            if (((labels.Count % 2) == 0) && (labels.Count > 1))
                            {
                                PointF bottomLabelPoint;
                                PointF topLabelPoint;
                                int edge;
                                // On an inverted axis the sorted lowest-value label is the one
                                // drawn nearest the top edge, so the two ends are swapped.
                                if (this.XYStyle.Inverted)
                                {
                                    bottomLabelPoint = (PointF) plot.World2Screen(labels[labels.Count - 1].Location);
                                    topLabelPoint = (PointF) plot.World2Screen(labels[0].Location);
                                }
                                else
                                {
                                    bottomLabelPoint = (PointF) plot.World2Screen(labels[0].Location);
                                    topLabelPoint = (PointF) plot.World2Screen(labels[labels.Count - 1].Location);
                                }
                                // The bottom band is filled only when the label's screen Y lies
                                // above the viewport bottom, that is, is smaller than it.
                                if (bottomLabelPoint.Y < plot.ViewportBound.Bottom)
                                {
                                    edge = plot.ViewportBound.Bottom;
                                    RectangleF bottomBand = RectangleF.FromLTRB(lineStart.X, Math.Min(bottomLabelPoint.Y, (float) edge), lineEnd.X, Math.Max(bottomLabelPoint.Y, (float) edge));
                                    g.FillRectangle(brush, bottomBand);
                                }
                                // The top band is filled only when the label lies below the
                                // viewport top.
                                if (topLabelPoint.Y > plot.ViewportBound.Top)
                                {
                                    edge = plot.ViewportBound.Top;
                                    RectangleF topBand = RectangleF.FromLTRB(lineStart.X, Math.Min(topLabelPoint.Y, (float) edge), lineEnd.X, Math.Max(topLabelPoint.Y, (float) edge));
                                    g.FillRectangle(brush, topBand);
                                }
                            }
                            brush.Dispose();
                        }
                    }
                    pen.Dispose();
                }
                // This call runs after the major pen has been disposed; the minor grid creates its
                // own pen from the MinorGrid settings.
                this.DrawMinorGrid(plot, g, labels);
            }
        }

        /// <summary>
        /// Draws minor lines in each gap between two consecutive sorted labels, so n labels give
        /// n-1 gaps and a single label gives none. With Percent, StepScale is a percentage of the
        /// gap. With World it is a world distance turned into pixels. Any other scale type uses it
        /// directly as a screen distance. A positive StepScale is required for the inner loops to
        /// end.
        /// </summary>
        private void DrawMinorGrid(Plot plot, System.Drawing.Graphics g, AxisLabels labels)
        {
            if ((labels != null) && this.XYStyle.MinorGrid.Visible)
            {
                System.Drawing.Color color = System.Drawing.Color.FromArgb((int) this.XYStyle.MinorGrid.Alpha, this.XYStyle.MinorGrid.Color);
                Pen pen = new Pen(color, (float) this.XYStyle.MinorGrid.Thickness);
                pen.DashStyle = this.XYStyle.MinorGrid.DashStyle;
                bool horizontal = this.Style.AxisType == AxisTypes.Horizontal;
                GridScaleType scaleType = this.XYStyle.MinorGrid.ScaleType;
                float stepScale = (float) this.XYStyle.MinorGrid.StepScale;
                float position = 0f;
                // With Percent and a step of 100 or more no line would fall inside a gap, so the
                // whole drawing is skipped; the pen is still disposed below.
                if ((scaleType != GridScaleType.Percent) || (stepScale < 100f))
                {
                    PointF lineStart = System.Drawing.Point.Empty;
                    PointF lineEnd = System.Drawing.Point.Empty;
                    // Sorting puts each label next to its screen neighbour, which the gap loops
                    // below rely on.
                    labels.SortbyValue();
                    if (horizontal)
                    {
                        if (scaleType == GridScaleType.World)
                        {
                            // A World step becomes pixels by mapping the world points (stepScale,
                            // 0) and (0, 0) and subtracting their screen X. Example: if one world
                            // unit maps to 20 pixels, a step of 0.5 becomes 10 pixels.
                            PointF stepPoint = plot.World2Screen(stepScale, 0f);
                            stepScale = stepPoint.X - plot.World2Screen(0f, 0f).X;
                        }
                        lineStart.Y = (float) plot.ViewportBound.Top;
                        lineEnd.Y = (float) plot.ViewportBound.Bottom;
                        for (int i = 0; i < (labels.Count - 1); i++)
                        {
                            PointF labelPoint = plot.World2Screen(labels[i].Location);
                            PointF nextLabelPoint = plot.World2Screen(labels[i + 1].Location);
                            // Percent example: a gap from X 100 to 200 with stepScale 25 gives
                            // lines at 125, 150 and 175; the loop stops before 100 percent, so no
                            // minor line lands on the next label.
                            if (scaleType == GridScaleType.Percent)
                            {
                                for (position = stepScale; position < 100f; position += stepScale)
                                {
                                    // The offset is added to the left label's X using the gap's
                                    // absolute width, so lines are placed rightward from
                                    // labels[i].
                                    lineStart.X = (lineEnd.X = labelPoint.X + ((Math.Abs(labelPoint.X - nextLabelPoint.X) * position) * 0.01f));
                                    g.DrawLine(pen, lineStart, lineEnd);
                                }
                            }
                            else
                            {
                                // Lines run from one step past the label up to, but not at, the
                                // next label's X; when the next label lies to the left of this
                                // one, the loop draws nothing.
                                for (position = labelPoint.X + stepScale; position < nextLabelPoint.X; position += stepScale)
                                {
                                    lineStart.X = lineEnd.X = position;
                                    g.DrawLine(pen, lineStart, lineEnd);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Math.Abs keeps the vertical step positive whichever way the plot maps
                        // world Y onto screen Y.
                        if (scaleType == GridScaleType.World)
                        {
                            PointF stepPoint = plot.World2Screen(0f, stepScale);
                            stepScale = Math.Abs(stepPoint.Y - plot.World2Screen(0f, 0f).Y);
                        }
                        lineStart.X = (float) plot.ViewportBound.Left;
                        lineEnd.X = (float) plot.ViewportBound.Right;
                        for (int j = 0; j < (labels.Count - 1); j++)
                        {
                            PointF labelPoint = plot.World2Screen(labels[j].Location);
                            PointF nextLabelPoint = plot.World2Screen(labels[j + 1].Location);
                            if (scaleType == GridScaleType.Percent)
                            {
                                for (position = stepScale; position < 100f; position += stepScale)
                                {
                                    // Vertical Percent lines are placed by subtracting from the
                                    // label's Y, so they move up the screen from labels[j] toward
                                    // labels[j + 1].
                                    lineStart.Y = (lineEnd.Y = labelPoint.Y - ((Math.Abs(labelPoint.Y - nextLabelPoint.Y) * position) * 0.01f));
                                    g.DrawLine(pen, lineStart, lineEnd);
                                }
                            }
                            else
                            {
                                // Lines step upward from the label until they reach the next
                                // label's Y; when the next label sits lower on screen, the loop
                                // draws nothing.
                                for (position = labelPoint.Y - stepScale; position > nextLabelPoint.Y; position -= stepScale)
                                {
                                    lineStart.Y = lineEnd.Y = position;
                                    g.DrawLine(pen, lineStart, lineEnd);
                                }
                            }
                        }
                    }
                }
                pen.Dispose();
            }
        }

        /// <summary>
        /// Draws minor tick marks on the axis line at the same places as the minor grid lines,
        /// using the axis colour and the MinorGrid scale and step. Tick marks therefore follow the
        /// minor grid spacing even when the minor grid is hidden. The tick's extent across the axis
        /// is fixed once from Side and the tick mode; each tick then only updates X (horizontal
        /// axis) or Y (vertical axis).
        /// </summary>
        public void DrawMinorThickMark(Plot plot, System.Drawing.Graphics g)
        {
            PointF horizontalLabelPoint;
            PointF nextHorizontalLabelPoint;
            int i;
            int j;
            PointF verticalLabelPoint;
            PointF nextVerticalLabelPoint;
            // Nothing is drawn when the tick mode is None or the tick width is zero.
            if ((this.Style.MinorTickMark != TickMark.None) && (this.Style.MinorTickMarkWidth != 0))
            {
                AxisLabels labels = this.GenerateLabel();
                if (labels != null)
                {
                    System.Drawing.Color color = this.Style.Color;
                    Pen pen = new Pen(color);
                    bool horizontal = this.Style.AxisType == AxisTypes.Horizontal;
                    GridScaleType scaleType = this.XYStyle.MinorGrid.ScaleType;
                    float stepScale = (float) this.XYStyle.MinorGrid.StepScale;
                    float position = 0f;
                    // Side already reflects the opposite-axis inversion, so an inverted opposite
                    // axis moves the ticks to the other edge.
                    AxisSide side = this.Side;
                    bool inside = this.Style.MinorTickMark == TickMark.Inside;
                    bool outside = this.Style.MinorTickMark == TickMark.Outside;
                    bool cross = this.Style.MinorTickMark == TickMark.Cross;
                    float minorTickMarkWidth = this.Style.MinorTickMarkWidth;
                    // The same Percent skip rule as in DrawMinorGrid applies to tick marks.
                    if ((scaleType != GridScaleType.Percent) || (stepScale < 100f))
                    {
                        PointF tickStart = System.Drawing.Point.Empty;
                        PointF tickEnd = System.Drawing.Point.Empty;
                        labels.SortbyValue();
                        // All tick drawing happens inside a graphics container, which is ended
                        // before the pen is disposed.
                        GraphicsContainer container = g.BeginContainer();
                        if (horizontal)
                        {
                            if (scaleType == GridScaleType.World)
                            {
                                PointF stepPoint = plot.World2Screen(stepScale, 0f);
                                stepScale = stepPoint.X - plot.World2Screen(0f, 0f).X;
                            }
                            // Ticks cross the axis line at Bound.Y for a bottom or inside axis and
                            // at Bound.Bottom for a top axis. The X of 0 set here is a placeholder
                            // that each tick overwrites.
                            switch (side)
                            {
                                case AxisSide.Bottom:
                                case AxisSide.VerticalInside:
                                    // Example for Bottom with width 6 and Bound.Y 300: Outside
                                    // runs from 300 to 306, Cross from 297 to 303, and Inside from
                                    // 294 to 300.
                                    if (!inside)
                                    {
                                        if (outside)
                                        {
                                            tickStart = new PointF(0f, base.Bound.Y);
                                            tickEnd = new PointF(tickStart.X, base.Bound.Y + minorTickMarkWidth);
                                        }
                                        else if (cross)
                                        {
                                            float halfWidth = minorTickMarkWidth / 2f;
                                            tickStart = new PointF(0f, base.Bound.Y - halfWidth);
                                            tickEnd = new PointF(tickStart.X, base.Bound.Y + halfWidth);
                                        }
                                        break;
                                    }
                                    tickStart = new PointF(0f, base.Bound.Y - minorTickMarkWidth);
                                    tickEnd = new PointF(tickStart.X, base.Bound.Y);
                                    break;

                                // For a top axis the line is Bound.Bottom: Outside runs from width
                                // above it down to it, and Inside runs from it to width below.
                                case AxisSide.Top:
                                    if (!inside)
                                    {
                                        if (outside)
                                        {
                                            tickStart = new PointF(0f, base.Bound.Bottom - minorTickMarkWidth);
                                            tickEnd = new PointF(tickStart.X, base.Bound.Bottom);
                                        }
                                        else if (cross)
                                        {
                                            // Cross sets X to Bound.X here, but the loop replaces
                                            // X for every tick anyway.
                                            tickStart = new PointF(base.Bound.X, base.Bound.Bottom - (minorTickMarkWidth / 2f));
                                            tickEnd = new PointF(base.Bound.X, base.Bound.Bottom + (minorTickMarkWidth / 2f));
                                        }
                                        break;
                                    }
                                    tickStart = new PointF(0f, base.Bound.Bottom);
                                    tickEnd = new PointF(tickStart.X, base.Bound.Bottom + minorTickMarkWidth);
                                    break;
                            }
                            // Tick positions are computed exactly as in DrawMinorGrid's horizontal
                            // branch, including the Percent and step rules.
                            for (i = 0; i < (labels.Count - 1); i++)
                            {
                                horizontalLabelPoint = (PointF) plot.World2Screen(labels[i].Location);
                                nextHorizontalLabelPoint = (PointF) plot.World2Screen(labels[i + 1].Location);
                                if (scaleType == GridScaleType.Percent)
                                {
                                    for (position = stepScale; position < 100f; position += stepScale)
                                    {
                                        tickStart.X = tickEnd.X = horizontalLabelPoint.X + ((Math.Abs(horizontalLabelPoint.X - nextHorizontalLabelPoint.X) * position) * 0.01f);
                                        g.DrawLine(pen, tickStart, tickEnd);
                                    }
                                }
                                else
                                {
                                    for (position = horizontalLabelPoint.X + stepScale; position < nextHorizontalLabelPoint.X; position += stepScale)
                                    {
                                        tickStart.X = tickEnd.X = position;
                                        g.DrawLine(pen, tickStart, tickEnd);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (scaleType == GridScaleType.World)
                            {
                                PointF stepPoint = plot.World2Screen(0f, stepScale);
                                stepScale = Math.Abs(stepPoint.Y - plot.World2Screen(0f, 0f).Y);
                            }
                            // Vertical ticks cross the axis at Bound.Right for a left axis and at
                            // Bound.Left for a right or inside axis; the Y of 0 is overwritten per
                            // tick.
                            switch (side)
                            {
                                case AxisSide.Left:
                                    // Left axis example with Bound.Right 50 and width 6: Outside
                                    // runs from 50 to 44, Cross from 47 to 53, and Inside from 50
                                    // to 56.
                                    if (!inside)
                                    {
                                        if (outside)
                                        {
                                            tickStart = new PointF(base.Bound.Right, 0f);
                                            tickEnd = new PointF(base.Bound.Right - minorTickMarkWidth, 0f);
                                        }
                                        else if (cross)
                                        {
                                            float halfWidth = minorTickMarkWidth / 2f;
                                            tickStart = new PointF(base.Bound.Right - halfWidth, 0f);
                                            tickEnd = new PointF(base.Bound.Right + halfWidth, 0f);
                                        }
                                        break;
                                    }
                                    tickStart = new PointF(base.Bound.Right, 0f);
                                    tickEnd = new PointF(base.Bound.Right + minorTickMarkWidth, 0f);
                                    break;

                                case AxisSide.Right:
                                case AxisSide.HorizontalInside:
                                    // For a right axis the directions are mirrored: Outside runs
                                    // from Bound.Left toward larger X, and Inside toward smaller
                                    // X.
                                    if (!inside)
                                    {
                                        if (outside)
                                        {
                                            tickStart = new PointF(base.Bound.Left, 0f);
                                            tickEnd = new PointF(base.Bound.Left + minorTickMarkWidth, 0f);
                                        }
                                        else if (cross)
                                        {
                                            float halfWidth = minorTickMarkWidth / 2f;
                                            tickStart = new PointF(base.Bound.Left - halfWidth, 0f);
                                            tickEnd = new PointF(base.Bound.Left + (minorTickMarkWidth / 2f), 0f);
                                        }
                                        break;
                                    }
                                    tickStart = new PointF(base.Bound.Left, 0f);
                                    tickEnd = new PointF(base.Bound.Left - minorTickMarkWidth, 0f);
                                    break;
                            }
                            // Tick positions are computed as in DrawMinorGrid's vertical branch,
                            // stepping upward from each label.
                            for (j = 0; j < (labels.Count - 1); j++)
                            {
                                verticalLabelPoint = (PointF) plot.World2Screen(labels[j].Location);
                                nextVerticalLabelPoint = (PointF) plot.World2Screen(labels[j + 1].Location);
                                if (scaleType == GridScaleType.Percent)
                                {
                                    for (position = stepScale; position < 100f; position += stepScale)
                                    {
                                        tickStart.Y = tickEnd.Y = verticalLabelPoint.Y - ((Math.Abs(verticalLabelPoint.Y - nextVerticalLabelPoint.Y) * position) * 0.01f);
                                        g.DrawLine(pen, tickStart, tickEnd);
                                    }
                                }
                                else
                                {
                                    for (position = verticalLabelPoint.Y - stepScale; position > nextVerticalLabelPoint.Y; position -= stepScale)
                                    {
                                        tickStart.Y = tickEnd.Y = position;
                                        g.DrawLine(pen, tickStart, tickEnd);
                                    }
                                }
                            }
                        }
                        // Ends the container opened above, putting the Graphics back into the
                        // state it had before the ticks were drawn.
                        g.EndContainer(container);
                    }
                    pen.Dispose();
                }
            }
        }

        /// <summary>
        /// Perspective version of DrawMajorGrid. For each label it draws up to three segments:
        /// along the first side wall from the front edge to its depth-shifted copy, across the back
        /// wall, and back out along the opposite side wall to the front. A horizontal axis uses the
        /// Top, Back and Bottom walls, a vertical axis the Left, Back and Right walls. Each segment
        /// is drawn only if the WallStyle enables that wall.
        /// </summary>
        public void DrawPerspectiveMajorGrid(Plot plot, System.Drawing.Graphics g, System.Drawing.Size depth, WallStyle wall)
        {
            if (this.Style.Visible && this.XYStyle.MajorGrid.Visible)
            {
                AxisLabels labels = this.GenerateLabel();
                if (labels != null)
                {
                    System.Drawing.Color color = System.Drawing.Color.FromArgb((int) this.XYStyle.MajorGrid.Alpha, this.XYStyle.MajorGrid.Color);
                    Pen pen = new Pen(color, (float) this.XYStyle.MajorGrid.Thickness);
                    pen.DashStyle = this.XYStyle.MajorGrid.DashStyle;
                    bool horizontal = this.Style.AxisType == AxisTypes.Horizontal;
                    // The viewport bound is copied once as a RectangleF and reused for every
                    // label's line ends.
                    RectangleF viewportBound = plot.ViewportBound;
                    PointF frontStart = System.Drawing.Point.Empty;
                    PointF backStart = System.Drawing.Point.Empty;
                    PointF backEnd = System.Drawing.Point.Empty;
                    PointF frontEnd = System.Drawing.Point.Empty;
                    if (horizontal)
                    {
                        frontStart.Y = viewportBound.Top;
                        backStart.Y = viewportBound.Bottom;
                        backEnd.Y = viewportBound.Top;
                        if (!this.XYStyle.Interlaced)
                        {
                            for (int i = 0; i < labels.Count; i++)
                            {
                                PointF labelPoint = plot.World2Screen(labels[i].Location);
                                // The starting edge depends on the opposite axis: normally each
                                // line starts on the top wall, and it starts at the bottom when
                                // that axis is inverted.
                                if (this.opppositeAxisInverted)
                                {
                                    frontStart.Y = backStart.Y = viewportBound.Bottom;
                                    backEnd.Y = frontEnd.Y = viewportBound.Top;
                                }
                                else
                                {
                                    frontStart.Y = backStart.Y = viewportBound.Top;
                                    backEnd.Y = frontEnd.Y = viewportBound.Bottom;
                                }
                                // All four points first share the label's X; MakeDepth then moves
                                // only the two back points by the depth size, while the front
                                // points stay on the viewport.
                                frontStart.X = backStart.X = backEnd.X = frontEnd.X = labelPoint.X;
                                backStart = Graphics2D.MakeDepth(backStart, (SizeF) depth);
                                backEnd = Graphics2D.MakeDepth(backEnd, (SizeF) depth);
                                // Segments in order: front start to back start on the top wall,
                                // down the back wall, then back end to front end on the bottom
                                // wall.
                                if (wall.Top)
                                {
                                    g.DrawLine(pen, frontStart, backStart);
                                }
                                if (wall.Back)
                                {
                                    g.DrawLine(pen, backStart, backEnd);
                                }
                                if (wall.Bottom)
                                {
                                    g.DrawLine(pen, backEnd, frontEnd);
                                }
                            }
                        }
                        else
                        {
                            // The previous line's front and back X are stored separately, because
                            // the back points are shifted by the depth and the band polygons need
                            // both.
                            float previousFrontX = 0f;
                            float previousBackX = 0f;
                            System.Drawing.Color alternateColor = System.Drawing.Color.FromArgb((int) this.XYStyle.MajorGrid.Alpha, this.XYStyle.AlternateColor);
                            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(alternateColor);
                            labels.SortbyValue();
                            for (int j = 0; j < labels.Count; j++)
                            {
                                PointF labelPoint = plot.World2Screen(labels[j].Location);
                                if (this.opppositeAxisInverted)
                                {
                                    frontStart.Y = backStart.Y = viewportBound.Bottom;
                                    backEnd.Y = frontEnd.Y = viewportBound.Top;
                                }
                                else
                                {
                                    frontStart.Y = backStart.Y = viewportBound.Top;
                                    backEnd.Y = frontEnd.Y = viewportBound.Bottom;
                                }
                                frontStart.X = backStart.X = backEnd.X = frontEnd.X = labelPoint.X;
                                backStart = Graphics2D.MakeDepth(backStart, (SizeF) depth);
                                backEnd = Graphics2D.MakeDepth(backEnd, (SizeF) depth);
                                // A band is filled between the previous line and the current one
                                // at every even, non-zero index. Example with four labels: only
                                // the gap from label 1 to label 2 is filled here, and the
                                // even-count block below fills the two edge gaps.
                                if ((j != 0) && ((j % 2) == 0))
                                {
                                    if (wall.Top)
                                    {
                                        // The side walls get a colour derived from the alternate
                                        // colour by Wall.GetSideColor; the back wall uses the
                                        // alternate colour unchanged.
                                        brush.Color = Wall.GetSideColor(alternateColor, WallSide.Top);
                                        // Top-wall band: a quadrilateral joining the current front
                                        // and back points to the previous line's back and front
                                        // points at the same Y values.
                                        g.FillPolygon(brush, new PointF[] { frontStart, backStart, new PointF(previousBackX, backStart.Y), new PointF(previousFrontX, frontStart.Y) });
                                    }
                                    if (wall.Back)
                                    {
                                        brush.Color = alternateColor;
                                        // Back-wall band: a rectangle between the previous and
                                        // current back X, spanning the depth-shifted back Y
                                        // values.
                                        g.FillPolygon(brush, new PointF[] { backStart, backEnd, new PointF(previousBackX, backEnd.Y), new PointF(previousBackX, backStart.Y) });
                                    }
                                    if (wall.Bottom)
                                    {
                                        brush.Color = Wall.GetSideColor(alternateColor, WallSide.Bottom);
                                        g.FillPolygon(brush, new PointF[] { backEnd, frontEnd, new PointF(previousFrontX, frontEnd.Y), new PointF(previousBackX, backEnd.Y) });
                                    }
                                }
                                if (wall.Top)
                                {
                                    g.DrawLine(pen, frontStart, backStart);
                                }
                                if (wall.Back)
                                {
                                    g.DrawLine(pen, backStart, backEnd);
                                }
                                if (wall.Bottom)
                                {
                                    g.DrawLine(pen, backEnd, frontEnd);
                                }
                                // Both X values are saved after drawing so the next even index can
                                // close its band against this line.
                                previousFrontX = frontStart.X;
                                previousBackX = backStart.X;
                            }
                            // With an even count the alternation continues past the outermost
                            // labels, so the gaps between them and the viewport edges are filled,
                            // as in DrawMajorGrid.
                            if (((labels.Count % 2) == 0) && (labels.Count > 1))
                            {
                                PointF leftLabelPoint;
                                PointF rightLabelPoint;
                                if (this.XYStyle.Inverted)
                                {
                                    leftLabelPoint = (PointF) plot.World2Screen(labels[labels.Count - 1].Location);
                                    rightLabelPoint = (PointF) plot.World2Screen(labels[0].Location);
                                }
                                else
                                {
                                    leftLabelPoint = (PointF) plot.World2Screen(labels[0].Location);
                                    rightLabelPoint = (PointF) plot.World2Screen(labels[labels.Count - 1].Location);
                                }
                                if (leftLabelPoint.X > plot.ViewportBound.Left)
                                {
                                    int left = plot.ViewportBound.Left;
                                    // The band's vertical extent comes from frontStart and
                                    // frontEnd as the last loop pass left them.
                                    RectangleF leftBand = RectangleF.FromLTRB(Math.Min(leftLabelPoint.X, (float) left), frontStart.Y, Math.Max(leftLabelPoint.X, (float) left), frontEnd.Y);
                                    if (wall.Top)
                                    {
                                        brush.Color = Wall.GetSideColor(alternateColor, WallSide.Top);
                                        // Top-wall piece of the edge band: its top edge at the
                                        // front joined to the depth-shifted copy of that edge.
                                        g.FillPolygon(brush, new PointF[] { new PointF(leftBand.Left, leftBand.Top), new PointF(leftBand.Right, leftBand.Top), Graphics2D.MakeDepth(new PointF(leftBand.Right, leftBand.Top), (SizeF) depth), Graphics2D.MakeDepth(new PointF(leftBand.Left, leftBand.Top), (SizeF) depth) });
                                    }
                                    if (wall.Back)
                                    {
                                        brush.Color = alternateColor;
                                        // Back-wall piece: all four corners of the band shifted by
                                        // the depth.
                                        g.FillPolygon(brush, new PointF[] { Graphics2D.MakeDepth(new PointF(leftBand.Left, leftBand.Top), (SizeF) depth), Graphics2D.MakeDepth(new PointF(leftBand.Right, leftBand.Top), (SizeF) depth), Graphics2D.MakeDepth(new PointF(leftBand.Right, leftBand.Bottom), (SizeF) depth), Graphics2D.MakeDepth(new PointF(leftBand.Left, leftBand.Bottom), (SizeF) depth) });
                                    }
                                    if (wall.Bottom)
                                    {
                                        brush.Color = Wall.GetSideColor(alternateColor, WallSide.Bottom);
                                        g.FillPolygon(brush, new PointF[] { new PointF(leftBand.Left, leftBand.Bottom), new PointF(leftBand.Right, leftBand.Bottom), Graphics2D.MakeDepth(new PointF(leftBand.Right, leftBand.Bottom), (SizeF) depth), Graphics2D.MakeDepth(new PointF(leftBand.Left, leftBand.Bottom), (SizeF) depth) });
                                    }
                                }
                                if (rightLabelPoint.X < plot.ViewportBound.Right)
                                {
                                    int right = plot.ViewportBound.Right;
                                    RectangleF rightBand = RectangleF.FromLTRB(Math.Min(rightLabelPoint.X, (float) right), frontStart.Y, Math.Max(rightLabelPoint.X, (float) right), frontEnd.Y);
                                    if (wall.Top)
                                    {
                                        brush.Color = Wall.GetSideColor(alternateColor, WallSide.Top);
                                        g.FillPolygon(brush, new PointF[] { new PointF(rightBand.Left, rightBand.Top), new PointF(rightBand.Right, rightBand.Top), Graphics2D.MakeDepth(new PointF(rightBand.Right, rightBand.Top), (SizeF) depth), Graphics2D.MakeDepth(new PointF(rightBand.Left, rightBand.Top), (SizeF) depth) });
                                    }
                                    if (wall.Back)
                                    {
                                        brush.Color = alternateColor;
                                        g.FillPolygon(brush, new PointF[] { Graphics2D.MakeDepth(new PointF(rightBand.Left, rightBand.Top), (SizeF) depth), Graphics2D.MakeDepth(new PointF(rightBand.Right, rightBand.Top), (SizeF) depth), Graphics2D.MakeDepth(new PointF(rightBand.Right, rightBand.Bottom), (SizeF) depth), Graphics2D.MakeDepth(new PointF(rightBand.Left, rightBand.Bottom), (SizeF) depth) });
                                    }
                                    if (wall.Bottom)
                                    {
                                        brush.Color = Wall.GetSideColor(alternateColor, WallSide.Bottom);
                                        g.FillPolygon(brush, new PointF[] { new PointF(rightBand.Left, rightBand.Bottom), new PointF(rightBand.Right, rightBand.Bottom), Graphics2D.MakeDepth(new PointF(rightBand.Right, rightBand.Bottom), (SizeF) depth), Graphics2D.MakeDepth(new PointF(rightBand.Left, rightBand.Bottom), (SizeF) depth) });
                                    }
                                }
                            }
                            brush.Dispose();
                        }
                    }
                    else if (this.XYStyle.Interlaced)
                    {
                        float previousFrontY = 0f;
                        float previousBackY = 0f;
                        System.Drawing.Color alternateColor = System.Drawing.Color.FromArgb((int) this.XYStyle.MajorGrid.Alpha, this.XYStyle.AlternateColor);
                        System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(alternateColor);
                        labels.SortbyValue();
                        for (int m = 0; m < labels.Count; m++)
                        {
                            PointF labelPoint = plot.World2Screen(labels[m].Location);
                            // With the opposite axis inverted each line starts at the viewport's
                            // right edge instead of the left.
                            if (this.opppositeAxisInverted)
                            {
                                frontStart.X = backStart.X = viewportBound.Right;
                                backEnd.X = frontEnd.X = viewportBound.Left;
                            }
                            else
                            {
                                frontStart.X = backStart.X = viewportBound.Left;
                                backEnd.X = frontEnd.X = viewportBound.Right;
                            }
                            frontStart.Y = backStart.Y = backEnd.Y = frontEnd.Y = labelPoint.Y;
                            backStart = Graphics2D.MakeDepth(backStart, (SizeF) depth);
                            backEnd = Graphics2D.MakeDepth(backEnd, (SizeF) depth);
                            if ((m != 0) && ((m % 2) == 0))
                            {
                                if (wall.Left)
                                {
                                    brush.Color = Wall.GetSideColor(alternateColor, WallSide.Left);
                                    // Left-wall band: current front and back points joined to the
                                    // previous line's back and front Y values at the same X.
                                    g.FillPolygon(brush, new PointF[] { frontStart, backStart, new PointF(backStart.X, previousBackY), new PointF(frontStart.X, previousFrontY) });
                                }
                                if (wall.Back)
                                {
                                    brush.Color = alternateColor;
                                    // Back-wall band: a rectangle between the previous and current
                                    // back Y values, spanning the depth-shifted back X range.
                                    g.FillPolygon(brush, new PointF[] { backStart, backEnd, new PointF(backEnd.X, previousBackY), new PointF(backStart.X, previousBackY) });
                                }
                                if (wall.Right)
                                {
                                    brush.Color = Wall.GetSideColor(alternateColor, WallSide.Right);
                                    g.FillPolygon(brush, new PointF[] { backEnd, frontEnd, new PointF(frontEnd.X, previousFrontY), new PointF(backEnd.X, previousBackY) });
                                }
                            }
                            if (wall.Left)
                            {
                                g.DrawLine(pen, frontStart, backStart);
                            }
                            if (wall.Back)
                            {
                                g.DrawLine(pen, backStart, backEnd);
                            }
                            if (wall.Right)
                            {
                                g.DrawLine(pen, backEnd, frontEnd);
                            }
                            // Both Y values are saved so the next even index can close its band
                            // against this line.
                            previousFrontY = frontStart.Y;
                            previousBackY = backStart.Y;
                        }
                        // Even-count edge fill for a vertical axis, between the outermost labels
                        // and the viewport's bottom and top edges.
                        if (((labels.Count % 2) == 0) && (labels.Count > 1))
                        {
                            PointF bottomLabelPoint;
                            PointF topLabelPoint;
                            if (this.XYStyle.Inverted)
                            {
                                bottomLabelPoint = (PointF) plot.World2Screen(labels[labels.Count - 1].Location);
                                topLabelPoint = (PointF) plot.World2Screen(labels[0].Location);
                            }
                            else
                            {
                                bottomLabelPoint = (PointF) plot.World2Screen(labels[0].Location);
                                topLabelPoint = (PointF) plot.World2Screen(labels[labels.Count - 1].Location);
                            }
                            if (bottomLabelPoint.Y < plot.ViewportBound.Bottom)
                            {
                                int bottom = plot.ViewportBound.Bottom;
                                // The band's horizontal extent comes from frontStart.X and
                                // frontEnd.X as the last loop pass left them.
                                RectangleF bottomBand = RectangleF.FromLTRB(frontStart.X, Math.Min(bottomLabelPoint.Y, (float) bottom), frontEnd.X, Math.Max(bottomLabelPoint.Y, (float) bottom));
                                if (wall.Left)
                                {
                                    brush.Color = Wall.GetSideColor(alternateColor, WallSide.Left);
                                    // Left-wall piece: the band's left edge joined to its
                                    // depth-shifted copy.
                                    g.FillPolygon(brush, new PointF[] { new PointF(bottomBand.Left, bottomBand.Top), new PointF(bottomBand.Left, bottomBand.Bottom), Graphics2D.MakeDepth(new PointF(bottomBand.Left, bottomBand.Bottom), (SizeF) depth), Graphics2D.MakeDepth(new PointF(bottomBand.Left, bottomBand.Top), (SizeF) depth) });
                                }
                                if (wall.Back)
                                {
                                    brush.Color = alternateColor;
                                    g.FillPolygon(brush, new PointF[] { Graphics2D.MakeDepth(new PointF(bottomBand.Left, bottomBand.Top), (SizeF) depth), Graphics2D.MakeDepth(new PointF(bottomBand.Right, bottomBand.Top), (SizeF) depth), Graphics2D.MakeDepth(new PointF(bottomBand.Right, bottomBand.Bottom), (SizeF) depth), Graphics2D.MakeDepth(new PointF(bottomBand.Left, bottomBand.Bottom), (SizeF) depth) });
                                }
                                if (wall.Right)
                                {
                                    brush.Color = Wall.GetSideColor(alternateColor, WallSide.Right);
                                    // Right-wall piece: the band's right edge joined to its
                                    // depth-shifted copy.
                                    g.FillPolygon(brush, new PointF[] { new PointF(bottomBand.Right, bottomBand.Top), new PointF(bottomBand.Right, bottomBand.Bottom), Graphics2D.MakeDepth(new PointF(bottomBand.Right, bottomBand.Bottom), (SizeF) depth), Graphics2D.MakeDepth(new PointF(bottomBand.Right, bottomBand.Top), (SizeF) depth) });
                                }
                            }
                            if (topLabelPoint.Y > plot.ViewportBound.Top)
                            {
                                int top = plot.ViewportBound.Top;
                                RectangleF topBand = RectangleF.FromLTRB(frontStart.X, Math.Min(topLabelPoint.Y, (float) top), frontEnd.X, Math.Max(topLabelPoint.Y, (float) top));
                                if (wall.Left)
                                {
                                    brush.Color = Wall.GetSideColor(alternateColor, WallSide.Left);
                                    g.FillPolygon(brush, new PointF[] { new PointF(topBand.Left, topBand.Top), new PointF(topBand.Left, topBand.Bottom), Graphics2D.MakeDepth(new PointF(topBand.Left, topBand.Bottom), (SizeF) depth), Graphics2D.MakeDepth(new PointF(topBand.Left, topBand.Top), (SizeF) depth) });
                                }
                                if (wall.Back)
                                {
                                    brush.Color = alternateColor;
                                    g.FillPolygon(brush, new PointF[] { Graphics2D.MakeDepth(new PointF(topBand.Left, topBand.Top), (SizeF) depth), Graphics2D.MakeDepth(new PointF(topBand.Right, topBand.Top), (SizeF) depth), Graphics2D.MakeDepth(new PointF(topBand.Right, topBand.Bottom), (SizeF) depth), Graphics2D.MakeDepth(new PointF(topBand.Left, topBand.Bottom), (SizeF) depth) });
                                }
                                if (wall.Right)
                                {
                                    brush.Color = Wall.GetSideColor(alternateColor, WallSide.Right);
                                    g.FillPolygon(brush, new PointF[] { new PointF(topBand.Right, topBand.Top), new PointF(topBand.Right, topBand.Bottom), Graphics2D.MakeDepth(new PointF(topBand.Right, topBand.Bottom), (SizeF) depth), Graphics2D.MakeDepth(new PointF(topBand.Right, topBand.Top), (SizeF) depth) });
                                }
                            }
                        }
                        brush.Dispose();
                    }
                    else
                    {
                        // Plain vertical perspective grid: the same three segments per label, with
                        // no bands.
                        for (int n = 0; n < labels.Count; n++)
                        {
                            PointF labelPoint = plot.World2Screen(labels[n].Location);
                            if (this.opppositeAxisInverted)
                            {
                                frontStart.X = backStart.X = viewportBound.Right;
                                backEnd.X = frontEnd.X = viewportBound.Left;
                            }
                            else
                            {
                                frontStart.X = backStart.X = viewportBound.Left;
                                backEnd.X = frontEnd.X = viewportBound.Right;
                            }
                            frontStart.Y = backStart.Y = backEnd.Y = frontEnd.Y = labelPoint.Y;
                            backStart = Graphics2D.MakeDepth(backStart, (SizeF) depth);
                            backEnd = Graphics2D.MakeDepth(backEnd, (SizeF) depth);
                            if (wall.Left)
                            {
                                g.DrawLine(pen, frontStart, backStart);
                            }
                            if (wall.Back)
                            {
                                g.DrawLine(pen, backStart, backEnd);
                            }
                            if (wall.Right)
                            {
                                g.DrawLine(pen, backEnd, frontEnd);
                            }
                        }
                    }
                    pen.Dispose();
                }
            }
        }

        /// <summary>
        /// Sizes the scroll bar from the axis's current Bound, Side and configured size, then draws
        /// it; the orientation is copied from the axis type first. Bound must already hold the
        /// laid-out axis area for the scroll bar to land in the right place.
        /// </summary>
        public virtual void DrawScrollBar(System.Drawing.Graphics g)
        {
            if (this.XYStyle.ScrollBar.Visible)
            {
                this.XYStyle.ScrollBar.Type = this.XYStyle.AxisType;
                this.XYStyle.ScrollBar.Bound = LayoutUtils.CalculateScrollBarSpace(base.Bound, this.Side, this.XYStyle.ScrollBar.Size);
                this.XYStyle.ScrollBar.DrawScrollBar(g);
            }
        }

        /// <summary>
        /// Adds the scroll bar's size to the base layout info when the scroll bar is visible, so
        /// the layout can make room for it next to the axis.
        /// </summary>
        public override AxisSpaceInfo PreRenderInfo(Plot plot, System.Drawing.Graphics g, RectangleF testBound)
        {
            AxisSpaceInfo info = base.PreRenderInfo(plot, g, testBound);
            if (this.XYStyle.ScrollBar.Visible)
            {
                info.SrollBarWidth = this.XYStyle.ScrollBar.Size;
            }
            return info;
        }

        /// <summary>
        /// Replaces only the span along this axis's direction and keeps the other span. Example: a
        /// horizontal axis with DataBound from (0,0) to (10,5) and a call with 2 and 8 gives a
        /// bound from (2,0) to (8,5).
        /// </summary>
        public void SetAxisDataRange(float min, float max)
        {
            RectangleF dataBound = base.DataBound;
            if (this.Style.AxisType == AxisTypes.Horizontal)
            {
                dataBound = RectangleF.FromLTRB(min, dataBound.Top, max, dataBound.Bottom);
            }
            else
            {
                dataBound = RectangleF.FromLTRB(dataBound.Left, min, dataBound.Right, max);
            }
            // The new bound is stored before the events are raised, so handlers read the updated
            // value; DataBoundChanged reports the Unit scale type and is followed by Invalidated.
            base.SetDataBound(dataBound);
            base.OnDataBoundChanged(new DataBoundEventArgs(dataBound, this.Style.AxisType, AxisScaleTypes.Unit));
            base.OnInvalidated(EventArgs.Empty);
        }

        /// <summary>
        /// Setting the same instance again does nothing. A different instance is bound in place of
        /// the old one, which is unbound first when present, and then StyleChanged is raised.
        /// </summary>
        public override AxisStyle Style
        {
            get
            {
                return this.style;
            }
            set
            {
                if (!object.ReferenceEquals(this.style, value))
                {
                    if (this.style != null)
                    {
                        this.UnbindAxisStyle(this.style);
                    }
                    this.style = value;
                    this.BindAxisStyle();
                    this.OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The setter only stores the flag; it raises no event and no invalidation, so a redraw
        /// must be triggered separately.
        /// </summary>
        internal bool OpppositeAxisInverted
        {
            get
            {
                return this.opppositeAxisInverted;
            }
            set
            {
                if (this.opppositeAxisInverted != value)
                {
                    this.opppositeAxisInverted = value;
                }
            }
        }

        /// <summary>
        /// Maps Position to the edge the axis sits on, after swapping Near and Far when the
        /// opposite axis is inverted. Example: a horizontal axis at Near is normally Bottom, and
        /// Top when the opposite axis is inverted. Any position other than Near or Far gives the
        /// inside side for that orientation.
        /// </summary>
        protected override Valdezo.Glib.Axis.AxisSide Side
        {
            get
            {
                bool horizontal = this.Style.AxisType == AxisTypes.Horizontal;
                Valdezo.Glib.Axis.AxisPosition position = this.Style.Position;
                if (this.opppositeAxisInverted)
                {
                    if (position == Valdezo.Glib.Axis.AxisPosition.Near)
                    {
                        position = Valdezo.Glib.Axis.AxisPosition.Far;
                    }
                    else if (position == Valdezo.Glib.Axis.AxisPosition.Far)
                    {
                        position = Valdezo.Glib.Axis.AxisPosition.Near;
                    }
                }
                if (horizontal)
                {
                    if (position == Valdezo.Glib.Axis.AxisPosition.Near)
                    {
                        return Valdezo.Glib.Axis.AxisSide.Bottom;
                    }
                    if (position == Valdezo.Glib.Axis.AxisPosition.Far)
                    {
                        return Valdezo.Glib.Axis.AxisSide.Top;
                    }
                    return Valdezo.Glib.Axis.AxisSide.VerticalInside;
                }
                if (position == Valdezo.Glib.Axis.AxisPosition.Near)
                {
                    return Valdezo.Glib.Axis.AxisSide.Left;
                }
                if (position == Valdezo.Glib.Axis.AxisPosition.Far)
                {
                    return Valdezo.Glib.Axis.AxisSide.Right;
                }
                return Valdezo.Glib.Axis.AxisSide.HorizontalInside;
            }
        }

        /// <summary>
        /// Casts Style on every access; if Style holds an AxisStyle that is not an XYAxisStyle, the
        /// cast throws InvalidCastException.
        /// </summary>
        private Valdezo.Glib.Axis.XYAxisStyle XYStyle
        {
            get
            {
                return (XYAxisStyle) this.Style;
            }
        }
    }
}
