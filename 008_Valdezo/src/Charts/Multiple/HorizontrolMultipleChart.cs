using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Styles;
using Valdezo.Data.DataSet;
using Valdezo.Elements.Legend;
using Valdezo.Charts.Line;
using Valdezo.Elements.Markers;
using Valdezo.Utils.HitTest;
namespace Valdezo.Charts.Multiple
{
    /// <summary>
    /// HorizontrolMultipleChart class: the horizontal counterpart of MultipleChart. The
    /// categories run down the Y axis and the values along the X axis, so bars grow to the
    /// right of zero, and lines and areas run from the top category to the bottom one.
    /// In the real 3D view the values lie on X, the series on Y and the categories on Z.
    /// </summary>
    public sealed class HorizontrolMultipleChart : BaseChart
    {
        private double[,] datapoint;
        private double singleStackedMax;
        private System.ComponentModel.Container components;

        /// <summary>
        /// HorizontrolMultipleChart Constructor
        /// </summary>
        public HorizontrolMultipleChart(bool webmode) : base(webmode)
        {
            InitializeComponent();

            ClipChartArea = true;

            BaseChartStyle.ClusterChanged += new EventHandler(MultipleChart_ClusterChanged);
            BaseChartStyle.SeriesChanged += new EventHandler(MultipleChart_SeriesChanged);

            BindAllEvent();
            PostInitializeComponent();
        }

        public HorizontrolMultipleChart() : this(false)
        {
        }

        protected override ValdezoDataSet InitializeDemoData()
        {
            AutoDataSet ds = new AutoDataSet();
            return ds.GetValdezoDemoDataSet(DemoDataType.Normal);
        }

        #region Disposing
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

        SeriesCollection Series
        {
            get { return BaseChartStyle.Series; }
        }

        #region Private Methods

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region Render
        /// <summary>
        /// Calls draw once for each series that has data, with the screen points of its values
        /// (running sums when stacked), the raw values and the series number.
        /// </summary>
        private void ForEachSeries(Plot plot, Action<PointF[], object[], int, int> draw)
        {
            double[] cumulatives = new double[Math.Max(CategoryCount, 1)];

            if (BaseChartStyle.MultiDataBinding)
            {
                for (int h = 0; h < Series.Count; h++)
                {
                    if (Series[h].Data != null && Series[h].Data.Count > 0)
                    {
                        object[] seriesData = Series[h].InnerData;
                        draw(SeriesPoints(plot, seriesData, h, ref cumulatives), seriesData, h, h);
                    }
                }
            }
            else
            {
                if (datapoint == null)
                    MapData();

                if (datapoint == null)
                    return;

                int mapSeries;
                int rowCount = datapoint.GetLength(0);
                int colCount = datapoint.GetLength(1);

                for (int c = 0; c < Series.Count; c++)
                {
                    if (Series[c].MapDataSeries.Equals("Auto"))
                        mapSeries = c;
                    else
                        mapSeries = int.Parse(Series[c].MapDataSeries);

                    if (mapSeries < rowCount)
                    {
                        object[] data = new object[colCount];
                        for (int i = 0; i < colCount; i++)
                            data[i] = datapoint[mapSeries, i];
                        draw(SeriesPoints(plot, data, c, ref cumulatives), data, mapSeries, c);
                    }
                }
            }
        }

        /// <summary>
        /// The screen points of a series' values (running sums when stacked) on its axes.
        /// </summary>
        private PointF[] SeriesPoints(Plot plot, object[] values, int seriesIndex, ref double[] cumulatives)
        {
            if (cumulatives.Length < values.Length)
                Array.Resize(ref cumulatives, values.Length);

            PointF[] points = new PointF[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                double dataValue = (double)values[i];
                if (BaseChartStyle.Stacked)
                {
                    cumulatives[i] += dataValue;
                    dataValue = cumulatives[i];
                }
                points[i] = (PointF)plot.World2Screen
                    (
                        CheckValueRef(Series[seriesIndex].ValueAxis, dataValue),
                        CheckLabelRef(Series[seriesIndex].LabelAxis, i)
                    );
            }
            return points;
        }

        /// <summary>
        /// The points the first series grows from: zero on the value axis, one per point.
        /// </summary>
        private PointF[] ZeroLine(PointF[] data)
        {
            float zeroX = (float)Plot.World2Screen((float)XAxis.MapValue(0), 0).X;
            PointF[] zero = new PointF[data.Length];
            for (int i = 0; i < data.Length; i++)
                zero[i] = new PointF(zeroX, data[i].Y);
            return zero;
        }

