/*
 * Draws a scatter chart from a data set whose columns are read as X,Y pairs in the 2D and View3D
 * modes, or as X,Y,Z triples in the real 3D mode. MapData copies the values into the datapoint
 * grid, and InitializeDataRange records the X, Y and Z bounds that the regression clipping uses
 * later. Each render method maps the grid to screen points and draws connecting lines, regression
 * segments, equation text and markers according to the ScatterProperties style. It then rebuilds
 * the data point labels and the hit-test regions for tooltips. The datapoint grid, the point grid
 * and the regression fields a and b are shared state that each render pass overwrites.
 */
using Valdezo.Data.DataSet;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;

using Valdezo.Utils;
using Valdezo.Utils.HitTest;
using Valdezo.Data;
using Valdezo.Glib;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Styles;


using Valdezo.Elements;
using Valdezo.Elements.Legend;
using Valdezo.Elements.Markers; 


 

using Valdezo.Utils.Debug;
using System.Drawing.Drawing2D;

namespace Valdezo.Charts.Scatter
{
    /// <summary>
    /// Each render path fills datapoint on demand and rebuilds point, so both fields hold the state
    /// of the most recent pass only.
    /// </summary>
    public class ScatterChart : BaseChart
    {
        #region private fields

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Values are indexed [column, row] as filled by MapData, and they stay null until data has
        /// been mapped.
        /// </summary>
        private float[, ] datapoint;

        /// <summary>
        /// Screen positions indexed [series, row], allocated again on every 2D or View3D render.
        /// </summary>
        private System.Drawing.Point[,] point;
        /// <summary>
        /// Reassigned by MarkerFactory for every point drawn, so it holds whichever marker was
        /// drawn last.
        /// </summary>
        private Valdezo.Elements.Markers.Marker marker;
        /// <summary>
        /// Intercept (a) and slope (b) of y = a + b·x, overwritten by each call to MakeRegression,
        /// ComputeA or ComputeB.
        /// </summary>
        float a, b;
        /// <summary>
        /// Set by InitializeDataRange; MakeRegression reads xmin/xmax as the ends of the regression
        /// line and ymin/ymax as the clipping band.
        /// </summary>
        float xmax, xmin, ymax, ymin, zmin, zmax;
        /// <summary>
        /// Overall data minimum and maximum; totalmax sets the cube size in DrawScatter3D.
        /// </summary>
        float totalmin, totalmax;
        /// <summary>
        /// MultiMarker mode indexes these MarkerType names by series number, so series index a
        /// needs a name at markerName[a].
        /// </summary>
        string[] markerName = System.Enum.GetNames(typeof(Valdezo.Elements.Markers.MarkerType));

        /// <summary>
        /// Pixel radius of the circular tooltip region around each point, making a 16 px wide hit
        /// target.
        /// </summary>
        int datapointRadius = 8;

        #endregion


        /// <summary>
        /// The steps run in order: component container, default marker, clipping, default real-3D
        /// rotation and zoom, event binding, and post-initialisation last.
        /// </summary>
        public ScatterChart(bool webmode)
            : base(webmode)
        {
            InitializeComponent();

            this.marker = new Marker();

            this.ClipChartArea = true;

            // Default camera for the Real3D view; a user can change these later through
            // Real3DView.
            this.Real3DView.Horizontal_Rotate = -29;
            this.Real3DView.Vertical_Rotate = 12;
            this.Real3DView.Zoom = -3;

            BindAllEvent();

            PostInitializeComponent();

        }

        /// <summary>
        /// Parameterless form for designer use, which runs with webmode false.
        /// </summary>
        public ScatterChart()
            : this(false)
        {
            
        }

        protected override Valdezo.Data.DataSet.ValdezoDataSet InitializeDemoData()
        {
            AutoDataSet ads = new AutoDataSet();
           // Demo data comes from the scatter-shaped sample set.
           return ads.GetValdezoDemoDataSet(DemoDataType.Scatter);
        }

        /// <summary>
        /// The returned rectangle is the X/Y data range, and as a side effect this sets every
        /// min/max field that MakeRegression and DrawScatter3D rely on.
        /// </summary>
        protected override System.Drawing.RectangleF InitializeDataRange(IValdezoData data)
        {
            System.Drawing.RectangleF ret;

            // The origin is kept in the range unless some value is negative. Example: X in 2..10
            // and Y in −3..5 gives (2, −3, 8, 8); if Y were 1..5 instead, the result would be (0,
            // 0, 10, 5).
            if (data.GetDataMin() < 0)
            {
                ret = new RectangleF((float)this.GetDataMinColumn(data, "X"), (float)this.GetDataMinColumn(data, "Y"), (float)(this.GetDataMaxColumn(data, "X") - this.GetDataMinColumn(data, "X")), (float)(this.GetDataMaxColumn(data, "Y") - this.GetDataMinColumn(data,"Y")));
            }
            else
            {
                ret = new RectangleF(0, 0, (float)this.GetDataMaxColumn(data, "X"), (float)this.GetDataMaxColumn(data, "Y"));
            }

           
            
            // For RectangleF, Top is Y and Bottom is Y + Height, so ymin and ymax are the lowest
            // and highest Y in the range.
            xmin = ret.Left;
            xmax = ret.Right;
            ymin = ret.Top;
            ymax = ret.Bottom;

            // The Z bounds come from the column-stepping search starting at column 2.
            zmin = (float)this.GetDataMinColumn(data, "Z");
            zmax = (float)this.GetDataMaxColumn(data, "Z");

            totalmin = (float)data.GetDataMin();
            totalmax = (float)data.GetDataMax();

            return ret;
        }

