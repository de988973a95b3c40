using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using Valdezo.Charts;
using Valdezo.Elements.Background;
using Valdezo.Elements.Legend;
using Valdezo.Elements.Markers;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Axis.Label;
using Valdezo.Glib.Container.Layout;
using Valdezo.Glib.Styles;
using Xunit;

namespace Valdezo.Tests
{
    public class StyleTests
    {
        [Fact]
        public void StylingShowsInTheRenderedChart()
        {
            BaseChart plain = ChartRenderTests.Chart(ChartTypes.VerticalBar, ChartViews.View2D, ChartRenderTests.Data());
            Bitmap before = ChartRenderTests.Render(plain, "VerticalBar_Plain");

            BaseChart chart = ChartRenderTests.Chart(ChartTypes.VerticalBar, ChartViews.View2D, ChartRenderTests.Data());
            ChartStyle style = (ChartStyle)chart.Style;
            style.ColorPalette.Palettes[0] = Color.FromArgb(0, 0, 255);
            style.DataPointLabel.Visible = true;
            chart.XAxisStyle.TitleStyle.Text = "Quarter";
            chart.YAxisStyle.TitleStyle.Text = "Sales";
            chart.YAxisStyle.ScaleType = AxisScaleTypes.Unit;
            chart.YAxisStyle.StepScale = 20;
            Bitmap after = ChartRenderTests.Render(chart, "VerticalBar_Styled");

            Func<Color, bool> blue = c => c.R < 30 && c.G < 30 && c.B > 220;
            Assert.Equal(0, ChartRenderTests.CountPixels(before, blue));
            Assert.True(ChartRenderTests.CountPixels(after, blue) > 300, "the palette colour is not drawn");
            Assert.False(ChartRenderTests.SameImage(before, after));

            // the legend lists one item per series in the series' colour
            LegendItemCollection items = chart.GetLegendItems(0).Items;
            Assert.True(items.Count >= 3);
            ValdezoLegendWeb legend = new ValdezoLegendWeb();
            LayoutUtils.SetBounds(legend, new Rectangle(0, 0, 150, 100));
            legend.LegendRespone(chart, chart.GetLegendItems(0));
            using (Bitmap canvas = new Bitmap(150, 100))
            using (Graphics g = Graphics.FromImage(canvas))
            {
                g.Clear(Color.White);
                legend.Draw(g);
                Assert.True(ChartRenderTests.CountPixels(canvas, blue) > 20, "the legend has no blue item");
            }
        }

        [Fact]
        public void SavedStyleXmlLoadsBack()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Style><Name>ChartStyle</Name><Axis>True</Axis><Depth-Width>0</Depth-Width><Depth-Height>0</Depth-Height>"
                + "<ForeColor>Navy</ForeColor><Grid>True</Grid><Marker>False</Marker><OutLineSameColor>False</OutLineSameColor><ShowWall>False</ShowWall>"
                + "<Spanning-X>5</Spanning-X><Spanning-Y>5</Spanning-Y><Spanning-Width>95</Spanning-Width><Spanning-Height>95</Spanning-Height>"
                + "<Wall-Left>True</Wall-Left><Wall-Right>False</Wall-Right><Wall-Bottom>True</Wall-Bottom><Wall-Top>False</Wall-Top><Wall-Back>True</Wall-Back>"
                + "<WallWidth>7</WallWidth><ZeroAxis>True</ZeroAxis>"
                + "<BarProperties><Name>BarProperties</Name><BarSpacing>33</BarSpacing><Cylinder>False</Cylinder><Stacked>False</Stacked><GroupSpacing>10</GroupSpacing></BarProperties></Style>");

