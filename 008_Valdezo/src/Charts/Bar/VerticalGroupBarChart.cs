/*
 * Draws a grouped or stacked vertical bar chart in three modes: flat 2D, 2D with perspective
 * depth, and real 3D. InitializeDataRange sets a value range that includes zero and records
 * stackedMax. Pre_Layout then puts either the stacked or the original range on the value axis
 * whenever StackedDirty is set; the constructor and BarChart_Stacked set that flag. Each render
 * method turns the datapoint grid (rows are series, columns are categories) into mapped points,
 * using running totals when stacked. It then rebuilds the data point labels through
 * UpdateBarDataPoint and passes the points to its draw method, which uses the shared spacing and
 * rectangle helpers.
 */
using System;
using System.ComponentModel;

using Drawing = System.Drawing;
using Color = System.Drawing.Color;
using ColorConverter = System.Drawing.ColorConverter;
using SolidBrush = System.Drawing.SolidBrush;
using Pen = System.Drawing.Pen;
using Graphics = System.Drawing.Graphics;
using ColorBlend = System.Drawing.Drawing2D.ColorBlend;
using DashStyle = System.Drawing.Drawing2D.DashStyle;
using PointF = System.Drawing.PointF;
using Point = System.Drawing.Point;
using RectangleF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;

using Valdezo.Glib.Axis;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Elements.Background;
using Valdezo.Data.DataSet;

namespace Valdezo.Charts.Bar {
    /// <summary>
    /// A vertical grouped bar chart.
    /// </summary>
    public class VerticalGroupBarChart : BarChart {
        /// <summary>
        /// Designer container created by InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.Container components;
        /// <summary>
        /// Set by InitializeDataRange from GetDataMaximum; Pre_Layout uses it as the top of the
        /// value axis while stacking is on.
        /// </summary>
        private double stackedMax;
        /// <summary>
        /// Set by the constructor and by BarChart_Stacked. While true, the next Pre_Layout rebuilds
        /// the value axis bounds and then clears it, so the bounds are recomputed once per change
        /// of the Stacked setting.
        /// </summary>
        bool StackedDirty;
        /// <summary>
        /// Backing field for AlternateColors. Only Draw2DVBarSeries reads it; the perspective and
        /// real 3D paths color by series index whatever its value.
        /// </summary>
        bool alternateColors;


        #region Constructor 

        /// <summary>
        /// Creates a new BarChart.
        /// </summary>
        public VerticalGroupBarChart(bool webmode)
            : base(webmode) {
            WriteLog(" ( Vertical Bar ) Constructor With WebMode ");
            InitializeComponent();
            // For Bar, Focus on Y
            this.BaseChartStyle.Focus.Y = false;
            // Starts dirty so that the first Pre_Layout sets the value axis bounds from the
            // stacked or original range.
            this.StackedDirty = true;
        }

