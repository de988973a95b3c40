/*
 * Maps 3D points to screen pixels and draws Object3D meshes with flat shading. MoveTo runs every
 * conversion: optional rescale into internalBound, optional recentering, conversion from
 * Coordinate to Cartesian, the Transform matrix, then W2S, which projects and scales by nPixel
 * into the viewport. nPixel is recomputed whenever ViewportBound or WorldBound is set, so InitView
 * or SetWorld3DBound must run before points are mapped. DrawObject3D and GetObject3DPath build
 * closed polygons per face and let NormalVector decide shading and which faces to keep.
 */
namespace Valdezo.Glib.Drawing.Drawing3D{
	using System;
	using System.Drawing; 
	using System.Drawing.Text;
	using System.Drawing.Drawing2D;
	using Valdezo.Glib.Drawing; 
	public class Graphics3D : Plot
	{
		Rectangle		viewportBound;
		RectangleF		worldBound;
		RectangleF		clipBound;
		
		private PointF		projectCenter;
		private SizeF		projectSize;

		private Vector3D	view;
		private Vector3D	light;

		/// <summary>
		/// Pixels per world unit on each axis; a viewport 400 wide over a world 80 wide gives 5.
		/// </summary>
		private SizeF		nPixel;
		private Matrix3D	transform;
		private Coordinate	coordinate;
		private Projection	projection;
		/// <summary>
		/// Data extent set by SetWorld3DBound; MoveTo rescales it into internalBound when fixBound
		/// is on, or centers on it otherwise.
		/// </summary>
		private Box3D		world3DBound;
		private bool		complexType;
		private bool		movetoCenter = true;
		private Box3D		internalBound;
		private bool		fixBound;

		/// <summary>
		/// The eye looks along -z. Viewport and world bounds are left unset; only the Rectangle
		/// constructor runs InitView.
		/// </summary>
		public Graphics3D():base()
		{
			this.view		= new Vector3D(0.0f, 0.0f, -1.0f);
			light			= new Vector3D(-10.0f, 0.0f, -10.0f);
			world3DBound	= new Box3D();

			this.internalBound = new Box3D(new Point3DF(-2.0f, -2.0f, -2.0f), 4.0f, 4.0f, 4.0f);
		}
		public Graphics3D(Rectangle bound):this()
		{
			InitView(bound);
		}
		public bool FixBound	
		{
			get { return this.fixBound; }
			set { fixBound = value;		}
		}
		public bool ComplexType	
		{
			get { return this.complexType; }
			set { complexType = value;		}
		}
		public bool MoveToCenter	
		{
			get { return this.movetoCenter; }
			set { movetoCenter = value;		}
		}
		public Vector3D Eye
		{
			get { return this.view; }
			set { this.view = value;}
		}
		public Vector3D Light	
		{
			get { return this.light; }
			set { this.light = value;}
		}		
		public override Rectangle ViewportBound 
		{
			get { return this.viewportBound; }
			set 
			{ 
				viewportBound = value;
				nPixel = new SizeF((float)(value.Width / this.WorldBound.Width), (float)(value.Height / this.WorldBound.Height));
			}
		}		
		public override RectangleF WorldBound 
		{
			get { return this.worldBound; }
			set
			{
				// Both bound setters recompute nPixel, so they can be set in either order.
				nPixel = new SizeF((float)(this.ViewportBound.Width / value.Width),(float)( this.ViewportBound.Height / value.Height));
				this.worldBound = value;
			}
		}
		internal Box3D InternalWorld3DBound	
		{
			get { return this.internalBound; }
			set { internalBound = value;		}
		}
		public	Box3D World3DBound	
		{
			get { return this.world3DBound; }
			set { world3DBound = value;		}
		}
		public override RectangleF ClipBound 
		{
			get { return this.clipBound; }
			set 
			{ 
				clipBound = value; 
			}
		}
		public Projection View	
		{
			get { return this.projection; }
			set { projection = value;		}
		}
		public Matrix3D Transform	
		{
			get { return this.transform; }
			set { transform = value;		}
		}
		public Coordinate Coordinate	
		{
			get { return this.coordinate; }
			set { coordinate = value;		}
		}
		#region	Display Procedure...
		private void InitView(Rectangle bound)
		{
			this.Coordinate		= Coordinate.Cartesian;
			this.worldBound		= new RectangleF(0.0f,0.0f,1.0f,1.0f);
			this.projectCenter	= new PointF(0.5f,0.5f);
			this.projectSize	= new SizeF(0.5f,0.5f);
			this.Viewport(0.0d,1.0d,0.0d,1.0d, bound);
		}
		/// <summary>
		/// Fractions must lie in [0,1] with max above min. Rectangle takes width and height as its
		/// last two arguments, so a 401-pixel bound with fractions 0..1 gives width 400.
		/// </summary>
		private void Viewport(double xFractionMin, double xFractionMax, double yFractionMin, double yFractionMax, Rectangle bound)
		{
			if (xFractionMin<0 || 
				xFractionMax>1 || 
				yFractionMin<0 || 
				yFractionMax>1 ||
				xFractionMax<=xFractionMin || 
				yFractionMax<=yFractionMin )
			{
				throw new Exception(" False ");
			}
			this.ViewportBound = new Rectangle(Convert.ToInt32(xFractionMin * (bound.Width-1)), 
				Convert.ToInt32(yFractionMin * (bound.Height - 1)),
				Convert.ToInt32(xFractionMax * (bound.Width -1)),
				Convert.ToInt32(yFractionMax * (bound.Height -1)) );

			nPixel = new SizeF((float)(this.ViewportBound.Width / this.WorldBound.Width), (float)(this.ViewportBound.Height / this.WorldBound.Height));
		}
		#endregion
		
