/*
 * Builds a 3D line shape as a single four-corner face whose corners mix the start and finish
 * coordinates. It also sets the shape's center to the midpoint of the two points.
 */
using System.Windows.Forms;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing3D;

namespace Valdezo.Glib.Drawing.Drawing3D
{
    /// <summary>
    /// Represent the 3 dimentional line with width.
    /// </summary>
    public class Line3D : Object3D
    {

        public Line3D()
        {
            // The default line runs two units along Z from the origin.
            MakeLine3D(new Point3DF(0f, 0f, 0f), new Point3DF(0f, 0f, 2f),0.1f);
        }
        public Line3D(Point3DF start, Point3DF finish, float width)
        {
            MakeLine3D(start, finish, width);
        }
        void MakeLine3D(Point3DF start, Point3DF finish, float width)
        {
            faces = new Face[1];
            this.faces[0] = new Face(this.fillcolor, 0, 1, 2,3);

            vertices = new Vector3D[8];
            vertices[0] = new Vector3D(finish.X, finish.Y, finish.Z);
            vertices[1] = new Vector3D(finish.X, start.Y, finish.Z);
            vertices[2] = new Vector3D(start.X, start.Y, start.Z);
            vertices[3] = new Vector3D(start.X, finish.Y, start.Z);

            // Takes the midpoint on each axis, so start (0,0,0) and finish (0,0,2) give a center
            // of (0,0,1).
            center = new Point3DF((finish.X + start.X) / 2.0f, (finish.Y + start.Y) / 2.0f, (finish.Z + start.Z) / 2.0f);
        }

 
     }
}
