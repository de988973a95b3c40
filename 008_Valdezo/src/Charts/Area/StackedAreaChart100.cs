/*
 * Converts a table of series values into per-category percentages and draws them as bands stacked
 * to a fixed total of 100, in 2D, view-3D and real 3D modes. On first render MapData fills the
 * shared datapoint and total arrays. Each render method then adds up the series in every category
 * to get the band tops, rebuilds the data-point labels from the same arrays, and hands the grid to
 * the base drawing routines. The axis hooks pin the value axis to 0..max with Percent labels, and
 * AreaChart_Stacked resets the value range to that span when it runs with stacking on.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Data.DataSet;
namespace Valdezo.Charts.Area
{
	

	/// <summary>
	/// The StackedAreaChart100 is a multi-series chart.
	/// It stacks the series on top of each other and scales every category to a total of 100 percent.
	/// </summary>
	public sealed class StackedAreaChart100 : AreaChart
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Percentages indexed [series, category]. The first dimension is the data's column count,
		/// so the locals named rows in the render methods count series, not data rows.
		/// </summary>
		private float[,] datapoint=null;
		/// <summary>
		/// Raw sum of every series in each category. A zero total marks a category whose bands all
		/// sit at 0.
		/// </summary>
		private float[] total;
		/// <summary>
		/// Top of the percentage scale; every category is scaled to this total.
		/// </summary>
		private float max = 100f;
		public StackedAreaChart100(bool webmode)
			: base(webmode)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Creates a new StackedAreaChart Instance.
		/// </summary>
		public StackedAreaChart100() : this(false)
		{
		}
	

		#region IDisposable Support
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
		#endregion

		#region Code to manage the component
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#region Rendering

	
		protected override void Render(Graphics g, Glib.Drawing.Plot plot)
		{
			
			// datapoint stays null until data is first mapped, so every render path and the label
			// builder check it first.
			if(datapoint==null)
				MapData();
			

			if(datapoint !=null)
			{
		
				
				PointF worldpt;
				int rows = datapoint.GetLength(0);
				int cols = datapoint.GetLength(1);

				bool refresh = true;

				// conver grid points to screen points
				PointF[][] grid = new PointF[rows][];
	  

				float dataValue=0;
				int i, j;
				
				// Without FitBorder each category moves one unit right, leaving a gap before the
				// first one. The labels use the same shift so they line up with the bands.
				int offset = 0;
				if(!this.XAxisStyle.FitBorder)
					offset =1;
		
				for(i=0; i < rows; i++)
				{
					grid[i] = new PointF[cols];

					for( j=0; j < cols; j++)
					{
						// Band i's top is the sum of series 0..i. Example: percentages 20, 30, 50
						// give tops 20, 50, 100.
						dataValue = datapoint[0, j];

						for(int n= 1; n<=i; n++)
						{
							dataValue += datapoint[n, j];
						}
						// The top band is pinned to max so float rounding in the percentages
						// cannot leave it short of 100. An all-zero category keeps its computed 0.
						if(i == rows - 1 && total[j] != 0)
							dataValue = max;
						
						worldpt = new PointF(j + offset, (float)DetectYLog(dataValue));

						worldpt = (PointF)((Graphics2D)plot).World2Screen(worldpt, ref refresh);
						grid[i][j] = worldpt;
					}
				}
				// Labels are rebuilt from datapoint on each render, so they follow the current
				// data and axis offset.
				UpdateStackedArea100DataPoint();
				Draw2DAreaSeries(  g,Properties, grid);
				DrawDropLine( g,Properties, grid);

			}

		}
		protected override void RenderView3D(Graphics g, Glib.Drawing.Plot plot)
		{
			if(datapoint==null)
				MapData();

			if(datapoint !=null)
			{
				PointF worldpt;
				int rows = datapoint.GetLength(0);
				int cols = datapoint.GetLength(1);

				bool refresh = true;

				// conver grid points to screen points
				PointF[][] grid = new PointF[rows][];
	  

				float dataValue=0;
				int i, j;

				int offset =0;
				if(!this.XAxisStyle.FitBorder)
					offset = 1;
				
				for(i=0; i < rows; i++)
				{
					grid[i] = new PointF[cols];

					for( j=0; j < cols; j++)
					{
						dataValue = datapoint[0, j];

						for(int n= 1; n<=i; n++)
						{
							dataValue += datapoint[n, j];
						}
						
						if(i == rows - 1 && total[j] != 0)
							dataValue = max;
						
						worldpt = new PointF(j + offset, (float)DetectYLog(dataValue));

						worldpt = (PointF)((Graphics2D)plot).World2Screen(worldpt, ref refresh);
						grid[i][j] = worldpt;
					}
				}
				UpdateStackedArea100DataPoint();
				DrawView3DAreaSeries(g,Properties,grid); 
				DrawDropLine( g,Properties, grid);
				UpdateView3DAreaToolTip(grid,Properties);   
			}

		}
		protected override void Render3D(Graphics g, Glib.Drawing.Plot plot)
		{
			if(datapoint == null)
				MapData();

			if(datapoint != null)
			{
				Point3DF worldpt;
				int rows = datapoint.GetLength(0);
				int cols = datapoint.GetLength(1);
				// conver grid points to screen points
				Point3DF[][] grid = new Point3DF[rows][];
	  
				float dataValue=0;
				int i, j;
				
				int offset = 0;
				if(!this.XAxisStyle.FitBorder)
					offset =1;

				for(i=0; i < rows; i++)
				{
					grid[i] = new Point3DF[cols];

					for( j=0; j < cols; j++)
					{
						dataValue = datapoint[0, j];

						for(int n= 1; n<=i; n++)
						{
							dataValue += datapoint[n, j];
						}
						if(i == rows - 1 && total[j] != 0)
							dataValue = max;
						// Unlike the 2D paths, no World2Screen call is made here: the grid stays
						// in world coordinates, with the value on Z.
						worldpt = new Point3DF( j + offset, 0, (float)DetectZLog(dataValue));
	                    grid[i][j] = worldpt;

					}//end for	
				}				
				UpdateStackedArea100DataPoint();
				Draw3DAreaSeries(g, (Graphics3D)plot, Properties, grid, rows, cols, 0.9f);

			}
		}

		/// <summary>
		/// Maps the data onto percentages of each category total
		/// </summary>
		protected override void MapData( IValdezoData data)
		{
			// Two passes are needed, because each percentage needs its category's full total
			// first: the first pass sums every category across the series, the second divides by
			// that sum.
			int cols = data.GetColumnCount();
			int rows = data.GetRowCount();
			Properties.NumSeries = cols;

			// Series come first, matching the order in which Render and the label builder index
			// the array.
			datapoint = new float[cols, rows];
			total = new float[rows];

			for(int i=0;i<cols;i++)
			{
				for(int j=0;j<rows;j++)
				{
					total[j]+=(float)data.GetValue(i,j);
				}
			}

			for(int i=0;i<cols;i++)
			{
				for(int j=0;j<rows;j++)
				{
					// Example: values 3 and 9 in one category give a total of 12 and percentages
					// 25 and 75.
					datapoint[i,j] = Data2Percent((float)data.GetValue(i,j),total[j]);
				
				}
			}
			SeriesCount = 1;    // always is 1 for mapping
			CategoryCount = rows;
		}
		float Data2Percent(float input, float total)
		{
			// A zero total returns 0 instead of dividing by zero, so an empty category draws flat
			// at the baseline.
			if(total == 0)
				return 0;
			return  input / total * max;
		}
		/// <summary>
		/// Stacked must be true for AreaChart_Stacked to apply the fixed 0..max range.
		/// </summary>
		protected override void Pre_Layout()
		{
			// Stack mode for the graph
			Properties.Stacked = true;
		}

		protected override RectangleF InitializeDataRange( IValdezoData data)
		{
			// RectangleF takes a width and a height here: X spans category indices 0..rowCount-1
			// and Y spans 0..max, whatever the raw values are.
			SeriesCount =1;
			// the data range always spans the full percentage scale
			RectangleF dataRange = new RectangleF(0, 0, data.GetRowCount()-1, max);
			return dataRange;
			
		}

		protected override void Pre_AxisProperties()
		{
			XAxis.StringLabelType = StringLabelTypes.Series;
		    this.XAxisStyle.MajorGrid.Visible = false;
			// Values are held on the 0..max scale. This Percent format with a 0.01 multiplier is
			// repeated in PreZAxis3D and PreAxis2D for the other axis modes.
			this.YAxisStyle.LabelFormat.Format = Valdezo.Glib.Axis.Label.FormatType.Percent;
			this.YAxisStyle.LabelFormat.MultiNumber = 1.0E-2M;
			
		}
        /// <summary>
        /// Hides the Y axis labels in 3D mode
        /// </summary>
		protected override void PreYAxis3D()
		{
			YAxis.LabelType = AxisLabelTypes.NumericLabel;
			this.YAxisStyle.LabelStyle.Visible = false;
		}
		protected override void PreZAxis3D()
		{
			ZAxisStyle.LabelFormat.Format = Valdezo.Glib.Axis.Label.FormatType.Percent;
			this.ZAxisStyle.LabelFormat.MultiNumber = 1.0E-2M;
		}
		protected override void PreAxis2D(RectangleF oldOrigin)
		{
			// assume the YAxis is always a ValueAxis
			base.PreAxis2D ( oldOrigin );
			
			// Set after the base call, so these label settings replace whatever base.PreAxis2D
			// set.
			YAxis.LabelType = AxisLabelTypes.ValueLabel;
			this.YAxisStyle.LabelFormat.Format = Valdezo.Glib.Axis.Label.FormatType.Percent;
			this.YAxisStyle.LabelFormat.MultiNumber = 1.0E-2M;
			this.YAxisStyle.LabelStyle.Visible = true;

		}

		/// <summary>
		/// Obtains the max value for the data range system 
		/// </summary>
		private float GetDataMaximum( IValdezoData data)
		{
			// Returns the largest category total across all series. It starts from 0, so it is
			// never negative. Example: category sums 10 and 12 give 12.
			int cols = data.GetColumnCount();
			int rows = data.GetRowCount();
			float dataValue=0;
			float returnVal=0;
		
			for( int i=0; i<rows; i++)
			{
				dataValue = 0;

				for(int j=0; j< cols; j++)
				{
					dataValue += (float)data.GetValue(j, i);
				}

				returnVal =  Math.Max(returnVal, dataValue);
			}
			return returnVal;

			
		}



		#endregion
		private void UpdateStackedArea100DataPoint()
		{
			if(datapoint == null)
				MapData();

			if(datapoint != null)
			{
				DataPointLabel.VerticalOffSet = 0.5f;
				DataPointLabel.HorizontalOffSet = 0.5f;
				// Clearing first keeps repeated calls, from each render and from the visibility
				// handler, from piling up duplicate labels.
				DataPointLabel.Clear();
				int rows = datapoint.GetLength(0);
				int cols = datapoint.GetLength(1);
				int offset = 0;
				if(!this.XAxisStyle.FitBorder)
					offset =1;


				string[] seriesLabel, categories;
				// When series are laid out in rows, the row labels name the series and the column
				// labels name the categories; otherwise the roles swap.
				if(ChartDataLayout!=null && ChartDataLayout.DataSeriesInRows)
				{
					seriesLabel=RowsLabel;
					categories=ColumnsLabel;
				}
				else
				{
					seriesLabel=ColumnsLabel;
					categories=RowsLabel;
				}
				

				double dataValue;

                for (int i = 0; i < rows; i++)
				{
					

					for (int j = 0; j < cols; j++)
					{
						
						dataValue = 0;

						// Each label sits at the middle of its band: the tops of the lower series
						// plus half of its own. Example: 20, 30, 50 give 10, 35, 75.
						for (int n = 0; n <= i; n++)
						{
							if(n == i )
								dataValue += datapoint[n, j] / 2;
							else
								dataValue += datapoint[n, j];
						}
     
						// Matches the pinned top in Render: max minus half the top band, which is
						// 75 in the example above.
						if(i == rows - 1 && total[j] != 0)
							dataValue = max-datapoint[rows-1, j] / 2;
						// The label text is the percentage to two decimals, not the raw value.
						DataPointLabel.Add(new DataPoint(new PointF(j+offset, (float)dataValue), new PointF(j+offset, (float)dataValue), datapoint[i,j].ToString("F2")+" %", seriesLabel[i], i, categories[j], j, datapoint[i,j], datapoint[i,j])); 

					}//end for


				}
			}
			

		}

		/// <summary>
		/// This function will recalculate the dataPoint
		/// when the DataPoint visible state changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void DataPointVisibleChanged(object sender, EventArgs e)
		{
			this.UpdateStackedArea100DataPoint();
			
		}

		protected internal override void AreaChart_Stacked( object sender, EventArgs e)
		{
			// Acts only when stacking is on. Which range is reset depends on whether the chart
			// renders in real 3D.
			if(Properties.Stacked)
			{
				// update the max/min values depending on the StackViewMode
                if (!IsReal3D())
                {

                    CurrentDataRange = RectangleF.FromLTRB(CurrentDataRange.Left, 0, CurrentDataRange.Right, max);
                    YAxis.SetDataBound(CurrentDataRange);
                }
                else
                {
                    CurrentZDataRange = new PointF(0, max);
                    // In real 3D the value range is on Z, and SetDataBound here receives max
                    // first, then 0.
                    ZAxis.SetDataBound(max, 0);
                }
					
				DataRangeManager();
			}
		}

		#endregion
	}//end class
}//end namespace
