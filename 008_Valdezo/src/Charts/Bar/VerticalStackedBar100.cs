using System;
using System.Drawing;
using System.ComponentModel;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Glib.Axis;
namespace Valdezo.Charts.Bar
{
	/// <summary>
	/// Vertical stacked bar chart where each bar represents 100 percent.
	/// </summary>
	public class VerticalStackedBar100 : VerticalGroupBarChart
	{
		private System.ComponentModel.Container components = null;
		private float max=100f;
		private float[] total;
		private bool firstTime3D=true;
		private bool firstTime2D=true;
		
		public VerticalStackedBar100(bool webmode):base(webmode)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Each bar is one stack of all series
			this.Properties.Stacked = true;
			base.BaseChartStyle.Focus.X = false;
			base.BaseChartStyle.Focus.Y= false;
			base.BaseChartStyle.DataPointLabel.Format.Label=false;
			base.BaseChartStyle.DataPointLabel.Format.Percent=true;
			base.BaseChartStyle.DataPointLabel.Alignment=Valdezo.Glib.Styles.ValdezoContentAlignment.BottomCenter;
		}
		public VerticalStackedBar100():this(false)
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
		/// The screen points of the top of each series' part of each bar: the running sum of the
		/// percents, the last series always at 100.
		/// </summary>
		private PointF[,] GetBarTops(Glib.Drawing.Plot plot)
		{
			int seriesCount = datapoint.GetLength(0);
			int categoryCount = datapoint.GetLength(1);
			PointF[,] pointDraw = new PointF[seriesCount,categoryCount];
			float val = 0;
			int startVal = XAxisStyle.FitBorder ? 0 :1;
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
					
					pointDraw[i,j] = plot.World2Screen((float)(j + startVal),(float)this.DetectYLog(val));
				}
			}
			return pointDraw;
		}

		protected override void Render(System.Drawing.Graphics g, Glib.Drawing.Plot plot)
		{
			// Mapdata
			if( this.datapoint == null)
				this.MapData();
			// check if data is null
			if( this.datapoint != null)
			{
				PointF[,] pointDraw = GetBarTops(plot);
				// update dataPoint before draw
				this.UpdateBarDataPoint();
				// draw real2d
				this.Draw2DVBarSeries(g, this.Properties, pointDraw);
			}
		}

		protected override void RenderView3D(System.Drawing.Graphics g, Glib.Drawing.Plot plot)
		{
			// Mapdata
			if( this.datapoint == null)
				this.MapData();
			// check if data is null
			if( this.datapoint != null)
			{
				PointF[,] pointDraw = GetBarTops(plot);
				// update dataPoint before draw
				this.UpdateBarDataPoint();
				this.DrawView3DVBarSeries(g, this.Properties, pointDraw );
			}
		}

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
						
						pointDraw[i,j] = new Point3DF((float)XAxis.MapValue(j),0,(float)this.DetectZLog(val));
					}
				}
				Graphics3D grap3d = plot as Graphics3D;
				// update dataPoint before draw
				this.UpdateBarDataPoint();
				this.DrawReal3DVerticalBarSeries(g, grap3d, this.Properties, pointDraw );
			}
		}
		protected override void MapData(Valdezo.Data.DataSet.IValdezoData data)
		{
			int m_SeriesCount = data.GetColumnCount();
			int m_CateCount = data.GetRowCount();
			this.Properties.NumSeries = m_SeriesCount;
			this.datapoint = new float[m_SeriesCount,m_CateCount];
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
		private float Data2Percent(float input , float total)
		{
			if( total == 0 )
				return 0;
			return ( input / total ) * this.max;
		}
		#endregion

		#region override layout
		protected override void Pre_Layout()
		{
			// Each bar is one stack of all series, in every view
			this.Properties.Stacked = true;
			// Vertical Bar create some offset for 3d view, please see BarSeries3D
			if( this.IsReal3D() && this.firstTime3D )
			{
				if(this.Properties.BarSpacing ==0 && this.Properties.GroupSpacing == 10)
				{
					this.Properties.GroupSpacing = 30; 
					this.Properties.BarSpacing = 20;
				}
				firstTime3D = false;
				base.BaseChartStyle.ColorPalette.Alpha = 180;
			}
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
		protected override RectangleF InitializeDataRange(Valdezo.Data.DataSet.IValdezoData data)
		{
			this.SeriesCount = 1;
            RectangleF dataRange = new RectangleF(0, 0, data.GetRowCount() - 1, 100);
			return dataRange;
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
			this.XAxis.StringLabelType = StringLabelTypes.Series;
			
			this.XAxisStyle.FitBorder = false;
			this.XAxisStyle.MajorGrid.Visible = false;	// on/off vertical dash line
			this.YAxisStyle.LabelFormat.Format = Valdezo.Glib.Axis.Label.FormatType.Percent;
			this.YAxisStyle.LabelFormat.MultiNumber = (decimal)0.01;
		}

		protected override void PreZAxis3D()
		{
			this.ZAxisStyle.LabelFormat.Format = Valdezo.Glib.Axis.Label.FormatType.Percent;
			this.ZAxisStyle.LabelFormat.MultiNumber = (decimal)0.01;
		}
		
		protected override void PreYAxis3D()
		{
			this.YAxis.LabelType = AxisLabelTypes.NumericLabel;
			this.YAxisStyle.FitBorder = true;
			this.YAxisStyle.LabelStyle.Visible = false;
		}

		protected override void PreAxis2D(RectangleF oldOrigin)
		{
			base.PreAxis2D(oldOrigin);
			this.YAxisStyle.LabelStyle.Visible = true;
			this.YAxisStyle.LabelFormat.Format = Valdezo.Glib.Axis.Label.FormatType.Percent;
			this.YAxisStyle.LabelFormat.MultiNumber = (decimal)0.01;
		}
		#endregion
		#endregion
		#region protect internal override Methods
		protected internal override void AddVerticalBarDataPoint (float[,] data, string[] columns , string[] rows, BarProperties properties) 
		{
			if(data == null)	return;
			int seriesCount = data.GetLength(0);
			int categoryCount = data.GetLength(1);
			// each bar == 100 %
			float width = 1;
			float barPerGroup = 0;
			float y = 0;
			float totalAll=0;
			Point3DF point;
			int startCategory = this.XAxisStyle.FitBorder ? 0 : 1;
			PointF[] groupPoint;
			for(int j = 0; j<categoryCount ; j++)
			{
				groupPoint = CalculateVBarSpacing(properties.BarSpacing, seriesCount, properties.Stacked, CalculateVGroupSpacing(properties.GroupSpacing, new PointF(j + startCategory, 0), width));
				// half of the bar, from its left side to its middle
				barPerGroup = width - (properties.GroupSpacing/2f)/100f * width;
				barPerGroup/=2;

				// find total for that group
				totalAll = 0;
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
					if(y != 0)
					{
						if(this.IsReal3D())
							point = new Point3DF(j + startCategory,0.5f,(float)DetectZLog(y));
						else	
							point = new Point3DF(groupPoint[i].X + barPerGroup,(float)DetectYLog(y),0f);
						this.DataPointLabel.Add(new DataPoint(point,point, columns[j], j, rows[i], i, data[i, j], data[i, j]/totalAll*100));
					}
				}
			}
		}
		#endregion


	}
}
