/*
 * Draws a combined chart in which each series is a line, bar or area, in three views: flat 2D
 * (Render), perspective 2.5D (RenderView3D) and real 3D (Render3D). Each render method reads
 * values either from every series' own data, when MultiDataBinding is set, or from the datapoint
 * table that MapData fills. It maps each value to coordinates through the axes and dispatches on
 * the series' Chart type to a draw method. When Stacked, a per-category running total turns values
 * into cumulative heights, and the previous series' screen points become the base of the next bar
 * or area. PreRender sets axis ranges first, and the draw methods register hit-test regions and
 * data-point labels as they draw.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Styles;
using Valdezo.Data.DataSet;
using Valdezo.Elements.Background;
using Valdezo.Elements.Legend;
using Valdezo.Charts.Line;
using Valdezo.Elements.Markers;
using Valdezo.Utils.HitTest;
namespace Valdezo.Charts.Multiple
{
    /// <summary>
    /// MultipleChart class
    /// </summary>
    public sealed class MultipleChart : BaseChart
    {
        /// <summary>
        /// Value table filled by MapData, indexed [data column, data row]; the render paths read
        /// the first index as the series (mapSeries) and the second as the category. It stays null
        /// until MapData runs, and each render method calls MapData() first when it is still null.
        /// </summary>
        private double[,] datapoint;
        /// <summary>
        /// Largest per-row sum over all data columns, set by InitializeDataRange through
        /// GetDataMaximum; PreRender uses it as the top of the value axis for stacked charts that
        /// do not use per-series data.
        /// </summary>
        private double singleStackedMax;
        /// <summary>
        /// Created by InitializeComponent and released in Dispose(true).
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// MultipleChart Constructor
        /// </summary>
        public MultipleChart(bool webmode) : base(webmode)
        {
            // Creates the components container before anything else, so Dispose always has it to
            // release.
            InitializeComponent();

            // Sets the base chart's area-clipping flag; each render method separately turns the
            // plot's own Clipping off.
            ClipChartArea = true;

            // A cluster toggle adjusts depth or the series axis range, and a series change
            // refreshes the legend (see the handlers near the end).
            BaseChartStyle.ClusterChanged += new EventHandler(MultipleChart_ClusterChanged);
            BaseChartStyle.SeriesChanged += new EventHandler(MultipleChart_SeriesChanged);

            // The two handlers above are attached before the base binding and post-initialization
            // run, so any ClusterChanged or SeriesChanged raised during those calls already
            // reaches this class.
            BindAllEvent();
            PostInitializeComponent();
        }

        /// <summary>
        /// Parameterless form, equivalent to passing webmode = false.
        /// </summary>
        public MultipleChart() : this(false)
        {
        }

        /// <summary>
        /// Gives the base class a demo data set of DemoDataType.Normal values built by AutoDataSet.
        /// </summary>
        protected override ValdezoDataSet InitializeDemoData()
        {
            AutoDataSet ds = new AutoDataSet();
            return ds.GetValdezoDemoDataSet(DemoDataType.Normal);
        }

        #region Disposing
        /// <summary>
        /// The components container is released only on an explicit dispose (disposing true); the
        /// base class is disposed in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Shortcut to the style's series collection; each element is passed to the draw methods as
        /// its MultipleProperties.
        /// </summary>
        SeriesCollection Series
        {
            get { return BaseChartStyle.Series; }
        }

        #region Private Methods

        /// <summary>
        /// Called first from the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region Render
        /// <summary>
        /// Draws the flat 2D view. It builds screen points for each series, registers labels, draws
        /// the series body and its markers, then keeps the points as the base for the next series
        /// in a stack.
        /// </summary>
        protected override void Render(System.Drawing.Graphics g, Plot plot)
        {
            // True: every series supplies its own values (InnerData). False: rows of the shared
            // datapoint table are used, chosen per series through MapDataSeries.
            bool multiSeriesMap = BaseChartStyle.MultiDataBinding;
            Graphics2D graph2D = plot as Graphics2D;
            graph2D.Clipping = false;

            // Running total per category, sized by CategoryCount from PreRender. For example, if
            // series A has 3 and series B has 2 at category 0, A is plotted at 3 and B at 5.
            double[] cumulatives = new double[CategoryCount];
            bool isStacked = BaseChartStyle.Stacked;

            if (multiSeriesMap)
            {
                PointF[] points = null;
                // Holds the previous series' screen points. The first series starts from default
                // points, plus the zero-line points set below.
                PointF[] basePoints = new PointF[CategoryCount];

                object[] seriesData = null;
                int dataCount = 0;

                double dataValue;

                int seriesCount = 0;

                // Series with null or empty Data are skipped entirely, so they neither add to the
                // stack nor replace basePoints.
                for (int h = 0; h < Series.Count; h++)
                {
                    if (Series[h].Data != null && Series[h].Data.Count > 0)
                    {
                        seriesData = Series[h].InnerData;
                        dataCount = seriesData.Length;

                        points = new PointF[dataCount];

                        for (int i = 0; i < dataCount; i++)
                        {
                            // Unboxing needs each InnerData element to be a boxed double; any
                            // other boxed type throws InvalidCastException.
                            dataValue = (double)seriesData[i];

                            if (isStacked)
                            {
                                cumulatives[i] += dataValue;
                                dataValue = cumulatives[i];
                            }

                            // The category index is mapped through CheckLabelRef and the value
                            // through CheckValueRef, each against the series' named axis or the
                            // main axis, then converted to screen coordinates.
                            points[i] = (PointF)graph2D.World2Screen
                                (
                                    CheckLabelRef(Series[h].LabelAxis, i),
                                    CheckValueRef(Series[h].ValueAxis, dataValue)
                                );

                        }

                        // For the first series with fewer points than categories, basePoints from
                        // its last point onward are set to the value-zero line at each category
                        // position.
                        if (h == 0)
                        {
                            if (dataCount < CategoryCount)
                            {
                                for (int i = dataCount - 1; i < CategoryCount; i++)
                                {
                                    basePoints[i] = (PointF)graph2D.World2Screen
                                        (
                                            CheckLabelRef(Series[h].LabelAxis, i),
                                            CheckValueRef(Series[h].ValueAxis, 0)
                                        );
                                }
                            }

                        }

                        // Labels are registered before drawing because Draw2DLineSeries reads them
                        // back through DataPointLabel.GetDataPoint to build its hit regions.
                        Update2DMultipleChartDataPoint(points, seriesData, h);

                        // seriesCount still holds the previous series' point count, so the area
                        // code can tell whether this series is longer than the one beneath it.
                        Draw2DSeries(g, basePoints, points, seriesCount, dataCount, h,
                            GetStyleColor(h),
                            Series[h]);

                        // Markers are drawn after the series body, so they paint over lines, bars
                        // and areas.
                        Draw2DMarker(g, points, GetStyleColor(h),
                            Series[h]);

                        // Copies this series' points over the start of basePoints for the next
                        // stacked bar or area; any entries past points.Length keep their earlier
                        // values.
                        Array.Copy(points, basePoints, points.Length);

                        // Becomes oldCount for the next series passed to Draw2DSeries.
                        seriesCount = dataCount;
                    }
                }

            }
            else
            {
                // Maps the data on first use; if datapoint is still null afterwards, nothing is
                // drawn.
                if (datapoint == null)
                    MapData();

                if (datapoint != null)
                {
                    int mapSeries;
                    // First dimension is the number of selectable rows (series), second the number
                    // of categories.
                    int rowCount = datapoint.GetLength(0);
                    int colCount = datapoint.GetLength(1);

                    // points and data are reused for every series and overwritten on each pass.
                    PointF[] points = new PointF[colCount];
                    PointF[] basePoints = new PointF[colCount];
                    object[] data = new object[colCount];

                    double dataValue;

                    for (int c = 0; c < Series.Count; c++)
                    {
                        // "Auto" pairs series c with row c; any other text must parse as an
                        // integer row number, or int.Parse throws FormatException. Series whose
                        // row is not below rowCount are skipped.
                        if (Series[c].MapDataSeries.Equals("Auto"))
                            mapSeries = c;
                        else
                            mapSeries = int.Parse(Series[c].MapDataSeries);

                        if (mapSeries < rowCount)
                        {
                            for (int i = 0; i < colCount; i++)
                            {
                                // data[i] keeps the raw (unstacked) value boxed for the labels,
                                // while dataValue may become the running total.
                                data[i] = dataValue = datapoint[mapSeries, i];

                                if (isStacked)
                                {
                                    cumulatives[i] += dataValue;
                                    dataValue = cumulatives[i];
                                }

                                points[i] = (PointF)graph2D.World2Screen
                                    (
                                        CheckLabelRef(Series[c].LabelAxis, i),
                                        CheckValueRef(Series[c].ValueAxis, dataValue)
                                    );

                            }

                            // Labels and the series body use the mapped row number, while colors
                            // and properties come from series position c.
                            Update2DMultipleChartDataPoint(points, data, mapSeries);

                            // Passing 0 for both counts means stacked areas here always take the
                            // equal-length branch in Draw2DAreaSeries (0 > 0 is false).
                            Draw2DSeries(g, basePoints, points, 0, 0, mapSeries,
                                GetStyleColor(c),
                                Series[c]);

                            Draw2DMarker(g, points, GetStyleColor(c),
                                Series[c]);

                            // basePoints is made a separate copy because points is overwritten on
                            // the next series.
                            basePoints = new PointF[points.Length];

                            Array.Copy(points, basePoints, basePoints.Length);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draws one marker per point when ShowMarker is set, with an optional shadow first.
        /// </summary>
        private void Draw2DMarker(System.Drawing.Graphics g, PointF[] data, Color seriesColor, MultipleProperties properties)
        {
            if (properties.ShowMarker)
            {
                Marker tmpMarker = SetSeriesMarker(properties.MarkerType);
                System.Drawing.Size markerSize =
                    SetMarkerSize(properties.MarkerSize, 0.0025f);

                System.Drawing.Color fillColor = seriesColor;
                Point markerPos = Point.Empty;

                for (int i = 0; i < data.Length; i++)
                {
                    markerPos = Point.Round(data[i]);

                    if (properties.MarkerShadow)
                    {
                        // The shadow is shifted 2 px right and down and drawn in half-transparent
                        // dark red; the real marker uses Point.Round(data[i]) again, so it is not
                        // shifted.
                        markerPos.Offset(2, 2);
                        tmpMarker.Draw(g, markerSize, markerPos, Color.FromArgb(128, 128, 0, 0));
                    }

                    // Fill rule: outline-same-color or wireframe uses ForeColor; otherwise
                    // MultiColor picks the palette color by point index. Otherwise the FillStyle
                    // back color is used when the style is drawn, and the series color when it is
                    // not.
                    if (!BaseChartStyle.OutLineSameColor
                        && !BaseChartStyle.ColorPalette.Wireframe)
                    {
                        if (properties.MultiColor)
                            fillColor = GetStyleColor(i);
                        else
                        {
                            if (properties.FillStyle.IsDraw)
                                fillColor = properties.FillStyle.FillObject.BackColor;
                        }
                    }
                    else
                    {
                        fillColor = BaseChartStyle.ForeColor;
                    }

                    tmpMarker.Draw(g, markerSize, Point.Round(data[i]), fillColor);
                }
            }

        }

        #region Series2D
        /// <summary>
        /// Routes to the line, bar or area routine by the series' Chart value; any other value
        /// draws nothing.
        /// </summary>
        private void Draw2DSeries(System.Drawing.Graphics g, PointF[] oldData, PointF[] data,
            int oldCount, int count, int seriesNumber, Color seriesColor, MultipleProperties properties)
        {

            switch (properties.Chart)
            {
                case MultipleChartType.Line:
                    Draw2DLineSeries(g, data, seriesNumber, seriesColor, properties);
                    break;
                case MultipleChartType.Bar:
                    Draw2DBarSeries(g, oldData, data, oldCount, count, seriesNumber, seriesColor, properties,
                        BaseChartStyle.Stacked);
                    break;
                case MultipleChartType.Area:
                    Draw2DAreaSeries(g, oldData, data, oldCount, count, seriesNumber, seriesColor, properties,
                        BaseChartStyle.Stacked);
                    break;
            }

        }

        /// <summary>
        /// Builds one closed GraphicsPath for the series. Unstacked, or the first stacked series:
        /// from the zero line up to the first point, along the data, then to a point on the zero
        /// line. Later stacked series: along the data, then back along the previous series' points.
        /// </summary>
        private void Draw2DAreaSeries(System.Drawing.Graphics g, PointF[] oldData, PointF[] data,
            int oldCount, int count, int seriesNumber, Color seriesColor, MultipleProperties properties, bool stacked)
        {
            Graphics2D graph2D = Plot as Graphics2D;

            // baseVirtualPoint sits under the first point at world value 0; endVirtualPoint is the
            // screen position of world (data.Length, 0).
            PointF baseVirtualPoint = new PointF(data[0].X, (float)graph2D.World2Screen(0, 0).Y);
            PointF endVirtualPoint = (PointF)graph2D.World2Screen(data.Length, 0);

            SolidBrush oUserColorBrush = new SolidBrush(seriesColor);
            GraphicsPath areaPath = new GraphicsPath();

            if (!stacked
                || (stacked && seriesNumber == 0))
            {
                // Left edge: a vertical line from the zero line up to the first point.
                areaPath.AddLine(baseVirtualPoint, data[0]);

                // Tension is divided by 100 before it is passed to AddCurve; a tension of 0 gives
                // straight segments.
                if (properties.CurvedArea)
                    areaPath.AddCurve(data, properties.Tension / 100);
                else
                    areaPath.AddLines(data);

                // GetLastPoint returns the end of the curve or polyline just added. CloseFigure
                // then closes the figure from endVirtualPoint back to baseVirtualPoint along the
                // zero line.
                areaPath.AddLine
                    (
                        areaPath.GetLastPoint(),
                        endVirtualPoint
                    );
                areaPath.CloseFigure();

            }
            else
            {
                // This series is longer than the one beneath it. The lower edge gets one extra
                // point: old points 0..oldCount-1, then a point at data[oldCount-1].X (or
                // data[0].X when oldCount is 0) with oldData[oldCount].Y, then the remaining old
                // points shifted up one slot. For example, oldCount 2 and count 4 give [old0,
                // old1, (data1.X, old2.Y), old2, old3].
                if (count > oldCount)
                {
                    PointF[] tmpPoints = new PointF[count + 1];

                    for (int k = 0; k < oldCount; k++)
                        tmpPoints[k] = oldData[k];

                    tmpPoints[oldCount] = new PointF(data[Math.Max(oldCount - 1, 0)].X, oldData[oldCount].Y);

                    for (int k = oldCount + 1; k < tmpPoints.Length; k++)
                        tmpPoints[k] = oldData[k - 1];

                    // Reversing makes the lower edge run right to left, so the path goes out along
                    // the data and back along the base as one outline instead of crossing itself.
                    Array.Reverse(tmpPoints);

                    // The upper edge uses the series tension; the lower edge below uses AddCurve's
                    // default tension of 0.5.
                    if (properties.CurvedArea)
                        areaPath.AddCurve(data, properties.Tension / 100);
                    else
                        areaPath.AddLines(data);

                    if (properties.CurvedArea)
                        areaPath.AddCurve(tmpPoints);
                    else
                        areaPath.AddLines(tmpPoints);

                    areaPath.CloseFigure();
                }
                else
                {
                    // Equal or shorter series: the lower edge is the first data.Length previous
                    // points, reversed.
                    PointF[] tmpPoints = new PointF[data.Length];

                    Array.Copy(oldData, 0, tmpPoints, 0, data.Length);
                    Array.Reverse(tmpPoints);

                    if (properties.CurvedArea)
                        areaPath.AddCurve(data, properties.Tension / 100);
                    else
                        areaPath.AddLines(data);

                    if (properties.CurvedArea)
                        areaPath.AddCurve(tmpPoints);
                    else
                        areaPath.AddLines(tmpPoints);

                    areaPath.CloseFigure();
                }
            }

            // In wireframe mode the area is not filled. Otherwise MultiColor fills segment by
            // segment, and the remaining cases fill the whole path with the FillStyle or a solid
            // series-color brush.
            if (!BaseChartStyle.ColorPalette.Wireframe)
            {
                if (properties.MultiColor)
                    FillMultiColorArea(g, oldData, data, properties.CurvedArea, properties.Tension / 100, seriesNumber);
                else
                {
                    if (properties.FillStyle.IsDraw)
                    {
                        properties.FillStyle.ApplyBackgroundStyle(g, areaPath);
                    }
                    else
                        g.FillPath(oUserColorBrush, areaPath);

                }
            }

            Pen tmpPen;

            // Outline: wireframe or outline-same-color strokes the path in ForeColor; otherwise
            // the series' border style is applied with the fill alpha.
            if (BaseChartStyle.ColorPalette.Wireframe
                || BaseChartStyle.OutLineSameColor)
            {
                tmpPen = new Pen(BaseChartStyle.ForeColor);
                g.DrawPath(tmpPen, areaPath);
                tmpPen.Dispose();
            }
            else
                properties.FillStyle.BorderObject.ApplyBorder(g, properties.FillStyle.Alpha, areaPath);

            // Hit regions are built between the data and the zero line for every series, so a
            // stacked series' region also reaches down over the series beneath it.
            PointF[] baseData = new PointF[data.Length];
            for (int i = 0; i < data.Length; i++)
                baseData[i] = new PointF(data[i].X, (float)Plot.World2Screen(0, 0).Y);

            // One region per gap between neighbouring points: n points give n-1 regions, and
            // region i is reported as point i.
            for (int i = 0; i < data.Length - 1; i++)
            {
                if (properties.CurvedArea)
                    UpdateToolTip(graph2D.GetCurvedAreaSegment(data, baseData, properties.Tension / 100, i, true, false), seriesNumber, i);
                else
                    UpdateToolTip(graph2D.GetAreaSegment(data, baseData, i), seriesNumber, i);
            }

            areaPath.Dispose();
            oUserColorBrush.Dispose();
        }

        /// <summary>
        /// Fills each segment between points i and i+1 with palette color i. The lower edge is the
        /// zero line for unstacked charts and the first series, and the previous series' points
        /// otherwise.
        /// </summary>
        private void FillMultiColorArea(Graphics g, PointF[] oldData, PointF[] data, bool curved, float tension, int series)
        {
            Graphics2D graph2D = Plot as Graphics2D;

            SolidBrush tmpBrush = new SolidBrush(BaseChartStyle.ForeColor);
            PointF[] basePoints = new PointF[data.Length];

            bool isStacked = BaseChartStyle.Stacked;
            bool isBaseCallBack = false;

            if (!isStacked
                || (isStacked && series == 0))
            {
                for (int i = 0; i < data.Length; i++)
                    basePoints[i] = new PointF(data[i].X, (float)Plot.World2Screen(0, 0).Y);
            }
            else
            {
                // Only stacked series after the first pass true as the last segment argument,
                // paired with the previous series' points as the base.
                isBaseCallBack = true;

                for (int i = 0; i < data.Length; i++)
                    basePoints[i] = oldData[i];

            }

            for (int i = 0; i < data.Length - 1; i++)
            {
                // The palette is indexed by segment, so segment 0 gets color 0, segment 1 gets
                // color 1, and so on.
                tmpBrush.Color = GetStyleColor(i);

                if (curved)
                    using (GraphicsPath segment = graph2D.GetCurvedAreaSegment(data, basePoints, tension, i, true, isBaseCallBack))
                        g.FillPath(tmpBrush, segment);
                else
                    using (GraphicsPath segment = graph2D.GetAreaSegment(data, basePoints, i))
                        g.FillPath(tmpBrush, segment);
            }

            tmpBrush.Dispose();
        }

        /// <summary>
        /// Strokes the series as a straight, step or curved line, then adds a circular hit region
        /// around each labelled point.
        /// </summary>
        private void Draw2DLineSeries(System.Drawing.Graphics g, PointF[] data, int seriesNumber,
            Color seriesColor, MultipleProperties properties)
        {
            // With fewer than two points, no line and no hit regions are produced; the return
            // comes before any pen is created.
            if (data.Length < 2)
                return;

            Pen tmpPen = null;
            Graphics2D graph2D = Plot as Graphics2D;

            // Pen rule: ForeColor when outline-same-color, otherwise a brush from the FillStyle
            // when it is drawn, otherwise the series color; the width is the series Tickness in
            // every case.
            if (BaseChartStyle.OutLineSameColor)
                tmpPen = new Pen(BaseChartStyle.ForeColor, properties.Tickness);
            else
            {
                if (properties.FillStyle.IsDraw)
                    tmpPen = new Pen(properties.FillStyle.FillObject.GetBrush(properties.FillStyle.Alpha), properties.Tickness);
                else
                    tmpPen = new Pen(seriesColor, properties.Tickness);
            }

            // With an inverted X axis the caller's array is reversed in place for drawing and
            // restored below. The restore is needed because Render still uses this array for
            // markers and the next series' base, and the hit-test loop matches data[i] to label i.
            if (XAxisStyle.Inverted)
                Array.Reverse(data, 0, data.Length);

            tmpPen.DashStyle = properties.DashStyle;

            // The multicolor path draws with its own pen, so the DashStyle set above affects only
            // single-color lines.
            if (!BaseChartStyle.OutLineSameColor && properties.MultiColor)
                DrawMultiColorLine(g, data, properties);
            else
            {
                if (properties.LineType == LineSeriesType.StepLine)
                    graph2D.DrawStepLines(g, tmpPen, data);
                else if (properties.LineType == LineSeriesType.Curved)
                    graph2D.DrawCurve(g, tmpPen, data, properties.Tension / 100);
                else
                    graph2D.DrawLines(g, tmpPen, data);
            }

            if (XAxisStyle.Inverted)
                Array.Reverse(data, 0, data.Length);

            // Hit-test entries copy the label's row, column and value. A point for which
            // GetDataPoint reports IsEmpty gets no entry.
            for (int i = 0; i < data.Length; i++)
            {
                PointF tmpCoordinate;
                DataPoint drawUnit;

                HitTestInfo info = new HitTestInfo();

                drawUnit = DataPointLabel.GetDataPoint(seriesNumber, i);

                if (!drawUnit.IsEmpty)
                {
                    tmpCoordinate = data[i];

                    System.Drawing.Drawing2D.GraphicsPath graphic = new System.Drawing.Drawing2D.GraphicsPath();
                    // A 20 px square box around the point gives a circle of radius 10; for a point
                    // at (100, 50) the box spans x 90–110 and y 40–60.
                    graphic.AddEllipse(new RectangleF(tmpCoordinate.X - 10, tmpCoordinate.Y - 10, 20, 20));

                    info.SetRegion(graphic);
                    info.ColumnNumber = drawUnit.ColumnNumber;
                    info.RowNumber = drawUnit.RowNumber;
                    info.ColumnLabel = drawUnit.ColumnLabel;
                    info.RowLabel = drawUnit.RowLabel;
                    info.Value = drawUnit.Value;

                    this.ChartHitTest.Add(info);
                }
            }

            tmpPen.Dispose();
        }

        /// <summary>
        /// Draws the whole line once per point, each time clipped to a vertical strip starting at
        /// that point's X and colored with palette entry i. Every strip is as wide as the first gap
        /// and as tall as the viewport. For points at x 50, 80 and 110, the strips are 50–80,
        /// 80–110 and 110–140, the last cut by the viewport. It reads data[1], so it needs at least
        /// two points; Draw2DLineSeries returns earlier otherwise.
        /// </summary>
        private void DrawMultiColorLine(Graphics g, PointF[] data, MultipleProperties properties)
        {
            Graphics2D graph2D = Plot as Graphics2D;

            RectangleF currentWindow = new RectangleF(0, Plot.ViewportBound.Y,
                data[1].X - data[0].X, Plot.ViewportBound.Height);

            RectangleF realBound = Plot.ViewportBound;

            Pen tmpPen =
                new Pen(BaseChartStyle.ForeColor, properties.Tickness);

            GraphicsContainer graphContainer = null;
            Region currentDraw = null;

            for (int i = 0; i < data.Length; i++)
            {
                currentWindow.X = data[i].X;

                currentDraw = new Region(currentWindow);
                currentDraw.Intersect(realBound);

                // BeginContainer and EndContainer bracket each strip, so the clip set here is
                // undone before the next strip.
                graphContainer = g.BeginContainer();
                g.Clip = currentDraw;

                g.SmoothingMode = SmoothingMode;
                g.TextRenderingHint = TextSmoothing;

                tmpPen.Color = GetStyleColor(i);

                if (properties.LineType == LineSeriesType.StepLine)
                    graph2D.DrawStepLines(g, tmpPen, data);
                else if (properties.LineType == LineSeriesType.Curved)
                    graph2D.DrawCurve(g, tmpPen, data, properties.Tension / 100);
                else
                    graph2D.DrawLines(g, tmpPen, data);

                g.EndContainer(graphContainer);
                // Each strip's region is released right after use.
                currentDraw.Dispose();
            }

            tmpPen.Dispose();
        }

        /// <summary>
        /// Draws one rectangle per point whose X lies inside the viewport's left and right bounds.
        /// Each bar rises from the zero line, or, for stacked series after the first, from the
        /// previous series' point.
        /// </summary>
        private void Draw2DBarSeries(System.Drawing.Graphics g,
            PointF[] oldData,
            PointF[] data,
            int oldCount,
            int count,
            int seriesNumber,
            Color seriesColor,
            MultipleProperties properties,
            bool stacked)
        {
            RectangleF tmpRect = Rectangle.Empty;
            // Starting width for the first point; later points use the distance to the point
            // before, so with points at x 100 and 140 the second bar's category width is 40.
            float barWidth = GetCategoryWidth(data);

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].X >= Plot.ViewportBound.Left)
                {
                    if (data[i].X <= Plot.ViewportBound.Right)
                    {
                        if (i != 0)
                            barWidth = Math.Abs(data[i].X - data[i - 1].X);

                        if (!stacked
                            || (stacked && seriesNumber == 0))
                        {
                            tmpRect = MakeBar(
                                data[i],
                                properties.BarSpacing, barWidth);
                        }
                        else
                        {
                            tmpRect = MakeBar(
                                oldData[i],
                                data[i],
                                properties.BarSpacing, barWidth);
                        }

                        // A bar with zero height (a zero value or an equal stacked base) or zero
                        // width is neither drawn nor given a tooltip region.
                        if (tmpRect.Height > 0 && tmpRect.Width > 0)
                        {
                            UpdateToolTip(tmpRect, seriesNumber, i);

                            if (!BaseChartStyle.ColorPalette.Wireframe)
                            {

                                if (properties.MultiColor)
                                    FillMultiColorBar(g, i, tmpRect);
                                else
                                {

                                    if (properties.FillStyle.IsDraw)
                                        properties.FillStyle.ApplyBackgroundStyle(g, Rectangle.Round(tmpRect));
                                    else
                                    {
                                        SolidBrush fillBrush = new SolidBrush(seriesColor);

                                        g.FillRectangle
                                            (fillBrush, tmpRect);

                                        fillBrush.Dispose();
                                    }

                                }

                                // The cylinder shading is painted over the fill and under the
                                // border.
                                if (properties.CylinderBar)
                                    Draw2DCylinderShadow(g, tmpRect, true);
                            }

                            // Border rule: wireframe or outline-same-color draws a ForeColor
                            // rectangle; otherwise the series border style is applied.
                            if (BaseChartStyle.ColorPalette.Wireframe
                                || BaseChartStyle.OutLineSameColor)
                            {
                                Pen borderPen = new Pen(BaseChartStyle.ForeColor);
                                g.DrawRectangle(borderPen, Rectangle.Round(tmpRect));
                                borderPen.Dispose();
                            }
                            else
                                properties.FillStyle.BorderObject.ApplyBorder(g, properties.FillStyle.Alpha, Rectangle.Round(tmpRect));
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Fills a bar with the palette color for its category index.
        /// </summary>
        private void FillMultiColorBar(System.Drawing.Graphics g, int indexofValue, RectangleF bar)
        {
            Color seriesColor = GetStyleColor(indexofValue);

            SolidBrush tmpBrush = new SolidBrush(seriesColor);

            g.FillRectangle(tmpBrush, bar);
            tmpBrush.Dispose();
        }

        /// <summary>
        /// Category width in pixels: the gap between the first two points, or, for a single point,
        /// the screen distance between the X axis positions of categories 0 and 1.
        /// </summary>
        private float GetCategoryWidth(PointF[] data)
        {
            if (data.Length > 1)
                return Math.Abs(data[1].X - data[0].X);

            return (float)Math.Abs(Plot.World2Screen((float)XAxis.MapValue(1), 0).X
                - Plot.World2Screen((float)XAxis.MapValue(0), 0).X);
        }

        /// <summary>
        /// Bar from the zero line to the point. factor = (99 − spacing) / 200, so with spacing 20
        /// the factor is 0.395 and a 40 px category gives a bar 31.6 px wide centred on the point.
        /// For a point at y 60 with the zero line at y 200, the top is 60 and the height 140; an
        /// inverted Y axis moves the top to the viewport top.
        /// </summary>
        private RectangleF MakeBar(PointF barpoint, int spacing, float barWidth)
        {
            float factor = (100 - spacing - 1) / 200.0f;

            float rectLeft = (barpoint.X - factor * barWidth);
            float rectTop = (float)Math.Min(barpoint.Y,
                (float)Plot.World2Screen(0, 0).Y);

            float rectWidth = factor * 2f * barWidth;
            float rectHeight = (float)Math.Abs(barpoint.Y -
                Plot.World2Screen(0, 0).Y);

            if (YAxisStyle.Inverted)
                rectTop = Plot.ViewportBound.Top;

            return new RectangleF(rectLeft, rectTop,
                rectWidth, rectHeight);
        }

        /// <summary>
        /// Stacked bar spanning vertically from basePoint.Y to barpoint.Y, with the same width rule
        /// as above.
        /// </summary>
        private RectangleF MakeBar(PointF basePoint, PointF barpoint, int spacing, float barWidth)
        {
            float factor = (100 - spacing - 1) / 200.0f;

            float rectLeft = (barpoint.X - factor * barWidth);
            float rectTop = (float)Math.Min(barpoint.Y, basePoint.Y);

            float rectWidth = factor * 2f * barWidth;
            float rectHeight = (float)Math.Abs(barpoint.Y - basePoint.Y);

            return new RectangleF(rectLeft, rectTop,
                rectWidth, rectHeight);
        }

        #endregion

        #endregion

        #region 2.5 D Rendering
        /// <summary>
        /// Draws the perspective view with the same data preparation and stacking as Render, but
        /// through depth-aware draw routines and without markers.
        /// </summary>
        protected override void RenderView3D(System.Drawing.Graphics g, Plot plot)
        {
            bool multiSeriesMap = BaseChartStyle.MultiDataBinding;
            Graphics2D graph2D = plot as Graphics2D;
            graph2D.Clipping = false;

            double[] cumulatives = new double[CategoryCount];
            bool isStacked = BaseChartStyle.Stacked;

            if (multiSeriesMap)
            {
                PointF[] points = null;
                PointF[] basePoints = new PointF[CategoryCount];

                object[] seriesData = null;
                int dataCount = 0;

                double dataValue;

                int seriesCount = 0;

                for (int h = 0; h < Series.Count; h++)
                {
                    if (Series[h].Data != null && Series[h].Data.Count > 0)
                    {
                        seriesData = Series[h].InnerData;
                        dataCount = seriesData.Length;

                        points = new PointF[dataCount];

                        for (int i = 0; i < dataCount; i++)
                        {
                            dataValue = (double)seriesData[i];

                            if (isStacked)
                            {
                                cumulatives[i] += dataValue;
                                dataValue = cumulatives[i];
                            }

                            points[i] = (PointF)graph2D.World2Screen
                                (
                                    CheckLabelRef(Series[h].LabelAxis, i),
                                    CheckValueRef(Series[h].ValueAxis, dataValue)
                                );

                        }

                        if (h == 0)
                        {
                            if (dataCount < CategoryCount)
                            {
                                for (int i = dataCount - 1; i < CategoryCount; i++)
                                {
                                    basePoints[i] = (PointF)graph2D.World2Screen
                                        (
                                            CheckLabelRef(Series[h].LabelAxis, i),
                                            CheckValueRef(Series[h].ValueAxis, 0)
                                        );
                                }
                            }

                        }

                        // Both the label column and the depth position use series index h.
                        UpdateView3DMultipleChartDataPoint(points, seriesData, h, h);

                        DrawView3DSeries(g, basePoints, points, seriesCount, dataCount, h,
                            GetStyleColor(h),
                            Series[h]);

                        Array.Copy(points, basePoints, points.Length);

                        seriesCount = dataCount;
                    }
                }

            }
            else
            {
                if (datapoint == null)
                    MapData();

                if (datapoint != null)
                {
                    int mapSeries;
                    int rowCount = datapoint.GetLength(0);
                    int colCount = datapoint.GetLength(1);

                    PointF[] points = new PointF[colCount];
                    PointF[] basePoints = new PointF[colCount];
                    object[] data = new object[colCount];

                    double dataValue;

                    for (int c = 0; c < Series.Count; c++)
                    {
                        if (Series[c].MapDataSeries.Equals("Auto"))
                            mapSeries = c;
                        else
                            mapSeries = int.Parse(Series[c].MapDataSeries);

                        if (mapSeries < rowCount)
                        {
                            for (int i = 0; i < colCount; i++)
                            {
                                data[i] = dataValue = datapoint[mapSeries, i];

                                if (isStacked)
                                {
                                    cumulatives[i] += dataValue;
                                    dataValue = cumulatives[i];
                                }

                                points[i] = (PointF)graph2D.World2Screen
                                    (
                                        CheckLabelRef(Series[c].LabelAxis, i),
                                        CheckValueRef(Series[c].ValueAxis, dataValue)
                                    );

                            }

                            UpdateView3DMultipleChartDataPoint(points, data, mapSeries, c);

                            // Passing colCount for both counts means stacked areas here take the
                            // branch that copies colCount previous points.
                            DrawView3DSeries(g, basePoints, points, colCount, colCount, c,
                                GetStyleColor(c),
                                Series[c]);

                            basePoints = new PointF[points.Length];

                            Array.Copy(points, basePoints, points.Length);
                        }
                    }
                }
            }
        }

        #region View3D Series
        /// <summary>
        /// Same routing as Draw2DSeries; any other Chart value draws nothing.
        /// </summary>
        private void DrawView3DSeries(Graphics g, PointF[] oldData, PointF[] data,
            int oldCount, int count, int seriesNumber, Color seriesColor, MultipleProperties properties)
        {

            switch (properties.Chart)
            {
                case MultipleChartType.Line:
                    DrawView3DLineSeries(g, seriesNumber, data, seriesColor, properties);
                    break;
                case MultipleChartType.Bar:
                    DrawView3DBarSeries(g, oldData, data,
                        oldCount, count, seriesNumber, seriesColor, properties, BaseChartStyle.Stacked);
                    break;
                case MultipleChartType.Area:
                    DrawView3DAreaSeries(g,
                        oldData, data, oldCount, count,
                        seriesNumber, seriesColor, properties, BaseChartStyle.Stacked);
                    break;
            }

        }

        /// <summary>
        /// Draws the line as a perspective ribbon in a depth band from seriesfromZOrder to
        /// seriestoZOrder − lineTick. The band is 0..100 for one series or unclustered charts.
        /// Otherwise each series gets a slice of 100 / seriesCount (integer division): with 3
        /// series, series 0 spans 66–99 and series 2 spans 0–33, and lineTick = 3.3 trims the far
        /// end.
        /// </summary>
        private void DrawView3DLineSeries(Graphics g, int numofSeries, PointF[] data, Color seriesColor, MultipleProperties properties)
        {
            Graphics2D graph2D = Plot as Graphics2D;

            float seriesfromZOrder;
            float seriestoZOrder;
            int seriesCount = BaseChartStyle.Series.Count;

            float lineTick = (100 / seriesCount) * 0.1f;

            if (seriesCount == 1 || !BaseChartStyle.Cluster)
            {
                seriesfromZOrder = 0;
                seriestoZOrder = 100;
            }
            else
            {
                seriesfromZOrder = (seriesCount - numofSeries - 1) * (100 / seriesCount);
                seriestoZOrder = (seriesCount - numofSeries) * (100 / seriesCount);
            }

            // Wireframe strokes the ribbon outline in ForeColor. Otherwise it is filled with the
            // palette (MultiColor), the FillStyle when drawn, or the series color, with the line
            // type choosing the straight, step or curved shape.
            if (BaseChartStyle.ColorPalette.Wireframe)
            {
                Pen tmpPen = new Pen(BaseChartStyle.ForeColor);

                if (properties.LineType == LineSeriesType.Line)
                    graph2D.DrawPerspectiveLines(g, tmpPen, data,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick);
                else if (properties.LineType == LineSeriesType.StepLine)
                    graph2D.DrawPerspectiveStepLines(g, tmpPen, data,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick);
                else if (properties.LineType == LineSeriesType.Curved)
                    graph2D.DrawPerspectiveCurves(g, tmpPen, data, properties.Tension / 100,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick);

                tmpPen.Dispose();
            }
            else
            {
                if (properties.LineType == LineSeriesType.Line)
                {
                    if (properties.MultiColor)
                        graph2D.FillPerspectiveLines(g, data,
                            BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                            BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor,
                            BaseChartStyle.ColorPalette.Palettes);
                    else
                    {
                        if (properties.FillStyle.IsDraw)
                            graph2D.FillPerspectiveLines(g, data,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, properties.FillStyle);
                        else
                            graph2D.FillPerspectiveLines(g, data,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                                BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor, seriesColor);
                    }
                }
                else if (properties.LineType == LineSeriesType.StepLine)
                {
                    if (properties.MultiColor)
                        graph2D.FillPerspectiveStepLines(g, data,
                            BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                            BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor,
                            BaseChartStyle.ColorPalette.Palettes);
                    else
                    {
                        if (properties.FillStyle.IsDraw)
                            graph2D.FillPerspectiveStepLines(g, data,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, properties.FillStyle);
                        else
                            graph2D.FillPerspectiveStepLines(g, data,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                                BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor, seriesColor);
                    }

                }
                else if (properties.LineType == LineSeriesType.Curved)
                {
                    if (properties.MultiColor)
                        graph2D.FillPerspectiveCurves(g, data, properties.Tension / 100,
                            BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                            BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor,
                            BaseChartStyle.ColorPalette.Palettes);
                    else
                    {
                        if (properties.FillStyle.IsDraw)
                            graph2D.FillPerspectiveCurves(g, data, properties.Tension / 100,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, properties.FillStyle);
                        else
                            graph2D.FillPerspectiveCurves(g, data, properties.Tension / 100,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                                BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor, seriesColor);
                    }

                }

            }

            // Hit regions are added after drawing, in the same depth band.
            UpdateView3DLineToolTip(data, numofSeries,
                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                properties.LineType, properties.Tension / 100);

        }

        /// <summary>
        /// Draws each visible point as a perspective box or cylinder inside the series' depth band,
        /// registering its hit region before drawing it.
        /// </summary>
        private void DrawView3DBarSeries(Graphics g,
            PointF[] oldData,
            PointF[] data,
            int oldCount,
            int count,
            int numofSeries,
            Color seriesColor,
            MultipleProperties properties,
            bool stacked)
        {
            Graphics2D graph2D = Plot as Graphics2D;

            int seriesCount = BaseChartStyle.Series.Count;
            float lineTick = (100 / seriesCount) * 0.1f;

            RectangleF tmpRect = Rectangle.Empty;
            float seriesfromZOrder;
            float seriestoZOrder;
            float barWidth = GetCategoryWidth(data);

            if (seriesCount == 1 || !BaseChartStyle.Cluster)
            {
                seriesfromZOrder = 0;
                seriestoZOrder = 100;
            }
            else
            {
                // Depth band as in DrawView3DLineSeries; for 2 clustered series, series 0 gets
                // 50–100 and series 1 gets 0–50.
                seriesfromZOrder = (seriesCount - numofSeries - 1) * (100 / seriesCount);
                seriestoZOrder = (seriesCount - numofSeries) * (100 / seriesCount);
            }

            Pen borderPen = null;

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].X >= Plot.ViewportBound.Left)
                {
                    if (data[i].X <= Plot.ViewportBound.Right)
                    {
                        if (i != 0)
                            barWidth = (float)Math.Abs(data[i].X - data[i - 1].X);

                        // && binds tighter than ||, so this reads !stacked || (stacked && first
                        // series) || Cluster. Clustered charts always draw bars from the zero
                        // line, even when stacked.
                        if (!stacked
                            || (stacked
                            && (numofSeries == 0) || BaseChartStyle.Cluster))
                        {
                            tmpRect = MakeBar(
                                data[i],
                                properties.BarSpacing, barWidth);
                        }
                        else
                        {

                            tmpRect = MakeBar(
                                oldData[i],
                                data[i],
                                properties.BarSpacing, barWidth);
                        }

                        if (tmpRect.Width > 0 && tmpRect.Height > 0)
                        {
                            if (properties.CylinderBar)
                                UpdateToolTip(graph2D.GetView3DCylinderSegment(tmpRect,
                                    BaseChartStyle.Depth,
                                    seriesfromZOrder, seriestoZOrder - lineTick), numofSeries, i);
                            else
                                UpdateToolTip(graph2D.GetView3DBoxSegment(tmpRect,
                                    BaseChartStyle.Depth,
                                    seriesfromZOrder, seriestoZOrder - lineTick), numofSeries, i);

                            // In wireframe mode one pen is created on first use and reused for
                            // every bar. With MultiColor and no outline-same-color its color
                            // switches to the bar's palette entry, and it is disposed after the
                            // loop.
                            if (BaseChartStyle.ColorPalette.Wireframe)
                            {
                                if (borderPen == null)
                                    borderPen = new Pen(BaseChartStyle.ForeColor);

                                if (properties.MultiColor
                                    && !BaseChartStyle.OutLineSameColor)
                                    borderPen.Color = GetStyleColor(i);

                                if (properties.CylinderBar)
                                    graph2D.DrawCylinder(g, borderPen, tmpRect, seriesfromZOrder,
                                        seriestoZOrder - lineTick, BaseChartStyle.Depth);
                                else
                                    graph2D.DrawPerspectiveBox(g, borderPen, tmpRect, seriesfromZOrder,
                                        seriestoZOrder - lineTick, BaseChartStyle.Depth);
                            }
                            else
                            {
                                // Filled bars take color from the palette by category
                                // (MultiColor), from the FillStyle when drawn, or from the series
                                // color, with ForeColor and OutLineSameColor passed along for the
                                // edges.
                                if (properties.MultiColor)
                                {
                                    if (properties.CylinderBar)
                                        graph2D.FillCylinder(g, tmpRect, seriesfromZOrder,
                                            seriestoZOrder - lineTick,
                                            BaseChartStyle.Depth,
                                            GetStyleColor(i), BaseChartStyle.ForeColor,
                                            BaseChartStyle.OutLineSameColor);
                                    else
                                        graph2D.FillPerspectiveBox(g, tmpRect, seriesfromZOrder,
                                            seriestoZOrder - lineTick,
                                            BaseChartStyle.Depth,
                                            GetStyleColor(i), BaseChartStyle.ForeColor,
                                            BaseChartStyle.OutLineSameColor);
                                }
                                else
                                {
                                    if (properties.FillStyle.IsDraw)
                                    {
                                        if (properties.CylinderBar)
                                            graph2D.FillCylinder(g, properties.FillStyle, tmpRect, seriesfromZOrder,
                                                seriestoZOrder - lineTick,
                                                BaseChartStyle.Depth);
                                        else
                                            graph2D.FillPerspectiveBox(g, properties.FillStyle, tmpRect, seriesfromZOrder,
                                                seriestoZOrder - lineTick, BaseChartStyle.Depth);
                                    }

                                    else
                                        if (properties.CylinderBar)
                                        graph2D.FillCylinder(g, tmpRect, seriesfromZOrder,
                                            seriestoZOrder - lineTick,
                                            BaseChartStyle.Depth,
                                            seriesColor, BaseChartStyle.ForeColor,
                                            BaseChartStyle.OutLineSameColor);
                                    else
                                        graph2D.FillPerspectiveBox(g, tmpRect, seriesfromZOrder,
                                            seriestoZOrder - lineTick,
                                            BaseChartStyle.Depth,
                                            seriesColor, BaseChartStyle.ForeColor,
                                            BaseChartStyle.OutLineSameColor);
                                }
                            }
                        }
                    }
                }

            }

            if (borderPen != null)
                borderPen.Dispose();

        }

        /// <summary>
        /// Draws the area as a perspective solid in the series' depth band. Unstacked, first or
        /// clustered series get a one-sided area down to the zero line and return early. Other
        /// stacked series are drawn between their points and the previous series' points.
        /// </summary>
        private void DrawView3DAreaSeries(Graphics g, PointF[] oldData, PointF[] data,
            int oldCount, int count, int numofSeries, Color seriesColor, MultipleProperties properties, bool stacked)
        {
            Graphics2D graph2D = Plot as Graphics2D;

            RectangleF tmpRect = Rectangle.Empty;
            PointF baseVirtualPoint = new PointF(data[0].X, (float)Plot.World2Screen(0, 0).Y);
            PointF endVirtualPoint = (PointF)Plot.World2Screen(data.Length, 0);

            float seriesfromZOrder;
            float seriestoZOrder;
            int seriesCount = BaseChartStyle.Series.Count;
            float lineTick = (100 / seriesCount) * 0.1f;

            if (seriesCount == 1 || !BaseChartStyle.Cluster)
            {
                seriesfromZOrder = 0;
                seriestoZOrder = 100;
            }
            else
            {
                seriesfromZOrder = (seriesCount - numofSeries - 1) * (100 / seriesCount);
                seriestoZOrder = (seriesCount - numofSeries) * (100 / seriesCount);
            }

            Pen tmpPen;

            // Same operator precedence as in DrawView3DBarSeries: clustered charts always take
            // this zero-line branch.
            if (!stacked || (stacked && numofSeries == 0 || BaseChartStyle.Cluster))
            {
                if (BaseChartStyle.ColorPalette.Wireframe)
                {
                    tmpPen = new Pen(BaseChartStyle.ForeColor);

                    if (properties.CurvedArea)
                        graph2D.DrawPerspectiveCurvedArea
                            (
                            g, tmpPen,
                            data, properties.Tension / 100,
                            baseVirtualPoint,
                            endVirtualPoint,
                            BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick
                            );
                    else
                        graph2D.DrawPerspectiveArea
                            (
                            g, tmpPen,
                            data,
                            baseVirtualPoint,
                            endVirtualPoint,
                            BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick
                            );

                    tmpPen.Dispose();
                }
                else
                {
                    if (properties.CurvedArea)
                    {
                        if (properties.MultiColor)
                        {
                            graph2D.FillPerspectiveCurvedArea(g,
                                data, properties.Tension / 100,
                                baseVirtualPoint,
                                endVirtualPoint,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                                BaseChartStyle.ForeColor,
                                BaseChartStyle.OutLineSameColor,
                                BaseChartStyle.ColorPalette.Alpha, BaseChartStyle.ColorPalette.Palettes);
                        }
                        else
                        {
                            if (properties.FillStyle.IsDraw)
                            {
                                graph2D.FillPerspectiveCurvedArea(g,
                                    data, properties.Tension / 100,
                                    baseVirtualPoint,
                                    endVirtualPoint,
                                    BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                                    properties.FillStyle);
                            }
                            else
                                graph2D.FillPerspectiveCurvedArea(g,
                                    data, properties.Tension / 100,
                                    baseVirtualPoint,
                                    endVirtualPoint,
                                    BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                                    BaseChartStyle.ForeColor,
                                    BaseChartStyle.OutLineSameColor,
                                    BaseChartStyle.ColorPalette.Alpha, seriesColor);
                        }

                    }
                    else
                    {
                        if (properties.MultiColor)
                            graph2D.FillPerspectiveArea(g,
                                data,
                                baseVirtualPoint,
                                endVirtualPoint,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                                BaseChartStyle.ForeColor,
                                BaseChartStyle.OutLineSameColor,
                                BaseChartStyle.ColorPalette.Alpha, BaseChartStyle.ColorPalette.Palettes);
                        else
                        {
                            if (properties.FillStyle.IsDraw)
                                graph2D.FillPerspectiveArea(g,
                                    data,
                                    baseVirtualPoint,
                                    endVirtualPoint,
                                    BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                                    properties.FillStyle);
                            else
                                graph2D.FillPerspectiveArea(g,
                                    data,
                                    baseVirtualPoint,
                                    endVirtualPoint,
                                    BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                                    BaseChartStyle.ForeColor,
                                    BaseChartStyle.OutLineSameColor,
                                    BaseChartStyle.ColorPalette.Alpha, seriesColor);
                        }
                    }


                }

                // Hit regions here run from the data down to the zero line, one per gap between
                // points.
                PointF[] areaBaseData = new PointF[data.Length];
                for (int i = 0; i < data.Length; i++)
                    areaBaseData[i] = new PointF(data[i].X, (float)Plot.World2Screen(0, 0).Y);

                for (int i = 0; i < data.Length - 1; i++)
                {
                    if (properties.CurvedArea)
                        UpdateToolTip(graph2D.GetView3DCurvedAreaSegment(data, areaBaseData,
                            BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, properties.Tension / 100, i, true, false),
                            numofSeries, i);
                    else
                        UpdateToolTip(graph2D.GetView3DAreaSegment(data, areaBaseData,
                            BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, i),
                            numofSeries, i);
                }

                // Returning here skips the two-sided drawing below.
                return;
            }

            // Same lower-edge rule as the 2D area (an extra point inserted at oldCount), but the
            // points stay in order, and oldData is replaced by a new local array, leaving the
            // caller's array untouched.
            if (count > oldCount)
            {
                PointF[] tmpPoints = new PointF[count + 1];

                for (int k = 0; k < oldCount; k++)
                    tmpPoints[k] = oldData[k];

                tmpPoints[oldCount] = new PointF(data[Math.Max(oldCount - 1, 0)].X, oldData[oldCount].Y);

                for (int k = oldCount + 1; k < tmpPoints.Length; k++)
                    tmpPoints[k] = oldData[k - 1];

                oldData = tmpPoints;
            }
            else
            {
                // Otherwise the lower edge is cut to the first count previous points.
                PointF[] tmpPoints = new PointF[count];

                Array.Copy(oldData, 0, tmpPoints, 0, count);

                oldData = tmpPoints;
            }

            // The two-sided routines take the lower edge (oldData) and upper edge (data)
            // separately; wireframe strokes them, and the other branches fill them with palette,
            // FillStyle or series color.
            if (BaseChartStyle.ColorPalette.Wireframe)
            {
                tmpPen = new Pen(BaseChartStyle.ForeColor);

                if (properties.CurvedArea)
                    graph2D.Draw2SidePerspectiveCurvedArea(
                        g, tmpPen, properties.Tension / 100, oldData, data,
                        BaseChartStyle.Depth,
                        seriesfromZOrder, seriestoZOrder - lineTick);
                else
                    graph2D.Draw2SidePerspectiveArea(g, tmpPen, oldData, data,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick);

                tmpPen.Dispose();
            }
            else
            {
                if (properties.CurvedArea)
                {
                    if (properties.MultiColor)
                        graph2D.Fill2SidePerspectiveCurvedArea(g,
                            properties.Tension / 100, oldData, data,
                            BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                            BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor,
                            BaseChartStyle.ColorPalette.Alpha, BaseChartStyle.ColorPalette.Palettes);
                    else
                    {
                        if (properties.FillStyle.IsDraw)
                            graph2D.Fill2SidePerspectiveCurvedArea(g,
                                properties.Tension / 100, oldData, data,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, properties.FillStyle);
                        else
                            graph2D.Fill2SidePerspectiveCurvedArea(g,
                                properties.Tension / 100, oldData, data,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                                BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor,
                                BaseChartStyle.ColorPalette.Alpha, seriesColor);
                    }
                }
                else
                {
                    if (properties.MultiColor)
                        graph2D.Fill2SidePerspectiveArea(g,
                            oldData, data,
                            BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                            BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor,
                            BaseChartStyle.ColorPalette.Alpha, BaseChartStyle.ColorPalette.Palettes);
                    else
                    {
                        if (properties.FillStyle.IsDraw)
                            graph2D.Fill2SidePerspectiveArea(g,
                                oldData, data,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, properties.FillStyle);
                        else
                            graph2D.Fill2SidePerspectiveArea(g,
                                oldData, data,
                                BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                                BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor,
                                BaseChartStyle.ColorPalette.Alpha, seriesColor);
                    }

                }
            }

            // Hit regions again reach the zero line rather than the previous series.
            PointF[] baseData = new PointF[data.Length];
            for (int i = 0; i < data.Length; i++)
                baseData[i] = new PointF(data[i].X, (float)Plot.World2Screen(0, 0).Y);

            for (int i = 0; i < data.Length - 1; i++)
            {
                if (properties.CurvedArea)
                    UpdateToolTip(graph2D.GetView3DCurvedAreaSegment(data, baseData,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, properties.Tension / 100, i, true, false),
                        numofSeries, i);
                else
                    UpdateToolTip(graph2D.GetView3DAreaSegment(data, baseData,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, i),
                        numofSeries, i);
            }

        }

        #endregion

        #endregion

        #region Real 3D Rendering
        /// <summary>
        /// Draws the real 3D view in world units, with no stacking or base points. X is the mapped
        /// category index, Y the mapped series index when clustered (0 otherwise), and Z the mapped
        /// value. For example, clustered series 2, category 3, value 7 becomes (X.Map(3), Y.Map(2),
        /// Z.Map(7)).
        /// </summary>
        protected override void Render3D(System.Drawing.Graphics g, Plot plot)
        {
            bool multiSeriesMap = BaseChartStyle.MultiDataBinding;
            if (multiSeriesMap)
            {
                object[] seriesData = null;
                int dataCount = 0;

                Point3DF[] points = null;

                for (int h = 0; h < Series.Count; h++)
                {
                    if (Series[h].Data != null && Series[h].Data.Count > 0)
                    {
                        seriesData = Series[h].InnerData;
                        dataCount = seriesData.Length;

                        points = new Point3DF[dataCount];

                        for (int i = 0; i < dataCount; i++)
                        {
                            if (BaseChartStyle.Cluster)
                                points[i] = new Point3DF(
                                    (float)XAxis.MapValue(i),
                                    (float)YAxis.MapValue(h),
                                    (float)ZAxis.MapValue((double)seriesData[i])
                                    );
                            else
                                points[i] = new Point3DF(
                                    (float)XAxis.MapValue(i),
                                    0,
                                    (float)ZAxis.MapValue((double)seriesData[i])
                                    );
                        }

                        // Labels are registered with series index h before the series is drawn.
                        UpdateReal3DMultipleChartDataPoint(points, seriesData, h);

                        DrawReal3DSeries(g, points, h, GetStyleColor(h),
                            Series[h]);
                    }
                }
            }
            else
            {
                if (datapoint == null)
                    MapData();

                if (datapoint != null)
                {
                    int mapSeries;
                    int rowCount = datapoint.GetLength(0);
                    int colCount = datapoint.GetLength(1);

                    object[] data = new object[colCount];

                    Point3DF[] points = new Point3DF[colCount];

                    for (int c = 0; c < Series.Count; c++)
                    {
                        if (Series[c].MapDataSeries.Equals("Auto"))
                            mapSeries = c;
                        else
                            mapSeries = int.Parse(Series[c].MapDataSeries);

                        if (mapSeries < rowCount)
                        {
                            for (int i = 0; i < colCount; i++)
                            {
                                // Z is mapped from the raw table value; Render3D never accumulates
                                // stacked totals.
                                data[i] = datapoint[mapSeries, i];

                                if (BaseChartStyle.Cluster)
                                    points[i] = new Point3DF(
                                        (float)XAxis.MapValue(i),
                                        (float)YAxis.MapValue(mapSeries),
                                        (float)ZAxis.MapValue(datapoint[mapSeries, i])
                                        );
                                else
                                    points[i] = new Point3DF(
                                        (float)XAxis.MapValue(i),
                                        0,
                                        (float)ZAxis.MapValue(datapoint[mapSeries, i])
                                        );
                            }

                            // Labels use series position c as their column, while drawing uses the
                            // mapped row number for depth placement and tooltips.
                            UpdateReal3DMultipleChartDataPoint(points, data, c);

                            DrawReal3DSeries(g, points, mapSeries, GetStyleColor(c),
                                Series[c]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same three-way routing as in the other views; any other Chart value draws nothing.
        /// </summary>
        private void DrawReal3DSeries(Graphics g, Point3DF[] data, int seriesNumber, Color seriesColor, MultipleProperties properties)
        {

            switch (properties.Chart)
            {
                case MultipleChartType.Line:
                    DrawReal3DLineSeries(g, data, seriesNumber, seriesColor, properties);
                    break;
                case MultipleChartType.Bar:
                    DrawReal3DBarSeries(g, data, seriesNumber, seriesColor, properties);
                    break;
                case MultipleChartType.Area:
                    DrawReal3DAreaSeries(g, data, seriesNumber, seriesColor, properties);
                    break;
            }

        }

        /// <summary>
        /// Builds one Shape per gap between consecutive points, using zeroZPoints (the same points
        /// at Z = 0) as the floor. Fill color is the series color, or palette entry i with
        /// MultiColor; edges use ForeColor when OutLineSameColor is set. ComplexType is cleared
        /// once and set before each draw, and each segment's projected outline becomes hit region
        /// i.
        /// </summary>
        private void DrawReal3DAreaSeries(Graphics g, Point3DF[] data, int seriesNumber, Color seriesColor, MultipleProperties properties)
        {
            Graphics3D graph3D = Plot as Graphics3D;

            int count = data.Length;
            Point3DF[] zeroZPoints = new Point3DF[count];
            for (int i = 0; i < zeroZPoints.Length; i++)
                zeroZPoints[i] = new Point3DF(data[i].X, data[i].Y, 0);

            Color color;
            Color realColor;

            color = realColor = seriesColor;
            if (BaseChartStyle.OutLineSameColor)
                color = BaseChartStyle.ForeColor;

            graph3D.ComplexType = false;

            Object3D drawObject;
            for (int i = 0; i < count - 1; i++)
            {
                if (properties.MultiColor)
                    realColor = GetStyleColor(i);

                drawObject = new Shape(data, zeroZPoints,
                    0.9f, properties.Tension / 100, properties.CurvedArea,
                    false, i);

                drawObject.FillColor = realColor;
                drawObject.EdgeColor = color;

                graph3D.ComplexType = true;

                graph3D.DrawObject3D(g, drawObject, BaseChartStyle.ColorPalette.Wireframe);

                //selector info
                UpdateToolTip(graph3D.GetObject3DPath(drawObject), seriesNumber, i);
            }
        }

        /// <summary>
        /// Draws one 3D segment per gap between points as a straight, step or curved tube, passing
        /// a fixed thickness of 0.05 and depth of 0.9. The curved variant gets the whole array plus
        /// the segment index.
        /// </summary>
        private void DrawReal3DLineSeries(Graphics g, Point3DF[] data, int seriesNumber, Color seriesColor, MultipleProperties properties)
        {
            Graphics3D graph3D = Plot as Graphics3D;

            int count = data.Length;
            float lineTick = 0.05f;

            Color color;
            Color realColor;

            color = realColor = seriesColor;
            if (BaseChartStyle.OutLineSameColor)
                color = BaseChartStyle.ForeColor;

            graph3D.ComplexType = false;

            for (int i = 0; i < count - 1; i++)
            {
                if (properties.MultiColor)
                    realColor = GetStyleColor(i);

                if (properties.LineType == LineSeriesType.Line)
                    Draw3DLine(g, graph3D, realColor, color,
                        data[i], data[i + 1], lineTick, 0.9f, seriesNumber, i);
                else if (properties.LineType == LineSeriesType.StepLine)
                    Draw3DLineStep(g, graph3D, realColor, color,
                        data[i], data[i + 1], lineTick, 0.9f, seriesNumber, i);
                else if (properties.LineType == LineSeriesType.Curved)
                    Draw3DCurveSeries(g, graph3D, realColor, color,
                        data, properties.Tension / 100, 0.9f, seriesNumber, i);
            }
        }

        /// <summary>
        /// Each category is 1 world unit wide and a bar takes factor × 2 of it: with spacing 20,
        /// barWidth is 0.395, so a cube spans X ± 0.395. Boxes run from Y + 0.05 with depth 0.9,
        /// and cylinders are centred at Y + 0.5. The base is min(0, Z) with height |Z|, so Z = −3
        /// gives a bar from −3 up to 0.
        /// </summary>
        private void DrawReal3DBarSeries(Graphics g, Point3DF[] data, int seriesNumber, Color seriesColor, MultipleProperties properties)
        {
            Graphics3D graph3D = Plot as Graphics3D;

            Point3DF point;
            Object3D barObj;

            float width = 1f;
            float factor = (100 - properties.BarSpacing - 1) / 200.0f;
            float barWidth = factor * width;

            for (int i = 0; i < data.Length; i++)
            {
                if (properties.CylinderBar)
                {
                    point = new Point3DF
                        (data[i].X, data[i].Y + 0.5f, (float)Math.Min(0, data[i].Z));

                    barObj = new VCylinder(point,
                        (float)Math.Abs(data[i].Z - 0), barWidth, 30);
                }
                else
                {
                    point = new Point3DF
                        (data[i].X - barWidth, data[i].Y + 0.05f, (float)Math.Min(0, data[i].Z));

                    barObj = new Cube(new Box3D(point,
                        barWidth * 2, 0.9f,
                        (float)Math.Abs(data[i].Z - 0)));
                }


                graph3D.ComplexType = true;

                // Colors: palette entry by category with MultiColor, FillStyle border and back
                // colors when the style is drawn, otherwise the series color for both.
                if (properties.MultiColor)
                    barObj.EdgeColor = barObj.FillColor = GetStyleColor(i);
                else
                {
                    if (properties.FillStyle.IsDraw)
                    {
                        barObj.EdgeColor = properties.FillStyle.BorderObject.Color;
                        barObj.FillColor = properties.FillStyle.FillObject.BackColor;
                    }
                    else
                        barObj.EdgeColor = barObj.FillColor = seriesColor;
                }

                // Outline-same-color overrides the edge color chosen above with Style.ForeColor.
                if (BaseChartStyle.OutLineSameColor)
                    barObj.EdgeColor = Style.ForeColor;

                graph3D.DrawObject3D(g, barObj, BaseChartStyle.ColorPalette.Wireframe,
                    BaseChartStyle.OutLineSameColor, true);

                //selector info
                UpdateToolTip(graph3D.GetObject3DPath(barObj), seriesNumber, i);
            }
        }

        #endregion

        #region Legend Info

        /// <summary>
        /// Builds one legend item per series, or returns null when there is no series collection.
        /// Bar and area show a square, line shows a line, colored with the series' palette entry.
        /// MultiColor replaces that color with the whole palette, a drawn FillStyle adds its fill
        /// object, and markers appear only in the 2D view when ShowMarker is set.
        /// </summary>
        protected override LegendItemsEventArgs GetPrimaryLegendItems()
        {
            if (BaseChartStyle.Series == null)
                return null;

            LegendItemsEventArgs legenditems = new LegendItemsEventArgs();

            for (int forcounter = 0; forcounter < BaseChartStyle.Series.Count; forcounter++)
            {
                LegendItem tmpItem = new LegendItem();

                tmpItem.Text = BaseChartStyle.Series[forcounter].Name;

                MultipleChartType tmpType = BaseChartStyle.Series[forcounter].Chart;

                switch (tmpType)
                {
                    case MultipleChartType.Bar:
                        tmpItem.Symbol = LegendSymbol.Square;
                        break;
                    case MultipleChartType.Area:
                        tmpItem.Symbol = LegendSymbol.Square;
                        break;
                    case MultipleChartType.Line:
                        tmpItem.Symbol = LegendSymbol.Line;
                        break;
                }

                tmpItem.SymbolColors = new Color[] { GetStyleColor(forcounter) };

                if (BaseChartStyle.Series[forcounter].ShowMarker && IsView2D())
                {
                    tmpItem.MarkerType = BaseChartStyle.Series[forcounter].MarkerType.ToString();
                }

                if (BaseChartStyle.Series[forcounter].MultiColor)
                    tmpItem.SymbolColors = BaseChartStyle.ColorPalette.Palettes;
                else
                {
                    if (BaseChartStyle.Series[forcounter].FillStyle.IsDraw)
                        tmpItem.BackgroundFillObject = BaseChartStyle.Series[forcounter].FillStyle.FillObject;
                }

                legenditems.Items.Add(tmpItem);
            }

            return legenditems;

        }

        /// <summary>
        /// Computes the same depth band as DrawView3DLineSeries for a series index, then hands off
        /// to the overload below; note its parameter order (index before points) differs from that
        /// overload.
        /// </summary>
        private void UpdateView3DLineToolTip(int seriesNumber, PointF[] data, MultipleProperties properties)
        {
            Graphics2D graph2D = Plot as Graphics2D;

            float seriesfromZOrder;
            float seriestoZOrder;
            int seriesCount = BaseChartStyle.Series.Count;
            float lineTick = (100 / seriesCount) * 0.1f;

            if (seriesCount == 1 || !BaseChartStyle.Cluster)
            {
                seriesfromZOrder = 0;
                seriestoZOrder = 100;
            }
            else
            {
                seriesfromZOrder = (seriesCount - seriesNumber - 1) * (100 / seriesCount);
                seriestoZOrder = (seriesCount - seriesNumber) * (100 / seriesCount);
            }

            UpdateView3DLineToolTip(data, seriesNumber,
                BaseChartStyle.Depth,
                seriesfromZOrder, seriestoZOrder - lineTick, properties.LineType, properties.Tension / 100);

        }

        /// <summary>
        /// Adds one hit-test entry per gap between points (n points give n−1 entries), shaped to
        /// the perspective segment for the line type. Each entry is tagged with the label
        /// registered for point i.
        /// </summary>
        private void UpdateView3DLineToolTip(PointF[] points, int seriesNumber,
            Size depth, float fromZOrder, float toZOrder,
            LineSeriesType lineType, float tension)
        {
            Graphics2D graph2D = Plot as Graphics2D;

            for (int i = 0; i < points.Length - 1; i++)
            {
                HitTestInfo info = new HitTestInfo();
                DataPoint dataValue = this.DataPointLabel.GetDataPoint(seriesNumber, i);

                if (lineType == LineSeriesType.Line)
                    info.SetRegion(graph2D.GetView3DLineSegment(points, depth, fromZOrder, toZOrder, i));
                else if (lineType == LineSeriesType.Curved)
                    info.SetRegion(graph2D.GetView3DCurvedSegment(points, tension, depth, fromZOrder, toZOrder, i));
                else if (lineType == LineSeriesType.StepLine)
                    info.SetRegion(graph2D.GetView3DStepLineSegment(points, depth, fromZOrder, toZOrder, i));

                info.ColumnNumber = dataValue.ColumnNumber;
                info.RowNumber = dataValue.RowNumber;
                info.ColumnLabel = dataValue.ColumnLabel;
                info.RowLabel = dataValue.RowLabel;
                info.Value = dataValue.Value;

                this.ChartHitTest.Add(info);
            }
        }

        #endregion

        /// <summary>
        /// Copies the source into datapoint[column, row], so 3 columns by 5 rows give a [3, 5]
        /// table. Each data column then acts as a selectable series and each row as a category.
        /// </summary>
        protected override void MapData(IValdezoData data)
        {
            int colCount = data.GetColumnCount();
            int rowCount = data.GetRowCount();

            datapoint = new double[colCount, rowCount];

            for (int c = 0; c < colCount; c++)
            {
                for (int r = 0; r < rowCount; r++)
                {
                    datapoint[c, r] = data.GetValue(c, r);
                }
            }
        }

        #region Axis and Data Range
        /// <summary>
        /// Recomputes the data range before drawing and applies it to the axes only when something
        /// changed. With MultiDataBinding it derives ranges from the series' own data; otherwise it
        /// restores or stacks the ranges found by InitializeDataRange.
        /// </summary>
        protected override void PreRender()
        {
            float left = CurrentDataRange.Left,
                right = CurrentDataRange.Right,
                top = CurrentDataRange.Top,
                bottom = CurrentDataRange.Bottom;

            float zfloat = CurrentZDataRange.X,
                zbottom = CurrentZDataRange.Y;

            bool change = false;
            bool isStacked = BaseChartStyle.Stacked;

            SeriesCount = Series.Count;
            if (SeriesCount <= 0)
                SeriesCount = 1;

            if (BaseChartStyle.MultiDataBinding)
            {
                double maxS = 0, minS = 0, min = 0;
                int maxCategoryCount = 2;

                if (Series.Count > 0)
                {
                    // Stacked (except real 3D): minimums and maximums are summed across series.
                    // With A in 1..4 and B in −2..3, the range is −1..7; unstacked it would be
                    // −2..4, since minS and maxS start at 0 and the range therefore always
                    // includes 0.
                    if (isStacked && !IsReal3D())
                    {
                        for (int i = 0; i < Series.Count; i++)
                        {
                            min = Series[i].Data.Min;
                            minS += min;
                            min = Series[i].Data.Max;
                            maxS += min;

                            if (Series[i].Data.Count > maxCategoryCount)
                                maxCategoryCount = Series[i].Data.Count;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < Series.Count; i++)
                        {
                            min = Series[i].Data.Min;
                            if (min < minS)
                                minS = min;

                            min = Series[i].Data.Max;
                            if (min > maxS)
                                maxS = min;

                            if (Series[i].Data.Count > maxCategoryCount)
                                maxCategoryCount = Series[i].Data.Count;
                        }
                    }

                }

                // All-zero data gets a default 0..5 range.
                if (maxS == 0 && minS == 0)
                    maxS = 5;

                // Stacked ranges start at 0 when the summed minimum is positive, such as mins 1
                // and 2 giving 3.
                if (isStacked && minS > 0)
                    minS = 0;

                // maxCategoryCount starts at 2, so the auto X range spans at least 0..1.
                if (XAxisStyle.ScaleType == AxisScaleTypes.Auto)
                {
                    right = maxCategoryCount - 1;
                    left = 0;
                    change = true;
                }

                // In real 3D the Y axis indexes series (0..SeriesCount) and the Z axis carries
                // values. change is set here even when neither axis is automatic.
                if (IsReal3D())
                {
                    if (YAxisStyle.ScaleType == AxisScaleTypes.Auto)
                    {
                        bottom = SeriesCount;
                        top = 0;
                    }

                    if (ZAxisStyle.ScaleType == AxisScaleTypes.Auto)
                    {
                        zbottom = (float)maxS;
                        zfloat = (float)minS;
                    }

                    change = true;
                }
                else
                {
                    // Otherwise Y carries values; top holds the minimum and bottom the maximum in
                    // the rectangle built below.
                    if (YAxisStyle.ScaleType == AxisScaleTypes.Auto)
                    {
                        bottom = (float)maxS;
                        top = (float)minS;
                        change = true;
                    }
                }

                // CategoryCount sizes the running-total and base-point arrays in the render
                // methods.
                CategoryCount = maxCategoryCount;
            }
            else
            {
                if (XAxisStyle.ScaleType == AxisScaleTypes.Auto)
                {
                    // An automatic X axis goes back to the original range whenever the current
                    // width differs from it.
                    if (CurrentDataRange.Width != OriginalDataRange.Width)
                    {
                        right = OriginalDataRange.Right;
                        left = OriginalDataRange.Left;
                        change = true;
                    }
                }

                // Categories = width + 1 (truncated), so a range 0..4 gives 5 categories.
                CategoryCount = (int)CurrentDataRange.Width + 1;

                if (IsReal3D())
                {
                    if (YAxisStyle.ScaleType == AxisScaleTypes.Auto)
                    {
                        bottom = SeriesCount;
                        top = 0;
                        change = true;
                    }

                    if (ZAxisStyle.ScaleType == AxisScaleTypes.Auto)
                    {
                        zbottom = OriginalZDataRange.Y;
                        zfloat = OriginalZDataRange.X;
                        change = true;
                    }
                }
                else
                {
                    // Stacked: Y becomes 0..singleStackedMax when automatic, or when the current
                    // range is shorter than the original.
                    if (isStacked)
                    {
                        if (YAxisStyle.ScaleType == AxisScaleTypes.Auto
                            || CurrentDataRange.Height < OriginalDataRange.Height)
                        {
                            bottom = (float)singleStackedMax;
                            top = 0;

                            change = true;
                        }
                    }
                    else if (YAxisStyle.ScaleType == AxisScaleTypes.Auto)
                    {
                        // Unstacked automatic Y goes back to the original range only when the
                        // current one is taller.
                        if (CurrentDataRange.Height > OriginalDataRange.Height)
                        {
                            bottom = OriginalDataRange.Bottom;
                            top = OriginalDataRange.Top;
                            change = true;
                        }
                    }
                }
            }

            // The new range goes to the X and Y axes, then to the Z axis in real 3D, before
            // DataRangeManager runs.
            if (change)
            {
                CurrentDataRange = RectangleF.FromLTRB(left, top, right, bottom);
                XAxis.SetDataBound(CurrentDataRange);
                YAxis.SetDataBound(CurrentDataRange);

                if (IsReal3D())
                {
                    CurrentZDataRange = new PointF(zfloat, zbottom);
                    ZAxis.SetDataBound(zbottom, zfloat);
                }

                DataRangeManager();
            }
        }

        /// <summary>
        /// No extra work before layout.
        /// </summary>
        protected override void Pre_Layout()
        {
        }

        /// <summary>
        /// Returns the largest per-row sum over all columns, starting from 0, so all-negative sums
        /// give 0. For example, rows summing to 5 and 10 give 10.
        /// </summary>
        private float GetDataMaximum(IValdezoData data)
        {
            int cols = data.GetColumnCount();
            int rows = data.GetRowCount();

            float max = 0;
            float tmpData = 0;

            for (int i = 0; i < rows; i++)
            {
                tmpData = 0;

                for (int c = 0; c < cols; c++)
                {
                    tmpData += (float)data.GetValue(c, i);
                }

                max = (float)Math.Max(max, tmpData);
            }

            return max;
        }

        /// <summary>
        /// X spans 0..rows−1. Y spans min..max when the minimum is negative, otherwise 0..max: min
        /// −3, max 8 and 6 rows give (0, −3, 5, 11). It also stores the stacked maximum and resets
        /// SeriesCount to 1.
        /// </summary>
        protected override RectangleF InitializeDataRange(IValdezoData data)
        {
            RectangleF rect;

            double minData = data.GetDataMin();
            singleStackedMax = GetDataMaximum(data);

            SeriesCount = 1;

            if (minData < 0)
                rect = new RectangleF(0, (float)data.GetDataMin(), data.GetRowCount() - 1, (float)data.GetDataMax() - (float)data.GetDataMin());
            else
                rect = new RectangleF(0, 0, data.GetRowCount() - 1, (float)data.GetDataMax());

            return rect;
        }

        /// <summary>
        /// After the base setup, X shows numeric labels and Y and Z show value labels.
        /// </summary>
        protected override void InitializeAxisDataRange(RectangleF dataRange)
        {
            base.InitializeAxisDataRange (dataRange);

            XAxis.LabelType = AxisLabelTypes.NumericLabel;
            YAxis.LabelType = AxisLabelTypes.ValueLabel;
            ZAxis.LabelType = AxisLabelTypes.ValueLabel;
        }

        /// <summary>
        /// Clears FitBorder on the X axis before axis properties apply.
        /// </summary>
        protected override void Pre_AxisProperties()
        {
            XAxisStyle.FitBorder = false;
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// If refAxisName matches an additional axis name, the first match maps the value and its
        /// result is returned directly; otherwise the main Y axis maps it. A null name throws
        /// NullReferenceException once any additional axis exists.
        /// </summary>
        private float CheckValueRef(string refAxisName, double dataValue)
        {
            double mappedValue = dataValue;

            bool isMainYAxis = true;

            if (AdditionalAxis.Count > 0)
            {
                for (int i = 0; i < AdditionalAxis.Count; i++)
                {
                    if (refAxisName.Equals(AdditionalAxis[i].Name))
                    {
                        mappedValue = AdditionalAxis[i].MapValue(dataValue);
                        isMainYAxis = false;

                        break;
                    }
                }
            }

            if (isMainYAxis)
                return (float)YAxis.MapValue(mappedValue);

            return (float)mappedValue;
        }

        /// <summary>
        /// Same lookup as CheckValueRef, falling back to the main X axis for category positions.
        /// </summary>
        private float CheckLabelRef(string refAxisName, double dataValue)
        {
            double mappedValue = dataValue;
            bool isMainXAxis = true;

            if (AdditionalAxis.Count > 0)
            {
                for (int i = 0; i < AdditionalAxis.Count; i++)
                {
                    if (refAxisName.Equals(AdditionalAxis[i].Name))
                    {
                        mappedValue = AdditionalAxis[i].MapValue(dataValue);
                        isMainXAxis = false;

                        break;
                    }
                }
            }

            if (isMainXAxis)
                return (float)XAxis.MapValue(mappedValue);

            return (float)mappedValue;
        }
        #endregion

        #region Supported Methods

        /// <summary>
        /// After the base handling, switching to View3D with clustering on resets a depth of 10 or
        /// less in either direction to 30 × 50.
        /// </summary>
        protected override void OnChartViewChanged(ChartViewEventArgs vea)
        {
            base.OnChartViewChanged(vea);

            if (vea.ChartView == ChartViews.View3D)
            {
                if (BaseChartStyle.Cluster)
                {
                    if (BaseChartStyle.Depth.Width <= 10 || BaseChartStyle.Depth.Height <= 10)
                        BaseChartStyle.Depth = new Size(30, 50);
                }
            }
        }

        #endregion

        #region MultipleChart EvenHandlers
        /// <summary>
        /// In View3D the depth becomes 10 × 10 unclustered or 30 × 50 clustered. In real 3D the Y
        /// range becomes 0..SeriesCount when clustered and 0..1 otherwise, then goes to the Y axis
        /// and DataRangeManager. Other views do nothing.
        /// </summary>
        private void MultipleChart_ClusterChanged(object sender, EventArgs e)
        {
            WriteLog(" (MultipleChart) MultipleChart_ClusterChanged ");

            if (IsView3D())
            {
                if (!BaseChartStyle.Cluster)
                    BaseChartStyle.Depth = new Size(10, 10);
                else
                    BaseChartStyle.Depth = new Size(30, 50);
            }
            else
            {
                if (!IsReal3D())
                    return;

                SeriesCount = BaseChartStyle.Series.Count;

                if (BaseChartStyle.Cluster)
                    CurrentDataRange = RectangleF.FromLTRB(CurrentDataRange.Left, 0, CurrentDataRange.Right, SeriesCount);
                else
                    CurrentDataRange = RectangleF.FromLTRB(CurrentDataRange.Left, 0, CurrentDataRange.Right, 1);

                YAxis.SetDataBound(CurrentDataRange);

                DataRangeManager();
            }
        }

        /// <summary>
        /// Any series change invalidates the legend so names, symbols and colors are rebuilt.
        /// </summary>
        private void MultipleChart_SeriesChanged(object sender, System.EventArgs e)
        {
            WriteLog(" (MultipleChart) MultipleChart_SeriesChanged ");

            InvalidateLegend();
        }
        #endregion

        #region DataPoints
        /// <summary>
        /// Labels sit at Y + 0.5, the middle of a series' slot along the Y axis; each value is
        /// unboxed as a double.
        /// </summary>
        private void UpdateReal3DMultipleChartDataPoint(Point3DF[] points, object[] data, int columnNumber)
        {
            if (BaseChartStyle.DataPointLabel.Visible)
            {
                Point3DF currentPoint = Point3DF.Empty;

                for (int i = 0; i < points.Length; i++)
                {
                    currentPoint.X = points[i].X;
                    currentPoint.Y = points[i].Y + 0.5f;
                    currentPoint.Z = points[i].Z;

                    DataPointLabel.Add(new DataPoint(currentPoint,
                        currentPoint, "",
                        columnNumber, "", i, (float)(double)data[i]));
                }
            }
        }

        /// <summary>
        /// Clustered: label points are moved into the series' depth band with MakeDepth, offset by
        /// lineTick, so with 3 series series 0 sits at 66 + 3.3 = 69.3. Unclustered: plain 2D
        /// labels.
        /// </summary>
        private void UpdateView3DMultipleChartDataPoint(PointF[] points, object[] data, int columnNumber, int realSeriesNumber)
        {
            if (BaseChartStyle.Cluster)
            {
                if (BaseChartStyle.DataPointLabel.Visible)
                {
                    float seriesfromZOrder;

                    int seriesCount = BaseChartStyle.Series.Count;
                    SizeF depth = (SizeF)BaseChartStyle.Depth;

                    float lineTick = (100 / seriesCount) * 0.1f;

                    if (seriesCount == 1)
                        seriesfromZOrder = 0f;
                    else
                        seriesfromZOrder = (seriesCount - realSeriesNumber - 1) * (100 / seriesCount) + (lineTick);

                    for (int i = 0; i < points.Length; i++)
                    {
                        DataPointLabel.Add(new DataPoint(Graphics2D.MakeDepth(points[i], depth, seriesfromZOrder),
                            Graphics2D.MakeDepth(points[i], depth, seriesfromZOrder),
                            "", columnNumber, "", i, (float)(double)data[i]));
                    }
                }
            }
            else
                Update2DMultipleChartDataPoint(points, data, columnNumber);
        }

        /// <summary>
        /// Adds one label per point at its screen position, with columnNumber as the series and i
        /// as the point index, but only when labels are visible.
        /// </summary>
        private void Update2DMultipleChartDataPoint(PointF[] points, object[] data, int columnNumber)
        {
            if (BaseChartStyle.DataPointLabel.Visible)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    DataPointLabel.Add(new DataPoint(points[i],
                        points[i], "",
                        columnNumber, "", i, (float)(double)data[i]));
                }
            }
        }

        /// <summary>
        /// Sets the label offsets to 0.5 and turns off plot use before the base class draws the
        /// labels.
        /// </summary>
        protected override void OnDrawDataPoint(System.Drawing.Graphics g, DataPointLabelStyle style)
        {
            DataPointLabel.VerticalOffSet = 0.5f;
            DataPointLabel.HorizontalOffSet = 0.5f;
            DataPointLabel.UsePlot = false;

            base.OnDrawDataPoint(g, style);
        }
        #endregion
    }
}
