/*
 * Fills the Object3D vertex and face arrays for an extruded band: each point is copied with an
 * offset of width along Y, and faces list indices into the vertices. The first constructor builds
 * either a whole cardinal-spline curve (curved top, straight bottom) or a straight band between
 * the top and bottom point lists. The second constructor builds one segment of such a shape,
 * chosen by segmentNumber. CanonicalSegment is the shared interpolator both paths use. A curved
 * bottom throws in MakeShape and leaves faces unassigned in MakeSegmentShape.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Valdezo.Glib.Drawing.Drawing3D
{
	/// <summary>
	/// 3D shape built from a top and a bottom point list.	
	/// </summary>
	public sealed class Shape : Object3D
	{
		/// <summary>
		/// Create a curve shape
		/// </summary>
		/// <param name="topPts">Point list for the curve</param>
		/// <param name="bottomPts">Point list for the bottom line</param>
		/// <param name="width">Thickness</param>
		/// <param name="tension">0-1</param>
		/// <param name="topCurve">Curved or Straight line</param>
		/// <param name="bottomCurve">Curved or Straight line</param>
		public Shape(Point3DF[] topPts, Point3DF[] bottomPts, float width, float tension, bool topCurve,bool bottomCurve)
		{
			MakeShape(topPts, bottomPts,width,tension,topCurve,bottomCurve);
		}
		/// <summary>
		/// Create a curve shape
		/// </summary>
		/// <param name="topPts">Point list for the curve</param>
		/// <param name="bottomPts">Point list for the bottom line</param>
		/// <param name="width">Thickness</param>
		/// <param name="tension">0-1</param>
		/// <param name="topCurve">Curved or Straight line</param>
		/// <param name="bottomCurve">Curved or Straight line</param>
		/// <param name="segmentNumber">Number of curve segment used. A curve is composed with sequential curve segments</param>
		public Shape(Point3DF[] topPts, Point3DF[] bottomPts, float width, float tension, bool topCurve,bool bottomCurve, int segmentNumber)
		{
			MakeSegmentShape(topPts, bottomPts,width,tension,topCurve,bottomCurve,segmentNumber);
		}

		/// <summary>
		/// Create an empty shape.
		/// </summary>
		public Shape()
		{
			
		}

		/// <summary>
		/// Only two combinations build geometry. A curved top with a straight bottom ignores
		/// bottomPts and samples ten points per segment. Straight top and bottom builds a band
		/// between the two lists.
		/// </summary>
		private void MakeShape(Point3DF[] topPts, Point3DF[] bottomPts, float width, float tension, bool topCurve,bool bottomCurve)
		{
			if(topCurve && bottomCurve)
			{
				throw new Exception(" Not Support Now ");
			}
			if(topCurve && !bottomCurve)
			{
				MakeCanoncal(topPts, 10, width, tension);
				return;
			}
			if(!topCurve && bottomCurve)
			{
				throw new Exception(" Not Support Now ");
			}
			MakeLineShape(topPts, bottomPts, width);
		}

		private void MakeSegmentShape(Point3DF[] topPts, Point3DF[] bottomPts, float width, float tension, bool topCurve,bool bottomCurve, int segmentNumber)
		{
			// The control-point window starts as (0,0,1,2), so the first segment uses point 0 as
			// its own leading neighbour. Each loop step slides the window by one and clamps p3 to
			// the last index. With 4 points and segmentNumber 2, the window becomes (1,2,3,3).
			int p0=0;int p1=0;int p2=1;int p3=2;
			int numPts = topPts.Length;
			int freq = 10;

			// Select the 4 control points for the current segment;
			for (int i=0;i< segmentNumber; i++)
			{
				p0 = p1;
				p1 = p2;
				p2 = p3;
				p3++;
				if(p3 >= numPts)
				{
					p3 = numPts -1;
				}
			}

			Point3DF[] pts      = null;
			Point3DF[] bottomls = null;

			if(topCurve)
			{
				pts = this.CanonicalSegment(topPts[p0],topPts[p1],topPts[p2],topPts[p3],tension, freq);
			}
			if(bottomCurve)
			{
				bottomls = this.CanonicalSegment(bottomPts[p0],bottomPts[p1],bottomPts[p2],bottomPts[p3],tension, freq);
			}

			// A straight side uses four vertices: two ends and their width-offset copies. A curved
			// side uses two vertices per sample, so 10 samples give 20.
			int topVertexCount = 4;
			if(pts != null)
			{
				topVertexCount = pts.Length *2;
			}

			int bottomVertexCount = 4;
			if(bottomls != null)
			{
				bottomVertexCount = bottomls.Length *2;
			}
			
			vertices = new Vector3D[topVertexCount +bottomVertexCount];

			if(topCurve)
			{
				for(int i =0;i< pts.Length;i++)
				{
					vertices[i] = new Vector3D(pts[i]);
					vertices[pts.Length +i] = new Vector3D(pts[i].X, pts[i].Y + width, pts[i].Z);
				}
			}
			else
			{
				// A straight top reads points segmentNumber and segmentNumber+1, so segmentNumber
				// must be at most Length-2. Vertices 0 and 1 run along the line and 2 and 3 are
				// their offset copies in reverse order, closing a loop.
				vertices[0] = new Vector3D(topPts[segmentNumber]);
				vertices[1] = new Vector3D(topPts[segmentNumber+1]);
				vertices[2] = new Vector3D(topPts[segmentNumber+1].X, topPts[segmentNumber+1].Y + width, topPts[segmentNumber+1].Z);
				vertices[3] = new Vector3D(topPts[segmentNumber].X, topPts[segmentNumber].Y + width, topPts[segmentNumber].Z);	

			}
			if(bottomCurve)
			{
				for(int i =0;i< bottomls.Length;i++)
				{
					vertices[topVertexCount + i] = new Vector3D(bottomls[i]);
					// Offset copies are written from the end of the block backwards, so the ring
					// runs forward along the samples and back along their offsets.
					vertices[topVertexCount + bottomVertexCount- 1 - i] = new Vector3D(bottomls[i].X, bottomls[i].Y + width, bottomls[i].Z);
				}
			}
			else
			{
				vertices[topVertexCount] = new Vector3D(bottomPts[segmentNumber]);
				vertices[topVertexCount +1] = new Vector3D(bottomPts[segmentNumber+1]);
				vertices[topVertexCount +2] = new Vector3D(bottomPts[segmentNumber+1].X, bottomPts[segmentNumber+1].Y + width, bottomPts[segmentNumber+1].Z);
				vertices[topVertexCount +3] = new Vector3D(bottomPts[segmentNumber].X, bottomPts[segmentNumber].Y + width, bottomPts[segmentNumber].Z);	
			}

			int faceCount = 0;
			
			if(!topCurve && !bottomCurve)
			{
				faceCount = 6;
			}
			else if(topCurve && bottomCurve)
			{
				return;
			}
			else if(topCurve && !bottomCurve)
			{
				// Faces 0–2 are three quads that close the ends and the straight bottom. Faces 3
				// and 4 are polygons over the samples and their offset copies. Each pair of
				// neighbouring samples then adds one strip quad. With 10 samples this gives 14
				// faces, and the last strip is face 13.
				faceCount = pts.Length + 4;
				
				faces = new Face[faceCount];
				
				faces[0] = new Face( fillcolor,  new int[]{0,  topVertexCount-pts.Length,  topVertexCount+3,  topVertexCount});
				
				faces[1] = new Face( fillcolor,  new int[]{topVertexCount+1,  topVertexCount+2,  topVertexCount-1,  pts.Length-1});
				
				faces[2] = new Face( fillcolor,  new int[]{topVertexCount,  topVertexCount+3,  topVertexCount+2,  topVertexCount+1});
				
				// Face 3 lists the two straight-bottom vertices and then samples 0 to n-1; face 4
				// lists the offset samples and then the other two bottom vertices.
				int[] temp = new int[(pts.Length + 2)];
				temp[0] = topVertexCount;
				temp[1] = topVertexCount+1;
				for(int i =0; i< pts.Length; i++)
				{
					temp[i + 2]=i;
				}
				faces[3] = new Face( fillcolor, temp);

				for(int i =0; i< pts.Length; i++)
				{
					temp[i] =pts.Length + i;
				}
				temp[pts.Length] = topVertexCount+2;
				temp[pts.Length + 1] =topVertexCount+3;
				faces[4] = new Face( fillcolor, temp);


				for(int i =0; i< pts.Length -1;i++)
				{
					// Each strip quad joins samples i and i+1 with their offset copies at
					// pts.Length+i+1 and pts.Length+i.
					faces[5+i] = new Face( fillcolor, new int[]{i, i+1, pts.Length +1 + i, pts.Length + i});
				}
				return;
			}
			else if(!topCurve && bottomCurve)
			{
				return;
			}
			
			// With both sides straight there are 8 vertices forming a box: 0–3 are the top ring
			// and 4–7 the bottom ring. The six quads are its faces.
			faces = new Face[faceCount];

			faces[0] = new Face( fillcolor,  new int[]{0,  3,  7,  4});

			faces[1] = new Face( fillcolor,  new int[]{1,  5,  6,  2});
			
			faces[2] = new Face( fillcolor,  new int[]{0,  1,  2,  3});

			faces[3] = new Face( fillcolor,  new int[]{4,  7,  6,  5});

			faces[4] = new Face( fillcolor,  new int[]{1,  0,  4,  5});

			faces[5] = new Face( fillcolor,  new int[]{3,  2,  6,  7});
		}

		private void MakeCanoncal(Point3DF[] pt3D, int freq, float width, float tension)
		{
			// Samples Length-1 segments of freq points each and concatenates them. Each segment
			// includes both of its ends, so every joint appears twice: 3 input points with freq 10
			// give 20 points.
			System.Collections.ArrayList ptsList = new System.Collections.ArrayList();
			int p0 = 0; int p1 = 0; int p2 = 1; int p3 = 2;
			for(int i=0; i< pt3D.Length-1; i++)
			{
				ptsList.AddRange(this.CanonicalSegment(pt3D[p0],pt3D[p1],pt3D[p2],pt3D[p3],tension, freq));
				p0 = p1;
				p1 = p2;
				p2 = p3;
				p3++;
				if(p3 >= pt3D.Length)
				{
					p3 = pt3D.Length -1;
				}
			}
			Point3DF[] pts = new Point3DF[ptsList.Count];
			ptsList.CopyTo( pts, 0);

			int num = pts.Length;
			// The vertices form four rings of num each: the curve, its Y-offset copy in reverse,
			// then both of these again with Z set to 0.
			int allNum = num *4; // 2 planes have 4 faces.
			vertices = new Vector3D[ allNum]; // *2 faces
			for(int i =0; i< num ;i++)
			{
				vertices[i] = new Vector3D(pts[i]);
				vertices[num*2 -1 -i] = new Vector3D(pts[i].X, pts[i].Y + width, pts[i].Z);
			}
			for(int i =0; i< num ;i++)
			{
				vertices[num *2 + i] = new Vector3D(pts[i].X, pts[i].Y, 0);
				vertices[allNum -1- i] = new Vector3D(pts[i].X, pts[i].Y + width, 0);
			}
	
			// Faces 4 to num+3 are strip quads between neighbouring samples. The remaining faces
			// are caps and the side polygons joining the Z=0 copies.
			faces = new Face[num+5];

			faces[0]   = new Face( fillcolor, new int[]{num *2,     allNum -1, num*3,     allNum - num -1});

			int[] vi = new int[num +2];
			vi[0] = num *3 -1;
			for(int i=0; i<num; i++)
			{
				vi[i +1] = num -1 -i;
			}
			vi[num +1] = num *2;
			
			faces[1]   = new Face( fillcolor, vi);
			
			faces[2]   = new Face( fillcolor, new int[]{0,     num*2-1, allNum-1,     num*2});

			// vi is refilled with the reversed offset ring and two Z=0 vertices, and is used for
			// the last face.
			vi[0] = allNum -1;
			for(int i=0; i<num; i++)
			{
				vi[i +1] = num*2 -1 -i;
			}
			vi[num +1] = num*3;

			faces[3]   = new Face( fillcolor, new int[]{num,      num-1,      num*3-1,      num*3     });


			for(int i=0; i<num; i++)
			{
				faces[i + 4] = new Face( fillcolor, new int[]{i,      i+1,      num*2-2-i,      num*2-1-i});
			}
			faces[num +4] = new Face( fillcolor, vi);

			center = new Point3DF(0,0,0);
		}

		private void MakeLineShape(Point3DF[] topPts, Point3DF[] bottomPts, float width)
		{
			// bottomPts needs at least as many points as topPts. The first ring holds the top
			// points and then the bottom points in reverse, each raised by (1-width)/2. The second
			// ring repeats them raised by width. For width 0.4, the first ring sits 0.3 above the
			// inputs and the second 0.4 above.
			int num = topPts.Length;
			vertices = new Vector3D[num *4];
			for(int i =0; i< num ;i++)
			{
				vertices[i] = new Vector3D(topPts[i].X, topPts[i].Y + (1-width)*0.5f, topPts[i].Z);
				vertices[num *2 - i -1] = new Vector3D(bottomPts[i].X, bottomPts[i].Y + (1-width)*0.5f,bottomPts[i].Z);

				vertices[num *2 + i] = new Vector3D(topPts[i].X, topPts[i].Y + width, topPts[i].Z);
				vertices[num *4 - i -1] = new Vector3D(bottomPts[i].X, bottomPts[i].Y + width,bottomPts[i].Z);
			}

			// The face count is two ring faces, two side quads per point, and one closing quad,
			// giving 2·num+3.
			int allnum = num*2 + 3;
			faces = new Face[allnum];
			int[] temp = new int[num *2];
			
			for(int i =0; i< temp.Length ;i++)
			{
				// The first face lists its ring in reverse order and the second in forward order,
				// so the two faces point opposite ways.
				temp[temp.Length-1 -i] = i ;
			}
			faces[0] = new Face( fillcolor, temp);
			for(int i =0; i< temp.Length ;i++)
			{
				temp[i] = num *2+ i;
			}
			faces[1] = new Face( fillcolor, temp);

			for(int i =0; i< num;i++)
			{
				faces[i +2] = new Face( fillcolor, new int[]{i+1, num*2 +i +1, num*2 +i, i});
			}

			faces[allnum -1] = new Face( fillcolor, new int[]{num*2, num *4 -1, num *2-1, 0});
			for(int i =0; i< num;i++)
			{
				faces[i +2 +num] = new Face( fillcolor, new int[]{num *2 - i -1, num *4 - i -1, num *4 - i -2, num *2 - i -2});
			}
		}


		/// <summary>
		///     Calculates an interpolation of the provided 4 points.
		/// </summary>
		/// <param name="pt0">Point 0 on the bezier curve.</param>
		/// <param name="pt1">Point 1 on the bezier curve.</param>
		/// <param name="pt2">Point 2 on the bezier curve.</param>
		/// <param name="pt3">Point 3 on the bezier curve.</param>
		/// <param name="T">Cardinal Spline point 1 tension control.</param>
		/// <param name="resolution">Resolution of the curve</param>
		/// <returns>Point3DF[resolution]</returns>
		internal Point3DF[] CanonicalSegment(
			Point3DF pt0, Point3DF pt1, Point3DF pt2, Point3DF pt3, float T, int resolution)
		{
			// A cubic in Hermite form that runs from pt1 (curr=0) to pt2 (curr=1), with tangents
			// T·(pt2−pt0) and T·(pt3−pt1), for X and Z only. At curr=1 the terms sum to exactly
			// pt2.
			Point3DF[] points = new Point3DF[resolution];

			// Figure out the CA, CB and CC coeffecients.
			float CA0 = (T) * (pt2.X - pt0.X);
			float CC0 = (T) * (pt2.Z - pt0.Z);
			float CA1 = (T) * (pt3.X - pt1.X);
			float CC1 = (T) * (pt3.Z - pt1.Z);

			// Figures out the CD, CC and CD coeffecients.
			float CD = CA0+CA1+2*pt1.X-2*pt2.X;
			float CDZ = CC0+CC1+2*pt1.Z-2*pt2.Z;
			float CC = -2*CA0-CA1-3*pt1.X+3*pt2.X;
			float CCZ = -2*CC0-CC1-3*pt1.Z+3*pt2.Z;

			// Generate each point on the curve.
			float baseX = CA0;
			float baseZ = CC0;
			float startx = pt1.X;
			float startz = pt1.Z;

			for (int i = 0; i < points.Length; i++)
			{
				// resolution must be at least 2: with 1, the step is 0/0 and gives NaN. With 10,
				// curr runs 0, 1/9, …, 1, so both end points are included.
				float curr = (float) i / (points.Length - 1);
				points[i].X = CD * curr * curr * curr +
					CC * curr * curr +
					baseX * curr +
					startx;                
				points[i].Z = CDZ * curr * curr * curr + 
					CCZ * curr * curr +
					baseZ * curr +
					startz;
				// Y is copied from pt0 rather than interpolated, so all samples lie in one Y
				// plane.
				points[i].Y = pt0.Y;
			}
		
			return points;
		}

	}
}
