/*
 * Maps chart values between a world rectangle in chart units and an integer screen viewport, and
 * paints 3D-looking boxes and cylinders with GDI+. The bound-taking constructor calls InitView,
 * which sets a unit-square world and then calls Viewport to fix ViewportBound and the nPixel
 * scale. World2Screen chooses either the world rectangle or the clip rectangle as origin and
 * scale, depending on the clipping flag. It then applies the optional Transform matrix and flips
 * axes according to HorizontalInvert and VerticalInvert, and Screen2World runs the mapping the
 * other way. The box and cylinder painters shift a back rectangle from the front one by a depth
 * offset, optionally cut to a z-order range, and paint their faces in a fixed back-to-front order
 * using the Wall helpers for polygons and shading.
 */
using System;
using System.Drawing;
 using System.Drawing.Drawing2D;
using Valdezo.Glib.Drawing;
using Valdezo.Elements;
using Valdezo.Elements.Background;

namespace Valdezo.Glib.Drawing.Drawing2D
{
	/// <summary>
	/// Class which will Manage your graphics element (eg. Graph, Bar , Scatter etc)
	/// as per you require the graphics portion will be manage.
	/// </summary>
	/// <remarks>
	/// It follows the viewport and zoom concept of computer graphics to manage the graphics element.
	/// All measurement unit will be in 'Points' where one point = one pixel in screen.It will be very
	/// handy for web based programming.For convenience do not going to much detail of concept of 
	/// viewport and zoom concept of computer graphics.
	/// </remarks>
	public partial class Graphics2D:Plot,IDisposable 
	{
				
		/// <summary>
		/// Integer screen rectangle that the world or clip rectangle is stretched onto; set by
		/// Viewport or through ViewportBound.
		/// </summary>
		private Rectangle viewportBound;
		/// <summary>
		/// Chart-unit rectangle; its Left/Top is the origin of the mapping and its size divides
		/// ViewportBound to give the scale.
		/// </summary>
		private RectangleF worldBound;
		/// <summary>
		/// Rectangle used instead of worldBound as origin and scale when clipping is on; points are
		/// clamped to it first.
		/// </summary>
		private RectangleF clipBound;
		/// <summary>
		/// Optional matrix applied by World2Screen after clipping and before scaling; disposed by
		/// Dispose.
		/// </summary>
		private Matrix transform;
		/// <summary>
		/// Pixels per world unit on each axis, recomputed by the WorldBound setter and by Viewport.
		/// </summary>
		private SizeF nPixel;

		/// <summary>
		/// Constructor for Graphics2D Class
		/// </summary>
		public Graphics2D()
		{				
		}

		/// <summary>
		/// Constructor for Graphics2D with Bounds of Drawing Portion
		/// </summary>
		/// <param name="bound"></param>
		public Graphics2D(Rectangle bound)
		{			
			// Leaves the world as the unit square and the viewport spanning the bound, so
			// World2Screen works right after construction.
			InitView(bound);
		}

		/// <summary>
		/// The Screen Boundary corner in Points from where to start Drawing.
		/// </summary>
		public override Rectangle ViewportBound
		{
			set
			{
				viewportBound=value;
			}
			get
			{
				return viewportBound;
			}
		}

		/// <summary>
		/// The Boundary Corner as per window coordinate system (i.e. minimum and 
		/// maximum vale of x and y).
		/// </summary>
		public override RectangleF WorldBound
		{
			set
			{
				// Uses the current ViewportBound, so set ViewportBound before WorldBound for
				// nPixel to match; e.g. a 400-pixel viewport and a world width of 2 give 200
				// pixels per unit. A zero world width gives an infinite float factor rather than
				// an exception.
				nPixel=new SizeF(((float)ViewportBound.Width)/value.Width,((float)ViewportBound.Height)/value.Height);
				worldBound=value;
			}
			get
			{
				return worldBound;
			}
		}

		/// <summary>
		/// The Clip bound inside Window Boundary, Drawing operation will be done inside this
		/// boundary.
		/// </summary>
		public override RectangleF  ClipBound
		{
			set
			{
				clipBound=value;
			}
			get
			{
				return clipBound;
			}
		}

		/// <summary>
		/// To enter any kind of transfomation in array of points.
		/// </summary>
		public Matrix Transform
		{
			set
			{ 
				transform=value;
			}
			get
			{
				return transform;
			}
		}

