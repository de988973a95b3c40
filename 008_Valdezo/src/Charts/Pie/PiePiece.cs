/*
 * Models one pie slice as a centre point, a radius, and a start and sweep angle in degrees, and
 * draws it with GDI+, optionally shaded with a light or glass overlay. Drawing, hit testing and
 * path building all use the same bounding square, the centre minus the radius with a side of twice
 * the radius, so a slice is always an arc of a circle. Angles follow GDI+ pie conventions,
 * clockwise from the positive x axis on screen. That is why the point helpers use cos and sin
 * directly with y growing downward. Setters that change a drawn value raise StyleChanged, while
 * Name changes do not.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Valdezo.Charts.Pie
{
	/// <summary>
	/// Piece of Pie 
	/// </summary>
	public class PiePiece
	{
		#region Variable
		private PointF location ;
		private float radius ;
		private	float start ;
		private	float sweepAngle ;
		private string name;
		private string text;
		private PiePieceStatus status ;
		private System.Drawing.Color fillColor;
		private System.Drawing.Color highlightColor ;
		private System.Drawing.Color borderColor;
		private int borderWidth;
		private LightEffect lightEffect ;

		/// <summary>
		/// Backing delegate for StyleChanged, combined and removed by the explicit event accessors.
		/// </summary>
		private EventHandler StyleChangedEvent;
		#endregion
		#region New
		/// <summary>
		/// Constructure of PiePiece Class
		/// </summary>
		public PiePiece()
		{
			borderWidth = 1 ;
			borderColor = Color.Transparent; 
			fillColor = Color.Yellow ;
			lightEffect = LightEffect.None;
			name = "PiePiece";
			text = "Text" ;
			status = PiePieceStatus.Center;
			// Transparent means no highlight; Draw uses this colour only when it is not
			// Transparent.
			highlightColor = Color.Transparent ;
		}
		/// <summary>
		/// Constructure of PiePiece Class
		/// </summary>
		/// <param name="location">the center location of this piece</param>
		/// <param name="radius">the default of this piece</param>
		/// <param name="start">start angle of this piece</param>
		/// <param name="sweep">end angle of this piece</param>
		public PiePiece( PointF location, float radius, float start, float sweep ):this()
		{
			this.location = location;
			this.radius = radius ;
			this.start = start ;
			this.sweepAngle = sweep ;

			status = PiePieceStatus.Center;
			highlightColor = Color.Transparent ;
		}
		#endregion
		#region Property
		/// <summary>
		/// The status of this piece
		/// <seealso cref="PiePieceStatus">PiePieceStatus class for deatil  </seealso>
		/// </summary>
		public PiePieceStatus  Status
		{	get
			{
				return status;
			}
			set
			{
				if( status != value )
				{
					status = value ;
					OnStyleChanged( EventArgs.Empty) ;
				}
			}
		}	/// <summary>
		/// The text of this piece
		/// </summary>		
		public string Text
		{
			get	{	return text;	}
			set 
			{
				if( text != value )
				{
					text = value;
					OnStyleChanged( EventArgs.Empty) ;
				}
			}
		}
		/// <summary>
		/// The name of this piece
		/// </summary>
		public string Name
		{ 
			get {		return name ;		}
			set 
			{		
				if( name != value )
				{
					name = value ;
				}
			}
		}
		/// <summary>
		/// The lightEffect of this piece.
		/// <seealso cref="LightEffect"> LightEffect for detail </seealso>
		/// </summary>
		public LightEffect LightEffect
		{
			get{		return lightEffect;		}
			set			
			{
				if( lightEffect != value )
				{
					lightEffect = value ;
					OnStyleChanged( EventArgs.Empty );					
				}
			}
		}
		/// <summary>
		/// The highlightColor of this piece
		/// </summary>
				public System.Drawing.Color HighLightColor
		{
			get
			{	return highlightColor;	}
			set
			{
				if( highlightColor != value )
				{
					highlightColor = value ;
					OnStyleChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// The fillColor of this piece.
		/// </summary>
		public System.Drawing.Color FillColor
		{
			get{	return fillColor;		}
			set			
			{
				if( fillColor != value )
				{
					fillColor = value ;
					OnStyleChanged( EventArgs.Empty );
				}
			}
		}
		/// <summary>
		/// the borderColor of this piece.
		/// </summary>
		public Color BorderColor
		{
			get{	
				return borderColor;
			}
			set
			{
				if( borderColor != value )
				{
					borderColor = value ;
					OnStyleChanged( EventArgs.Empty );
				}
			}
		}
		/// <summary>
		/// the borderWidth of this piece.
		/// </summary>
 
		public int BorderWidth
		{
			get{		
				return borderWidth;
			}
			set
			{
				if( borderWidth != value )
				{
					borderWidth = value;
					OnStyleChanged( EventArgs.Empty );	
				}
			}
		}
		/// <summary>
		/// the location of this piece.
		/// </summary>
		public PointF Location
		{
			get{	
				return location;
			}
			set
			{
				if( location != value )
				{
					location = value ;
					OnStyleChanged( EventArgs.Empty );	
				}
			}
		}
		/// <summary>
		/// the radius of this piece.
		/// </summary>
		public float Radius
		{
			get{	
				return radius;
			}
			set
			{
				if( radius != value )
				{
					radius = value;
					OnStyleChanged( EventArgs.Empty );	
				}
			}
		}
		/// <summary>
		/// the startAngle of this piece.
		/// </summary>
 
		public float StartAngle
		{
			get{	
				return start;	
			}
			set
			{
				if( start != value )
				{
					start	= value ;
					OnStyleChanged( EventArgs.Empty );	
				}
			}
		}
		/// <summary>
		/// the sweepAngle of this piece.
		/// </summary>
		public float SweepAngle
		{
			get{	
				return sweepAngle;	
			}
			set
			{
				if( sweepAngle != value )
				{
					sweepAngle	= value ;
					OnStyleChanged( EventArgs.Empty );	
				}
			}
		}
		#endregion 
		#region Method
		/// <summary>
		/// Nothing is drawn for a zero sweep or a non-positive radius. The fill is the highlight
		/// colour when one is set, otherwise the fill colour. A Transparent result skips both the
		/// fill and the shading, so an overlay never appears without a base fill. The border is
		/// drawn last so it sits on top of the shading, and only when it has both a width and a
		/// non-transparent colour.
		/// </summary>
		public virtual void Draw(Graphics g )
		{
			if( sweepAngle == 0 || radius <= 0 )
				return ;
			RectangleF rect = new RectangleF( location.X - radius , location.Y - radius ,
				radius * 2 , radius * 2 );
			Color fillc = fillColor;
			if( highlightColor != Color.Transparent )
			{
				fillc = highlightColor ;
			}
			if(fillc != Color.Transparent)
			{
				System.Drawing.SolidBrush brush = new SolidBrush(fillc);
				g.FillPie( brush, rect.X, rect.Y, rect.Width ,rect.Height,
					start, sweepAngle );

				// LightEffect.None, or any other value, adds no overlay.
				switch( this.lightEffect )
				{
					case LightEffect.Light:
						FillLightEffect(g,rect); break;
					case LightEffect.Glass:
						FillGlassEffect(g, fillc,rect); break;
				}
				brush.Dispose();
			}
			if( borderWidth > 0 && borderColor != Color.Transparent )
			{
				Pen pen = new Pen( borderColor , borderWidth );
				g.DrawPie ( pen, rect.X, rect.Y, rect.Width ,rect.Height,
					start, sweepAngle );
				pen.Dispose();
			}
		}
		/// <summary>
		/// Paint this piece by light effect
		/// </summary>
		/// <param name="g">Graphics object</param>
		/// <param name="pieBound">Rect area</param>
		protected virtual void FillLightEffect(Graphics g, RectangleF pieBound )
		{
			
			// The overlay bounds are 0.3 larger on each side than the base fill; for example,
			// radius 50 gives a 100.6-wide square instead of 100.
			pieBound.Inflate(0.3f, 0.3f);
			float focusFac = 0.8f;
			GraphicsPath path = new GraphicsPath();
			path.AddPie(pieBound.X, pieBound.Y, pieBound.Width, pieBound.Height, start, sweepAngle);
			// The gradient runs from half-transparent white at the pie centre to half-transparent
			// black at the slice outline. FocusScales of 0.8 holds the white over an inner region
			// scaled to 80% of the path before it fades.
			PathGradientBrush brush = new PathGradientBrush(path);
			
			brush.CenterPoint = new PointF(this.location.X , this.location.Y);
			brush.CenterColor = Color.FromArgb(128, Color.White);
			brush.FocusScales= new PointF(focusFac, focusFac);
			brush.SurroundColors = new Color[]{Color.FromArgb(128, Color.Black)};
			g.FillPie( brush, pieBound.X, pieBound.Y, pieBound.Width, pieBound.Height, start, sweepAngle );
			brush.Dispose();
			path.Dispose();
		}
		/// <summary>
		/// Paint this piece by glass effect
		/// </summary>
		/// <param name="g">Graphics object</param>
		/// <param name="color">Color</param>
		/// <param name="pieBound">Rect area</param>
		protected virtual void FillGlassEffect(Graphics g,Color color,  RectangleF pieBound )
		{
			// Makes two passes with a gradient shaped to the whole circle, then one light-style
			// pass. In the first two passes, faint white at the centre blends toward the slice
			// colour at the edge. They are painted with focus scales 0.85 and then 0.7, so the two
			// semi-transparent layers stack.
			pieBound.Inflate( 0.3f, 0.3f );
			float focusFac = 0.9f;
			float focusFac1 = 0.85f;
			float focusFac2  = 0.7f;
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse( pieBound );
			PathGradientBrush brush = new PathGradientBrush( path );
			brush.CenterColor = Color.FromArgb(80, Color.White);
			brush.FocusScales = new PointF(focusFac1, focusFac1);
			brush.SurroundColors = new Color[]{ color};
			g.FillPie( brush, pieBound.X, pieBound.Y, pieBound.Width, pieBound.Height, start, sweepAngle );
			brush.FocusScales = new PointF(focusFac2,focusFac2);
			g.FillPie( brush, pieBound.X, pieBound.Y, pieBound.Width, pieBound.Height, start, sweepAngle );
			path.Reset();
			path.AddPie( pieBound.X, pieBound.Y, pieBound.Width, pieBound.Height, start,sweepAngle );
			brush.Dispose();
			brush = new PathGradientBrush( path );
			// The third pass moves the gradient centre to the pie centre and uses the light
			// effect's half-white to half-black colours with focus 0.9.
			brush.CenterPoint = new PointF(this.location.X,this.location.Y);
			brush.CenterColor = Color.FromArgb(128,Color.White);
			brush.FocusScales = new PointF( focusFac, focusFac);
			brush.SurroundColors = new Color[]{Color.FromArgb(128, Color.Black)};
			g.FillPie( brush, pieBound.X, pieBound.Y, pieBound.Width, pieBound.Height, start, sweepAngle );
			brush.Dispose();
			path.Dispose();
		}
		/// <summary>
		/// detemine the point is in this region then return true; else return false
		/// </summary>
		/// <param name="x">point x</param>
		/// <param name="y">point y</param>
		/// <returns>is in this piece</returns>
		public bool Contains(int x, int y )
		{
			// Builds the slice path fresh on each call and disposes it, so repeated hit tests keep
			// no GDI+ objects alive. IsVisible tests the filled interior, matching the shape Draw
			// fills.
			RectangleF rect = new RectangleF( location.X - radius , location.Y - radius ,
				radius * 2 , radius * 2 );

			GraphicsPath path = new GraphicsPath();
			path.AddPie( rect.X, rect.Y, rect.Width, rect.Height, start, sweepAngle );
	
			bool ret = path.IsVisible(x,y);
			path.Dispose();
			return ret ;
		}
		/// <summary>
		/// Retrieve this GraphicsPath
		/// </summary>
		public GraphicsPath GetPath()
		{
			// The caller owns the returned path and must dispose it.
			RectangleF rect = new RectangleF( location.X - radius , location.Y - radius ,
				radius * 2 , radius * 2 );

			GraphicsPath path = new GraphicsPath();
			path.AddPie( rect.X, rect.Y, rect.Width, rect.Height, start, sweepAngle );
	
			return path ;
		}
		internal PiePieceStatus GetStatus( PointF center )
		{
			PiePieceStatus status = PiePieceStatus.Center ;

			return status ;
		}
		/// <summary>
		/// retrieve the percentage that this piece 
		/// </summary>
		/// <returns>percentage value</returns>
		public float GetPercentageValue()
		{
			// Assumes a full circle; for example, a 90-degree sweep gives 25.
			return GetPercentageValue( 360F );
		}
		/// <summary>
		/// retrieve the percentage that this piece 
		/// </summary>
		/// <param name="maximumAngle">maximum angle of this pie </param>
		/// <returns>percentage value</returns>
		public float GetPercentageValue(float maximumAngle)
		{
			// Float division means a maximumAngle of zero gives infinity, or NaN for a zero sweep,
			// instead of throwing. Example: sweep 90 of maximum 180 gives 50.
			return ( sweepAngle / maximumAngle) * 100F ;
		}

		/// <summary>
		/// Return the center location
		/// </summary>
		/// <returns>PointF object</returns>
		public PointF GetCenter()
		{
			// Takes the point halfway out along the slice's bisector. Example: centre (0,0),
			// radius 100, start 0, sweep 90 gives an angle of 45 degrees and about (35.36, 35.36).
			PointF p  = new PointF(0,0);
			double angle = ( Math.PI / 180 ) * ( start + sweepAngle / 2 );
			p.X = (float) (this.location.X + ( radius / 2 )* Math.Cos( angle) );
			p.Y = (float) (this.location.Y + ( radius / 2 )* Math.Sin( angle) );
			return p ;
		}

		public PointF GetPoint( int radius )
		{
			// Works like GetCenter but at the given distance along the bisector. The parameter
			// shadows the radius field, so the slice's own radius is not used. Example: centre
			// (0,0), start 0, sweep 180, GetPoint(10) gives about (0, 10), straight below the
			// centre on screen.
			PointF p  = new PointF(0,0);
			double angle = ( Math.PI / 180 ) * ( start + sweepAngle / 2 );
			p.X = (float) (this.location.X + ( radius )* Math.Cos( angle) );
			p.Y = (float) (this.location.Y + ( radius )* Math.Sin( angle) );
			return p ;

		}

		/// <summary>
		/// this location of rim arc
		/// </summary>
		/// <returns>PointF object</returns>
		public PointF GetRim()
		{

			// Uses the slice's own radius, giving the midpoint of the outer arc.
			PointF p  = new PointF(0,0);
			double angle = ( Math.PI / 180  ) * ( start + sweepAngle / 2 );
			p.X = (float) (this.location.X + ( radius )* Math.Cos( angle) );
			p.Y = (float) (this.location.Y + ( radius )* Math.Sin( angle) );
			return p ;
		}
		/// <summary>
		/// Return the interset point of between Arc of Pie and Line (center and start of Pie)
		/// </summary>
		/// <param name="start">true:return point of start angle, false: return point of end angle </param>
		/// <returns>PointF object</returns>

		protected PointF PointInArc(bool start)
		{
			// True gives the arc end at the start angle, false the end at start plus sweep.
			// Example: centre (0,0), radius 10, start 30, sweep 60, false gives an angle of 90 and
			// about (0, 10).
			PointF p  = new PointF(0,0);
			double angle = 0;
			if( start) 
				angle = Math.PI / 180 * this.start;
			else
				angle = Math.PI / 180 * (this.start + sweepAngle );
			p.X = (float) (this.location.X + radius * Math.Cos( angle) );
			p.Y = (float) (this.location.Y + radius * Math.Sin( angle) );
			return p ;
		}
		/// <summary>
		/// Return the interset point of between Arc of Pie and Line (center and start of Pie)
		/// </summary>
		/// <param name="sweep">sweep angle of Pie</param>
		/// <returns>PointF object</returns>
		protected PointF PointInArc(int sweep)
		{
			PointF p  = new PointF(0,0);
			double angle = 0;

			// The sweep is added to this slice's start, so a sweep of 0 returns the same point as
			// PointInArc(true).
			angle = Math.PI / 180 * (this.start + sweep );
			p.X =(float) (this.location.X + radius * Math.Cos( angle) );
			p.Y = (float)( this.location.Y + radius * Math.Sin( angle) );
			return p ;
		}
		/// <summary>
		/// Return the interset point of between Arc of Pie and Line (center and start of Pie)
		/// </summary>
		/// <param name="start">start angle of Pie</param>
		/// <param name="sweep">sweep angle of Pie</param>
		/// <returns>PointF object</returns>
		protected PointF PointInArc(float start, float sweep)
		{
			PointF p  = new PointF(0,0);
			double angle = 0;

			// The slice's own start angle is ignored here. Only the centre and radius come from
			// the slice, so any angle on this circle can be located.
			angle = Math.PI / 180 * (start + sweep );
			p.X = (float)(this.location.X + radius * Math.Cos( angle) );
			p.Y = (float)(this.location.Y + radius * Math.Sin( angle) );
			return p ;
		}
		#endregion
		#region Event
		/// <summary>
		/// If changed of property value then invoked
		/// </summary>
		public event EventHandler StyleChanged
		{
			add
			{
				// Adding the same handler twice makes it run twice, and removing a handler that
				// was never added changes nothing.
				StyleChangedEvent = (EventHandler)System.Delegate.Combine(StyleChangedEvent, value);
			}
			remove
			{
				StyleChangedEvent = (EventHandler)System.Delegate.Remove(StyleChangedEvent, value);
			}
		}

		/// <summary>
		/// Invoked StyleChanged event
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnStyleChanged( EventArgs e)
		{
			// Handlers run synchronously, in the order they were added, before the setter that
			// raised the event returns.
			if( this.StyleChangedEvent != null )
			{
				StyleChangedEvent( this, e );
			}
		}
		#endregion
	}
}
