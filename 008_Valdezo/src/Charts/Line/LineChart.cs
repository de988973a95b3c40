/*
 * Draws line series as a flat 2D chart, a pseudo-3D "view" chart or a real 3D chart from one
 * cached value matrix. MapData fills that matrix once and pads it to at least three categories;
 * each render method then plots either raw values or running sums across series when stacking is
 * on. Pre_Layout widens or restores the value axis whenever the stacked flag has changed, and the
 * StackedChanged handler marks that through stackedDirty. After drawing, data-point labels and
 * hit-test regions for tooltips are rebuilt from the same matrix.
 */
namespace Valdezo.Charts.Line
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Valdezo.Data.DataSet;
	using Valdezo.Elements.Legend;
	using Valdezo.Glib.Axis;
	using Valdezo.Glib.Drawing;
	using Valdezo.Glib.Styles;
	using Valdezo.Glib.Drawing.Drawing2D;
	using Valdezo.Glib.Drawing.Drawing3D;
	using Valdezo.Advanced;
	using Valdezo.Utils.HitTest;

    public sealed class LineChart : BaseChart
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components ;
		/// <summary>
		/// Indexed [series, category]; stays null until MapData runs, and each render method exits
		/// early while it is still null.
		/// </summary>
		private float[,] datapoint;
		/// <summary>
		/// Per category, the sum of all series values at that category; it has the same padded
		/// length as the category dimension of datapoint.
		/// </summary>
		private float[] maxpoint;
		/// <summary>
		/// Set when stacking changes or the chart is built, and cleared by Pre_Layout once the axis
		/// range has been recomputed.
		/// </summary>
		private bool stackedDirty;
		/// <summary>
		/// Largest per-category total, found in InitializeDataRange; it serves as the top of the
		/// value axis while stacking is on.
		/// </summary>
		private double stackedMax;
	
		/// <summary>
		/// Radius in screen pixels of the circular hit area around each 2D data point.
		/// </summary>
		private float datapointRadius = 5.0f;

		public LineChart(bool webmode) : base(webmode)
		{
			
		
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Subscribing here means later changes to Stacked mark the range dirty and refresh the
			// labels.
			Properties.StackedChanged += new EventHandler(LineChartStacked);

			ClipChartArea = true;

            // keep the Y axis from always taking focus
            BaseChartStyle.Focus.Y = false;

			BindAllEvent();
			
			// post InitializeComponent
			PostInitializeComponent();

			// Forces the first Pre_Layout to set the value-axis range, even if Stacked never
			// changes.
			stackedDirty = true;
		}

        /// <summary>
        /// Default constructed with default property
        /// </summary>
        public LineChart()
            : this(false)
        {
            
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Point to the LineProperties in ChartStyle
		/// </summary>
		private LineProperties Properties
		{
			get 
			{
				// Returns the shared LineProperties object of the chart style, so changes made
				// here are seen by everything else that reads the style.
				return BaseChartStyle.LineProperties;
			}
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
		/// Plots each series as a 2D polyline in screen coordinates and marks points whose value
		/// equals the empty-data hidden value so they can be drawn with the configured connection
		/// style.
		/// </summary>
		protected override  void  Render(Graphics g, Plot plot)
		{
            if (datapoint == null)
            {
				MapData();
            }

			if (datapoint == null)
				return;

			// Dimension 0 counts series and dimension 1 counts padded categories, so padded
			// categories are plotted with value 0.
			int nSeries = datapoint.GetLength(0);
			int nValue = datapoint.GetLength(1);
			PointF[] top = new PointF[nValue];
			float  v=0f;

			// One connection style per point of the current series; it is refilled for every
			// series.
			InternalConnectedStyle[] style = new InternalConnectedStyle[nValue];
			EmptyDataPointStyle emptyStyle = BaseChartStyle.EmptyDataPointStyle;

            // always return a Graphics2D instance
            Graphics2D g2d = plot as Graphics2D;

            // disable auto clipping
            g2d.Clipping = false;

			for (int nS=0; nS<nSeries; nS++)
			{
				for (int j=0; j<nValue; j++)
				{
					v = 0;
					// Stacked lines plot the running total of series 0 through nS; for example,
					// values 2, 3 and 4 at one category put series 2 at 9.
					if(Properties.Stacked)
					{
						for (int i=0; i<=nS; i++)
							v += datapoint[i,j];
					}
					else
						v = datapoint[nS,j];

					top[j] = (PointF)g2d.World2Screen((float)XAxis.MapValue(j),(float)YAxis.MapValue(v));

					if(emptyStyle.IsApply && emptyStyle.GetHiddenValue() != double.NaN && emptyStyle.GetHiddenValue()==v)
					{
						// Converts between the two enums by member name, so ConnectedStyle names
						// must exist in InternalConnectedStyle or Enum.Parse throws.
						style[j] = (InternalConnectedStyle)Enum.Parse(typeof(InternalConnectedStyle),emptyStyle.ConnectedStyle.ToString());
					}
					else
						style[j] = InternalConnectedStyle.None;
				}
				// A polyline needs at least two points, so a single category draws nothing.
				if(top!= null && top.Length > 1)
					Draw2DLineSeries(g,Properties,nS, top, style);
			}

			// Labels are refreshed before the tooltip pass because Update2DLineToolTip builds its
			// hit regions from DataPointLabel.
			UpdateLineDatapoint();

			Update2DLineToolTip();


		}

		#region helping function for 3D line series
		/// <summary>
		/// Draw 3D line series for 3D Line Chart
		/// </summary>
		/// <param name="g"></param>
		/// <param name="plot"></param>
		protected override  void  RenderView3D(Graphics g, Plot plot)
		{
            if (datapoint == null)
            {
				MapData();
            }
			if (datapoint == null)
				return;

			int nSeries = datapoint.GetLength(0);
			int nValue = datapoint.GetLength(1);
			PointF[] top = new PointF[nValue];
			float  v=0f;

            // always return a Graphics2D instance
            Graphics2D g2d = plot as Graphics2D;

            // disable auto clipping
            g2d.Clipping = false;

			for (int nS=0; nS<nSeries; nS++)
			{
				for (int j=0; j<nValue; j++)
				{
					v = 0;
					if(Properties.Stacked)
					{
						for (int i=0; i<=nS; i++)
							v += datapoint[i,j];
					}
					else
						v = datapoint[nS,j];

                    top[j] = (PointF)g2d.World2Screen((float)XAxis.MapValue(j), (float)YAxis.MapValue(v));

				}
				if(top!= null && top.Length > 1)
				{
					DrawView3DLineSeries(g,Properties, BaseChartStyle.Depth, top, nS);

					UpdateLineDatapoint();

					UpdateView3DLineToolTip(Properties, BaseChartStyle.Depth, top, nS);
				}
			}
		}

		/// <summary>
		/// Draw line series, used by RenderView3D
		/// </summary>
		/// <param name="g">drawing surface</param>
		/// <param name="lineProperties">necessary property for drawing line series</param>
		/// <param name="depth">size</param>
		/// <param name="points">see more in RenderView3D</param>
		/// <param name="seriesNumber">which series to draw</param>
		private void DrawView3DLineSeries(Graphics g, LineProperties lineProperties, Size depth, PointF[] points, int seriesNumber)
		{
			// Series types other than these three draw nothing.
			switch(lineProperties.LineSeriesType)
			{
				case LineSeriesType.Line:
					DrawLineChartView3DLine(g, lineProperties, depth, points, seriesNumber);
					return;
				case LineSeriesType.Curved:
					DrawLineChartView3DCurved(g, lineProperties, depth, points, seriesNumber);
					return;
				case LineSeriesType.StepLine:
					DrawLineChartView3DStepLine(g, lineProperties, depth, points, seriesNumber);
					return;
			}
		}

		/// <summary>
		/// Draw Line with straight line
		/// </summary>
		/// <param name="g">drawing curface</param>
		/// <param name="lineProperties">the property of line</param>
		/// <param name="depth">pseudo 3D depth</param>
		/// <param name="points">points to draw</param>
		/// <param name="seriesNumber">n-th series to draw</param>
		private  void DrawLineChartView3DLine(Graphics g, LineProperties lineProperties, Size depth, PointF[] points, int seriesNumber)
		{
			Graphics2D graphics2D=Plot as Graphics2D;

			
			if( BaseChartStyle.ColorPalette.Wireframe )
			{
				Pen drawingPen = new Pen(GetStyleColor(seriesNumber));
				if(this.BaseChartStyle.OutLineSameColor)
					drawingPen.Color = this.BaseChartStyle.ForeColor;
				// The wireframe outline uses the series color, or ForeColor when OutLineSameColor
				// is set; the pen is disposed right after use.
				graphics2D.DrawPerspectiveLines(g, drawingPen, points, depth, 5, 95);
				drawingPen.Dispose();
			}
			else
			{
				graphics2D.FillPerspectiveLines(g, points, depth, GetStyleColor(seriesNumber), this.BaseChartStyle.ForeColor, this.BaseChartStyle.OutLineSameColor);
			}
			return;
		}

		/// <summary>
		/// Draw Line with curve
		/// </summary>
		/// <param name="g">drawing curface</param>
		/// <param name="lineProperties">the property of line</param>
		/// <param name="depth">pseudo 3D depth</param>
		/// <param name="points">points to draw</param>
		/// <param name="seriesNumber">n-th series to draw</param>
		private  void DrawLineChartView3DCurved(Graphics g, LineProperties lineProperties, Size depth, PointF[] points, int seriesNumber)
		{
			Graphics2D graphics2D=Plot as Graphics2D;

			// Tension is stored as a percentage; 50 becomes 0.5 for the curve routines.
			float tension = lineProperties.Tension / 100f;


			if( BaseChartStyle.ColorPalette.Wireframe )
			{
				Pen drawingPen = new Pen(GetStyleColor(seriesNumber));
				if(this.BaseChartStyle.OutLineSameColor)
					drawingPen.Color = this.BaseChartStyle.ForeColor;
				graphics2D.DrawPerspectiveCurves(g, drawingPen, points, tension, depth, 5, 95);
				drawingPen.Dispose();
			}
			else
			{
				graphics2D.FillPerspectiveCurves(g, points, tension, depth, GetStyleColor(seriesNumber), this.BaseChartStyle.ForeColor,this.BaseChartStyle.OutLineSameColor);
			}

			return;
		}

		/// <summary>
		/// Draw Line with stepLine
		/// </summary>
		/// <param name="g">drawing curface</param>
		/// <param name="lineProperties">the property of line</param>
		/// <param name="depth">pseudo 3D depth</param>
		/// <param name="points">points to draw</param>
		/// <param name="seriesNumber">n-th series to draw</param>
		private  void DrawLineChartView3DStepLine(Graphics g, LineProperties lineProperties, Size depth, PointF[] points, int seriesNumber)
		{
			Graphics2D graphics2D=Plot as Graphics2D;

			if( BaseChartStyle.ColorPalette.Wireframe )
			{
				Pen drawingPen = new Pen(GetStyleColor(seriesNumber));
				if(this.BaseChartStyle.OutLineSameColor)
					drawingPen.Color = this.BaseChartStyle.ForeColor;
				graphics2D.DrawPerspectiveStepLines(g, drawingPen, points, depth, 5, 95);
				drawingPen.Dispose();
			}
			else
			{
				graphics2D.FillPerspectiveStepLines(g, points, depth, GetStyleColor(seriesNumber), this.BaseChartStyle.ForeColor, this.BaseChartStyle.OutLineSameColor);
			}
			return;
		}
		#endregion

		#region helping function for 3D line series

		/// <summary>
		/// Render function for 3D mode
		/// </summary>
		/// <param name="g"></param>
		/// <param name="plot"></param>
		protected override  void  Render3D(Graphics g, Plot plot)
		{
            // Builds real 3D points with the category index on X, the series index on Y and the
            // value on Z, then draws every series at once.
            if (datapoint == null)
            {
                MapData();
            }
			if (datapoint == null)
				return;

			Point3DF p3d;

			int nSeries = datapoint.GetLength(0);
			int nValue = datapoint.GetLength(1);
			Point3DF[][] data = new Point3DF[nSeries][];
			float  v=0f;

			for (int nS=0; nS<nSeries; nS++)
			{
				data[nS] = new Point3DF[nValue];
				for (int j=0; j<nValue; j++)
				{
					v = 0;
					if(Properties.Stacked)
					{
						for (int i=0; i<=nS; i++)
							v += datapoint[i,j];
					}
					else
						v = datapoint[nS,j];

					// Each series gets its own Y position, so series lie side by side in depth
					// rather than overlapping.
					p3d = new Point3DF((float)XAxis.MapValue(j),(float)YAxis.MapValue(nS) ,(float)ZAxis.MapValue(v));
					data[nS][j] = p3d;
				}
			}
			UpdateLineDatapoint();

			
			Draw3DLineSeries(g, (Graphics3D)plot, data, nSeries, nValue, 0.9f);

		}

		/// <summary>
		/// Draw 3D line series for 3D Line Chart
		/// </summary>
		/// <param name="g"></param>
		/// <param name="data"></param>
		private void Draw3DLineSeries(Graphics g, Graphics3D plot, Point3DF[][] data, int nSeries, int nValue,float lineWidth)
		{
			// Every segment is drawn with this fixed depth; lineWidth comes from the caller, which
			// passes 0.9.
			float depth = 0.05f;


			Color color;
			Color outlineColor;
				
			for(int nS = 0; nS < nSeries; nS++)
			{
				color = outlineColor = GetStyleColor(nS);
					
				// Walks the nValue - 1 segments between neighbouring points.
				for(int i=0; i<nValue-1; i++)
				{
					if(BaseChartStyle.OutLineSameColor)
						outlineColor = Style.ForeColor;
						
					if( this.Properties.LineSeriesType == LineSeriesType.Line)
					{
						Draw3DLine(g,plot, color, outlineColor, data[nS][i], data[nS][i+1], depth, lineWidth, nS, i);
					}
					else if(this.Properties.LineSeriesType == LineSeriesType.StepLine)
					{
						Draw3DLineStep(g, plot, color, outlineColor, data[nS][i], data[nS][i+1], depth, lineWidth, nS, i);
					}
					else if(this.Properties.LineSeriesType == LineSeriesType.Curved)
					{
						// The curved routine gets the whole series array and the segment index
						// instead of two end points, so the curve can take neighbouring points
						// into account.
						Draw3DCurveSeries(g, plot, color, outlineColor, data[nS], this.Properties.Tension / 100f, lineWidth, nS, i);
					}
				}
			}
		}
		#endregion

		#region protected functions
        /// <summary>
        /// Copies the data into datapoint and, at the same time, accumulates per-category totals in
        /// maxpoint.
        /// </summary>
        protected override void MapData(IValdezoData data)
		{
            int nSeries = data.GetColumnCount();
            int nValues = data.GetRowCount();
			Properties.NumSeries = nSeries;

			// The category dimension is at least 3; with two rows, for example, the third column
			// stays 0 and is still plotted and counted in CategoryCount.
			datapoint = new float[nSeries,(nValues>3)?nValues:3];
			maxpoint = new float[(nValues>3)?nValues:3];

			for(int j=0; j<nSeries; j++)
			{
				for(int i=0; i<nValues; i++)
				{
					datapoint[j,i] = (float)data.GetValue(j,i);
					maxpoint[i] += datapoint[j,i];
				}
			}
			SeriesCount = nSeries;
			CategoryCount = (nValues>3)?nValues:3;
		}

		protected override void Pre_Layout()
		{
			// Real 3D mode never stacks: Stacked is forced off before the ranges are set.
			if(IsReal3D())
			{
				Properties.Stacked=false;
			}

			UpdateLineDatapoint();

			if(stackedDirty)
			{
				if(!IsReal3D())
				{
					SuspendLayout();

					// Only a linear value axis is adjusted; other scale types keep their current
					// range.
					if(this.YAxisStyle.ScaleType == AxisScaleTypes.Linear)
					{
						if(Properties.Stacked)
						{
							// Stacked ranges run from 0 to the largest category total, because
							// running sums can go beyond the largest single value.
							CurrentDataRange = RectangleF.FromLTRB(CurrentDataRange.Left, 0,
								CurrentDataRange.Right,(float)stackedMax);
							YAxis.SetDataBound(CurrentDataRange);
						}
						else
						{
							// When unstacking, restores the original vertical extent only if
							// stacking had changed it.
							if(CurrentDataRange.Height != OriginalDataRange.Height)
								CurrentDataRange = RectangleF.FromLTRB(CurrentDataRange.Left, OriginalDataRange.Top,CurrentDataRange.Right, OriginalDataRange.Bottom);
							YAxis.SetDataBound(CurrentDataRange);
						}
						

						Plot.WorldBound = CurrentDataRange;	
						
					}
					ResumeLayout();
				}
				else
				{
					if(Properties.Stacked)
					{
						// In real 3D the value range lives on the Z axis, so the same choice is
						// applied to ZAxis and CurrentZDataRange.
						ZAxis.SetDataBound((float)stackedMax,0);
						CurrentZDataRange = new PointF(0,(float)stackedMax);
					}
					else
					{
						ZAxis.SetDataBound(OriginalZDataRange.Y, OriginalZDataRange.X);
						CurrentZDataRange = OriginalZDataRange;
					}
					DataRangeManager();
				}
				stackedDirty = false;
			}		
		}

		#endregion
		/// <summary>
		/// Returns the largest per-row total across all series, starting from 0: with rows (1, 2)
		/// and (3, -1) the totals are 3 and 2, so it returns 3, and if every total is negative it
		/// returns 0.
		/// </summary>
		private float GetDataMaximum(IValdezoData data)
		{
			int nSeries = data.GetColumnCount();
			int nValues = data.GetRowCount();
			float total=0, max = 0;
			for(int i=0; i<nValues; i++)
			{
				total = 0;
				for(int j=0; j<nSeries; j++)
					total += (float) data.GetValue(j,i);

				max = Math.Max(max, total);
			}
			return max;
		}
		#region Methods for setting 3D line series tooltip
		/// <summary>
		///  Update Tool tip for 3D Line Chart
		/// </summary>
		/// <param name="lineProperties"></param>
		/// <param name="depth"></param>
		/// <param name="points"></param>
		/// <param name="seriesNumber"></param>
		private void UpdateView3DLineToolTip(LineProperties lineProperties, Size depth, PointF[] points, int seriesNumber)
		{
			GraphicsPath graphicsPath;

			// change to graphics2D for speed
			Graphics2D graphics2D=Plot as Graphics2D;

			HitTestInfo htInfo;

			DataPoint dataPoint;
			// Adds one hit region per segment between points i and i + 1, without clearing
			// ChartHitTest first, so the regions of all series drawn in one pass build up
			// together.
			for(int i=0; i<points.Length -1; i++)
			{
				htInfo = new HitTestInfo();
				dataPoint = this.DataPointLabel.GetDataPoint(seriesNumber,i);

				// find out which points to set tooltip
				if(lineProperties.LineSeriesType == LineSeriesType.Line)
					graphicsPath = graphics2D.GetView3DLineSegment(points,depth, 0,100,i);
				else if(lineProperties.LineSeriesType == LineSeriesType.Curved)
					graphicsPath = graphics2D.GetView3DCurvedSegment(points, lineProperties.Tension/100f, depth, 0,100,i);
				else if(lineProperties.LineSeriesType == LineSeriesType.StepLine)
					graphicsPath = graphics2D.GetView3DStepLineSegment(points, depth, 0, 100, i);
				else
					graphicsPath = null;

				// An unknown series type still adds hit info with the data-point values but no
				// region.
				if(graphicsPath != null)
					htInfo.SetRegion(graphicsPath);
				
				htInfo.ColumnNumber = dataPoint.ColumnNumber;
				htInfo.RowNumber = dataPoint.RowNumber;
				htInfo.ColumnLabel = dataPoint.ColumnLabel;
				htInfo.RowLabel = dataPoint.RowLabel;
				htInfo.Value = dataPoint.Value;
				ChartHitTest.Add(htInfo);
			}
		}
		#endregion

		private void  Update2DLineToolTip()
		{
			// Hit regions are rebuilt from scratch on every 2D render.
			ChartHitTest.Clear();

			Point point;
			GraphicsPath graphicsPath;
			DataPoint dataPoint;
			HitTestInfo htInfo;
			for(int i=0; i<DataPointLabel.Count; i++)
			{
				htInfo = new HitTestInfo();
				dataPoint = DataPointLabel.GetDataPoint(i);
				point = Plot.World2Screen(dataPoint.Point.X,dataPoint.Point.Y);
				graphicsPath = new GraphicsPath();

				// A point drawn at screen (100, 50) gets a 10 by 10 box starting at (95, 45),
				// which the ellipse fills.
				graphicsPath.AddEllipse(new RectangleF(point.X - datapointRadius, point.Y - datapointRadius,datapointRadius * 2, datapointRadius * 2));

				htInfo.SetRegion(graphicsPath);
				htInfo.ColumnNumber = dataPoint.ColumnNumber;
				htInfo.RowNumber = dataPoint.RowNumber;
				htInfo.ColumnLabel = dataPoint.ColumnLabel;
				htInfo.RowLabel = dataPoint.RowLabel;
				htInfo.Value = dataPoint.Value;
				ChartHitTest.Add(htInfo);
			}
		}

		protected override ValdezoDataSet InitializeDemoData()
		{
			return new AutoDataSet().GetValdezoDemoDataSet(DemoDataType.Normal);
		}

		protected override RectangleF InitializeDataRange(IValdezoData data)
		{
			WriteLog(" ( LineChart ) InitializeDataRange ");
			// X spans category indices 0 to rowCount - 1; Y starts at the data minimum when it is
			// negative, otherwise at 0. With a minimum of -2 and a maximum of 5, the range starts
			// at -2 and is 7 high.
			RectangleF range;
			double min = data.GetDataMin();
			// Computed here so Pre_Layout has the stacked ceiling ready before the first layout.
			stackedMax = GetDataMaximum(data);

			if(min < 0)
				range = new RectangleF(0,(float)data.GetDataMin(), data.GetRowCount() - 1,(float)data.GetDataMax() - (float)data.GetDataMin());
			else
				range = new RectangleF(0,0, data.GetRowCount() - 1,(float)data.GetDataMax());

			return range;
		}

		protected override void InitializeAxisDataRange(RectangleF dataRange)
		{
			base.InitializeAxisDataRange(dataRange);

			XAxis.LabelType = AxisLabelTypes.NumericLabel;
			YAxis.LabelType = AxisLabelTypes.ValueLabel;
			ZAxis.LabelType = AxisLabelTypes.ValueLabel;
		}


		protected override void Pre_AxisProperties()
		{
			WriteLog(" (LineChart) Pre_AxisProperties");

			XAxis.StringLabelType = StringLabelTypes.Series;
		}

		protected override void PreYAxis3D()
		{
			// In real 3D, Y carries the series index rather than values, so it gets numeric
			// labels.
			YAxis.LabelType = AxisLabelTypes.NumericLabel;
		}

		protected override void PreZAxis3D()
		{
			WriteLog(" (LineChart) PreZAxis3D");
		}

		protected override void PreAxis2D(RectangleF oldOrigin)
		{
				YAxis.LabelType = AxisLabelTypes.ValueLabel;

			base.PreAxis2D(oldOrigin);
		}

		/// <summary>
		/// Builds one legend entry per series: from the column labels when the layout is missing or
		/// has series in columns, otherwise from the row labels.
		/// </summary>
		protected override LegendItemsEventArgs GetPrimaryLegendItems()
		{
			LegendItemsEventArgs e = new LegendItemsEventArgs();
			Color symColor = this.BaseChartStyle.ForeColor ;
			string [] markType = System.Enum.GetNames(typeof(Valdezo.Elements.Markers.MarkerType));
			
			LegendItem item;

			if(ChartDataLayout == null || ChartDataLayout.DataSeriesInColumns)
			{
				for (int j=0; j<ColumnsLabel.Length; j++)
				{
					// With OutLineSameColor, every symbol keeps ForeColor; otherwise each one
					// takes its series palette color.
					if(!this.BaseChartStyle.OutLineSameColor)
						symColor = GetStyleColor(j);
					item = new LegendItem(LegendSymbol.Line,symColor,ColumnsLabel[j]);
					if(this.BaseChartStyle.Marker && IsView2D())
					{
						// Marker priority: a per-series style if one exists for this index, then
						// MarkerType names cycled by index under MultiMarker (with 4 names, series
						// 5 uses name 1), then the single global marker.
						if(Properties.Series && j<Properties.SeriesStyle.Count)
						{
							item.MarkerType = Properties.SeriesStyle[j].MarkerType.ToString();
						}
						else if(Properties.MultiMarker)
							item.MarkerType = markType[j% markType.Length];
						else
							item.MarkerType = BaseChartStyle.MarkerProperties.MarkerType.ToString();
					}
					e.Items.Add(item);
				}
			}
			else
			{
				for (int j=0; j<RowsLabel.Length; j++)
				{
					if(!this.BaseChartStyle.OutLineSameColor)
						symColor = GetStyleColor(j);
					item = new LegendItem(LegendSymbol.Line,symColor,RowsLabel[j]);
					if(this.BaseChartStyle.Marker && IsView2D())
					{
						if(Properties.Series && j<Properties.SeriesStyle.Count)
						{
							item.MarkerType = Properties.SeriesStyle[j].MarkerType.ToString();
						}
						else if(Properties.MultiMarker)
							item.MarkerType = markType[j% markType.Length];
						else
							item.MarkerType = BaseChartStyle.MarkerProperties.MarkerType.ToString();
					}
					e.Items.Add(item);
				}
			}
			return e;
		}

		/// <summary>
		/// Lists the category labels, which come from the axis opposite to the series labels, all
		/// drawn in ForeColor.
		/// </summary>
		protected override LegendItemsEventArgs GetSecondaryLegendItems()
		{
			LegendItemsEventArgs e = new LegendItemsEventArgs();
			Color symColor = this.BaseChartStyle.ForeColor;
			if(ChartDataLayout == null || ChartDataLayout.DataSeriesInColumns)
			{
				for (int j=0; j<RowsLabel.Length; j++)
				{
					e.Items.Add(new LegendItem(LegendSymbol.Line,symColor,RowsLabel[j]));
				}
			}
			else
			{
				for (int j=0; j<ColumnsLabel.Length; j++)
				{
					e.Items.Add(new LegendItem(LegendSymbol.Line,symColor,ColumnsLabel[j]));
				}
			}
			return e;
		}


		/// <summary>
		/// Only marks the range dirty; Pre_Layout applies the new axis range on the next layout.
		/// </summary>
		internal void LineChartStacked(object sender, EventArgs e)
		{
			WriteLog(" (LineChart) LineChartStacked ");
			stackedDirty = true;

			UpdateLineDatapoint();
		}

		private void UpdateLineDatapoint()
		{
			// Offsets are reset and the label list is emptied before each refill, so repeated
			// calls do not create duplicate labels.
			DataPointLabel.VerticalOffSet = 1;
			DataPointLabel.HorizontalOffSet = 0.5f;
			DataPointLabel.Clear();

            // Swaps the series and category label arrays to match how the data is laid out, so
            // each label is paired with the matching datapoint row and column.
            if (ChartDataLayout != null && ChartDataLayout.DataSeriesInRows)
			{
				AddDataPoint(datapoint, maxpoint, RowsLabel, ColumnsLabel, Properties.Stacked);
			}
			else
			{
				AddDataPoint(datapoint, maxpoint, ColumnsLabel, RowsLabel, Properties.Stacked);
			}
		}
	}
}
