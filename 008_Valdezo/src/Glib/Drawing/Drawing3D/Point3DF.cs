using System.Drawing;

namespace Valdezo.Glib.Drawing.Drawing3D
{
	/// <summary>
	/// Struct Point3DF.
	/// </summary>
	/// <remarks>
	/// 我们可以这样认为，一个三维的坐标点其实也可以分解为两个二维坐标点，并且三维坐标点的二维部分就是他的前视图坐标点，
	/// 而他的立体坐标点就是它映射到坐标上看到的二维坐标点。Point3D 的 ToPoint2D()方法就是用来提取𣲗维坐标中的二维坐标点部分
	/// 也就是它在X,Y 坐标系中的坐标。
	/// </remarks>
	public struct Point3DF
	{
		/// <summary>
		/// An empty Point3D structure.
		/// </summary> 
		public static readonly Point3DF Empty = new Point3DF();
		
		private float x;
		private float y;
		private float z;

		// Constructors

		///<summary>
		/// Initializes a new instance of the <see cref="Point3DF"/> structure 
		/// with the variables you will supply.
		///</summary>
		public Point3DF(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		#region props

		/// <summary>
		/// The X member of a point.
		/// </summary>
		public float X
		{
			get
			{
				return(x);
			}
			set
			{
				x = value;
			}
		}

		/// <summary>
		/// The Y member of a point.
		/// </summary>
		public float Y
		{
			get
			{
				return(y);
			}
			set
			{
				y = value;
			}
		}

		/// <summary>
		/// The Z member of a point.
		/// </summary>
		public float Z
		{
			get
			{
				return z;
			}
			set
			{
				z = value;
			}
		}

		/// <summary>
		/// True if X, Y and Z are all equal to zero.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return ((x == 0 && y == 0 && z == 0));
			}
		}

		#endregion

		#region Represent method
		/// <summary>
		/// Returns the string representation of this point.
		/// </summary>
		/// <returns> A <see cref="string"/> that represents the current <see cref="Point3DF"/> </returns>
		/// <filterpriority>1</filterpriority>
		public string ToString()
		{
			string[] values = new string[] {
				"{X=", x.ToString(), ",Y=", y.ToString(), ",Z=", z.ToString(), "}"
			};

			return string.Concat(values);
		}

		#endregion

		#region methods

		/// <summary>
		/// Translates this point by the specified point.
		/// </summary>
		/// <param name="dx"> the amount to translate X corodinate.</param>
		/// <param name="dy"> the amount to translate Y corodinate.</param>
		/// <param name="dz"> the amount to translate Z corodinate.</param>
		/// <overloads>
		/// Adjusts the location of this point by the specified amount.
		/// </overloads>
		public void Offset(float dx, float dy, float dz) 
		{
			x += dx;
			y += dy;
			z += dz;
		}
		/// <summary>
		/// Tests whether two objects are equivalent.
		/// </summary>
		/// <param name="obj"> the object to be test.</param>
		public bool Equals(object obj)
		{
			if(obj == null)
				return false;
			Point3DF point = (Point3DF)obj;
			return x == point.X && 
				y == point.Y && 
				z == point.Z;
		}

		/// <summary>
		/// Extracts the two-dimensional point part from this <see cref="Point3DF"/> structure.
		/// </summary>
		/// <returns> the <see cref="PointF"/> </returns>
		public PointF ToPoint2D()
		{
			return new PointF(x, this.Y);
		}
		#endregion
	}
}