            ChartStyle loaded = new ChartStyle();
            loaded.ChartType = ChartTypes.VerticalBar;
            Assert.True(loaded.RetrieveXmlStyle(doc.DocumentElement));
            Assert.Equal(Color.Navy.ToArgb(), loaded.ForeColor.ToArgb());
            Assert.False(loaded.ShowWall);
            Assert.Equal(7, loaded.WallWidth);
            Assert.Equal(33, loaded.BarProperties.BarSpacing);
        }

        [Fact]
        public void SavedWallWidthAndMarkerLoadBack()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Style><Name>ChartStyle</Name><Axis>True</Axis><Depth-Width>0</Depth-Width><Depth-Height>0</Depth-Height>"
                + "<ForeColor>Navy</ForeColor><Grid>True</Grid><Marker>True</Marker><OutLineSameColor>False</OutLineSameColor><ShowWall>True</ShowWall>"
                + "<Spanning-X>5</Spanning-X><Spanning-Y>5</Spanning-Y><Spanning-Width>95</Spanning-Width><Spanning-Height>95</Spanning-Height>"
                + "<Wall-Left>True</Wall-Left><Wall-Right>False</Wall-Right><Wall-Bottom>True</Wall-Bottom><Wall-Top>False</Wall-Top><Wall-Back>True</Wall-Back>"
                + "<WallWidth>" + 2.5f + "</WallWidth><ZeroAxis>True</ZeroAxis>"
                + "<MarkerProperties><Name>MarkerProperties</Name><MarkerSize-Width>6</MarkerSize-Width><MarkerSize-Height>6</MarkerSize-Height><MarkerType>Diamond</MarkerType></MarkerProperties>"
                + "<BarProperties><Name>BarProperties</Name><BarSpacing>33</BarSpacing><Cylinder>False</Cylinder><Stacked>False</Stacked><GroupSpacing>10</GroupSpacing></BarProperties></Style>");

            ChartStyle loaded = new ChartStyle();
            loaded.ChartType = ChartTypes.VerticalBar;
            Assert.True(loaded.RetrieveXmlStyle(doc.DocumentElement));
            Assert.Equal(2.5f, loaded.WallWidth);
            Assert.Equal(new Size(6, 6), loaded.MarkerProperties.MarkerSize);
            Assert.Equal(MarkerType.Diamond, loaded.MarkerProperties.MarkerType);
            Assert.Equal(33, loaded.BarProperties.BarSpacing);
        }

        [Fact]
        public void BrokenStyleXmlIsRefused()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Style><Axis>maybe</Axis></Style>");
            Assert.False(new ChartStyle().RetrieveXmlStyle(doc.DocumentElement));
        }

        [Fact]
        public void AxisLabelFormatAppliesItsSettings()
        {
            // a new format with only the multiplier set scales the label
            LabelFormat scaled = new LabelFormat();
            scaled.MultiNumber = 2;
            Assert.Equal("6", scaled.DoubleConvert(3));

            // the round-trip format scales too
            LabelFormat roundtrip = new LabelFormat();
            roundtrip.Format = FormatType.Roundtrip;
            roundtrip.MultiNumber = 2;
            Assert.Equal("1", roundtrip.Convert(0.5));

            // a custom format without the "|" separator is taken as the main type alone
            LabelFormat custom = new LabelFormat();
            custom.Format = FormatType.Custom;
            custom.CustomFormat = "Numeric";
            Assert.Equal("3", custom.DoubleConvert(3));
        }

        [Fact]
        public void CustomAxisLabelsReportEachChangeOnce()
        {
            CustomAxisLabelStyle style = new CustomAxisLabelStyle();
            int changes = 0;
            style.ValueChanged += delegate { changes++; };

            // added through IList, as designers and serializers do
            CustomAxisLabelItem added = new CustomAxisLabelItem("1", "one");
            ((IList)style.Items).Add(added);
            changes = 0;
            added.Text = "One";
            Assert.Equal(1, changes);

            // inserted at the end position
            CustomAxisLabelItem inserted = new CustomAxisLabelItem("2", "two");
            style.Items.Insert(style.Items.Count, inserted);
            Assert.Same(inserted, style.Items[1]);
            changes = 0;
            inserted.Text = "Two";
            Assert.Equal(1, changes);
        }

        [Fact]
        public void WebChartRefusesWithoutLicence()
        {
            Assert.Throws<LicenseException>(() => new ValdezoChartWeb());
        }

        [Fact]
        public void LegendInRowsDrawsEveryItem()
        {
            ValdezoLegendWeb legend = new ValdezoLegendWeb();
            legend.LegendStyle.DockPosition = Position.Bottom;
            LegendItemsEventArgs args = new LegendItemsEventArgs();
            for (int i = 0; i < 7; i++)
                args.Items.Add(new LegendItem(LegendSymbol.Square, i == 6 ? Color.Blue : Color.Red, "Item" + i));
            legend.LegendRespone(null, args);
            SizeF text;
            using (Bitmap probe = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(probe))
                text = g.MeasureString("Item0", legend.LegendStyle.Font);
            // room for two items a row but not three: seven items take four rows of two
            float itemWidth = text.Width + text.Height, itemHeight = text.Height * 1.1f;
            LayoutUtils.SetBounds(legend, new Rectangle(0, 0, (int)(itemWidth * 2.5f), (int)(itemHeight * 5)));
            using (Bitmap canvas = new Bitmap((int)(itemWidth * 2.5f), (int)(itemHeight * 5)))
            using (Graphics g = Graphics.FromImage(canvas))
            {
                g.Clear(Color.White);
                legend.Draw(g);
                Func<Color, bool> blue = c => c.R < 30 && c.G < 30 && c.B > 220;
                Assert.True(ChartRenderTests.CountPixels(canvas, blue) > 5, "the seventh legend item is not drawn");
            }
        }

        [Fact]
        public void LegendItemsInsertedOrAddedAreKept()
        {
            LegendItemCollection items = new LegendItemCollection();
            int changes = 0;
            items.Changed += delegate { changes++; };
            LegendItem first = new LegendItem(LegendSymbol.Square, Color.Red, "A");
            LegendItem last = new LegendItem(LegendSymbol.Square, Color.Blue, "B");
            items.Insert(0, first);
            items.Insert(1, last);
            Assert.Same(last, items[1]);
            LegendItem added = new LegendItem(LegendSymbol.Square, Color.Green, "C");
            items.AddRange(new[] { added });
            changes = 0;
            first.Text = "A2";
            added.Text = "C2";
            Assert.Equal(2, changes);
        }

        [Fact]
        public void CentredImageFillStaysInsideAnOffsetShape()
        {
            BackgroundFillObject fill = new BackgroundFillObject();
            using (Bitmap image = new Bitmap(20, 20))
            using (Graphics ig = Graphics.FromImage(image))
            using (Bitmap canvas = new Bitmap(200, 200))
            using (Graphics g = Graphics.FromImage(canvas))
            using (GraphicsPath path = new GraphicsPath())
            {
                ig.Clear(Color.Blue);
                fill.BackgroundImage = image;
                fill.BackgroundImageStyle = BackgroundImageStyles.Center;
                fill.FillStyle = FillStyle.Image;
                path.AddRectangle(new Rectangle(100, 100, 60, 60));
                g.Clear(Color.White);
                fill.ApplyBackground(g, 255, path);
                Assert.Equal(Color.Blue.ToArgb(), canvas.GetPixel(130, 130).ToArgb());
            }
        }
    }
}
