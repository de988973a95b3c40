using System;


namespace Valdezo.Glib.Drawing.Drawing3D
{
	/// <summary>
	/// A sector of a cylinder.
	/// </summary>
	public class Pie3D : Object3D
	{

		public Pie3D()
		{
			MakePie3D( new Point3DF(0, 0, 0), 1.0f, 1.0f, 0.0f, 90.0f);
		}
		/// <summary>
		/// Generate a sector shape;
		/// The Center is only used to get the center point;
		/// It's suggested that the center is the center of the sector. 
		/// </summary>
		/// <param name="center"></param>
		/// <param name="height"></param>
		/// <param name="radius"></param>
		/// <param name="start"></param>
		/// <param name="sweep"></param>
		public Pie3D(Point3DF center, float height, float radius, float start, float sweep)
		{
			
			MakePie3D(center, height, radius, start, sweep);
	
		}
		#region Core Methods
		/// <summary>
		/// Make a part of the cylinder
		/// </summary>
		/// <param name="center">Center of the 2D circle</param>
		/// <param name="height">Height of the cylinder</param>
		/// <param name="radius">Radius of the 2D circle</param>
		/// <param name="start">Start angle</param>
		/// <param name="sweep">length of the angle</param>
		public  void MakePie3D(Point3DF center, float height, float radius, float start, float sweep)
		{
			int deltaAngle =1;
			int nSteps = 360 / deltaAngle +1;
			int index=0;
			int secDie;
			vertices = new Vector3D[2 * nSteps + 2];
			for (float u = start; u <= start + sweep; u += deltaAngle)
				vertices[index++] = MakeUVCylinder(center, u, 0, radius, 0);
			
			secDie = index;

			for ( float u = start; u <= start + sweep; u+= deltaAngle)
				vertices[index++] = MakeUVCylinder(center, u, height, radius, 0);

			vertices[index++] = new Vector3D(center);
			vertices[index] = new Vector3D(center.X, center.Y, center.Z + height);

			int secAngle, steps;
			secAngle = (int)sweep;
			steps = (int)(sweep/5)+1;

			int[] pos = new int[secAngle + 2];
			faces = new Face[2 + steps];
			for(int i = 0; i <= secAngle; i++ )
				pos[i] = i;
			pos[secAngle + 1] = index - 1;

			faces[0] = new Face(this.fillcolor, pos);

			pos[0] = index;

			for(int i = secAngle; i>0; i--)
				pos[i] = index - 1 - i;
			pos[secAngle + 1] = index - 2 - secAngle;
			
			faces[1 + steps] = new Face(this.fillcolor, pos);

			for(int i=0;i<steps;i++)
			{
				if(i== steps - 1)
					faces[i+1] = new Face(this.fillcolor, new int[] {secDie + Math.Max(secDie - 6, 0), index - 2, secDie -1, Math.Max(secDie - 6, 0)});
				else
					faces[i+1] = new Face(this.fillcolor, new int[] {secDie + i * 5, secDie + (i+1) * 5, (i+1) * 5, i * 5});
			}
			Vector3D v;
			v = MakeUVCylinder(center, start + sweep /2, height / 2, radius /2 , 0);
			this.center = new Point3DF(v.X, v.Y, v.Z);

		}
		Vector3D MakeUVCylinder(Point3DF center , float u, float v, float radius, float generator)
		{
			float x,y,z;

			x = (float)(center.X + radius * Math.Cos(GraphicsUtil.ToRadians(u)));

			y = (float)(center.Y + radius * (Math.Sin(GraphicsUtil.ToRadians(u)) + v * Math.Sin(GraphicsUtil.ToRadians(generator))));
		
			z = (float)(center.Z + v * Math.Cos(GraphicsUtil.ToRadians(generator)));
			
			return new Vector3D(x, y, z);
		}
		#endregion
	}//end class
}//end namespace
