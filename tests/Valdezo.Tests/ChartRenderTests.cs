using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Valdezo.Charts;
using Valdezo.Data.DataSet;
using Valdezo.Elements.Markers;
using Valdezo.Glib.Container;
using Valdezo.Glib.Styles;
using Xunit;

namespace Valdezo.Tests
{
    public class ChartRenderTests
    {
        // Four categories (first index) of three series (second index), as AutoDataSet takes them.
        internal static double[,] Data()
        {
            return new double[,] { { 10, 30, 45 }, { 40, 20, 35 }, { 25, 50, 20 }, { 60, 15, 40 } };
        }

        internal static BaseChart Chart(ChartTypes type, ChartViews view, double[,] data)
        {
            BaseChart chart = ChartFactory.MakeChart(type, true);
            chart.Size = new Size(400, 300);
            ChartStyle style = (ChartStyle)chart.Style;
            style.ChartType = type;
            style.View = view;
            if (type == ChartTypes.Multiple || type == ChartTypes.HorizontalMultiple)
            {
                foreach (MultipleChartType series in new[] { MultipleChartType.Bar, MultipleChartType.Line, MultipleChartType.Area })
                {
                    MultipleProperties p = new MultipleProperties();
                    p.Chart = series;
                    style.Series.Add(p);
                }
            }
            AutoDataSet auto = new AutoDataSet(new[] { "S1", "S2", "S3" }, new[] { "A", "B", "C", "D" }, data);
            chart.BindData(auto.GetValdezoDataSet(), new ValdezoDataLayout());
            return chart;
        }