        /// <summary>
        /// The points a stacked series grows from: the previous series where it has a point,
        /// else zero.
        /// </summary>
        private PointF[] BaseLine(PointF[] previous, PointF[] data, int seriesIndex)
        {
            PointF[] baseLine = ZeroLine(data);
            if (BaseChartStyle.Stacked && seriesIndex > 0 && previous != null)
            {
                for (int i = 0; i < data.Length && i < previous.Length; i++)
                    baseLine[i] = previous[i];
            }
            return baseLine;
        }

        protected override void Render(System.Drawing.Graphics g, Plot plot)
        {
            Graphics2D graph2D = plot as Graphics2D;
            graph2D.Clipping = false;

            PointF[] previous = null;
            int drawn = 0;
            ForEachSeries(plot, delegate(PointF[] points, object[] data, int seriesNumber, int c)
            {
                PointF[] basePoints = BaseLine(previous, points, drawn);

                Update2DMultipleChartDataPoint(points, data, seriesNumber);

                Draw2DSeries(g, basePoints, points, seriesNumber, GetStyleColor(c), Series[c]);

                Draw2DMarker(g, points, GetStyleColor(c), Series[c]);

                previous = points;
                drawn++;
            });
        }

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
                        markerPos.Offset(2, 2);
                        tmpMarker.Draw(g, markerSize, markerPos, Color.FromArgb(128, 128, 0, 0));
                    }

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
        private void Draw2DSeries(System.Drawing.Graphics g, PointF[] baseData, PointF[] data,
            int seriesNumber, Color seriesColor, MultipleProperties properties)
        {
            switch (properties.Chart)
            {
                case MultipleChartType.Line:
                    Draw2DLineSeries(g, data, seriesNumber, seriesColor, properties);
                    break;
                case MultipleChartType.Bar:
                    Draw2DBarSeries(g, baseData, data, seriesNumber, seriesColor, properties);
                    break;
                case MultipleChartType.Area:
                    Draw2DAreaSeries(g, baseData, data, seriesNumber, seriesColor, properties);
                    break;
            }
        }

        /// <summary>
        /// The closed outline of an area: along the data points, then back along the base points.
        /// </summary>
        private GraphicsPath MakeAreaPath(PointF[] baseData, PointF[] data, MultipleProperties properties)
        {
            PointF[] back = (PointF[])baseData.Clone();
            Array.Reverse(back);

            GraphicsPath areaPath = new GraphicsPath();
            if (properties.CurvedArea)
                areaPath.AddCurve(data, properties.Tension / 100f);
            else
                areaPath.AddLines(data);
            areaPath.AddLines(back);
            areaPath.CloseFigure();
            return areaPath;
        }

        private void Draw2DAreaSeries(System.Drawing.Graphics g, PointF[] baseData, PointF[] data,
            int seriesNumber, Color seriesColor, MultipleProperties properties)
        {
            if (data.Length < 2)
                return;

            Graphics2D graph2D = Plot as Graphics2D;
            GraphicsPath areaPath = MakeAreaPath(baseData, data, properties);

            if (!BaseChartStyle.ColorPalette.Wireframe)
            {
                if (properties.MultiColor)
                {
                    SolidBrush segmentBrush = new SolidBrush(BaseChartStyle.ForeColor);
                    for (int i = 0; i < data.Length - 1; i++)
                    {
                        segmentBrush.Color = GetStyleColor(i);
                        g.FillPath(segmentBrush, graph2D.GetAreaSegment(data, baseData, i));
                    }
                    segmentBrush.Dispose();
                }
                else if (properties.FillStyle.IsDraw)
                    properties.FillStyle.ApplyBackgroundStyle(g, areaPath);
                else
                {
                    SolidBrush fillBrush = new SolidBrush(seriesColor);
                    g.FillPath(fillBrush, areaPath);
                    fillBrush.Dispose();
                }
            }

            if (BaseChartStyle.ColorPalette.Wireframe
                || BaseChartStyle.OutLineSameColor)
            {
                Pen tmpPen = new Pen(BaseChartStyle.ForeColor);
                g.DrawPath(tmpPen, areaPath);
                tmpPen.Dispose();
            }
            else
                properties.FillStyle.BorderObject.ApplyBorder(g, properties.FillStyle.Alpha, areaPath);

            for (int i = 0; i < data.Length - 1; i++)
                UpdateToolTip(graph2D.GetAreaSegment(data, baseData, i), seriesNumber, i);

            areaPath.Dispose();
        }

