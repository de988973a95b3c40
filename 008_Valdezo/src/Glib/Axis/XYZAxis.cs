/*
 * Defines a 3D axis built on XYAxis, along with static routines that draw the tick marks, grid
 * lines and labels of the X, Y and Z axes on the back of a 3D box. Each routine asks every visible
 * axis for a fresh label collection, maps each label position through Graphics3D.World2Screen
 * against the box from World3DBound, draws, and then disposes the labels. DrawXYZAllElement draws
 * all three element kinds, gated by the axis and grid flags, while DrawXYZTickMark draws only the
 * tick marks. The Style setter unbinds the old style before binding the new one.
 */
using System;
using System.Drawing;
using Valdezo.Glib;
using Valdezo.Glib.Axis.Label;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Drawing.Drawing3D;

namespace Valdezo.Glib.Axis
{	
	/// <summary>
	/// 代表一個 3D 座標軸
	/// </summary>		
	public class XYZAxis : XYAxis
	{
		#region Member

		/// <summary>
		/// Set by the public constructor or by the Style setter. The protected constructor leaves
		/// it null.
		/// </summary>
		AxisStyle style;	
	
		#endregion

		#region Constructor

		/// <summary>
		/// Protected class constructor.
		/// </summary>
		protected XYZAxis(){	
			
			// Every XYZ axis starts with value labels. The drawing code below treats ValueLabel as
			// the case where text sits on the tick positions.
			LabelType = AxisLabelTypes.ValueLabel;

		}

		/// <summary>
		///  Initializes a new instance of the Axis class with the specified name.
		/// </summary>
		/// <param name="axisName">The name of the axis.</param>
		public XYZAxis(string axisName):this()
		{
			Utils.Debug.MDebug.Log(" (XYZAxis) Constructor ");
			// The field must be assigned before BindAxisStyle runs, in the same order the Style
			// setter uses.
			this.style = new XYZAxisStyle(axisName);
			BindAxisStyle();
		}

		#endregion

		#region Property 