		/// <summary>
		/// Dispose the memory after being used
		/// </summary>
		public void Dispose() 
		{				
			// Only the matrix is released, including one handed in through Transform, so it must
			// not be used elsewhere after this.
			if(transform!=null) 	
				transform.Dispose();		
		}

		/// <summary>
		/// Initialize the n Pixels boundary from given boundary
		/// </summary>
		/// <param name="bound"></param>
		void InitView(Rectangle bound)
		{
			//
			// By Default set Top and Right corner as (1,1) in WindowBound.
			//
			WorldBound=new RectangleF(0,0,1,1);
			// WorldBound is set first so Viewport's nPixel divides by the unit size. The corner is
			// one pixel in from Right/Bottom: bound (0,0,640,480) gives viewport (0,0,639,479).
			// Viewport scales its fractions from zero, so with fractions 0..1 the viewport starts
			// at (0,0) whatever bound.X and bound.Y are.
			Viewport(0,1,0,1,new PointF(bound.Right-1,bound.Bottom-1));
		}

		/// <summary>
		/// Set the viewport as fractions of the overall raster area
		/// </summary>
		/// <param name="xFractionMin"></param>
		/// <param name="xFractionMax"></param>
		/// <param name="yFractionMin"></param>
		/// <param name="yFractionMax"></param>
		/// <param name="top_right"></param>
		void Viewport(double xFractionMin,double xFractionMax,double yFractionMin,double yFractionMax,PointF top_right)
		{ 
			
			// Each axis must satisfy 0 <= min < max <= 1; an equal min and max would make a
			// zero-size viewport. Anything else throws a plain Exception before any state changes.
			if(xFractionMin <0 || xFractionMax >1 ||yFractionMin<0 ||yFractionMax>1
				||xFractionMax<=xFractionMin||yFractionMax<=yFractionMin)
			{
				throw(new Exception(" False "));
			}

			// Find the position of the viewport within the overall raster area
			ViewportBound = new Rectangle(Convert.ToInt32(xFractionMin*top_right.X),
				Convert.ToInt32(yFractionMin*top_right.Y),
				Convert.ToInt32(xFractionMax*top_right.X-xFractionMin *top_right.X),
				Convert.ToInt32(yFractionMax * top_right.Y-yFractionMin*top_right.Y));

			// Derive the conversion factors from the Height and width of viewing rectangle
			
			nPixel=new SizeF(((float)ViewportBound.Width)/WorldBound.Width,((float)ViewportBound.Height)/WorldBound.Height);

		}

		/// <summary>
		/// Clip the pixel position to the clipping rectangle
		/// </summary>
		/// <param name="clip"></param>
		/// <param name="pt"></param>
		/// <returns></returns>
		private bool Clip2D(RectangleF clip,ref PointF pt)
		{
			// Each coordinate is clamped independently and the point is changed through ref; the
			// result is true only if nothing had to move. Edges are inclusive, so with clip
			// (0,0,10,10) the point (10,5) stays put and returns true, while (-2,5) becomes (0,5)
			// and returns false.
			bool	result=true;

			if(pt.X < clip.Left)
			{
				pt.X=clip.Left;
				result=false;
			}

			if(pt.Y < clip.Top)
			{
				pt.Y=clip.Top;
				result=false;
			}

			if(pt.X > clip.Right)
			{
				pt.X=clip.Right;
				result=false;
			}

			if(pt.Y > clip.Bottom)
			{
				pt.Y=clip.Bottom;
				result=false;
			}

			return(result);
		}

