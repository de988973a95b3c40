/*
 * Provides shared bar-chart behaviour that concrete bar charts extend. It copies the data source
 * into a series-by-category float grid and adjusts bar and group spacing when the view switches
 * between real 3D and 2D. It also builds legend entries, one set per series and one per category.
 * The render methods and UpdateBarDataPoint do nothing at this level, and HorizontalGroupBarChart
 * overrides them. Axis fit-border changes, data point visibility, view changes and Stacked changes
 * are each routed to UpdateBarDataPoint, so value labels are rebuilt after each of them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Valdezo.Advanced;
using Valdezo.Data.DataSet;
using Valdezo.Elements.Legend;
using Valdezo.Glib.Styles;

namespace Valdezo.Charts.Bar
{
	public class BarChart : BaseChart
	{
	    private Container components;
	    /// <summary>
	    /// Bar values indexed as [series, category]: the first index is the data column and the
	    /// second is the row. It stays null until MapData runs.
	    /// </summary>
	    protected internal float[,] datapoint;
	    /// <summary>
	    /// Each flag lets Pre_Layout adjust spacing once per switch into its mode; entering one
	    /// mode re-arms the flag for the other.
	    /// </summary>
	    private bool firstTime3D = true;
	    private bool firstTime2D = true;

	    protected BarChart(bool webmode) : base(webmode)
	    {
	        WriteLog(" ( Bar ) Constructor with Web Mode");
	        InitializeComponent();
	        ClipChartArea = true;
	        // Attaching this handler during construction means any later toggle of Stacked
	        // rebuilds the data point labels.
	        Properties.StackedChanged += new EventHandler(BarChart_Stacked);
	        BindAllEvent();
	        PostInitializeComponent();
	    }

	    protected BarChart() : this(false)
	    {
	        WriteLog(" ( Bar ) Constructor");
	    }

	    protected override void Dispose(bool disposing)
	    {
	        if (disposing && components != null)
	        {
	            components.Dispose();
	        }
	        base.Dispose(disposing);
	    }

	    protected override ValdezoDataSet InitializeDemoData()
	    {
	        return new AutoDataSet().GetValdezoDemoDataSet(DemoDataType.Normal);
	    }

	    /// <summary>
	    /// The cast requires Style to be a ChartStyle; any other style type throws
	    /// InvalidCastException here.
	    /// </summary>
	    protected internal BarProperties Properties
	    {
	        get { return ((ChartStyle)Style).BarProperties; }
	    }

	    private void InitializeComponent()
	    {
	        components = new Container();
	    }

	    /// <summary>
	    /// Draws nothing at this level; HorizontalGroupBarChart overrides all three render methods.
	    /// </summary>
	    protected override void Render(Graphics g, Valdezo.Glib.Drawing.Plot plot)
	    {
	    }

	    protected override void RenderView3D(Graphics g, Valdezo.Glib.Drawing.Plot plot)
	    {
	    }

	    protected override void Render3D(Graphics g, Valdezo.Glib.Drawing.Plot plot)
	    {
	    }

	    /// <summary>
	    /// Copies every cell as float. Example: 3 columns and 4 rows give a [3,4] grid with
	    /// SeriesCount 3 and CategoryCount 4; zero columns or rows give an empty grid.
	    /// </summary>
	    protected override void MapData(IValdezoData data)
	    {
	        int columns = data.GetColumnCount();
	        int rows = data.GetRowCount();
	        Properties.NumSeries = columns;
	        datapoint = new float[columns, rows];
	        for (int column = 0; column < columns; column++)
	        {
	            for (int row = 0; row < rows; row++)
	            {
	                datapoint[column, row] = (float)data.GetValue(column, row);
	            }
	        }
	        SeriesCount = columns;
	        CategoryCount = rows;
	    }

	    /// <summary>
	    /// When the view first becomes real 3D, a bar/group spacing pair of exactly 0/10 is widened
	    /// to 20/30. When the view first returns to 2D, exactly 20/30 is narrowed back to 0/10. Any
	    /// other pair is left untouched, so spacing set to other values survives the switch.
	    /// </summary>
	    protected override void Pre_Layout()
	    {
	        if (IsReal3D() && firstTime3D)
	        {
	            if (Properties.BarSpacing == 0 && Properties.GroupSpacing == 10)
	            {
	                Properties.GroupSpacing = 30;
	                Properties.BarSpacing = 20;
	            }
	            firstTime3D = false;
	            firstTime2D = true;
	        }
	        if (!IsReal3D() && firstTime2D)
	        {
	            if (Properties.BarSpacing == 20 && Properties.GroupSpacing == 30)
	            {
	                Properties.GroupSpacing = 10;
	                Properties.BarSpacing = 0;
	            }
	            firstTime2D = false;
	            firstTime3D = true;
	        }
	        // Stacking is switched off whenever the view is real 3D, and nothing here turns it
	        // back on when the view returns to 2D.
	        if (IsReal3D() && Properties.Stacked)
	        {
	            Properties.Stacked = false;
	        }
	    }

	    /// <summary>
	    /// Returns the largest per-row sum across all columns, the highest end a stacked bar can
	    /// reach. Example: rows [3,4] and [5,-1] sum to 7 and 4, giving 7. The running maximum
	    /// starts at 0, so data whose rows all sum negative, or that has no rows, yields 0.
	    /// </summary>
	    protected internal float GetDataMaximum(IValdezoData data)
	    {
	        int columns = data.GetColumnCount();
	        int rows = data.GetRowCount();
	        float rowSum = 0f;
	        float maximum = 0f;
	        for (int row = 0; row < rows; row++)
	        {
	            rowSum = 0f;
	            for (int column = 0; column < columns; column++)
	            {
	                rowSum += (float)data.GetValue(column, row);
	            }
	            maximum = Math.Max(maximum, rowSum);
	        }
	        return maximum;
	    }

	    /// <summary>
	    /// Only acts when the empty-point style applies. A zero becomes 0.05 when ShowZeroDataPoint
	    /// is set, so a thin bar is still drawn. A value equal to the hidden value becomes 0 when
	    /// the connected style is ZeroValue. The zero test runs first.
	    /// </summary>
	    protected float DetectedEmptyDataPoint(float input)
	    {
	        EmptyDataPointStyle emptyStyle = BaseChartStyle.EmptyDataPointStyle;
	        if (emptyStyle.IsApply)
	        {
	            if (emptyStyle.ShowZeroDataPoint && input == 0f)
	            {
	                input = 0.05f;
	            }
	            if (input == emptyStyle.GetHiddenValue() && emptyStyle.ConnectedStyle == ConnectedStyle.ZeroValue)
	            {
	                input = 0f;
	            }
	        }
	        return input;
	    }

	    protected override void OnAxisXFitBorderChanged(object sender, EventArgs e)
	    {
	        UpdateBarDataPoint();
	    }

	    protected override void OnAxisYFitBorderChanged(object sender, EventArgs e)
	    {
	        UpdateBarDataPoint();
	    }

	    /// <summary>
	    /// Empty here; HorizontalGroupBarChart overrides it to clear and rebuild the value labels.
	    /// </summary>
	    protected internal virtual void UpdateBarDataPoint()
	    {
	    }

	    protected override void OnDataPointVisibleChanged(object sender, EventArgs e)
	    {
	        UpdateBarDataPoint();
	    }

	    /// <summary>
	    /// One entry per series. Column labels are used when the layout is null or series are in
	    /// columns, and row labels otherwise. Colour index i matches the series index used for
	    /// drawing. In 2D with series styles enabled, an entry takes its series' fill, but only for
	    /// indexes that the SeriesStyle list covers.
	    /// </summary>
	    protected override LegendItemsEventArgs GetPrimaryLegendItems()
	    {
	        LegendItemsEventArgs items = new LegendItemsEventArgs();
	        LegendItem item;
	        if (ChartDataLayout == null || ChartDataLayout.DataSeriesInColumns)
	        {
	            for (int i = 0; i < ColumnsLabel.Length; i++)
	            {
	                item = new LegendItem(LegendSymbol.Square, GetStyleColor(i), ColumnsLabel[i]);
	                if (!IsReal3D() && Properties.Series && i < Properties.SeriesStyle.Count)
	                {
	                    item.BackgroundFillObject = Properties.SeriesStyle[i].FillObject;
	                }
	                items.Items.Add(item);
	            }
	        }
	        else
	        {
	            for (int i = 0; i < RowsLabel.Length; i++)
	            {
	                item = new LegendItem(LegendSymbol.Square, GetStyleColor(i), RowsLabel[i]);
	                if (!IsReal3D() && Properties.Series && i < Properties.SeriesStyle.Count)
	                {
	                    item.BackgroundFillObject = Properties.SeriesStyle[i].FillObject;
	                }
	                items.Items.Add(item);
	            }
	        }
	        return items;
	    }

	    /// <summary>
	    /// One entry per category, using the label set opposite to the primary legend. The text
	    /// uses the fore colour, and the symbol is painted with a brush of style colour i.
	    /// </summary>
	    protected override LegendItemsEventArgs GetSecondaryLegendItems()
	    {
	        LegendItemsEventArgs items = new LegendItemsEventArgs();
	        Color foreColor = BaseChartStyle.ForeColor;
	        if (ChartDataLayout == null || ChartDataLayout.DataSeriesInColumns)
	        {
	            for (int i = 0; i < RowsLabel.Length; i++)
	            {
	                LegendItem item = new LegendItem(LegendSymbol.Square, foreColor, RowsLabel[i]);
	                item.Brush = new SolidBrush(GetStyleColor(i));
	                items.Items.Add(item);
	            }
	        }
	        else
	        {
	            for (int i = 0; i < ColumnsLabel.Length; i++)
	            {
	                LegendItem item = new LegendItem(LegendSymbol.Square, foreColor, ColumnsLabel[i]);
	                item.Brush = new SolidBrush(GetStyleColor(i));
	                items.Items.Add(item);
	            }
	        }
	        return items;
	    }

	    protected override void OnChartViewChanged(ChartViewEventArgs vea)
	    {
	        // The legend is invalidated and the labels rebuilt before the base handler runs.
	        InvalidateLegend();
	        UpdateBarDataPoint();
	        base.OnChartViewChanged(vea);
	    }

	    protected internal virtual void BarChart_Stacked(object sender, EventArgs e)
	    {
	        WriteLog(" (BarChart) BarChart_Stacked Changed ");
	        UpdateBarDataPoint();
	    }
	}
}