        // Draws the chart as the web control does (BaseChart.Draw), saves it as PNG and reads it back.
        internal static Bitmap Render(BaseChart chart, string name)
        {
            Exception error = null;
            chart.OnChartRenderError += delegate (object sender, Exception ex) { error = ex; };
            MemoryStream png = new MemoryStream();
            using (Bitmap canvas = new Bitmap(chart.Width, chart.Height))
            {
                using (Graphics g = Graphics.FromImage(canvas))
                {
                    g.Clear(Color.White);
                    chart.Draw(g);
                }
                canvas.Save(png, ImageFormat.Png);
            }
            Assert.True(error == null, name + ": " + error);
            string dir = Path.Combine(Path.GetTempPath(), "valdezo-tests");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, name + ".png"), png.ToArray());
            png.Position = 0;
            return new Bitmap(png);
        }

        internal static int CountPixels(Bitmap image, Func<Color, bool> match)
        {
            int n = 0;
            for (int x = 0; x < image.Width; x++)
                for (int y = 0; y < image.Height; y++)
                    if (match(image.GetPixel(x, y)))
                        n++;
            return n;
        }

        private static List<int> SeriesAreas(Bitmap image)
        {
            List<int> areas = new List<int>();
            foreach (Color colour in new[] { Color.ForestGreen, Color.Gold, Color.BlueViolet, Color.Tomato, Color.FromArgb(240, 245, 52) })
            {
                int n = CountPixels(image, c => c.ToArgb() == colour.ToArgb());
                if (n > 0)
                    areas.Add(n);
            }
            areas.Sort();
            return areas;
        }

        internal static bool Coloured(Color c)
        {
            return Math.Max(c.R, Math.Max(c.G, c.B)) - Math.Min(c.R, Math.Min(c.G, c.B)) > 40;
        }

        internal static bool SameImage(Bitmap a, Bitmap b)
        {
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                        return false;
            return true;
        }

        public static IEnumerable<object[]> Offered()
        {
            foreach (ChartTypes type in Enum.GetValues(typeof(ChartTypes)))
            {
                if (type == ChartTypes.Surface)
                {
                    // a surface is drawn in Real3D only (its PreRender sets that view)
                    yield return new object[] { type, ChartViews.Real3D };
                    continue;
                }
                if (type == ChartTypes.HighLowOpenClose || type == ChartTypes.CandleStick)
                {
                    // the financial charts have neither a perspective nor a real 3D view
                    yield return new object[] { type, ChartViews.View2D };
                    continue;
                }
                foreach (ChartViews view in Enum.GetValues(typeof(ChartViews)))
                    yield return new object[] { type, view };
            }
        }

        [Theory]
        [MemberData(nameof(Offered))]
        public void EachChartTypeRendersItsArrayDataToPng(ChartTypes type, ChartViews view)
        {
            double[,] data = Data();
            if (view == ChartViews.Real3D && (type == ChartTypes.Scatter || type == ChartTypes.Bubble || type == ChartTypes.BubbleWithX))
            {
                // these place each point at its values in a box as large as the data's extent
                // (Graphics3D.SetWorld3DBound) inside a 50-unit window: values up to 12 fit
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 3; j++)
                        data[i, j] *= 0.2;
            }
            Bitmap image = Render(Chart(type, view, data), type + "_" + view);
            Assert.Equal(new Size(400, 300), image.Size);
            if (type != ChartTypes.HighLowOpenClose && type != ChartTypes.CandleStick)
                Assert.True(CountPixels(image, Coloured) > 100, "no series drawn");

            double[,] other = (double[,])data.Clone();
            other[0, 1] = other[0, 0];
            other[2, 0] = other[3, 0];
            Bitmap changed = Render(Chart(type, view, other), type + "_" + view + "_changed");
            Assert.False(SameImage(image, changed), "the image does not follow the data");
        }

        [Fact]
        public void ChartRendersFromADataSetAsFromTheSameArray()
        {
            DataTable table = new DataTable("Sales");
            table.Columns.Add("Name", typeof(string));
            foreach (string c in new[] { "A", "B", "C", "D" })
                table.Columns.Add(c, typeof(double));
            double[,] data = Data();
            string[] series = { "S1", "S2", "S3" };
            for (int s = 0; s < 3; s++)
                table.Rows.Add(series[s], data[0, s], data[1, s], data[2, s], data[3, s]);
            DataSet ds = new DataSet();
            ds.Tables.Add(table);

            BaseChart chart = ChartFactory.MakeChart(ChartTypes.VerticalBar, true);
            chart.Size = new Size(400, 300);
            ValdezoDataLayout layout = new ValdezoDataLayout();
            layout.FirstColumnasLabel = true;
            chart.BindData(new AutoDataSet(ds).GetValdezoDataSet(), layout);
            Bitmap image = Render(chart, "VerticalBar_DataSet");

            Assert.Equal(60f, chart.VerticalMax);
            Bitmap fromArray = Render(Chart(ChartTypes.VerticalBar, ChartViews.View2D, data), "VerticalBar_Array");
            // the same bars in the same series colours as from the array
            Assert.Equal(SeriesAreas(fromArray), SeriesAreas(image));
        }

        [Fact]
        public void OneDimensionalArrayBindsOneSeries()
        {
            // the at-a-glance dashboards bind a plain int[] with a name per value
            BaseChart chart = ChartFactory.MakeChart(ChartTypes.VerticalBar, true);
            chart.Size = new Size(300, 200);
            AutoDataSet auto = new AutoDataSet(new[] { "C:", "D:", "E:" }, new[] { "Disk" }, new int[] { 20, 75, 40 });
            ValdezoDataSet data = auto.GetValdezoDataSet();
            Assert.Equal("D:", data.GetRowLabel(1));
            chart.BindData(data, new ValdezoDataLayout());
            Assert.True(CountPixels(Render(chart, "VerticalBar_IntArray"), Coloured) > 100);
        }

        [Fact]
        public void CategoryAxisKeepsTheLastBarGroupInsideThePlot()
        {
            // the category axis pads one unit on each side (MapValue shifts by one), so the
            // right-most group of bars is drawn whole, left of the axis end
            BaseChart chart = Chart(ChartTypes.VerticalBar, ChartViews.View2D, Data());
            Bitmap image = Render(chart, "VerticalBar_Padding");
            int right = 0;
            for (int x = 0; x < image.Width; x++)
                for (int y = 0; y < image.Height; y++)
                    if (Coloured(image.GetPixel(x, y)))
                        right = Math.Max(right, x);
            Assert.True(right < image.Width * 0.9, "last group reaches the right edge at " + right);
        }

        [Theory]
        [InlineData(MarkerType.Hexagon)]
        [InlineData(MarkerType.Octagon)]
        [InlineData(MarkerType.Pentagon)]
        public void MarkerKeepsTheCallersTransformForTheNextDrawing(MarkerType type)
        {
            // the chart is drawn translated to its area; a marker must not wipe that offset, or
            // everything drawn after it lands at the image's corner
            using (Bitmap canvas = new Bitmap(60, 60))
            using (Graphics g = Graphics.FromImage(canvas))
            {
                g.Clear(Color.White);
                g.TranslateTransform(30, 30);
                MarkerFactory.MakeMarker(type).Draw(g, new Size(10, 10), new Point(0, 0), Color.Red);
                g.FillRectangle(Brushes.Blue, -4, -4, 8, 8);
                Assert.Equal(Color.Blue.ToArgb(), canvas.GetPixel(30, 30).ToArgb());
                Assert.Equal(Color.White.ToArgb(), canvas.GetPixel(2, 2).ToArgb());
            }
        }
    }
}
