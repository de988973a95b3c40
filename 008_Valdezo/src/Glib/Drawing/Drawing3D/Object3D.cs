/*
 * Holds the shared geometry of a 3D shape: a center, a vertex array and faces whose index lists
 * point into that array. Cube fills these from a Box3D, with eight corners, six four-sided faces
 * and the box midpoint as center. Surfaces adds nothing to the base state.
 */
namespace Valdezo.Glib.Drawing.Drawing3D
{
	using System.Drawing;

	/// <summary>
	///    Base class for 3D objects. 
	/// </summary>
	public abstract class Object3D
	{
		
		protected Point3DF center;
		protected Vector3D[] vertices;
		protected Face[]   faces;
		protected Color fillcolor;
		protected Color edgecolor;

		public Object3D()			
		{
			this.FillColor = Color.Transparent;
			this.EdgeColor = Color.Gray;
		}
		public Point3DF Center
		{
			get{ return center;}
			set{ center = value;}
		}
		public Vector3D[] Vertices
		{
			get{ return vertices;}
			set{ vertices = value;}
		}
		public Color FillColor
		{
			get{ return fillcolor;	}
			set{ fillcolor = value;	}
		}
		public Color EdgeColor
		{
			get{ return edgecolor;	}
			set{ edgecolor = value;	}
		}
		public Face[]   Faces
		{
			get{ return faces; }
			set{ faces = value; }
		}
	}

	public class Surfaces:Object3D
	{
		public Surfaces()
		{
			
		}
	}

	public class Cube : Object3D
	{
		public Cube()
		{
			MakeCube (new Box3D (new Point3DF (-1, -1, 1), 2, 2, -2));
		}
		public Cube(Box3D bound3D)
		{
			MakeCube (bound3D);
		}
		
		/// <summary>
		/// Vertices 0-3 lie on the Front plane and 4-7 repeat the same corners on the Behind plane,
		/// so index i+4 is the rear copy of i; the face index lists rely on this layout.
		/// </summary>
		void MakeCube (Box3D bound3D)
		{
			faces = new Face[6];
			// Each face takes fillcolor as it is now, already Transparent from the base
			// constructor; Color is a value type, so setting FillColor later leaves these faces
			// unchanged.
			faces[0] = new Face (fillcolor, 4, 7, 6, 5);
			faces[1] = new Face (fillcolor, 0, 1, 2, 3);
			faces[2] = new Face (fillcolor, 3, 2, 6, 7);
			faces[3] = new Face (fillcolor, 4, 5, 1, 0);
			faces[4] = new Face (fillcolor, 0, 3, 7, 4);
			faces[5] = new Face (fillcolor, 5, 6, 2, 1);
			
			vertices
				= new Vector3D[8];
			vertices[0] = new Vector3D (bound3D.Right, bound3D.Top, bound3D.Front);
			vertices[1] = new Vector3D (bound3D.Left, bound3D.Top, bound3D.Front);
			vertices[2] = new Vector3D (bound3D.Left, bound3D.Bottom, bound3D.Front);
			vertices[3] = new Vector3D (bound3D.Right, bound3D.Bottom, bound3D.Front);
			vertices[4] = new Vector3D (bound3D.Right, bound3D.Top, bound3D.Behind);
			vertices[5] = new Vector3D (bound3D.Left, bound3D.Top, bound3D.Behind);
			vertices[6] = new Vector3D (bound3D.Left, bound3D.Bottom, bound3D.Behind);
			vertices[7] = new Vector3D (bound3D.Right, bound3D.Bottom, bound3D.Behind);
			
			// Each coordinate is the midpoint of the box on that axis, e.g. Left -1 and Right 1
			// give 0.
			center = new Point3DF (
				(bound3D.Left + bound3D.Right)*.5f, 
				(bound3D.Top + bound3D.Bottom)*.5f, 
				(bound3D.Front + bound3D.Behind)*.5f
				);
		}
	}
}