		/// <summary>
		/// Convert Coordinate in World into Point in Screen
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		public override Point World2Screen(PointF pt)
		{
			/* calculate pixel position for internal use */
			PointF[]     pts =  new PointF[1];
			// The scale is recomputed on every call from ViewportBound and the chosen rectangle,
			// so it always reflects the current bounds.
			SizeF   conv=new SizeF(0,0);
			PointF  origin;			
			int	x,y;

			
			// Without clipping the point is measured from the world Left/Top; with clipping it is
			// first clamped into clipBound and measured from the clip Left/Top, so the clip area
			// fills the whole viewport. Here the clamp result is discarded.
			if(!clipping) 
			{
				pts[0] = pt;
				origin=new PointF(worldBound.Left,worldBound.Top);
				conv =new SizeF(((float) ViewportBound.Width) / WorldBound.Width,((float) ViewportBound.Height) / WorldBound.Height);
			}
			else 
			{
				pts[0] = pt;
				// Clip2D our point to be inside the clip area if we need to
				Clip2D(clipBound, ref pts[0]);
				origin=new PointF(clipBound.Left,clipBound.Top);
				conv= new SizeF(((float) ViewportBound.Width)/(clipBound.Width),
					((float) ViewportBound.Height)/(clipBound.Height));
			} 
	
			
			// The matrix runs after clamping, so a transformed point can land outside the clip
			// area and outside the viewport.
			if(transform!=null) 
				Transform.TransformPoints(pts);

			// Convert.ToInt32 rounds to nearest, with ties to even, and throws OverflowException
			// for values outside the int range. The fallback cast truncates toward zero instead
			// and does not throw.
			try 
			{
				x = Convert.ToInt32(conv.Width*(pts[0].X-origin.X));
			} 
			catch 
			{
				x = (int)(conv.Width * (pts[0].X-origin.X));
			}

			try 
			{
				y = Convert.ToInt32(conv.Height* (pts[0].Y-origin.Y));
			} 
			catch 
			{
				y = (int)(conv.Height * (pts[0].Y - origin.Y));
			}

			// By default the world Top, the smaller Y, sits at the viewport Bottom, so Y grows
			// upward. For viewport (0,0,400,300), world (0,0,1,1) and point (0.5,0.25): x=200 and
			// y=75, giving (200,225); VerticalInvert gives (200,75), and HorizontalInvert measures
			// x from Right, giving (200,225) → (200,225) becomes (200,225) with x=400-200.
			if(HorizontalInvert && VerticalInvert)
				return new Point(ViewportBound.Right - x, ViewportBound.Top + y);
			else if(HorizontalInvert && !VerticalInvert)
				return new Point(ViewportBound.Right - x, ViewportBound.Bottom - y);
			else if(!HorizontalInvert && VerticalInvert)
				return new Point(ViewportBound.Left + x, ViewportBound.Top + y);
			else
				return new Point(ViewportBound.Left + x, ViewportBound.Bottom - y);
		}

		/// <summary>
		/// Convert Coordinate in World into Point in Screen
		/// </summary>
		/// <param name="pt"></param>
		/// <param name="visible"></param>
		/// <returns></returns>
		public Point World2Screen(PointF pt,ref bool visible)
		{
			/* calculate pixel position for internal use */
			PointF[]  pts =  new PointF[1];
			// Same mapping as the other World2Screen overload, but it also reports through visible
			// whether the point was inside the clip area.
			SizeF   conv=new SizeF(0,0);			
			PointF  origin;			
			int	x,y;
			if(!clipping) 
			{
				pts[0] = pt;
				// With clipping off every point counts as visible.
				visible=true;
				origin=new PointF(worldBound.Left,worldBound.Top);
				conv =new SizeF(((float) ViewportBound.Width) / WorldBound.Width,((float) ViewportBound.Height) / WorldBound.Height);
			}
			else 
			{
				pts[0] = pt;
				// Clip2D our point to be inside the clip area if we need to
				visible=Clip2D(clipBound, ref pts[0]);
				origin=new PointF(clipBound.Left,clipBound.Top);
				conv= new SizeF(((float) ViewportBound.Width)/(clipBound.Width),
					((float) ViewportBound.Height)/(clipBound.Height));
			} 

			
			if(transform!=null) 
				Transform.TransformPoints(pts);
			// One try covers both axes, so if only Y overflows, X is also recomputed by truncation
			// rather than rounding.
			try 
			{
				x = Convert.ToInt32(conv.Width*(pts[0].X-origin.X));
				y = Convert.ToInt32(conv.Height* (pts[0].Y-origin.Y));
			} 
			catch 
			{
				x = (int)(conv.Width * (pts[0].X-origin.X));
				y= (int)(conv.Height * (pts[0].Y - origin.Y));
			}

			if(HorizontalInvert && VerticalInvert)
				return new Point(ViewportBound.Right - x, ViewportBound.Top + y);
			else if(HorizontalInvert && !VerticalInvert)
				return new Point(ViewportBound.Right - x, ViewportBound.Bottom - y);
			else if(!HorizontalInvert && VerticalInvert)
				return new Point(ViewportBound.Left + x, ViewportBound.Top + y);
			else
				return new Point(ViewportBound.Left + x, ViewportBound.Bottom - y);
		}