        /// <summary>
        /// The points of a step line that keeps each value down to the next category.
        /// </summary>
        private PointF[] MakeStepPoints(PointF[] data)
        {
            if (data.Length < 2)
                return data;
            PointF[] steps = new PointF[data.Length * 2 - 1];
            for (int i = 0; i < data.Length - 1; i++)
            {
                steps[i * 2] = data[i];
                steps[i * 2 + 1] = new PointF(data[i].X, data[i + 1].Y);
            }
            steps[steps.Length - 1] = data[data.Length - 1];
            return steps;
        }

        private void DrawLine(Graphics g, Pen pen, PointF[] data, MultipleProperties properties)
        {
            Graphics2D graph2D = Plot as Graphics2D;
            if (properties.LineType == LineSeriesType.StepLine)
                graph2D.DrawLines(g, pen, MakeStepPoints(data));
            else if (properties.LineType == LineSeriesType.Curved)
                graph2D.DrawCurve(g, pen, data, properties.Tension / 100f);
            else
                graph2D.DrawLines(g, pen, data);
        }

        private void Draw2DLineSeries(System.Drawing.Graphics g, PointF[] data, int seriesNumber,
            Color seriesColor, MultipleProperties properties)
        {
            if (data.Length < 2)
                return;

            Pen tmpPen = null;

            if (BaseChartStyle.OutLineSameColor)
                tmpPen = new Pen(BaseChartStyle.ForeColor, properties.Tickness);
            else
            {
                if (properties.FillStyle.IsDraw)
                    tmpPen = new Pen(properties.FillStyle.FillObject.GetBrush(properties.FillStyle.Alpha), properties.Tickness);
                else
                    tmpPen = new Pen(seriesColor, properties.Tickness);
            }

            PointF[] linePoints = (PointF[])data.Clone();
            if (YAxisStyle.Inverted)
                Array.Reverse(linePoints, 0, linePoints.Length);

            tmpPen.DashStyle = properties.DashStyle;

            if (!BaseChartStyle.OutLineSameColor && properties.MultiColor)
                DrawMultiColorLine(g, linePoints, properties);
            else
                DrawLine(g, tmpPen, linePoints, properties);

            for (int i = 0; i < data.Length; i++)
            {
                DataPoint drawUnit = DataPointLabel.GetDataPoint(seriesNumber, i);

                if (!drawUnit.IsEmpty)
                {
                    HitTestInfo info = new HitTestInfo();
                    GraphicsPath graphic = new GraphicsPath();
                    graphic.AddEllipse(new RectangleF(data[i].X - 10, data[i].Y - 10, 20, 20));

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
        /// Draws the line once per category, clipped to the band from that category's point to
        /// the next one, in that category's palette color.
        /// </summary>
        private void DrawMultiColorLine(Graphics g, PointF[] data, MultipleProperties properties)
        {
            RectangleF realBound = Plot.ViewportBound;
            Pen tmpPen = new Pen(BaseChartStyle.ForeColor, properties.Tickness);

            for (int i = 0; i < data.Length - 1; i++)
            {
                float top = Math.Min(data[i].Y, data[i + 1].Y);
                RectangleF currentWindow = new RectangleF(realBound.X, top,
                    realBound.Width, Math.Abs(data[i + 1].Y - data[i].Y));

                Region currentDraw = new Region(currentWindow);
                currentDraw.Intersect(realBound);

                GraphicsContainer graphContainer = g.BeginContainer();
                g.Clip = currentDraw;

                g.SmoothingMode = SmoothingMode;
                g.TextRenderingHint = TextSmoothing;

                tmpPen.Color = GetStyleColor(i);
                DrawLine(g, tmpPen, data, properties);

                g.EndContainer(graphContainer);
                currentDraw.Dispose();
            }
            tmpPen.Dispose();
        }

        private void Draw2DBarSeries(System.Drawing.Graphics g,
            PointF[] baseData,
            PointF[] data,
            int seriesNumber,
            Color seriesColor,
            MultipleProperties properties)
        {
            RectangleF tmpRect = Rectangle.Empty;
            float barHeight = BarHeight(data, 0);

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].Y >= Plot.ViewportBound.Top && data[i].Y <= Plot.ViewportBound.Bottom)
                {
                    barHeight = BarHeight(data, i);
                    tmpRect = MakeBar(baseData[i], data[i], properties.BarSpacing, barHeight);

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
                                    g.FillRectangle(fillBrush, tmpRect);
                                    fillBrush.Dispose();
                                }
                            }

                            if (properties.CylinderBar)
                                Draw2DCylinderShadow(g, tmpRect, false);
                        }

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

        /// <summary>
        /// The screen distance between two categories next to point i.
        /// </summary>
        private float BarHeight(PointF[] data, int i)
        {
            if (data.Length > 1)
            {
                if (i == 0)
                    return Math.Abs(data[1].Y - data[0].Y);
                return Math.Abs(data[i].Y - data[i - 1].Y);
            }
            return Math.Abs(Plot.World2Screen(0, 1).Y - Plot.World2Screen(0, 0).Y);
        }

