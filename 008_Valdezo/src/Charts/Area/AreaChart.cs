namespace Valdezo.Charts.Area
{
	using System;
	using Valdezo.Glib;
	using System.ComponentModel;

	using System.Drawing;
	using System.Drawing.Text;
	using System.Drawing.Drawing2D;
	using Valdezo.Glib.Axis;
	using Valdezo.Data.DataSet;
	using Valdezo.Elements.Background;
	using Valdezo.Elements.Legend;

	using Valdezo.Glib.Drawing;
	using Valdezo.Glib.Drawing.Drawing2D;
	using Valdezo.Glib.Drawing.Drawing3D;
	using Valdezo.Glib.Styles;


	/// <summary>
	/// Area chart that renders its series as 2D, 2.5D or real 3D areas.
	/// </summary>
	public class AreaChart : BaseChart 
	{
		#region Global Variable	
		private System.ComponentModel.Container components;

		/// <summary>
		/// two dimension array that holds chart data points
		/// </summary>
		protected internal float[,] datapoint;
		float[] maxpoint;

		float maxWithoutStacked;
		float minWithoutStacked;
		#endregion
	
		#region Constructor
		/// <summary>
		/// Creates a new AreaChart
		/// </summary>
		public AreaChart(bool webmode):base(webmode)
		{
			InitializeComponent();

			BindAllEvent();
			this.ClipChartArea = true;
			this.Properties.StackedChanged +=new EventHandler(AreaChart_Stacked);

			PreAreaChartStyle();
			
			BindAllEvent();

			PostInitializeComponent();
		}

		public AreaChart():this(false){}
	
		/// <summary>
		/// do some initialization before update()
		/// </summary>
		private void PreAreaChartStyle()
		{	
			this.XAxisStyle.MajorGrid.Visible = false;
		
			BaseChartStyle.Focus.Y = false;
		}
		#endregion

		#region Initialization
		/// <summary>
		/// Create the demo data set in the area graph.
		/// </summary>
		/// <returns></returns>
		protected override ValdezoDataSet InitializeDemoData()
		{
			return new AutoDataSet().GetValdezoDemoDataSet(DemoDataType.Normal);
		}
	
		/// <summary>
		/// clean up all used resources
		/// </summary>
		/// <param name="disposing">the flag of disposing before calling</param>
		protected override void Dispose(bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected internal AreaProperties Properties 
		{
			get
			{
				return ((ChartStyle)Style).AreaProperties;
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// The method for UserControl initialization
		/// This method is called from the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			//
			// AreaChart
			// 
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region 2D
		/// <summary>
		/// render 2D area graph
		/// </summary>
		/// <param name="g">the render target</param>
		/// <param name="plot">the 2D coordinate system</param>
		protected override void Render(Graphics g, Plot plot) 
		{
			if(datapoint == null)
				MapData();

			if(datapoint != null)
			{
				int numOfSeries = datapoint.GetLength(0);
				int numOfValue = datapoint.GetLength(1);

				PointF[][] pts = new PointF[numOfSeries][];

				float data = 0;
				for(int i=0;i<numOfSeries;i++)
				{
					pts[i] = new PointF[numOfValue];
					for(int j=0;j<numOfValue;j++)
					{
						data = 0;

						if(Properties.Stacked)
						{
							for(int k=0 ;k <= i;k++)
							{
								data += datapoint[k,j];					 
							}

						}
						else
						{
							data = datapoint[i,j];
						}
					
						pts[i][j] = (PointF)plot.World2Screen( (float) XAxis.MapValue(j),
							(float) YAxis.MapValue(data));

					}
					
				}
				
				//update tool tip
				UpdateAreaDatapoint();
		
				//render the  path
				Draw2DAreaSeries(g, Properties, pts);

				//render the drop line
				DrawDropLine(g, Properties, pts);
			}
		}

		/// <summary>
		/// draw 2D area series
		/// </summary>
		/// <param name="g">the render target</param>
		/// <param name="properties">area properties</param>
		/// <param name="pts">the 2D points to be drawed</param>
		protected internal void Draw2DAreaSeries(Graphics g, AreaProperties properties, PointF[][] pts)
		{
			Graphics2D plot = this.Plot as Graphics2D;
		
			int numOfSeries = pts.Length;
			int numOfValue = pts[0].Length;
			bool isCurved = properties.Curved;

			//if the number of data is smaller than three, curve can't be drawed
			if(numOfValue <=2 && properties.Curved)
				isCurved = false;

			int Xindex = 0;

			if(!XAxisStyle.FitBorder)
				Xindex = 1;

			//make zero points of X axis
			PointF[] bottom = MakeZeroPoints(Xindex, numOfValue);
			//the temp variable of the path
			GraphicsPath path=null;

			//for every series, draw the fill path and render the border
			for(int i=0;i<numOfSeries;i++)
			{
				//if stacked plot, every series should fill with the plot of prevoius series
				if(properties.Stacked)
				{
					if(i==0)
					{
						path = GetAreaSeries(bottom, pts[i],false, isCurved, properties.Tension/100.0f);
						for(int j=0 ;j<numOfValue -1;j++)
						{
							if(isCurved)
								UpdateToolTip( plot.GetCurvedAreaSegment(pts[i],bottom,properties.Tension/100.0f,j,true,false), i, j);
							else
								UpdateToolTip(plot.GetAreaSegment(pts[i],bottom,j), i, j);
						}	
					}
					else
					{
						path = GetAreaSeries(pts[i-1], pts[i], isCurved, isCurved, properties.Tension/100.0f);
						for(int j=0 ;j<numOfValue -1;j++)
						{
							if(isCurved)
								UpdateToolTip( plot.GetCurvedAreaSegment(pts[i],pts[i-1],properties.Tension/100.0f,j,true,true), i, j);
							else
								UpdateToolTip(plot.GetAreaSegment(pts[i],pts[i-1],j), i, j);
						}	
					}

				}
				else
				{
					path = GetAreaSeries(bottom, pts[i],false, isCurved, properties.Tension/100.0f);
					for(int j=0 ;j<numOfValue -1 ;j++)
					{
						if(isCurved)
							UpdateToolTip( plot.GetCurvedAreaSegment(pts[i],bottom,properties.Tension/100.0f,j,true,false), i, j);
						else
							UpdateToolTip(plot.GetAreaSegment(pts[i],bottom,j), i, j);
					}
				}

				//the border should be drawed when the wireframe is false
				CheckSeries(g, properties, path, i);

				path.Dispose();
			}	
		}

		/// <summary>
		/// check the series, whether finish drawing or not;
		/// if yes dispose to release resources
		/// </summary>
		private void CheckSeries(Graphics g, AreaProperties properties, GraphicsPath gp, int numofSeries)
		{
			if( this.BaseChartStyle.ColorPalette.Wireframe)
			{
				
				if(properties.Series)
				{
					properties.SeriesStyle[numofSeries].BorderObject.ApplyBorder(g, properties.SeriesStyle[numofSeries].Alpha, gp);
				}
				else
				{
					Pen p = new Pen(this.BaseChartStyle.ForeColor);
					if(!BaseChartStyle.OutLineSameColor)
						p.Color = GetStyleColor(numofSeries);
					g.DrawPath(p, gp);
					p.Dispose();
				}
			}			
			else
			{
			
				if(properties.Series)
				{
					properties.SeriesStyle[numofSeries].ApplyBackgroundStyle(g, gp);
				}
				else
				{
					SolidBrush b = new SolidBrush(GetStyleColor(numofSeries));
					g.FillPath(b, gp);
					b.Dispose();
				}


				if(BaseChartStyle.OutLineSameColor)		
				{
					Pen p = new Pen(BaseChartStyle.ForeColor);
					g.DrawPath(p, gp);
					p.Dispose();
				}
				else
				{
					if(properties.Series)
					{
						properties.SeriesStyle[numofSeries].BorderObject.ApplyBorder(g, properties.SeriesStyle[numofSeries].Alpha,  gp);
					}
				}
			}
		}

		/// <summary>
		/// make zero points according to the current plot
		/// this function is used by drawing specific axis-position series
		/// </summary>
		/// <param name="Xindex"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		private PointF[] MakeZeroPoints(int Xindex,int length)
		{
			PointF[] retPoints = new PointF[length];
			
			for(int i=0;i<length ;i++)
				retPoints[i] = (PointF) this.Plot.World2Screen(Xindex++, 0);

			return retPoints;
		}

	
		/// <summary>
		/// the overload form of GetAreaSeries, this form is the generic one
		/// </summary>
		/// <param name="top"></param>
		/// <param name="bottom"></param>
		private GraphicsPath GetAreaSeries(PointF[] bottom, PointF[] top, bool bottomCurve, bool topCurve, float tension)
		{
			GraphicsPath path = new GraphicsPath();
		
			// backup the top points for reverse
			PointF[] _top = new PointF[ top.Length ];
			top.CopyTo(_top,0);						
		
			//add the bottom curve to the path
			if(bottomCurve)
				path.AddCurve(bottom, tension);
			else
				path.AddLines(bottom);

			//add the current one
			Array.Reverse(_top);

			//Add the top curve for one series
			if(topCurve)
				path.AddCurve(_top, tension); 
			else
				path.AddLines(_top);
			
			//fill area
			path.CloseFigure();

			return path;
		}

		/// <summary>
		/// draw drop line
		/// </summary>
		/// <param name="g">render target</param>
		/// <param name="properties">the area properties</param>
		/// <param name="pts">the points to be drawed</param>
		protected internal void DrawDropLine(Graphics g, AreaProperties properties, PointF[][] pts)
		{
			int seriesCount = pts.Length;
			int valueCount = pts[0].Length;

			Pen p = new Pen(properties.DropLineColor, properties.DropLineWidth);

			PointF drawbase = (PointF) Plot.World2Screen(new PointF(this.CurrentDataRange.Left, (float) this.DetectYLog(0)));
			PointF depth = (PointF) Plot.World2Screen(new PointF(this.CurrentDataRange.Right, (float) this.DetectYLog(0)));
	

			//set the drop line type
			p.DashStyle = properties.DropLineDashStyle;
		
			if(properties.DropLine)
			{
				if(properties.Stacked)	
				{
					int i = seriesCount -1;	
					for(int j=0;j <  valueCount;j++)
					{
						g.DrawLine(p, pts[i][j].X, pts[i][j].Y, pts[0][j].X, drawbase.Y);
						Size size = BaseChartStyle.Depth;

						if(!size.IsEmpty && this.BaseChartStyle.ColorPalette.Alpha < 255)
						{
							PointF depthPoint = DetectDepth(pts[i][j]);
							p.Width = properties.DropLineWidth;
							g.DrawLine(p, depthPoint.X, depthPoint.Y, this.DetectDepth(pts[0][j]).X, this.DetectDepth(drawbase).Y);
							g.DrawLine(p, pts[0][j].X, drawbase.Y, this.DetectDepth(pts[0][j]).X, this.DetectDepth(drawbase).Y);
						}
					}
				}
				else
				{
					for(int i=0;i <  seriesCount;i++)
					{
						for(int j=0;j <  valueCount;j++)
						{
							g.DrawLine(p, pts[i][j].X, pts[i][j].Y, pts[0][j].X, drawbase.Y);
							if(!BaseChartStyle.Depth.IsEmpty)
							{
								PointF depthPoint = DetectDepth(pts[i][j]);
								g.DrawLine(p, depthPoint.X, depthPoint.Y, this.DetectDepth(pts[0][j]).X,this.DetectDepth(drawbase).Y);
								g.DrawLine(p, pts[0][j].X, drawbase.Y, this.DetectDepth(pts[0][j]).X,this.DetectDepth(drawbase).Y);
								g.DrawLine(p, pts[i][j].X, pts[i][j].Y, depthPoint.X, depthPoint.Y);
							}

						}
					}
				}
			}

			p.Dispose();
		}
		#endregion
	
		#region 3D
		
		/// <summary>
		/// render 2.5 3D area graph
		/// </summary>		
		protected override void RenderView3D(Graphics g, Plot plot) 
		{
			if(datapoint == null)
				MapData();

			if(datapoint != null)
			{			
				int numOfSeries = datapoint.GetLength(0);
				int numOfValue = datapoint.GetLength(1);
			
				PointF point;

				PointF[][] pts = new PointF[numOfSeries][];
				float data = 0;
				for(int i=0;i<numOfSeries;i++)
				{
					pts[i] = new PointF[numOfValue];
					for(int j=0;j<numOfValue;j++)
					{
						data = 0;


						if(Properties.Stacked)
						{
							for(int k=0 ;k <= i;k++)
							{
								data += datapoint[k,j];					 
							}

						}
						else
						{
							data = datapoint[i,j];
						}
					
						point = (PointF) plot.World2Screen( (float) XAxis.MapValue(j),
							(float) YAxis.MapValue(data));
					
						pts[i][j]= point;
					}
					
				}	
		
				UpdateAreaDatapoint();

				
				DrawView3DAreaSeries(g, Properties, pts);
				//check whether we need to draw drop line
				DrawDropLine(g, Properties, pts);
				UpdateView3DAreaToolTip(pts, Properties);
				
			}//if(datapoint != null)
	
		}//method

		/// <summary>
		/// draw 2.5 series
		/// </summary>
		/// <param name="g"></param>
		/// <param name="properties"></param>
		/// <param name="pts"></param>
		protected internal void DrawView3DAreaSeries(Graphics g, AreaProperties properties,PointF[][] pts)
		{
			int numOfSeries = pts.Length;
			int numOfValue = pts[0].Length;
			bool isCurved = properties.Curved;

			//if the number of data is smaller than three, curve can't be drawed
			if(numOfValue <=2 && properties.Curved)
				isCurved = false;
		

			PointF[] backPoints = new PointF[numOfValue];
			PointF[] previousReversed = new PointF[numOfValue];

			float tension = properties.Tension/100.0F;

			PointF drawbase = (PointF) Plot.World2Screen(new PointF(this.CurrentDataRange.Left, (float) this.DetectYLog(0)));
			PointF depth = (PointF) Plot.World2Screen(new PointF(this.CurrentDataRange.Right, (float) this.DetectYLog(0)));
	
			if(!XAxisStyle.FitBorder)
			{
				drawbase = (PointF) Plot.World2Screen(new PointF(1, (float) this.DetectYLog(0)));
				depth = (PointF) Plot.World2Screen(new PointF(this.CurrentDataRange.Right-1, (float) this.DetectYLog(0)));
			}

		
			SolidBrush brush = new SolidBrush(this.Style.ForeColor);

			Pen p = new Pen(this.Style.ForeColor);

			GraphicsPath gp = new GraphicsPath();
		
			GraphicsPath gpPolygon = new GraphicsPath();
	
			//for every series in a chart, we render the area in  given style (isStacked)
			//we define the seriesCount as the number of series that should be drawed	
			for(int i = 0 ; i < numOfSeries ;i++)
			{
				Color c = GetStyleColor(i);
			
				//draw main body (top)
				brush.Color = Wall.GetSideColor(c, WallSide.Top );
			
				//reverse the y value for draw top face
				Array.Copy(pts[i], backPoints, numOfValue);
			
				Array.Reverse(backPoints);

				for(int j=0;j<numOfValue;j++)
					backPoints[j] = DetectDepth(backPoints[j]);

			
				if( isCurved )
				{
					//draw top
					gp.AddCurve(pts[i], tension);
		
					gp.AddLine ( pts[i][numOfValue -1], backPoints[0] );

					//draw bottom
					gp.AddCurve(backPoints, tension);

					gp.CloseFigure(); 
					
					if( !Style.ColorPalette.Wireframe )
					{
						if(properties.Series)
							properties.SeriesStyle[i].ApplyBackgroundStyle(g, gp);				
						else
							g.FillPath(brush, gp);					
					}
				} //end if curved
				//otherwise draw a 2D polygon
				else
				{
					if( !Style.ColorPalette.Wireframe )
					{
						//instead of using a polygon of gdi+
						//we will have to draw every segment, because we need to get every bounding points
						if(properties.Series)
						{
							for(int j = 0 ; j < numOfValue -1;j++)
							{
								properties.SeriesStyle[i].ApplyBackgroundStyle(g,
									new PointF[]{ pts[i][j], pts[i][j+1], backPoints[numOfValue-2-j], backPoints[numOfValue-1-j]});
							}
						}
						else
						{
							for(int j = 0 ; j < numOfValue -1;j++)
							{
								g.FillPolygon(brush, new PointF[]{ pts[i][j], pts[i][j+1], backPoints[numOfValue-2-j], backPoints[numOfValue-1-j]});
							}
						}
					}

					//add other points from the lower to higher face. Note that we have to have to repeat
					//to avoid cross
					gp.AddLines ( pts[i] );
					gp.AddLine ( pts[i][numOfValue -1], backPoints[0] );
					gp.AddLines ( backPoints );
			
					gp.CloseFigure();
				}//end else

				if( !Style.ColorPalette.Wireframe )
				{

					brush.Color = Wall.GetSideColor(c, WallSide.Front );

					//if isStacked is true, front face should be filled with previous one
					if(!properties.Stacked)
					{
						
						//polygon the z axis
						gpPolygon.AddLine(  drawbase, pts[i][0]);
					
						if(isCurved)
							gpPolygon.AddCurve(pts[i],tension);
						else
							gpPolygon.AddLines(pts[i] );

						//polygon the z axis
						gpPolygon.AddLine (pts[i][numOfValue-1],depth);
						
						gpPolygon.CloseFigure();
					
						if(properties.Series)
							properties.SeriesStyle[i].ApplyBackgroundStyle(g, gpPolygon);
						else
							g.FillPath(brush, gpPolygon);
					

						brush.Color = Wall.GetSideColor(c, WallSide.Right );


						g.FillPolygon( brush, 
							new PointF[]{depth, DetectDepth(depth), backPoints[0], pts[i][numOfValue-1]});
					}
					
						//if it is the front one, just fill it and don't need to compare with previous one
					else if(i==0)
					{
						brush.Color = Wall.GetSideColor( c, WallSide.Front );
						gpPolygon.AddLine(  drawbase, pts[i][0]);
					
						if(isCurved)
							gpPolygon.AddCurve(pts[i],tension);
						else
							gpPolygon.AddLines(pts[i] );

						//polygon the z axis
						gpPolygon.AddLine (pts[i][numOfValue-1],depth);

						gpPolygon.CloseFigure();
					
						if(properties.Series)
							properties.SeriesStyle[i].ApplyBackgroundStyle(g, gpPolygon);
						else
							g.FillPath(brush, gpPolygon);
					
						//reset the pts series
						Array.Copy(pts[i], previousReversed, numOfValue);
						Array.Reverse(previousReversed);
					
						brush.Color = Wall.GetSideColor(c, WallSide.Right );
						

						if(properties.Series)
							properties.SeriesStyle[i].ApplyBackgroundStyle(g, 
								new PointF[]{depth, DetectDepth(depth), backPoints[0], pts[i][numOfValue-1]});
						else
							g.FillPolygon( brush, 
							new PointF[]{depth, DetectDepth(depth), backPoints[0], pts[i][numOfValue-1]});
					
					}
						//otherwise fill the area border between 
					else
					{
						{
							brush.Color = Wall.GetSideColor(c, WallSide.Front );

							//polygon the z axis
							gpPolygon.AddLine (  pts[i-1][0], pts[i][0]);

							if(isCurved)
								gpPolygon.AddCurve(pts[i],tension);
							else
								gpPolygon.AddLines(pts[i] );

							gpPolygon.AddLine (pts[i][numOfValue-1],pts[i-1][numOfValue-1]);

							if(isCurved)
								gpPolygon.AddCurve(previousReversed,tension);
							else
								gpPolygon.AddLines(previousReversed);

							if(properties.Series)
								properties.SeriesStyle[i].ApplyBackgroundStyle(g,gpPolygon);
							else
								g.FillPath(brush, gpPolygon);

						
							brush.Color = Wall.GetSideColor(c, WallSide.Right );
							if(properties.Series)
								properties.SeriesStyle[i].ApplyBackgroundStyle(g, 
									new PointF[]{pts[i][numOfValue-1], backPoints[0], DetectDepth(previousReversed[0]), pts[i-1][numOfValue-1]});
							else
							g.FillPolygon( brush, 
								new PointF[]{pts[i][numOfValue-1], backPoints[0], DetectDepth(previousReversed[0]), pts[i-1][numOfValue-1]});
					
						}


						Array.Copy(pts[i], previousReversed, numOfValue);
						Array.Reverse(previousReversed);
					}

				}//end if !wireframe

				//mypath
				gp.AddLines( new PointF[]{gp.GetLastPoint(), DetectDepth(drawbase), 
											 DetectDepth( depth), depth, drawbase, pts[i][0]});

				//border
				if(Style.ColorPalette.Wireframe || 
					this.BaseChartStyle.ColorPalette.Alpha != 255)
				{
					if(!this.BaseChartStyle.OutLineSameColor)
						p.Color = GetStyleColor(i);
					
					if(properties.Series)
					{
						if(properties.SeriesStyle[i].BorderObject.Visible)
						{
							properties.SeriesStyle[i].BorderObject.ApplyBorder(g, properties.SeriesStyle[i].Alpha, gp);
						}
					}
					else
					{
						g.DrawPath(p, gp);
					}

					
					g.DrawLine(p, drawbase, DetectDepth(drawbase));

					//vertix lines
					for(int j=1; j<numOfValue;j++)
					{
						if(properties.Series)
						{
							if(properties.SeriesStyle[i].BorderObject.Visible)
							{
								properties.SeriesStyle[i].BorderObject.ApplyBorder(g,
									properties.SeriesStyle[i].Alpha, new PointF[]{pts[i][j], 
										 backPoints[numOfValue-1-j]});
							}
						}
						else
						{
							g.DrawLine(p, pts[i][j], backPoints[numOfValue-1-j]);
						}
					}

					if(i != 0)
					{
				
						if(properties.Series)
						{
							if(properties.SeriesStyle[i].BorderObject.Visible)
							{
								properties.SeriesStyle[i].BorderObject.ApplyBorder(g,
									properties.SeriesStyle[i].Alpha, new PointF[]{pts[i][numOfValue-1], 
									pts[i-1][numOfValue-1], 
									DetectDepth(pts[i-1][numOfValue-1]), 
									DetectDepth(pts[i][numOfValue-1])});
							}
						}
						else
						{
							g.DrawPolygon(p, new PointF[]{pts[i][numOfValue-1], 
											   pts[i-1][numOfValue-1], 
											   DetectDepth(pts[i-1][numOfValue-1]), 
											   DetectDepth(pts[i][numOfValue-1])});
						}
					
					}
					else
					{
						if(properties.Series)
						{
							if(properties.SeriesStyle[i].BorderObject.Visible)
							{
								properties.SeriesStyle[i].BorderObject.ApplyBorder(g,
									properties.SeriesStyle[i].Alpha, new PointF[]
										{depth, DetectDepth(depth), backPoints[0], 
										 pts[i][numOfValue-1],depth});
							}
						}
						else
						{
							g.DrawPolygon(p, new PointF[]{depth, DetectDepth(depth), backPoints[0], 
													  pts[i][numOfValue-1],depth});
						}
					
					}

				}


				gp.Reset();
				gpPolygon.Reset();
			}//end for loop
			
			gp.Dispose();
			p.Dispose();	
			brush.Dispose();
			gpPolygon.Dispose();
		}//end method
		    
		/// <summary>
		/// the real 3D rendering method
		/// </summary>		
		/// <param name="plot"></param>
		protected override void Render3D(Graphics g, Plot plot) 
		{
			
			if(datapoint == null)
				MapData();

			if(datapoint != null)
			{
				int numOfSeries = datapoint.GetLength(0);
				int numOfValue = datapoint.GetLength(1);

				//the three dimension points
				Point3DF point3d;
				Point3DF[][] pts3 = new Point3DF[numOfSeries][];

				float data = 0;
				for(int i=0;i<numOfSeries;i++)
				{
					pts3[i] = new Point3DF[numOfValue];
					for(int j=0;j<numOfValue;j++)
					{
						data = 0;
					
						if(Properties.Stacked)
						{
							for(int k=0 ;k <= i;k++)
							{
								data += datapoint[k,j];					 
							}

						}
						else
						{
							data = datapoint[i,j];
						}
					
						point3d = new Point3DF( (float) XAxis.MapValue(j),
							(float) YAxis.MapValue(i),
							(float) ZAxis.MapValue(data));
					
						pts3[i][j] = point3d;
					}
					
				}

				this.UpdateAreaDatapoint();
		
				Draw3DAreaSeries(g, (Graphics3D) plot, Properties, pts3,numOfSeries,numOfValue, 0.9F);
	        }//if(datapoint != null)
		}


		protected void Draw3DAreaSeries(Graphics g, Graphics3D plot, AreaProperties properties, Point3DF[][] data , int nSeries, int nValue, float lineWidth)
		{
			//at this time we use points more than 2
			//so we don't need to check
			//yet, we should use points more than 3, otherwise there won't be any thickness.
			
			Object3D shape;
			

			Color borderColor;
			Color fillColor;


			Point3DF[] zeroPoint = new Point3DF[nValue];

			for(int i = 0 ; i < nSeries; i++)
			{
				//for stacked, make special zeroPoints
				//at this time, we don't multiple the big depth, as the next primitive will do it
				for(int j=0; j< zeroPoint.Length;j++)
					zeroPoint[j] = new Point3DF((float)XAxis.MapValue(j),(float)YAxis.MapValue(i),CurrentZDataRange.X);

				borderColor = fillColor = GetStyleColor(i);

				if(BaseChartStyle.OutLineSameColor)
				{
					borderColor = Style.ForeColor;
				}

				if(properties.Stacked)
				{
					if(i == 0)
					{
						//draw a closed 3D primitive
						shape = new Shape(data[i],zeroPoint, properties.SeriesDepth*.01F, properties.Tension*0.01F,
							properties.Curved, false);//-> using draw object 3d

						this.UpdateAreaToolTip(properties, data[i], zeroPoint, i);
					}
					//on the last plane close the top area
					else if(i == nSeries )
					{
						//draw a closed 3D primitive
						shape = new Shape(data[i],data[i-1], properties.SeriesDepth*.01F, properties.Tension*0.01F,
							false, false);//-> using draw object 3d
						this.UpdateAreaToolTip(properties, data[i], data[i-1], i);
					}
					else
					{
						//draw a closed 3D primitive
						shape = new Shape(data[i],data[i-1], properties.SeriesDepth*.01F, properties.Tension*0.01F,
							false, false);//-> using draw object 3d
						UpdateAreaToolTip(properties, data[i], data[i-1], i);
					}
				}
				else
				{
					//draw a closed 3D primitive
					shape = new Shape(data[i],zeroPoint, properties.SeriesDepth*.01F, properties.Tension*0.01F,
						properties.Curved,false);//-> using draw object 3d
					this.UpdateAreaToolTip(properties, data[i], zeroPoint, i);
				}

				shape.EdgeColor = borderColor;
				shape.FillColor = fillColor;

				plot.ComplexType = true; 
				if(properties.Stacked)
					plot.ComplexType=false; 
				plot.DrawObject3D(g, shape, this.Style.ColorPalette.Wireframe);

				if(properties.DropLine)
				{
					Pen p = new Pen(properties.DropLineColor, (float)properties.DropLineWidth);
					p.DashStyle = properties.DropLineDashStyle;

					for(int j=0;j<nValue;j++)
					{
						g.DrawLine(p, plot.World2Screen(data[i][j]), plot.World2Screen( zeroPoint[j]));
						g.DrawLine(p, plot.World2Screen(data[i][j].X, data[i][j].Y +properties.SeriesDepth*.01F, data[i][j].Z), 
							plot.World2Screen(zeroPoint[j].X, zeroPoint[j].Y + properties.SeriesDepth*.01F, zeroPoint[j].Z));
				
						//line
						g.DrawLine(p, plot.World2Screen(data[i][j].X, data[i][j].Y, data[i][j].Z),
							plot.World2Screen(data[i][j].X, data[i][j].Y + properties.SeriesDepth *.01F, data[i][j].Z));
						g.DrawLine(p, plot.World2Screen(zeroPoint[j].X, zeroPoint[j].Y,zeroPoint[j].Z), 
							plot.World2Screen(zeroPoint[j].X, zeroPoint[j].Y + properties.SeriesDepth*.01F, zeroPoint[j].Z));
			
					}
					p.Dispose();
				}

			}
	   }
		#endregion

		/// <summary>
		/// Map the data from data set
		/// </summary>
		/// <param name="data"></param>
		protected override void MapData(IValdezoData data) 
		{
			int c = data.GetColumnCount();
			int r = data.GetRowCount();
			
			//set number of series for custom color
			this.Properties.NumSeries = c;

			datapoint = new float[c, r];
			maxpoint = new float[r];
		
			//data are organized by columns
			for(int y=0; y<c; y++) 
			{
				for(int x=0; x<r; x++) 
				{
					datapoint[y, x] = (float) data.GetValue(y, x);
					maxpoint[x] += datapoint[y,x];
				}
			}

			//count the number of X and Y values
			this.SeriesCount = c;
			this.CategoryCount = r;
			this.InvalidateLegend();
		}
		#region LAYOUT
		protected override void Pre_Layout()
		{		
			if(IsReal3D())
				this.Properties.Stacked = false;

			if(!IsReal3D())
			{
				//update DataRange and plot
				if(this.YAxisStyle.ScaleType == AxisScaleTypes.Linear)
				{
					//don't stacked
					if(! this.Properties.Stacked )
					{
						//compare with main plot bounds
						if(this.CurrentDataRange.Bottom > maxWithoutStacked*1.2F)
						{
							this.CurrentDataRange = RectangleF.FromLTRB(CurrentDataRange.Left, minWithoutStacked, CurrentDataRange.Right, maxWithoutStacked);
							this.YAxis.SetDataBound(CurrentDataRange);
						}
					}
					else
					{
						if(this.CurrentDataRange.Height < this.OriginalDataRange.Height)
						{
							this.CurrentDataRange = this.OriginalDataRange;
							this.YAxis.SetDataBound(CurrentDataRange);
						}						
					}
					this.Plot.WorldBound = CurrentDataRange;
				}
			}
			else
			{
				if(this.ZAxisStyle.ScaleType == AxisScaleTypes.Linear)
				{
					
					ZAxis.SetDataBound(maxWithoutStacked, minWithoutStacked);
				
					CurrentZDataRange = new PointF(minWithoutStacked, maxWithoutStacked);
					DataRangeManager();
				}
			}

		
		}

		private float GetDataMaximum(IValdezoData data)
		{
			int columns = data.GetColumnCount();
			int rows = data.GetRowCount();

			float sum = 0;
			float retValue = 0;

			//count the stacked value
			for(int i=0;i<rows;i++)
			{
				sum = 0;
				for(int j=0;j<columns;j++)
				{
					sum += (float)data.GetValue(j,i);
				}
				retValue = (float)Math.Max(retValue, sum);

			}

			return retValue;
			
		}

		private float GetDataMinimum(IValdezoData data)
		{
			int columns = data.GetColumnCount();
			int rows = data.GetRowCount();

			float sum = 0;
			float retValue = 0;

			//count the stacked value
			for(int i=0;i<rows;i++)
			{
				sum = 0;
				for(int j=0;j<columns;j++)
				{
					if( data.GetValue(j,i) < 0)
						sum += (float)data.GetValue(j,i);
				}
				retValue = (float)Math.Min(retValue, sum);

			}

			if(retValue > 0)
				retValue = 0;

			return retValue;
			
		}



		protected override RectangleF InitializeDataRange(IValdezoData data) 
		{
			//below code prompt that area chart start from a data point 
			//contains negative value

			RectangleF retValue;
			
			double dataMin = data.GetDataMin();
			float max = GetDataMaximum(data);
			
			maxWithoutStacked = (float)data.GetDataMax();

			if(dataMin <0)
			{
				retValue =  new RectangleF(0, (float)data.GetDataMin(), data.GetRowCount()-1.0F,
					(float)data.GetDataMax() - (float)data.GetDataMin());
			}
			else
			{
				retValue =  new RectangleF(0, 0, data.GetRowCount()-1.0F,
					(float)max);			
			}


			minWithoutStacked = retValue.Top;
		
			return retValue;
		}
		#endregion

		#region Axis
		protected override void InitializeAxisDataRange(RectangleF dataRange) 
		{
			base.InitializeAxisDataRange(dataRange);

			WriteLog(" ( LineChart ) InitializeAxisDataRange "); 

			XAxis.LabelType = AxisLabelTypes.NumericLabel;
		
			YAxis.LabelType =  AxisLabelTypes.ValueLabel;
			ZAxis.LabelType = AxisLabelTypes.ValueLabel;
		}

		protected override void Pre_AxisProperties()
		{
			XAxis.StringLabelType = StringLabelTypes.Series;
			YAxisStyle.Interlaced = true;
		}

		protected override void PreYAxis3D()
		{
			YAxis.LabelType = AxisLabelTypes.NumericLabel;

		}

		protected override void PreZAxis3D() 
		{
			WriteLog(" (LineChart) PreZAxis3D"); 
		}

		protected override void PreAxis2D(RectangleF oldOrigin)
		{
			YAxis.LabelType =  AxisLabelTypes.ValueLabel;
			base.PreAxis2D (oldOrigin);
		}
		#endregion
		#region Legend

		protected override LegendItemsEventArgs GetPrimaryLegendItems()
		{
			LegendItemsEventArgs e = new LegendItemsEventArgs();

			LegendItem item;

			if(this.ChartDataLayout ==null ||
				this.ChartDataLayout.DataSeriesInColumns)
			{
				for( int j=0; j< this.ColumnsLabel.Length ; j++ )
				{
					item = new LegendItem(LegendSymbol.Square,this.GetStyleColor(j),
						this.ColumnsLabel[j]);

					if(Properties.Series && j < Properties.SeriesStyle.Count)
					{
						item.BackgroundFillObject = Properties.SeriesStyle[j].FillObject;
					}
					e.Items.Add(item);
				}

			}
			else
			{
				for( int j=0; j< this.RowsLabel.Length ; j++ )
				{
					item = new LegendItem(LegendSymbol.Square,this.GetStyleColor(j), this.RowsLabel[j]);
					
					if(Properties.Series && j < Properties.SeriesStyle.Count)
					{
						item.BackgroundFillObject = Properties.SeriesStyle[j].FillObject;
					}

					e.Items.Add(item);
				}

			}

			return e;
		}


		protected override LegendItemsEventArgs GetSecondaryLegendItems() 
		{
			LegendItemsEventArgs e = new LegendItemsEventArgs();
			
			Color fontColor = this.BaseChartStyle.ForeColor;

		
			if(this.ChartDataLayout ==null ||
				this.ChartDataLayout.DataSeriesInColumns)
			{
				for( int j=0; j < this.RowsLabel.Length ; j++ )
				{
					LegendItem item = 
						new LegendItem(LegendSymbol.Square,fontColor,
						this.RowsLabel[j]);
			
					e.Items.Add(item);
				}

			}
			else
			{
				for(int j=0; j < this.ColumnsLabel.Length ; j++ )
				{
					LegendItem item= new LegendItem(LegendSymbol.Square, fontColor,
						this.ColumnsLabel[j]);
					e.Items.Add(item);
				}

			}
			return e;	
		}
		#endregion

		#region Callbacks
		protected internal void UpdateAreaToolTip(AreaProperties prop, Point3DF[] data, Point3DF[] zeroPoint, int column)
		{
			Object3D prim;

			Graphics3D graph3D = this.Plot as Graphics3D;

			for(int j=0;j < data.Length-1 ; j++)
			{
				prim = new Shape(data, zeroPoint, prop.SeriesDepth/100F, 
					prop.Tension/100F, prop.Curved, false, j );

				graph3D.ComplexType = true;
				this.UpdateToolTip(graph3D.GetObject3DPath(prim), column, j);
			}
		}

		protected internal void UpdateView3DAreaToolTip(PointF[][] pts, AreaProperties properties)
		{
			Graphics2D plot = this.Plot as Graphics2D;

			int numOfSeries = pts.Length;
			int numOfValue = pts[0].Length;

			int Xindex = 0;

			if(!XAxisStyle.FitBorder)
				Xindex = 1;

			//make zero points of X axis
			PointF[] bottom = MakeZeroPoints(Xindex, numOfValue);

			//for every series, draw the fill path and render the border
			for(int i=0;i<numOfSeries;i++)
			{
				//if stacked plot, every series should fill with the plot of prevoius series
				if(properties.Stacked)
				{
					if(i==0)
					{
						
						for(int j=0 ;j<numOfValue -1;j++)
						{
							if(properties.Curved)
								this.UpdateToolTip( plot.GetView3DCurvedAreaSegment(pts[i],bottom,this.BaseChartStyle.Depth,0,100, properties.Tension/100.0f,j,true,false), i, j);
							else
								this.UpdateToolTip(plot.GetView3DAreaSegment(pts[i],bottom,BaseChartStyle.Depth, 0,100,j), i, j);
						}	
					}
					else
					{
						
						for(int j=0 ;j<numOfValue -1;j++)
						{
							if(properties.Curved)
								this.UpdateToolTip( plot.GetView3DCurvedAreaSegment(pts[i],pts[i-1],this.BaseChartStyle.Depth,0,100,properties.Tension/100.0f,j,true,true), i, j);
							else
								this.UpdateToolTip(plot.GetView3DAreaSegment(pts[i],pts[i-1],BaseChartStyle.Depth, 0,100,j), i, j);
						}	
					}

				}
				else
				{
					
					for(int j=0 ;j<numOfValue -1 ;j++)
					{
						if(properties.Curved)
							this.UpdateToolTip( plot.GetView3DCurvedAreaSegment(pts[i],bottom,this.BaseChartStyle.Depth,0,100,properties.Tension/100.0f,j,true,false), i, j);
						else
							this.UpdateToolTip(plot.GetView3DAreaSegment(pts[i],bottom,BaseChartStyle.Depth,0,100,j), i, j);
					}
				}


				
			}	

		}

		private PointF[] GetAreaPolygon(PointF[][] pts, bool stacked, int series, int column)
		{
			PointF[] ret = new PointF[4];


			int Xindex = 0;

			
			
			if(!XAxisStyle.FitBorder)
				Xindex = 1;

			if(series == 0 || ! stacked)
			{
				PointF[] bottom = MakeZeroPoints(column + Xindex, 2);
				ret[0] = bottom[0];
				ret[1] = bottom[1];
			}
			else
			{
				ret[0] = pts[series -1][column];
				ret[1] = pts[series -1][column +1];
			}

			ret[2] = pts[series][column+1];
			ret[3] = pts[series][column];


			return ret;
		}
		#endregion


		/// <summary>
		/// do it when the stacked property changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected internal virtual void AreaChart_Stacked(object sender, EventArgs e)
		{
		}

		#region DataPoint
		private void UpdateAreaDatapoint()
		{
			WriteLog(" ( AreaChart ) UpdateAreaDataPoint ");

			if(datapoint != null)
			{
				this.DataPointLabel.VerticalOffSet = 1.0F;
				this.DataPointLabel.HorizontalOffSet = 0.5F;
			
				this.DataPointLabel.Clear();

				if(this.ChartDataLayout != null
					&& this.ChartDataLayout.DataSeriesInRows)
				{
					this.AddDataPoint( datapoint, this.maxpoint, this.RowsLabel, this.ColumnsLabel,
						this.Properties.Stacked);
				}
				else
				{
					this.AddDataPoint( datapoint, this.maxpoint, this.ColumnsLabel, this.RowsLabel,
						this.Properties.Stacked);
	
				}
			}
		}
		#endregion
	}
}
