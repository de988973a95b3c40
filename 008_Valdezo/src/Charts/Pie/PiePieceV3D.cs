/*
 * Draws one pie slice with a 3D look: the top face is an ordinary pie, and the side and rim faces
 * are polygons made from the centre and arc points plus the same points moved by the depth offset,
 * filled in a darker shade of the fill colour. Draw picks the painting order. Normally the sides
 * and rim come first and the top is painted last, so it covers their inner edges. For a Center
 * slice the top comes first, and the flat sides are drawn only when the fill is translucent. Arc
 * points come from the inherited PointInArc helpers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Valdezo.Charts.Pie
{
	public class PiePieceV3D : PiePiece
	{
		public PiePieceV3D() : base( ) 
		{
			// By default the lower face sits 7 px right of and 10 px below the top face.
			depth = new Size(7,10);
		}

		public PiePieceV3D(PointF location, float radius, float start, float sweep):base(location , radius ,start ,sweep )
		{
			depth = new Size(7,10);	
		}


		/// <summary>
		/// Offset from a top-face point to its matching lower-face point; every side and rim
		/// polygon adds it.
		/// </summary>
		Size depth;

		public Size Depth
		{
			get
			{
				return depth;
			}
			set
			{
				if (depth != value)
				{
					depth = value;
					// Raised only on a real change, so assigning the same size does not cause a
					// redraw.
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}


		public override void Draw(Graphics g)
		{
			// With a zero radius or sweep there is nothing to draw, and the rim loops would build
			// empty bands.
			if(Radius<=0 || SweepAngle==0)
				return;

            RectangleF pieBound;
            PointF lc = Location;
			pieBound = new RectangleF(lc.X - Radius, Location.Y - Radius, Radius * 2, Radius * 2);
			

			// A Center slice paints its top first, and its flat sides show only when FillColor
			// alpha is below 255 and the top lets them show through.
			if(Status == PiePieceStatus.Center )
			{
				DrawTop( g, pieBound);					
				if(FillColor.A<255)
				{
					DrawLeft( g);
					DrawRight( g);					
				}
				DrawOutSide( g);
				return;
			}

			// Back-to-front order: the sides and rim are painted first so the top face, painted
			// last, hides their inner edges.
			DrawLeft( g);
			DrawRight( g);
			DrawOutSide( g);
    
			DrawTop( g, pieBound);
		}


		/// <summary>
		/// Each channel becomes c/2 + c*fade/2, so true keeps 80% and false keeps 75%; for R=200
		/// that gives 160 or 150. Alpha is kept.
		/// </summary>
		private Color GetSideColor(Color color , bool side )
		{
			const bool left = true ;
			float fade = 1.0f;
			byte A = color.A;
			byte R = color.R;
			byte G = color.G;
			byte B = color.B ;
			switch(side)
			{
				case left:
					fade = 0.6f;
					break;
				default :
					fade = 0.50f;
					break;
					
			}	
			R =(byte) (R/2 + (R*fade)/2);
			G = (byte)(G/2 + (G*fade)/2);
			B = (byte )(B/2 + (B*fade)/2);
			return Color.FromArgb((int)A,(int)R,(int)G,(int)B);
		}


		/// <summary>
		/// The pie outline uses the full border width, while the polygon overload uses half of it.
		/// </summary>
		private void DrawBorder(Graphics g,RectangleF pieBound)
		{
			if(BorderWidth >0 && BorderColor!=Color.Transparent)
			{
				Pen p= new Pen(BorderColor,(float)BorderWidth);
				g.DrawPie(p,pieBound.X,pieBound.Y,pieBound.Width,pieBound.Height,StartAngle,SweepAngle);
				p.Dispose();
			}
		}

		private void DrawBorder(Graphics g,PointF[] borders)
		{
			if(BorderWidth >0 && BorderColor!=Color.Transparent)
			{
				Pen p= new Pen(BorderColor,(float)BorderWidth /2.0f);
				g.DrawPolygon(p,borders);
				p.Dispose();
			}
		}
		/// <summary>
		/// pieBound is a struct copy, so the Offset moves only the local bounds and leaves the
		/// caller's rectangle as it was.
		/// </summary>
		private void DrawBottom(Graphics g,RectangleF pieBound)
		{
			pieBound.Offset(depth.Width , depth.Height);
			if(FillColor!=Color.Transparent)
			{
				SolidBrush sb = new SolidBrush(FillColor);
				g.FillPie( sb,pieBound.X,pieBound.Y,pieBound.Width,pieBound.Height,StartAngle,SweepAngle);
				sb.Dispose();
			}

			DrawBorder( g,pieBound);
		}
		private void DrawTop(Graphics g,RectangleF pieBound)
		{
			if(FillColor!=Color.Transparent)
			{
				SolidBrush sb = new SolidBrush(FillColor);
				g.FillPie( sb,pieBound.X,pieBound.Y,pieBound.Width,pieBound.Height,StartAngle,SweepAngle);
				sb.Dispose();
			}
			DrawBorder( g,pieBound);
		}
		/// <summary>
		/// Fills the face along the slice's ending radius: centre, centre+depth, end arc
		/// point+depth, end arc point. For example, start 200 with sweep 60 ends at 260, which is
		/// at least 225, so the face is drawn.
		/// </summary>
		private void DrawRight(Graphics g)
		{			
			float endAngle = StartAngle + SweepAngle;
			if(FillColor!=Color.Transparent)
			{
				if(endAngle <= 90 || endAngle>=225)
				{
					// For a NextExploded slice whose end is past 270 the face is skipped.
					if(endAngle > 270 && Status== PiePieceStatus.NextExploded)
						return;
					PointF[] pf = new PointF[4];
					SolidBrush sb = new SolidBrush(GetSideColor(FillColor,true));
					pf[0] = Location ;
					pf[1] = new PointF(pf[0].X+depth.Width , pf[0].Y+depth.Height);					
					pf[3]=PointInArc(false);
					pf[2] = new PointF( pf[3].X+depth.Width , pf[3].Y+depth.Height);
					g.FillPolygon(sb,pf,FillMode.Alternate);					
					sb.Dispose();
				}
			}
		}
		/// <summary>
		/// Mirror of DrawRight for the starting radius, drawn only when the start angle lies
		/// between 45 and 270.
		/// </summary>
		private void DrawLeft(Graphics g)
		{
			float startAngle = StartAngle;
			if(FillColor!=Color.Transparent)
			{

				if( startAngle >= 45 && startAngle <= 270)
				{

					if(startAngle < 225 && Status== PiePieceStatus.NextExploded)
						return;
					PointF[] pf = new PointF[4];
					SolidBrush sb = new SolidBrush(GetSideColor(FillColor,false));
					pf[0] = Location ;
					pf[1] = new PointF(pf[0].X+depth.Width , pf[0].Y+depth.Height);					
					pf[3] = PointInArc(true);
					pf[2] = new PointF( pf[3].X+depth.Width , pf[3].Y+depth.Height);
					g.FillPolygon(sb,pf,FillMode.Alternate);					
					sb.Dispose();
				}
			}
		}
		/// <summary>
		/// Builds the rim as a closed ring: arc points go forward from index 0, and their
		/// depth-shifted copies go backward from the end. For sweep 30, rmax is 30 and btz is 62,
		/// so i=0..30 fills indexes 0..30 and 61..31. The polygon therefore runs along the top arc
		/// and back along the lower arc.
		/// </summary>
		private void DrawOutSide(Graphics g)
		{
			float startAngle = StartAngle;
			float endAngle  = StartAngle+ SweepAngle;
			const float incSweep = 150; 
			float egSweep = 325;
            PointF[] pf=null;

			// The slice lies wholly within 0..150, so the whole sweep is banded.
			if(startAngle >= 0 && endAngle<=incSweep)
			{
				int rmax = (int)(Math.Ceiling(SweepAngle));
				int btz = rmax*2+2;
				pf = new PointF[btz];
				for(int i=0; i<= rmax ; i++)
				{
					pf[i] = PointInArc(i);
					pf[btz-1-i]  = new PointF( pf[i].X + depth.Width , pf[i].Y+depth.Height );
				}
			}
			else
				if(startAngle<incSweep&& endAngle> incSweep)
			{
				// The slice crosses 150, so the band covers only the span from the start up to
				// 150. For example, start 120 gives 30 steps.
				int endDraw = (int)(Math.Ceiling(incSweep-startAngle));
				int btz = endDraw*2+2;
				pf = new PointF[btz];
				for(int i=0; i<= endDraw ; i++)
				{					
					pf[i] = PointInArc(i);
					pf[btz-1-i]  = new PointF( pf[i].X + depth.Width , pf[i].Y+depth.Height );
				}
			}
			else
				if(startAngle > 180 && endAngle> egSweep)
			{	
					// A slice that starts past 325 is banded from its own start; otherwise the
					// band starts at 325.
					if(startAngle >egSweep )
						egSweep = startAngle;
				int endDraw = (int)(Math.Ceiling(endAngle - egSweep));
				int btz = endDraw*2+2;
				pf = new PointF[btz];
				for(int i=0; i<= endDraw ; i++)
				{					
					pf[i] = PointInArc(egSweep, i);
					pf[btz-1-i]  = new PointF( pf[i].X + depth.Width , pf[i].Y+depth.Height );
				}
			}
			else if(startAngle < egSweep && endAngle < 360 &&endAngle > egSweep)
			{
				// The slice starts before 325 and ends between 325 and 360, so only the span past
				// 325 is banded.
				int endDraw = (int)(Math.Ceiling(endAngle - egSweep));
				int btz = endDraw*2+2;
				pf = new PointF[btz];
				for(int i=0; i<= endDraw ; i++)
				{					
					pf[i] = PointInArc(egSweep,i);
					pf[btz-1-i]  = new PointF( pf[i].X + depth.Width , pf[i].Y+depth.Height );
				}
			}
			if(pf!= null)
			{				
				if(FillColor!=Color.Transparent)
				{
					SolidBrush sb = new SolidBrush(GetSideColor(FillColor,false));
					// Winding fill keeps the ring solid where its top and lower edges cross.
					g.FillPolygon( sb , pf,FillMode.Winding);
					sb.Dispose();
				}
				DrawBorder( g,pf);
			}

		}
	}
}