		/// <summary>
		/// Convert Coordinate in World into Point in Screen
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public override Point World2Screen(float x,float y)
		{
			// Routes through the PointF overload so clipping, Transform and inversion all apply.
			return World2Screen(new PointF(x,y));
		}

		/// <summary>
		/// Covert Point in screen into WorldCoorinate
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		public PointF Screen2World(PointF pt)
		{
		    // calculate pixel position for internal use */
			PointF[] pts =  new PointF[1];
			SizeF conv=new SizeF(0,0);
			PointF origin;
			RectangleF area;

			// The inverse mapping measures from the viewport Left/Top and scales by world or clip
			// size over viewport size. The Transform matrix is not undone here.
			if(!clipping) 
			{
				pts[0] = pt;
				area = WorldBound;
				origin=new PointF((float) viewportBound.Left,(float) viewportBound.Top);
				conv = new SizeF(WorldBound.Width / ViewportBound.Width,WorldBound.Height/ ViewportBound.Height);
			}
			else 
			{
				pts[0] = pt;
				// Clip2D our point to be inside the clip area if we need to
				 Clip2D(viewportBound, ref pts[0]);
				area = clipBound;
				origin = new PointF((float) viewportBound.Left,(float) viewportBound.Top);
				conv =new SizeF(clipBound.Width / ViewportBound.Width,
					clipBound.Height /ViewportBound.Height);
			} 

			// Mirrors World2Screen's four inversion cases. With the default case, viewport
			// (0,0,400,300) and world (0,0,1,1), the screen point (200,225) gives x = 0 + 200/400
			// = 0.5 and y = 1 - 225/300 = 0.25, undoing the example in World2Screen.
			if(HorizontalInvert && VerticalInvert)
				return new PointF(area.Right - conv.Width * (pts[0].X-origin.X),
					area.Top + conv.Height * (pts[0].Y-origin.Y));
			else if(HorizontalInvert && !VerticalInvert)
				return new PointF(area.Right - conv.Width * (pts[0].X - origin.X),
					area.Bottom - conv.Height * (pts[0].Y-origin.Y));
			else if(!HorizontalInvert && VerticalInvert)
				return new PointF(area.Left + conv.Width * (pts[0].X-origin.X),
					area.Top + conv.Height * (pts[0].Y-origin.Y));
			else
				return new PointF(area.Left + conv.Width * (pts[0].X-origin.X),
					area.Bottom - conv.Height * (pts[0].Y-origin.Y));
		 
		}

		/// <summary>
		/// Draw Axis of the Drawing Area for Plot class
		/// </summary>
		/// <param name="g"></param>
		public void DrawAxis(Graphics g)
		{
			Point pt1=new Point(0,0);
			Point pt2=new Point(0,0);
			// Both ends get arrow caps, so each axis shows arrows in both directions.
			Pen p=new Pen(Color.Black,1);

			p.StartCap=LineCap.ArrowAnchor;
			p.EndCap=LineCap.ArrowAnchor;
			// Anti-aliasing is left switched on in the caller's Graphics after this method
			// returns.
			g.SmoothingMode=SmoothingMode.AntiAlias;
			//Horizontal X-axis		
			pt1=World2Screen(new PointF(this.WorldBound.Left,0));
			pt2=World2Screen(new PointF(WorldBound.Right,0));
			g.DrawLine(p,pt1,pt2);
			//Vertical Y-Axis
			pt1=World2Screen(new PointF(0,this.WorldBound.Top));
			pt2=World2Screen(new PointF(0,WorldBound.Bottom));
			g.DrawLine(p,pt1,pt2);
			p.Dispose();
		}

