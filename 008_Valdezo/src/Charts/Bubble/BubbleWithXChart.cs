using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using Valdezo;
using Valdezo.Data.DataSet;
using Valdezo.Glib;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Styles;
using Valdezo.Elements.Legend;
using Valdezo.Elements.Markers;

using Valdezo.Charts.Bubble;

using Valdezo.Utils.Debug;

namespace Valdezo.Charts.Bubble {
	/// <summary>
	/// Bubble chart that places each row by its first two columns and sizes it by the third.
	/// </summary>
	public class BubbleWithXChart : BaseChart {
		#region PRIVATE MEMBERS
		///<summary>
		///Required designer variable.
		///</summary>
		private System.ComponentModel.Container components;
		///<summary>
		///stores data to be ploted on the graph
		///</summary>
		private float[,] datapoint;
		///<summary>
		///3d objects contruct 
		///</summary>
		private Object3D[] object3Ds;
		///<summary>
		///Marker reference
		///</summary>
		private Marker marker;
		private Glib.Drawing.Drawing3D.Object3D[] sphere;
		private float zmin;
		private float zmax;
		#endregion

		public BubbleWithXChart(bool webmode):
			base(webmode) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			

			marker=new Marker();

			BindAllEvent();

			PostInitializeComponent();

		}//public BubbleWithXChart(bool webmode):

		public BubbleWithXChart():
			this(false) {

		}//public BubbleWithXChart()

		protected override ValdezoDataSet InitializeDemoData() {
			ValdezoDataSet demo=new AutoDataSet().GetValdezoDemoDataSet(DemoDataType.Normal);
			
			return demo;
		}//protected override ValdezoDataSet InitializeDemoData()

		/// <summary>
		/// </summary>
		/// <remarks>
		/// Just init the three dimension of original data range
		/// </remarks>
		/// <param name="data">The IDataset</param>
		/// <returns>The dimension of original data range</returns>
		protected override RectangleF InitializeDataRange(IValdezoData data) {
			RectangleF initRange;
			if(data.GetDataMin()<0)
				initRange=new RectangleF(
					( float )GetDataMinColumn(data,0),
					( float )GetDataMinColumn(data,1),
					( float )(GetDataMaxColumn(data,0))-(( float )GetDataMinColumn(data,0)),
					( float )(GetDataMaxColumn(data,1))-(( float )GetDataMinColumn(data,1)));
			else
				initRange=new RectangleF(0,0,( float )GetDataMaxColumn(data,0),( float )GetDataMaxColumn(data,1));
			
			zmin=( float )GetDataMinColumn(data,2);
			if(zmin>0) zmin=0;
			
			zmax=( float )GetDataMaxColumn(data,2);
			return initRange;

		}//protected override RectangleF InitializeDataRange(IValdezoData data)

		/// <summary>
		/// Get max value from column(present index)
		/// </summary>
		/// <remarks>
		/// This method gets max value from column(present index)
		/// </remarks>
		/// <param name="data">The reference of IDataset</param>
		/// <param name="index">Column index</param>
		/// <returns>max value from column(present index)</returns>
		private double GetDataMaxColumn(IValdezoData data,int index) {
			double value;
			double max=0;
			max=data.GetValue(index,0);

			for(int i=0;i<data.GetRowCount();i++) {
				value=data.GetValue(index,i);
				if(value>max) {
					max=value;
				}//if(value>max)
			}//for(int i=0...)
			return max;
		}//private double GetDataMaxColumn(IValdezoData data,int index)

		/// <summary>
		/// Get min value from column(present index)
		/// </summary>
		/// <param name="data">The reference of IDataset</param>
		/// <param name="index">Column index</param>
		/// <returns>min value from column(present index)</returns>
		private double GetDataMinColumn(IValdezoData data,int index) {
			double value;
			double min=0;
			min=data.GetValue(index,0);

			for(int i=0;i<data.GetRowCount();i++) {
				value=data.GetValue(index,i);
				if(value<min) {
					min=value;
				}//if(value<min)
			}//for(int i=0....)
			return (( double )min);
		}//private double GetDataMinColumn(IValdezoData data,int index)

