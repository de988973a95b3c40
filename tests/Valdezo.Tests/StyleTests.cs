using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using Valdezo.Charts;
using Valdezo.Elements.Legend;
using Valdezo.Glib.Axis;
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
        public void BrokenStyleXmlIsRefused()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Style><Axis>maybe</Axis></Style>");
            Assert.False(new ChartStyle().RetrieveXmlStyle(doc.DocumentElement));
        }

        [Fact]
        public void WebChartRefusesWithoutLicence()
        {
            Assert.Throws<LicenseException>(() => new ValdezoChartWeb());
        }
    }
}