        private void FillMultiColorBar(System.Drawing.Graphics g, int indexofValue, RectangleF bar)
        {
            Color seriesColor = GetStyleColor(indexofValue);

            SolidBrush tmpBrush = new SolidBrush(seriesColor);

            g.FillRectangle(tmpBrush, bar);
            tmpBrush.Dispose();
        }

        /// <summary>
        /// A bar from the base point to the bar point, centred on the bar point's category and
        /// as high as the category distance less the bar spacing.
        /// </summary>
        private RectangleF MakeBar(PointF basePoint, PointF barpoint, int spacing, float barHeight)
        {
            float factor = (100 - spacing - 1) / 200.0f;

            float rectTop = (barpoint.Y - factor * barHeight);
            float rectLeft = (float)Math.Min(barpoint.X, basePoint.X);

            float rectHeight = factor * 2f * barHeight;
            float rectWidth = (float)Math.Abs(barpoint.X - basePoint.X);

            return new RectangleF(rectLeft, rectTop,
                rectWidth, rectHeight);
        }

        #endregion

        #endregion

        #region 2.5 D Rendering
        protected override void RenderView3D(System.Drawing.Graphics g, Plot plot)
        {
            Graphics2D graph2D = plot as Graphics2D;
            graph2D.Clipping = false;

            PointF[] previous = null;
            int drawn = 0;
            ForEachSeries(plot, delegate(PointF[] points, object[] data, int seriesNumber, int c)
            {
                PointF[] basePoints = BaseChartStyle.Cluster ? ZeroLine(points) : BaseLine(previous, points, drawn);

                UpdateView3DMultipleChartDataPoint(points, data, seriesNumber, c);

                DrawView3DSeries(g, basePoints, points, c, GetStyleColor(c), Series[c]);

                previous = points;
                drawn++;
            });
        }

        #region View3D Series
        /// <summary>
        /// The depth slice of a series: the whole depth for one series or without cluster, else
        /// its own band, the first series in front.
        /// </summary>
        private void GetZOrder(int numofSeries, out float seriesfromZOrder, out float seriestoZOrder, out float lineTick)
        {
            int seriesCount = Math.Max(BaseChartStyle.Series.Count, 1);
            lineTick = (100 / seriesCount) * 0.1f;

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
        }

        private void DrawView3DSeries(Graphics g, PointF[] baseData, PointF[] data,
            int seriesNumber, Color seriesColor, MultipleProperties properties)
        {
            if (data.Length < 1)
                return;

            switch (properties.Chart)
            {
                case MultipleChartType.Line:
                    DrawView3DLineSeries(g, seriesNumber, data, seriesColor, properties);
                    break;
                case MultipleChartType.Bar:
                    DrawView3DBarSeries(g, baseData, data, seriesNumber, seriesColor, properties);
                    break;
                case MultipleChartType.Area:
                    DrawView3DAreaSeries(g, baseData, data, seriesNumber, seriesColor, properties);
                    break;
            }
        }

        private void DrawView3DLineSeries(Graphics g, int numofSeries, PointF[] data, Color seriesColor, MultipleProperties properties)
        {
            if (data.Length < 2)
                return;

            Graphics2D graph2D = Plot as Graphics2D;

            float seriesfromZOrder, seriestoZOrder, lineTick;
            GetZOrder(numofSeries, out seriesfromZOrder, out seriestoZOrder, out lineTick);

            PointF[] linePoints = data;
            if (properties.LineType == LineSeriesType.StepLine)
                linePoints = MakeStepPoints(data);

            if (BaseChartStyle.ColorPalette.Wireframe)
            {
                Pen tmpPen = new Pen(BaseChartStyle.ForeColor);

                if (properties.LineType == LineSeriesType.Curved)
                    graph2D.DrawPerspectiveCurves(g, tmpPen, data, properties.Tension / 100f,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick);
                else
                    graph2D.DrawPerspectiveLines(g, tmpPen, linePoints,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick);

                tmpPen.Dispose();
            }
            else if (properties.LineType == LineSeriesType.Curved)
            {
                if (properties.MultiColor)
                    graph2D.FillPerspectiveCurves(g, data, properties.Tension / 100f,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                        BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor,
                        BaseChartStyle.ColorPalette.Palettes);
                else if (properties.FillStyle.IsDraw)
                    graph2D.FillPerspectiveCurves(g, data, properties.Tension / 100f,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder, properties.FillStyle);
                else
                    graph2D.FillPerspectiveCurves(g, data, properties.Tension / 100f,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                        BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor, seriesColor);
            }
            else
            {
                if (properties.MultiColor)
                    graph2D.FillPerspectiveLines(g, linePoints,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                        BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor,
                        BaseChartStyle.ColorPalette.Palettes);
                else if (properties.FillStyle.IsDraw)
                    graph2D.FillPerspectiveLines(g, linePoints,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, properties.FillStyle);
                else
                    graph2D.FillPerspectiveLines(g, linePoints,
                        BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                        BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor, seriesColor);
            }

            for (int i = 0; i < data.Length - 1; i++)
            {
                DataPoint dataValue = this.DataPointLabel.GetDataPoint(numofSeries, i);
                HitTestInfo info = new HitTestInfo();
                if (properties.LineType == LineSeriesType.Curved)
                    info.SetRegion(graph2D.GetView3DCurvedSegment(data, properties.Tension / 100f, BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, i));
                else
                    info.SetRegion(graph2D.GetView3DLineSegment(data, BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, i));
                info.ColumnNumber = dataValue.ColumnNumber;
                info.RowNumber = dataValue.RowNumber;
                info.ColumnLabel = dataValue.ColumnLabel;
                info.RowLabel = dataValue.RowLabel;
                info.Value = dataValue.Value;
                this.ChartHitTest.Add(info);
            }
        }