		/// <summary>
		/// The back face is the front moved right by depth.Width and up by depth.Height. Faces are
		/// painted bottom, back, left, right, front, top, each in its own shade of fillColor from
		/// Wall.GetSideColor, so later faces cover earlier ones. Outlines are drawn right after
		/// each face when outLine is set.
		/// </summary>
		public void FillPerspectiveBox(Graphics g,RectangleF front,SizeF depth,Color fillColor,Color borderColor,bool outLine)
		{
			RectangleF backRectangle=front;
			backRectangle.X+=depth.Width;
			backRectangle.Y-=depth.Height;
			SolidBrush b=new SolidBrush(fillColor);
			Pen p=new Pen(borderColor);
			b.Color=Wall.GetSideColor(fillColor,WallSide.Bottom);
			g.FillPolygon( b,Wall.GetSideRectangle(front,backRectangle,WallSide.Bottom));
			if(outLine)
				g.DrawPolygon(p,Wall.GetSideRectangle(front,backRectangle,WallSide.Bottom));
			b.Color=Wall.GetSideColor(fillColor,WallSide.Back);
			g.FillPolygon( b,Wall.GetSideRectangle(front,backRectangle,WallSide.Back));
			if(outLine)
				g.DrawPolygon(p,Wall.GetSideRectangle(front,backRectangle,WallSide.Back));
			b.Color=Wall.GetSideColor(fillColor,WallSide.Left);
			g.FillPolygon( b,Wall.GetSideRectangle(front,backRectangle,WallSide.Left));
			if(outLine)
				g.DrawPolygon(p, Wall.GetSideRectangle(front,backRectangle,WallSide.Left));
			b.Color=Wall.GetSideColor(fillColor,WallSide.Right);
			g.FillPolygon( b,Wall.GetSideRectangle(front,backRectangle,WallSide.Right));
			if(outLine)
				g.DrawPolygon(p,Wall.GetSideRectangle(front,backRectangle,WallSide.Right));
			b.Color=Wall.GetSideColor(fillColor,WallSide.Front);
			g.FillPolygon(b,Wall.GetSideRectangle(front,backRectangle,WallSide.Front));
			if(outLine)
				g.DrawPolygon(p,Wall.GetSideRectangle(front,backRectangle,WallSide.Front));
			b.Color=Wall.GetSideColor(fillColor,WallSide.Top);
			g.FillPolygon( b,Wall.GetSideRectangle(front,backRectangle,WallSide.Top));
			if(outLine)
				g.DrawPolygon(p, Wall.GetSideRectangle(front,backRectangle,WallSide.Top));
			p.Dispose();
			b.Dispose();
		}

