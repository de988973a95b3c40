/*
 * The chart size page of the report section dialog: the width and height of a chart as percentages
 * of the report page, with a preview of the chart drawn from the section's query.
 */
using System.Windows.Forms;
using ELM.Common;

namespace ELM.Reports.CustomReports.ReportChart
{
    public class PELVAVIOChartSize : UserControl
    {
        private NumericUpDown m_nudWidth;
        private NumericUpDown m_nudHeight;
        private PELVAVIOChartUserControl m_pelvavioChartUserControl;

        public PELVAVIOChartSize()
        {
            Label lblWidth = new Label();
            lblWidth.Text = "Width (% of page)";
            lblWidth.SetBounds(3, 6, 110, 20);
            m_nudWidth = new NumericUpDown();
            m_nudWidth.SetBounds(115, 3, 60, 20);
            m_nudWidth.Minimum = 1;
            m_nudWidth.Maximum = 100;
            m_nudWidth.Value = 80;

            Label lblHeight = new Label();
            lblHeight.Text = "Height (% of page)";
            lblHeight.SetBounds(185, 6, 110, 20);
            m_nudHeight = new NumericUpDown();
            m_nudHeight.SetBounds(297, 3, 60, 20);
            m_nudHeight.Minimum = 1;
            m_nudHeight.Maximum = 100;
            m_nudHeight.Value = 40;

            Panel pnlSize = new Panel();
            pnlSize.Dock = DockStyle.Top;
            pnlSize.Height = 28;
            pnlSize.Controls.AddRange(new Control[] { lblWidth, m_nudWidth, lblHeight, m_nudHeight });

            m_pelvavioChartUserControl = new PELVAVIOChartUserControl();
            m_pelvavioChartUserControl.Dock = DockStyle.Fill;

            Controls.Add(m_pelvavioChartUserControl);
            Controls.Add(pnlSize);
            Name = "PELVAVIOChartSize";
        }

        public int WidthPercentage
        {
            get { return (int)m_nudWidth.Value; }
            set { m_nudWidth.Value = value; }
        }

        public int HeightPercentage
        {
            get { return (int)m_nudHeight.Value; }
            set { m_nudHeight.Value = value; }
        }

        /// <summary>
        /// Shows the chart's percentages and draws a preview of it from the query.
        /// </summary>
        public void RenderChart(PELVAVIOChart pelvavioChart, Session session, string sql)
        {
            WidthPercentage = System.Math.Min(100, pelvavioChart.WidthPercentage);
            HeightPercentage = System.Math.Min(100, pelvavioChart.HeightPercentage);
            m_pelvavioChartUserControl.Chart = pelvavioChart.Copy;
            m_pelvavioChartUserControl.FillandBindData(session, sql);
        }

        /// <summary>
        /// Puts the percentages chosen here on the chart.
        /// </summary>
        public void SetChartToPreviewSettings(ref PELVAVIOChart pelvavioChart)
        {
            pelvavioChart.WidthPercentage = WidthPercentage;
            pelvavioChart.HeightPercentage = HeightPercentage;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_pelvavioChartUserControl.CleanUpThreads();
            base.Dispose(disposing);
        }
    }
}
