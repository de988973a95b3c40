using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Valdezo.Charts;
using Valdezo.Charts.HightLowOpenClose;
using Valdezo.Data.DataSet;
using Valdezo.Glib.Container;
using Valdezo.Glib.Styles;
using Xunit;

namespace Valdezo.Tests
{
    /// <summary>
    /// The three charts ChartFactory creates that were written new: each is drawn from data to
    /// a PNG, and the pixels where the data puts its parts are read back.
    /// </summary>
    public class NewChartsTests
    {
        static Bitmap Draw(BaseChart chart, ChartViews view, string[] rows, string[] columns, double[,] data)
        {
            chart.Size = new Size(600, 400);
            chart.BindData(new AutoDataSet(rows, columns, data).GetValdezoDataSet(), new ValdezoDataLayout());
            ((ChartStyle)chart.Style).View = view;
            MemoryStream png = new MemoryStream();
            chart.ExportImage(png, ImageFormat.Png);
            png.Position = 0;
            return new Bitmap(png);
        }

        static Color At(Bitmap image, BaseChart chart, float x, float y)
        {
            Point p = chart.Plot.World2Screen(x, y);
            return image.GetPixel(p.X, p.Y);
        }

        static bool Same(Color a, Color b)
        {
            return a.R == b.R && a.G == b.G && a.B == b.B;
        }

        [Fact]
        public void VerticalStackedBar100FillsEveryBarToOneHundredPercent()
        {
            BaseChart chart = ChartFactory.MakeChart(ChartTypes.VerticalStackedBar100, true);
            // category A: 1 and 3 (25 % / 75 %), category B: 30 and 10 (75 % / 25 %)
            Bitmap image = Draw(chart, ChartViews.View2D, new[] { "A", "B" }, new[] { "S1", "S2" },
                new double[,] { { 1, 30 }, { 3, 10 } });
            Color first = new DefaultPalette().Palettes[0], second = new DefaultPalette().Palettes[1];

            // categories sit at 1 and 2 on the X axis (FitBorder off)
            Assert.True(Same(first, At(image, chart, 1, 15)));
            Assert.True(Same(second, At(image, chart, 1, 35)));
            Assert.True(Same(second, At(image, chart, 1, 97)));
            Assert.True(Same(first, At(image, chart, 2, 70)));
            Assert.True(Same(second, At(image, chart, 2, 80)));
            Assert.True(Same(second, At(image, chart, 2, 97)));
            image.Dispose();
        }

        [Fact]
        public void CandleStickDrawsGrowthWhiteAndDropInTheCandleColor()
        {
            BaseChart chart = ChartFactory.MakeChart(ChartTypes.CandleStick, true);
            ((ChartStyle)chart.Style).CandleStickProperties.CandleColor = CandleColor.RedWhite;
            // series high, low, open, close; Mon rises 100 -> 108, Tue falls 112 -> 104
            Bitmap image = Draw(chart, ChartViews.View2D, new[] { "Mon", "Tue" }, new[] { "High", "Low", "Open", "Close" },
                new double[,] { { 110, 115 }, { 95, 100 }, { 100, 112 }, { 108, 104 } });

            // between the grid lines, inside the bodies (0.3 to each side of the day)
            Assert.True(Same(Color.White, At(image, chart, 0.9f, 103)));
            Assert.True(Same(Color.Red, At(image, chart, 1.85f, 107)));
            // above the drop body, beside its wick
            Assert.False(Same(Color.Red, At(image, chart, 1.85f, 113)));
            image.Dispose();
        }

        [Fact]
        public void HorizontalMultipleChartGrowsBarsAlongTheValueAxis()
        {
            BaseChart chart = ChartFactory.MakeChart(ChartTypes.HorizontalMultiple, true);
            MultipleProperties bars = new MultipleProperties();
            bars.Name = "Bars";
            bars.Chart = MultipleChartType.Bar;
            ((ChartStyle)chart.Style).Series.Add(bars);
            Bitmap image = Draw(chart, ChartViews.View2D, new[] { "A", "B", "C" }, new[] { "S1" },
                new double[,] { { 40, 10, 25 } });
            Color color = new DefaultPalette().Palettes[0];

            // categories run down the Y axis at 1, 2, 3; values along X
            Assert.True(Same(color, At(image, chart, 35, 1)));
            Assert.True(Same(color, At(image, chart, 5, 2)));
            Assert.False(Same(color, At(image, chart, 20, 2)));
            Assert.True(Same(color, At(image, chart, 20, 3)));
            image.Dispose();
        }
    }
}