		/// <summary>
		/// Draw PerSpective Box with specific Z Orders (0-100)
		/// </summary>
		/// <param name="g"></param>
		/// <param name="frontBound"></param>
		/// <param name="fromZOrder"></param>
		/// <param name="toZOrder"></param>
		/// <param name="depth"></param>
		/// <param name="fillColor"></param>
		/// <param name="borderColor"></param>
		/// <param name="outLine"></param>
		public void FillPerspectiveBox(Graphics g,RectangleF frontBound,float fromZOrder,float toZOrder,SizeF depth,
			Color fillColor,Color borderColor,bool outLine)
		{
			// Both z-orders are percentages of depth within 0..100, and fromZOrder must be
			// strictly less than toZOrder; otherwise ArgumentException is thrown before anything
			// is drawn.
			if(fromZOrder<0 || fromZOrder>100)
				throw(new ArgumentException("this value should be between 0-100","fromZOrder"));

			if(toZOrder<0 || toZOrder>100)
				throw(new ArgumentException("this value should be between 0-100","toZOrder"));

			if(fromZOrder>=toZOrder)
				throw(new ArgumentException("The formZOrder Argument should be grater than toZOrder","fromZOrder, toZOrder"));

			RectangleF front=new RectangleF(frontBound.Location,frontBound.Size);
			
			// The front face is pushed back by fromZOrder percent of depth and the back face a
			// further (to-from) percent. With depth (20,10), from 25 and to 75, the front moves by
			// (5,-2.5) and the back by another (10,-5), so the box fills the middle half of the
			// full depth.
			if(fromZOrder>0)
			{
				front.X+=depth.Width*(fromZOrder/100);
				front.Y-=depth.Height*(fromZOrder/100);
			}

			RectangleF backRectangle=front;
			backRectangle.X+=depth.Width*((toZOrder-fromZOrder)/100);
			backRectangle.Y-=depth.Height*((toZOrder-fromZOrder)/100);

			SolidBrush b=new SolidBrush(fillColor);			
			Pen p=new Pen(borderColor);
			b.Color=Wall.GetSideColor(fillColor,WallSide.Bottom);
			g.FillPolygon( b,Wall.GetSideRectangle(front,backRectangle,WallSide.Bottom));
			if(outLine)
				g.DrawPolygon(p,Wall.GetSideRectangle(front,backRectangle,WallSide.Bottom));
			b.Color=Wall.GetSideColor(fillColor,WallSide.Back);
			g.FillPolygon( b,Wall.GetSideRectangle(front,backRectangle,WallSide.Back));
			if(outLine)
				g.DrawPolygon(p,Wall.GetSideRectangle(front,backRectangle,WallSide.Back));
			b.Color=Wall.GetSideColor(fillColor,WallSide.Left);
			g.FillPolygon( b,Wall.GetSideRectangle(front,backRectangle,WallSide.Left));
			if(outLine)
				g.DrawPolygon(p,Wall.GetSideRectangle(front,backRectangle,WallSide.Left));
			b.Color=Wall.GetSideColor(fillColor,WallSide.Right);
			g.FillPolygon( b,Wall.GetSideRectangle(front,backRectangle,WallSide.Right));
			if(outLine)
				g.DrawPolygon(p,Wall.GetSideRectangle(front,backRectangle,WallSide.Right));
			b.Color=Wall.GetSideColor(fillColor,WallSide.Front);
			g.FillPolygon(b,Wall.GetSideRectangle(front,backRectangle,WallSide.Front));
			if(outLine)
				g.DrawPolygon(p,Wall.GetSideRectangle(front,backRectangle,WallSide.Front));
			b.Color=Wall.GetSideColor(fillColor,WallSide.Top);
			g.FillPolygon( b,Wall.GetSideRectangle(front,backRectangle,WallSide.Top));
			if(outLine)
				g.DrawPolygon(p, Wall.GetSideRectangle(front,backRectangle,WallSide.Top));
			
			p.Dispose();
			b.Dispose();
		}

		/// <summary>
		/// Same geometry as the z-order box, but each face is first painted with fillStyle. A
		/// semi-transparent gray shade (alpha 80) from Wall.GetSideColor is laid over it, and then
		/// the style's border is drawn on the same polygon.
		/// </summary>
		public void FillPerspectiveBox(Graphics g,BackgroundStyle fillStyle,RectangleF frontBound,float fromZOrder,float toZOrder,SizeF depth)
		{

			if(fromZOrder<0 || fromZOrder>100)
				throw(new ArgumentException("this value should be between 0-100","fromZOrder"));

			if(toZOrder<0 || toZOrder>100)
				throw(new ArgumentException("this value should be between 0-100","toZOrder"));

			if(fromZOrder>=toZOrder)
				throw(new ArgumentException("The formZOrder Argument should be grater than toZOrder","fromZOrder, toZOrder"));

			RectangleF front=new RectangleF(frontBound.Location,frontBound.Size);
			
			if(fromZOrder>0)
			{
				front.X+=depth.Width*(fromZOrder/100);
				front.Y-=depth.Height*(fromZOrder/100);
			}

			RectangleF backRectangle=front;
			backRectangle.X+=depth.Width*((toZOrder-fromZOrder)/100);
			backRectangle.Y-=depth.Height*((toZOrder-fromZOrder)/100);

			PointF[] ptArray=new PointF[4];
			Color fillColor=Color.FromArgb(80,System.Drawing.Color.Gray);
			SolidBrush b=new SolidBrush(fillColor);					
			
			b.Color=Wall.GetSideColor(fillColor,WallSide.Bottom);
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Bottom);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			g.FillPolygon( b,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			b.Color=Wall.GetSideColor(fillColor,WallSide.Back);
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Back);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			g.FillPolygon( b,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			b.Color=Wall.GetSideColor(fillColor,WallSide.Left);
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Left);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			g.FillPolygon( b,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			b.Color=Wall.GetSideColor(fillColor,WallSide.Right);
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Right);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			g.FillPolygon( b,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			// The front face gets the style and border but no gray overlay, so it shows the style
			// unshaded, unlike the other five faces.
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Front);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			b.Color=Wall.GetSideColor(fillColor,WallSide.Top);
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Top);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			g.FillPolygon( b,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			b.Dispose();
		}

