/*
 * Wraps a third-party web chart so that a report chart's type, legend, size and group/pivot/value
 * column choices can be stored as XML, bound to query data and rendered to a cached PNG. Property
 * setters write straight into the wrapped chart and raise change events. The column-name and
 * legend setters also start a background rebind, which waits on one lock and then calls BindData.
 * BindData rebuilds the web chart from the user settings, sets axis labels and data layout from
 * the data set's column count and format, binds the data, and raises a finish event on every exit.
 * Images are cached under a key built from the instance hash code, and ChartImageFileName rebuilds
 * that key to find the file.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using Valdezo;
using Valdezo.Charts;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Container.Layout;
using System.Xml.Serialization;
using System.Xml;
using System.Drawing.Imaging;
using ELM.Common.Database;

namespace ELM.Reports.CustomReports.ReportChart
{
	///	<summary>
	///	Serializable wrapper around the Valdezo web chart component.
	///	</summary>
	[System.ComponentModel.TypeConverter(typeof(PELVAVIOChartTypeConverter))]	
	public class PELVAVIOChart : IXmlSerializable
	{
		#region Member Variables
		/// <summary>
		/// Appears only in the DefaultValue attributes on Width and Height, which are metadata for
		/// designers and serializers; it does not set the chart's size.
		/// </summary>
		private const int m_piDefaultChartHeightWidth = 550;
		///<summary>
		///string that represents default error message to be displayed in charts when no data available.
		///error message may become customized for any particular language.
		///</summary>
		[XmlIgnore]
		public static string s_NoErrorMessage = "No data returned by query. Data required for chart formatting.";
		#endregion

		#region Delegates
		/// <summary>
		/// sPropertyName carries the changed property's name, such as "XAxisLabel", or
		/// "Width"/"Height" for size events.
		/// </summary>
		public delegate void PELVAVIOChartEventHandler(object sender, string sPropertyName);
		/// <summary>
		/// iDataSetColumnCount is the bound data set's column count; BindData passes 0 when it
		/// starts and whenever it stops before counting.
		/// </summary>
		public delegate void PELVAVIOChartDataEventHandler(object sender, int iDataSetColumnCount);
		#endregion

		#region Events
		/// <summary>
		/// Fired when any property on the chart has been changed.
		/// </summary>
		public event PELVAVIOChartEventHandler OnPropertyChanged;
		/// <summary>
		/// Fired when the size of the chart (height, width) has been changed.
		/// </summary>
		public event PELVAVIOChartEventHandler OnChartSizeChanged;
		/// <summary>
		/// Fired when the data binding has completed and the chart has data.
		/// </summary>
		public event PELVAVIOChartDataEventHandler OnFinishChartDataBind;
		/// <summary>
		/// Fired when the data binding has begun.
		/// </summary>
		public event PELVAVIOChartDataEventHandler OnBeginChartDataBind;
		/// <summary>
		/// Fired when the charting component has failed to chart.
		/// </summary>
		public event PELVAVIOChartErrorEventHandler OnDataBindByWorkerError;
		#endregion
		
		#region Public Attributes
		/// <summary>
		/// Created on first read by the PELVAVIODataSet getter; SetPELVAVIODataSet and
		/// SetSeriesAsRowsChartSettings replace it.
		/// </summary>
		private PELVAVIODataSet m_pPELVAVIODataSet;
		private Thread m_thDataBindThread;
		/// <summary>
		/// Holds only the most recently started worker, because each DataBindByBackGroundWorker
		/// call overwrites it with a new one.
		/// </summary>
		public System.ComponentModel.BackgroundWorker bgDataBind;
		private ValdezoChartWeb m_pValdezoChart;
		/// <summary>
		/// Percent of the base height used by SaveChartImageToFileFromPercentages; the setter keeps
		/// it at 1 or more.
		/// </summary>
		private int m_piHeightPercentage = 40;
		/// <summary>
		/// Makes BindData calls from background workers run one at a time, since several setters
		/// can start overlapping rebinds; the synchronous DataBind path does not take this lock.
		/// </summary>
		private readonly object m_pDataBindLock = new object();
		/// <summary>
		/// User Defined Single Valdezo Chart for single query.
		/// </summary>
		[XmlIgnore]
		public ValdezoChartWeb ValdezoChart
		{
			get
			{
				return m_pValdezoChart;
			}

			// Assigning null still leaves a chart in place, because InitializeChart creates a new
			// one when the field is empty; configured appearance and the render-error handler are
			// reapplied on each assignment.
			set
			{
				m_pValdezoChart = value;
				InitializeChart();
				if (OnPropertyChanged != null)
					OnPropertyChanged(m_pValdezoChart, "Chart");
			}
		}
				
		/// <summary>
		/// Chart Type to depict (Bar, Line, etc.)
		///</summary>
		[XmlAttribute]
		public ChartTypes ChartType
		{
			get
			{
				return ValdezoChart.Chart;
			}

			set
			{
				// Thickness is set before InitializeChart, which reapplies view, colors and
				// palette but does not touch line properties. SetChartColumnDependantSettings then
				// relabels the axes for the new orientation: switching a two-column set to
				// HorizontalBar puts column 1's name on the X axis.
				ValdezoChart.Chart = value;
				if (ValdezoChart.Chart == ChartTypes.Area)
				{
					ValdezoChart.ChartStyle.LineProperties.Thickness = 10;
				}
				//Reset ValdezoChart for user settings.
				InitializeChart();
				SetChartColumnDependantSettings();
			}
		}
		
		/// <summary>
		/// Chart X-Axis Label
		///</summary>
		[XmlAttribute]
		public string XAxisLabel
		{
			get
			{
				return ValdezoChart.XAxis.TitleStyle.Text;
			}

			set
			{
				ValdezoChart.XAxis.TitleStyle.Text = value;
				if (OnPropertyChanged != null)
					OnPropertyChanged(m_pValdezoChart, "XAxisLabel");
			}
		}
		
		/// <summary>
		/// Chart Y-Axis Label
		///</summary>
		[XmlAttribute]
		public string YAxisLabel
		{
			get
			{
				return ValdezoChart.YAxis.TitleStyle.Text;
			}

			set
			{
				ValdezoChart.YAxis.TitleStyle.Text = value;
				if (OnPropertyChanged != null)
					OnPropertyChanged(m_pValdezoChart, "YAxisLabel");
			}
		}
		
		/// <summary>
		/// Legend Position on Chart (Top, Bottom, etc..)
		///</summary>
		[XmlIgnore]
		public Position LegendPosition
		{
			get
			{
				return ValdezoChart.PrimaryLegend.DockPosition;
			}

			set
			{
				// Rebinds only on a real change, so assigning the current position does no work.
				if (value != ValdezoChart.PrimaryLegend.DockPosition)
				{
					ValdezoChart.PrimaryLegend.DockPosition = value;
					DataBindByBackGroundWorker();
					if (OnPropertyChanged != null)
						OnPropertyChanged(m_pValdezoChart, "LegendPosition");
				}
			}
		}

		[XmlAttribute]
		public int LegendPositionValue
		{
			get
			{
				return (int)ValdezoChart.PrimaryLegend.DockPosition;
			}
			set
			{
				// The integer is parsed through its decimal string, so 2 selects the Position
				// whose value is 2; unlike LegendPosition, this setter neither compares nor
				// rebinds.
				ValdezoChart.PrimaryLegend.DockPosition = (Position)Enum.Parse(typeof(Position), value.ToString());
				if (OnPropertyChanged != null)
					OnPropertyChanged(m_pValdezoChart, "LegendPosition");
			}
		}
		
		/// <summary>
		/// Legend Visiblity
		///</summary>
		[XmlAttribute]
		public bool LegendVisible
		{
			get
			{
				return ValdezoChart.PrimaryLegend.Visible;
			}

			set
			{
				// As with LegendPosition, only an actual change triggers a background rebind.
				if (value != ValdezoChart.PrimaryLegend.Visible)
				{
					ValdezoChart.PrimaryLegend.Visible = value;
					DataBindByBackGroundWorker();
					if (OnPropertyChanged != null)
						OnPropertyChanged(m_pValdezoChart, "LegendVisible");
				}
			}
		}

		/// <summary>
		/// Width of the chart.
		///</summary>
		[System.ComponentModel.DefaultValue(m_piDefaultChartHeightWidth)]
		[XmlAttribute]
		public int Width
		{
			get
			{
				// Converts the chart's stored width value to an int, so a fractional size is
				// rounded.
				return Convert.ToInt32(ValdezoChart.Width.Value);
			}

			set
			{
				// Raises OnChartSizeChanged rather than OnPropertyChanged and does not rebind; the
				// new size is used at the next render.
				ValdezoChart.Width = value;
				if (OnChartSizeChanged != null)
					OnChartSizeChanged(m_pValdezoChart, "Width");
			}
		}
		/// <summary>
		/// Height of the chart.
		///</summary>
		[System.ComponentModel.DefaultValue(m_piDefaultChartHeightWidth)]
		[XmlAttribute]
		public int Height
		{
			get
			{
				return Convert.ToInt32(ValdezoChart.Height.Value);
			}

			set
			{
				ValdezoChart.Height = value;
				if (OnChartSizeChanged != null)
					OnChartSizeChanged(m_pValdezoChart, "Height");
			}
		}
		
		/// <summary>
		/// PELVAVIO DataSet used to bind chart data.
		///</summary>
		[XmlIgnore]
		public PELVAVIODataSet PELVAVIODataSet
		{
			get
			{
				// The first read creates an empty data set, so reads through this property never
				// return null.
				if (m_pPELVAVIODataSet == null)
				{
					SetPELVAVIODataSet(new PELVAVIODataSet());
				}
				return m_pPELVAVIODataSet;
			}
		}
        private int m_piWidthPercentage = 100;
        [XmlAttribute]
        [System.ComponentModel.DefaultValue(80)]
        public int WidthPercentage
        {
            get { return m_piWidthPercentage; }
            set
            {
                // Values below 1, including 0 and negatives, become 1; there is no upper bound, so
                // 150 yields 1.5 times the base width.
                if (value < 1)
                    value = 1;
                m_piWidthPercentage = value;
            }
        }

        [XmlAttribute]
        [System.ComponentModel.DefaultValue(40)]
        public int HeightPercentage
        {
            get { return m_piHeightPercentage; }
            set
            {
                if (value < 1)
                    value = 1;
                m_piHeightPercentage = value;
            }
        }

        [XmlIgnore]
        public PELVAVIOChart Copy
		{
			get
			{
				// Copies user-facing settings into a new chart but not the data set. ValdezoChart
				// is assigned first so that the following setters write into the copied web chart.
				// Each column-name setter that sees a changed, non-empty name starts a background
				// bind on the copy.
				PELVAVIOChart pPELVAVIOChart = new PELVAVIOChart();

				pPELVAVIOChart.ValdezoChart = this.ReturnValdezoChartWebUserControlSettings();
				pPELVAVIOChart.ChartType = this.ChartType;
				pPELVAVIOChart.XAxisLabel = this.XAxisLabel;
				pPELVAVIOChart.YAxisLabel = this.YAxisLabel;

                pPELVAVIOChart.LegendPosition = this.LegendPosition;
                pPELVAVIOChart.LegendPositionValue = this.LegendPositionValue;

                pPELVAVIOChart.LegendVisible = this.LegendVisible;
				pPELVAVIOChart.Width = this.Width;
				pPELVAVIOChart.Height = this.Height;

				pPELVAVIOChart.GroupByColumnName = this.GroupByColumnName;
				pPELVAVIOChart.PivotOnColumnName = this.PivotOnColumnName;
				pPELVAVIOChart.ValueColumnName = this.ValueColumnName;

                pPELVAVIOChart.WidthPercentage = this.WidthPercentage;
                pPELVAVIOChart.HeightPercentage = this.HeightPercentage;

				return pPELVAVIOChart;
			}
		}

        [XmlAttribute]
        [System.ComponentModel.DefaultValue("")]
        public string GroupByColumnName
        {
			get
			{
				return this.PELVAVIODataSet.GroupByColumnName;
			}

			set
			{
				// Null or empty values are ignored, so a stored name cannot be cleared here. The
				// comparison trims and ignores case, so setting " region " after "Region" does not
				// rebind.
				if ( ((value != string.Empty) && (value != null)) && (value.Trim().ToLower() != this.GroupByColumnName.Trim().ToLower()) )
				{
					this.PELVAVIODataSet.GroupByColumnName = value;
					this.DataBindByBackGroundWorker();
				}
			}
		}
		/// <summary>
		/// PivotOnColumn to base data lookup.
		///</summary>
        [System.ComponentModel.DefaultValue("")]
        [XmlAttribute]
        public string PivotOnColumnName
        {
			get
			{
				return this.PELVAVIODataSet.PivotOnColumnName;
			}

			set
			{
				// Same rule as GroupByColumnName: only a non-empty name that differs after
				// trimming and case folding is stored and triggers a rebind.
				if ( ((value != string.Empty) && (value != null)) && (value.Trim().ToLower() != this.PivotOnColumnName.Trim().ToLower()) )
				{
					this.PELVAVIODataSet.PivotOnColumnName = value;
					this.DataBindByBackGroundWorker();
				}
			}
		}
		/// <summary>
		/// ValueColumn to base data lookup.
		///</summary>
        [System.ComponentModel.DefaultValue("")]
        [XmlAttribute]
        public string ValueColumnName
        {
			get
			{
				return this.PELVAVIODataSet.ValueColumnName;
			}

			set
			{
				// Same rule as GroupByColumnName: only a non-empty name that differs after
				// trimming and case folding is stored and triggers a rebind.
				if ( ((value != string.Empty) && (value != null)) && (value.Trim().ToLower() != this.ValueColumnName.Trim().ToLower()) )
				{
					this.PELVAVIODataSet.ValueColumnName = value;
					this.DataBindByBackGroundWorker();
				}
			}
		}
		#endregion

		#region Constructors
		public PELVAVIOChart()
		{
			// Ensures a web chart with the configured appearance exists before any property getter
			// dereferences ValdezoChart.
			InitializeChart();
		}
		#endregion

		#region Private Methods
		public void InitializeChart()
		{
			// The property setter used here re-enters this method once, with a chart now present;
			// the outer call then repeats the customization and handler wiring.
			if (ValdezoChart == null)
			{
				ValdezoChart = new ValdezoChartWeb();
			}
			CustomizeChartAppearance();
			// Removing the handler before adding it keeps one subscription, although this method
			// runs on every ValdezoChart assignment and ChartType change.
			ValdezoChart.OnChartWebRenderError -=new ValdezoChartRenderErrorEventHandler(ValdezoChart_OnChartWebRenderError);
			ValdezoChart.OnChartWebRenderError +=new ValdezoChartRenderErrorEventHandler(ValdezoChart_OnChartWebRenderError);
		}
		public void CustomizeChartAppearance()
		{
			// The whole block is skipped unless the "Chart.Customize" setting reads "true" in any
			// letter case; a missing setting defaults to true.
			if (ELM.Common.Utils.AppSettings.GetStringNodeValue("Chart.Customize","true").ToLower() == "true")
			{
				ValdezoChart.View = (ChartViews)ELM.Common.Utils.AppSettings.GetEnumNodeValue(typeof(ChartViews),"Chart.View",ChartViews.View3D);
				ValdezoChart.ChartStyle.BarProperties.Cylinder = ELM.Common.Utils.AppSettings.GetBoolNodeValue("ShowChartAsCylinder", true);

				ValdezoChart.PrimaryLegend.Border = (Valdezo.Glib.Styles.LegendBorder)ELM.Common.Utils.AppSettings.GetEnumNodeValue(typeof(Valdezo.Glib.Styles.LegendBorder),"Chart.PrimaryLegend.Border",default(Valdezo.Glib.Styles.LegendBorder));
				ValdezoChart.InnerChartBackground.FillObjectWeb.BackColor = Color.FromName(ELM.Common.Utils.AppSettings.GetStringNodeValue("Chart.InnerChart.BackGroundColor","GhostWhite"));
				ValdezoChart.InnerChartBackground.FillObjectWeb.ForeColor = Color.FromName(ELM.Common.Utils.AppSettings.GetStringNodeValue("Chart.InnerChart.ForeColor","LightGrey"));
				ValdezoChart.YAxis.AlternateColor= Color.LightGray;
				ValdezoChart.Palette = (Valdezo.Glib.Styles.Palette)ELM.Common.Utils.AppSettings.GetEnumNodeValue(typeof(Valdezo.Glib.Styles.Palette),"Chart.PaletteType",default(Valdezo.Glib.Styles.Palette));

				// Only a Custom palette reads the color list. The default "Green, Blue, Purple,
				// Red" splits into four names, which are trimmed and replace any earlier palette
				// entries.
				if (ValdezoChart.Palette == Valdezo.Glib.Styles.Palette.Custom)
				{
					string sColorList = ELM.Common.Utils.AppSettings.GetStringNodeValue("Chart.CustomPaletteColors","Green, Blue, Purple, Red");
					string[] sColorArray = sColorList.Split(',');
					ValdezoChart.SeriesCustomPalette.Clear();
					foreach( string s in sColorArray)
					{
						ValdezoChart.SeriesCustomPalette.Add(GetCustomPaletteFromColorName(s.Trim()));
					}
				}
			}
		}
		
		/// <summary>
		/// Forwards the web chart's render errors to the same event used for binding failures.
		/// </summary>
		private void ValdezoChart_OnChartWebRenderError(object Sender, Exception Ex)
		{
			if (OnDataBindByWorkerError != null)
				OnDataBindByWorkerError(this,Ex);
		}

		private Valdezo.CustomPaletteItem GetCustomPaletteFromColorName(string sColorName)
		{
			// Color.FromName does not reject unknown names, so a misspelled entry still produces a
			// palette item.
			return new CustomPaletteItem(Color.FromName(sColorName));
		}
		#endregion

		#region Private Methods
		private void SetPELVAVIODataSet(PELVAVIODataSet PELVAVIODataSet)
		{
			m_pPELVAVIODataSet = PELVAVIODataSet;
		}

		/// <summary>
		/// Disposes the data set first, then aborts a live bind thread and lets the data set stop
		/// its own threads.
		/// </summary>
		public void Dispose()
		{
			if (this.PELVAVIODataSet != null)
			{
				this.PELVAVIODataSet.Dispose();
			}
			CleanUpThreads();
		}

		/// <summary>
		/// Reuses OnDataBindByWorkerError, so listeners receive transform, binding and render
		/// failures through one event.
		/// </summary>
		private void m_pPELVAVIODataSet_OnTransformSeriesError(Exception ex)
		{
			if (OnDataBindByWorkerError != null)
				OnDataBindByWorkerError(this,ex);
		}
	
		private void m_pPELVAVIODataSet_OnTransformSeriesDataComplete(PELVAVIODataSet PELVAVIODataSet)
		{
			if (OnFinishChartDataBind != null)
				OnFinishChartDataBind(this, PELVAVIODataSet.DataColumns.Count);
		}

		private void m_pPELVAVIODataSet_OnTransformSeriesDataBegin(PELVAVIODataSet PELVAVIODataSet)
		{
			if (OnBeginChartDataBind != null)
				OnBeginChartDataBind(this, PELVAVIODataSet.DataColumns.Count);
		}

		public static PELVAVIOChartType GetPELVAVIOChartTypeFromString(string sChartType)
		{
			// Enum.Parse here is case-sensitive and throws on names it does not know; surrounding
			// spaces are trimmed first, so " Line " parses.
			return (PELVAVIOChartType)Enum.Parse(typeof(PELVAVIOChartType),sChartType.Trim());
		}

		public static PELVAVIOChartType GetPELVAVIOChartTypeFromValdezoChartType(ChartTypes eValdezoChartTypes)
		{
			// Any chart type without a case keeps this VerticalBar default. Multiple also maps to
			// VerticalBar, and Area maps to Line.
			PELVAVIOChartType ePELVAVIOChart = PELVAVIOChartType.VerticalBar;
			switch (eValdezoChartTypes)
			{
				case ChartTypes.VerticalBar:
					ePELVAVIOChart = PELVAVIOChartType.VerticalBar;
					break;
				case ChartTypes.HorizontalBar:
					ePELVAVIOChart = PELVAVIOChartType.HorizontalBar;
					break;
				case ChartTypes.Multiple:
					ePELVAVIOChart = PELVAVIOChartType.VerticalBar;
					break;
				case ChartTypes.Area:
					ePELVAVIOChart = PELVAVIOChartType.Line;
					break;
			}
			return ePELVAVIOChart;
		}
		#endregion

		#region Public Methods
		public void DataBindByBackGroundWorker(PELVAVIODataSet PELVAVIODataSet)
		{
			// The new data set is swapped in before the worker starts, so the bind reads this set.
			SetPELVAVIODataSet(PELVAVIODataSet);
			DataBindByBackGroundWorker();
		}
		/// <summary>
		/// Charts the Chart Data on a Background Worker Thread @ the behest of the user.
		/// </summary>
		public void DataBindByBackGroundWorker()
		{
			//Work being done
			bgDataBind = new System.ComponentModel.BackgroundWorker();
			// A new worker is made for every call and has no completion handler; results reach
			// callers only through the finish and error events.
			bgDataBind.DoWork +=new System.ComponentModel.DoWorkEventHandler(bgDataBind_DoWork);
			bgDataBind.WorkerSupportsCancellation = true;
			bgDataBind.RunWorkerAsync();
		}
		/// <summary>
		/// Charts the Chart Data @ the behest of the user.
		///</summary>
		/// <param name="PELVAVIODataSet">Has the Chart Data in the Data Column.</param>
		/// <returns>true/false on successful binding</returns>
		public bool DataBind(PELVAVIODataSet PELVAVIODataSet)
		{
			// Runs BindData on the caller's thread without the lock; its exceptions, including the
			// no-data message, propagate to the caller instead of becoming error events.
			SetPELVAVIODataSet(PELVAVIODataSet);
			return BindData();
		}
		#endregion

		#region Threading Methods
		private void bgDataBind_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				System.ComponentModel.BackgroundWorker worker = (System.ComponentModel.BackgroundWorker)sender;
				lock (m_pDataBindLock)
				{
					BindData();
				}
			}
			catch(Exception ex)
			{
				// Failures, including an empty data set, become an error event instead of an
				// unhandled worker exception; e.Cancel marks the work as cancelled.
				e.Cancel = true;
				if (OnDataBindByWorkerError != null)
					OnDataBindByWorkerError(this,ex);
			}
		}
		
		/// <summary>
		/// Binds the chart data to the chart.
		/// </summary>
		private bool BindData()
		{
			// Stays 0 unless binding reaches its end, so the finish event reports 0 after an early
			// return or a failure.
			int iDataSetColumnCount = 0;
			try
			{
				// The status is compared with the enum member's name as a string, so a query that
				// is still running returns false without raising an error.
				if ( (this.PELVAVIODataSet == null) || (this.PELVAVIODataSet.DataSetStatus != PELVAVIODataSetStatus.Completed.ToString()) )
				{
					return false;
				}
				// An empty set throws s_NoErrorMessage, which reaches listeners through the
				// worker's error event or reaches the caller of DataBind.
				if (this.PELVAVIODataSet.IsEmpty)
				{
					throw new TNTREException(s_NoErrorMessage);
				}
				// Replaces the web chart with a fresh one that holds only type, legend and size;
				// the setter reapplies configured appearance and raises OnPropertyChanged with
				// "Chart". Axis labels are rebuilt below.
				ValdezoChart = this.ReturnValdezoChartWebUserControlSettings();

				Valdezo.Data.DataSet.AutoDataSet adsChartSource = null;

				if ( (this.PELVAVIODataSet == null) || (this.PELVAVIODataSet.DataSetStatus != PELVAVIODataSetStatus.Completed.ToString()) )
				{
					adsChartSource = null;
					return false;
				}
				else
				{
					if ( (m_pPELVAVIODataSet.DataSet.Tables.Count < 1) || (m_pPELVAVIODataSet.DataSet == null) || (this.PELVAVIODataSet.RowCount < 1) || (this.PELVAVIODataSet.DataColumns.Count < 1) )
					{
						throw new TNTREException(s_NoErrorMessage);
					}
					//Notify listeners
					if (OnBeginChartDataBind != null)
						OnBeginChartDataBind("DataBind",0);

					// Must run before binding so that the data-layout flags and the group-by
					// column order are in place when the chart reads the data.
					SetChartColumnDependantSettings();

					adsChartSource = new Valdezo.Data.DataSet.AutoDataSet(this.PELVAVIODataSet.DataSet);
			
					ValdezoChart.BindDataAndListenForErrors(adsChartSource.GetValdezoDataSet());
                    // The threshold comes from "Chart.MaxXAxisUnitCount", default 1. With that
                    // default any table of two or more rows reaches SetAxesStepScale; two rows
                    // give step 0, which falls back to Auto scale.
                    if (this.PELVAVIODataSet.DataSet.Tables[0].Rows.Count > ELM.Common.Utils.AppSettings.GetIntNodeValue("Chart.MaxXAxisUnitCount", 1))
                    {
                        SetAxesStepScale(this.PELVAVIODataSet.DataSet);
                    }

					iDataSetColumnCount = this.PELVAVIODataSet.DataColumns.Count;
				}
			}
			catch(Exception error)
			{
				throw error;
			}
			finally
			{
				// Runs on every exit from the try block, including the early false returns and
				// rethrown errors.
				if (OnFinishChartDataBind != null)
					OnFinishChartDataBind(this,iDataSetColumnCount);				
			}
			return true;
		}

		private bool SetOneColumnChartSettings()
		{
			// For a single column the category axis has nothing meaningful to mark, so its ticks
			// are removed and its labels are painted in the background color.
			if (ValdezoChart.Chart == ChartTypes.VerticalBar)
			{
				ValdezoChart.XAxis.MajorTickMark = TickMark.None;
				ValdezoChart.XAxis.LabelStyle.LabelColor = ValdezoChart.Background.FillObjectWeb.BackColor;
			}
			else if (ValdezoChart.Chart == ChartTypes.HorizontalBar)
			{
				ValdezoChart.YAxis.MajorTickMark = TickMark.None;
				ValdezoChart.YAxis.LabelStyle.LabelColor = ValdezoChart.Background.FillObjectWeb.BackColor;
			}
			// The column name titles the value axis, which is Y except on horizontal bars, where
			// it is X.
			if (ValdezoChart.Chart != ChartTypes.HorizontalBar)
			{
				this.YAxisLabel = this.PELVAVIODataSet.DataColumns[0].ColumnName;
				this.XAxisLabel = "";
			}
			else
			{
				this.XAxisLabel = this.PELVAVIODataSet.DataColumns[0].ColumnName;
				this.YAxisLabel = "";
			}
			return true;
		}
						
		private bool SetSeriesAsRowsChartSettings()
		{
			ValdezoChart.XAxis.MajorTickMark = TickMark.Inside;
			ValdezoChart.YAxis.MajorTickMark = TickMark.Inside;

			// With both series flags false and the first column used as labels, the group-by
			// column must sit at ordinal 0 for labels to come from it.
			ValdezoChart.DataLayout.DataSeriesInColumns = false;
			ValdezoChart.DataLayout.DataSeriesInRows = false;
			ValdezoChart.DataLayout.FirstColumnasLabel = true;
			ValdezoChart.DataLayout.FirstRowasLabel = false;

			if ( (this.PELVAVIODataSet.DataColumns.Contains(this.GroupByColumnName)) && (this.GroupByColumnName != string.Empty) )
			{
				DataSet dsChartData = new DataSet();
				dsChartData = this.PELVAVIODataSet.DataSet;
				// dsChartData refers to the current set's DataSet, so this reorders the live
				// table. A new PELVAVIODataSet with the same session, query and column names is
				// then built around it and swapped in.
				dsChartData.Tables[0].Columns[this.GroupByColumnName].SetOrdinal(0);

				PELVAVIODataSet pPELVAVIODataSet = new PELVAVIODataSet(this.PELVAVIODataSet.Session,this.PELVAVIODataSet.SQLQuery,dsChartData);
				pPELVAVIODataSet.GroupByColumnName = this.PELVAVIODataSet.GroupByColumnName;
				pPELVAVIODataSet.PivotOnColumnName = this.PELVAVIODataSet.PivotOnColumnName;
				pPELVAVIODataSet.ValueColumnName = this.PELVAVIODataSet.ValueColumnName;
				
				SetPELVAVIODataSet(pPELVAVIODataSet);
			}
			// For columns Region and Sales on a vertical bar, X is titled "Region" and Y "Sales";
			// a horizontal bar swaps the two titles.
			if (this.PELVAVIODataSet.DataColumns.Count == 2)
			{
				if (this.ChartType == ChartTypes.HorizontalBar)
				{
					this.XAxisLabel = this.PELVAVIODataSet.DataColumns[1].ColumnName;
					this.YAxisLabel = this.PELVAVIODataSet.DataColumns[0].ColumnName;
				}
				else
				{
					this.XAxisLabel = this.PELVAVIODataSet.DataColumns[0].ColumnName;
					this.YAxisLabel = this.PELVAVIODataSet.DataColumns[1].ColumnName;
				}
			}
			else if (this.PELVAVIODataSet.DataColumns.Count > 2)
			{
				if (this.ChartType == ChartTypes.HorizontalBar)
				{
					this.XAxisLabel = string.Empty;
					this.YAxisLabel = this.PELVAVIODataSet.DataColumns[0].ColumnName;
				}
				else
				{
					this.XAxisLabel = this.PELVAVIODataSet.DataColumns[0].ColumnName;
					this.YAxisLabel = string.Empty;
				}
			}
			return true;
		}

		private bool SetSeriesAsColumnsChartSettings(int iColumnCount)
		{
			ValdezoChart.XAxis.MajorTickMark = TickMark.Inside;
			ValdezoChart.YAxis.MajorTickMark = TickMark.Inside;

			// Each data column after the first becomes a series, and the first column supplies the
			// category labels.
			ValdezoChart.DataLayout.FirstColumnasLabel = true;
			ValdezoChart.DataLayout.DataSeriesInColumns = true;
			ValdezoChart.DataLayout.DataSeriesInRows = false;
	
			// With more than two columns the category axis is titled with the group-by name;
			// otherwise the pivot and value names title the X and Y axes.
			if (iColumnCount > 2)
			{
				if (ChartType == ChartTypes.HorizontalBar)
				{
					this.XAxisLabel = string.Empty;
					this.YAxisLabel = GroupByColumnName;
				}
				else
				{
					this.XAxisLabel = GroupByColumnName;
					this.YAxisLabel = string.Empty;
				}
			}
			else
			{
				this.XAxisLabel = this.PivotOnColumnName;
				this.YAxisLabel = this.ValueColumnName;
			}
			return true;
		}

		private void SetChartColumnDependantSettings()
		{
			if ( (this.PELVAVIODataSet == null) || (this.PELVAVIODataSet.DataSet == null) )
			{
				return;
			}
			try
			{
				// Settings depend on the first table's column count: 1 uses the one-column layout,
				// 2 always uses series-as-rows, and more depends on DataSetFormat. Zero columns or
				// any other format leave the settings unchanged. A set with no tables makes
				// Tables[0] throw, which is reported below.
				int iColumnCount = this.PELVAVIODataSet.DataSet.Tables[0].Columns.Count;
				if (iColumnCount == 1)
				{
					//One Column
					this.SetOneColumnChartSettings();
				}
				else if ( iColumnCount == 2)
				{
					//Series as Rows 2
					this.SetSeriesAsRowsChartSettings();
				}
				else if (iColumnCount > 2)
				{
					if (this.PELVAVIODataSet.DataSetFormat == PELVAVIODataSetFormat.SeriesAsRows)
					{
						//Series as Rows greater than 2
						this.SetSeriesAsRowsChartSettings();
					}
					else if (this.PELVAVIODataSet.DataSetFormat == PELVAVIODataSetFormat.SeriesAsColumns)
					{
						//Series as Columns greater than 2
						this.SetSeriesAsColumnsChartSettings(iColumnCount);
					}
				}
			}
			catch(Exception error)
			{
				// Reports the error instead of rethrowing it, so the ChartType setter and BindData
				// carry on.
				if (OnDataBindByWorkerError != null)
					OnDataBindByWorkerError(this,error);
			}
		}
		/// <summary>
		/// The default is to change the step scale based off the total number
		/// of units on the X-Axis.  A unit on the X-Axis is represented by the values
		/// in the Data Set's first column.
		/// </summary>
        public System.Data.DataSet SetAxesStepScale(System.Data.DataSet dsChartData)
		{

			// At least one row in the first table is required; otherwise this throws before
			// touching the axis.
			if ( (dsChartData == null) || (dsChartData.Tables.Count == 0) || (dsChartData.Tables[0].Rows.Count == 0) )
			{
				throw new TNTREException("There was an error while trying to set the Axes step scale. " +
					"There is no data in the dataset. In order to set the step scale for the axis, the dataset must contain data.");
			}
			int ciStepScaleCount = dsChartData.Tables[0].Rows.Count;
			// Integer division by 10: 250 rows give step 25 on a Unit scale, while 15 rows give 1,
			// which is not above 1, so the axis stays on Auto.
			ciStepScaleCount = Convert.ToInt32(ciStepScaleCount/10);
			if (ciStepScaleCount > 1)
			{
				ValdezoChart.XAxis.ScaleType = AxisScaleTypes.Unit;
				ValdezoChart.XAxis.StepScale = ciStepScaleCount;
			}
			else
			{
				ValdezoChart.XAxis.ScaleType = AxisScaleTypes.Auto;
			}
			return dsChartData;
		}
		#endregion

		#region Interface Method
		public PELVAVIOChart ReturnChartUserControlSettings()
		{
			// Carries type, legend, column names and percentages into a new chart, but not axis
			// labels, pixel size or data.
			PELVAVIOChart pPELVAVIOChart = new PELVAVIOChart();
			pPELVAVIOChart.ChartType = this.ChartType;
			pPELVAVIOChart.LegendPosition = this.LegendPosition;
			pPELVAVIOChart.LegendVisible = this.LegendVisible;
			pPELVAVIOChart.PivotOnColumnName = this.PivotOnColumnName;
			pPELVAVIOChart.GroupByColumnName = this.GroupByColumnName;
			pPELVAVIOChart.ValueColumnName = this.ValueColumnName;
            pPELVAVIOChart.WidthPercentage = this.WidthPercentage;
            pPELVAVIOChart.HeightPercentage = this.HeightPercentage;
			return pPELVAVIOChart;
		}

		private ValdezoChartWeb ReturnValdezoChartWebUserControlSettings()
		{
			// Other appearance comes from InitializeChart once the result is assigned through the
			// ValdezoChart setter.
			ValdezoChartWeb pValdezoChartWeb = new ValdezoChartWeb();
			pValdezoChartWeb.Chart = this.ChartType;
			pValdezoChartWeb.PrimaryLegend.DockPosition = this.LegendPosition;
			pValdezoChartWeb.PrimaryLegend.Visible = this.LegendVisible;
			pValdezoChartWeb.Width = this.ValdezoChart.Width;
			pValdezoChartWeb.Height = this.ValdezoChart.Height;
			return pValdezoChartWeb;
		}
		#endregion

		#region Chart Image

		[XmlIgnore]
		public string ChartImageFileName
		{
			get
			{
                // Builds a cache item with a null image only to learn the file path. The key is
                // this instance's hash code in hex, the same key SaveChartImageToFile uses; a hash
                // of 255 gives "ff".
                CacheManager.ImageCacheItem image = new CacheManager.ImageCacheItem(GetHashCode().ToString("x"), null);
                return image.m_FileInfo.FullName;
			}
		}

		public bool SaveChartImageToFile()
		{
			// Writes the integer width and height back onto the chart before it is rendered.
			ValdezoChart.Height= Height;
			ValdezoChart.Width = Width;

            try
            {
                System.Drawing.Image png_image = ValdezoChart.GetChart();
                CacheManager.Add(GetHashCode().ToString("x"), ImageFormat.Png,
                    CacheManager.DefaultCacheLife, png_image);
            }
            catch
            {
                // Any failure while rendering or caching is swallowed and reported only as false.
                return false;
            }

			return true;
		}

		public bool SaveChartImageToFileFromPercentages()
		{
			// Base width 612 and base height 792: WidthPercentage 80 gives 0.8 × 612 = 489.6,
			// rounded to 490; HeightPercentage 40 gives 0.4 × 792 = 316.8, rounded to 317.
			int iBasedOffNormalizedGlobalConstantMaxBasis = Convert.ToInt32(612.0);
			int iBasedOffNormalizedGlobalConstantMaxHeight = Convert.ToInt32(792);

			double dblWidthPerc = Convert.ToDouble(WidthPercentage) / 100;
			double dblHeightPerc = Convert.ToDouble(HeightPercentage) / 100;

			// Going through the Width and Height setters raises OnChartSizeChanged once for each.
			Width = Convert.ToInt32(dblWidthPerc * iBasedOffNormalizedGlobalConstantMaxBasis);
			Height = Convert.ToInt32(dblHeightPerc * iBasedOffNormalizedGlobalConstantMaxHeight);

			return SaveChartImageToFile();
		}
		#endregion

		#region IXmlSerializable Members
		/// <summary>
		///  Required interface method.
		/// </summary>
		/// <returns>null</returns>
		public  System.Xml.Schema.XmlSchema GetSchema() { return null; }

		/// <summary>
		/// IXmlSerializable Reader
		/// </summary>
		/// <param name="reader">XmlReader to use for read and make object out of string</param>
		public void ReadXml(System.Xml.XmlReader reader) //reads data from XML and sets value
		{
			try
			{
				// Moves into the nested PELVAVIOChart element that WriteXml writes.
				reader.ReadToDescendant("PELVAVIOChart");
				// ChartType and LegendPosition are required, because a missing attribute makes
				// Trim throw, and that error is wrapped below. ChartType goes first so that later
				// setters act on the reinitialized chart.
				this.ChartType = (ChartTypes)Enum.Parse(typeof(ChartTypes),reader.GetAttribute("ChartType").Trim());

				this.LegendPosition = (Position)Enum.Parse(typeof(Position),reader.GetAttribute("LegendPosition").Trim());

				// Convert.ToBoolean returns false for null, so a missing attribute hides the
				// legend.
				this.LegendVisible = Convert.ToBoolean(reader.GetAttribute("LegendVisible"));

                // Missing percentages default to 100 here, not to the field initializers' values.
                if (reader.GetAttribute("HeightPercentage") != null)
                    this.HeightPercentage = Convert.ToInt32(reader.GetAttribute("HeightPercentage"));
                else
                    this.HeightPercentage = 100;

                if (reader.GetAttribute("WidthPercentage") != null)
                    this.WidthPercentage = Convert.ToInt32(reader.GetAttribute("WidthPercentage"));
                else
                    this.WidthPercentage = 100;

                // Missing names arrive as null and are ignored by the setters; names that differ
                // start background binds.
                this.GroupByColumnName = Convert.ToString(reader.GetAttribute("GroupByColumnName"));
				this.ValueColumnName = Convert.ToString(reader.GetAttribute("ValueColumnName"));
				this.PivotOnColumnName = Convert.ToString(reader.GetAttribute("PivotOnColumnName"));
				// Skip passes over the PELVAVIOChart element, MoveToContent goes to the next
				// content node, and ReadEndElement consumes the end tag of the element that
				// encloses it.
				reader.Skip();
				reader.MoveToContent();
				reader.ReadEndElement();

			}
			catch (Exception error)
			{
				throw new TNTREException("There was a problem when attempting to deserialize xml for PELVAVIOChart. Please see inner exception for more details.", error);
			}
		}

		/// <summary>
		/// IXmlSerializable Writer
		/// </summary>
		/// <param name="writer">XmlWriter to use to write object out to string</param>
		public void WriteXml(System.Xml.XmlWriter writer) //turns an object attributes into an XML string 
		{
			try
			{
				// Writes a nested element inside whatever element the serializer opened, which
				// ReadXml finds with ReadToDescendant.
				writer.WriteStartElement("PELVAVIOChart");
				
				writer.WriteAttributeString("ChartType",this.ChartType.ToString().Trim());
				// The legend position is written as its name, which ReadXml parses back by name;
				// LegendPositionValue is not written.
				writer.WriteAttributeString("LegendPosition",this.LegendPosition.ToString().Trim());
				writer.WriteAttributeString("LegendVisible",this.LegendVisible.ToString().Trim());
                writer.WriteAttributeString("HeightPercentage", this.HeightPercentage.ToString());
                writer.WriteAttributeString("WidthPercentage", this.WidthPercentage.ToString());
                writer.WriteAttributeString("GroupByColumnName",this.GroupByColumnName.ToString());
				writer.WriteAttributeString("ValueColumnName",this.ValueColumnName.ToString());
				writer.WriteAttributeString("PivotOnColumnName",this.PivotOnColumnName.ToString());
				
				writer.WriteEndElement();
			}
			catch (Exception error)
			{
				throw new TNTREException("There was a problem when attempting to serialize PELVAVIOChart. Please see inner exception for more details.", error);
			}
		}
		#endregion

		public void CleanUpThreads()
		{
			// Aborts the bind thread only if it is still running, then asks the data set to stop
			// its own threads.
			if(m_thDataBindThread != null)
			{
				if (m_thDataBindThread.IsAlive)
					m_thDataBindThread.Abort();
			}
			if (this.PELVAVIODataSet != null)
			{
				this.PELVAVIODataSet.CleanUpThreads();
			}
		}
	}
}
