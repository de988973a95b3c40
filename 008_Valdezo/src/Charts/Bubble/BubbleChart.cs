/*
 * Draws a bubble chart from a table whose columns hold the values and whose rows each give one
 * bubble. The render methods call MapData lazily, which copies the table into datapoint as
 * [column, row] floats. In the flat views each row becomes a circle at x = row index and y =
 * column 0, sized by the row's share of column 1. The 3D view builds spheres at (row, column 0,
 * column 1) sized by column 2. InitializeDataRange and the axis hooks take their range from column
 * 0, each drawn bubble also adds a data label and a tooltip hit area, and the legend items reuse
 * the bubble colors.
 */
using System;

using System.ComponentModel;
using System.Runtime.Remoting.Lifetime;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;

using Valdezo.Glib;
using Valdezo.Elements.Markers;
using Valdezo.Elements.Legend;
using Valdezo.Data;
using Valdezo.Data.DataSet;
using Valdezo.Utils.Debug;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Styles;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Drawing.Drawing3D;

using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Web.UI;

namespace Valdezo.Charts.Bubble
{
	/// <summary>
	/// Summary description for BubbleChart.
	/// </summary>
	public class BubbleChart : BaseChart
	{
		/// <summary>
		/// Holds designer components; they are released in Dispose only when disposing is true.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// Mapped data as [column, row]: GetLength(0) counts data columns, and GetLength(1) counts
		/// rows, one bubble each. It is null until the render methods call MapData.
		/// </summary>
		private float[,] datapoint;
		private Marker marker;

		//****************************************
		// constructor
		//****************************************
		public BubbleChart(bool webmode):base(webmode)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.marker = new Marker();
			this.BindAllEvent();
			this.PostInitializeComponent();
		}
		/// <summary>
		/// The parameterless form passes webmode false to the base chart.
		/// </summary>
		public BubbleChart():this(false){}

		protected override ValdezoDataSet InitializeDemoData(){
			return new AutoDataSet().GetValdezoDemoDataSet(DemoDataType.Normal);
		}

		/// <summary>
		/// Builds the world rectangle for the axes: x runs from 0 to the last row index, and y
		/// comes from column 0 only. When the data minimum is negative, y spans column 0's own
		/// minimum to maximum; otherwise it starts at 0. Example: 5 rows with column 0 from -2 to 8
		/// give (0, -2, 4, 10); column 0 from 3 to 8 with no negative data gives (0, 0, 4, 8).
		/// </summary>
		protected override RectangleF InitializeDataRange(IValdezoData data){
			RectangleF v;
			double min;
			min = data.GetDataMin();
			if(min < 0){
				v = new RectangleF(0,(float)this.GetDataMinColumn(data,0),
					data.GetRowCount() - 1,(float)this.GetDataMaxColumn(data,0)-(float)this.GetDataMinColumn(data,0));
			}
			else{
				v = new RectangleF(0,0,data.GetRowCount()-1, 
					(float)this.GetDataMaxColumn(data,0));
			}
			return v;
			
		}
		/// <summary>
		/// Scans every row of column index for its largest value. Seeding from row 0 lets an
		/// all-negative column still return its true maximum.
		/// </summary>
		private double GetDataMaxColumn(IValdezoData data, int index){
			double value = 0, max;
			max=data.GetValue(index,0);
			for(int i=0; i<data.GetRowCount(); i++){
				value = data.GetValue(index,i);
				if(value > max){
					max = value;
				}
			}
			return max;
		}
		/// <summary>
		/// Mirror of GetDataMaxColumn that returns the smallest value in the column.
		/// </summary>
		private double GetDataMinColumn(IValdezoData data, int index){
			double value = 0, min;
			min=data.GetValue(index,0);
			for(int i=0; i<data.GetRowCount(); i++){
				value = data.GetValue(index,i);
				if(value < min){
					min = value;
				}
			}
			return min;
		}
		/// <summary>
		/// Restores the full original range before the Y axis takes its bounds, so any earlier
		/// narrowing of CurrentDataRange is dropped on each 3D layout. DataRangeManager then
		/// adjusts it.
		/// </summary>
		protected override void PreYAxis3D(){
			this.CurrentDataRange = this.OriginalDataRange;
			this.YAxis.SetDataBound(this.CurrentDataRange);
			this.DataRangeManager();
		}
		protected override void PreZAxis3D(){}
		protected override void PreAxis2D(RectangleF oldOrigin){
			base.PreAxis2D(oldOrigin);
		}
		/// <summary>
		/// After the base sets the range, X gets numeric labels for the row positions, while Y and
		/// Z show values.
		/// </summary>
		protected override void InitializeAxisDataRange(RectangleF dataRange){
			base.InitializeAxisDataRange(dataRange);
			this.XAxis.LabelType = AxisLabelTypes.NumericLabel;
			this.YAxis.LabelType = AxisLabelTypes.ValueLabel;
			this.ZAxis.LabelType = AxisLabelTypes.ValueLabel;
		}