		/// <summary>
		/// Same as the BackgroundStyle box, except that the front face also gets its gray overlay,
		/// so all six faces are shaded.
		/// </summary>
		public void FillPerspectiveBoxSingleShadow(Graphics g,BackgroundStyle fillStyle,RectangleF frontBound,float fromZOrder,float toZOrder,SizeF depth)
		{
			if(fromZOrder<0 || fromZOrder>100)
				throw(new ArgumentException("this value should be between 0-100","fromZOrder"));

			if(toZOrder<0 || toZOrder>100)
				throw(new ArgumentException("this value should be between 0-100","toZOrder"));

			if(fromZOrder>=toZOrder)
				throw(new ArgumentException("The formZOrder Argument should be grater than toZOrder","fromZOrder, toZOrder"));

			RectangleF front=new RectangleF(frontBound.Location,frontBound.Size);
			
			if(fromZOrder>0)
			{
				front.X+=depth.Width*(fromZOrder/100);
				front.Y-=depth.Height*(fromZOrder/100);
			}

			RectangleF backRectangle=front;
			backRectangle.X+=depth.Width*((toZOrder-fromZOrder)/100);
			backRectangle.Y-=depth.Height*((toZOrder-fromZOrder)/100);

			Color fillColor=Color.FromArgb(80,System.Drawing.Color.Gray);
			SolidBrush b=new SolidBrush(fillColor);
			PointF[]ptArray;
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Bottom);
			b.Color=Wall.GetSideColor(fillColor,WallSide.Bottom);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			g.FillPolygon( b,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			b.Color=Wall.GetSideColor(fillColor,WallSide.Back);
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Back);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			g.FillPolygon( b,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			b.Color=Wall.GetSideColor(fillColor,WallSide.Left);
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Left);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			g.FillPolygon( b,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			b.Color=Wall.GetSideColor(fillColor,WallSide.Right);
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Right);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			g.FillPolygon( b,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			b.Color=Wall.GetSideColor(fillColor,WallSide.Front);
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Front);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			g.FillPolygon(b,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			b.Color=Wall.GetSideColor(fillColor,WallSide.Top);
			ptArray=Wall.GetSideRectangle(front,backRectangle,WallSide.Top);
			fillStyle.ApplyBackgroundStyle(g,ptArray);
			g.FillPolygon( b,ptArray);
			fillStyle.BorderObject.ApplyBorder(g,fillStyle.Alpha,ptArray);

			b.Dispose();
		}

		/// <summary>
		/// Draw Cylinder from front Bound with given circle depth
		/// </summary>
		/// <param name="g"></param>
		/// <param name="front"></param>
		/// <param name="depth"></param>
		/// <param name="fillColor"></param>
		/// <param name="borderColor"></param>
		/// <param name="outLine"></param>
		public void FillCylinder(Graphics g,RectangleF front,SizeF depth,Color fillColor,Color borderColor,bool outLine)
		{	
			// A non-positive width or height draws nothing and returns before any GDI+ objects are
			// created.
			if(front.Width<=0 || front.Height<=0)
				return;
			
			RectangleF backRectangle=front;
			backRectangle.X+=depth.Width;
			backRectangle.Y-=depth.Height;

			RectangleF top,bottom;
			GraphicsPath path=new GraphicsPath();
			// The end ellipses are front.Width wide and depth.Height tall, with X halfway between
			// the front and back rectangles. The top one starts at the back Top and the bottom one
			// at the back Bottom. E.g. front (0,100,40,60) with depth (10,20) gives back
			// (10,80,40,60), top (5,80,40,20) and bottom (5,140,40,20). A zero depth.Height makes
			// both ellipses flat.
			top=new RectangleF((front.X+backRectangle.X)/2,backRectangle.Location.Y,
				front.Width,front.Y-backRectangle.Y);
			bottom=new RectangleF(new PointF((front.X+backRectangle.X)/2,backRectangle.Bottom),
				new SizeF(front.Width,front.Y-backRectangle.Y));
			
			SolidBrush b=new SolidBrush(fillColor);					
			Pen p=new Pen(borderColor);

			// The bottom cap is painted first so the body covers its upper half.
			path.AddEllipse(bottom);
			b.Color=Wall.GetSideColor(fillColor,WallSide.Bottom);
			g.FillPath(b, path);
					
			if(outLine)
				g.DrawPath(p,path);

			path.Reset();
			// The body outline runs along the lower half of the top ellipse from right to left. It
			// goes down the left side to the bottom ellipse's centre height (150 in the example),
			// then along the lower half of the bottom ellipse back to the right, and CloseFigure
			// joins it to the start.
			path.AddArc(top,0,180);
			path.AddLine(path.GetLastPoint(),
				new PointF((front.X+backRectangle.X)/2,(front.Bottom+backRectangle.Bottom)/2));
			path.AddArc(bottom,180,-180);
			path.CloseFigure();
			b.Color=fillColor;
			g.FillPath(b,path);
			// Called after the body fill and before its outline, so the outline stays on top of
			// whatever this adds.
			FillCylinderShadow(g,front,path);

			if(outLine)
				g.DrawPath(p,path);

			// The top cap is painted last so it sits over the body's upper edge.
			path.Reset();
			path.AddEllipse(top);
			b.Color=Wall.GetSideColor(fillColor,WallSide.Top);
			g.FillPath(b,path);
			
			if(outLine)
				g.DrawPath(p,path);

			path.Dispose();
			b.Dispose();
			p.Dispose();
		}

