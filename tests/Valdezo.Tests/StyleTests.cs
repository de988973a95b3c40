using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Xml;
using Valdezo.Charts;
using Valdezo.Elements.Background;
using Valdezo.Elements.Frame;
using Valdezo.Elements.Legend;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Container.Layout;
using Valdezo.Glib.Styles;
using Valdezo.Utils.Resource;
using Valdezo.Utils.Serialization;
using Xunit;

namespace Valdezo.Tests
{
    public class StyleTests
    {
        // Writes a style the way SerializeUtils reads it: one element per key, a nested style as a
        // child element of its own keys.
        private static XmlElement ToXml(XmlDocument doc, string name, IDictionary style)
        {
            XmlElement e = doc.CreateElement(name);
            foreach (DictionaryEntry entry in style)
            {
                IDictionary nested = entry.Value as IDictionary;
                if (nested != null)
                    e.AppendChild(ToXml(doc, entry.Key.ToString(), nested));
                else
                    e.AppendChild(doc.CreateElement(entry.Key.ToString())).InnerText = Convert.ToString(entry.Value);
            }
            return e;
        }

        private static XmlNode SaveStyle(IStyleSerializer style)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(ToXml(doc, "Style", style.GenerateXmlStyle()));
            return doc.DocumentElement;
        }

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
        public void FrameAndBackgroundDrawFromTheirResources()
        {
            ResourceUtils ru = new ResourceUtils();
            Assert.NotNull(ru.LoadBitmapFormResource(typeof(BackgroundFillObject), "Valdezo.Resources.Background", "default1"));
            foreach (ImageFrameStyle s in Enum.GetValues(typeof(ImageFrameStyle)))
            {
                Assert.NotNull(ru.LoadBitmapFrameResource(typeof(ValdezoFrameWeb), "Valdezo.Resources.FrameImages", s));
                Assert.Equal(12, ru.LoadStringResource(typeof(ValdezoFrameWeb), "Valdezo.Resources.FrameImages", s).Split(',').Length);
            }

            ValdezoFrameWeb frame = new ValdezoFrameWeb();
            frame.Width = new Unit(200);
            frame.Height = new Unit(150);
            frame.FrameType = FrameType.ImageFrame;
            frame.ImageFrameStyle = ImageFrameStyle.marble;
            using (Bitmap canvas = new Bitmap(200, 150))
            using (Graphics g = Graphics.FromImage(canvas))
            {
                g.Clear(Color.White);
                frame.Draw(g);
                Assert.True(ChartRenderTests.CountPixels(canvas, c => c.ToArgb() != Color.White.ToArgb()) > 500, "no frame drawn");
            }
        }

        [Fact]
        public void StyleSavedAsXmlLoadsBack()
        {
            ChartStyle saved = new ChartStyle();
            saved.ChartType = ChartTypes.VerticalBar;
            saved.ForeColor = Color.Navy;
            saved.ShowWall = false;
            saved.WallWidth = 7;
            saved.BarProperties.BarSpacing = 33;
            XmlNode xml = SaveStyle(saved);

            ChartStyle loaded = new ChartStyle();
            loaded.ChartType = ChartTypes.VerticalBar;
            Assert.True(loaded.RetrieveXmlStyle(xml));
            Assert.Equal(Color.Navy.ToArgb(), loaded.ForeColor.ToArgb());
            Assert.False(loaded.ShowWall);
            Assert.Equal(7, loaded.WallWidth);
            Assert.Equal(33, loaded.BarProperties.BarSpacing);

            ValdezoLegendStyleWeb legend = new ValdezoLegendStyleWeb();
            legend.XmlName = "PrimaryLegend";
            legend.DockPosition = Position.Bottom;
            legend.Size = new Size(120, 40);
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("ValdezoChartWeb");
            doc.AppendChild(root);
            root.AppendChild(doc.ImportNode(SaveStyle(legend), true));
            ValdezoLegendStyleWeb other = new ValdezoLegendStyleWeb();
            other.XmlName = "PrimaryLegend";
            Assert.True(other.RetrieveXmlStyle(SerializeUtils.QueryXml(root, other)));
            Assert.Equal(Position.Bottom, other.DockPosition);
            Assert.Equal(new Size(120, 40), other.Size);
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
