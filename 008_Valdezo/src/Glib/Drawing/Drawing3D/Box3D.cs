namespace Valdezo.Glib.Drawing.Drawing3D
{
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;

	public class Box3D
	{
		#region Private Variables And Objects
			private float	x1, y1, z1;
			private float	x2, y2, z2;
		#endregion

		#region Constructor
			public Box3D()
			{}

			public Box3D(Point3DF location,
				float width,
				float height,
				float deep)
			{
				x1 = location.X;
				y1 = location.Y;
				z1 = location.Z;
				Width = width;
				Height = height;
				Deep = deep;
			}
		#endregion

		#region Properties
			public Point3DF Location
			{
				get
				{return new Point3DF(x1,y1,z1);}
				set
				{x1 = value.X;
				 y1 = value.Y;
				 z1 = value.Z;}
			}

			/// <summary>
			/// Returns the width between Left and Right
			/// </summary>
			public float Width
			{
				get { return x2 - x1; }
				set { x2 = x1 + value; }
			}
			
			/// <summary>
			/// Returns the height between Top and Bottom
			/// </summary>
			public float Height
			{
				get { return y2 - y1; }
				set { y2 = y1 + value; }
			}

			public float Deep
			{
				get { return z2 - z1; }
				set { z2 = z1 + value;}
			}

			/// <summary>
			/// Return the Left Value
			/// </summary>
			public float Left
			{
				get {return x1;}
				set {x1 = value;}
			}

			/// <summary>
			/// Return the Top Value
			/// </summary>
			public float Top
			{
				get {return y1;}
				set {y1 = value;}
			}	

			/// <summary>
			/// Return the Front Value
			/// </summary>
			public float Front
			{
				get {return z1;}
				set {z1 = value;}
			}

			/// <summary>
			/// Return the Rigth Value
			/// </summary>
			public float Right
			{
				get {return x2;}
				set {x2 = value;}
			}

			/// <summary>
			/// Return the Bottom Value
			/// </summary>
			public float Bottom
			{
				get {return y2;}
				set {y2 = value;}
			}
			
			public float Behind
			{
				get { return z2;}
				set { z2 = value;}
			} 
		#endregion
		public override string ToString()
		{
			return "{"+x1+", "+y1+", "+z1+", " + Width.ToString()+", "+Height.ToString()+", "+Deep.ToString()+"}";  
		}
	}
}
