/*
 * Draws horizontal bars in which each category's series are stacked into one bar that always spans
 * 0 to 100. MapData turns raw values into per-category percentages (datapoint) and keeps the raw
 * category sums (total). The 2D, view-3D and real-3D render paths all build running sums of those
 * percentages, refresh the labels, and pass the points to the base drawing routines. The render
 * paths call MapData first when datapoint is still null. AddHorizontalBarDataPoint places labels
 * from raw values instead, and the layout and axis overrides fix stacking, swap spacing defaults
 * between 2D and 3D, and format the X axis as percent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Glib.Axis;
namespace Valdezo.Charts.Bar
{
	/// <summary>
	/// Horizontal stacked bar chart where each bar represents 100 percent.
	/// </summary>
	public class HorizontalStackedBar100 : HorizontalGroupBarChart
	{
		/// <summary>
		/// max is the value a full bar reaches. total holds the raw sum of each category, is
		/// rebuilt by MapData, and is read by all three render paths.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private float max=100f;
		private float[] total;
		/// <summary>
		/// One-shot flags, so each spacing default swap in Pre_Layout happens at most once per
		/// instance.
		/// </summary>
		private bool firstTime3D=true;
		private bool firstTime2D=true;
		
		/// <summary>
		/// Forces stacking, turns off focus on both axes, and sets point labels to show the percent
		/// instead of the label, aligned middle-left.
		/// </summary>
		public HorizontalStackedBar100(bool webmode):base(webmode)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Horizontal bar ignores barchart_stacked
			this.Properties.Stacked = true;
			base.BaseChartStyle.Focus.X = false;
			base.BaseChartStyle.Focus.Y= false;
			base.BaseChartStyle.DataPointLabel.Format.Label=false;
			base.BaseChartStyle.DataPointLabel.Format.Percent=true;
			base.BaseChartStyle.DataPointLabel.Alignment=Valdezo.Glib.Styles.ValdezoContentAlignment.MiddleLeft;
		}
		public HorizontalStackedBar100():this(false)
		{
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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


		#region protect override Methods
		/// <summary>
		/// Example for one category with values 20, 30 and 50: the percents are 20, 30 and 50, so
		/// the bar ends are the running sums 20, 50 and 100.
		/// </summary>
		protected override void Render(System.Drawing.Graphics g, Glib.Drawing.Plot plot)
		{
			// Mapdata
			if( this.datapoint == null)
				this.MapData();
			// check if data is null
			if( this.datapoint != null)
			{
				int seriesCount = datapoint.GetLength(0);
				int categoryCount = datapoint.GetLength(1);
				PointF[,] pointDraw = new PointF[seriesCount,categoryCount];
				float val = 0;
				// When FitBorder is off, categories start at 1 on the axis, so category j sits at
				// j + 1.
				int startVal = YAxisStyle.FitBorder ? 0 :1;
				for(int i=0; i < seriesCount ;i ++)
				{					
					for(int j = 0; j < categoryCount; j ++)
					{
						val = 0;
						// Sums series 0 to i, which gives the right edge of series i within the
						// stack.
						for(int k = 0; k<= i ; k++)
						{
							val += datapoint[k,j];
						}
						// Pins the last segment's end exactly at max, so float rounding in the
						// summed percents cannot leave the bar short of 100. A category whose
						// total is 0 keeps every end at 0.
						if( i == seriesCount - 1 && total[j] != 0 )
							val = this.max;
						
						pointDraw[i,j] = plot.World2Screen((float)this.DetectXLog(val),(float)(j + startVal));
					}
				}
				// update dataPoint before draw
				this.UpdateBarDataPoint();
				// draw real2d
				this.Draw2DHBarSeries(g, this.Properties, pointDraw);
			}
		}

		/// <summary>
		/// Builds the same points as Render and only switches the drawing routine.
		/// </summary>
		protected override void RenderView3D(System.Drawing.Graphics g, Glib.Drawing.Plot plot)
		{
			// Mapdata
			if( this.datapoint == null)
				this.MapData();
			// check if data is null
			if( this.datapoint != null)
			{
				int seriesCount = datapoint.GetLength(0);
				int categoryCount = datapoint.GetLength(1);
				PointF[,] pointDraw = new PointF[seriesCount,categoryCount];
				float val = 0;
				int startVal = YAxisStyle.FitBorder ? 0 :1;
				for(int i=0; i < seriesCount ;i ++)
				{					
					for(int j = 0; j < categoryCount; j ++)
					{
						val = 0;
						for(int k = 0; k<= i ; k++)
						{
							val += datapoint[k,j];
						}
						if( i == seriesCount - 1 && total[j] != 0 )
							val = this.max;
						
						pointDraw[i,j] = plot.World2Screen((float)this.DetectXLog(val),(float)(j + startVal));
					}
				}
				// update dataPoint before draw
				this.UpdateBarDataPoint();
				this.DrawView3DHBarSeries(g, this.Properties, pointDraw );
			}
		}

		/// <summary>
		/// Same stacking as Render, but the category goes on Z, so ZAxisStyle.FitBorder picks its
		/// offset and Y stays 0.
		/// </summary>
		protected override void Render3D(System.Drawing.Graphics g, Glib.Drawing.Plot plot)
		{
			// Mapdata
			if( this.datapoint == null)
				this.MapData();
			// check if data is null
			if( this.datapoint != null)
			{
				int seriesCount = datapoint.GetLength(0);
				int categoryCount = datapoint.GetLength(1);
				Point3DF[,] pointDraw = new Point3DF[seriesCount,categoryCount];
				float val = 0;
				int startVal = ZAxisStyle.FitBorder ? 0 :1;
				for(int i=0; i < seriesCount ;i ++)
				{					
					for(int j = 0; j < categoryCount; j ++)
					{
						val = 0;
						for(int k = 0; k<= i ; k++)
						{
							val += datapoint[k,j];
						}
						if( i == seriesCount - 1 && total[j] != 0 )
							val = this.max;
						
						pointDraw[i,j] = new Point3DF((float)this.DetectXLog(val),0,j + startVal);
					}
				}
				// Null when the plot is not a Graphics3D; it is passed on as is.
				Graphics3D grap3d = plot as Graphics3D;
				// update dataPoint before draw
				this.UpdateBarDataPoint();
				this.DrawReal3DHorizontalBarSeries(g, grap3d, this.Properties, pointDraw );
			}
		}
		/// <summary>
		/// Data columns are series and rows are categories. All totals are built first, because
		/// each percent needs its category's full sum. Example: 1 and 3 in one row give a total of
		/// 4 and percents of 25 and 75.
		/// </summary>
		protected override void MapData(Valdezo.Data.DataSet.IValdezoData data)
		{
			int m_SeriesCount = data.GetColumnCount();
			int m_CateCount = data.GetRowCount();
			this.Properties.NumSeries = m_SeriesCount;
			this.datapoint = new float[m_SeriesCount,m_CateCount];
			// A fresh array each call, so the sums start from zero.
			this.total = new float[ m_CateCount ];		// Total value of each category
			//--- calculate total value of all series
			for(int i=0; i < m_SeriesCount; i++)
				for(int j=0; j < m_CateCount; j++)
					this.total[j] += (float)data.GetValue(i,j);
			// convert to percent value
			for(int i=0; i < m_SeriesCount ;i ++)
				for(int j=0; j < m_CateCount; j++)
				{
					this.datapoint[i,j] = Data2Percent((float)data.GetValue(i,j),this.total[j]);
				}
			// finish convert
			this.SeriesCount = 1;
			this.CategoryCount = m_CateCount;			
		}
		/// <summary>
		/// Returns 0 when total is 0, so an all-zero category draws no bar instead of dividing by
		/// zero.
		/// </summary>
		private float Data2Percent(float input , float total)
		{
			if( total == 0 )
				return 0;
			return ( input / total ) * this.max;
		}
		#endregion

		#region override layout
		/// <summary>
		/// Stacking is forced again on every layout pass.
		/// </summary>
		protected override void Pre_Layout()
		{
			// Horizontal bar ignores barchart_stacked
			this.Properties.Stacked = true;
			// Horizontal Bar create some offset for 3d view, please see BarSeries3D
			if( this.IsReal3D() && this.firstTime3D )
			{
				// Switches only when the spacing still holds the 2D defaults (bar 0, group 10), so
				// spacing the user has already set stays unchanged.
				if(this.Properties.BarSpacing ==0 && this.Properties.GroupSpacing == 10)
				{
					this.Properties.GroupSpacing = 30; 
					this.Properties.BarSpacing = 20;
				}
				firstTime3D = false;
				base.BaseChartStyle.ColorPalette.Alpha = 180;
			}
			// Restores the 2D defaults only when the 3D pair (bar 20, group 30) is still present.
			if(!this.IsReal3D() && this.firstTime2D)
			{
				if(this.Properties.BarSpacing ==20 && this.Properties.GroupSpacing == 30)
				{
					this.Properties.GroupSpacing = 10; 
					this.Properties.BarSpacing = 0;
				}
				this.firstTime2D = false;
			}
		}

		#region Override Axis properties
		/// <summary>
		/// The X range is fixed at 0 to 100 whatever the data holds. The height is the row count
		/// minus 1, so 5 rows span 0 to 4.
		/// </summary>
		protected override RectangleF InitializeDataRange(Valdezo.Data.DataSet.IValdezoData data)
		{
			this.SeriesCount = 1;
            RectangleF dataRange = new RectangleF(0, 0, 100, data.GetRowCount() - 1);
			return dataRange;
		}
        
        protected override void InitializeAxisDataRange(RectangleF dataRange)
        {
            base.InitializeAxisDataRange(dataRange);
            // X shows values, while Y and Z show numbers for the category positions.
            XAxis.LabelType = AxisLabelTypes.ValueLabel;
            YAxis.LabelType = AxisLabelTypes.NumericLabel;
            ZAxis.LabelType = AxisLabelTypes.NumericLabel;
        }
		
		/// <summary>
		/// Y labels name series and sit off the border, with no horizontal grid lines. X is
		/// interlaced and labelled in percent with a 0.01 multiplier.
		/// </summary>
		protected override void Pre_AxisProperties()
		{
			this.YAxis.StringLabelType = StringLabelTypes.Series;
			
			this.YAxisStyle.FitBorder = false;
			this.YAxisStyle.MajorGrid.Visible = false;	// on/off horizontal dash line
			this.XAxisStyle.Interlaced = true;
			this.XAxisStyle.LabelFormat.Format = Valdezo.Glib.Axis.Label.FormatType.Percent;
			this.XAxisStyle.LabelFormat.MultiNumber = (decimal)0.01;
		}

		/// <summary>
		/// Reapplies the percent format for the 3D X axis.
		/// </summary>
		protected override void PreXAxis3D()
		{
			this.XAxisStyle.LabelFormat.Format = Valdezo.Glib.Axis.Label.FormatType.Percent;
			this.XAxisStyle.LabelFormat.MultiNumber = (decimal)0.01;
		}
		
		/// <summary>
		/// In real 3D, Y hugs the border and its labels are hidden.
		/// </summary>
		protected override void PreYAxis3D()
		{
			this.YAxis.LabelType = AxisLabelTypes.NumericLabel;;
			this.YAxisStyle.FitBorder = true;
			this.YAxisStyle.LabelStyle.Visible = false;
		}

		/// <summary>
		/// Turns Y labels back on after a 3D pass hid them, then reapplies the percent format.
		/// </summary>
		protected override void PreAxis2D(RectangleF oldOrigin)
		{
			base.PreAxis2D(oldOrigin);
			this.YAxisStyle.LabelStyle.Visible = true;
			this.XAxisStyle.LabelFormat.Format = Valdezo.Glib.Axis.Label.FormatType.Percent;
			this.XAxisStyle.LabelFormat.MultiNumber = (decimal)0.01;
		}
		#endregion
		#endregion
		#region protect internal override Methods
		protected internal override void BarChart_Stacked(object sender, System.EventArgs e)
		{			
			base.BarChart_Stacked (sender, e);
		}
		/// <summary>
		/// Adds one label per series and category from the raw data rather than from the percents.
		/// Example: values 2 and 6 put labels at 2 and 8, showing 25 and 75 percent.
		/// </summary>
		protected internal override void AddHorizontalBarDataPoint (float[,] data, string[] columns , string[] rows, BarProperties properties) 
		{
			if(data == null)	return;
			int seriesCount = data.GetLength(0);
			int categoryCount = data.GetLength(1);
			PointF[] groupPoint;
			// each bar == 100 %
			float min = 1;	// value = 1
			float barPerGroup = 0;
			float y = 0;
			float totalAll=0;
			Point3DF point;
			int startCategory = this.YAxisStyle.FitBorder ? 0 : 1;
			int startSeries = this.ZAxisStyle.FitBorder ? 0 : 1;
			for(int j = 0; j<categoryCount ; j++)
			{
				groupPoint = CalculateHBarSpacing(seriesCount, properties.Stacked,this.CalculateHGroupSpacing(new PointF(0f,j +startCategory),min,properties),properties);
				// Spacing between grouping Bar , causes by BarSpacing
				if(groupPoint.Length > 1)
					barPerGroup = ( groupPoint[1].X - groupPoint[0].X) / 2;
                // Stacked is always true here, so this overrides the value taken from groupPoint.
                // With GroupSpacing 10 it gives (1 - 0.05) / 2 = 0.475.
                if (properties.Stacked)
                {
                    barPerGroup = min - (properties.GroupSpacing/2f)/100f * min;	
						barPerGroup/=2;
                }

				// find total for that group
				totalAll = 0;
				// The raw sum of the category, used both for the last bar end and for the percent
				// value.
				for(int series=0;series<seriesCount;series++)
                {
				    totalAll += data[series, j];
                }
				for(int i = 0; i< seriesCount ;i ++)
				{
					y = 0;
					for(int k = 0 ; k <=i ; k++)
						y += data[k,j];
					if(i ==seriesCount-1) 
                        y = totalAll;
					// A running sum of 0 adds no label. That covers a leading zero value and every
					// series of an all-zero category.
					if(y != 0)
					{
						// In real 3D the category goes on Z. In 2D the label is shifted on Y from
						// the series' group point by barPerGroup.
						if(this.IsReal3D())
							point = new Point3DF((float) DetectXLog(y),0,j + startCategory);
						else	
							point = new Point3DF((float)DetectXLog(y),(float)groupPoint[i].X + barPerGroup,(float)0);
						this.DataPointLabel.Add(new DataPoint(point,point, columns[j], i, rows[i], j, data[i, j], data[i, j]/totalAll*100));
					}
				}
			}
			
		}
		#endregion


	}
}