		#region Transform Procedure...
		/// <summary>
		/// Offsets from the WorldBound origin are scaled by nPixel and added to the viewport's
		/// top-left; y is not flipped, so larger world y lands lower on screen.
		/// </summary>
		private Point W2S(Vector3D v)
		{
			Vector3D u = Project(v, this.View);
			int n;
			int m;
			// Convert.ToInt32 rounds and throws on values outside int range; the catch retries
			// with a plain cast, which truncates.
			try 
			{
				 n = Convert.ToInt32(nPixel.Width  * (u.X - WorldBound.X));
				 m = Convert.ToInt32(nPixel.Height * (u.Y - WorldBound.Y));
			}
			catch
			{
				n = (int)(nPixel.Width  * (u.X - WorldBound.X));
				m = (int)(nPixel.Height * (u.Y - WorldBound.Y));
			}
			return new Point(viewportBound.Left + n, viewportBound.Top + m);
		}
		/// <summary>
		/// Only Perspective is handled; any other value returns the default vector. x and y are
		/// scaled by 1/(1 - f/2) with f = 0.5*exp(-0.5x^2 - 0.5y^2), so the factor runs from 1 far
		/// out to 4/3 at the origin. The result is offset by projectCenter, and z is ignored.
		/// </summary>
		private Vector3D Project(Vector3D u, Projection view)
		{
			Vector3D v = new Vector3D();
			float z;
			switch(view)
			{
				case	Projection.Perspective:
					{
						z = 1 / (1 - FalseProjection(u.X, u.Y, 0.5f, 0.5f)/2);
						v.X = projectCenter.X + u.X * z;
						v.Y = projectCenter.Y + u.Y * z;
					}
					break;
			}
			return v;
		}
		private float FalseProjection(float x, float y, float a, float b)
		{
			return (float)(0.5 * Math.Exp(-a * Math.Pow(x,2) - b * Math.Pow(y,2)));
		}
		/// <summary>
		/// Divides by depth, and a point at z = 0 maps to projectCenter.
		/// </summary>
		private PointF ProjectPointF(Vector3D u, Projection view)
		{
			PointF s = new PointF(0,0);
			switch(view)
			{
				case	Projection.Perspective:
					if(u.Z == 0)	// 是否 zero
					{
						s.X = projectCenter.X;
						s.Y = projectCenter.Y;
					}
					else
					{
						s.X = projectCenter.X + projectSize.Width  * u.X / u.Z;
						s.Y = projectCenter.Y + projectSize.Height * u.Y / u.Z;
					}
					break;
			}
			return s;
		}
		/// <summary>
		/// The normal comes from the edges leaving vertex Edges[0] after Transform. d is the
		/// absolute cosine between normal and Light, and each channel becomes c/2 + c*d/2; red 200
		/// at d 0.5 gives 150. Alpha is kept. With complexType, faces whose normal points along Eye
		/// are rejected; otherwise every face is accepted.
		/// </summary>
		private bool NormalVector(Face face, Object3D o3D, ref Color retColor)
		{
			Vector3D	v0,v1,v2,n;
			Color		color;

			if(face.FaceColor != Color.Transparent) color = face.FaceColor;
			else color = o3D.FillColor;

			v0 = o3D.Vertices[face.Edges[1]];
			v1 = o3D.Vertices[face.Edges[0]];
			v2 = o3D.Vertices[face.Edges[face.Edges.Length-1]];

			v0	= v0.TransformVector3D(Transform);
			v1	= v1.TransformVector3D(Transform);
			v2	= v2.TransformVector3D(Transform);

			v2.Sub(v1);
			v0.Sub(v1);
			n	= Vector3D.Cross(v0, v2);
			n.Normalize();

			float d		= Math.Abs(n.Dot(Light)) / ((Light.Magnitude() * n.Magnitude())); 
			int r		= color.R;
			int g		= color.G;
			int b		= color.B;
			int a		= color.A;

			r			= (int)(r/ 2 + r * d / 2);
			g			= (int)(g/ 2 + g * d / 2);
			b			= (int)(b/ 2 + b * d / 2);

			retColor	= Color.FromArgb(a,r,g,b);
			if(this.complexType)
			{
				if( n.Dot(Eye) <= 0) return true;
				else return false;
			}
			else return true;
		}
		private Vector3D KeepCenter(Vector3D v)
		{
			if(!this.fixBound)
			{
				v.X -= (world3DBound.Left + world3DBound.Right ) * 0.5f;
				v.Y -= (world3DBound.Top + world3DBound.Bottom) * 0.5f;
				v.Z -= (world3DBound.Front + world3DBound.Behind) * 0.5f;
			}
			else 
			{
				v.X -= (this.internalBound.Left + internalBound.Right ) * 0.5f;
				v.Y -= (this.internalBound.Top  + internalBound.Bottom) * 0.5f;
				v.Z -= (this.internalBound.Front + internalBound.Behind) * 0.5f;
			}
			return v;
		}
		/// <summary>
		/// Maps each axis linearly; world x 0..100 into -2..2 sends 50 to 0.
		/// </summary>
		private	Vector3D World2FixBound(Vector3D v)
		{
			float x = this.internalBound.Left + (v.X - world3DBound.Left ) * (internalBound.Right - internalBound.Left) /  (world3DBound.Right - world3DBound.Left);
			float y = this.internalBound.Top  + (v.Y - world3DBound.Top ) * (internalBound.Bottom - internalBound.Top ) /  (world3DBound.Bottom - world3DBound.Top);
			float z = this.internalBound.Front + (v.Z - world3DBound.Front ) * (internalBound.Behind - internalBound.Front) /  (world3DBound.Behind - world3DBound.Front);
			return new Vector3D(x,y,z);
		}
		/// <summary>
		/// Rescaling comes before centering because, with fixBound on, KeepCenter centers on
		/// internalBound.
		/// </summary>
		private Point MoveTo(Vector3D v)
		{
			if(this.fixBound)		v = World2FixBound(v);
			if(this.MoveToCenter)	v = KeepCenter(v);

			v  = GraphicsUtil.ToCartesian(this.Coordinate, v);
			v  = v.TransformVector3D(this.Transform);
			return W2S(v);
		}
		#endregion
		/// <summary>
		/// WorldBound becomes a square of side 80 when the largest extent reaches 100, and side 50
		/// otherwise. internalBound is chosen by comparing the extents; with equal x and z it
		/// becomes a 10-unit cube at the origin.
		/// </summary>
		public void SetWorld3DBound(float xmin, float xmax, float ymin, float ymax, float zmin, float zmax)
		{
			world3DBound.Left	= xmin;
			world3DBound.Right	= xmax;
			world3DBound.Top	= ymin;
			world3DBound.Front	= zmin;
			world3DBound.Bottom = ymax;
			world3DBound.Behind = zmax;

			float x = xmax - xmin;
			float z = zmax - zmin;
			float y = ymax - ymin;

			float d  = Math.Max(Math.Max(x,y),z);
			if(d >= 100.0f)
				this.WorldBound = new RectangleF(-40,-40, 80, 80);
			else
				this.WorldBound = new RectangleF(-25,-25, 50, 50);
			if( x > z)		
				this.internalBound = new Box3D(new Point3DF(xmin, ymin, zmin), Math.Max(z,y), y, z);	
			else if(x == y && y == z || (x ==z))
				this.internalBound = new Box3D(new Point3DF(0.0f,0.0f,0.0f), 10.0f, 10.0f, 10.0f);	
			else		this.internalBound = new Box3D(new Point3DF(xmin, ymin, 0.0f),x,y, Math.Max(x,y));	
		}
		#region	Primitive Drawing
		public void DrawObject3D(Graphics g, Object3D o3D, bool wireframe, bool samecolor)
		{
			this.DrawObject3D(g ,o3D, wireframe, samecolor, false);
		}
		public void DrawObject3D(Graphics g, Object3D o3D, bool wireframe)
		{
			this.DrawObject3D(g,o3D,wireframe,true, true);
		}
		public void DrawObject3D(Graphics g, Object3D o3D)
		{
			this.DrawObject3D(g,o3D,false);
		}
		/// <summary>
		/// Returns at once when there are no faces. Each polygon repeats its first vertex to close
		/// the outline, and the buffer is reused while faces share an edge count. Filled mode draws
		/// only the faces NormalVector accepts, with shaded color. Wireframe draws every face's
		/// outline with unshaded color.
		/// </summary>
		public void DrawObject3D(Graphics g, Object3D o3D, bool wireframe, bool samecolor, bool outline)
		{

			if(o3D.Faces.Length == 0) return;
			PointF[] p  = new PointF[o3D.Faces[0].Edges.Length + 1];
			Pen		pen = new Pen(o3D.EdgeColor);
			SolidBrush	solidBrush = new SolidBrush(o3D.FillColor);

			Color	color = Color.Black;
			foreach(Face face in o3D.Faces)
			{
				if(p.Length != face.Edges.Length + 1) p  = new PointF[face.Edges.Length + 1];
				for(int i=0; i<face.Edges.Length; i++)
				{
					p[i] = (PointF)MoveTo(o3D.Vertices[face.Edges[i]]);
				}
				p[face.Edges.Length] = (PointF)MoveTo(o3D.Vertices[face.Edges[0]]);

				//		Face Convert Color	
				if(face.FaceColor != Color.Transparent) color = face.FaceColor;
				else color = o3D.FillColor;

				if(!wireframe)
				{
					if(NormalVector(face, o3D, ref color)) 
					{
						solidBrush.Color= color;
						if(samecolor)	
							pen.Color = o3D.EdgeColor;
						else
							pen.Color = solidBrush.Color;

						if(outline) g.DrawLines(pen,p);
						g.FillPolygon(solidBrush, p);

					}

				}
				else
				{
					if(samecolor)	
						pen.Color = o3D.EdgeColor;
					else
						pen.Color = color;

					g.DrawLines(pen,p);
				}
			}

			p=null;
			solidBrush.Dispose();
			pen.Dispose();
		}
		/// <summary>
		/// Adds every face NormalVector accepts to one winding-filled path; Faces[0] sizes the
		/// first buffer.
		/// </summary>
		public System.Drawing.Drawing2D.GraphicsPath GetObject3DPath(Object3D o3D)
		{
			GraphicsPath	graphicspath = new GraphicsPath(FillMode.Winding);
			PointF[]		p  = new PointF[o3D.Faces[0].Edges.Length + 1];
			Color	color = Color.Black;
			foreach(Face face in o3D.Faces)
			{
				if(p.Length != face.Edges.Length + 1) p  = new PointF[face.Edges.Length + 1];
				for(int i=0; i<face.Edges.Length; i++)
				{
					p[i] = (PointF)MoveTo(o3D.Vertices[face.Edges[i]]);
				}
				p[face.Edges.Length] = (PointF)MoveTo(o3D.Vertices[face.Edges[0]]);

				if(NormalVector(face, o3D, ref color)) 
				{
					graphicspath.AddPolygon(p);
				}

			}
			return graphicspath;
		}
		public void DrawString3D(Graphics g, Point3DF start, string text, Font font, Color forecolor, StringFormat format)
		{
			Point p = MoveTo(new Vector3D(start));
			Brush brush = new SolidBrush(forecolor);
			g.DrawString(text, font, brush, p, format);
			brush.Dispose();
		}