		protected override void Pre_AxisProperties(){
			this.XAxis.StringLabelType = StringLabelTypes.Series;
		}

		protected override void Dispose( bool disposing ){
			if( disposing ){
				if ( components != null ){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Bubble settings live on the chart style; the cast throws InvalidCastException if Style
		/// is not a ChartStyle.
		/// </summary>
		public BubbleProperties Properties{
			get{  return ((ChartStyle)this.Style).BubbleProperties; }
		}

		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Scales BubbleMaxSize by the row's share of the column total, truncating to whole pixels.
		/// Example: column 1 values 10, 30 and 60 with a 100 by 80 maximum give row 1 a 30 by 24
		/// bubble, and a lone row takes the full maximum. Sizes for all rows are computed, but only
		/// the requested one is returned.
		/// </summary>
		private Size CalBubbleSize(float[,] data,int index,int column){
			Size maxsize = this.Properties.BubbleMaxSize;
			Size[] size = new Size[data.GetLength(1)];
			float[] value = new float[data.GetLength(1)];
			float sum = 0;
			float[] percent = new float[data.GetLength(1)];

			for(int i=0;i < value.Length;i++){
				value[i] = data[column,i];
				sum += value[i];
			}
			for(int i=0;i < value.Length;i++){
				percent[i] = value[i]*100/sum;
			}
			for(int i=0;i < value.Length;i++){
				size[i].Width = (int)(percent[i]*maxsize.Width/100);
				size[i].Height = (int)(percent[i]*maxsize.Height/100);
			}
			return size[index];
		}
		/// <summary>
		/// Returns the row's share of the column total in percent, from 0 to 100 when all values
		/// are non-negative. A column summing to zero gives non-finite results from the float
		/// division.
		/// </summary>
		private float CalBubbleSizePercent(float[,] data,int index,int column){
			Size maxsize = this.Properties.BubbleMaxSize;
			float[] value = new float[data.GetLength(1)];
			float sum = 0;
			float[] percent = new float[data.GetLength(1)];

			for(int i=0;i < value.Length;i++){
				value[i] = data[column,i];
				sum += value[i];
			}
			for(int i=0;i < value.Length;i++){
				percent[i] = value[i]*100/sum;
			}
			return percent[index];
		}
		/// <summary>
		/// Draws one filled circle per row, then records a label and a tooltip for it. Colors come
		/// from the row index, or from ChartMonoColor when MonoColor is set.
		/// </summary>
		protected override void Render(Graphics g, Plot plot){
			MDebug.Log("(BubbleChart) Render");
			// If mapping leaves datapoint null, nothing is drawn.
			if(this.datapoint == null){
				this.MapData();
			}
			if(this.datapoint != null){
				if(this.SeriesCount < 2){
					this.DrawUserNotifyText(g,"This chart requires at least 2 series to define the datapoints.  Review the data and datalayout object to correct this issue.");
					return;
				}
				int series = 0;
				int alpha = 250;

				// Rows, not columns, drive the loop.
				series = this.datapoint.GetLength(1);
				int offset =0;
				// Without FitBorder, bubbles start at x = 1, leaving the first axis position
				// empty.
				if(!this.XAxisStyle.FitBorder){
					offset = 1;
				}
				for(int ser=0;ser<series;ser++){
					SolidBrush brush = new SolidBrush(Color.FromArgb(alpha,this.GetStyleColor(ser)));

					Pen pen = new Pen(this.GetStyleColor(ser));
					// Column 0 is truncated to an integer before projection, so y values 4.9 and
					// 4.1 land on the same screen row.
					Point p = plot.World2Screen(new Point(ser+offset,(int)datapoint[0,ser]));
					Rectangle r = new Rectangle(p.X,p.Y,this.CalBubbleSize(datapoint,ser,1).Width,this.CalBubbleSize(datapoint,ser,1).Height);
					// Centres the rectangle on the projected point; integer halving leaves odd
					// sizes half a pixel off centre, for example 15 for a width of 31.
					r.X = p.X - r.Width/2;
					r.Y = p.Y - r.Height/2;
					// With lighting, the fill runs from a white centre to the edge color at alpha
					// 250 and an outline is added; without lighting, only a flat fill is drawn.
					if(this.Properties.MonoColor){
						if(this.Properties.Lighting){
							GraphicsPath gp = new GraphicsPath();

							gp.AddEllipse(r); 

							PathGradientBrush my3Dpath = new PathGradientBrush(gp);
							my3Dpath.CenterPoint =    
								new PointF((float)((r.Left+r.Right)/2),(float)((r.Top+r.Bottom)/2));    
    
							my3Dpath.CenterColor = Color.White;    
							my3Dpath.SurroundColors = new Color[]{Color.FromArgb(alpha,this.Properties.ChartMonoColor)}; 
							g.FillEllipse(my3Dpath, r);

							// In mono mode the outline follows the mono color instead of the row
							// color.
							pen.Color = this.Properties.ChartMonoColor;

							g.DrawEllipse(pen, r);
							gp.Dispose();
							my3Dpath.Dispose();

						}
						else{
							SolidBrush linbrush = new SolidBrush(this.Properties.ChartMonoColor);

							g.FillEllipse(linbrush,r);
							linbrush.Dispose();
						}
					}
					else{
						if(this.Properties.Lighting){

							GraphicsPath gp = new GraphicsPath();

							gp.AddEllipse(r); 

							PathGradientBrush my3Dpath = new PathGradientBrush(gp);
							my3Dpath.CenterPoint =    
								new PointF((float)((r.Left+r.Right)/2),(float)((r.Top+r.Bottom)/2));    
    
							my3Dpath.CenterColor = Color.White;    
							my3Dpath.SurroundColors = new Color[]{Color.FromArgb(alpha,this.GetStyleColor(ser))}; 
							g.FillEllipse(my3Dpath, r);

							g.DrawEllipse(pen, r);
							gp.Dispose();
							my3Dpath.Dispose();
						}
						else{
							g.FillEllipse(brush,r);
						}
					}
					brush.Dispose();
					pen.Dispose();
					// The label anchors at the unprojected world point and carries the column 1
					// value as text, with its percent share.
					Point worldPoint = new Point(ser+offset,(int)datapoint[0,ser]);
					this.DataPointLabel.Add(new DataPoint(worldPoint,worldPoint,datapoint[1,ser].ToString(),
						this.ColumnsLabel[1], 1,this.RowsLabel[ser],ser,datapoint[1,ser],this.CalBubbleSizePercent(datapoint,ser,1)));

					// The tooltip hit area is the same ellipse as the drawn bubble, tied to column
					// 1 and this row.
					GraphicsPath path = new GraphicsPath();
					path.AddEllipse(r);
					this.UpdateToolTip(path,1,ser);
				}
			}
		}
		/// <summary>
		/// Draws the same bubbles as Render without the FitBorder offset. It refuses to draw when
		/// fewer than three data columns are mapped and shows a notice instead.
		/// </summary>
		protected override void RenderView3D(System.Drawing.Graphics g, Plot plot){
			if(this.datapoint == null){
				this.MapData();
			}
			if(this.datapoint != null){
				if(this.SeriesCount < 3){
					this.DrawUserNotifyText(g,"This chart requires at least 3 series to define the datapoints.  Review the data and datalayout object to correct this issue.");
					return;
				}
				int series = 0;
				int alpha = 250;

				series = this.datapoint.GetLength(1);
				for(int ser=0;ser<series;ser++){
					SolidBrush brush = new SolidBrush(Color.FromArgb(alpha,this.GetStyleColor(ser)));

					Pen pen = new Pen(this.GetStyleColor(ser));
					Point p = plot.World2Screen(new Point(ser,(int)datapoint[0,ser]));
					Rectangle r = new Rectangle(p.X,p.Y,this.CalBubbleSize(datapoint,ser,1).Width,this.CalBubbleSize(datapoint,ser,1).Height);
					r.X = p.X - r.Width/2;
					r.Y = p.Y - r.Height/2;
					if(this.Properties.MonoColor){
						if(this.Properties.Lighting){
							GraphicsPath gp = new GraphicsPath();

							gp.AddEllipse(r); 

							PathGradientBrush my3Dpath = new PathGradientBrush(gp);
							my3Dpath.CenterPoint =    
								new PointF((float)((r.Left+r.Right)/2),(float)((r.Top+r.Bottom)/2));    
    
							my3Dpath.CenterColor = Color.White;    
							my3Dpath.SurroundColors = new Color[]{Color.FromArgb(alpha,this.Properties.ChartMonoColor)}; 
							g.FillEllipse(my3Dpath, r);

							pen.Color = this.Properties.ChartMonoColor;

							g.DrawEllipse(pen, r);
							gp.Dispose();
							my3Dpath.Dispose();

						}
						else{
							SolidBrush linbrush = new SolidBrush(this.Properties.ChartMonoColor);

							g.FillEllipse(linbrush,r);
							linbrush.Dispose();
						}
					}
					else{
						if(this.Properties.Lighting){

							GraphicsPath gp = new GraphicsPath();

							gp.AddEllipse(r); 

							PathGradientBrush my3Dpath = new PathGradientBrush(gp);
							my3Dpath.CenterPoint =    
								new PointF((float)((r.Left+r.Right)/2),(float)((r.Top+r.Bottom)/2));    
    
							my3Dpath.CenterColor = Color.White;    
							my3Dpath.SurroundColors = new Color[]{Color.FromArgb(alpha,this.GetStyleColor(ser))}; 
							g.FillEllipse(my3Dpath, r);

							g.DrawEllipse(pen, r);
							gp.Dispose();
							my3Dpath.Dispose();
						}
						else{
							g.FillEllipse(brush,r);
						}
					}
					brush.Dispose();
					pen.Dispose();
					Point worldPoint = new Point(ser,(int)datapoint[0,ser]);
					this.DataPointLabel.Add(new DataPoint(worldPoint,worldPoint,datapoint[1,ser].ToString(),
						this.ColumnsLabel[1], 1,this.RowsLabel[ser],ser,datapoint[1,ser],this.CalBubbleSizePercent(datapoint,ser,1)));

					GraphicsPath path = new GraphicsPath();
					path.AddEllipse(r);
					this.UpdateToolTip(path,1,ser);
				}
			}
		}

		/// <summary>
		/// Spheres are built only while this is null, so once built they keep their first positions
		/// and sizes; later renders refresh only their colors.
		/// </summary>
		Object3D [] sphere;
		/// <summary>
		/// Draws each row as a sphere at (row, column 0, column 1), sized from its column 2 share.
		/// Like RenderView3D, it needs at least three columns.
		/// </summary>
		protected override void Render3D(System.Drawing.Graphics g, Plot plot){
			if(this.datapoint == null){
				this.MapData();
			}
			if(this.datapoint != null){
				if(this.SeriesCount < 3){
					this.DrawUserNotifyText(g,"This chart requires at least 3 series to define the datapoints.  Review the data and datalayout object to correct this issue.");
					return;
				}
				int series = 0;

				series = this.datapoint.GetLength(1);
				Point3DF p;
				float size = 0.0f;

				((Graphics3D)plot).ComplexType = true;

				// Every render resets the chart ForeColor to DarkGray, which then becomes the
				// sphere edge color.
				this.Style.ForeColor = Color.DarkGray;

				if(sphere == null){
					sphere = new Sphere[series];
					for(int i = 0;i < series; i++){
						p = new Point3DF((float)i,datapoint[0,i],datapoint[1,i]);
						// Size is the column 2 percent times 0.05, so a 40 percent share gives
						// 2.0.
						size = this.CalBubbleSizePercent(datapoint,i,2);
						size = size * .05f;
						sphere[i] = new Sphere(p,size);
					}
				}
				Graphics3D p3d = ( plot as Graphics3D );
				p3d.ComplexType = true;
				for(int i = 0;i < series; i++){
					sphere[i].EdgeColor = this.Style.ForeColor;
					sphere[i].FillColor = this.GetStyleColor(i);
					p3d.DrawObject3D( g, sphere[i], this.BaseChartStyle.ColorPalette.Wireframe, this.BaseChartStyle.OutLineSameColor );
				}
			}
		}
		/// <summary>
		/// Copies every cell into datapoint as a float and records the column and row counts as
		/// SeriesCount and CategoryCount. The array is allocated before the loop, so if GetValue
		/// throws, the error is logged and the cells not yet reached stay 0.
		/// </summary>
		protected override void MapData(IValdezoData data){
			int series = data.GetColumnCount();
			int categories = data.GetRowCount();
			this.datapoint = new float[series,categories];
			float [] percent = new float[categories];
			this.SeriesCount = series;
			this.CategoryCount = categories;

			
			try{
				for(int ser=0;ser<series;ser++){
					for(int cat=0;cat<categories;cat++){
						this.datapoint[ser,cat] = (float)data.GetValue(ser,cat);
						percent[cat] += this.datapoint[ser,cat];
					}
				}
			}
			catch(Exception e){
				MDebug.Log("Error in initialize component of the wizard..."+e.StackTrace);
			}
		}

		// legends
		protected override void Pre_Layout(){
		}
		/// <summary>
		/// Adds one legend entry per row label, matching the per-row bubble colors, or all
		/// ChartMonoColor in mono mode. Each circle symbol follows the Lighting setting.
		/// </summary>
		protected override LegendItemsEventArgs GetSecondaryLegendItems(){
			LegendItemsEventArgs v = new LegendItemsEventArgs();
			LegendItem item;
			Color thecolor = this.BaseChartStyle.ForeColor;

			
			for(int i=0;i<this.RowsLabel.Length;i++){
				if(this.Properties.MonoColor){
					thecolor = this.Properties.ChartMonoColor;
				}
				else{
					thecolor = this.GetStyleColor(i);
				}
				item =  new LegendItem(LegendSymbol.Circle,thecolor ,this.RowsLabel[i]);
				item.BubbleLighting = this.Properties.Lighting;
				v.Items.Add(item);
			}
			return v;
		}

		/// <summary>
		/// Adds one entry per column label, colored by column index or by the mono color.
		/// </summary>
		protected override LegendItemsEventArgs GetPrimaryLegendItems(){
			LegendItemsEventArgs v = new LegendItemsEventArgs();
			LegendItem item;
			Color thecolor = this.BaseChartStyle.ForeColor; 

			for(int i=0;i<this.ColumnsLabel.Length;i++){
				if(this.Properties.MonoColor){
					thecolor = this.Properties.ChartMonoColor;
				}
				else{
					thecolor = this.GetStyleColor(i);
				}
				item =  new LegendItem(LegendSymbol.Circle,thecolor ,this.ColumnsLabel[i]);
				item.BubbleLighting = this.Properties.Lighting;
				v.Items.Add(item);
			}
			return v;
		}
	}
}
