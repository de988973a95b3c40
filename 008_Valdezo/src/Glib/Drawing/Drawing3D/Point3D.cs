/*
 * A mutable integer point in three dimensions with coordinate equality, a zero test, and three
 * conversions from Point3DF that differ only in how they drop fractions.
 */
using System;

namespace Valdezo.Glib.Drawing.Drawing3D
{
	/// <summary>
	/// Represents an ordered triple of integers that specifies a
	/// point in three-dimensional space.
	/// </summary>
	public struct Point3D
	{
		/// <summary>
		/// Represents a <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/>
		///  structure with its <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D.X"/> and <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D.Y"/>
		/// and <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D.Z"/> properties
		/// set to 0.
		/// </summary>
		public static readonly Point3D Empty;

		/// <summary>
		/// A default Point3D, Empty included, has all three fields at 0.
		/// </summary>
		private int x;
		private int y;
		private int z;

		
		/// <summary>
		/// Initializes a new instance of the <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/> class 
		/// structure using the specified integer values for the X, Y and Z
		/// coordinates.
		/// </summary>
		/// <param name="x">The X coordinate of the <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/>.</param>
		/// <param name="y">The Y coordinate of the <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/>.</param>
		/// <param name="z">The Z coordinate of the <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/>.</param>
		public Point3D(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Gets or sets the x-coordinate of this <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/>.
		/// </summary>
		public int X
		{
			get { return x; }
			set { x = value; }
		}

		/// <summary>
		/// Gets or sets the y-coordinate of this <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/>.
		/// </summary>
		public int Y
		{
			get { return y; }
			set { y = value; }
		}
		
		/// <summary>
		/// Gets or sets the z-coordinate of this <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/>.
		/// </summary>
		public int Z
		{
			get { return z; }
			set { z = value; }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/> is empty or not.
		/// </summary>
		/// <value>
		/// Returns true if X, Y and Z are 0; otherwise, false.
		/// </value>
		public bool IsEmpty 
		{
			// Only the origin reports empty, so this matches Empty and any default value.
			get { return x == 0 && y == 0 && z == 0; }
		}
		/// <summary>
		/// Converts this <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/> to a human readable string.
		/// </summary>
		/// <returns>A string that represents this <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/>.</returns>
		public string ToString()
		{
			// Example: (1, -2, 3) gives {X=1,Y=-2,Z=3}.
			return "{X=" + x.ToString() + ",Y=" + y.ToString() + ",Z=" + z.ToString() + "}";
		}

		/// <summary>
		/// Translates this <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/> by the specified amount.
		/// </summary>
		/// <param name="dx">The amount to move this <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/> horizontally.</param>
		/// <param name="dy">The amount to move this <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/> vertically.</param>
		/// <param name="dz">The amount to move this <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/> in depth.</param>
		public void Offset(int dx, int dy, int dz)
		{
			// Because this is a struct, Offset changes only the copy it is called on; calling it
			// on a value returned by a property leaves the stored point unchanged.
			x += dx;
			y += dy;
			z += dz;
		}

		/// <summary>
		/// Tests to see whether the specified object is a <see cref="Valdezo.Glib.Drawing.Drawing3D.Point3D"/> 
		/// with the same values for X, Y and Z. 
		/// </summary>
		/// <param name="obj">The object to test.</param>
		/// <returns>
		/// Returns true if the specified object has the same values for X, Y and Z; otherwise, returns false.
		/// </returns>
		public bool Equals(object obj)
		{
			// Null or any object that is not a Point3D returns false; a boxed Point3D is compared
			// by its three coordinates.
			if (!(obj is Point3D)) return false;
			Point3D p = (Point3D)obj;
			return x == p.X && y == p.Y && z == p.Z;
		}


		/// <summary>
		/// Rounds each axis up toward positive infinity: (1.2, -1.7, 2.5) becomes (2, -1, 3).
		/// </summary>
		public static Point3D Ceiling(Point3DF value)
		{
			return new Point3D((int)System.Math.Ceiling(value.X),
				(int)System.Math.Ceiling(value.Y),(int)System.Math.Ceiling(value.Z));
		}

		/// <summary>
		/// Math.Round sends halves to the nearest even integer: (1.2, -1.7, 2.5) becomes (1, -2,
		/// 2).
		/// </summary>
		public static Point3D Round(Point3DF value)
		{
			return new Point3D((int)System.Math.Round(value.X),
				(int)System.Math.Round(value.Y),(int)System.Math.Round(value.Z));
		}

		/// <summary>
		/// The int cast drops the fraction toward zero: (1.2, -1.7, 2.5) becomes (1, -1, 2).
		/// </summary>
		public static Point3D Truncated(Point3DF value)
		{
			return new Point3D((int)value.X,
				(int)value.Y,(int)value.Z);
		}
	}
}