		protected override void PreYAxis3D() {			
			CurrentDataRange=OriginalDataRange;
			YAxis.SetDataBound(CurrentDataRange);

			DataRangeManager();
		}//protected override void PreYAxis3D()

		protected override void PreZAxis3D() {
			
			//update the z range
			CurrentZDataRange=new PointF(zmin,zmax);
			ZAxis.SetDataBound(zmax,zmin);
			DataRangeManager();
		}//protected override void PreZAxis3D()

		protected override void PreAxis2D(RectangleF oldOrigin) {
			base.PreAxis2D (oldOrigin);
		}//protected override void PreAxis2D(RectangleF oldOrigin)

		protected override void InitializeAxisDataRange(RectangleF dataRange) {
			base.InitializeAxisDataRange(dataRange);

			//default mode
			XAxis.LabelType=AxisLabelTypes.ValueLabel;
			YAxis.LabelType=AxisLabelTypes.ValueLabel;
			ZAxis.LabelType=AxisLabelTypes.ValueLabel;	
		}//protected override void InitializeAxisDataRange(RectangleF dataRange)

		protected override void Pre_AxisProperties() {
			XAxis.StringLabelType=StringLabelTypes.Default;
		}//protected override void Pre_AxisProperties()

		#region PROPERTIES

		/// <summary>
		/// Bubble properties
		/// </summary>
		public BubbleProperties Properties {
			get {
				return (( ChartStyle )base.Style).BubbleProperties;
			}//get
		}//public BubbleProperties Properties {

