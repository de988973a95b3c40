using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Valdezo.Charts;
using Valdezo.Charts.Bar;
using Valdezo.Data.DataSet;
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
    }
}
