using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Valdezo.Charts;
using Valdezo.Charts.Bar;
using Valdezo.Charts.Line;
using Valdezo.Data.DataSet;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Axis.Label;
using Valdezo.Glib.Container;
using Valdezo.Glib.Styles;
using Xunit;

namespace Valdezo.Tests
{
    /// <summary>
    /// Charts fed with data at the edges (an empty category, all negative, one series)
    /// and the chart's own copy, rebind and export steps.
    /// </summary>
    public class EdgeDataTests
    {
        static BaseChart Bound(ChartTypes type, string[] rows, string[] columns, double[,] data)
        {
            BaseChart chart = ChartFactory.MakeChart(type, true);
            chart.Size = new Size(600, 400);
            ((ChartStyle)chart.Style).ChartType = type;
            chart.BindData(new AutoDataSet(rows, columns, data).GetValdezoDataSet(), new ValdezoDataLayout());
            return chart;
        }

        static bool Same(Color a, Color b)
        {
            return a.R == b.R && a.G == b.G && a.B == b.B;
        }

        [Fact]
        public void StackedArea100LeavesAnAllZeroCategoryEmpty()
        {
            Color top = new DefaultPalette().Palettes[1];
            // category B holds 0 in both series; the categories sit at 0, 1, 2 (FitBorder on)
            BaseChart chart = Bound(ChartTypes.StackedArea100, new[] { "A", "B", "C" }, new[] { "S1", "S2" },
                new double[,] { { 1, 0, 2 }, { 3, 0, 2 } });
            Bitmap image = ChartRenderTests.Render(chart, "StackedArea100_ZeroCategory");
            Point full = chart.Plot.World2Screen(0.1f, 60f);
            Point empty = chart.Plot.World2Screen(1f, 50f);
            Assert.True(Same(top, image.GetPixel(full.X, full.Y)), "category A is not drawn");
            Assert.False(Same(top, image.GetPixel(empty.X, empty.Y)), "the empty category is drawn full");
        }

        [Fact]
        public void OneSeriesBubbleRendersWithoutError()
        {
            // Render fails the test when the chart reports a render error
            ChartRenderTests.Render(Bound(ChartTypes.Bubble, new[] { "A", "B", "C" }, new[] { "S1" },
                new double[,] { { 10, 20, 30 } }), "Bubble_OneSeries");
        }

        [Fact]
        public void AllNegativeBarsGetAValueRangeFromTheMinimumToZero()
        {
            double[,] data = { { -10, -40 }, { -25, -60 } };
            BaseChart horizontal = Bound(ChartTypes.HorizontalBar, new[] { "A", "B" }, new[] { "S1", "S2" }, data);
            Assert.True(horizontal.HorizontalMin <= -60 && horizontal.HorizontalMax >= -1,
                "horizontal range " + horizontal.HorizontalMin + " .. " + horizontal.HorizontalMax);
            BaseChart vertical = Bound(ChartTypes.VerticalBar, new[] { "A", "B" }, new[] { "S1", "S2" }, data);
            Assert.True(vertical.VerticalMin <= -60 && vertical.VerticalMax >= -1,
                "vertical range " + vertical.VerticalMin + " .. " + vertical.VerticalMax);
        }

        [Fact]
        public void AllNegativeScaleGetsValueLabels()
        {
            // the value scale of all-negative data ends at zero, or just below it
            foreach (double stop in new[] { 0.0, -5.0 })
            {
                AxisLabels labels = new NumbericLabelBuilder(new ScaleInfo(AxisScaleTypes.Unit, -60, stop, 10),
                    new AxisStyle(), new RectangleF(0, -60, 10, 60)).GetInstance();
                Assert.Equal(6, labels.Count);
                Assert.Equal(-60.0, (double)labels[labels.Count - 1].Value);
            }
        }

        [Fact]
        public void Real3DCurvedLineAndSmallPieSliceRenderWithoutError()
        {
            // each curve segment ended in a face of no area, whose shading failed
            BaseChart curve = ChartRenderTests.Chart(ChartTypes.Line, ChartViews.Real3D, ChartRenderTests.Data());
            ((ChartStyle)curve.Style).LineProperties.LineSeriesType = LineSeriesType.Curved;
            ChartRenderTests.Render(curve, "Line_Curved_Real3D");

            // a pie slice of two degrees
            BaseChart pie = ChartRenderTests.Chart(ChartTypes.Pie, ChartViews.Real3D,
                new double[,] { { 2, 179, 179 }, { 179, 1, 1 }, { 179, 1, 1 }, { 179, 1, 1 } });
            // the slices after the small one were not drawn (the chart showed an error text instead)
            Bitmap image = ChartRenderTests.Render(pie, "Pie_Real3D_SmallSlice");
            Assert.True(ChartRenderTests.CountPixels(image, c => ChartRenderTests.Coloured(c) && c.G + c.B > 100) > 5000, "slices missing");
        }

