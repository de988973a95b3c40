/*
 * Draws a pie chart from a single series of values, in flat, pseudo-3D or full 3D views. MapData
 * copies one value per row into datapoint, sums the values into maxpoint and feeds them to the
 * internal Pie helper. Render and RenderView3D rebuild the Pie when its 3D state does not match
 * the view, size it and call InitializePieNDraw. That method paints the slices, then rebuilds the
 * data point labels and hit regions from them in slice order. Render3D instead turns each value
 * into a share of the total and draws Pie3D objects through Graphics3D.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Design;

using Valdezo.Charts;
using Valdezo.Charts.Pie;
					
using Valdezo.Glib.Styles;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Utils.HitTest;
using Valdezo.Utils.TxtFormat;
using Valdezo.Elements.Legend;
using Valdezo.Elements.Background;
using Valdezo.Data.DataSet;

namespace Valdezo.Charts.Pie
{
	public class PieChart : BaseChart
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Raw values of the single series, one per slice. It is null until MapData runs, and the
		/// render and legend methods check for null and map on demand.
		/// </summary>
		private double[] datapoint;
		/// <summary>
		/// Holds the sum of all values, not their maximum, so value / maxpoint is a slice's share
		/// of the whole.
		/// </summary>
		private double maxpoint;

		private Pie pie;	// internal object to describile a pie

		/// <summary>
		/// Sets the default 3D view angles. Data point labels show only the row label and the
		/// percentage, such as "Apples\n25.00% \n".
		/// </summary>
		public PieChart ( bool webmode ) : base(webmode)
		{
			InitializeComponent();

			pie = new Pie();
			
			// setup 3d attribute
			//
			this.Real3DView.Vertical_Rotate = 116; 
			this.Real3DView.Horizontal_Rotate = 0;
			this.Real3DView.Zoom = 0;

			// for datapoint label
			this.BaseChartStyle.DataPointLabel.Visible = true;

			this.BaseChartStyle.DataPointLabel.Format.Label = false;
			this.BaseChartStyle.DataPointLabel.Format.Column = false;
			this.BaseChartStyle.DataPointLabel.Format.Row = true;
			this.BaseChartStyle.DataPointLabel.Format.Percent = true;
			this.BaseChartStyle.DataPointLabel.Format.Value = false;

			BindAllEvent();
			PostInitializeComponent();
		}
		

		public PieChart():this(false)
		{
		}

		// for demo purpose
		protected override ValdezoDataSet InitializeDemoData()
		{
			AutoDataSet auto = new AutoDataSet();
			return auto.GetValdezoDemoDataSet(DemoDataType.Single );
		}

		protected override void PreZAxis3D()
		{
								
		}
		
		protected override void PreAxis2D(RectangleF oldOrigin)
		{
		}

		

		/// <summary>
		/// Created on first access and kept in datapointLabel, so later callers get the same
		/// RadiusDataPointLabelPie instance.
		/// </summary>
		protected override IDataPointLabel DataPointLabel
		{
			get
			{
				if ( this.datapointLabel == null )
				{
					this.datapointLabel = new RadiusDataPointLabelPie();
				}

				return this.datapointLabel;
			}
		}

		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Property
		
		
		/// <summary>
		/// Casts Style to ChartStyle, so a Style of another type throws InvalidCastException here.
		/// </summary>
		protected PieProperties Properties
		{
			get 
			{ 
				return ((ChartStyle)Style).PieProperties;
			}
		}

		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();			
		}
		#endregion

		/// <summary>
		/// If the Pie helper is in its 3D state, its slices are rebuilt flat (last argument false)
		/// before drawing. Column labels are used when series are in rows, row labels otherwise.
		/// </summary>
		protected override void Render(Graphics g,Plot plot)
		{
			if ( datapoint == null )
			{
				MapData();	// sanity
			}

			// this is important when you switch between 3d
			// and 2d from the toolbox.
			if ( pie.IsView3D() )
			{
				// Need to recompute data for Pie 3d
				if ( this.ChartDataLayout != null && 
					this.ChartDataLayout.DataSeriesInRows )
					pie.ManipulateData(this.ColumnsLabel,
						this.datapoint,
						this.BaseChartStyle.ColorPalette.Palettes,
						(float)Properties.StartAngle,360,LightEffect.Light,false);
				else
					pie.ManipulateData(this.RowsLabel,
						this.datapoint,
						this.BaseChartStyle.ColorPalette.Palettes,
						(float)Properties.StartAngle,360,LightEffect.Light,false);

			}

			if ( datapoint != null )
			{
				pie.Bound = InternalDrawableArea;				
				InitializePieNDraw(g);
			}
		}

		/// <summary>
		/// Order matters here: the start and maximum angles are set before AlignCenter, and
		/// explosion and highlight then act on that geometry. Labels and hit regions are read back
		/// from the slices only after PaintPie. Any exception is swallowed, and the remaining steps
		/// are skipped for that pass.
		/// </summary>
		private void InitializePieNDraw(Graphics g)
		{
			try
			{		

				pie.SetLightEffect(Properties.LightEffect);
				pie.SetColors(BaseChartStyle.ColorPalette.Palettes);
				pie.ShiftStartAngleTo(Properties.StartAngle);
				// Need to set angle before aligning
				pie.SetMaximumAngle(Properties.MaximumAngle);
				pie.AlignCenter();
			

				if ( Properties.ExplodeAll )
				{
					// The explode-all offset is 5% of the radius; radius 200 gives 10.
					int range = (int)(pie.GetRadius() * 0.05f);
					pie.ExplodeAllSlice(range);

				}	
				// SliceToExplode is 1-based, and 0 means none. The offset is PercentExploded
				// percent of the radius, so slice 2 at 20% of radius 200 moves Pieces[1] by 40.
				if ( Properties.SliceToExplode > 0 )
				{				
					pie.Explode(Properties.SliceToExplode - 1,
						(float)Properties.PercentExploded / 100f 
						* pie.GetRadius());
				}
			
				if ( BaseChartStyle.OutLineSameColor )
				{
					pie.SetBorder(1,BaseChartStyle.ForeColor);
				}
				else
				{
					pie.SetBorder(0,Color.Transparent);
				}

				// HighLight is 1-based; a value outside 1..Pieces.Count clears any highlight
				// instead.
				if ( Properties.HighLight >0 &&
					 Properties.HighLight <= pie.Pieces.Count )
				{
					pie.Pieces[Properties.HighLight-1].HighLightColor = Properties.HightLightColor;
				}
				else
				{
					pie.ResetHighLight();
				}

				pie.PaintPie(g);

				UpdatePieDatapoint();
				UpdatePieToolTip();
			}
			catch
			{
			}


		}

		/// <summary>
		/// The pseudo-3D counterpart of Render: if the Pie helper is still flat, it is rebuilt in
		/// its 3D state (last argument true), with the same label choice as Render.
		/// </summary>
		protected override void RenderView3D(Graphics g,Plot plot)
		{
			if ( datapoint == null )
			{
				MapData();	// sanity
			}


			// this is important when you switch between 3d
			// and 2d from the toolbox.
			if ( !pie.IsView3D() )
			{
				// Need to recompute data for Pie 3d
				if ( this.ChartDataLayout != null && 
					this.ChartDataLayout.DataSeriesInRows )
					pie.ManipulateData(this.ColumnsLabel,
						this.datapoint,
						this.BaseChartStyle.ColorPalette.Palettes,
						(float)Properties.StartAngle,360,LightEffect.Light,true);
				else
					pie.ManipulateData(this.RowsLabel,
						this.datapoint,
						this.BaseChartStyle.ColorPalette.Palettes,
						(float)Properties.StartAngle,360,LightEffect.Light,true);
			}

			if ( datapoint != null )
			{
				pie.Bound = InternalDrawableArea;	
				pie.Bound.Inflate(-10,-10);
				
				InitializePieNDraw(g);
			}

		}

		/// <summary>
		/// Turns each value into its share of the total for the only series. Values 1 and 3 give
		/// 0.25 and 0.75. A zero total gives NaN or infinite shares.
		/// </summary>
		protected override void Render3D(Graphics g,Plot plot)
		{
			if ( datapoint == null )
			{
				MapData();	// sanity
			}

			if ( datapoint == null )
				return;

			int nSeries = 1;	// pie can only have one datarow
			int nValue = datapoint.Length;

			float height;
			float [][] datum = new float[nSeries][];

			for ( int i=0;i<nSeries;i++)
			{
				datum[i] = new float[nValue];

				for ( int j=0;j<nValue;j++)
				{
					height = (float)(datapoint[j]/maxpoint);
					datum[i][j] = height;
				}
			}
			
			DrawR3DPie(g,(Graphics3D)plot,Properties,datum,nSeries,nValue);


			
		}

		/// <summary>
		/// Draws each share as a Pie3D wedge around the world origin, starting at StartAngle and
		/// advancing by each sweep. Shares 0.25 and 0.75 with start 0 give wedges of 0–90 and
		/// 90–360 degrees. Each wedge's screen path is registered for tooltips before it is drawn.
		/// Visible labels get an arrow from the wedge center, with text showing the row label and
		/// the share to two decimals.
		/// </summary>
		protected void DrawR3DPie(Graphics g,Graphics3D plot3D,PieProperties prop,float[][]data,int nSeries,int nValue)
		{
			RectangleF rect = InternalDrawableArea;
            PointF center	= new PointF(rect.X + rect.Width*0.5f,rect.Y+rect.Height*0.5f);			
			float startAngle = prop.StartAngle;
			float sweep;
			float percentDisplacement = 2.5f;
			Color pieColor;
			Object3D pie = null;
			Pen linePen = new Pen(this.BaseChartStyle.DataPointLabel.ForeColor);
			linePen.EndCap = LineCap.ArrowAnchor;
			

			Point labelPoint = new Point(0,0);
			
			Point3DF label;
			StringFormat noWrapFormat = new StringFormat();
			noWrapFormat.LineAlignment = StringAlignment.Center;
			
			// setting world coords
			plot3D.WorldBound = new RectangleF(-15,-15,30,30);
			plot3D.MoveToCenter = false;

			plot3D.ComplexType = true;
			// important, help to draw complex type like
			// object inside object, must set to true if you 
			// are using Graphics3D.Draw()
			// 
			plot3D.FixBound = false;
			try
			{
				for ( int seriesIndex=0;seriesIndex<nSeries;seriesIndex++)
				{	
					for ( int pointIndex=0;pointIndex<nValue;pointIndex++)
					{
						sweep = data[seriesIndex][pointIndex]*360;

						// HighLight is 1-based; 0 or a value beyond the slice count keeps the
						// style colors.
						if ( prop.HighLight != 0 && 
							prop.HighLight-1 < nValue &&
							prop.HighLight-1 == pointIndex )
						{
							pieColor = prop.HightLightColor;
						}
						else
						{
							pieColor = GetStyleColor(pointIndex);
						}
											
						// creates pie obejcts 
						pie = new Pie3D(new Point3DF(0,0,0),0.5f,percentDisplacement,startAngle,sweep);
						pie.FillColor = pie.EdgeColor = pieColor;

						if ( this.BaseChartStyle.OutLineSameColor )
						{
							pie.EdgeColor = this.BaseChartStyle.ForeColor;
						}

						UpdateToolTip(plot3D.GetObject3DPath(pie),
							seriesIndex,pointIndex);
												
						plot3D.FixBound = false;
						// drawing pie object using colorType depending on
						// whether we want to show only wireframe or otherwise.
						plot3D.DrawObject3D(g,pie,Style.ColorPalette.Wireframe,
							this.BaseChartStyle.OutLineSameColor,
							true);
						

						// draw datapoint values
						if ( this.BaseChartStyle.DataPointLabel.Visible )
						{
							// With v = 0 the point lies in the z = 0 plane, 1.25 + 2 = 3.25 world
							// units from the origin along the wedge's mid-angle.
							label =PointinTorus(
								startAngle+sweep/2,
								0,
								percentDisplacement*0.5f,2);
							
							labelPoint = plot3D.World2Screen(label);

							// Labels left of the center end at the point, and labels to the right
							// start at it. Within 20 pixels of the center, the text is centered
							// horizontally. It is placed below the point when the point is below
							// the center, above otherwise.
							if ( labelPoint.X < center.X )
							{
								noWrapFormat.Alignment = StringAlignment.Far;				
							}
							else
							{
								noWrapFormat.Alignment = StringAlignment.Near;									
							}

							if ( (labelPoint.X <= (center.X+20)) && 
								 (labelPoint.X >= (center.X-20)) )
							{
								noWrapFormat.Alignment = StringAlignment.Center;

								if ( (labelPoint.Y > center.Y) )
								{
									noWrapFormat.LineAlignment = StringAlignment.Near;
								}
								else
								{
									noWrapFormat.LineAlignment = StringAlignment.Far;
								}
							}
							else
							{
								noWrapFormat.LineAlignment = StringAlignment.Center;
							}

							g.DrawLine(linePen,
								plot3D.World2Screen(pie.Center),
								labelPoint
								);

							plot3D.DrawString3D(g,label,
								this.RowsLabel[pointIndex]+"\n"+data[0][pointIndex].ToString("F2"),
								this.BaseChartStyle.DataPointLabel.Font,
								this.BaseChartStyle.DataPointLabel.ForeColor,
								noWrapFormat);
						}
						startAngle+=sweep;
					}
				}	
			}
			catch(Exception e)
			{
				
				// Any failure inside the loop stops drawing and prints the message in red over the
				// drawable area.
				g.DrawString(
					"Not enough space to draw \n"+e.Message.ToString(),
					new Font("Tahome",8),Brushes.Red,
					rect);
			}			
			finally
			{
				// Always ends with FixBound set to true and releases the pen and the string
				// format.
				plot3D.FixBound = true;
				linePen.Dispose();
				noWrapFormat.Dispose();
			}
		}

		/// <summary>
		/// Places the point on a circle around center's X and Y at the given angle in degrees. Z
		/// ignores center.Z and becomes half the absolute height, so height 4 gives Z 2.
		/// </summary>
		private Point3DF CalLabelPoint(Point3DF center,float radius,float angle,float height)
		{
			Point3DF rv = new Point3DF(0,0,0);
			rv.X  = (float)(center.X  + radius * Math.Cos(GraphicsUtil.ToRadians(angle)));
			rv.Y  = (float)(center.Y  + radius * Math.Sin(GraphicsUtil.ToRadians(angle)));
			rv.Z = Math.Abs((rv.Z - height)/2);
			return rv;
		}


		/// <summary>
		/// Each row adds data.GetValue(0, row) to the series, and maxpoint sums them; values 2, 3
		/// and 5 give maxpoint 10. The Pie helper is then rebuilt with row labels in the chart's
		/// current 3D state.
		/// </summary>
		protected override void MapData(IValdezoData data)
		{
			// one pie can have one series of values only
			//
			int count=data.GetRowCount();

			datapoint = new double[count];
			maxpoint  = 0;
			
			Properties.NumSeries = 1;

			for ( int point=0;point<count;++point)
			{
				datapoint[point] = data.GetValue(0,point);
				maxpoint+=datapoint[point];
			}

			pie.ManipulateData(this.RowsLabel,this.datapoint,this.BaseChartStyle.ColorPalette.Palettes,
				(float)Properties.StartAngle,360,LightEffect.Light,this.IsView3D());

		}

		/// <summary>
		/// Data point labels may use the whole client rectangle, not just the plot area.
		/// </summary>
		protected override void Pre_Layout()
		{
			this.DataPointLabel.Bound = this.ClientRectangle;
		}

		#region static methods (obsolete)
		/// <summary>
		/// Passing start + sweep with a negative sweep traces the same wedge as start with sweep,
		/// only in the opposite direction.
		/// </summary>
		private GraphicsPath GetPie(Graphics g,PointF center,
			float near,float far,float start,float sweep,
			Color edgecolor,Color fillColor,
			bool wireframe,bool outLineSameColor,
			float datapoint,bool explode,float radius ,
			Rectangle pieRect)
		{
			GraphicsPath grPath = new GraphicsPath();

			// draw it as one object
			grPath.AddPie(pieRect.X,pieRect.Y,pieRect.Width,pieRect.Height,
				start+sweep,-sweep);

			return grPath;	
		}

		/// <summary>
		/// Fills the wedge unless wireframe is set. An outline is drawn only when outLineSameColor
		/// or wireframe is set, and a wireframe without outLineSameColor is outlined in the fill
		/// color.
		/// </summary>
		private void DrawPie(Graphics g,PointF center,
			float near,float far,float start,float sweep,
			Color edgecolor,Color fillColor,
			bool wireframe,bool outLineSameColor,
			float datapoint,bool explode,float radius ,
			Rectangle pieRect)
		{
			Pen pen = new Pen(edgecolor);

			GraphicsPath grPath = new GraphicsPath();

			// draw it as one object
			grPath.AddPie(pieRect.X,pieRect.Y,pieRect.Width,pieRect.Height,
				start+sweep,-sweep);

			if ( !wireframe )
			{
				SolidBrush br = new SolidBrush(fillColor);
				g.FillPath(br,grPath);
				br.Dispose();
			}
			grPath.CloseAllFigures();
			if ( outLineSameColor || wireframe )
			{
				if ( wireframe && !outLineSameColor )
				{
					pen.Color = fillColor;
				}
				g.DrawPath(pen,grPath);
			}
			
			grPath.Dispose();
			pen.Dispose();
		}

		/// <summary>
		/// The wedge fills a square of side 2 * far centered on center, truncated to whole pixels;
		/// far 50 at (100,100) gives (50,50,100,100).
		/// </summary>
		private void DrawPie(Graphics g,PointF center,
			float near,float far,float start,float sweep,
			BackgroundStyle background,bool wireframe,bool explode)
		{
			GraphicsPath grPath = new GraphicsPath();
			
			PointF pointOuter = center;
			pointOuter.X -= far;
			pointOuter.Y -= far;
			SizeF sizeOuter = new SizeF(far*2,far*2);
			RectangleF rectOuter = new RectangleF(pointOuter,sizeOuter);

			grPath.AddPie((int)rectOuter.X,(int)rectOuter.Y,(int)rectOuter.Width,(int)rectOuter.Height,
				start+sweep,-sweep);
			

				if ( !wireframe )
				{
					background.ApplyBackgroundStyle(g,grPath);
				}
				if ( background.BorderObject.Visible )
				{
					background.BorderObject.ApplyBorder(g,background.Alpha,grPath);
				}
				
				grPath.Dispose();
		}
		#endregion
		/// <summary>
		/// With GDI+ Y growing downward, angle 90 at radius 50 around (100,100) gives (100,150),
		/// below the center.
		/// </summary>
		private PointF PointinArc(PointF center,float radius,float angle)
		{
			PointF point = new PointF(0,0);
			point.X = (float)(center.X  + radius * Math.Cos(GraphicsUtil.ToRadians(angle)));
			point.Y = (float)(center.Y  + radius * Math.Sin(GraphicsUtil.ToRadians(angle)));

			return point;
		}

		/// <summary>
		/// u turns around the central axis and v around the tube of radius a; radius is the
		/// distance from the axis to the tube's center.
		/// </summary>
		private Point3DF PointinTorus(float u,float v,float radius,float a)
		{
			// http://mathworld.wolfram.com/Torus.html			
			float x = (float)((radius+a*Math.Cos(GraphicsUtil.ToRadians(v)))*Math.Cos(GraphicsUtil.ToRadians(u)));
			float y = (float)((radius+a*Math.Cos(GraphicsUtil.ToRadians(v)))*Math.Sin(GraphicsUtil.ToRadians(u)));
			float z = (float)(a*Math.Sin(GraphicsUtil.ToRadians(v)));

			return new Point3DF(x,y,z);
		}

		/// <summary>
		/// Centers the text on the wedge's mid-angle at mid-radius (near + far) / 2. When a depth
		/// is set, the text is raised by the depth's height plus width.
		/// </summary>
		private void DrawDatapointLabel(Graphics g,string text,PointF center,float near,float far,float start,float sweep)
		{
			SolidBrush brush = new SolidBrush(this.BaseChartStyle.DataPointLabel.ForeColor);
			StringFormat m_noWrapFormat = new StringFormat();
			m_noWrapFormat.Alignment = StringAlignment.Near;

			PointF point =	PointinArc(center,(near+far)*0.5f,start+sweep*0.5f);
			if ( !this.BaseChartStyle.Depth.IsEmpty )
			{
				point.Y -= (this.BaseChartStyle.Depth.Height+this.BaseChartStyle.Depth.Width);
			}
			SizeF stringSize = g.MeasureString(text,this.BaseChartStyle.DataPointLabel.Font);

			point.X -= stringSize.Width*0.5f;
			point.Y -=   stringSize.Height*0.5f;

			g.DrawString(text,
				this.BaseChartStyle.DataPointLabel.Font,
				brush,
				point,
				m_noWrapFormat);
			
			brush.Dispose();
		}



		/// <summary>
		/// Rebuilds the label list in slice order, and UpdatePieToolTip relies on that order.
		/// Inside labels use the slice center for both points. Otherwise the label sits at 1.2
		/// times the radius along the slice (120 for radius 100), and its line starts at the rim.
		/// Each label index needs a matching slice in Pieces.
		/// </summary>
		private void UpdatePieDatapoint()
		{
			
			DataPointLabel.VerticalOffSet = 0.5f;
			DataPointLabel.HorizontalOffSet = 0.5f;

			DataPointLabel.Clear();
	
			if ( ChartDataLayout != null && ChartDataLayout.DataSeriesInRows )
			{
				for(int column=0;column < ColumnsLabel.Length;column++ )
				{
					PointF end = PointF.Empty;

					if ( (int)Properties.LabelStyle == (int)PieLabelStyle.Inside )
					{
						end = pie.Pieces[column].GetCenter();
					}
					else
					{
						end = pie.Pieces[column].GetRim();
					}

					PointF	start = PointF.Empty;
					
					if ( (int)Properties.LabelStyle == (int)PieLabelStyle.Inside )
					{
						start = pie.Pieces[column].GetCenter();
					}
					else
					{
						start = pie.Pieces[column].GetPoint(
							(int)(pie.GetRadius()*1.2f));;
					}

					DataPoint dt = new DataPoint(
						start,
						end,
						ColumnsLabel[column],
						column,
						"",
						0,
						(float)datapoint[column]);

					// The percent is read from the pie slice.
					dt.Percent = pie.Pieces[column].GetPercentageValue();
					this.DataPointLabel.Add(dt);
						
				}
			}
			else
			{
				for(int row=0;row<RowsLabel.Length;row++ )
				{
					
					PointF end = PointF.Empty;

					if ( (int)Properties.LabelStyle == (int)PieLabelStyle.Inside )
					{
						end = pie.Pieces[row].GetCenter();
					}
					else
					{
						end = pie.Pieces[row].GetRim();
					}
								
					PointF	start = PointF.Empty;
					
					if ( (int)Properties.LabelStyle == (int)PieLabelStyle.Inside )
					{
						start = pie.Pieces[row].GetCenter();
					}
					else
					{
						start = pie.Pieces[row].GetPoint(
							(int)(pie.GetRadius()*1.2f));;
					}
					
					DataPoint dt = new DataPoint(start,
						end,
						"",0,
						RowsLabel[row],row,
						(float)this.datapoint[row]);
					dt.Percent = pie.Pieces[row].GetPercentageValue();
					this.DataPointLabel.Add(dt);
						
				}
			}
		}

		/// <summary>
		/// Replaces all hit regions, pairing label i with the path of slice i. It must run after
		/// UpdatePieDatapoint has rebuilt the labels.
		/// </summary>
		private void UpdatePieToolTip()
		{
			ChartHitTest.Clear();
			DataPoint point;
			HitTestInfo info;
			
			for ( int i=0;i<DataPointLabel.Count;i++)
			{
				info = new HitTestInfo();
				point = DataPointLabel.GetDataPoint(i);
				info.SetRegion(pie.Pieces[i].GetPath());


				info.ColumnNumber = point.ColumnNumber;
				info.RowNumber = point.RowNumber;
				info.ColumnLabel = point.ColumnLabel;
				info.RowLabel = point.RowLabel;
				info.Value = point.Value;

				ChartHitTest.Add(info);
			}
		}
		#region Legend
		/// <summary>
		/// Gives one legend entry per row label when there is no layout or series are in columns,
		/// and one per column label otherwise. In the column case, each column gets its own style
		/// color only when OutLineSameColor is off; otherwise every entry uses ForeColor. With
		/// Series on, each column entry also takes its series fill.
		/// </summary>
		protected override LegendItemsEventArgs GetPrimaryLegendItems()
		{
		
			LegendItemsEventArgs args = new LegendItemsEventArgs();
			Color color = BaseChartStyle.ForeColor;

			// Data need Map First
			if (this.datapoint == null )
			{
				this.MapData();
			}

			if ( ChartDataLayout == null || ChartDataLayout.DataSeriesInColumns )
			{
				for (int row = 0; row < RowsLabel.Length; row++ )
				{
					color = this.GetStyleColor(row );
					LegendItem item = new LegendItem(LegendSymbol.Pie,color,this.RowsLabel[row]);
					args.Items.Add(item);
				}
			}
			else
			{				
				for (int column = 0; column < ColumnsLabel.Length; column++ )
				{
					if ( !BaseChartStyle.OutLineSameColor)
					{
						color = this.GetStyleColor(column);
					}
					LegendItem item = new LegendItem(LegendSymbol.Pie,color,ColumnsLabel[column]);

					if ( this.Properties.Series )
					{
						item.BackgroundFillObject = Properties.SeriesStyle[column].FillObject;
					}
					args.Items.Add(item);
				}
			}


			return args;
		}



		/// <summary>
		/// Same shape as the primary legend, except that row entries show the value to two
		/// decimals; 12.5 shows as 12.50.
		/// </summary>
		protected override LegendItemsEventArgs GetSecondaryLegendItems()
		{
		
			LegendItemsEventArgs args = new LegendItemsEventArgs();
			Color color = BaseChartStyle.ForeColor;

			// Data need Map First
			if (this.datapoint == null )
			{
				this.MapData();
			}
			if ( ChartDataLayout == null || ChartDataLayout.DataSeriesInColumns )
			{
				for (int row = 0; row < RowsLabel.Length; row++ )
				{
					color = this.GetStyleColor(row );
					LegendItem item = new LegendItem(LegendSymbol.Pie,color,datapoint[row].ToString("F2"));
					args.Items.Add(item);
				}
			}
			else
			{				
				for (int column = 0; column < ColumnsLabel.Length; column++ )
				{
					if ( !BaseChartStyle.OutLineSameColor)
					{
						color = this.GetStyleColor(column);
					}
					LegendItem item = new LegendItem(LegendSymbol.Pie,color,ColumnsLabel[column]);

					if ( this.Properties.Series )
					{
						item.BackgroundFillObject = Properties.SeriesStyle[column].FillObject;
					}
					args.Items.Add(item);
				}
			}


			return args;
		}

		#endregion
	}
}
