/*
 * Builds a cylinder mesh for Object3D. It makes a bottom and a top ring of vertices sampled every
 * step degrees, one polygon face for each cap, and one quad for each side segment. The default
 * constructor makes a unit cylinder at the origin with 90-degree steps.
 */
using System;
using Valdezo;
using Valdezo.Utils;
using Valdezo.Utils.Debug;

namespace Valdezo.Glib.Drawing.Drawing3D
{
	/// <summary>
	/// 三维圆柱体的可视化类
	/// 继承自Object3D类
	/// </summary>
	public class VCylinder : Object3D
	{
		#region 构造函数
		public VCylinder()
		{
			MakeCylinder(new Point3DF(0, 0, 0), 1, 1, 90);
		}

		/// <summary>
		/// Initialize a new instance of the VCylinder
		/// </summary>
		public VCylinder(Point3DF center, float height, float radius, int step)
		{
			MakeCylinder(center, height, radius, step);
		}
		#endregion

		#region 自定义函数
		/// <summary>
		/// 生成圆柱
		/// </summary>
		/// <param name="center">底面圆心坐标</param>
		/// <param name="height">物体高度</param>
		/// <param name="radius">物体半径</param>
		/// <param name="step">生成步长</param>
		public void MakeCylinder(Point3DF center, float height, float radius, int step)
		{
			int stepvCount, vrank;
			vrank = 0;
			// Counts both 0 and 360 degrees, so each ring repeats its first point. For step 90
			// this gives 5 per ring and 10 vertices. A step of 0 divides by zero here.
			stepvCount = (360 / step) + 1;
			this.vertices = new Vector3D[2 * stepvCount];
			for (int v = 0;v <= 360; v += step)
			{
				this.vertices[vrank++] = this.MakeUVCylinder(center, v, 0, radius, 0);
			}
			for (int v = 0; v <= 360; v += step)
			{
				this.vertices[vrank++] = this.MakeUVCylinder(center, v, height, radius, 0);
			}				
			// The caps skip the repeated point. For step 90 the bottom face is [3,2,1,0] and the
			// top face is [6,7,8,9], so the two caps have opposite winding.
			int[] indices = new int[stepvCount-1];
			// Two caps plus stepvCount-1 side quads.
			this.faces = new Face[1 + stepvCount];
			for (int loop = 0; loop < stepvCount - 1; loop++)
			{
				indices[stepvCount - 2 - loop] = loop;
			}
			this.faces[0] = new Face(fillcolor, indices);
			for (int  loop=0; loop < stepvCount - 1; loop++)
			{
				indices[stepvCount - 2 - loop] = this.vertices.Length - 1 - loop;
			}
			this.faces[1] = new Face(fillcolor, indices);
			for (int loop = 0; loop < stepvCount - 1; loop++)
			{
				// Joins two neighbouring bottom vertices to the top vertices above them. For step
				// 90, loop 0 gives [0,1,6,5].
				this.faces[2 + loop] = new Face(fillcolor, new int[] { loop, loop + 1, stepvCount + loop + 1, stepvCount + loop });
			}
		}

		private Vector3D MakeUVCylinder(Point3DF center, float u, float v, float radius, float generator)
		{
			float x = (float)(center.X + radius * Math.Cos(GraphicsUtil.ToRadians(u)));
			// With generator 0 the extra sine term is zero, so the ring lies in the XY plane and v
			// becomes the Z offset, the height.
			float y = (float)(center.Y + radius * (Math.Sin(GraphicsUtil.ToRadians(u)) + v * Math.Sin(GraphicsUtil.ToRadians(generator))));
			float z = (float)(center.Z + v * Math.Cos(GraphicsUtil.ToRadians(generator)));
			return new Vector3D(x, y, z);
		}		
		#endregion

	}
}