        private void DrawView3DBarSeries(Graphics g,
            PointF[] baseData,
            PointF[] data,
            int numofSeries,
            Color seriesColor,
            MultipleProperties properties)
        {
            Graphics2D graph2D = Plot as Graphics2D;

            float seriesfromZOrder, seriestoZOrder, lineTick;
            GetZOrder(numofSeries, out seriesfromZOrder, out seriestoZOrder, out lineTick);

            Pen borderPen = null;

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].Y < Plot.ViewportBound.Top || data[i].Y > Plot.ViewportBound.Bottom)
                    continue;

                RectangleF tmpRect = MakeBar(baseData[i], data[i], properties.BarSpacing, BarHeight(data, i));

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
                    else if (!properties.MultiColor && properties.FillStyle.IsDraw)
                    {
                        if (properties.CylinderBar)
                            graph2D.FillCylinder(g, properties.FillStyle, tmpRect, seriesfromZOrder,
                                seriestoZOrder - lineTick, BaseChartStyle.Depth);
                        else
                            graph2D.FillPerspectiveBox(g, properties.FillStyle, tmpRect, seriesfromZOrder,
                                seriestoZOrder - lineTick, BaseChartStyle.Depth);
                    }
                    else
                    {
                        Color color = properties.MultiColor ? GetStyleColor(i) : seriesColor;
                        if (properties.CylinderBar)
                            graph2D.FillCylinder(g, tmpRect, seriesfromZOrder,
                                seriestoZOrder - lineTick, BaseChartStyle.Depth,
                                color, BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor);
                        else
                            graph2D.FillPerspectiveBox(g, tmpRect, seriesfromZOrder,
                                seriestoZOrder - lineTick, BaseChartStyle.Depth,
                                color, BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor);
                    }
                }
            }

            if (borderPen != null)
                borderPen.Dispose();
        }

        private void DrawView3DAreaSeries(Graphics g, PointF[] baseData, PointF[] data,
            int numofSeries, Color seriesColor, MultipleProperties properties)
        {
            if (data.Length < 2)
                return;

            Graphics2D graph2D = Plot as Graphics2D;

            float seriesfromZOrder, seriestoZOrder, lineTick;
            GetZOrder(numofSeries, out seriesfromZOrder, out seriestoZOrder, out lineTick);

            if (BaseChartStyle.ColorPalette.Wireframe)
            {
                Pen tmpPen = new Pen(BaseChartStyle.ForeColor);
                graph2D.Draw2SidePerspectiveArea(g, tmpPen, baseData, data,
                    BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick);
                tmpPen.Dispose();
            }
            else if (properties.MultiColor)
                graph2D.Fill2SidePerspectiveArea(g,
                    baseData, data,
                    BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                    BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor,
                    BaseChartStyle.ColorPalette.Alpha, BaseChartStyle.ColorPalette.Palettes);
            else if (properties.FillStyle.IsDraw)
                graph2D.Fill2SidePerspectiveArea(g,
                    baseData, data,
                    BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, properties.FillStyle);
            else
                graph2D.Fill2SidePerspectiveArea(g,
                    baseData, data,
                    BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick,
                    BaseChartStyle.ForeColor, BaseChartStyle.OutLineSameColor,
                    BaseChartStyle.ColorPalette.Alpha, seriesColor);

            for (int i = 0; i < data.Length - 1; i++)
                UpdateToolTip(graph2D.GetView3DAreaSegment(data, baseData,
                    BaseChartStyle.Depth, seriesfromZOrder, seriestoZOrder - lineTick, i),
                    numofSeries, i);
        }

        #endregion

        #endregion

        #region Real 3D Rendering
        protected override void Render3D(System.Drawing.Graphics g, Plot plot)
        {
            object[] data;
            Point3DF[] points;
            int seriesNumber;

            if (BaseChartStyle.MultiDataBinding)
            {
                for (int h = 0; h < Series.Count; h++)
                {
                    if (Series[h].Data != null && Series[h].Data.Count > 0)
                    {
                        data = Series[h].InnerData;
                        points = MakeReal3DPoints(data, h);

                        UpdateReal3DMultipleChartDataPoint(points, data, h);

                        DrawReal3DSeries(g, points, h, GetStyleColor(h), Series[h]);
                    }
                }
            }
            else
            {
                if (datapoint == null)
                    MapData();

                if (datapoint == null)
                    return;

                int rowCount = datapoint.GetLength(0);
                int colCount = datapoint.GetLength(1);

                for (int c = 0; c < Series.Count; c++)
                {
                    if (Series[c].MapDataSeries.Equals("Auto"))
                        seriesNumber = c;
                    else
                        seriesNumber = int.Parse(Series[c].MapDataSeries);

                    if (seriesNumber < rowCount)
                    {
                        data = new object[colCount];
                        for (int i = 0; i < colCount; i++)
                            data[i] = datapoint[seriesNumber, i];

                        points = MakeReal3DPoints(data, seriesNumber);

                        UpdateReal3DMultipleChartDataPoint(points, data, c);

                        DrawReal3DSeries(g, points, seriesNumber, GetStyleColor(c), Series[c]);
                    }
                }
            }
        }

        /// <summary>
        /// Values on X, the series on Y (all on one row without cluster), categories on Z.
        /// </summary>
        private Point3DF[] MakeReal3DPoints(object[] data, int seriesNumber)
        {
            Point3DF[] points = new Point3DF[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                points[i] = new Point3DF(
                    (float)XAxis.MapValue((double)data[i]),
                    BaseChartStyle.Cluster ? (float)YAxis.MapValue(seriesNumber) : 0,
                    (float)ZAxis.MapValue(i));
            }
            return points;
        }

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

        private void DrawReal3DAreaSeries(Graphics g, Point3DF[] data, int seriesNumber, Color seriesColor, MultipleProperties properties)
        {
            Graphics3D graph3D = Plot as Graphics3D;

            int count = data.Length;
            Point3DF[] zeroXPoints = new Point3DF[count];
            for (int i = 0; i < count; i++)
                zeroXPoints[i] = new Point3DF((float)XAxis.MapValue(0), data[i].Y, data[i].Z);

            Color color;
            Color realColor;

            color = realColor = seriesColor;
            if (BaseChartStyle.OutLineSameColor)
                color = BaseChartStyle.ForeColor;

            for (int i = 0; i < count - 1; i++)
            {
                if (properties.MultiColor)
                    realColor = GetStyleColor(i);

                Object3D drawObject = new Shape(data, zeroXPoints,
                    0.9f, properties.Tension / 100f, properties.CurvedArea,
                    false, i);

                drawObject.FillColor = realColor;
                drawObject.EdgeColor = color;

                graph3D.ComplexType = true;

                graph3D.DrawObject3D(g, drawObject, BaseChartStyle.ColorPalette.Wireframe);

                UpdateToolTip(graph3D.GetObject3DPath(drawObject), seriesNumber, i);
            }
        }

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

                if (properties.LineType == LineSeriesType.StepLine)
                {
                    // keep the value down to the next category, then move to the next value
                    Point3DF corner = new Point3DF(data[i].X, data[i].Y, data[i + 1].Z);
                    Draw3DLine(g, graph3D, realColor, color,
                        data[i], corner, lineTick, 0.9f, seriesNumber, i);
                    Draw3DLine(g, graph3D, realColor, color,
                        corner, data[i + 1], lineTick, 0.9f, seriesNumber, i);
                }
                else if (properties.LineType == LineSeriesType.Curved)
                    Draw3DCurveSeries(g, graph3D, realColor, color,
                        data, properties.Tension / 100f, 0.9f, seriesNumber, i);
                else
                    Draw3DLine(g, graph3D, realColor, color,
                        data[i], data[i + 1], lineTick, 0.9f, seriesNumber, i);
            }
        }

        private void DrawReal3DBarSeries(Graphics g, Point3DF[] data, int seriesNumber, Color seriesColor, MultipleProperties properties)
        {
            Graphics3D graph3D = Plot as Graphics3D;

            Point3DF point;
            Object3D barObj;

            float width = 1f;
            float factor = (100 - properties.BarSpacing - 1) / 200.0f;
            float barWidth = factor * width;
            float zero = (float)XAxis.MapValue(0);

            for (int i = 0; i < data.Length; i++)
            {
                if (properties.CylinderBar)
                {
                    point = new Point3DF
                        ((float)Math.Min(zero, data[i].X), data[i].Y + 0.5f, data[i].Z);

                    barObj = new HCylinder(point,
                        (float)Math.Abs(data[i].X - zero), barWidth, 30);
                }
                else
                {
                    point = new Point3DF
                        ((float)Math.Min(zero, data[i].X), data[i].Y + 0.05f, data[i].Z - barWidth);

                    barObj = new Cube(new Box3D(point,
                        (float)Math.Abs(data[i].X - zero), 0.9f,
                        barWidth * 2));
                }

                graph3D.ComplexType = true;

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

                if (BaseChartStyle.OutLineSameColor)
                    barObj.EdgeColor = Style.ForeColor;

                graph3D.DrawObject3D(g, barObj, BaseChartStyle.ColorPalette.Wireframe,
                    BaseChartStyle.OutLineSameColor, true);

                UpdateToolTip(graph3D.GetObject3DPath(barObj), seriesNumber, i);
            }
        }

        #endregion

        #region Legend Info

        protected override LegendItemsEventArgs GetPrimaryLegendItems()
        {
            if (BaseChartStyle.Series == null)
                return null;

            LegendItemsEventArgs legenditems = new LegendItemsEventArgs();

            for (int forcounter = 0; forcounter < BaseChartStyle.Series.Count; forcounter++)
            {
                LegendItem tmpItem = new LegendItem();

                tmpItem.Text = BaseChartStyle.Series[forcounter].Name;

                switch (BaseChartStyle.Series[forcounter].Chart)
                {
                    case MultipleChartType.Bar:
                    case MultipleChartType.Area:
                        tmpItem.Symbol = LegendSymbol.Square;
                        break;
                    case MultipleChartType.Line:
                        tmpItem.Symbol = LegendSymbol.Line;
                        break;
                }

                tmpItem.SymbolColors = new Color[] { GetStyleColor(forcounter) };

                if (BaseChartStyle.Series[forcounter].ShowMarker && IsView2D())
                    tmpItem.MarkerType = BaseChartStyle.Series[forcounter].MarkerType.ToString();

                if (BaseChartStyle.Series[forcounter].MultiColor)
                    tmpItem.SymbolColors = BaseChartStyle.ColorPalette.Palettes;
                else if (BaseChartStyle.Series[forcounter].FillStyle.IsDraw)
                    tmpItem.BackgroundFillObject = BaseChartStyle.Series[forcounter].FillStyle.FillObject;

                legenditems.Items.Add(tmpItem);
            }

            return legenditems;
        }

        #endregion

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
        /// Fits the axes to the data before drawing: the value range (on X, or on Z in the real
        /// 3D view where X holds the values too) and the category range on Y (Z in real 3D).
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
                double maxS = 0, minS = 0, value = 0;
                int maxCategoryCount = 2;

                for (int i = 0; i < Series.Count; i++)
                {
                    if (isStacked && !IsReal3D())
                    {
                        minS += Series[i].Data.Min;
                        maxS += Series[i].Data.Max;
                    }
                    else
                    {
                        value = Series[i].Data.Min;
                        if (value < minS)
                            minS = value;
                        value = Series[i].Data.Max;
                        if (value > maxS)
                            maxS = value;
                    }

                    if (Series[i].Data.Count > maxCategoryCount)
                        maxCategoryCount = Series[i].Data.Count;
                }

                if (maxS == 0 && minS == 0)
                    maxS = 5;

                if (isStacked && minS > 0)
                    minS = 0;

                if (XAxisStyle.ScaleType == AxisScaleTypes.Auto)
                {
                    right = (float)maxS;
                    left = (float)minS;
                    change = true;
                }

                if (IsReal3D())
                {
                    if (YAxisStyle.ScaleType == AxisScaleTypes.Auto)
                    {
                        bottom = SeriesCount;
                        top = 0;
                    }

                    if (ZAxisStyle.ScaleType == AxisScaleTypes.Auto)
                    {
                        zbottom = maxCategoryCount - 1;
                        zfloat = 0;
                    }

                    change = true;
                }
                else if (YAxisStyle.ScaleType == AxisScaleTypes.Auto)
                {
                    bottom = maxCategoryCount - 1;
                    top = 0;
                    change = true;
                }

                CategoryCount = maxCategoryCount;
            }
            else
            {
                CategoryCount = (int)OriginalDataRange.Height + 1;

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
                    if (YAxisStyle.ScaleType == AxisScaleTypes.Auto)
                    {
                        if (CurrentDataRange.Height != OriginalDataRange.Height)
                        {
                            bottom = OriginalDataRange.Bottom;
                            top = OriginalDataRange.Top;
                            change = true;
                        }
                    }

                    if (isStacked)
                    {
                        if (XAxisStyle.ScaleType == AxisScaleTypes.Auto
                            || CurrentDataRange.Width < OriginalDataRange.Width)
                        {
                            right = (float)singleStackedMax;
                            left = 0;

                            change = true;
                        }
                    }
                    else if (XAxisStyle.ScaleType == AxisScaleTypes.Auto)
                    {
                        if (CurrentDataRange.Width != OriginalDataRange.Width)
                        {
                            right = OriginalDataRange.Right;
                            left = OriginalDataRange.Left;
                            change = true;
                        }
                    }
                }
            }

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

        protected override void Pre_Layout()
        {
        }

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

        protected override RectangleF InitializeDataRange(IValdezoData data)
        {
            RectangleF rect;

            double minData = data.GetDataMin();
            singleStackedMax = GetDataMaximum(data);

            SeriesCount = 1;

            if (minData < 0)
                rect = new RectangleF((float)data.GetDataMin(), 0, (float)data.GetDataMax() - (float)data.GetDataMin(), data.GetRowCount() - 1);
            else
                rect = new RectangleF(0, 0, (float)data.GetDataMax(), data.GetRowCount() - 1);

            return rect;
        }

        protected override void InitializeAxisDataRange(RectangleF dataRange)
        {
            base.InitializeAxisDataRange (dataRange);

            XAxis.LabelType = AxisLabelTypes.ValueLabel;
            YAxis.LabelType = AxisLabelTypes.NumericLabel;
            ZAxis.LabelType = AxisLabelTypes.NumericLabel;
        }

        protected override void Pre_AxisProperties()
        {
            YAxisStyle.FitBorder = false;
        }

        protected override void PreYAxis3D()
        {
            YAxisStyle.FitBorder = true;
        }

        protected override void PreZAxis3D()
        {
            ZAxisStyle.FitBorder = false;
            ZAxis.LabelType = AxisLabelTypes.NumericLabel;
        }

        protected override void PreAxis2D(RectangleF oldOrigin)
        {
            base.PreAxis2D(oldOrigin);
            YAxisStyle.FitBorder = false;
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Maps a value on the value axis the series names: an additional axis, else X.
        /// </summary>
        private float CheckValueRef(string refAxisName, double dataValue)
        {
            for (int i = 0; i < AdditionalAxis.Count; i++)
            {
                if (refAxisName.Equals(AdditionalAxis[i].Name))
                    return (float)AdditionalAxis[i].MapValue(dataValue);
            }

            return (float)XAxis.MapValue(dataValue);
        }

        /// <summary>
        /// Maps a category on the label axis the series names: an additional axis, else Y.
        /// </summary>
        private float CheckLabelRef(string refAxisName, double dataValue)
        {
            for (int i = 0; i < AdditionalAxis.Count; i++)
            {
                if (refAxisName.Equals(AdditionalAxis[i].Name))
                    return (float)AdditionalAxis[i].MapValue(dataValue);
            }

            return (float)YAxis.MapValue(dataValue);
        }
        #endregion

        #region Supported Methods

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
        private void MultipleChart_ClusterChanged(object sender, EventArgs e)
        {
            WriteLog(" (HorizontrolMultipleChart) MultipleChart_ClusterChanged ");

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

        private void MultipleChart_SeriesChanged(object sender, System.EventArgs e)
        {
            WriteLog(" (HorizontrolMultipleChart) MultipleChart_SeriesChanged ");

            InvalidateLegend();
        }
        #endregion

        #region DataPoints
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

        private void UpdateView3DMultipleChartDataPoint(PointF[] points, object[] data, int columnNumber, int realSeriesNumber)
        {
            if (BaseChartStyle.Cluster)
            {
                if (BaseChartStyle.DataPointLabel.Visible)
                {
                    float seriesfromZOrder, seriestoZOrder, lineTick;
                    GetZOrder(realSeriesNumber, out seriesfromZOrder, out seriestoZOrder, out lineTick);
                    if (BaseChartStyle.Series.Count > 1)
                        seriesfromZOrder += lineTick;

                    SizeF depth = (SizeF)BaseChartStyle.Depth;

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