		/// <summary>
		/// 取得或設定關於軸線的顯示樣式作業。
		/// </summary>
		public override AxisStyle Style 
		{
			get{ return this.style;	}
			set
			{
				if(style!=value)
				{
					// The old style is unbound before the replacement is bound. Null is skipped
					// because the protected constructor can leave no style.
					if(style!=null)
						UnbindAxisStyle(style);
					style = value;
					BindAxisStyle();
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		internal XYZAxisStyle XYZStyle
		{
			get
			{
				// Throws InvalidCastException when Style was set to an AxisStyle that is not an
				// XYZAxisStyle.
				return (XYZAxisStyle)style;
			}
		}
				
		#endregion
	
		#region Method
	
		/// <summary>
		/// 設定資料的資料限制
		/// </summary>
		/// <param name="max">最大值</param>
		/// <param name="min">最小值</param>	
		public void SetDataBound(float max,float min)
		{
			// Both ranges get the same bounds. For example, min=0 and max=10 give the rectangle
			// X=0, Y=0, width 10, height 10.
			SetDataBound(RectangleF.FromLTRB(min,min,max,max));
		}



		#endregion

		#region Methods for drawing Back of Box

		/// <summary>
		/// The pens, brush and StringFormat are shared by all three axis blocks, so each block sets
		/// the fields it relies on. The X block never sets Alignment; it draws with the
		/// StringFormat default only because it runs before the Y and Z blocks set Near and Far.
		/// tickness is in world units: ticks are tickness long and labels sit 2*tickness out.
		/// </summary>
		internal static void DrawXYZAllElement(Graphics3D plot,Graphics g,XYAxis axisX,XYAxis axisY,XYZAxis axisZ,
			float tickness, bool axis,bool grid)
		{
			Point pt1,pt2, pt3;
			Pen linePen = new Pen(Color.Black);
			Pen gridPen = new Pen(Color.Black);
			SolidBrush textBrush = new SolidBrush(Color.Black);	
			StringFormat sf = new StringFormat();
			Box3D drawBox = plot.World3DBound;	
			float x,y,z;
			
			//繪製X軸
			if( axisX.Style.Visible )
			{
				//產生Label
				AxisLabels xLabel = axisX.GenerateLabel();
				// GenerateLabel may return null, in which case nothing is drawn for this axis.
				if( xLabel != null )
				{	
					//刻度線
					if( axisX.Style.MajorTickMark != TickMark.None )
					{
						if(axis)
						{
							linePen.Color = axisX.Style.Color;
							for(int i = 0; i < xLabel.Count;i++ )
							{
								x = xLabel[i].Location.X;
								// Each X tick is drawn twice. One runs from the bottom edge at
								// Location.Z toward smaller Z; the other runs from Location.Y on
								// the Behind plane toward smaller Y.
								pt1 = plot.World2Screen(x,drawBox.Bottom,drawBox.Location.Z);
								pt2 = plot.World2Screen(x,drawBox.Bottom,drawBox.Location.Z - tickness);
								g.DrawLine(linePen,pt1,pt2);
								
								pt1 = plot.World2Screen(x,drawBox.Location.Y ,drawBox.Behind);
								pt2 = plot.World2Screen(x,drawBox.Location.Y - tickness ,drawBox.Behind);
								g.DrawLine(linePen,pt1,pt2);
							}
						}					
					}
					//垂直方向的網線
					if( ((XYAxisStyle)axisX.Style).MajorGrid.Visible )
					{
						if(grid)
						{
							// Color.FromArgb(alpha, color) replaces the grid color's own alpha
							// with the grid's Alpha setting.
							gridPen.Color = Color.FromArgb(((XYAxisStyle)axisX.Style).MajorGrid.Alpha,((XYAxisStyle)axisX.Style).MajorGrid.Color);									
							gridPen.DashStyle = ((XYAxisStyle)axisX.Style).MajorGrid.DashStyle;							
							gridPen.Width = ((XYAxisStyle)axisX.Style).MajorGrid.Thickness;							
							for(int i = 0; i < xLabel.Count;i++ )
							{
								x = xLabel[i].Location.X;
								// pt1 is a shared top corner. One line runs down the wall at
								// Location.Z and one runs back along the top to Behind, giving an
								// L-shaped line for each label.
								pt1 = plot.World2Screen(x,drawBox.Top,drawBox.Location.Z);
								pt2 = plot.World2Screen(x,drawBox.Bottom,drawBox.Location.Z);
								pt3 = plot.World2Screen(x,drawBox.Top,drawBox.Behind);
								
								g.DrawLine(gridPen,pt1,pt2);
								g.DrawLine(gridPen,pt1,pt3);
							}
						}				
					}
	
					//繪製標籤
					if(axisX.Style.LabelStyle.LabelColor != Color.Transparent)
					{
						if(axis && axisX.Style.LabelStyle.Visible)
						{
							textBrush.Color = axisX.Style.LabelStyle.LabelColor;
							Font labelFont = axisX.Style.LabelStyle.LabelFont;
							LabelFormat xLabelFormat = axisX.Style.LabelFormat;
							// X labels are drawn as vertical text, centred on the line and placed
							// 2*tickness outside the box along Z.
							sf.FormatFlags  = StringFormatFlags.DirectionVertical;
							sf.LineAlignment = StringAlignment.Center;

							for(int i = 0; i < xLabel.Count;i++ )
							{
								x = xLabel[i].Location.X;
								pt1 = plot.World2Screen(x,drawBox.Bottom,drawBox.Location.Z  - tickness * 2.0f);
								// Disabled labels still get ticks and grid lines; only their text
								// is skipped.
								if(xLabel[i].Enable)
									g.DrawString(xLabel[i].ToString(xLabelFormat) , labelFont , textBrush , pt1 , sf );	
							}
						}						
					}
					
					// Labels are regenerated on every call and released right after use.
					xLabel.Dispose();
				}

			}			
  
			
			//繪製Y軸
			if( axisY.Style.Visible )
			{

				//產生Label
				AxisLabels yLabel = axisY.GenerateLabel();
				if( yLabel != null )
				{	

					//刻度線
					if( axisY.Style.MajorTickMark != TickMark.None )
					{
						if(axis)
						{
							linePen.Color = axisY.Style.Color;
							for(int i = 0; i < yLabel.Count;i++ )
							{
								y = yLabel[i].Location.Y;
								// Y ticks point left from the Left edge on the Behind plane, and
								// toward smaller Z from the Right edge at Front.
								pt1 = plot.World2Screen(drawBox.Left,y,drawBox.Behind);
								pt2 = plot.World2Screen(drawBox.Left- tickness ,y,drawBox.Behind);
								g.DrawLine(linePen,pt1,pt2);
								
								pt1 = plot.World2Screen(drawBox.Right,y ,drawBox.Front);
								pt2 = plot.World2Screen(drawBox.Right,y,drawBox.Front - tickness);
								g.DrawLine(linePen,pt1,pt2);
							}
						}					
					}

					//垂直方向的網線
					if( ((XYAxisStyle)axisY.Style).MajorGrid.Visible )
					{
						if(grid)
						{
							gridPen.Color = Color.FromArgb(((XYAxisStyle)axisY.Style).MajorGrid.Alpha,((XYAxisStyle)axisY.Style).MajorGrid.Color);									
							gridPen.DashStyle = ((XYAxisStyle)axisY.Style).MajorGrid.DashStyle;							
							gridPen.Width = ((XYAxisStyle)axisY.Style).MajorGrid.Thickness;							
							for(int i = 0; i < yLabel.Count;i++ )
							{
								y = yLabel[i].Location.Y;
								// Y grid lines share the front-left corner. One runs across to
								// Right at Front and one runs back to Behind.
								pt1 = plot.World2Screen(drawBox.Left,y,drawBox.Front );
								pt2 = plot.World2Screen(drawBox.Right,y,drawBox.Front);
								pt3 = plot.World2Screen(drawBox.Left,y,drawBox.Behind);
								
								g.DrawLine(gridPen,pt1,pt2);
								g.DrawLine(gridPen,pt1,pt3);
							}
						}
					}

					//繪製標籤
					if(axisY.Style.LabelStyle.LabelColor != Color.Transparent)
					{
						if(axis && axisY.Style.LabelStyle.Visible)
						{
							textBrush.Color = axisY.Style.LabelStyle.LabelColor;
							Font labelFont = axisY.Style.LabelStyle.LabelFont;
							LabelFormat yLabelFormat = axisY.Style.LabelFormat;
							sf.FormatFlags  = StringFormatFlags.DirectionVertical;
							sf.LineAlignment = StringAlignment.Center;
							sf.Alignment = StringAlignment.Near;							

							float labelOffset = 0;
							// For label types other than ValueLabel, the text is shifted toward
							// larger y by the label spacing divided by 2.2, and the last label is
							// skipped. Example: labels at y=0 and y=11 give an offset of 5, and
							// five labels draw only the first four.
							if(yLabel.Count > 1 && axisY.LabelType != AxisLabelTypes.ValueLabel)
								labelOffset = Math.Abs(yLabel[1].Location.Y - yLabel[0].Location.Y) / 2.2f;
							// A single non-value label makes the loop bound zero, so nothing is
							// drawn. With ValueLabel, every label is drawn.
							for(int i = 0; i < yLabel.Count - (axisY.LabelType != AxisLabelTypes.ValueLabel ? 1 : 0);i++ )
							{
								y = yLabel[i].Location.Y;
								pt1 = plot.World2Screen(drawBox.Right,y + labelOffset,drawBox.Front - tickness * 2.0f);
								if(yLabel[i].Enable)
									g.DrawString(yLabel[i].ToString(yLabelFormat)  , labelFont , textBrush , pt1  , sf );
							}
						}
					}

					yLabel.Dispose();
				}

			}


			
			if( axisZ.Style.Visible )
			{
				//產生Label
				AxisLabels zLabel = axisZ.GenerateLabel();
				if( zLabel != null )
				{	

					//刻度線
					if( axisZ.Style.MajorTickMark != TickMark.None )
					{
						if(axis)
						{
							linePen.Color = axisZ.Style.Color;
							for(int i = 0; i < zLabel.Count;i++ )
							{
								// Z labels carry their position in Location.X, which is read here
								// as the z coordinate.
								z = zLabel[i].Location.X;
								pt1 = plot.World2Screen(drawBox.Left,drawBox.Bottom,z);
								pt2 = plot.World2Screen(drawBox.Left - tickness,drawBox.Bottom,z);
								g.DrawLine(linePen,pt1,pt2);
								
								pt1 = plot.World2Screen(drawBox.Right, drawBox.Top ,z);
								pt2 = plot.World2Screen(drawBox.Right, drawBox.Top -tickness,z);
								g.DrawLine(linePen,pt1,pt2);
							}
						}					
					}

					//垂直方向的網線
					if( ((XYAxisStyle)axisZ.Style).MajorGrid.Visible )
					{
						if(grid)
						{
							gridPen.Color = Color.FromArgb(((XYAxisStyle)axisZ.Style).MajorGrid.Alpha,((XYAxisStyle)axisZ.Style).MajorGrid.Color);									
							gridPen.DashStyle = ((XYAxisStyle)axisZ.Style).MajorGrid.DashStyle;							
							gridPen.Width = ((XYAxisStyle)axisZ.Style).MajorGrid.Thickness;							
							for(int i = 0; i < zLabel.Count;i++ )
							{
								z = zLabel[i].Location.X;
								pt1 = plot.World2Screen(drawBox.Left ,drawBox.Top,z );
								pt2 = plot.World2Screen(drawBox.Right,drawBox.Top,z);
								pt3 = plot.World2Screen(drawBox.Left,drawBox.Bottom,z);
								
								g.DrawLine(gridPen,pt1,pt2);
								g.DrawLine(gridPen,pt1,pt3);
							}
						}
					}

					//繪製標籤
					if(axisZ.Style.LabelStyle.LabelColor != Color.Transparent)
					{
						if(axis && axisZ.Style.LabelStyle.Visible)
						{
							textBrush.Color = axisZ.Style.LabelStyle.LabelColor;
							Font labelFont = axisZ.Style.LabelStyle.LabelFont;
							LabelFormat zLabelFormat = axisZ.Style.LabelFormat;
							// NoWrap replaces the vertical flag left by the Y block. Far alignment
							// makes the text end at the point 2*tickness left of the box.
							sf.FormatFlags  = StringFormatFlags.NoWrap ;
							
							sf.LineAlignment = StringAlignment.Center;
							sf.Alignment = StringAlignment.Far;							
							
							for(int i = 0; i < zLabel.Count;i++ )
							{
								z = zLabel[i].Location.X;
								pt1 = plot.World2Screen(drawBox.Left - tickness * 2.0f,drawBox.Bottom,z);
								if(zLabel[i].Enable)
									g.DrawString(zLabel[i].ToString(zLabelFormat) , labelFont , textBrush , pt1 , sf );
							}
						}					
					}
					
					zLabel.Dispose();
				}

			}

			//釋放資源
			linePen.Dispose();
			// Released once after all three axes, since the same objects served every block.
			gridPen.Dispose();
			textBrush.Dispose();	
			sf.Dispose();
		}

		#endregion

		#region Methods for drawing Back of Box

		/// <summary>
		/// 繪製3D圖的Back Of Box之刻度線。
		/// </summary>
		/// <param name="plot">Graphics3D物件的實例。</param>
		/// <param name="g">Graphics物件的實例</param>
		/// <param name="axisX">儲存X軸資訊的物件。</param>
		/// <param name="axisY">儲存Y軸資訊的物件。</param>
		/// <param name="axisZ">儲存Z軸資訊的物件。</param>	
		internal static void DrawXYZTickMark(Graphics3D plot,Graphics g,
			XYAxis axisX,XYAxis axisY,XYZAxis axisZ,float tickness)
		{
			// Draws the same two ticks per label as the tick sections of DrawXYZAllElement, but
			// with no axis flag. Only visible axes with a major tick mark are visited, and the pen
			// color is set for each axis before its labels are generated.
			Point pt1,pt2;
			Pen linePen = new Pen(Color.Black);
			Box3D drawBox = plot.World3DBound ;	
			float x,y,z;
			
			//繪製X軸
			if( axisX.Style.Visible &&  axisX.Style.MajorTickMark !=TickMark.None)
			{
				linePen.Color = axisX.Style.Color;

				//產生Label
				AxisLabels xLabel = axisX.GenerateLabel();
				if( xLabel != null )
				{	
					//刻度線
					for(int i = 0; i < xLabel.Count;i++ )
					{
						x = xLabel[i].Location.X;
						pt1 = plot.World2Screen(x,drawBox.Bottom,drawBox.Location.Z);
						pt2 = plot.World2Screen(x,drawBox.Bottom,drawBox.Location.Z - tickness);
						g.DrawLine(linePen,pt1,pt2);

						pt1 = plot.World2Screen(x,drawBox.Location.Y ,drawBox.Behind);
						pt2 = plot.World2Screen(x,drawBox.Location.Y - tickness ,drawBox.Behind);
						g.DrawLine(linePen,pt1,pt2);
					}
					xLabel.Dispose();
				}

			}			
  
			
			//繪製Y軸
			if( axisY.Style.Visible && axisY.Style.MajorTickMark !=TickMark.None )
			{
				linePen.Color = axisY.Style.Color;

				//產生Label
				AxisLabels yLabel = axisY.GenerateLabel();
				if( yLabel != null )
				{	
					//刻度線
					for(int i = 0; i < yLabel.Count;i++ )
					{
						y = yLabel[i].Location.Y;
						pt1 = plot.World2Screen(drawBox.Left,y,drawBox.Behind);
						pt2 = plot.World2Screen(drawBox.Left- tickness ,y,drawBox.Behind);
						g.DrawLine(linePen,pt1,pt2);
						
						pt1 = plot.World2Screen(drawBox.Right,y ,drawBox.Front);
						pt2 = plot.World2Screen(drawBox.Right,y,drawBox.Front - tickness);
						g.DrawLine(linePen,pt1,pt2);
					}
					yLabel.Dispose();
				}

			}	
			
			if( axisZ.Style.Visible && axisZ.Style.MajorTickMark != TickMark.None )
			{
				linePen.Color = axisZ.Style.Color;

				//產生Label
				AxisLabels zLabel = axisZ.GenerateLabel();
				if( zLabel != null )
				{	
					//刻度線
					for(int i = 0; i < zLabel.Count;i++ )
					{
						z = zLabel[i].Location.X;
						pt1 = plot.World2Screen(drawBox.Left,drawBox.Bottom,z);
						pt2 = plot.World2Screen(drawBox.Left - tickness,drawBox.Bottom,z);
						g.DrawLine(linePen,pt1,pt2);
						
						pt1 = plot.World2Screen(drawBox.Right, drawBox.Top  ,z);
						pt2 = plot.World2Screen(drawBox.Right, drawBox.Top -tickness ,z);
						g.DrawLine(linePen,pt1,pt2);
					}

					zLabel.Dispose();
				}

			}

			//釋放資源
			linePen.Dispose();
		}

		#endregion
	}
}
