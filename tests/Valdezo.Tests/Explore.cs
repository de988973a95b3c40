using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Valdezo;
using Valdezo.Charts;
using Valdezo.Data.DataSet;
using Valdezo.Glib.Container;
using Xunit;

namespace Valdezo.Tests
{
    public class Explore
    {
        [Fact]
        public void RenderAll()
        {
            Directory.CreateDirectory("/tmp/ca/png");
            double[,] data = { { 10, 30, 45 }, { 40, 20, 35 }, { 25, 50, 20 }, { 60, 15, 40 } };
            foreach (ChartTypes ct in Enum.GetValues(typeof(ChartTypes)))
            foreach (ChartViews v in Enum.GetValues(typeof(ChartViews)))
            {
                string name = "/tmp/ca/png/" + ct + "_" + v + ".png";
                try
                {
                    BaseChart chart = ChartFactory.MakeChart(ct, true);
                    chart.Size = new Size(400, 300);
                    ((Valdezo.Glib.Styles.ChartStyle)chart.Style).View = v;
                    AutoDataSet ads = new AutoDataSet(new[] { "S1", "S2", "S3" }, new[] { "A", "B", "C", "D" }, data);
                    chart.BindData(ads.GetValdezoDataSet(), new ValdezoDataLayout());
                    if (File.Exists(name)) File.Delete(name);
                    chart.ExportImage(name, ImageFormat.Png);
                    Console.WriteLine("OK " + name);
                }
                catch (Exception e) { Console.WriteLine("FAIL " + name + " " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
            }
        }
    }
}