        /// <summary>
        /// The selector "X" starts at column 0, "Y" at column 1 and any other string at column 2.
        /// Every second column from there is scanned, across all rows.
        /// </summary>
        private double GetDataMaxColumn(IValdezoData data, string xy)
        {
            double Temp = 0;
            int firstColumn;

            if (xy == "X")
            {
                firstColumn = 0;
            }
            else if (xy == "Y")
            {
                firstColumn = 1;
            }
            else
            {
                firstColumn = 2;
            }

            // The seed is the first row of the first scanned column, so at least one row is
            // needed. With all values equal, that value is returned.
            double tempMax = data.GetValue(firstColumn, 0);
            // The step of 2 follows the X,Y pair layout, so "X" covers columns 0, 2, 4… and "Y"
            // covers 1, 3, 5….
            for (int i = firstColumn; i < data.GetColumnCount(); i += 2)
            {
                for (int j = 0; j < data.GetRowCount(); j++)
                {

                    Temp = data.GetValue(i, j);

                    if (Temp > tempMax)
                    {
                        tempMax = Temp;
                    }



                }
            }
            return tempMax;
        }

        /// <summary>
        /// Mirror of the string-selector GetDataMaxColumn: same column choice and 2-column step,
        /// keeping the smallest value instead.
        /// </summary>
        private double GetDataMinColumn(IValdezoData data, string xy)
        {
            double Temp = 0;
            int firstColumn;

            if (xy == "X")
            {
                firstColumn = 0;
            }
            else if (xy == "Y")
            {
                firstColumn = 1;
            }
            else
            {
                firstColumn = 2;
            }

            double tempMin = data.GetValue(firstColumn, 0);
            for (int i = firstColumn; i < data.GetColumnCount(); i += 2)
            {
                for (int j = 0; j < data.GetRowCount(); j++)
                {

                    Temp = data.GetValue(i, j);

                    if (Temp < tempMin)
                    {
                        tempMin = Temp;
                    }



                }
            }
            return tempMin;
        }

        /// <summary>
        /// Single-column variant: the largest value in one column over all rows, seeded with row 0.
        /// </summary>
        private double GetDataMaxColumn(IValdezoData data, int index)
        {
            double Max = data.GetValue(index, 0);
            double Temp = 0;
            for (int j = 0; j < data.GetRowCount(); j++)
            {

                Temp = data.GetValue(index, j);

                if (Temp > Max)
                {
                    Max = Temp;
                }

            }
            return Max;
        }

        /// <summary>
        /// Single-column variant: the smallest value in one column over all rows, seeded with row
        /// 0.
        /// </summary>
        private double GetDataMinColumn(IValdezoData data, int index)
        {
            double Min = data.GetValue(index, 0);
            double Temp = 0;
            for (int j = 0; j < data.GetRowCount(); j++)
            {

                Temp = data.GetValue(index, j);

                if (Temp < Min)
                {
                    Min = Temp;
                }

            }
            return Min;
        }

     
        /// <summary>
        /// Once the base range is applied, all three axes are set to value labels.
        /// </summary>
        protected override void InitializeAxisDataRange(System.Drawing.RectangleF dataRange)
        {
            base.InitializeAxisDataRange(dataRange);
            this.XAxis.LabelType = AxisLabelTypes.ValueLabel;
            this.YAxis.LabelType = AxisLabelTypes.ValueLabel;
            this.ZAxis.LabelType = AxisLabelTypes.ValueLabel;

        }

        /// <summary>
        /// Empty override, so the base pre-X-axis step does not run for this chart.
        /// </summary>
        protected override void PreXAxis3D() { }

        /// <summary>
        /// The current range is reset to the original range before the Y axis bound is set, so an
        /// earlier adjustment does not carry over; DataRangeManager then runs on that reset range.
        /// </summary>
        protected override void PreYAxis3D()
        {
            this.CurrentDataRange = OriginalDataRange;
            this.YAxis.SetDataBound(CurrentDataRange);

            this.DataRangeManager();
        }

        protected override void PreZAxis3D() { }

        protected override void PreAxis2D(RectangleF oldOrigin)
        {
            base.PreAxis2D(oldOrigin);
        }

        /// <summary>
        /// Empty override, so no axis properties are changed before layout.
        /// </summary>
        protected override void Pre_AxisProperties() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Casts Style to ChartStyle. A style of any other type throws InvalidCastException here.
        /// </summary>
        public Valdezo.Charts.Scatter.ScatterProperties Properties
        {
            get
            {
                return ((Valdezo.Glib.Styles.ChartStyle)base.Style).ScatterProperties;
            }
        }

