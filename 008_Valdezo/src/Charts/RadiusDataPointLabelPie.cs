/*
 * Draws the value labels of pie slices, each centred on its point. When a data point has a
 * leader-line start, DrawSingleStyleDataPoint first measures the label text and builds a padded
 * box around it. It then calls DrawDirectLine, which clips the leader line so it stops at that
 * box, and finally calls DrawDataPoint to draw the text. The static helpers find a label position
 * at the middle radius and middle angle of a slice.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using Valdezo.Utils;
using Valdezo.Utils.Serialization;
using Valdezo.Utils.TxtFormat;
using Valdezo.Utils.Debug;
using Valdezo.Glib.Styles;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Charts.Line;
using Valdezo.Charts.Scatter;

namespace Valdezo.Charts
{
	public class RadiusDataPointLabelPie: DataPointLabel
	{
		public RadiusDataPointLabelPie():base(){}
		
		/// <summary>
		/// Points already come in drawing coordinates, so they pass through unchanged and plot2D is
		/// not used.
		/// </summary>
		protected override PointF ConvertPoint(float x, float y,Graphics2D plot2D)
		{
			return new PointF(x,y);
		}
		/// <summary>
		/// Centres the text on pt in both directions and returns pt as it is. The second point, the
		/// offsets, the text, the font and g have no effect on the result.
		/// </summary>
		public override PointF DataPointAutoAlignment(PointF pt, PointF pt2, float Voffset, float Hoffset, StringFormat format, string txt, Font font, Graphics g)
		{
		
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			return pt;
					
				
		}
		protected override void DrawSingleStyleDataPoint(Graphics g,Plot plot,DataPointLabelStyle styles)
		{
			PointF pt;
			Graphics2D plot2D = plot as Graphics2D;
			
			foreach(DataPoint d in Items)
			{	
				if(styles.Visible)
				{
					//-- Get Conver DataPoint Value
					pt = ConvertPoint(d.Point.X,d.Point.Y,plot2D);
					
					if(!d.StartDirecLinePoint.IsEmpty)
					{
						//-- Calcaute Align
						string txt = CustomFormat.ToString(d.ToString(styles.Format));
						SizeF szf = g.MeasureString(txt,styles.Font);
						StringFormat format = new StringFormat();

						PointF linePt = DataPointAutoAlignment(pt,d.StartDirecLinePoint.ToPoint2D(),this.VerticalOffSet,this.HorizontalOffSet,format,d.ToString(styles.Format),styles.Font,g);
						// Pads the measured text by 2 px on each side. For example, text 40x12
						// centred at (100,50) gives x = 100-20-2 = 78, y = 50-6-2 = 42, w = 44 and
						// h = 16.
						float x = linePt.X - szf.Width/2 - 2;
						float y = linePt.Y - szf.Height/2 - 2;
						float w = szf.Width + 4;
						float h = szf.Height + 4;  
						RectangleF rect = new RectangleF(x,y,w,h);
						format.Dispose();

						//-- Draw Direct Line
						DrawDirectLine(g,d.StartDirecLinePoint.ToPoint2D(),linePt,rect);	
					}

					DrawDataPoint(g,plot2D,d.ToString(styles.Format),styles.Font,styles.ForeColor,styles.Alignment
						,this.VerticalOffSet,this.HorizontalOffSet,pt,d.StartDirecLinePoint.ToPoint2D());
				}
			}
		}
		
		protected virtual void DrawDirectLine(Graphics g,PointF pt1,PointF pt2,RectangleF bound)
		{
			// Builds a clip box over both endpoints, extended 2 px up and left.
			PointF start = new PointF(Math.Min(pt1.X,pt2.X)-2,Math.Min(pt1.Y,pt2.Y)-2);
			PointF end = new PointF(Math.Max(pt1.X,pt2.X),Math.Max(pt1.Y,pt2.Y));
			SizeF size = new SizeF(Math.Abs(end.X - start.X),Math.Abs(end.Y - start.Y));
			
			// A near-horizontal or near-vertical line would give a box 2 px or less across, so
			// that side is widened to 10 to keep the line from being clipped away.
			if(size.Width <= 2)
				size.Width = 10;
			
			if(size.Height <= 2)
				size.Height = 10;


			Pen p = new Pen(System.Drawing.Color.Black);		
			Region clipRegion = new Region(new RectangleF(start,size));
			Region boundRegion = new Region(bound);
			// Removing the label box from the clip makes the line end at the label's edge instead
			// of crossing the text.
			clipRegion.Exclude(bound);
			
			//-- Store Graphics
			SmoothingMode sm = g.SmoothingMode;
			// The container confines the clip change to this line, and EndContainer gives later
			// drawing the previous clip back.
			GraphicsContainer gc = g.BeginContainer();

			g.SmoothingMode = sm;
			g.Clip = clipRegion;
			g.DrawLine(p,pt1,pt2);
			

			//-- Restore Graphics
			g.EndContainer(gc);

			//-- Free Resources
			p.Dispose();
			boundRegion.Dispose();
			clipRegion.Dispose();
		}
		
		/// <summary>
		/// Uses the mid radius and mid angle of the slice. For example, center (0,0), near 20, far
		/// 60, start 0 and sweep 90 give radius 40 at 45, which is about (28.3, 28.3).
		/// </summary>
		public static PointF GetDataPointLocation(PointF center,float near,float far,float start,float sweep)
		{
			return PointinArc(center,((near+far)*0.5f),start+sweep*0.5f);
		}
		 
		public  static PointF PointinArc(PointF center,float radius, float angle)
		{
			PointF pt = new PointF();
			// The angle is converted with GraphicsUtil.ToRadians before Cos and Sin. Y grows
			// downward on screen, so rising angles turn clockwise.
			pt.X = (float)(center.X + radius * Math.Cos(GraphicsUtil.ToRadians(angle))) ;
			pt.Y = (float)(center.Y + radius * Math.Sin(GraphicsUtil.ToRadians(angle))) ;
			return pt;
		}
	}
}
