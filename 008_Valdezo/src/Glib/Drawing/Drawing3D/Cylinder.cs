/*
 * Builds a closed cylinder mesh: a ring of vertices at the base and another at the top, a cap face
 * for each ring, and a four-sided face between neighbouring ring points.
 */
using System;
using System.Drawing.Drawing2D;

namespace Valdezo.Glib.Drawing.Drawing3D
{
	/// <summary>
	/// Summary description for Cylinder.
	/// </summary>
	public class Cylinder:Object3D
	{
		public Cylinder()
		{
			MakeCylinder(new Point3DF(0,0,0),1,1,90);
		}

		public Cylinder(Point3DF center, float height, float radius, int step)
		{
			MakeCylinder(center,height,radius,step);
		}

		public void MakeCylinder(Point3DF center, float height, float radius, int step)
		{
			//            step-1-----(+2)
			//
			//       height|3...2...1...0
			//
			//           0-----(+1)-----step
			//
			int verticeGroup = (360/step)+1;

			int nIndex=0;
			// u runs from 0 to 360 inclusive, so each ring has 360/step+1 points; step 90 gives 0,
			// 90, 180, 270 and 360, and the last point repeats the first.
			vertices = new Vector3D[2*verticeGroup];

			for( int u=0; u<=360; u+=step)
			{
				vertices[nIndex++] = MakeUVCylinder(center,u,0,radius,0);
			}

			for( int u=0; u<=360; u+=step)
			{
				vertices[nIndex++] = MakeUVCylinder(center,u,height,radius,0);
			}

			int[] indices = new int[verticeGroup-1];
			faces = new Face[1+verticeGroup];

			for(int i=0;i<verticeGroup-1;i++)
			{
				indices[verticeGroup-2-i] = i;
			}
			// Caps skip the repeated point; for step 90 the base cap is 3,2,1,0 and the top cap is
			// 6,7,8,9, which are opposite windings.
			faces[0] = new Face(this.fillcolor, indices);


			for(int i=0;i<verticeGroup-1;i++)
			{
				indices[verticeGroup-2-i] = vertices.Length-1-i;
			}
			faces[1] = new Face(this.fillcolor, indices);


			for(int i=0;i<verticeGroup-1;i++)
			{
				// Quad i joins base points i and i+1 with the top points above them, e.g. 0,1,6,5.
				faces[2+i] = new Face(this.fillcolor, new int[]{i,i+1,verticeGroup+i+1,verticeGroup+i});
			}			
		}

		private Vector3D MakeUVCylinder(Point3DF center, float u, float v, float radius, float generator)
		{
			float x = (float)(center.X+(radius * Math.Cos(GraphicsUtil.ToRadians(u))));
			float y = (float)(center.Y+(radius * (Math.Sin(GraphicsUtil.ToRadians(u))+v * Math.Sin(GraphicsUtil.ToRadians(generator)))));
			float z = (float)(center.Z+(v * Math.Cos(GraphicsUtil.ToRadians(generator))));

			return new Vector3D(x,y,z);
		}
	}
}