		/// <summary>
		/// Leaves Coordinate set to Cartesian and anti-aliasing on g. Draws Z red, X green and Y
		/// blue from -1 to 1, with the arrow and name at the +1 end.
		/// </summary>
		internal void DrawUnitAxis(Graphics g)
		{
			Coordinate =  Drawing.Drawing3D.Coordinate.Cartesian;
			Point p1 = new Point(0,0);
			Point p2 = new Point(0,0);
			Pen pen	 = new Pen(Color.Black, 1.0f);
			Font font = new Font("Tahoma",8);
			pen.StartCap = LineCap.Flat;
			pen.EndCap	 = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			pen.Color = Color.Red;
			p1		 = MoveTo(new Vector3D(0,0.0f,-1));
			p2		 = MoveTo(new Vector3D(0,0.0f,1));
			g.DrawLine(pen, p1, p2);
			g.DrawString(" Z ", font, Brushes.Black, p2);
			pen.Color = Color.Green;
			p1			 = MoveTo(new Vector3D(-1,0,0));
			p2			 = MoveTo(new Vector3D(1,0,0));
			g.DrawLine(pen, p1, p2);
			g.DrawString(" X ", font, Brushes.Black, p2);
			pen.Color = Color.Blue;
			p1			 = MoveTo(new Vector3D(0,-1,0));
			p2			 = MoveTo(new Vector3D(0,1,0));
			g.DrawLine(pen, p1, p2);
			g.DrawString(" Y ", font, Brushes.Black, p2);
			font.Dispose();
			pen.Dispose();
		}
		#endregion

		public Point World2Screen(Point3DF pt) 
		{
			return this.MoveTo(new Vector3D(pt.X, pt.Y, pt.Z));
		}
		/// <summary>
		/// Plane points are placed at z = 0.
		/// </summary>
		public override Point World2Screen(PointF pt) 
		{
			return this.MoveTo(new Vector3D(pt.X, pt.Y, 0.0f));
		}
		/// <summary>
		/// visible is left as passed.
		/// </summary>
		public Point World2Screen(PointF pt, ref bool visible) 
		{
			return this.MoveTo(new Vector3D(pt.X, pt.Y, 0.0f));
		}
		public override Point World2Screen(float x, float y) 
		{
			return this.World2Screen(new PointF(x,y));
		}
		public Point World2Screen(float x, float y, float z)
		{
			return this.MoveTo(new Vector3D(x,y, z));
		}
		public override string ToString()
		{
			return "World Bound : " + world3DBound.ToString() + "\n ViewportBound : " + this.ViewportBound.ToString();
		}

	}
}
