/*
 * Draws data point labels whose positions are already screen coordinates. Each label can have a
 * connector line from StartDirecLinePoint that stops at the label's text box.
 * DrawSingleStyleDataPoint measures each formatted text, computes its box from the shared offsets
 * and alignment, draws the clipped line and then the text. The static helpers place points on a
 * circle by angle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime;

using Valdezo.Glib.Styles;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Utils.TxtFormat;
using Valdezo.Elements.Background;
using Valdezo.Elements.Legend;
using Valdezo.Utils.HitTest;
namespace Valdezo.Charts
{
	public class RadiusDataPointLabel:DataPointLabel
	{
		public RadiusDataPointLabel():base()
		{
		}


		/// <summary>
		/// Returns the coordinates unchanged, without applying the plot's transform.
		/// </summary>
		protected override PointF ConvertPoint(float x,float y,Graphics2D plot2D)
		{
			return new PointF(x,y);
		}

		protected override void DrawSingleStyleDataPoint(Graphics g,Plot plot,DataPointLabelStyle styles)
		{
			PointF pt;
			Graphics2D plot2D = plot as Graphics2D;
			
			foreach ( DataPoint item in this.Items )
			{

				if ( styles.Visible )
				{
					pt = ConvertPoint(item.Point.X,item.Point.Y,plot2D);		

					// The line is skipped only when its start point is empty. Its text box uses
					// the same formatted text, offsets and alignment as the label itself.
					if ( !item.StartDirecLinePoint.IsEmpty )
					{
						string txt = CustomFormat.ToString(item.ToString(styles.Format));
						SizeF textSize = g.MeasureString(txt,styles.Font);
						RectangleF rectTxt = base.GetDataPointAlignmentBound(
							pt,
							textSize,
							this.VerticalOffSet,
							this.HorizontalOffSet,
							styles.Alignment
							);
						DrawDirectLine(g,item.StartDirecLinePoint.ToPoint2D(),pt,rectTxt);
					}

					this.DrawDataPoint(g,plot2D,item.ToString(styles.Format),
						styles.Font,
						styles.ForeColor,styles.Alignment,
						this.VerticalOffSet,this.HorizontalOffSet,
						pt);
				}
			}
		}

		/// <summary>
		/// Clips the line to the box spanned by its endpoints minus the text box, so the line stops
		/// at the label's edge. A zero width or height, from a vertical or horizontal line, becomes
		/// 5 so the clip is not empty. The container restores the previous clip afterwards.
		/// </summary>
		protected virtual void DrawDirectLine(Graphics g,PointF pt1,PointF pt2,RectangleF bound)
		{
			PointF pmin = new PointF(
				(float)Math.Min(pt1.X,pt2.X),
				(float)Math.Min(pt1.Y,pt2.Y));
			PointF pmax = new PointF(
				(float)Math.Max(pt1.X,pt2.X),
				(float)Math.Max(pt1.Y,pt2.Y));
			SizeF drawingBoundSize = new SizeF(
				(float)Math.Abs(pmax.X-pmin.X),
				(float)Math.Abs(pmax.Y-pmin.Y)
				);

			if ( drawingBoundSize.Width <= 0 )
				drawingBoundSize.Width = 5;

			if ( drawingBoundSize.Height <= 0 )
				drawingBoundSize.Height = 5;

			// need to draw direct line
			Pen pen = new Pen(Color.Black);
			Region dwgRegion = new Region(
				new RectangleF(
				pmin,
				drawingBoundSize)
				);
			Region regionOld = new Region(bound);
						
            dwgRegion.Exclude(bound);
				
			SmoothingMode oldmode = g.SmoothingMode;
			GraphicsContainer cont = g.BeginContainer();
							
			g.SmoothingMode = oldmode;
			g.SetClip(dwgRegion,CombineMode.Replace);
			g.DrawLine(pen,
				pt1,
				pt2);
						
			g.EndContainer(cont);
						
			pen.Dispose();
			regionOld.Dispose();
			dwgRegion.Dispose();
		}
	
		#region Static Methods

		/// <summary>
		/// Finds the midpoint of a ring slice. Near 0, far 100, start 0 and sweep 90 give radius 50
		/// at 45 degrees, about 35.36 from the center on each axis.
		/// </summary>
		public static PointF GetDataPointLocation(PointF center,float near,float far,float start,float sweep)
		{
			return	PointinArc(center,(near+far)*0.5f,start + sweep*0.5f);
		}

		public static PointF PointinArc(PointF center,float radius,float angle)
		{
			PointF point = new PointF(0,0);
			point.X = (float)(center.X  + radius * Math.Cos(GraphicsUtil.ToRadians(angle)));
			point.Y = (float)(center.Y  + radius * Math.Sin(GraphicsUtil.ToRadians(angle)));

			return point;
		}
		
		#endregion

	}
}