        /// <summary>
        /// Adds the values in order; an empty array gives 0.
        /// </summary>
        private float Summation(float[] data)
        {
            float sum = 0;

            foreach (float value in data)
            {
                sum += value;

            }
            return sum;
        }

        /// <summary>
        /// Arithmetic mean. With an empty array this is 0/0 in float, giving NaN rather than an
        /// exception.
        /// </summary>
        private float Average(float[] data)
        {
            float average = 0;

            average = Summation(data) / data.Length;

            return average;
        }

        /// <summary>
        /// Sum of pairwise products Σxᵢyᵢ over the length of first, so second must be at least as
        /// long.
        /// </summary>
        private float SummationMultiple(float[] first, float[] second)
        {
            float multipleSum = 0;

            float[] temp = new float[first.Length];

            for (int i = 0; i < first.Length; i++)
            {
                temp[i] = first[i] * second[i];
            }

            multipleSum = Summation(temp);

            return multipleSum;
        }

        /// <summary>
        /// Returns a new array of squares, leaving the input as it was.
        /// </summary>
        private float[] Square(float[] data)
        {
            float[] Squared = new float[data.Length];

            for (int i = 0; i < data.Length; i++)
            {
                Squared[i] = data[i] * data[i];
            }

            return Squared;
        }

        private double Square(double data)
        {
            double squared = 0;

            squared = data * data;

            return squared;

        }

        private float Square(float data)
        {
            float squared = 0;

            squared = data * data;

            return squared;

        }


        /// <summary>
        /// Point on the line y = a + b·x, with a as intercept and b as slope.
        /// </summary>
        private float LinearEquationY(float x, float a, float b)
        {
            float y = a + b * x;
            return y;
        }

