using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Valdezo.Data.DataSet;
using Valdezo.Glib.Styles;

namespace Valdezo.Charts.HightLowOpenClose {
    /// <summary>
    /// Candle stick chart: for each category a wick from the high to the low value and a body
    /// from the open to the close value. The data series are high, low, open and close.
    /// A body whose close is at or above its open (a growth) is white; one whose close is below
    /// its open (a drop) is black, or red with CandleColor.RedWhite.
    /// </summary>
    public class CandleStickChart : BaseChart {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private float[,] datapoint = null;
        public CandleStickChart(bool webmode) : base(webmode) {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            BindAllEvent();
            PostInitializeComponent();
        }

        public CandleStickChart() : this(false) {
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
        public CandleStickProperties Properties {
            get {
                return ((ChartStyle)this.Style).CandleStickProperties;
            }
        }

        /// <summary>
        /// The color of the body and the wick of a candle that shows a drop.
        /// </summary>
        private Color DropColor {
            get {
                return this.Properties.CandleColor == CandleColor.RedWhite ? Color.Red : Color.Black;
            }
        }
        #endregion
        #region Demonstration Data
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
        protected override RectangleF InitializeDataRange(IValdezoData data) {
            RectangleF dataRange = RectangleF.FromLTRB( 0,
                ApproximateSize((float) GetDataMinNotZero(data),95),
                data.GetRowCount() -1,
                (float) data.GetDataMax());
            return dataRange;
        }

        private double GetDataMinNotZero(IValdezoData data) {
            double min = 0;
            double temp =0;
            for (int i=0;i<data.GetColumnCount();i++) {
                for (int j=0;j<data.GetRowCount();j++) {
                    temp = data.GetValue(i,j);
                    if (temp!=0 && (min==0 || temp < min)) {
                        min = temp;
                    }
                }
            }
           return min;
        }

        protected override void InitializeAxisDataRange(RectangleF dataRange) {
            base.InitializeAxisDataRange(dataRange);
            this.XAxis.LabelType = Valdezo.Glib.Axis.AxisLabelTypes.NumericLabel;
            this.YAxis.LabelType = Valdezo.Glib.Axis.AxisLabelTypes.ValueLabel;
            this.ZAxis.LabelType = Valdezo.Glib.Axis.AxisLabelTypes.ValueLabel;
        }
        protected override void Pre_AxisProperties() {
            this.XAxis.StringLabelType = Valdezo.Glib.Axis.StringLabelTypes.Series;
            this.XAxisStyle.FitBorder = false;
            this.XAxisStyle.MajorGrid.Visible = false;
        }
        protected override void Render(Graphics g, Valdezo.Glib.Drawing.Plot plot) {
            if (datapoint == null) {
                this.MapData();
            }
            if (datapoint != null) {
                if (this.SeriesCount < 4) {
                    DrawUserNotifyText(g,"Input Data was not in a correct format, the CandleStick chart data series much be gather than or equal 4 series.");
                    return;
                }
                Pen pen = new Pen(this.DropColor,(float)this.Properties.PenSize);
                SolidBrush dropBrush = new SolidBrush(this.DropColor);
                float high, low, open, close;
                for (int category = 0 ;category < datapoint.GetLength(1);category++) {
                    high = datapoint[0,category];
                    low = datapoint[1,category];
                    open = datapoint[2,category];
                    close = datapoint[3,category];
                    // a day without trading holds no values
                    if (high == 0 && low == 0 && open == 0 && close == 0)
                        continue;

                    float tickPosition = (float)this.XAxis.MapValue(category);
                    Point highpoint = plot.World2Screen(tickPosition,(float)this.YAxis.MapValue(high));
                    Point lowpoint = plot.World2Screen(tickPosition,(float)this.YAxis.MapValue(low));
                    Point openpoint = plot.World2Screen((float)this.XAxis.MapValue(category - .3f),(float)this.YAxis.MapValue(open));
                    Point closepoint = plot.World2Screen((float)this.XAxis.MapValue(category + .3f),(float)this.YAxis.MapValue(close));

                    Rectangle body = Rectangle.FromLTRB(openpoint.X,
                        System.Math.Min(openpoint.Y, closepoint.Y),
                        closepoint.X,
                        System.Math.Max(openpoint.Y, closepoint.Y));
                    if (body.Height == 0)
                        body.Height = 1;

                    g.DrawLine(pen,highpoint,lowpoint);
                    if (close < open) {
                        g.FillRectangle(dropBrush, body);
                    } else {
                        g.FillRectangle(Brushes.White, body);
                        g.DrawRectangle(pen, body);
                    }
                }
                dropBrush.Dispose();
                pen.Dispose();
            }
        }

        protected override void RenderView3D(Graphics g, Valdezo.Glib.Drawing.Plot plot) {
            DrawUserNotifyText(g,"CandleStick chart does not have a perspective view.");
        }
        protected override void Render3D(Graphics g, Valdezo.Glib.Drawing.Plot plot) {
            DrawUserNotifyText(g,"CandleStick chart does not have a real3D view.");
        }
        #endregion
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
        protected override Valdezo.Elements.Legend.LegendItemsEventArgs GetPrimaryLegendItems() {
            Valdezo.Elements.Legend.LegendItemsEventArgs primaryLIEA = new Valdezo.Elements.Legend.LegendItemsEventArgs();
            primaryLIEA.Items.Add(new Valdezo.Elements.Legend.LegendItem(Valdezo.Elements.Legend.LegendSymbol.Candle,this.DropColor,"Open - Close"));
            return primaryLIEA;
        }
        protected override Valdezo.Elements.Legend.LegendItemsEventArgs GetSecondaryLegendItems() {
            return GetPrimaryLegendItems();
        }
        #endregion
    }
}