        [Fact]
        public void ChartDataAssignedWithoutLayoutIsShown()
        {
            BaseChart chart = ChartFactory.MakeChart(ChartTypes.VerticalBar, true);
            chart.Size = new Size(400, 300);
            chart.ChartData = new AutoDataSet(new[] { "S1", "S2", "S3" }, new[] { "A", "B", "C", "D" }, ChartRenderTests.Data()).GetValdezoDataSet();
            Assert.Equal(60f, chart.VerticalMax);
        }

        [Fact]
        public void ExportImageReplacesAnEarlierExport()
        {
            BaseChart chart = ChartRenderTests.Chart(ChartTypes.VerticalBar, ChartViews.View2D, ChartRenderTests.Data());
            string file = Path.Combine(Path.GetTempPath(), "valdezo-tests-export.png");
            File.Delete(file);
            try
            {
                chart.ExportImage(file, ImageFormat.Png);
                chart.ExportImage(file, ImageFormat.Png);
                using (Bitmap image = new Bitmap(file))
                    Assert.Equal(new Size(400, 300), image.Size);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TwoPointCurvedStackedAreaRendersIn3D()
        {
            // two categories are the fewest a curved series takes
            double[,] data = { { 10, 30 }, { 40, 20 } };
            BaseChart area = Bound(ChartTypes.Area, new[] { "A", "B" }, new[] { "S1", "S2" }, data);
            ((ChartStyle)area.Style).View = ChartViews.View3D;
            ((ChartStyle)area.Style).AreaProperties.Stacked = true;
            ((ChartStyle)area.Style).AreaProperties.Curved = true;
            ChartRenderTests.Render(area, "Area_TwoPointCurved3D");
        }

        [Fact]
        public void BarPropertiesCloneCopiesTheSeriesStyles()
        {
            BaseChart chart = ChartRenderTests.Chart(ChartTypes.VerticalBar, ChartViews.View2D, ChartRenderTests.Data());
            BarProperties source = ((ChartStyle)chart.Style).BarProperties;
            source.Series = true;
            int count = source.SeriesStyle.Count;
            Assert.True(count > 0);

            BarProperties copy = new BarProperties();
            Assert.True(copy.Clone(source));
            Assert.Equal(count, copy.SeriesStyle.Count);
            // a second copy replaces the styles of the first
            Assert.True(copy.Clone(source));
            Assert.Equal(count, copy.SeriesStyle.Count);
        }

        [Fact]
        public void OneCategoryMultipleChartRendersWithoutError()
        {
            // one category: a bar (2D and 2.5D) and a multicolor line (2D) took their width from a second point
            foreach (ChartViews view in new[] { ChartViews.View2D, ChartViews.View3D })
            {
                BaseChart chart = ChartFactory.MakeChart(ChartTypes.Multiple, true);
                chart.Size = new Size(400, 300);
                ChartStyle style = (ChartStyle)chart.Style;
                style.ChartType = ChartTypes.Multiple;
                style.View = view;
                MultipleProperties bar = new MultipleProperties();
                bar.Chart = MultipleChartType.Bar;
                style.Series.Add(bar);
                if (view == ChartViews.View2D)
                {
                    MultipleProperties line = new MultipleProperties();
                    line.Chart = MultipleChartType.Line;
                    line.MultiColor = true;
                    style.Series.Add(line);
                }
                chart.BindData(new AutoDataSet(new[] { "A" }, new[] { "S1", "S2" }, new double[,] { { 10 }, { 30 } })
                    .GetValdezoDataSet(), new ValdezoDataLayout());
                ChartRenderTests.Render(chart, "Multiple_OneCategory_" + view);
            }
        }

        [Fact]
        public void PieTakesColorsBeforeItsData()
        {
            // the order the Pie class's own example uses
            Valdezo.Charts.Pie.Pie pie = new Valdezo.Charts.Pie.Pie(new RectangleF(10, 10, 400, 400));
            pie.SetColors(new[] { Color.IndianRed, Color.LightBlue });
            pie.ManipulateData(new[] { "Winter", "Spring" }, new double[] { 23, 5 });
            Assert.Equal(2, pie.Pieces.Count);
        }

        [Fact]
        public void ScatterRangeCoversEverySeries()
        {
            // two series (X1, Y1) and (X2, Y2); the second lies further out on both axes
            BaseChart chart = Bound(ChartTypes.Scatter, new[] { "A", "B" }, new[] { "X1", "Y1", "X2", "Y2" },
                new double[,] { { 1, 2 }, { 2, 3 }, { 30, 35 }, { 40, 45 } });
            Assert.True(chart.HorizontalMax >= 35 && chart.VerticalMax >= 45,
                "range " + chart.HorizontalMax + " x " + chart.VerticalMax);
        }

        [Fact]
        public void OneDimensionalArrayBuiltAsMultiKeepsItsValues()
        {
            object source = new double[] { 4, 7, 9 };
            ArrayBuilder builder = new ArrayBuilder();
            builder.BuildValdezoDataSet("multi", ref source);
            ValdezoDataSet data = builder.GetValdezoDataSet();
            Assert.Equal(1, data.GetColumnCount());
            Assert.Equal(3, data.GetRowCount());
            Assert.Equal(9, data.GetValue(0, 2));
        }

        [Fact]
        public void TablesWithARowLabelColumnKeepTheLabelOutOfTheValues()
        {
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("Year", typeof(int));
            table.Columns.Add("S1", typeof(double));
            table.Columns.Add("S2", typeof(double));
            table.Rows.Add(2001, 1, 3);
            table.Rows.Add(2002, 5, 2);
            System.Data.DataSet source = new System.Data.DataSet();
            source.Tables.Add(table);

            ValdezoMultiDataSet multi = new ValdezoMultiDataSet();
            multi.DataSetBucket = source;
            Assert.Equal(5, multi.GetDataMax());
            Assert.Equal(3, multi.GetDataMaxRow(0));

            System.Data.DataTable single = new System.Data.DataTable();
            single.Columns.Add("Month", typeof(string));
            single.Columns.Add("Value", typeof(double));
            single.Rows.Add("Jan", 8);
            System.Data.DataSet singleSource = new System.Data.DataSet();
            singleSource.Tables.Add(single);
            ValdezoSingleDataSet one = new ValdezoSingleDataSet();
            one.DataSetBucket = singleSource;
            Assert.Equal(8, one.GetValue(0, 0));
        }

        [Fact]
        public void ThreeDViewsAndTwoSidedOutlinesTakeTheGivenSizes()
        {
            // the view keeps the angles and zoom it is made with, under its own style name
            Valdezo.Glib.Drawing.Real3DView view = new Valdezo.Glib.Drawing.Real3DView(10, 20, 30);
            Assert.Equal(new object[] { "Real3DView", 10, 20, 30 }, new object[] { view.XmlName, view.Horizontal_Rotate, view.Vertical_Rotate, view.RealCamera });

            // a Y range of 50..150 keeps its height of 100 in the fixed bound
            Valdezo.Glib.Drawing.Drawing3D.Graphics3D plot3D = new Valdezo.Glib.Drawing.Drawing3D.Graphics3D(new Rectangle(0, 0, 200, 200));
            plot3D.SetWorld3DBound(0, 10, 50, 150, 0, 5);
            Valdezo.Glib.Drawing.Drawing3D.Box3D inner = (Valdezo.Glib.Drawing.Drawing3D.Box3D)typeof(Valdezo.Glib.Drawing.Drawing3D.Graphics3D)
                .GetProperty("InternalWorld3DBound", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(plot3D);
            Assert.Equal(150f, inner.Bottom);

            // an outline from Z order 0 to 50 puts its back half the depth (20, 20) behind the front
            using (Bitmap canvas = new Bitmap(120, 100))
            using (Graphics g = Graphics.FromImage(canvas))
            using (Pen pen = new Pen(Color.Black))
            {
                g.Clear(Color.White);
                new Valdezo.Glib.Drawing.Drawing2D.Graphics2D(new Rectangle(0, 0, 120, 100)).Draw2SidePerspectiveArea(g, pen,
                    new[] { new PointF(10, 60), new PointF(50, 60) }, new[] { new PointF(10, 40), new PointF(50, 40) }, new Size(40, 40), 0, 50);
                Assert.True(Same(Color.Black, canvas.GetPixel(60, 40)), "the back bottom edge is not at half the depth");
                Assert.True(Same(Color.White, canvas.GetPixel(85, 5)), "the back is drawn at the full depth");
            }
        }

        // Drags the guide line of a new 20-category bar chart with focus on both axes and returns the world area it reports.
        static Rectangle DraggedFocus(Point from, Point to)
        {
            BaseChart chart = ChartFactory.MakeChart(ChartTypes.VerticalBar, false);
            chart.Size = new Size(600, 400);
            ((ChartStyle)chart.Style).Focus.X = true;
            ((ChartStyle)chart.Style).Focus.Y = true;
            string[] columns = new string[20];
            double[,] data = new double[20, 1];
            for (int i = 0; i < 20; i++)
            {
                columns[i] = "C" + i;
                data[i, 0] = i * 5;
            }
            chart.BindData(new AutoDataSet(new[] { "S1" }, columns, data).GetValdezoDataSet(), new ValdezoDataLayout());
            ChartRenderTests.Render(chart, "VerticalBar_Focus");
            Rectangle focus = Rectangle.Empty;
            chart.GuideLine.FocusChanged += (sender, e) => focus = e.WorldValue;
            chart.GuideLine.MouseDown(chart, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, from.X, from.Y, 0));
            chart.GuideLine.MouseMove(chart, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 0, to.X, to.Y, 0));
            chart.GuideLine.MouseUp(chart, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, to.X, to.Y, 0));
            return focus;
        }

        [Fact]
        public void FocusDraggedUpAndLeftGivesTheSameWorldAreaAsDownAndRight()
        {
            Rectangle downRight = DraggedFocus(new Point(200, 150), new Point(400, 300));
            Assert.NotEqual(0, downRight.Height);
            Assert.Equal(downRight, DraggedFocus(new Point(400, 300), new Point(200, 150)));
        }
    }
}