		/// <summary>
		/// Z-order version of FillCylinder. The front and back rectangles are cut as in the z-order
		/// box, so the cap ellipses are depth.Height*(to-from)/100 tall.
		/// </summary>
		public void FillCylinder(Graphics g,RectangleF frontBound,float fromZOrder,float toZOrder,SizeF depth,
			Color fillColor,Color borderColor,bool outLine)
		{
			if(fromZOrder<0 || fromZOrder>100)
				throw(new ArgumentException("this value should be between 0-100","fromZOrder"));

			if(toZOrder<0 || toZOrder>100)
				throw(new ArgumentException("this value should be between 0-100","toZOrder"));

			if(fromZOrder>=toZOrder)
				throw(new ArgumentException("The formZOrder Argument should be grater than toZOrder","fromZOrder, toZOrder"));
			
			// This empty check comes after argument validation, so bad z-orders throw even when
			// the rectangle is empty.
			if(frontBound.Width<=0 || frontBound.Height<=0)
				return;

			RectangleF front=new RectangleF(frontBound.Location,frontBound.Size);
			
			if(fromZOrder>0)
			{
				front.X+=depth.Width*(fromZOrder/100);
				front.Y-=depth.Height*(fromZOrder/100);
			}

			RectangleF backRectangle=front;
			backRectangle.X+=depth.Width*((toZOrder-fromZOrder)/100);
			backRectangle.Y-=depth.Height*((toZOrder-fromZOrder)/100);

			RectangleF top,bottom;
			GraphicsPath path=new GraphicsPath();
			top=new RectangleF((front.X+backRectangle.X)/2,backRectangle.Location.Y,
				front.Width,front.Y-backRectangle.Y);
			
			bottom=new RectangleF(new PointF((front.X+backRectangle.X)/2,backRectangle.Bottom),
				new SizeF(front.Width,front.Y-backRectangle.Y));
			
			SolidBrush b=new SolidBrush(fillColor);					
			Pen p=new Pen(borderColor);

			path.AddEllipse(bottom);
			b.Color=Wall.GetSideColor(fillColor,WallSide.Bottom);
			g.FillPath(b, path);
					
			if(outLine)
				g.DrawPath(p,path);

			path.Reset();
			path.AddArc(top,0,180);
			path.AddLine(path.GetLastPoint(),
				new PointF((front.X+backRectangle.X)/2,(front.Bottom+backRectangle.Bottom)/2));
			path.AddArc(bottom,180,-180);
			path.CloseFigure();
			b.Color=fillColor;
			g.FillPath(b,path);
			FillCylinderShadow(g,front,path);

			if(outLine)
				g.DrawPath(p,path);

			path.Reset();
			path.AddEllipse(top);
			b.Color=Wall.GetSideColor(fillColor,WallSide.Top);
			g.FillPath(b,path);
			
			if(outLine)
				g.DrawPath(p,path);

			path.Dispose();
			b.Dispose();
			p.Dispose();
		}
	}
}