        /// <summary>
        /// Inverse of LinearEquationY. With b = 0 the float division gives infinity or NaN.
        /// </summary>
        private float LinearEquationX(float y, float a, float b)
        {
            float x = (y - a) / b;
            return x;
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Draws each X,Y,Z triple as a cube centred on the point, one colour per series. Each
        /// cube's screen path is registered for tooltips.
        /// </summary>
        private void DrawScatter3D(Graphics g)
        {
            Graphics3D graph3D = this.Plot as Graphics3D;

            Point3DF datacontainer;



            // Columns left over after the last full triple are not drawn.
            int ColumnCount = datapoint.GetLength(0);
            int RowCount = datapoint.GetLength(1);

            if (ColumnCount < 3)
            {
                return;
            }



            Object3D Shape;
            int seriesNumber = 0;

            // The cube side is a tenth of the order of magnitude of the largest value: totalmax
            // 250 gives log10 ≈ 2.39, magnitude 2 and a side of 10. Subtracting half the side from
            // each coordinate centres the cube on the point.
            int magnitude = (int)Math.Floor(Math.Log10(Math.Abs(this.totalmax)));

            //divider between data and cube size
            float Divider = 0.1f * (float)Math.Pow(10, magnitude);

            // Every third column starts a series; seriesNumber is 1-based, so the colour index
            // uses seriesNumber − 1.
            for (int i = 0; i < ColumnCount - 2; i += 3)
            {
                seriesNumber++;

                for (int j = 0; j < RowCount; j++)
                {
                    datacontainer = new Point3DF(datapoint[i, j] - (Divider / 2), datapoint[i + 1, j] - (Divider / 2), datapoint[i + 2, j] - (Divider / 2));

                    //build a shape

                    Shape = new Cube(new Box3D(datacontainer, Divider, Divider, Divider));


                    //set color

                    Shape.FillColor = GetStyleColor(seriesNumber - 1);


                    // Set before every cube is drawn.
                    graph3D.ComplexType = true;

                    graph3D.DrawObject3D(g, Shape, BaseChartStyle.ColorPalette.Wireframe);

                    // The cube's projected path is the tooltip region, tagged with the 1-based
                    // series number and the row.
                    UpdateToolTip(graph3D.GetObject3DPath(Shape), seriesNumber, j, true);


                }
            }


        }

        /// <summary>
        /// Least squares: b = (Σxy − ΣxΣy/n)/(Σx² − (Σx)²/n) and a = ȳ − b·x̄. For x = 1,2,3 and y
        /// = 2,4,6 this gives b = 4/2 = 2 and a = 4 − 2·2 = 0. A two-point segment spanning
        /// xmin..xmax is then returned.
        /// </summary>
        private PointF[] MakeRegression(float[] x, float[] y)
        {
            // When every x is equal the denominator is zero, and the float division gives infinity
            // or NaN.
            this.b = (this.SummationMultiple(x, y) - this.Summation(x) * this.Summation(y) / (float)x.Length) / (this.Summation(this.Square(x)) - this.Square(this.Summation(x)) / (float)x.Length);
            this.a = this.Average(y) - this.b * this.Average(x);

            float temp_xmin = this.xmin;
            float temp_xmax = this.xmax;

            // Endpoints are taken at the range edges and passed through DetectXLog/DetectYLog.
            // Their Y values are then compared against the ymin/ymax fields.
            PointF first_point = new PointF((float)this.DetectXLog((double)this.xmin), (float)this.DetectYLog((double)this.LinearEquationY(this.xmin, this.a, this.b)));
            PointF second_point = new PointF((float)this.DetectXLog((double)this.xmax), (float)this.DetectYLog((double)this.LinearEquationY(this.xmax, this.a, this.b)));

            // An endpoint above or below the Y range has its x moved to where the line crosses
            // that bound, which keeps the segment within the band. Example with a = 0, b = 2 and
            // ymax = 8: an end at y = 20 moves to x = 4.
            if (first_point.Y > this.ymax)
            {
                temp_xmin = this.LinearEquationX(this.ymax, this.a, this.b);
            }
            if (first_point.Y < this.ymin)
            {
                temp_xmin = this.LinearEquationX(this.ymin, this.a, this.b);
            }
            if (second_point.Y > this.ymax)
            {
                temp_xmax = this.LinearEquationX(this.ymax, this.a, this.b);
            }
            if (second_point.Y < this.ymin)
            {
                temp_xmax = this.LinearEquationX(this.ymin, this.a, this.b);
            }


            PointF[] p = new PointF[2];
            // Both ends are recomputed from the possibly clipped x values; the result always has
            // exactly two points.
            for (int i = 0; i < x.Length; i++)
            {
                p[0] = new PointF((float)DetectXLog(temp_xmin), (float)DetectYLog(LinearEquationY(temp_xmin, a, b)));
                p[1] = new PointF((float)DetectXLog(temp_xmax), (float)DetectYLog(LinearEquationY(temp_xmax, a, b)));
            }
            return p;

        }

        /// <summary>
        /// Refits the line and returns the intercept; both fields a and b are overwritten.
        /// </summary>
        private float ComputeA(float[] x, float[] y)
        {
            this.b = (this.SummationMultiple(x, y) - this.Summation(x) * this.Summation(y) / (float)x.Length) / (this.Summation(this.Square(x)) - this.Square(this.Summation(x)) / (float)x.Length);
            this.a = this.Average(y) - this.b * this.Average(x);

            return this.a;

        }

        /// <summary>
        /// Refits only the slope and returns it, overwriting field b.
        /// </summary>
        private float ComputeB(float[] x, float[] y)
        {

            this.b = (this.SummationMultiple(x, y) - this.Summation(x) * this.Summation(y) / (float)x.Length) / (this.Summation(this.Square(x)) - this.Square(this.Summation(x)) / (float)x.Length);

            return this.b;
        }

        /// <summary>
        /// Squared Pearson correlation: (nΣxy − ΣxΣy)² / ((nΣx² − (Σx)²)(nΣy² − (Σy)²)). For x =
        /// 1,2,3 and y = 2,4,6: (84 − 72)/√(6·24) = 12/12 = 1, so r² = 1.
        /// </summary>
        private double Compute_RSquare(float[] x, float[] y)
        {
            double r2 = 0;

            r2 = Square((x.Length * this.SummationMultiple(x, y) - this.Summation(x) * this.Summation(y)) / Math.Sqrt((double)((x.Length * this.Summation(this.Square(x)) - this.Square(this.Summation(x))) * (y.Length * this.Summation(this.Square(y)) - this.Square(this.Summation(y))))));
            return r2;
        }

        #region render methods
        /// <summary>
        /// 2D render: maps each X,Y pair to screen, fits a regression per series, then draws lines,
        /// regression segments, equation text and markers in that order, so markers end up on top.
        /// </summary>
        protected override void Render(Graphics g, Plot plot)
        {
            // The no-argument MapData is expected to fill datapoint; if it stays null, nothing is
            // drawn apart from the tooltip refresh at the end.
            if (datapoint == null)
                this.MapData();

            if (datapoint != null)
            {
                // SeriesCount holds the column count set by MapData, so at least one X,Y pair is
                // required.
                if (this.SeriesCount < 2)
                {
                    this.DrawUserNotifyText(g, "Input Data was not in a correct format, the scatter chart View2D much have gather than or equal 2 series");
                    return;
                }
                // Labels are rebuilt before drawing so the tooltip pass at the end matches this
                // data.
                this.Update2DScatterDataPoint();

                int ColumnCount = datapoint.GetLength(0);
                int RowCount = datapoint.GetLength(1);
                // Series count is half the column count, so an odd final column is ignored.
                Properties.NumSeries = ColumnCount / 2;

                bool visible = true;
                PointF Position = new PointF(0, 0);
                System.Drawing.Point screen;

                SolidBrush brush = new SolidBrush(Color.Black);
                Pen p = new Pen(System.Drawing.Color.Black);
                this.point = new System.Drawing.Point[ColumnCount / 2, RowCount];

                // These buffers are shared across series and overwritten by each series in turn.
                float[] x_data = new float[RowCount];
                float[] y_data = new float[RowCount];
                System.Drawing.Point[,] point_r = new System.Drawing.Point[ColumnCount / 2, RowCount];

                string[] _result = new string[ColumnCount / 2];

                // j is the X column of series i and advances by 2 per series.
                int j = 0;
                for (int i = 0; i < ColumnCount / 2; i++)
                {
                    for (int u = 0; u < RowCount; u++)
                    {
                        // Axis-mapped values go both into the regression inputs and to
                        // World2Screen.
                        Position.X = (float)this.XAxis.MapValue(datapoint[j, u]);
                        Position.Y = (float)this.YAxis.MapValue(datapoint[j + 1, u]);
                        x_data[u] = Position.X;
                        y_data[u] = Position.Y;

                        screen = ((Graphics2D)plot).World2Screen(Position, ref visible);
                        this.point[i, u] = screen;
                    }

                    // The fit uses the mapped values of this series; its two world endpoints
                    // become screen points in point_r.
                    PointF[] p_r = MakeRegression(x_data, y_data);
                    System.Drawing.Point[] result = new System.Drawing.Point[p_r.Length];
                    for (int x = 0; x < p_r.Length; x++)
                    {
                        result[x] = ((Graphics2D)plot).World2Screen(p_r[x]);
                        point_r[i, x] = result[x];
                    }



                    // Equation text reads "y = (slope) x + (intercept)" with four decimals,
                    // followed by R². Each entry starts with a newline.
                    _result[i] = "\n" + "Series " + i + "  " + "Equation :" + "\n" + "y = (" + ComputeB(x_data, y_data).ToString("F4") + ") x + (" + ComputeA(x_data, y_data).ToString("F4") + ")" +
                        "\n" + "R Square = " + Compute_RSquare(x_data, y_data).ToString("F4");
                    j += 2;

                }
                // With per-series styling on, lines are drawn only for series whose own Showline
                // is set; otherwise the global ShowLine applies to all series.
                if (((ChartStyle)this.Style).ScatterProperties.Series)
                {
                    for (int j2 = 0; j2 < ColumnCount / 2; j2++)
                    {
                        if (((ChartStyle)Style).ScatterProperties.SeriesStyle[j2].Showline)
                        {
                            p.Color = ((ChartStyle)Style).ScatterProperties.SeriesStyle[j2].LineColor;

                            p.DashStyle = ((ChartStyle)Style).ScatterProperties.SeriesStyle[j2].LineStyle;
                            p.Width = (float)((ChartStyle)Style).ScatterProperties.SeriesStyle[j2].LineThickness;
                            // Consecutive rows are joined in row order, so the line follows data
                            // order rather than sorted X.
                            for (int k = 1; k < RowCount; k++)
                            {
                                g.DrawLine(p, this.point[j2, k - 1], this.point[j2, k]);
                            }
                        }
                    }
                }
                else if (((ChartStyle)this.Style).ScatterProperties.ShowLine)
                {
                    for (int j2 = 0; j2 < ColumnCount / 2; j2++)
                    {
                        p.Color = ((ChartStyle)this.Style).ScatterProperties.LineColor;
                        p.Width = (float)((ChartStyle)this.Style).ScatterProperties.LineThickness;
                        p.DashStyle = ((ChartStyle)this.Style).ScatterProperties.LineStyle;
                        for (int k = 1; k < RowCount; k++)
                        {
                            g.DrawLine(p, this.point[j2, k - 1], this.point[j2, k]);
                        }

                    }
                }

                // Each regression is one segment between its two clipped endpoints; the k loop
                // runs once.
                if (((ChartStyle)Style).ScatterProperties.Regression)
                {
                    if (((ChartStyle)Style).ScatterProperties.Series)
                    {
                        for (int j2 = 0; j2 < ColumnCount / 2; j2++)
                        {
                            p.Color = ((ChartStyle)Style).ScatterProperties.SeriesStyle[j2].SeriesColor;

                            p.DashStyle = ((ChartStyle)Style).ScatterProperties.SeriesStyle[j2].LineStyle;
                            p.Width = (float)((ChartStyle)Style).ScatterProperties.SeriesStyle[j2].LineThickness;
                            for (int k = 1; k < 2; k++)
                            {
                                g.DrawLine(p, point_r[j2, k - 1], point_r[j2, k]);
                            }
                        }
                    }
                    else
                    {
                        for (int j2 = 0; j2 < ColumnCount / 2; j2++)
                        {
                            p.Color = GetStyleColor(j2);
                            p.Width = (float)((ChartStyle)this.Style).ScatterProperties.LineThickness;
                            p.DashStyle = ((ChartStyle)this.Style).ScatterProperties.LineStyle;
                            for (int k = 1; k < 2; k++)
                            {
                                g.DrawLine(p, point_r[j2, k - 1], point_r[j2, k]);
                            }

                        }
                    }
                }

                // Equation blocks stack down from the top-left of the drawable area, 10 px in,
                // each one measured-text height below the previous one.
                if (((ChartStyle)Style).ScatterProperties.RegressionInfo)
                {
                    for (int j2 = 0; j2 < ColumnCount / 2; j2++)
                    {
                        {
                            SizeF s = g.MeasureString(_result[j2], this.Font);
                            RectangleF r = this.InternalDrawableArea;
                            RectangleF labelRect = new RectangleF(0, 0, 0, 0);
                            labelRect.Width = s.Width;
                            labelRect.Height = s.Height;
                            labelRect.X = r.X + 10;
                            labelRect.Y = r.Y + j2 * s.Height;
                            brush.Color = ((ChartStyle)this.Style).ForeColor;
                            g.DrawString(_result[j2], this.BaseChartStyle.DataPointLabel.Font, brush, labelRect);
                        }
                    }
                }



                // The marker type and size are chosen per point: per-series style first, then
                // MultiMarker (the a-th MarkerType name), then the global marker.
                Size size = new Size(0, 0);
                for (int a = 0; a < ColumnCount / 2; a++)
                {
                    for (int b = 0; b < RowCount; b++)
                    {

                        if (((ChartStyle)Style).ScatterProperties.Series)
                        {
                            marker = MarkerFactory.MakeMarker(((ChartStyle)Style).ScatterProperties.SeriesStyle[a].MarkerType);
                            // Sizes pass through SetMarkerSize with the constant factor shown,
                            // while View3D uses the style size directly.
                            size = this.SetMarkerSize(this.Properties.SeriesStyle[a].MarkerSize, 2.5E-03F);


                        }
                        else if (((ChartStyle)Style).ScatterProperties.MultiMarker)
                        {
                            marker = MarkerFactory.MakeMarker((Valdezo.Elements.Markers.MarkerType)Enum.Parse(typeof(Valdezo.Elements.Markers.MarkerType), markerName[a]));
                            size = this.SetMarkerSize( this.BaseChartStyle.MarkerProperties.MarkerSize, 2.5E-03F);

                        }
                        else
                        {
                            marker = MarkerFactory.MakeMarker(((ChartStyle)Style).MarkerProperties.MarkerType);
                            size = this.SetMarkerSize(this.BaseChartStyle.MarkerProperties.MarkerSize, 2.5E-03F);
                        }


                        if (((ChartStyle)Style).ScatterProperties.Series)
                        {
                            marker.Draw(g, size, this.point[a, b], ((ChartStyle)Style).ScatterProperties.SeriesStyle[a].SeriesColor);
                        }
                        else
                        {
                            marker.Draw(g, size, this.point[a, b], GetStyleColor(a));
                        }
                    }
                }
                // Disposed only on this path; the early return above comes before they are
                // created.
                p.Dispose();
                brush.Dispose();
            }

            // Runs even when nothing was drawn, rebuilding hit regions from the current label
            // list.
            UpdateScatterToolTip();
        }

        /// <summary>
        /// View3D render: like the 2D path, but positions go through DetectXLog/DetectYLog, there
        /// is no regression, and each point's visibility is tracked.
        /// </summary>
        protected override void RenderView3D(Graphics g, Plot plot)
        {
            if (datapoint == null)
                this.MapData();

            if (datapoint != null)
            {
                if (this.SeriesCount < 2)
                {
                    this.DrawUserNotifyText(g, "Input Data was not in a correct format, the scatter chart View3D much have gather than or equal 2 series");
                    return;
                }
                int ColumnCount = datapoint.GetLength(0);
                int RowCount = datapoint.GetLength(1);

                this.Update2DScatterDataPoint();
                Properties.NumSeries = ColumnCount / 2;

                bool visible = true;


                PointF Position = new PointF(0, 0);
                System.Drawing.Point screen;
                SolidBrush brush = new SolidBrush(Color.Black);
                System.Drawing.Pen p = new System.Drawing.Pen(Color.Black);

                this.point = new System.Drawing.Point[ColumnCount / 2, RowCount];
                bool[,] pointVisible = new bool[ColumnCount / 2, RowCount];

                int j = 0;
                for (int i = 0; i < ColumnCount / 2; i++)
                {
                    for (int u = 0; u < RowCount; u++)
                    {
                        Position.X = (float)DetectXLog(datapoint[j, u]);
                        Position.Y = (float)DetectYLog(datapoint[j + 1, u]);

                        // Reset for every point, because World2Screen reports through the ref flag
                        // whether this point is visible.
                        visible = true;
                        screen = ((Graphics2D)plot).World2Screen(Position, ref visible);
                        this.point[i, u] = screen;
                        pointVisible[i, u] = visible;
                    }

                    j += 2;
                }
                // Connecting lines are drawn for every point, visible or not.
                if (((ChartStyle)Style).ScatterProperties.Series)
                {
                    for (int j2 = 0; j2 < ColumnCount / 2; j2++)
                    {
                        if (((ChartStyle)Style).ScatterProperties.SeriesStyle[j2].Showline)
                        {
                            p.Color = ((ChartStyle)Style).ScatterProperties.SeriesStyle[j2].LineColor;
                            p.DashStyle = ((ChartStyle)Style).ScatterProperties.SeriesStyle[j2].LineStyle;
                            p.Width = (float)((ChartStyle)Style).ScatterProperties.SeriesStyle[j2].LineThickness;
                            for (int k = 1; k < RowCount; k++)
                            {
                                g.DrawLine(p, this.point[j2, k - 1], this.point[j2, k]);
                            }
                        }
                    }
                }
                else if (((ChartStyle)this.Style).ScatterProperties.ShowLine)
                {
                    for (int j2 = 0; j2 < ColumnCount / 2; j2++)
                    {
                        p.Color = ((ChartStyle)this.Style).ScatterProperties.LineColor;
                        p.Width = (float)((ChartStyle)this.Style).ScatterProperties.LineThickness;
                        p.DashStyle = ((ChartStyle)this.Style).ScatterProperties.LineStyle;
                        for (int k = 1; k < RowCount; k++)
                        {
                            g.DrawLine(p, this.point[j2, k - 1], this.point[j2, k]);
                        }

                    }
                }


                Size size = new Size(0, 0);
                for (int a = 0; a < ColumnCount / 2; a++)
                {
                    for (int b = 0; b < RowCount; b++)
                    {
                        if (((ChartStyle)Style).ScatterProperties.Series)
                        {
                            marker = MarkerFactory.MakeMarker(((ChartStyle)Style).ScatterProperties.SeriesStyle[a].MarkerType);
                            // Marker sizes come straight from the style here, without
                            // SetMarkerSize.
                            size = ((ChartStyle)this.Style).ScatterProperties.SeriesStyle[a].MarkerSize;
                        }
                        else if (((ChartStyle)this.Style).ScatterProperties.MultiMarker)
                        {
                            marker = MarkerFactory.MakeMarker((Valdezo.Elements.Markers.MarkerType)Enum.Parse(typeof(Valdezo.Elements.Markers.MarkerType), markerName[a]));
                            size = ((ChartStyle)this.Style).MarkerProperties.MarkerSize;
                        }
                        else
                        {
                            marker = MarkerFactory.MakeMarker(((ChartStyle)Style).MarkerProperties.MarkerType);
                            size = ((ChartStyle)this.Style).MarkerProperties.MarkerSize;
                        }

                        // Only points marked visible by World2Screen get a marker.
                        if (pointVisible[a, b])
                        {
                            if (((ChartStyle)Style).ScatterProperties.Series)
                            {
                                marker.Draw(g, size, this.point[a, b], ((ChartStyle)Style).ScatterProperties.SeriesStyle[a].SeriesColor);
                            }
                            else
                            {
                                marker.Draw(g, size, this.point[a, b], GetStyleColor(a));
                            }
                        }
                    }
                }
                p.Dispose();
                brush.Dispose();
            }
            UpdateScatterToolTip();

        }

        /// <summary>
        /// Real 3D render: needs at least three columns for one X,Y,Z triple, then rebuilds 3D
        /// labels before drawing the cubes.
        /// </summary>
        protected override void Render3D(Graphics g, Plot plot)
        {
            if (this.datapoint == null)
                this.MapData();

            if (datapoint != null)
            {
                if (this.SeriesCount < 3)
                {
                    this.DrawUserNotifyText(g, "This chart requires at least 3 series to define the datapoints.  Review the data and datalayout object to correct this issue.");
                    return;
                }
                this.UpdateReal3DScatterDataPoint();

                DrawScatter3D(g);

            }
        }

        #endregion


        /// <summary>
        /// Copies every value as float and sets SeriesCount to the column count and CategoryCount
        /// to the row count.
        /// </summary>
        protected override void MapData(IValdezoData data)
        {
            int ColumnCount = data.GetColumnCount();
            int RowCount = data.GetRowCount();

            // Allocated before the copy, so if GetValue throws partway, the cells after it keep 0
            // and the error is only logged.
            this.datapoint = new float[ColumnCount, RowCount];

            try
            {
                for (int i = 0; i < ColumnCount; i++)
                {
                    for (int j = 0; j < RowCount; j++)
                    {
                        this.datapoint[i, j] = (float)data.GetValue(i, j);
                    }
                }
            }
            catch (Exception e)
            {
                Valdezo.Utils.Debug.MDebug.Log(
                    "Error in initialize component of the wizard..." + e.StackTrace);
            }

            SeriesCount = ColumnCount;
            CategoryCount = RowCount;
        }

        protected override void Pre_Layout()
        {
        }


        /// <summary>
        /// One legend item per series. Real3D uses a square per triple; the other views use a
        /// scatter symbol per pair, with the same colour and marker rules as rendering.
        /// </summary>
        protected override LegendItemsEventArgs GetPrimaryLegendItems()
        {

            if (datapoint != null)
            {

                LegendItemsEventArgs e = new LegendItemsEventArgs();
                LegendItem item;
                int ColumnCount = datapoint.GetLength(0);
                int x = 0;

                if (this.IsReal3D())
                {
                    for (int j = 0; j < (ColumnCount - 2); j = j + 3)
                    {
                        // Legend names are zero-based ("Series#0"), while the data point labels
                        // use 1-based numbers.
                        x = j / 3;
                        item = new LegendItem(LegendSymbol.Square, GetStyleColor(x), "Series#" + x);
                        e.Items.Add(item);
                    }
                }
                else
                {
                    Color colr = this.BaseChartStyle.BackColor;
                    for (int j = 0; j < (ColumnCount - 1); j = j + 2)
                    {
                        x = j / 2;
                        if (Properties.Series)
                        {
                            colr = Properties.SeriesStyle[x].SeriesColor;

                        }
                        else
                        {
                            colr = GetStyleColor(x);
                        }


                        item = new LegendItem(LegendSymbol.Scatter, colr, "Series#" + x);

                        if (Properties.Series)
                        {
                            item.MarkerType = Properties.SeriesStyle[x].MarkerType.ToString();
                        }
                        else if (Properties.MultiMarker)
                        {
                            // Same name lookup as the MultiMarker branch of rendering, so the
                            // legend symbol matches the drawn marker.
                            item.MarkerType = this.markerName[x];
                        }
                        else
                        {
                            item.MarkerType = this.BaseChartStyle.MarkerProperties.MarkerType.ToString();
                        }

                        e.Items.Add(item);
                    }

                }



                return e;
            }
            // With no mapped data, null is returned.
            return null;
        }


        /// <summary>
        /// Rebuilds the label list with one entry per X,Y point. Each entry holds its raw world
        /// position, its coordinate text, a 1-based series name, the row label and the X value.
        /// </summary>
        private void Update2DScatterDataPoint()
        {
            if (this.datapoint != null)
            {
                DataPointLabel.HorizontalOffSet = .2f;
                DataPointLabel.VerticalOffSet = .2f;
                DataPointLabel.Clear();

                int ColumnCount = datapoint.GetLength(0);
                int RowCount = datapoint.GetLength(1);
                PointF cp = PointF.Empty;
                int z = 0;
                // The bound ColumnCount − 1 keeps i + 1 inside the grid, so a trailing odd column
                // is skipped.
                for (int i = 0; i < (ColumnCount - 1); i = i + 2)
                {
                    z++;
                    for (int j = 0; j < RowCount; j++)
                    {
                        cp.X = datapoint[i, j];
                        cp.Y = datapoint[i + 1, j];
                        PointF p = new PointF(datapoint[i, j], datapoint[i + 1, j]);
                        // RowsLabel is indexed by row, so it needs at least RowCount entries.
                        DataPointLabel.Add(new DataPoint(p, p, cp.ToString(), "Series#" + z, z, RowsLabel[j], j, datapoint[i, j], 0.0F));
                    }

                }
            }
        }

        /// <summary>
        /// Same as the 2D label rebuild, but for X,Y,Z triples. The bound ColumnCount − 2 keeps i +
        /// 2 inside the grid.
        /// </summary>
        private void UpdateReal3DScatterDataPoint()
        {
            if (datapoint != null)
            {
                DataPointLabel.HorizontalOffSet = .2f;
                DataPointLabel.VerticalOffSet = .2f;
                DataPointLabel.Clear();

                int ColumnCount = datapoint.GetLength(0);
                int RowCount = datapoint.GetLength(1);
                Point3DF cp = Point3DF.Empty;
                int z = 0;
                for (int i = 0; i < (ColumnCount - 2); i = i + 3)
                {
                    z++;
                    for (int j = 0; j < RowCount; j++)
                    {
                        cp.X = datapoint[i, j];
                        cp.Y = datapoint[i + 1, j];
                        cp.Z = datapoint[i + 2, j];

                        Point3DF p = new Point3DF(datapoint[i, j], datapoint[i + 1, j], datapoint[i + 2, j]);
                        DataPointLabel.Add(new DataPoint(p, p, cp.ToString(), "Series#" + z, z, RowsLabel[j], j, datapoint[i, j], 0.0F));
                    }

                }
            }
        }

        /// <summary>
        /// Replaces all hit-test regions with a 16 px circle around the screen position of each
        /// label's X,Y. The tooltip fields are copied from the label.
        /// </summary>
        private void UpdateScatterToolTip()
        {
            ChartHitTest.Clear();
            {
                int i = 0;
                System.Drawing.Point p;
                DataPoint dat;
                while (i < this.DataPointLabel.Count)
                {
                    HitTestInfo ti = new HitTestInfo();
                    dat = this.DataPointLabel.GetDataPoint(i);
                    // Only X and Y are projected, so for 3D labels the Z coordinate does not
                    // affect the region.
                    p = this.Plot.World2Screen(dat.Point.X, dat.Point.Y);

                    GraphicsPath path = new GraphicsPath();
                    path.AddEllipse((RectangleF)new System.Drawing.Rectangle(p.X - datapointRadius, p.Y - datapointRadius, datapointRadius * 2, datapointRadius * 2));
                    ti.SetRegion(path);
                    ti.ColumnNumber = dat.ColumnNumber;
                    ti.RowNumber = dat.RowNumber;
                    ti.ColumnLabel = dat.ColumnLabel;
                    ti.RowLabel = dat.RowLabel;
                    ti.Value = dat.Value;
                    ti.Label = dat.Label;

                   this.ChartHitTest.Add(ti);


                    i++;
                }
            }
        }

        /// <summary>
        /// After a view switch, the labels are rebuilt for the new layout (triples for Real3D,
        /// pairs otherwise). The legend is invalidated because its items differ between the two
        /// layouts.
        /// </summary>
        protected override void OnChartViewChanged(ChartViewEventArgs vea)
        {
            base.OnChartViewChanged(vea);

            if (vea.ChartView == ChartViews.Real3D)
            {
                this.UpdateReal3DScatterDataPoint();
            }
            else
            {
                this.Update2DScatterDataPoint();
            }

            this.InvalidateLegend();
        }

    }
}
