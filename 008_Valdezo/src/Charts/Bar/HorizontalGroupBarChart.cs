/*
 * Draws horizontal bars, grouped or stacked, with values along the X axis and categories along Y,
 * in flat 2D, a 2D view with perspective depth, and real 3D. Each render path fills datapoint
 * lazily and turns values into running sums when stacked. It then maps the values through the axes
 * and passes the points to a drawing routine. That routine lays out group and bar slots with
 * CalculateHGroupSpacing and CalculateHBarSpacing, and the 2D routines shape each bar with
 * MakeHBar. A Stacked change marks the X data range dirty, so the next Pre_Layout resets it, and
 * UpdateBarDataPoint rebuilds value labels in the same world units as the bars.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Valdezo.Data.DataSet;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Drawing.Drawing3D;

namespace Valdezo.Charts.Bar
{
	public class HorizontalGroupBarChart : BarChart
	{
	    private Container components;
	    /// <summary>
	    /// Largest per-category total, cached by InitializeDataRange and used as the X maximum when
	    /// bars are stacked in 2D.
	    /// </summary>
	    private double stackedMax;
	    /// <summary>
	    /// Set at construction and on every Stacked change. Pre_Layout recomputes the X data range
	    /// only while this flag is true.
	    /// </summary>
	    private bool StackedDirty;

	    public HorizontalGroupBarChart(bool webmode) : base(webmode)
	    {
	        InitializeComponent();
	        BaseChartStyle.Focus.X = false;
	        StackedDirty = true;
	    }

	    public HorizontalGroupBarChart() : this(false)
	    {
	    }

	    protected override void Dispose(bool disposing)
	    {
	        if (disposing && components != null)
	        {
	            components.Dispose();
	        }
	        base.Dispose(disposing);
	    }

	    private void InitializeComponent()
	    {
	        components = new Container();
	    }

	    protected override void Pre_Layout()
	    {
	        // The base call runs first, so Stacked is already forced off in real 3D before the
	        // range is chosen below.
	        base.Pre_Layout();
	        WriteLog(" (HorizontalBar) Pre_Layout Stacked " + Properties.Stacked.ToString());
	        if (StackedDirty)
	        {
	            // Only linear X axes get a new range, but the dirty flag is still cleared for
	            // other scale types.
	            if (XAxisStyle.ScaleType == AxisScaleTypes.Linear)
	            {
	                if (Properties.Stacked)
	                {
	                    if (!IsReal3D())
	                    {
	                        // Stacked 2D: X spans 0 up to the cached stacked maximum, and Y is
	                        // kept.
	                        CurrentDataRange = RectangleF.FromLTRB(0f, CurrentDataRange.Top, (float)stackedMax, CurrentDataRange.Bottom);
	                        XAxis.SetDataBound(CurrentDataRange);
	                    }
	                }
	                else if (!IsReal3D())
	                {
	                    RectangleF current = CurrentDataRange;
	                    // Unstacked 2D: the original left and right are restored only when the
	                    // current width differs, for example after a stacked range widened it.
	                    if (current.Width != OriginalDataRange.Width)
	                    {
	                        CurrentDataRange = RectangleF.FromLTRB(OriginalDataRange.Left, CurrentDataRange.Top, OriginalDataRange.Right, CurrentDataRange.Bottom);
	                    }
	                    XAxis.SetDataBound(CurrentDataRange);
	                }
	                else
	                {
	                    // Real 3D: X spans 0 up to the original right edge, and Y spans 0 to
	                    // SeriesCount.
	                    CurrentDataRange = RectangleF.FromLTRB(0f, 0f, OriginalDataRange.Right, SeriesCount);
	                }
	                DataRangeManager();
	            }
	            StackedDirty = false;
	        }
	    }

	    protected override void Render(Graphics g, Valdezo.Glib.Drawing.Plot plot)
	    {
	        if (datapoint == null)
	        {
	            MapData();
	        }
	        if (datapoint != null)
	        {
	            // Points are screen positions, one per series and category; if datapoint is still
	            // null after MapData, nothing is drawn.
	            int seriesTotal = datapoint.GetLength(0);
	            int categoryTotal = datapoint.GetLength(1);
	            PointF[,] points = new PointF[seriesTotal, categoryTotal];
	            float value = 0f;
	            for (int series = 0; series < seriesTotal; series++)
	            {
	                for (int category = 0; category < categoryTotal; category++)
	                {
	                    value = 0f;
	                    if (Properties.Stacked)
	                    {
	                        // Stacked values are running sums over series 0 up to this one.
	                        // Example: values 2, 3, 4 in a category become 2, 5, 9, so each
	                        // segment ends where the next begins.
	                        for (int k = 0; k <= series; k++)
	                        {
	                            value += datapoint[k, category];
	                        }
	                    }
	                    else
	                    {
	                        value = datapoint[series, category];
	                    }
	                    value = DetectedEmptyDataPoint(value);
	                    points[series, category] = plot.World2Screen((float)XAxis.MapValue(value), (float)YAxis.MapValue(category));
	                }
	            }
	            // Labels are rebuilt on every paint, so they follow the current stacking and
	            // layout.
	            UpdateBarDataPoint();
	            Draw2DHBarSeries(g, Properties, points);
	        }
	    }

	    /// <summary>
	    /// Returns a packed pair: X is the top edge of the usable group slot and Y is its height.
	    /// The slot loses GroupSpacing percent of the group length, half on each side. Example:
	    /// start.Y 100, length 40 and GroupSpacing 10 give a spacing of 2, so X = 100 - 20 + 2 = 82
	    /// and Y = 36.
	    /// </summary>
	    protected internal PointF CalculateHGroupSpacing(PointF start, float groupUnitLength, BarProperties prop)
	    {
	        float spacing = prop.GroupSpacing / 2f / 100f * groupUnitLength;
	        return new PointF(start.Y - groupUnitLength / 2f + spacing, groupUnitLength - spacing * 2f);
	    }

	    /// <summary>
	    /// Splits a group slot into nBar (top, height) pairs. Stacked bars all share the whole
	    /// group. Otherwise each bar gets an equal slice, moved down and shortened by half of
	    /// BarSpacing percent of the group height. Example: group (82, 36), 3 bars and BarSpacing
	    /// 20 give slices of 12 and spacing 3.6, so bars start at 85.6, 97.6 and 109.6, each 8.4
	    /// high. An nBar of 0 returns an empty array.
	    /// </summary>
	    protected internal PointF[] CalculateHBarSpacing(int nBar, bool stacked, PointF groupFactor, BarProperties prop)
	    {
	        PointF[] bars = new PointF[nBar];
	        float spacing = prop.BarSpacing / 2f / 100f * groupFactor.Y;
	        float barLength = groupFactor.Y / nBar;
	        if (stacked)
	        {
	            for (int i = 0; i < nBar; i++)
	            {
	                bars[i] = groupFactor;
	            }
	        }
	        else
	        {
	            for (int i = 0; i < nBar; i++)
	            {
	                bars[i] = new PointF(groupFactor.X + i * barLength + spacing, barLength - spacing);
	            }
	        }
	        return bars;
	    }

	    /// <summary>
	    /// Builds one bar's screen rectangle from its value point and its (top, height) slot. The
	    /// origin is the screen position of value zero after DetectXLog. Stacked: series 0 runs
	    /// from the origin to its cumulative end, and later series run from the previous series'
	    /// end to their own, so the segments abut. Unstacked: a bar left of the origin starts at
	    /// its value point, and any other bar starts at the origin, so the width is never negative.
	    /// </summary>
	    private RectangleF MakeHBar(PointF barFactor, PointF[,] barDataPoint, int index, int barnum, BarProperties prop)
	    {
	        PointF origin = Plot.World2Screen(new PointF((float)DetectXLog(0d), CurrentDataRange.Left));
	        PointF location;
	        SizeF size;
	        if (prop.Stacked)
	        {
	            if (index == 0)
	            {
	                location = new PointF(Math.Min(origin.X, barDataPoint[index, barnum].X), barFactor.X);
	                size = new SizeF(Math.Abs(barDataPoint[index, barnum].X - origin.X), barFactor.Y);
	            }
	            else
	            {
	                location = new PointF(Math.Min(barDataPoint[index - 1, barnum].X, barDataPoint[index, barnum].X), barFactor.X);
	                size = new SizeF(Math.Abs(barDataPoint[index, barnum].X - barDataPoint[index - 1, barnum].X), barFactor.Y);
	            }
	        }
	        else if (barDataPoint[index, barnum].X < origin.X)
	        {
	            location = new PointF(barDataPoint[index, barnum].X, barFactor.X);
	            size = new SizeF(origin.X - barDataPoint[index, barnum].X, barFactor.Y);
	        }
	        else
	        {
	            location = new PointF(origin.X, barFactor.X);
	            size = new SizeF(barDataPoint[index, barnum].X - origin.X, barFactor.Y);
	        }
	        return new RectangleF(location, size);
	    }

	    protected internal void Draw2DHBarSeries(Graphics g, BarProperties barProperties, PointF[,] pts)
	    {
	        int seriesTotal = pts.GetLength(0);
	        int categoryTotal = pts.GetLength(1);
	        PointF[] bars;
	        RectangleF bar;
	        float groupLength;
	        int category, series;
	        SolidBrush brush;
	        Pen pen;
	        // Group height starts as the screen distance between Y 0 and Y 1. From category 2 on,
	        // it becomes the distance between the previous category and the current one.
	        Point origin = Plot.World2Screen(0f, 0f);
	        groupLength = Math.Abs(origin.Y - Plot.World2Screen(0f, 1f).Y);
	        for (category = 0; category < categoryTotal; category++)
	        {
	            if (category > 1)
	            {
	                Point previous = Plot.World2Screen(0f, (float)(category - 1));
	                groupLength = Math.Abs(previous.Y - Plot.World2Screen(0f, (float)category).Y);
	            }
	            // The group is centred on the screen Y of the category's first series point; all
	            // series share that Y because Y maps from the category alone.
	            bars = CalculateHBarSpacing(seriesTotal, barProperties.Stacked, CalculateHGroupSpacing(pts[0, category], groupLength, barProperties), barProperties);
	            for (series = 0; series < seriesTotal; series++)
	            {
	                // Slots are taken in reverse, so series 0 uses the last slot, the one with the
	                // largest screen Y.
	                bar = MakeHBar(bars[seriesTotal - series - 1], pts, series, category, barProperties);
	                // Bars with no width or height, such as zero values on the origin, are skipped
	                // along with their tooltip.
	                if (bar.Width > 0f && bar.Height > 0f)
	                {
	                    UpdateToolTip(bar, category, series);
	                    if (!Style.ColorPalette.Wireframe)
	                    {
	                        // A drawable series style paints the background; otherwise a solid
	                        // brush in the series colour is used. Unit bars are drawn instead as a
	                        // cylinder or a round bar, and plain cylinder bars get a shadow over
	                        // their fill.
	                        if (!barProperties.UnitBar)
	                        {
	                            if (barProperties.Series && barProperties.SeriesStyle[series].IsDraw)
	                            {
	                                barProperties.SeriesStyle[series].ApplyBackgroundStyle(g, Rectangle.Round(bar));
	                            }
	                            else
	                            {
	                                brush = new SolidBrush(GetStyleColor(series));
	                                g.FillRectangle(brush, bar);
	                                brush.Dispose();
	                            }
	                        }
	                        if (barProperties.UnitBar)
	                        {
	                            if (barProperties.Cylinder)
	                            {
	                                BarItem2D.DrawValueCylinder2DHorizontal(g, Rectangle.Round(bar), GetStyleColor(series));
	                            }
	                            else
	                            {
	                                BarItem2D.DrawValueRoundBar2DHorizontal(g, Rectangle.Round(bar), barProperties.RoundCorner, GetStyleColor(series));
	                            }
	                        }
	                        else if (barProperties.Cylinder)
	                        {
	                            Draw2DCylinderShadow(g, bar, false);
	                        }
	                    }
	                    // Wireframe or same-colour outline mode draws a fore-colour rectangle;
	                    // otherwise the series border is applied when series styles are on.
	                    if (BaseChartStyle.ColorPalette.Wireframe || BaseChartStyle.OutLineSameColor)
	                    {
	                        pen = new Pen(BaseChartStyle.ForeColor);
	                        g.DrawRectangle(pen, Rectangle.Round(bar));
	                        pen.Dispose();
	                    }
	                    else if (barProperties.Series)
	                    {
	                        barProperties.SeriesStyle[series].BorderObject.ApplyBorder(g, barProperties.SeriesStyle[series].Alpha, Rectangle.Round(bar));
	                    }
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Same point mapping as Render, but the bars are drawn as boxes or cylinders with depth.
	    /// </summary>
	    protected override void RenderView3D(Graphics g, Valdezo.Glib.Drawing.Plot plot)
	    {
	        if (datapoint == null)
	        {
	            MapData();
	        }
	        if (datapoint != null)
	        {
	            int seriesTotal = datapoint.GetLength(0);
	            int categoryTotal = datapoint.GetLength(1);
	            PointF[,] points = new PointF[seriesTotal, categoryTotal];
	            float value = 0f;
	            for (int series = 0; series < seriesTotal; series++)
	            {
	                for (int category = 0; category < categoryTotal; category++)
	                {
	                    value = 0f;
	                    if (Properties.Stacked)
	                    {
	                        for (int k = 0; k <= series; k++)
	                        {
	                            value += datapoint[k, category];
	                        }
	                    }
	                    else
	                    {
	                        value = datapoint[series, category];
	                    }
	                    value = DetectedEmptyDataPoint(value);
	                    points[series, category] = plot.World2Screen((float)XAxis.MapValue(value), (float)YAxis.MapValue(category));
	                }
	            }
	            UpdateBarDataPoint();
	            DrawView3DHBarSeries(g, Properties, points);
	        }
	    }

	    protected internal void DrawView3DHBarSeries(Graphics g, BarProperties barProperties, PointF[,] pts)
	    {
	        // Slot layout and bar shaping match Draw2DHBarSeries; only the drawing of each bar
	        // differs.
	        Graphics2D graphics2D = Plot as Graphics2D;
	        int seriesTotal = pts.GetLength(0);
	        int categoryTotal = pts.GetLength(1);
	        PointF[] bars;
	        int series = 0;
	        Pen pen = null;
	        RectangleF bar;
	        float groupLength;
	        int category, index;
	        Point origin = Plot.World2Screen(0f, 0f);
	        groupLength = Math.Abs(origin.Y - Plot.World2Screen(0f, 1f).Y);
	        for (category = 0; category < categoryTotal; category++)
	        {
	            if (category > 1)
	            {
	                Point previous = Plot.World2Screen(0f, (float)(category - 1));
	                groupLength = Math.Abs(previous.Y - Plot.World2Screen(0f, (float)category).Y);
	            }
	            bars = CalculateHBarSpacing(seriesTotal, barProperties.Stacked, CalculateHGroupSpacing(pts[0, category], groupLength, barProperties), barProperties);
	            for (index = 0; index < seriesTotal; index++)
	            {
	                // With stacked bars on an inverted X axis, series are visited last to first,
	                // which changes which segments are painted over which.
	                if (barProperties.Stacked && XAxisStyle.Inverted)
	                {
	                    series = seriesTotal - index - 1;
	                }
	                else
	                {
	                    series = index;
	                }
	                bar = MakeHBar(bars[seriesTotal - series - 1], pts, series, category, barProperties);
	                if (bar.Width > 0f && bar.Height > 0f)
	                {
	                    if (barProperties.Cylinder)
	                    {
	                        // The tooltip region follows the drawn 3D outline rather than the flat
	                        // rectangle.
	                        UpdateToolTip(graphics2D.GetView3DHorizontalCylinderSegment(bar, BaseChartStyle.Depth, 5f, 95f), category, series);
	                    }
	                    else
	                    {
	                        UpdateToolTip(graphics2D.GetView3DBoxSegment(bar, BaseChartStyle.Depth, 5f, 95f), category, series);
	                    }
	                    if (BaseChartStyle.ColorPalette.Wireframe)
	                    {
	                        // One pen is created at the first wireframe bar, recoloured per series
	                        // unless outlines share a colour, and disposed after all bars.
	                        if (pen == null)
	                        {
	                            pen = new Pen(BaseChartStyle.ForeColor);
	                        }
	                        if (!BaseChartStyle.OutLineSameColor)
	                        {
	                            pen.Color = GetStyleColor(series);
	                        }
	                        if (barProperties.Cylinder)
	                        {
	                            graphics2D.DrawHorizontalCylinder(g, pen, bar, 0f, 95f, BaseChartStyle.Depth);
	                        }
	                        else
	                        {
	                            graphics2D.DrawPerspectiveBox(g, pen, bar, 0f, 95f, BaseChartStyle.Depth);
	                        }
	                    }
	                    else if (barProperties.Series && barProperties.SeriesStyle[series].IsDraw)
	                    {
	                        if (barProperties.Cylinder)
	                        {
	                            graphics2D.FillHorizontalCylinder(g, barProperties.SeriesStyle[series], bar, 0f, 95f, BaseChartStyle.Depth);
	                        }
	                        else
	                        {
	                            graphics2D.FillPerspectiveBox(g, barProperties.SeriesStyle[series], bar, 0f, 95f, BaseChartStyle.Depth);
	                        }
	                    }
	                    else if (barProperties.Cylinder)
	                    {
	                        graphics2D.FillHorizontalCylinder(g, bar, 0f, 95f, BaseChartStyle.Depth, GetStyleColor(series), BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor);
	                    }
	                    else
	                    {
	                        graphics2D.FillPerspectiveBox(g, bar, 0f, 95f, BaseChartStyle.Depth, GetStyleColor(series), BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor);
	                    }
	                }
	            }
	        }
	        if (pen != null)
	        {
	            pen.Dispose();
	        }
	    }

	    /// <summary>
	    /// Real 3D points carry the value on X, the series on Y and the category on Z, each mapped
	    /// through its own axis.
	    /// </summary>
	    protected override void Render3D(Graphics g, Valdezo.Glib.Drawing.Plot plot)
	    {
	        if (datapoint == null)
	        {
	            MapData();
	        }
	        if (datapoint != null)
	        {
	            int seriesTotal = datapoint.GetLength(0);
	            int categoryTotal = datapoint.GetLength(1);
	            Point3DF[,] points = new Point3DF[seriesTotal, categoryTotal];
	            float value = 0f;
	            for (int series = 0; series < seriesTotal; series++)
	            {
	                for (int category = 0; category < categoryTotal; category++)
	                {
	                    value = 0f;
	                    if (Properties.Stacked)
	                    {
	                        for (int k = 0; k <= series; k++)
	                        {
	                            value += datapoint[k, category];
	                        }
	                    }
	                    else
	                    {
	                        value = datapoint[series, category];
	                    }
	                    value = DetectedEmptyDataPoint(value);
	                    points[series, category] = new Point3DF((float)XAxis.MapValue(value), (float)YAxis.MapValue(series), (float)ZAxis.MapValue(category));
	                }
	            }
	            UpdateBarDataPoint();
	            DrawReal3DHorizontalBarSeries(g, (Graphics3D)plot, Properties, points);
	        }
	    }

	    protected internal void DrawReal3DHorizontalBarSeries(Graphics g, Graphics3D plot, BarProperties barProperties, Point3DF[,] data)
	    {
	        Point3DF origin;
	        // Group and bar widths are the fractions left after spacing: GroupSpacing 30 and
	        // BarSpacing 20 give 0.7 and 0.8. Boxes start half the group gap (30 * 0.005 = 0.15)
	        // above the series' Y position and are centred on the category's Z. Cylinders are also
	        // lifted by half the group width, to the group's middle.
	        float groupWidth = (100 - barProperties.GroupSpacing) * 0.01f;
	        float barWidth = (100 - barProperties.BarSpacing) * 0.01f;
	        Object3D shape;
	        int seriesTotal = data.GetLength(0);
	        int categoryTotal = data.GetLength(1);
	        for (int series = 0; series < seriesTotal; series++)
	        {
	            for (int category = 0; category < categoryTotal; category++)
	            {
	                // A point whose mapped value is exactly 0 gets no shape and no tooltip.
	                if (data[series, category].X != 0f)
	                {
	                    if (barProperties.Stacked)
	                    {
	                        // Stacked: the first series starts at the start of CurrentZDataRange,
	                        // and later series start at the previous cumulative end and extend by
	                        // the difference.
	                        if (series == 0)
	                        {
	                            if (barProperties.Cylinder)
	                            {
	                                PointF zRange = CurrentZDataRange;
	                                origin = new Point3DF(zRange.X, data[series, category].Y + (barProperties.GroupSpacing * 0.005f + groupWidth * 0.5f), data[series, category].Z);
	                                shape = new HCylinder(origin, data[series, category].X, barWidth * 0.5f, 30);
	                            }
	                            else
	                            {
	                                PointF zRange = CurrentZDataRange;
	                                origin = new Point3DF(zRange.X, data[series, category].Y + barProperties.GroupSpacing * 0.005f, data[series, category].Z - barWidth * 0.5f);
	                                shape = new Cube(new Box3D(origin, data[series, category].X, groupWidth, barWidth));
	                            }
	                        }
	                        else if (barProperties.Cylinder)
	                        {
	                            origin = new Point3DF(data[series - 1, category].X, data[series, category].Y + (barProperties.GroupSpacing * 0.005f + groupWidth * 0.5f), data[series, category].Z);
	                            shape = new HCylinder(origin, data[series, category].X - data[series - 1, category].X, barWidth * 0.5f, 30);
	                        }
	                        else
	                        {
	                            origin = new Point3DF(data[series - 1, category].X, data[series, category].Y + barProperties.GroupSpacing * 0.005f, data[series, category].Z - barWidth * 0.5f);
	                            shape = new Cube(new Box3D(origin, data[series, category].X - data[series - 1, category].X, groupWidth, barWidth));
	                        }
	                    }
	                    else if (barProperties.Cylinder)
	                    {
	                        PointF zRange = CurrentZDataRange;
	                        // Unstacked: the shape starts at the smaller of the range start and
	                        // the value, and its length is the absolute mapped value.
	                        origin = new Point3DF(Math.Min(zRange.X, data[series, category].X), data[series, category].Y + (barProperties.GroupSpacing * 0.005f + groupWidth * 0.5f), data[series, category].Z);
	                        shape = new HCylinder(origin, Math.Abs(data[series, category].X - 0f), barWidth * 0.5f, 30);
	                    }
	                    else
	                    {
	                        origin = new Point3DF(Math.Min(CurrentZDataRange.X, data[series, category].X), data[series, category].Y + barProperties.GroupSpacing * 0.005f, data[series, category].Z - barWidth * 0.5f);
	                        shape = new Cube(new Box3D(origin, Math.Abs(data[series, category].X - 0f), groupWidth, barWidth));
	                    }
	                    plot.ComplexType = true;
	                    // Edges normally match the fill; OutLineSameColor replaces them with the
	                    // fore colour.
	                    shape.EdgeColor = shape.FillColor = GetStyleColor(series);
	                    if (BaseChartStyle.OutLineSameColor)
	                    {
	                        shape.EdgeColor = Style.ForeColor;
	                    }
	                    plot.DrawObject3D(g, shape, BaseChartStyle.ColorPalette.Wireframe, BaseChartStyle.OutLineSameColor, true);
	                    UpdateToolTip(plot.GetObject3DPath(shape), category, series);
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Same series-by-category copy as the base implementation.
	    /// </summary>
	    protected override void MapData(IValdezoData data)
	    {
	        int columns = data.GetColumnCount();
	        int rows = data.GetRowCount();
	        Properties.NumSeries = columns;
	        datapoint = new float[columns, rows];
	        for (int column = 0; column < columns; column++)
	        {
	            for (int row = 0; row < rows; row++)
	            {
	                datapoint[column, row] = (float)data.GetValue(column, row);
	            }
	        }
	        SeriesCount = columns;
	        CategoryCount = rows;
	    }

	    /// <summary>
	    /// Also caches stackedMax for Pre_Layout. The X span always includes zero, so bars have a
	    /// baseline: all-negative data spans min to 0, mixed data spans min to max, and otherwise X
	    /// spans 0 to max. Y spans 0 to rows - 1. Example: min -5, max 20 and 4 rows give X from -5
	    /// with width 25, and Y from 0 with height 3.
	    /// </summary>
	    protected override RectangleF InitializeDataRange(IValdezoData data)
	    {
	        RectangleF range;
	        double min = data.GetDataMin();
	        double max = data.GetDataMax();
	        stackedMax = GetDataMaximum(data);
	        if (max < 0d)
	        {
	            range = RectangleF.FromLTRB((float)min, 0f, 0f, data.GetRowCount() - 1f);
	        }
	        else if (min < 0d)
	        {
	            range = new RectangleF((float)data.GetDataMin(), 0f, (float)data.GetDataMax() - (float)data.GetDataMin(), data.GetRowCount() - 1f);
	        }
	        else
	        {
	            range = new RectangleF(0f, 0f, (float)data.GetDataMax(), data.GetRowCount() - 1f);
	        }
	        return range;
	    }

	    protected override void InitializeAxisDataRange(RectangleF dataRange)
	    {
	        base.InitializeAxisDataRange(dataRange);
	        XAxis.LabelType = AxisLabelTypes.ValueLabel;
	        YAxis.LabelType = AxisLabelTypes.NumericLabel;
	        ZAxis.LabelType = AxisLabelTypes.NumericLabel;
	    }

	    /// <summary>
	    /// 2D setup: the Y axis shows series labels, does not fit its border and hides its major
	    /// grid, while the X axis is interlaced.
	    /// </summary>
	    protected override void Pre_AxisProperties()
	    {
	        YAxis.StringLabelType = StringLabelTypes.Series;
	        YAxisStyle.FitBorder = false;
	        YAxisStyle.MajorGrid.Visible = false;
	        XAxisStyle.Interlaced = true;
	    }

	    /// <summary>
	    /// Real 3D swaps roles: Y shows category labels and fits its border, and Z takes the series
	    /// labels without fitting its border.
	    /// </summary>
	    protected override void PreYAxis3D()
	    {
	        YAxis.StringLabelType = StringLabelTypes.Category;
	        YAxisStyle.FitBorder = true;
	    }

	    protected override void PreZAxis3D()
	    {
	        ZAxisStyle.FitBorder = false;
	        ZAxis.LabelType = AxisLabelTypes.NumericLabel;
	        ZAxis.StringLabelType = StringLabelTypes.Series;
	        UpdateAxisLabel();
	    }

	    protected override void PreAxis2D(RectangleF oldOrigin)
	    {
	        base.PreAxis2D(oldOrigin);
	        YAxis.StringLabelType = StringLabelTypes.Series;
	        YAxisStyle.FitBorder = false;
	        UpdateAxisLabel();
	    }

	    protected internal override void BarChart_Stacked(object sender, EventArgs e)
	    {
	        base.BarChart_Stacked(sender, e);
	        // Marks the X range for recomputation after the base handler has rebuilt the labels.
	        StackedDirty = true;
	    }

	    /// <summary>
	    /// Clears and rebuilds every value label. By default categories are data rows, so category
	    /// names come from RowsLabel and series names from ColumnsLabel; when series are in rows
	    /// the two sets swap.
	    /// </summary>
	    protected internal override void UpdateBarDataPoint()
	    {
	        this.DataPointLabel.VerticalOffSet = 0.5f;
	        this.DataPointLabel.HorizontalOffSet = 1f;
	        this.DataPointLabel.Clear();
	        if (ChartDataLayout != null && ChartDataLayout.DataSeriesInRows)
	        {
	            AddHorizontalBarDataPoint(datapoint, ColumnsLabel, RowsLabel, Properties);
	            return;
	        }
	        AddHorizontalBarDataPoint(datapoint, RowsLabel, ColumnsLabel, Properties);
	    }

	    /// <summary>
	    /// Computes label anchors in world units, with one axis unit per category (groupLength 1),
	    /// plus one more unit of offset on each axis that does not fit its border. Null data yields
	    /// no labels.
	    /// </summary>
	    protected internal virtual void AddHorizontalBarDataPoint(float[,] data, string[] columns, string[] rows, BarProperties properties)
	    {
	        if (data == null)
	        {
	            return;
	        }
	        int seriesTotal = data.GetLength(0);
	        int categoryTotal = data.GetLength(1);
	        PointF[] bars;
	        float groupLength = 1f;
	        float halfBar = 0f;
	        float value = 0f;
	        float total = 0f;
	        Point3DF position;
	        int yOffset = 1;
	        int zOffset = 1;
	        if (YAxisStyle.FitBorder)
	        {
	            yOffset = 0;
	        }
	        if (ZAxisStyle.FitBorder)
	        {
	            zOffset = 0;
	        }
	        for (int category = 0; category < categoryTotal; category++)
	        {
	            bars = CalculateHBarSpacing(seriesTotal, properties.Stacked, CalculateHGroupSpacing(new PointF(0f, category + yOffset), groupLength, properties), properties);
	            // halfBar is half a bar slot, so the label sits mid-slot. Example: 3 series,
	            // GroupSpacing 10, BarSpacing 0, category 0 and yOffset 1 give a group top of 0.55
	            // and a height of 0.9. The slots of 0.3 start at 0.55, 0.85 and 1.15, so labels
	            // land at 0.7, 1.0 and 1.3. A single bar uses half its own height.
	            if (bars.Length > 1)
	            {
	                halfBar = (bars[1].X - bars[0].X) / 2f;
	            }
	            else if (bars.Length == 1)
	            {
	                halfBar = bars[0].Y / 2f;
	            }
	            // Stacked bars fill the whole group, so halfBar is half of the group length minus
	            // half the spacing: 0.475 for GroupSpacing 10.
	            if (properties.Stacked)
	            {
	                halfBar = groupLength - properties.GroupSpacing / 2f / 100f * groupLength;
	                halfBar /= 2f;
	            }
	            for (int series = 0; series < seriesTotal; series++)
	            {
	                total = 0f;
	                // The category total over all series, used for the percentage; it is the same
	                // for every series in the category.
	                for (int k = 0; k < seriesTotal; k++)
	                {
	                    total += data[k, category];
	                }
	                value = 0f;
	                if (properties.Stacked)
	                {
	                    for (int k = 0; k <= series; k++)
	                    {
	                        value += data[k, category];
	                    }
	                }
	                else
	                {
	                    value = data[series, category];
	                }
	                // Real 3D places labels by series and category index, matching the axes used
	                // in Render3D, while 2D uses the slot position.
	                if (IsReal3D())
	                {
	                    position = new Point3DF((float)DetectXLog(value), series + yOffset + 0.5f, category + zOffset);
	                }
	                else
	                {
	                    position = new Point3DF((float)DetectXLog(value), bars[series].X + halfBar, 0f);
	                }
	                // The position uses the cumulative value when stacked, while the stored value
	                // and percentage use the series' own value: 5 out of a category total of 20
	                // gives 25.
	                this.DataPointLabel.Add(new DataPoint(position, position, columns[category], category, rows[series], series, data[series, category], data[series, category] / total * 100f));
	            }
	        }
	    }
	}
}
