/*
 * Draws a high-low-open-close chart in 2D only. Each category becomes a vertical line between its
 * first two mapped series values, with a tick to the left at the third value and a tick to the
 * right at the fourth. MapData copies the data set into the float grid datapoint and records the
 * series and category counts. Render maps lazily from that grid and refuses to draw with fewer
 * than four series. InitializeDataRange sets the Y range from the smallest nonzero value up to the
 * maximum. Perspective and real-3D modes only print a notice.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Valdezo.Data.DataSet;
using Valdezo.Glib.Styles;

namespace Valdezo.Charts.HightLowOpenClose {
    /// <summary>
    /// Summary description for HightLowOpenCloseChart.
    /// </summary>
    public class HightLowOpenCloseChart : BaseChart {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Mapped values indexed [column, row], that is [series, category]. It is null until
        /// MapData runs, and Render uses that null to decide whether to map.
        /// </summary>
        private float[,] datapoint = null;
        /// <summary>
        /// The webmode flag goes to the base class. Designer components are created before events
        /// are bound, and post-initialization runs last.
        /// </summary>
        public HightLowOpenCloseChart(bool webmode) : base(webmode) {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            BindAllEvent();
            PostInitializeComponent();
        }

        public HightLowOpenCloseChart() : this(false) {
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Properties
        /// <summary>
        /// Reads the HLOC settings from the chart style; the cast throws InvalidCastException if
        /// Style is not a ChartStyle.
        /// </summary>
        public HightLowOpenCloseProperties Properties {
            get {
                return ((ChartStyle)this.Style).HightLowOpenCloseProperties;
            }
        }
        #endregion
        #region Demonstration Data
        /// <summary>
        /// Demo mode uses the financial sample data, which supplies the four series this chart
        /// needs.
        /// </summary>
        protected override ValdezoDataSet InitializeDemoData() {
            return new AutoDataSet().GetValdezoDemoDataSet(DemoDataType.Financial);
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();

        }
        #endregion

        #region Chart Rendering
        private void InitializeObject3D() {
        }
        /// <summary>
        /// X spans category indexes 0 to rowcount-1. FromLTRB puts the Y lower bound (the smallest
        /// nonzero value passed through ApproximateSize with 95) in top and the data maximum in
        /// bottom, so the rectangle's height is the Y span.
        /// </summary>
        protected override RectangleF InitializeDataRange(IValdezoData data) {
            RectangleF dataRange = RectangleF.FromLTRB( 0,
                ApproximateSize((float) GetDataMinNotZero(data),95),
                data.GetRowCount() -1,
                (float) data.GetDataMax());
            return dataRange;
        }

        /// <summary>
        /// Scans every column and row for the smallest value, skipping zeros so that zero entries
        /// do not pull the lower bound to zero; for example, the values 2043, 0, 1931 give 1931.
        /// The search starts from the value at column 0, row 0.
        /// </summary>
        private double GetDataMinNotZero(IValdezoData data) {
            double min = data.GetValue(0,0);
            double temp =0;
            for (int i=0;i<data.GetColumnCount();i++) {
                for (int j=0;j<data.GetRowCount();j++) {
                    temp = data.GetValue(i,j);
                    if (temp < min && temp!=0) {
                        min = temp;
                    }
                }
            }
           return min;
        }

        /// <summary>
        /// After the base sets the ranges, X is switched to numeric labels, while Y and Z show
        /// value labels.
        /// </summary>
        protected override void InitializeAxisDataRange(RectangleF dataRange) {
            base.InitializeAxisDataRange(dataRange);
            this.XAxis.LabelType = Valdezo.Glib.Axis.AxisLabelTypes.NumericLabel;
            this.YAxis.LabelType = Valdezo.Glib.Axis.AxisLabelTypes.ValueLabel;
            this.ZAxis.LabelType = Valdezo.Glib.Axis.AxisLabelTypes.ValueLabel;
        }
        /// <summary>
        /// X string labels come from the series, and the X axis neither fits its border nor draws
        /// major grid lines.
        /// </summary>
        protected override void Pre_AxisProperties() {
            this.XAxis.StringLabelType = Valdezo.Glib.Axis.StringLabelTypes.Series;
            this.XAxisStyle.FitBorder = false;
            this.XAxisStyle.MajorGrid.Visible = false;
        }
        protected override void Render(Graphics g, Valdezo.Glib.Drawing.Plot plot) {
            // Maps lazily on first render; if datapoint is still null after that, nothing is
            // drawn.
            if (datapoint == null) {
                this.MapData();
            }
            if (datapoint != null) {
                // Drawing reads columns 0 through 3 of datapoint, so fewer than four series would
                // index out of range; a notice is drawn instead.
                if (this.SeriesCount < 4) {
                    DrawUserNotifyText(g,"Input Data was not in a correct format, the CandleStick chart data series much be gather than or equal 4 series.");
                    return;
                }
                Point lowpoint = new Point(0,0);
                Point highpoint = new Point(0,0);
                Point spoint = new Point(0,0);
                Point epoint = new Point(0,0);
                Point halfHighPoint = new Point(0,0);
                Point halfLowPoint = new Point(0,0);

                float tickPosition = 0;
                float tickPositionPreStart = 0;
                float tickPositionPostStart = 0;
                
                Pen pen = new Pen(this.Properties.PenColor,(float)this.Properties.PenSize);
                // Draws one glyph per category. The tick x positions sit 0.4 units either side of
                // the category, so category 2 maps 1.6 and 2.4 through the X axis, leaving a
                // 0.2-unit gap between neighbours.
                for (int dataseries = 0 ;dataseries < datapoint.GetLength(1);dataseries++) {
                    tickPosition = (float)this.XAxis.MapValue(dataseries);
                    tickPositionPreStart = (float)this.XAxis.MapValue(dataseries -.4f);
                    tickPositionPostStart = (float)this.XAxis.MapValue(dataseries + .4f);

                    // Each value goes through the Y axis mapping and then Plot.World2Screen to
                    // become a pixel point. Columns 0 and 1 give the vertical line's ends, column
                    // 2 the left tick and column 3 the right tick.
                    lowpoint = Plot.World2Screen(tickPosition,(float)this.YAxis.MapValue(datapoint[0,dataseries]));
                    highpoint = Plot.World2Screen(tickPosition,(float)this.YAxis.MapValue(datapoint[1,dataseries]));
                    spoint = Plot.World2Screen(tickPosition,(float)this.YAxis.MapValue(datapoint[2,dataseries]));
                    halfHighPoint = Plot.World2Screen(tickPositionPreStart,(float)this.YAxis.MapValue(datapoint[2,dataseries]));
                    epoint = Plot.World2Screen(tickPosition,(float)this.YAxis.MapValue(datapoint[3,dataseries]));
                    halfLowPoint = Plot.World2Screen(tickPositionPostStart,(float)this.YAxis.MapValue(datapoint[3,dataseries]));

                    g.DrawLine(pen,lowpoint,highpoint);
                    g.DrawLine(pen,spoint,halfHighPoint);
                    g.DrawLine(pen,epoint,halfLowPoint);
                }
                // One pen serves every category, so it is released only after the loop.
                pen.Dispose();
            }
        }

        /// <summary>
        /// Perspective and real-3D views draw only an explanatory message.
        /// </summary>
        protected override void RenderView3D(Graphics g, Valdezo.Glib.Drawing.Plot plot) {
            DrawUserNotifyText(g,"Hi-Lo-Open-Close chart does not have a perspective view.");
        }
        protected override void Render3D(Graphics g, Valdezo.Glib.Drawing.Plot plot) {
            DrawUserNotifyText(g,"Hi-Lo-Open-Close chart does not have a real3D view.");
        }
        #endregion
        /// <summary>
        /// Copies each value narrowed to float. SeriesCount becomes the column count and
        /// CategoryCount the row count, which Render's four-series check depends on.
        /// </summary>
        protected override void MapData(IValdezoData data) {
            int cols = data.GetColumnCount();
            int rows = data.GetRowCount();
            this.datapoint = new float[cols,rows];
            for (int i = 0 ; i< cols;i++) {
                for (int j=0;j<rows;j++) {
                    this.datapoint[i,j] = (float) data.GetValue(i,j);
                }
            }
            SeriesCount = cols;
            CategoryCount = rows;
        }

        protected override void Pre_Layout() {
        }

        #region Legends
        /// <summary>
        /// Adds one legend entry per column label, using the HLOC symbol, the fore color and the
        /// style color for that index. A new SolidBrush is created for each item on every call.
        /// </summary>
        protected override Valdezo.Elements.Legend.LegendItemsEventArgs GetPrimaryLegendItems() {
            Valdezo.Elements.Legend.LegendItemsEventArgs primaryLIEA = new Valdezo.Elements.Legend.LegendItemsEventArgs();
            Color fc = this.BaseChartStyle.ForeColor;
            for (int i=0;i<this.ColumnsLabel.Length;i++) {
                Valdezo.Elements.Legend.LegendItem li = new Valdezo.Elements.Legend.LegendItem(Valdezo.Elements.Legend.LegendSymbol.HLOC,fc,this.ColumnsLabel[i]);
                li.Brush = new SolidBrush(GetStyleColor(i));
                primaryLIEA.Items.Add(li);
            }
            return primaryLIEA;
        }
        /// <summary>
        /// Builds the same list as the primary legend, as a separate set of items and brushes.
        /// </summary>
        protected override Valdezo.Elements.Legend.LegendItemsEventArgs GetSecondaryLegendItems() {
            Valdezo.Elements.Legend.LegendItemsEventArgs secondaryLIEA = new Valdezo.Elements.Legend.LegendItemsEventArgs();
            Color fc = this.BaseChartStyle.ForeColor;
            for (int i=0;i<this.ColumnsLabel.Length;i++) {
                Valdezo.Elements.Legend.LegendItem li = new Valdezo.Elements.Legend.LegendItem(Valdezo.Elements.Legend.LegendSymbol.HLOC,fc,this.ColumnsLabel[i]);
                li.Brush = new SolidBrush(GetStyleColor(i));
                secondaryLIEA.Items.Add(li);
            }
            return secondaryLIEA;
        }
        #endregion
    }
}
