/*
 * Builds a sphere mesh as an Object3D. Its vertices lie on 18 longitude columns 20 degrees apart,
 * each with 10 latitude rows running from pole to pole, and four-corner faces join neighbouring
 * columns.
 */
using System;
using System.Drawing;


namespace Valdezo.Glib.Drawing.Drawing3D {
    public class Sphere : Object3D {
		public Sphere() {
			MakeSphere3D(new Point3DF(0.0f,0.0f,0.0f),5.0f);
		}

		public Sphere(Point3DF center, float radius) {
			MakeSphere3D(center,radius);
		}

		private void MakeSphere3D(Point3DF center, float radius) {
			int tess0 = 10;
			int tess1 = 18;	
			float gap0 = 180/(tess0-1);
			float gap1 = 20;
			vertices = new Vector3D[tess0*tess1];
        
			for(int i=0;i<tess1;i++) {
				for(int j=0;j<tess0;j++) {
					// The vertex index is column*10 + row. The latitude angle runs from 90 to 270
					// degrees, so rows 0 and 9 are the poles at center.Y plus or minus radius.
					vertices[i*tess0 + j] = this.MakeSphere(center, i*gap1, 90+j*gap0, radius);
				}
			}
			int tess2 = tess1 -1;
			faces = new Face[tess2*(tess0-1)];
			for(int x = 0; x < tess2; x++) {
				for(int j=0;j<tess0-1;j++) {
					// The last strip closes the surface by joining column 16 back to column 0.
					if(x == (tess2-1)) {
						if(j==0) {
							faces[x*(tess0-1) + j] = new Face(fillcolor,new int[]{j+1, j, x*tess0 + j, x*tess0 + j + 1});
						} else {
							faces[x*(tess0-1) + j] = new Face(fillcolor, new int[]{x*tess0+j, x*tess0 + j + 1, j + 1, j});
						}
					}else {
						if(j==0) {
							faces[x*(tess0-1) + j] = new Face(Color.Green, new int[]{(x+1)*tess0+j + 1, (x+1)*tess0 + j, x*tess0+j, x*tess0 + j + 1});
						}else {
							faces[x*(tess0-1) + j] = new Face(fillcolor, new int[]{x*tess0+j, x*tess0 + j + 1, (x+1)*tess0+j + 1, (x+1)*tess0 + j});
						}
					}
				}
			}
			this.center = new Point3DF(center.X, center.Y, center.Z);
		}

		private Vector3D MakeSphere(Point3DF center,float u, float v, float radius) {
			// Converts degrees to Cartesian with Y vertical: v sets the height and ring radius,
			// and u sets the direction around Y.
			float x = (float)(center.X + radius*Math.Cos(Valdezo.Glib.Drawing.Drawing3D.GraphicsUtil.ToRadians(v))*Math.Cos(Valdezo.Glib.Drawing.Drawing3D.GraphicsUtil.ToRadians(u)));
			float y = (float)(center.Y + radius*Math.Sin(Valdezo.Glib.Drawing.Drawing3D.GraphicsUtil.ToRadians(v)));
			float z = (float)(center.Z + radius*Math.Cos(Valdezo.Glib.Drawing.Drawing3D.GraphicsUtil.ToRadians(v))*Math.Sin(Valdezo.Glib.Drawing.Drawing3D.GraphicsUtil.ToRadians(u)));
			return new Vector3D(x,y,z);
		}
    }
}
