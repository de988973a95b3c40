/*
 * Builds a six-faced solid from four top corners: copies of them lowered by deep along Y form the
 * bottom, and each face lists four vertex indices. With the defaults the top lies at y=1 and the
 * bottom at y=0.
 */
namespace Valdezo.Glib.Drawing.Drawing3D
{
	public class TriAngle3D : Object3D
	{
		public TriAngle3D()
		{
			MakeTriAngle3D(new Point3DF(0, 1, 0), new Point3DF(0, 1, 1), new Point3DF(2, 1, 2), new Point3DF(2, 1, 0), 1);
		}

		public TriAngle3D(Point3DF p1, Point3DF p2, Point3DF p3, Point3DF p4, float deep)
		{
			MakeTriAngle3D(p1,p2,p3,p4,deep);
		}

		#region Construct
		private void MakeTriAngle3D(Point3DF p1, Point3DF p2, Point3DF p3, Point3DF p4, float deep)
		{
			// Face 0 is the top, face 1 the bottom, and faces 2 to 5 each join one top edge to its
			// lowered copy; every face takes the inherited fillcolor as it stands when this runs.
			faces = new Face[6];
			faces[0] = new Face(fillcolor, new int[] { 0, 1, 2, 3 });
			faces[1] = new Face(fillcolor, new int[] { 4, 5, 6, 7 });
			faces[2] = new Face(fillcolor, new int[] { 0, 3, 7, 4 });
			faces[3] = new Face(fillcolor, new int[] { 1, 5, 4, 0 });
			faces[4] = new Face(fillcolor, new int[] { 1, 2, 6, 5 });
			faces[5] = new Face(fillcolor, new int[] { 2, 3, 7, 6 });

			vertices = new Vector3D[8];
			vertices[0] = new Vector3D(p1);
			vertices[1] = new Vector3D(p2);
			vertices[2] = new Vector3D(p3);
			vertices[3] = new Vector3D(p4);
			vertices[4] = new Vector3D(p1.X, p1.Y - deep, p1.Z);
			vertices[5] = new Vector3D(p2.X, p2.Y - deep, p2.Z);
			vertices[6] = new Vector3D(p3.X, p3.Y - deep, p3.Z);
			vertices[7] = new Vector3D(p4.X, p4.Y - deep, p4.Z);
		}
		#endregion
	}
}
