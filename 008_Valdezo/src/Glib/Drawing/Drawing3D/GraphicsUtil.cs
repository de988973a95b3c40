/*
 * Provides 3D viewing helpers: a view matrix built from a viewer position, conversions between
 * Cartesian and spherical or polar forms, angle conversion, and an image-map coordinate string
 * from a GraphicsPath. The view matrix and the conversions branch on the same Coordinate value.
 * Defuzz treats tiny components as zero before angles are taken from them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;



namespace Valdezo.Glib.Drawing.Drawing3D {
  public class GraphicsUtil  {
		/// <summary>
		/// Places the viewer, rotates toward it, then scales to the screen. In Cartesian mode the
		/// absolute azimuth, elevation and distance act as the viewer's x, y and z. For 3, 4 and
		/// 12, the first rotation uses -0.8 and 0.6 and the second uses 5/13 and -12/13. A viewer
		/// with x and y both zero takes -1 and 0 instead of dividing by zero. In Spherical mode the
		/// angles are in radians.
		/// </summary>
		public static Matrix3D ViewTransformMatrix3D(Coordinate coor, float azimuth, float elevation, double distance, SizeF location, double screenDistance) {
			double a = Math.Abs(azimuth);
			double b = Math.Abs(elevation);
			double c = Math.Abs(distance);
			double d = Math.PI/2.0;
			double e = 0.0;
			double f = 0.0;
			double g = 0.0;
			double h = 0.0;
			Matrix3D viewMatrix = new Matrix3D();
			Matrix3D rotation = new Matrix3D();
			Vector3D vt;
			vt=default(Vector3D);

		
			switch(coor) {
				case Coordinate.Cartesian:
					vt.X = -(float)a;
					vt.Y = -(float)b;
					vt.Z = -(float)c;
					break;

				case Coordinate.Spherical:
					e = -distance*Math.Cos(elevation);
					vt = new Vector3D((float)(e*Math.Cos(azimuth - d)), (float)(e*Math.Sin(azimuth-d)), (float)(-distance*Math.Sin(elevation)));
					break;
			}
		
			viewMatrix.Translate(vt.X, vt.Y, vt.Z);
			viewMatrix.RotateX((float)d);

			switch(coor) {
				case Coordinate.Cartesian:
					e = a*a + b*b;
					f = Math.Sqrt(e);
					g = f == 0.0 ? -1.0 : - b/f;
					h = f == 0.0 ? 0.0 : a/f;
					rotation=new Matrix3D((float)g,0f,(float)h,0f, 0F, 1F, 0F, 0F, (float)-h,0F,(float)g,0F, 0F, 0F, 0F, 1F);
					viewMatrix.Multiply(rotation);
					g = f;
					f = Math.Sqrt(e + c*c);
					g = g/f;
					h = -c/f;
					rotation = new Matrix3D(1F, 0F, 0F, 0F, 0F, (float)g, (float)-h, 0F, 0F, (float)h, (float)g, 0F, 0F, 0F, 0F, 1F);
					break;

				case Coordinate.Spherical:
					viewMatrix.RotateY(azimuth);
					rotation.Reset();
					rotation.RotateX(-elevation);
					break;
			}
			viewMatrix.Multiply(rotation);

			// screenDistance 100 over half of a 400-wide area gives an X factor of 0.5, and Z is
			// negated.
			vt = new Vector3D((float)(screenDistance/(0.5*location.Width)), (float)(screenDistance/(0.5*location.Height)), -1F);
			viewMatrix.Scale(vt.X, vt.Y, vt.Z);
			return viewMatrix;
		}

		public static Matrix ViewTransformMatrix2D(float rotate, float distance, PointF location, float screenDistance) {
			Matrix mat = new Matrix();

			return mat;
		}


	
		/// <summary>
		/// Spherical output is the radius, the angle in the XY plane and the angle from the Z axis:
		/// (0, 3, 4) gives 5, pi/2 and atan2(3, 4). Any other non-Cartesian value gives the radius
		/// and angle in the XY plane, with Z set to 0.
		/// </summary>
		public static Vector3D FromCartesian(Coordinate coor, Vector3D u) {
			double d = 0.0;
			double e = 0.0;
			double f = 0.0;
			double g = 0.0;

			if(Coordinate.Cartesian == coor) {
				return u;
			}

			if(coor == Coordinate.Spherical) {
				d = (double)u.X*u.X + (double)u.Y*u.Y;
				e = Math.Sqrt(d + (double)u.Z*u.Z);
			
				if(Defuzz(u.X) == 0.0) {
					f = Math.Atan2(u.Y, 0.0);
				}
				else {
					f = Math.Atan2(u.Y, u.X);
				}
				if(Defuzz(u.Z) == 0.0) {
					g = Math.PI/2.0;
				}
				else {
					g = Math.Atan2(Math.Sqrt(d), u.Z);
				}
				return new Vector3D((float)e, (float)f, (float)g);
			}
			else {
				e = Math.Sqrt((double)u.X*u.X + (double)u.Y*u.Y);
				if(Defuzz(u.X) == 0.0) {
					f = Math.Atan2(u.Y, 0.0);
				}
				else {
					f = Math.Atan2(u.Y, u.X);
				}
				return new Vector3D((float)e,(float)f, 0.0f);
			}
		}

		/// <summary>
		/// Reverses FromCartesian: spherical (r, theta, phi) becomes r cos theta sin phi, r sin
		/// theta sin phi and r cos phi, and the other branch keeps Z as given.
		/// </summary>
		public static Vector3D ToCartesian(Coordinate coor, Vector3D u) {
			double d = 0.0;
			double e = 0.0;
			double f = 0.0;
			double g = 0.0;

			if(coor == Coordinate.Cartesian) {
				return u;
			}

			if(coor == Coordinate.Spherical) {
				d = u.X;
				e = u.Y;
				f = u.Z;
				g = Math.Sin(f);
				return new Vector3D((float)(d*Math.Cos(e)*g),(float)(d*Math.Sin(e)*g),(float)(d*Math.Cos(f)));
			}
			else {
				d = u.X;
				e = u.Y;
				return new Vector3D((float)(d*Math.Cos(e)),(float)(d*Math.Sin(e)), u.Z);
			}
		}

  
		/// <summary>
		/// Values under 0.000001 in magnitude become exactly 0, so the zero tests before Atan2
		/// catch near-zero components.
		/// </summary>
		public static float Defuzz(float f) {
			if(Math.Abs(f) < 0.000001) {
				return 0.0f;
			}

			return f;
		}

		/// <summary>
		/// Multiplies by pi/180; ToDegrees uses the reciprocal.
		/// </summary>
		public static float ToRadians(float angle) {
			return 0.017453292f*angle;
		}

		public static float ToDegrees(float angle) {
			return 57.295776f*angle;
		}


		/// <summary>
		/// Joins the path points, each offset by location, as comma-separated x,y pairs with no
		/// trailing comma: points (1,2) and (3,4) at (10,0) give 11,2,13,4. Numbers are formatted
		/// with the current culture.
		/// </summary>
		public static string GetImageMapPolygon(PointF location, GraphicsPath gp) {
			PointF[] p=gp.PathPoints;
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			
			for(int i=0;i<p.Length;i++) {
				b.Append(location.X+p[i].X);
				b.Append(",");
				b.Append(location.Y+p[i].Y);
				if(i<p.Length-1) b.Append(",");
			}
			return b.ToString();
		}
	}

}