        /// <summary>
        /// Creates a new BarChart.
        /// </summary>
        public VerticalGroupBarChart()
            : this(false) {
            WriteLog(" ( Vertical Bar ) Constructor ");
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // The designer container is released only on a managed dispose; the base class is
            // disposed in both cases.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the bar chart uses alternating colors.
        /// </summary>
        /// <value>Set to <see langword="true"/> to indicate alternating colors.</value>
        /// <remarks>
        /// When AlternateColors is <see langword="true"/>, each group of bars will use a unique color; 
        /// when <see langword="false"/>, each bar per group will use a unique color.
        /// </remarks>
        public bool AlternateColors {
            get {
                return this.alternateColors;
            }
            set {
                this.alternateColors = value;
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        /// <summary>
        /// Runs the base layout first. Then, only while StackedDirty is set, it resets the value
        /// range: the Y extent of CurrentDataRange in 2D, or the Z range in real 3D.
        /// </summary>
        protected override void Pre_Layout() {
            base.Pre_Layout();

            if (this.StackedDirty) {

                // In 2D only a linear Y scale is adjusted. With any other scale type no range
                // changes here, yet the flag is still cleared at the end.
                if (!IsReal3D()) {
                    // Layout stays suspended while the range and plot bounds change, and an
                    // immediate layout runs when it resumes.
                    this.SuspendLayout();
                    if (YAxisStyle.ScaleType == AxisScaleTypes.Linear) {

                        if (this.Properties.Stacked) {
                            // Stacked mode replaces the Y range with 0 to stackedMax and keeps the
                            // current X extent.
                            this.CurrentDataRange = RectangleF.FromLTRB(CurrentDataRange.Left, 0, CurrentDataRange.Right, (float)stackedMax);
                            YAxis.SetDataBound(CurrentDataRange);
                        } else {
                            RectangleF rect = CurrentDataRange;
                            // Without stacking, the original Y top and bottom are restored. The
                            // range is rewritten only when its height differs from the original.
                            if (rect.Height != OriginalDataRange.Height)
                                this.CurrentDataRange = RectangleF.FromLTRB(CurrentDataRange.Left, OriginalDataRange.Top, CurrentDataRange.Right, OriginalDataRange.Bottom);
                            YAxis.SetDataBound(CurrentDataRange);
                        }

                        // The plot's world bounds follow the new range, so World2Screen maps
                        // values against it.
                        this.Plot.WorldBound = CurrentDataRange;
                    }
                    this.ResumeLayout(true);
                } else {
                    // Real 3D carries values on Z. SetDataBound receives stackedMax and then 0,
                    // matching CurrentZDataRange as (0, stackedMax), with the minimum in X and the
                    // maximum in Y.
                    if (this.Properties.Stacked) {
                        ZAxis.SetDataBound((float)stackedMax, 0f);
                        CurrentZDataRange = new PointF(0, (float)stackedMax);
                    } else {
                        ZAxis.SetDataBound(OriginalZDataRange.Y, OriginalZDataRange.X);
                        CurrentZDataRange = OriginalZDataRange;
                    }
                    DataRangeManager();
                }
                this.StackedDirty = false;
            }
        }


        /// <summary>
        /// Maps the data on demand through MapData; if datapoint is still null afterwards, nothing
        /// is drawn.
        /// </summary>
        protected override void Render(Graphics g, Plot plot) {
            if (datapoint == null)
                MapData();
            if (datapoint != null) {
                int rows = datapoint.GetLength(0);
                int cols = datapoint.GetLength(1);
                PointF[,] pts = new PointF[rows, cols];
                float cumulative = 0f;
                plot.Clipping = false;
                // X comes from the column index and Y from the value. In stacked mode Y is the
                // running total of rows 0 through i, so column values 3 and 4 put the bar tops at
                // 3 and 7.
                for (int i = 0; i < rows; ++i) {
                    for (int j = 0; j < cols; ++j) {
                        cumulative = 0f;
                        if (Properties.Stacked) {
                            for (int k = 0; k <= i; k++) {
                                cumulative += datapoint[k, j];
                            }
                        } else {
                            cumulative = datapoint[i, j];
                        }
                        // Empty values pass through DetectedEmptyDataPoint before they are mapped
                        // to screen coordinates.
                        cumulative = this.DetectedEmptyDataPoint(cumulative);
                        pts[i, j] = (PointF)plot.World2Screen((float)XAxis.MapValue(j),
                                                                   (float)YAxis.MapValue(cumulative));
                    }
                }
                // Labels are rebuilt before drawing so that they match the current data and
                // stacked setting.
                this.UpdateBarDataPoint();
                this.Draw2DVBarSeries(g, Properties, pts);
            }
        }

        /// <summary>
        /// Packs a left edge and a width into a PointF: X is the group's left edge and Y its usable
        /// width after removing GroupSpacing percent, half on each side. With spacing 20, unit 50
        /// and center 100, space is 5, so X is 80 and the width is 40.
        /// </summary>
        protected internal PointF CalculateVGroupSpacing(float groupspacing, PointF start, float groupUnitLength) {
            float space = groupspacing / 2f / 100f * groupUnitLength;
            return new PointF(start.X - groupUnitLength / 2f + space, groupUnitLength - space * 2f);
        }

        /// <summary>
        /// Splits a group, given as (left X, width Y), into nBar slots in the same form. Stacked
        /// bars all share the whole group. Otherwise each slot is width/nBar wide, with its left
        /// edge moved right by half of BarSpacing percent of the group width and its width reduced
        /// by the same amount. For group (80, 40), spacing 20 and two bars, space is 4 and the slot
        /// is 20, giving (84, 16) and (104, 16).
        /// </summary>
        protected internal PointF[] CalculateVBarSpacing(float barspacing, int nBar, bool stacked, PointF groupFactor) {
            PointF[] res = new PointF[nBar];
            float space = barspacing / 2f / 100f * groupFactor.Y;
            float fact = (float)(groupFactor.Y) / nBar;

            if (stacked) {
                for (int i = 0; i < nBar; ++i)
                    res[i] = groupFactor;
            } else {
                for (int i = 0; i < nBar; ++i)
                    res[i] = new PointF(groupFactor.X + i * fact + space, fact - space);
            }
            return res;
        }

        /// <summary>
        /// Builds the screen rectangle for series index in category barnum. The baseline zero is
        /// the screen position of value 0, taken through DetectYLog.
        /// </summary>
        private RectangleF MakeVBar(bool stacked, PointF barFactor, PointF[,] barDataPoint, int index, int barnum) {
            PointF zero = (PointF)Plot.World2Screen(new PointF(CurrentDataRange.Left, (float)DetectYLog(0)));
            PointF loc; SizeF size;
            if (stacked) {
                // A stacked segment spans from the previous series' running total, or from the
                // baseline for the first series, to its own total. Min picks the upper screen edge
                // and Abs the height, so a negative step still gives a positive height.
                if (index == 0) {
                    loc = new PointF(barFactor.X, (float)Math.Min(barDataPoint[index, barnum].Y, zero.Y));
                    size = new SizeF(barFactor.Y, (float)Math.Abs(zero.Y - barDataPoint[index, barnum].Y));
                } else {
                    loc = new PointF(barFactor.X, (float)Math.Min(barDataPoint[index, barnum].Y, barDataPoint[index - 1, barnum].Y));
                    size = new SizeF(barFactor.Y, (float)Math.Abs(barDataPoint[index - 1, barnum].Y - barDataPoint[index, barnum].Y));
                }
            } else {
                // An unstacked bar runs between its point and the baseline. Whichever has the
                // smaller screen Y becomes the top, so values on either side of zero give a
                // non-negative height.
                if (barDataPoint[index, barnum].Y < zero.Y) {
                    loc = new PointF(barFactor.X, barDataPoint[index, barnum].Y);
                    size = new SizeF(barFactor.Y, zero.Y - barDataPoint[index, barnum].Y);
                } else {
                    loc = new PointF(barFactor.X, zero.Y);
                    size = new SizeF(barFactor.Y, barDataPoint[index, barnum].Y - zero.Y);
                }
            }

            // A negative width is turned positive by moving the left edge, so the rectangle covers
            // the same area.
            if (loc.X > loc.X + size.Width) {
                return new RectangleF(loc.X + size.Width, loc.Y, -size.Width, size.Height);
            }

            return new RectangleF(loc, size);
        }

        /// <summary>
        /// Draws the vertical-oriented bar.
        /// Used with vertical orientation - This draws the default 2d bar layout.
        ///</summary>
        protected internal void Draw2DVBarSeries(Graphics g, BarProperties barProperties, PointF[,] pts) {

            // Plot is taken as Graphics2D for the clipping and World2Screen calls; pts holds
            // screen points indexed by series, then category.
            Graphics2D plot = Plot as Graphics2D;

            int numseries = pts.GetLength(0);
            int numpts = pts.GetLength(1);
            plot.Clipping = false;

            // The category width in pixels is the screen distance between world X 0 and 1. From
            // the third category on, it is recomputed from the gap to the previous category, so
            // uneven spacing is followed.
            Point groupUnitTest = plot.World2Screen(1, 0);
            float groupUnit = Math.Abs(groupUnitTest.X - plot.World2Screen(0, 0).X);

            PointF[] spacing;
            RectangleF bar;
            int cnt = 0;
            int bnum;

            for (int i = 0; i < numpts; ++i) {
                if (i > 1) {
                    Point categoryPoint = plot.World2Screen(i, 0);
                    groupUnit = Math.Abs(categoryPoint.X - plot.World2Screen(i - 1, 0).X);
                }

                // The group is centered on the X of the first series, which every series shares
                // because X comes from the column index.
                spacing = CalculateVBarSpacing(barProperties.BarSpacing, numseries,
                          barProperties.Stacked, CalculateVGroupSpacing(barProperties.GroupSpacing, pts[0, i], groupUnit));

                for (bnum = 0; bnum < numseries; ++bnum) {
                    bar = this.MakeVBar(barProperties.Stacked, spacing[bnum], pts, bnum, i);

                    // Bars with no height or width get no tool tip, fill or outline.
                    if (bar.Height > 0 && bar.Width > 0) {
                        this.UpdateToolTip(bar, i, bnum);
                        if (!this.Style.ColorPalette.Wireframe) {

                            Color col;
                            // With AlternateColors, each drawn bar takes the next palette color,
                            // counted across all categories. Otherwise the color follows the
                            // series index, so a series keeps one color in every group.
                            if (this.alternateColors) {
                                col = this.GetStyleColor(cnt++);
                            } else {
                                col = this.GetStyleColor(bnum);
                            }

                            // Plain bars are filled with the series background style when Series
                            // is on and that style draws. Otherwise they get a solid brush in the
                            // palette color.
                            if (!barProperties.UnitBar) {
                                if (barProperties.Series && barProperties.SeriesStyle[bnum].IsDraw) {
                                    barProperties.SeriesStyle[bnum].ApplyBackgroundStyle(g, Drawing.Rectangle.Round(bar));
                                } else {
                                    SolidBrush brush = new SolidBrush(col);
                                    g.FillRectangle(brush, bar);
                                    brush.Dispose();
                                }

                            }

                            // Unit bars are drawn as 2D cylinders or rounded bars instead of the
                            // plain fill. Cylinder mode without unit bars adds a shadow over the
                            // filled rectangle.
                            if (barProperties.UnitBar) {
                                if (barProperties.Cylinder)
                                    BarItem2D.DrawValueCylinder2DVertical(g, Drawing.Rectangle.Round(bar), col);
                                else
                                    BarItem2D.DrawValueRoundBar2DVertical(g, Drawing.Rectangle.Round(bar), barProperties.RoundCorner, col);
                            } else if (barProperties.Cylinder) {
                                this.Draw2DCylinderShadow(g, bar, true);
                            }

                        }

                        // Wireframe or OutLineSameColor outlines the bar in the chart fore color;
                        // otherwise a series border is applied only when Series is on. Wireframe
                        // skips the fill above, so those bars appear as outlines only.
                        if (this.BaseChartStyle.ColorPalette.Wireframe || this.BaseChartStyle.OutLineSameColor) {
                            Pen pen = new Pen(this.BaseChartStyle.ForeColor);
                            g.DrawRectangle(pen, Drawing.Rectangle.Round(bar));
                            pen.Dispose();
                        } else if (barProperties.Series) {
                            barProperties.SeriesStyle[bnum].BorderObject.ApplyBorder(g, barProperties.SeriesStyle[bnum].Alpha, Drawing.Rectangle.Round(bar));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Perspective variant of Render. It uses the same point mapping and stacked totals, and
        /// DrawView3DVBarSeries draws the bars with depth.
        /// </summary>
        protected override void RenderView3D(Graphics g, Plot plot) {
            if (datapoint == null)
                MapData();
            if (datapoint != null) {
                int rows = datapoint.GetLength(0);
                int cols = datapoint.GetLength(1);
                PointF[,] pts = new PointF[rows, cols];
                float cumulative = 0f;
                plot.Clipping = false;
                for (int i = 0; i < rows; ++i) {
                    for (int j = 0; j < cols; ++j) {
                        cumulative = 0f;
                        if (Properties.Stacked) {
                            for (int k = 0; k <= i; k++) {
                                cumulative += datapoint[k, j];
                            }
                        } else {
                            cumulative = datapoint[i, j];
                        }
                        cumulative = this.DetectedEmptyDataPoint(cumulative);
                        pts[i, j] = (PointF)plot.World2Screen((float)XAxis.MapValue(j),
                                                                    (float)YAxis.MapValue(cumulative));
                    }
                }
                UpdateBarDataPoint();
                this.DrawView3DVBarSeries(g, Properties, pts);
            }
        }

        /// <summary>
        /// Draws each bar as a box or cylinder whose depth comes from BaseChartStyle.Depth, with
        /// the same group and bar spacing as the flat 2D path.
        /// </summary>
        protected internal void DrawView3DVBarSeries(Graphics g, BarProperties barProperties, PointF[,] pts) {
            Graphics2D plot = Plot as Graphics2D;

            int numseries = pts.GetLength(0);
            int numpts = pts.GetLength(1);

            // calc the group unit      
            Point groupUnitTest = Plot.World2Screen(1, 0);
            float groupUnit = Math.Abs(groupUnitTest.X - Plot.World2Screen(0, 0).X);

            int index = 0;
            PointF[] spacing;
            RectangleF bar;
            Pen pen = null;
            int i, j;
            for (i = 0; i < numpts; ++i) {
                if (i > 1) {
                    Point categoryPoint = Plot.World2Screen(i, 0);
                    groupUnit = Math.Abs(categoryPoint.X - Plot.World2Screen(i - 1, 0).X);
                }

                spacing = this.CalculateVBarSpacing(barProperties.BarSpacing, numseries,
                    barProperties.Stacked, CalculateVGroupSpacing(barProperties.GroupSpacing, pts[0, i], groupUnit));

                for (j = 0; j < numseries; ++j) {
                    // With stacking and an inverted Y axis, series are visited last to first,
                    // which reverses the order in which segments are drawn. index then selects the
                    // slot, the data and the color.
                    if (barProperties.Stacked && YAxisStyle.Inverted) index = numseries - j - 1;
                    else index = j;

                    bar = this.MakeVBar(barProperties.Stacked, spacing[index], pts, index, i);
                    if (bar.Height > 0 && bar.Width > 0) {
                        // The tool tip region is the shape's 3D outline rather than the flat
                        // rectangle.
                        if (barProperties.Cylinder) this.UpdateToolTip(plot.GetView3DCylinderSegment(bar, this.BaseChartStyle.Depth, 5, 95), i, index);
                        else this.UpdateToolTip(plot.GetView3DBoxSegment(bar, this.BaseChartStyle.Depth, 5, 95), i, index);
                        if (this.BaseChartStyle.ColorPalette.Wireframe) {
                            // One pen is created on first use and reused for every bar. Unless
                            // OutLineSameColor is set, it is recolored per series, and it is
                            // disposed after the loop.
                            if (pen == null) pen = new Pen(this.BaseChartStyle.ForeColor);

                            if (!this.BaseChartStyle.OutLineSameColor) pen.Color = GetStyleColor(index);
                            if (barProperties.Cylinder)
                                plot.DrawCylinder(g, pen, bar, 0f, 95f, this.BaseChartStyle.Depth);
                            else plot.DrawPerspectiveBox(g, pen, bar, 0f, 95f, this.BaseChartStyle.Depth);
                        } else if (barProperties.Series && barProperties.SeriesStyle[index].IsDraw) {
                            if (barProperties.Cylinder)
                                plot.FillCylinder(g, barProperties.SeriesStyle[index], bar, 0f, 95f, this.BaseChartStyle.Depth);
                            else
                                plot.FillPerspectiveBox(g, barProperties.SeriesStyle[index], bar, 0f, 95f, this.BaseChartStyle.Depth);
                        } else {
                            // Without a drawing series style, the fill uses the series palette
                            // color and passes the fore color and OutLineSameColor for the edges.
                            if (barProperties.Cylinder) {
                                plot.FillCylinder(g, bar, 0f, 95f, this.BaseChartStyle.Depth,
                                    GetStyleColor(index), BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor);
                            } else
                                plot.FillPerspectiveBox(g, bar, 0f, 95f, this.BaseChartStyle.Depth,
                                    GetStyleColor(index), BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor);
                        }
                    }
                }
            }
            if (pen != null) pen.Dispose();
        }

        /// <summary>
        /// Builds world points rather than screen points. X is the category, Y the series row, and
        /// Z the value or running total, each mapped through its own axis.
        /// </summary>
        protected override void Render3D(Graphics g, Plot plot) {
            if (datapoint == null)
                MapData();
            if (datapoint != null) {
                Graphics3D g3d = plot as Graphics3D;
                int rows = datapoint.GetLength(0);
                int cols = datapoint.GetLength(1);
                Point3DF[,] pts = new Point3DF[rows, cols];
                float cumulative = 0f;
                for (int i = 0; i < rows; ++i) {
                    for (int j = 0; j < cols; ++j) {
                        cumulative = 0f;
                        if (Properties.Stacked) {
                            for (int k = 0; k <= i; k++) {
                                cumulative += datapoint[k, j];
                            }
                        } else {
                            cumulative = datapoint[i, j];
                        }
                        cumulative = this.DetectedEmptyDataPoint(cumulative);
                        pts[i, j] = new Point3DF((float)XAxis.MapValue(j), (float)YAxis.MapValue(i), (float)ZAxis.MapValue(cumulative));
                    }
                }

                UpdateBarDataPoint();
                DrawReal3DVerticalBarSeries(g, g3d, Properties, pts);
            }
        }

        /// <summary>
        /// Builds one cube or vertical cylinder per point with non-zero Z and draws it on the
        /// Graphics3D plot. Sizes are world units taken from the spacing percentages. GroupSpacing
        /// 20 gives a barWidth of 0.8 and an offset of 0.1, so a box covers Y+0.1 to Y+0.9 and a
        /// cylinder is centered at Y+0.5. BarSpacing 20 gives a barDepth of 0.8, so a box spans
        /// X-0.4 to X+0.4 and a cylinder has radius 0.4.
        /// </summary>
        protected internal void DrawReal3DVerticalBarSeries(Graphics g, Graphics3D plot, BarProperties barProperties, Point3DF[,] data) {
            Point3DF corner;
            float barWidth = (100f - barProperties.GroupSpacing) * 0.010f;
            float barDepth = (100f - barProperties.BarSpacing) * 0.010f;
            Object3D obj;
            int rows = data.GetLength(0);
            int cols = data.GetLength(1);
            for (int i = 0; i < rows; i++) {
                for (int j = 0; j < cols; j++) {
                    // A point whose mapped Z is exactly zero gets no shape and no tool tip; in
                    // stacked mode Z is the running total.
                    if (data[i, j].Z != 0) {
                        // Stacked: the first series rests on 0, and each later one starts at the
                        // previous series' total and is as tall as the difference.
                        if (barProperties.Stacked) {
                            if (i == 0) {
                                if (barProperties.Cylinder) {
                                    //Y's center along the middle.
                                    corner = new Point3DF(
                                        (float)data[i, j].X,
                                        (float)data[i, j].Y + (barProperties.GroupSpacing * 0.005f + barWidth * 0.5f),
                                        0f);

                                    obj = new VCylinder(corner, (float)data[i, j].Z,
                                                                barDepth * 0.5f,
                                                                30);
                                } else {
                                    corner = new Point3DF(
                                        (float)data[i, j].X - barDepth * 0.5f,
                                        (float)data[i, j].Y + (barProperties.GroupSpacing * 0.005f),
                                        0f);
                                    obj = new Cube(new Box3D(corner, barDepth, barWidth, (float)data[i, j].Z));
                                }
                            } else {
                                if (barProperties.Cylinder) {
                                    //Y's center along the middle.
                                    corner = new Point3DF(
                                        (float)data[i, j].X,
                                        (float)data[i, j].Y + (barProperties.GroupSpacing * 0.005f + barWidth * 0.5f),
                                        (float)data[i - 1, j].Z);

                                    obj = new VCylinder(corner, (float)(data[i, j].Z - data[i - 1, j].Z),
                                                                barDepth * 0.5f,
                                                                30);
                                } else {
                                    corner = new Point3DF(
                                        (float)data[i, j].X - barDepth * 0.5f,
                                        (float)data[i, j].Y + (barProperties.GroupSpacing * 0.005f),
                                        (float)data[i - 1, j].Z);
                                    obj = new Cube(new Box3D(corner, barDepth, barWidth, (float)(data[i, j].Z - data[i - 1, j].Z)));
                                }
                            }
                        } else {
                            // Unstacked: the shape starts at the lower of 0 and Z and has height
                            // |Z|, so negative values extend below zero.
                            if (barProperties.Cylinder) {
                                //Y's center along the middle.
                                corner = new Point3DF(
                                    (float)data[i, j].X,
                                    (float)data[i, j].Y + (barProperties.GroupSpacing * 0.005f + barWidth * 0.5f),
                                    (float)Math.Min(0, data[i, j].Z)
                                    );

                                obj = new VCylinder(corner, (float)Math.Abs(data[i, j].Z - 0),
                                                            barDepth * 0.5f,
                                                            30);
                            } else {
                                corner = new Point3DF(
                                    (float)data[i, j].X - barDepth * 0.5f,
                                    (float)data[i, j].Y + (barProperties.GroupSpacing * 0.005f),
                                    (float)Math.Min(0, data[i, j].Z)
                                    );

                                obj = new Cube(new Box3D(corner, barDepth, barWidth, (float)Math.Abs(data[i, j].Z - 0)));
                            }
                        }
                        plot.ComplexType = true;
                        // The color follows the series row i, and OutLineSameColor replaces the
                        // edge color with the fore color.
                        obj.EdgeColor = obj.FillColor = GetStyleColor(i);
                        if (BaseChartStyle.OutLineSameColor) obj.EdgeColor = this.Style.ForeColor;
                        plot.DrawObject3D(g, obj, BaseChartStyle.ColorPalette.Wireframe, BaseChartStyle.OutLineSameColor, true);
                        plot.ComplexType = true;
                        // The tool tip region is the projected path of the shape, keyed by
                        // category j and then series i, the same argument order as the 2D path.
                        this.UpdateToolTip(plot.GetObject3DPath(obj), j, i);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the data range. Add Zero Padding.
        /// </summary>
        protected override RectangleF InitializeDataRange(IValdezoData data) {
            // The Y range always includes zero. All-negative data gives min to 0, mixed data gives
            // min to max, and non-negative data gives 0 to max. For example, min -5 and max 10
            // give Y -5 with height 15, while min 2 and max 10 give Y 0 with height 10. X spans 0
            // to the row count minus one.
            RectangleF position;
            double min, max;

            min = data.GetDataMin();
            max = data.GetDataMax();
            // Pre_Layout reads this value whenever the stacked flag is dirty.
            stackedMax = GetDataMaximum(data);
            if (max < 0) position = RectangleF.FromLTRB(
                    0, (float)min, data.GetRowCount() - 1, 0);
            else if (min < 0) position = new RectangleF(0, (float)data.GetDataMin(),
                                                data.GetRowCount() - 1,
                                                (float)data.GetDataMax() - (float)data.GetDataMin());
            else {
                position = new RectangleF(0, 0, (float)data.GetRowCount() - 1,
                              (float)data.GetDataMax());
            }
            return position;
        }

        /// <summary>
        /// The base setup runs first. Then the X axis gets numeric labels, and the Y and Z axes get
        /// value labels.
        /// </summary>
        protected override void InitializeAxisDataRange(RectangleF dataRange) {
            base.InitializeAxisDataRange(dataRange);
            WriteLog(" ( LineChart ) InitializeAxisDataRange ");
            XAxis.LabelType = AxisLabelTypes.NumericLabel;
            YAxis.LabelType = AxisLabelTypes.ValueLabel;
            ZAxis.LabelType = AxisLabelTypes.ValueLabel;
        }

        /// <summary>
        /// Performed before initialize XAxis.
        /// </summary>
        protected override void Pre_AxisProperties() {
            //preferred labeling
            XAxis.StringLabelType = Valdezo.Glib.Axis.StringLabelTypes.Series;

            // With FitBorder off, AddVerticalBarDataPoint also shifts label X positions by one
            // category.
            XAxisStyle.FitBorder = false;
            XAxisStyle.MajorGrid.Visible = false;
        }


        /// <summary>
        /// In real 3D the Y axis carries the series, so it gets numeric labels with category
        /// strings.
        /// </summary>
        protected override void PreYAxis3D() {
            YAxis.LabelType = AxisLabelTypes.NumericLabel;
            YAxis.StringLabelType = StringLabelTypes.Category;
        }

        protected override void PreZAxis3D() {
        }

        /// <summary>
        /// Puts the Y axis back to value labels with default strings, the opposite of what
        /// PreYAxis3D sets.
        /// </summary>
        protected override void PreAxis2D(RectangleF oldOrigin) {
            base.PreAxis2D(oldOrigin);
            YAxis.LabelType = AxisLabelTypes.ValueLabel;
            YAxis.StringLabelType = StringLabelTypes.Default;
        }



        /// <summary>
        /// Toggling Stacked marks the ranges dirty, so the next Pre_Layout applies the stacked or
        /// original bounds.
        /// </summary>
        protected internal override void BarChart_Stacked(object sender, EventArgs e) {
            base.BarChart_Stacked(sender, e);
            StackedDirty = true;
        }

        /// <summary>
        /// Sets the label offsets and clears old labels before rebuilding them. The label arrays
        /// are swapped by DataSeriesInRows so that the columns argument always names categories and
        /// rows always names series; a null layout counts as series not in rows.
        /// </summary>
        protected internal override void UpdateBarDataPoint() {
            this.DataPointLabel.VerticalOffSet = 1f;
            this.DataPointLabel.HorizontalOffSet = 0.5f;
            this.DataPointLabel.Clear();
            if (ChartDataLayout != null && ChartDataLayout.DataSeriesInRows) {
                AddVerticalBarDataPoint(datapoint, ColumnsLabel, RowsLabel, Properties);
            } else {
                AddVerticalBarDataPoint(datapoint, RowsLabel, ColumnsLabel, Properties);
            }
        }

        /// <summary>
        /// Adds one label per series and category in world units, with each category one unit wide.
        /// The columns and rows arrays need at least as many entries as there are categories and
        /// series.
        /// </summary>
        protected internal virtual void AddVerticalBarDataPoint(float[,] data, string[] columns, string[] rows, BarProperties properties) {
            if (data == null)
                return;

            int numseries = data.GetLength(0);
            int numpts = data.GetLength(1);

            PointF[] spacing;
            float width = 1;
            float space = 0.0f;
            float cumulative = 0f;
            float dataGroup = 0.0f;

            int data3dpos = 1;
            int data3dpos2 = 0;

            // data3dpos shifts categories by one unless the X axis fits its border. data3dpos2
            // shifts the series axis by one in real 3D unless the Y axis fits its border.
            if (XAxisStyle.FitBorder) data3dpos = 0;
            if (IsReal3D() && !YAxisStyle.FitBorder) data3dpos2 = 1;

            for (int j = 0; j < numpts; ++j) {
                spacing = CalculateVBarSpacing(properties.BarSpacing, numseries,
                                       properties.Stacked, CalculateVGroupSpacing(properties.GroupSpacing, new PointF(j + data3dpos, 0), width));

                // space is half the gap between the first two slot left edges, or half the slot
                // width for a single series. With GroupSpacing 20, BarSpacing 20, two series and
                // offset 1, the slots start at j+0.68 and j+1.08 and space is 0.2, so the labels
                // sit at j+0.88 and j+1.28.
                if (spacing.Length > 1) space = (spacing[1].X - spacing[0].X) / 2.0f;
                else if (spacing.Length == 1) space = spacing[0].Y / 2.0f;

                // Stacked labels ignore the slot gaps. space becomes half of the width minus half
                // the group spacing share, which is 0.45 for GroupSpacing 20, so every segment
                // label lands at j+1.05 in that example.
                if (properties.Stacked) {
                    space = width - (properties.GroupSpacing / 2f / 100f * width);
                    space /= 2.0f;
                }

                for (int i = 0; i < numseries; ++i) {
                    // dataGroup is the column's total across all series and is the base for the
                    // percentage. A column summing to zero gives a non-finite percentage.
                    dataGroup = 0.0f;
                    for (int k = 0; k < numseries; k++) {
                        dataGroup += data[k, j];
                    }

                    cumulative = 0f;
                    // The label value follows the bar top: the running total when stacked,
                    // otherwise the raw value.
                    if (properties.Stacked) {
                        for (int k = 0; k <= i; k++) {
                            cumulative += data[k, j];
                        }
                    } else {
                        cumulative = data[i, j];
                    }
                    Point3DF point;
                    // Real 3D labels use the category, the series plus half a unit, and Z through
                    // DetectZLog. 2D labels use the slot X plus space, and Y through DetectYLog.
                    if (IsReal3D())
                        point = new Point3DF(j + data3dpos, i + data3dpos2 + 0.5f, (float)DetectZLog(cumulative));
                    else
                        point = new Point3DF(spacing[i].X + space,
                                    (float)DetectYLog(cumulative), 0f);
                    // Stores the raw value and its percent of the column total together with the
                    // category and series labels and their indices.
                    DataPointLabel.Add(new DataPoint(point, point, columns[j], j, rows[i], i, data[i, j], (data[i, j] / dataGroup) * 100));
                }
            }
        }


    }
}
