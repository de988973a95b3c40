/*
 * Builds a torus mesh, possibly only a partial sweep, as vertices and quad faces. It samples one
 * 25-point cross-section ring every 1 degree of the main angle and joins every fifth ring into
 * bands, with optional end caps. The second namespace adds a designer type converter that
 * describes a LineSeriesStyle through its parameterless constructor.
 */
using System;
namespace Valdezo.Glib.Drawing.Drawing3D
{
	/// <summary>
	/// 3d Torus.
	/// </summary>
	public class Torus : Object3D
	{
		/// <summary>
		/// Makes a new torus centered on 0,0 with a tube radius of 1 and a
		/// overall radius of 3.
		/// </summary>
		public Torus() 
		{
			// Full 360-degree sweep with main radius 3, tube radius 1, and no end caps.
			Make3DTorus(3f, 1f , 0f , 360f , false);
		}

		/// <summary>
		/// Makes a new elliptical of given radii.
		/// </summary>
		/// <param name="radius">Torus sweeps a cirlce with given radius.</param>
		/// <param name="radius2">Torus sweeps cross-wise with given radius.</param>
		public Torus(float radius, float radius2, float start, float sweep , bool closed) 
		{
			Make3DTorus(radius , radius2, start, sweep , closed);
		}

		private void Make3DTorus(float radius , float radius2 ,float start , float sweep , bool closed)
		{
			// A NaN sweep falls back to a full circle.
			if(float.IsNaN(sweep)) sweep = 360;
			int sjump = 15; 
			float ujump = 1;
			int n;
			int i = 0;
			int slimit, ulimit;
			// slimit counts rings along the sweep and ulimit counts points per ring, with 0 and
			// 360 both included. A 360 sweep gives 361 × 25 = 9025 vertices.
			slimit = (int) (sweep / ujump) + 1;
			ulimit = (int) (360 / sjump) + 1;
			n = slimit * ulimit;

			this.vertices = new Vector3D[n];
			for(float angle = start; angle <= start + sweep; angle += ujump)
			{
				for(int s = 0; s <= 360; s += sjump)
					vertices[i++] = MakeTorus(angle, s, radius, radius2);
			}
			
			// One band of quads per 5 rings. A 360 sweep gives 24 × 72 = 1728 faces, plus 2 when
			// the ends are capped.
			n = (ulimit - 1) * ((slimit - 1) / 5);
			if(closed) n += 2;
			this.faces = new Face[n];
			int[] fidx = new int[ulimit];
			i = 0;
			// The first cap uses the first ring. The last cap lists the last ring's indices in
			// reverse, so it faces the opposite way. Band faces then start after the first cap.
			if(closed)
			{
				for (int v = 0; v < ulimit; v++)  
					fidx[v] = v;
				faces[0] = new Face(fillcolor, fidx); 

				for (int v = 0; v < ulimit; v++)  
					fidx[v] = slimit * ulimit - v - 1;
				faces[faces.Length - 1] = new Face(fillcolor, fidx); 
				
				i = 1;
			}
			int u = 0;
			// The loop stops 10 rings before the end, and the leftover span is closed by one band
			// to the final ring. For 361 rings, u runs 0 to 350 and ends at 355, and the final
			// band joins rings 355 and 360.
			for(; u< slimit - 10 ;	// upper limit = slimit - 10 
				u += 5)
			{
				for(int v = 0; (i < n) && (v < ulimit - 1); v++)  
					faces[i++] = new Face(fillcolor, new int[]{u * ulimit + v, u * ulimit + v + 1, (u+5) * ulimit  + v + 1, (u+5) * ulimit + v});
			}
			
			if(slimit -u>0)
			{
				for(int v = 0; (i < n) && (v < ulimit - 1); v++)  
					faces[i++] = new Face(fillcolor, new int[]{u * ulimit + v, u * ulimit + v + 1, (slimit - 1) * ulimit  + v + 1, (slimit - 1) * ulimit + v});
			}
			// The center lies mid-sweep at z 0, at distance radius + radius2 / 2 from the axis
			// (3.5 for the defaults).
			Vector3D c = MakeTorus(start + sweep/2,0, radius - radius2 * 0.5f,  radius2);
			center = new Point3DF(c.X , c.Y , c.Z); 
		}
		/// <summary>
		/// u is the angle around the main z axis, v the angle around the tube, both in degrees, and
		/// a is the tube radius.
		/// </summary>
		Vector3D MakeTorus(float u, float v , float radius , float a) 
		{
			float x = (float) ((radius + a * Math.Cos(GraphicsUtil.ToRadians(v))) * Math.Cos(GraphicsUtil.ToRadians(u)));
			float y = (float) ((radius + a * Math.Cos(GraphicsUtil.ToRadians(v))) * Math.Sin(GraphicsUtil.ToRadians(u)));
			float z = (float) (a * Math.Sin(GraphicsUtil.ToRadians(v)));
			return new Vector3D(x, y, z);
		}
	}
}
namespace Valdezo.Glib.Design.TypeConverters
{
	/// <summary>
	/// Summary description for LineSeriesStyleTypeConverter.
	/// </summary>
	public class LineSeriesStyleTypeConverter : System.ComponentModel.TypeConverter
	{
		public LineSeriesStyleTypeConverter()
		{
		}

		/// <summary>
		/// Declares InstanceDescriptor support so the designer can emit construction code.
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destType)
		{
			if ( destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) )
			{
				return true;
			}

			return base.CanConvertTo (context, destType);
		}
        
		/// <summary>
		/// The descriptor always names the parameterless constructor with no arguments. isComplete
		/// is false, so the serializer writes the object's properties separately.
		/// </summary>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, object value, System.Type destType)
		{
			if ( destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) )
			{
				LineSeriesStyle ls = (LineSeriesStyle)value;
				System.Reflection.ConstructorInfo ci = typeof( LineSeriesStyle).GetConstructor( new Type[0] );
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, null, false);
			}

			return base.ConvertTo (context, culture, value, destType);
		}
	}
}