		#endregion //PROPERTIES

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components=new System.ComponentModel.Container();
		}
		#endregion

		#region object3Ds intialization

		#region 三维的柱状图  （条状）

		private void InitializeObjectView3D(int n,float start,float finish,float xMin,float xMax) {

			object3Ds=new Object3D[n];

			float[] xsum=new float[datapoint.GetLength(0)];
			float xsummax=0;
			int i,j;
			for(i=0;i<n;i++) {
				for(j=0;j<datapoint.GetLength(1);j++) {
					xsum[i]=xsum[i]+datapoint[i,j];
				}//for(int j=0;j<datapoint.GetLength(1);j++)
				if(i==0) {
					xsummax=xsum[i];
				}
				else {
					xsummax=( float )Math.Max(xsum[i-1],xsum[i]);
				}//if(i==0)
			}//for(int i=0;i<n;i++)
			float step=(xMax-xMin)/(n+1);

			for(int k=0;k<n;k++) {
				object3Ds[k]=new Cube(new Box3D(new Point3DF(xMin+k*step+step,-start,-start),1,finish-1,n*(xsum[k]/xsummax)));
				object3Ds[k].FillColor=Color.FromArgb(( int )Style.ColorPalette.Alpha,Style.ColorPalette.Palettes[k %Style.ColorPalette.Palettes.Length]);
			}//for(int k=0;k<n;k++)
		}//private void InitializeObjectView3D(int n,float start,float finish,float xMin,float xMax)

		#endregion //#region 三维的柱状图  （条状）

		#region 三维的柱状图  （薄饼） 

		private void InitializeObject3D(int n,float xMin,float xMax,float yMin,float yMax) {

			object3Ds=new Object3D[n];

			float[] xsum=new float[datapoint.GetLength(0)];
			float xsummax=0;
			int i,j;
			for(i=0;i<n;i++) {
				for(j=0;j<datapoint.GetLength(1);j++) {
					xsum[i]=xsum[i]+datapoint[i,j];
				}//for(int j=0;j<datapoint.GetLength(1);j++)
				if(i==0) {
					xsummax=xsum[i];
				}
				else {
					xsummax=( float )Math.Max(xsum[i-1],xsum[i]);
				}//if(i==0)
			}//for(int i=0;i<n;i++)

			float xstep =(xMax-xMin)/(n+1);//x轴
			float yStep =(yMax-yMin)/(n+1);//y轴

			for(int k=0;k<n;k++) {
				object3Ds[k]=new Cube(new Box3D(new Point3DF(xMin+xstep*.5f,yMin+k*yStep+yStep,-2.5f),xMax-xMin-xstep*.5f,yStep,n*(xsum[k]/xsummax)));//y轴increase
				object3Ds[k].FillColor=Color.FromArgb(( int )Style.ColorPalette.Alpha,Style.ColorPalette.Palettes[k %Style.ColorPalette.Palettes.Length]);
			}//for(int k=0;k<n;k++)
		}//private void InitializeObject3D(int n,float xMin,float xMax,float yMin,float yMax)

		#endregion //#region 三维的柱状图  （薄饼）

		#endregion //#region object3Ds intialization

		/// <summary>
		/// Calculate bubble width and height
		/// </summary>
		/// <remarks>
		/// Calculate bubble size
		/// </remarks>
		/// <returns></returns>
		private Size CalBubbleSize(float[,] data,int index,int column) {
			Size size=Properties.BubbleMaxSize;

			Size[] tempBubble=new Size[data.GetLength(1)];
			float[] tempData=new float[data.GetLength(1)];
			float total=0;
			float[] tempPercent=new float[data.GetLength(1)];
			for(int i=0;i<tempData.Length;i++) {
				tempData[i]=data[column,i];
				total=total+tempData[i];
			}

			for(int i=0;i<tempData.Length;i++)  {
				tempPercent[i]=(tempData[i]*100)/total;
			}
			for(int j=0;j<tempData.Length;j++) {
				System.Console.WriteLine(tempPercent[j].ToString());
				tempBubble[j].Width=( int )((tempPercent[j]*size.Width)/100);
				tempBubble[j].Height=( int )((tempPercent[j]*size.Height)/100);
			}//for(int j=0;j<tempData.Length;j++)
			
			return tempBubble[index];
		}//private Size CalBubbleSize(float[,] data,int index,int column)

		/// <summary>
		/// Calculate bubble size as a percentage of the column total
		/// </summary>
		private float CalBubbleSizePercent(float[,] data,int index,int column) {
			Size size=Properties.BubbleMaxSize;
			int total=data.GetLength(1);

			float[] tempData=new float[data.GetLength(1)];
			float wholeTotal=0;
			float[] tempPercent=new float[data.GetLength(1)];
			for(int i=0;i<tempData.Length;i++) {
				tempData[i]=data[column,i];
				wholeTotal=wholeTotal+tempData[i];
			}

			for(int i=0;i<tempData.Length;i++)  {
				tempPercent[i]=(tempData[i]*100)/wholeTotal;
			}

			return tempPercent[index];
		}//private float CalBubbleSizePercent(float[,] data,int index,int column)

		///<summary>
		///whole graphics2d process
		///</summary>
		///<remarks>
		///</remarks>
		///<param name="g">The <see cref="System.Drawing.Graphics"/> for drawing 2d tasks</param>
		///<param name="plot">The <see cref="Plot"/> for convert vectors</param>
		protected override void Render(System.Drawing.Graphics g,Valdezo.Glib.Drawing.Plot plot) {
			MDebug.Log("(BubbleChart) Render");

			if(datapoint==null) {
				MapData();
			}
				
			if(datapoint!=null) {

				int rowCount=0;
				Size markerSize=new Size(400,400);
				int BUBBLEALPHA=250;//opaque

				int datarowCount=datapoint.GetLength(0);
				rowCount=datapoint.GetLength(1);

				for(int i=0;i<rowCount;i++) {
					Color paletteColor=Style.ColorPalette.Palettes[i %Style.ColorPalette.Palettes.Length];
					SolidBrush brush=new SolidBrush(Color.FromArgb(BUBBLEALPHA,paletteColor));
					Pen pen=new Pen(paletteColor);

					Point point=plot.World2Screen(new System.Drawing.Point(( int )datapoint[0,i],( int )datapoint[1,i]));
					Rectangle rectangle=new Rectangle(point.X,point.Y,CalBubbleSize(datapoint,i,2).Width,CalBubbleSize(datapoint,i,2).Height);
					rectangle.X=point.X-rectangle.Width/2;
					rectangle.Y=point.Y-rectangle.Height/2;

					if(Properties.MonoColor) {
						if(Properties.Lighting) {
							GraphicsPath path=new GraphicsPath();
							path.AddEllipse(rectangle);

							PathGradientBrush path_grad_brush=new PathGradientBrush(path);

							path_grad_brush.CenterPoint=new PointF((rectangle.Left+rectangle.Right)/2,(rectangle.Top+rectangle.Bottom)/2);
							path_grad_brush.CenterColor=Color.White;
							path_grad_brush.SurroundColors=new Color[] { Color.FromArgb(BUBBLEALPHA,Properties.ChartMonoColor) };

							g.FillEllipse(path_grad_brush,rectangle);

							pen.Color=Properties.ChartMonoColor;
							g.DrawEllipse(pen,rectangle);

							path.Dispose();
							path_grad_brush.Dispose();
						}

						else {
							SolidBrush solidbrush=new SolidBrush(Properties.ChartMonoColor);
							g.FillEllipse(solidbrush,rectangle);
							solidbrush.Dispose();
						}
					}//if(Properties.MonoColor)
					else {
						if(Properties.Lighting) {
							GraphicsPath path=new GraphicsPath();
							path.AddEllipse(rectangle);
							
							PathGradientBrush path_grad_brush=new PathGradientBrush(path);

							path_grad_brush.CenterPoint=new PointF((rectangle.Left+rectangle.Right)/2,(rectangle.Top+rectangle.Bottom)/2);
							path_grad_brush.CenterColor=Color.White;
							path_grad_brush.SurroundColors=new Color[] { Color.FromArgb(BUBBLEALPHA,paletteColor) };
							
							g.FillEllipse(path_grad_brush,rectangle);
							
							g.DrawEllipse(pen,rectangle);
							
							path.Dispose();
							path_grad_brush.Dispose();
						}
						else {
							g.FillEllipse(brush,rectangle);
						}

					}

					Point worldPoint=new Point(( int )datapoint[0,i],( int )datapoint[1,i]);
					DataPointLabel.Add(new DataPoint(worldPoint,worldPoint,datapoint[2,i].ToString(),ColumnsLabel[2],2,RowsLabel[i],i,datapoint[2,i],CalBubbleSizePercent(datapoint,i,2)));
					GraphicsPath ep=new GraphicsPath();
					ep.AddEllipse(rectangle);
					UpdateToolTip(ep,2,i);
					brush.Dispose();
					pen.Dispose();
				}//for(int i=0...)
			}//if(datapoint!=null)
		}//protected override void Render(System.Drawing.Graphics g,Valdezo.Glib.Drawing.Plot plot)

		///<summary>
		///the vectors to polar to 3D
		///</summary>
		///<remarks>
		///</remarks>
		///<param name="g">The <see cref="System.Drawing.Graphics"/> for drawing 2d tasks</param>
		///<param name="plot">The <see cref="Plot"/> for convert vectors</param>
		protected override void RenderView3D(System.Drawing.Graphics g,Valdezo.Glib.Drawing.Plot plot) {
			if(datapoint==null) {
				MapData();
			}
				
			if(datapoint!=null) {

				int rowCount=0;
				Size markerSize=new Size(400,400);
				int BUBBLEALPHA=250;//opaque

				int datarowCount=datapoint.GetLength(0);
				rowCount=datapoint.GetLength(1);

				for(int i=0;i<rowCount;i++) {
					Color paletteColor=Style.ColorPalette.Palettes[i %Style.ColorPalette.Palettes.Length];
					SolidBrush brush=new SolidBrush(Color.FromArgb(BUBBLEALPHA,paletteColor));
					Pen pen=new Pen(paletteColor);

					Point point=plot.World2Screen(new System.Drawing.Point(( int )datapoint[0,i],( int )datapoint[1,i]));
					Rectangle rectangle=new Rectangle(point.X,point.Y,CalBubbleSize(datapoint,i,2).Width,CalBubbleSize(datapoint,i,2).Height);
					rectangle.X=point.X-rectangle.Width/2;
					rectangle.Y=point.Y-rectangle.Height/2;

					if(Properties.MonoColor) {
						if(Properties.Lighting) {
							GraphicsPath path=new GraphicsPath();
							path.AddEllipse(rectangle);

							PathGradientBrush path_grad_brush=new PathGradientBrush(path);

							path_grad_brush.CenterPoint=new PointF((rectangle.Left+rectangle.Right)/2,(rectangle.Top+rectangle.Bottom)/2);
							path_grad_brush.CenterColor=Color.White;
							path_grad_brush.SurroundColors=new Color[] { Color.FromArgb(BUBBLEALPHA,Properties.ChartMonoColor) };

							g.FillEllipse(path_grad_brush,rectangle);

							pen.Color=Properties.ChartMonoColor;
							g.DrawEllipse(pen,rectangle);

							path.Dispose();
							path_grad_brush.Dispose();
						}

						else {
							SolidBrush solidbrush=new SolidBrush(Properties.ChartMonoColor);
							g.FillEllipse(solidbrush,rectangle);
							solidbrush.Dispose();
						}
					}//if(Properties.MonoColor)
					else {
						if(Properties.Lighting) {
							GraphicsPath path=new GraphicsPath();
							path.AddEllipse(rectangle);
							
							PathGradientBrush path_grad_brush=new PathGradientBrush(path);

							path_grad_brush.CenterPoint=new PointF((rectangle.Left+rectangle.Right)/2,(rectangle.Top+rectangle.Bottom)/2);
							path_grad_brush.CenterColor=Color.White;
							path_grad_brush.SurroundColors=new Color[] { Color.FromArgb(BUBBLEALPHA,paletteColor) };
							
							g.FillEllipse(path_grad_brush,rectangle);
							
							g.DrawEllipse(pen,rectangle);
							
							path.Dispose();
							path_grad_brush.Dispose();
						}
						else {
							g.FillEllipse(brush,rectangle);
						}

					}

					Point worldPoint=new Point(( int )datapoint[0,i],( int )datapoint[1,i]);
					DataPointLabel.Add(new DataPoint(worldPoint,worldPoint,datapoint[2,i].ToString(),ColumnsLabel[2],2,RowsLabel[i],i,datapoint[2,i],CalBubbleSizePercent(datapoint,i,2)));
					GraphicsPath ep=new GraphicsPath();
					ep.AddEllipse(rectangle);
					UpdateToolTip(ep,2,i);
					brush.Dispose();
					pen.Dispose();
				}//for(int i=0...)
			}//if(datapoint!=null)
		}//protected override void RenderView3D(System.Drawing.Graphics g,Valdezo.Glib.Drawing.Plot plot)

		protected override void Render3D(System.Drawing.Graphics g,Valdezo.Glib.Drawing.Plot plot) {
			if(datapoint==null) {
				MapData();
			}

			if(datapoint!=null) {

				int rowCount=0;
				int columnCount=0;
				rowCount=datapoint.GetLength(0);
				columnCount=datapoint.GetLength(1);

				Point3DF location;
				float d=0;
				((Valdezo.Glib.Drawing.Drawing3D.Graphics3D)plot).ComplexType=true;
				Style.ForeColor=System.Drawing.Color.DarkGray;
				if(sphere==null) {
					sphere=new Glib.Drawing.Drawing3D.Sphere[columnCount];
					for(int j=0;j<columnCount;j++) {
						location=new Point3DF(datapoint[0,j],datapoint[1,j],datapoint[2,j]);
						d=CalBubbleSizePercent(datapoint,j,2)*0.05f;
						sphere[j]=new Sphere(location,d);
					}//for(int j=0...)
				}//if(sphere==null)
				Valdezo.Glib.Drawing.Drawing3D.Graphics3D graph3D=plot as Valdezo.Glib.Drawing.Drawing3D.Graphics3D;
				graph3D.ComplexType=true;
				for(int i=0;i<columnCount;i++) {
					sphere[i].EdgeColor=Style.ForeColor;
					sphere[i].FillColor=GetStyleColor(i);
					graph3D.DrawObject3D(g,sphere[i],BaseChartStyle.ColorPalette.Wireframe,BaseChartStyle.OutLineSameColor);
				}
			}//if(datapoint!=null)
		}//protected override void Render3D(System.Drawing.Graphics g,Valdezo.Glib.Drawing.Plot plot)


		/// <summary>
		/// convert the data to the chart style
		/// </summary>
		/// <remarks>
		/// convert the data to the chart style
		/// </remarks>
		/// <param name="data">raw data</param>
		protected override void MapData(IValdezoData data) {
			int column=data.GetColumnCount();
			int rows=data.GetRowCount();

			datapoint=new float[column,rows];
			sphere=null;
			float[] rowTotal=new float[rows];
			try {
				for(int i=0;i<column;i++) {
					for(int j=0;j<rows;j++) {
						datapoint[i,j]=( float )data.GetValue(i,j);
						rowTotal[j]=rowTotal[j]+datapoint[i,j];
					}//for(int j=0;j<rows;j++)
				}//i

			}//try
			catch(Exception e) {
				MDebug.Log("Error in initialize component of the wizard..."+e.StackTrace);
			}//catch(Exception e)
		}//protected override void MapData(IValdezoData data)

		protected override void Pre_Layout() {
		}//protected override void Pre_Layout()

		protected override LegendItemsEventArgs GetSecondaryLegendItems() {
			LegendItemsEventArgs e=new LegendItemsEventArgs();
			Color color=this.BaseChartStyle.ForeColor;

			for(int i=0;i<this.RowsLabel.Length;i++)   {
				if(this.Properties.MonoColor) {
					color=this.Properties.ChartMonoColor;
				}//if(this.Properties.MonoColor)
				else {
					color=GetStyleColor(i);
				}//else
				LegendItem item=new LegendItem(LegendSymbol.Circle,color,RowsLabel[i]);

				item.BubbleLighting=this.Properties.Lighting;
				e.Items.Add(item);
			}

			return e;
		}//protected override LegendItemsEventArgs GetSecondaryLegendItems()

		protected override LegendItemsEventArgs GetPrimaryLegendItems() {
			LegendItemsEventArgs e=new LegendItemsEventArgs();
			Color color=this.BaseChartStyle.ForeColor;

			for(int i=0;i<this.ColumnsLabel.Length;i++) {
				if(this.Properties.MonoColor) {
					color=this.Properties.ChartMonoColor;
				}//if(this.Properties.MonoColor)
				else {
					color=GetStyleColor(i);
				}//else

				LegendItem item=new LegendItem(LegendSymbol.Circle,color,ColumnsLabel[i]);
                                item.BubbleLighting=this.Properties.Lighting;
				e.Items.Add(item);
			}

			return e;
		}//protected override LegendItemsEventArgs GetPrimaryLegendItems()
	}//public class BubbleWithXChart : BaseChart { }
}//namespace
