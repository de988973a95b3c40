/*
 * Builds a cylinder mesh whose axis runs along X. Two rings of points around a center are joined
 * by two cap faces and by one four-sided face per ring segment. The points and faces are stored in
 * the vertices and faces fields inherited from Object3D. Both constructors go through
 * MakeCylinder, which calls MakeUVCylinder for each ring point.
 */
using System;
using Valdezo.Glib.Drawing;

namespace Valdezo.Glib.Drawing.Drawing3D
{
    ///////////////////////////////////////////////////////////////////////////////
    // [권  별 명] : HCylinder
    // [기 능 설 명] : 입체 도형(3D) 구현
    ///////////////////////////////////////////////////////////////////////////////
    public class HCylinder : Object3D
    {
        /// <summary>
        /// 실린더를 생성한다.
        /// </summary>
        public HCylinder()
        {
            MakeCylinder(new Point3DF(0, 0, 0), 1, 1, 90);
        }

        public HCylinder( Point3DF center, float width, float radius, int step)
        {
            MakeCylinder( center, width, radius, step);
        }
        /// <summary>
		/// 3차원의 원통 형상을 화면좌표계 기준으로 계산한다.
		/// </summary>
        public void MakeCylinder(Point3DF center, float width, float radius, int step)
        {
			// With step 90, size is 5: the angles are 0, 90, 180, 270 and 360, and the last one
			// repeats the first to close the ring. Step must be positive, or this line divides by
			// zero.
			int size = 360 / step + 1;
			int idx = 0;
			vertices = new Vector3D[2 * size];
			for (int i = 0; i <= 360; i += step)
                vertices[idx++] = MakeUVCylinder(center, (float)i, 0, radius, 0);
            for (int i = 0; i <= 360; i += step)
                vertices[idx++] = MakeUVCylinder(center, (float)i, width, radius, 0);
			
			int []vert = new int[size - 1];
            this.faces = new Face[1 + size];

			for (int i = 0; i < size - 1; i++)
				vert[i] = i;	
			faces[0] = new Face(this.fillcolor, vert);

			// The second cap lists the far ring backwards, from the last vertex down to index size
			// + 1, so its winding runs opposite to the first cap.
			for (int i = 0; i < size - 1; i++)
				vert[i] = this.vertices.Length - 1 - i;			    			
			faces[1] = new Face(this.fillcolor, vert);
		
			// Each side face joins segment i of both rings; with size 5, the last one is {8, 9, 4,
			// 3}.
			for (int i = 0; i < size - 1; i++)
				faces[2 + i] = new Face(this.fillcolor, new int[] { size + i, size + i + 1, i + 1, i });
		}

		/// <summary>
		/// 3차원의 원통형상의 한 점을 계산한다.
		/// </summary>
		private Vector3D MakeUVCylinder(Point3DF center, float u, float v, float radius, float generator)
		{
			// MakeCylinder always passes generator 0, so x becomes center.X + v and the ring is
			// traced in the Y–Z plane.
			float z = (float)(center.Z + radius * Math.Cos(GraphicsUtil.ToRadians(u)));
			float y = (float)(center.Y + radius * (Math.Sin(GraphicsUtil.ToRadians(u)) + v * Math.Sin(GraphicsUtil.ToRadians(generator))));
			float x = (float)(center.X + v * Math.Cos(GraphicsUtil.ToRadians(generator)));
			return new Vector3D(x, y, z);
        } // MakeUVCylinder
    }
}
