/*
 * Builds a flat ribbon mesh that follows a curve in the X-Z plane, as an Object3D with vertices,
 * faces and a center. The constructors sample the curve in one of three ways: through every point
 * as joined cubic segments, as one chosen segment, or as a single Bezier curve over all points
 * with 20 steps and width 1. The samples fill the first half of the vertex array, and copies
 * raised by width in Y fill the second half in reverse order. One four-corner face joins each pair
 * of neighbouring samples to their raised copies, and the center is set to the origin.
 */
using System;
using System.Collections;



namespace Valdezo.Glib.Drawing.Drawing3D {
    public sealed class BezierCurve : Object3D {
	
		public BezierCurve(Point3DF[] pt3D, int freq, float width, 
			float tension) {
			MakeCanoncal(pt3D, freq, width,tension);
		}

		public BezierCurve(Point3DF[] pt3D, int segmentNumber, int freq, float width, 
			float tension) {
			MakeSegmentCurved(pt3D, freq, width,tension, segmentNumber);
		}

		public BezierCurve(Point3DF[] pt3D) {
            MakeBezier(pt3D,20,1.0f);
		}
		
		private void MakeBezier(Point3DF[] pt3D, int freq, float width) {
			Point3DF[] p1Pt = this.Bezier(pt3D, pt3D.Length, freq);
			int vertexCount = p1Pt.Length*2;
			vertices = new Vector3D[vertexCount];
			for(int i=0;i<p1Pt.Length;i++) {
				vertices[i] = new Vector3D(p1Pt[i]);
				// Storing raised copies from the end puts sample i's copy at vertexCount-1-i. With
				// 3 samples, vertices 0, 1, 2 are followed by raised 2, 1, 0 at 3, 4, 5, giving
				// faces {0,1,4,5} and {1,2,3,4}.
				vertices[vertexCount -1 -i] = new Vector3D(p1Pt[i].X, p1Pt[i].Y +width,p1Pt[i].Z);				
			}
            faces = new Face[Math.Max(p1Pt.Length - 1, 0)];
			for(int i=0;i<p1Pt.Length-1;i++) {
				faces[i] = new Face(fillcolor,new int[] {i,i+1,vertexCount-2-i,vertexCount-1-i});
			}
			center = new Point3DF(0.0f,0.0f,0.0f);
		}

		private void MakeSegmentCurved(Point3DF[] pt3D, int freq, float width,
			float tension, int segmentNumber) {
			// The four indices are a sliding window of previous, start, end and next points, with
			// the first point doubled and indices clamped to the last one. On 5 points,
			// segmentNumber 2 gives window 1,2,3,4, so the segment runs from point 2 to point 3.
			int p1 = 0; int p2 = 0;int p3 =1; int p4 = 2;
			if(p4 >= pt3D.Length) {
				p4 = pt3D.Length - 1;
			}
			for(int i=0; i<segmentNumber; i++) {
				p1 = p2;
				p2 = p3;
				p3 = p4;
				p4 = p4+1;
				if(p4 >= pt3D.Length) {
					p4 = pt3D.Length - 1;
				}
			}
			Point3DF[] p1Pt = CanonicalSegment(pt3D[p1], pt3D[p2], pt3D[p3], pt3D[p4],tension, freq);
			int vertexCount = p1Pt.Length*2;
			vertices = new Vector3D[vertexCount];
			for(int i=0;i<p1Pt.Length;i++) {
				vertices[i] = new Vector3D(p1Pt[i]);
				vertices[vertexCount -1 -i] = new Vector3D(p1Pt[i].X, p1Pt[i].Y +width, p1Pt[i].Z);
			}
			faces = new Face[Math.Max(p1Pt.Length - 1, 0)];
			for(int i=0;i<p1Pt.Length-1;i++) {
				faces[i] = new Face(fillcolor,new int[] {i,i+1,vertexCount-2-i,vertexCount-1-i});
			}
			center = new Point3DF(0.0f,0.0f,0.0f);
		}
	
		private void MakeCanoncal(Point3DF[] pt3D, int freq, float width, float tension) {
			ArrayList list = new ArrayList();
			int p1 = 0;int p2 = 0;int p3 =1;int p4 = 2;
			if(p4 >= pt3D.Length) {
				p4 = pt3D.Length - 1;
			}
			// There is one segment per pair of neighbours, and each includes both of its end
			// points, so every joint between segments appears twice in a row in the list.
			for(int i=0;i<pt3D.Length-1; i++) {
				list.AddRange(CanonicalSegment(pt3D[p1],pt3D[p2], pt3D[p3],pt3D[p4],tension,freq));
				p1 = p2;
				p2 = p3;
				p3 = p4;
				p4 = p4+1;
				if(p4 >= pt3D.Length) {
					p4 = pt3D.Length - 1;
				}
			}

			Point3DF[] p1Pt = new Point3DF[list.Count];
			list.CopyTo(p1Pt,0);
			int vertexCount = p1Pt.Length*2;
			vertices = new Vector3D[vertexCount];
			for(int i=0;i<p1Pt.Length;i++) {
				vertices[i] = new Vector3D(p1Pt[i]);
				vertices[vertexCount -1 -i] = new Vector3D(p1Pt[i].X, p1Pt[i].Y +width ,p1Pt[i].Z);
			}
			faces = new Face[Math.Max(p1Pt.Length - 1, 0)];
			for(int i=0;i<p1Pt.Length-1;i++) {			
				faces[i] = new Face(fillcolor,new int[]{ i, i+1,vertexCount-2-i,vertexCount-1-i});
			}
			center = new Point3DF(0.0f,0.0f,0.0f);
		}
	
		private int[] ComputeCoefficients(int n) {
			// reVal[i] is the binomial coefficient C(n, i), built as a running product that stays
			// an integer at each step; for n = 3 the result is 1, 3, 3, 1.
			int[] reVal = new int[n+1];
			for(int i=0;i<=n;i++) {
				long c = 1;
				for(int j=1;j<=n-i;j++) {
					c = c * (i+j) / j;
				}
				reVal[i] = (int)c;
			}
			return reVal;
		}
	
		private Point3DF ComputePoint(float u, int nControls, Point3DF[] controls,int[] Coffs) {
			Point3DF reVal = new Point3DF(0.0f,0.0f,0.0f);
			int n = nControls -1;
			float weight;
			for(int i=0;i<nControls;i++) {
				// This is the Bernstein weight of control i at u, and X and Z are the weighted
				// sums. Y is overwritten on each pass and ends as the last control's Y.
				weight = (float)(Coffs[i]*Math.Pow(u,(double)i)*Math.Pow((double)(1-u), (double)(n-i)));
				reVal.X += controls[i].X * weight;
				reVal.Z += controls[i].Z * weight;
				reVal.Y = controls[i].Y;
			}
			return reVal;
		}
	
		private Point3DF[] Bezier(Point3DF[] controls, int nControls, int m) {
			int[] Coffs = ComputeCoefficients(nControls -1);
			// m steps give m+1 samples from u = 0 to 1 inclusive, so the default of 20 gives 21
			// points.
			Point3DF[] reVal = new Point3DF[m+1];
			for(int k=0;k<=m;k++) {
				reVal[k] = ComputePoint((float)k/(float)m, nControls, controls, Coffs);
			}
			return reVal;
		}
	
		/**
		 *pt0 is previous point of the curve;
		 *pt1 is start point of the curve;
		 *pt2 is end point of the curve;
		 *pt3 is next point of the curve;
		 **/
		internal Point3DF[] CanonicalSegment(Point3DF pt0, Point3DF pt1, Point3DF pt2, Point3DF pt3,
			float T, int resolution) {
			Point3DF[] reVal = new Point3DF[resolution];
			// Uses the cubic Hermite form in X and Z, with tangents T*(pt2-pt0) at pt1 and
			// T*(pt3-pt1) at pt2. u = 0 gives pt1, and u = 1 gives pt2 because a+b+c+d reduces to
			// pt2. Samples are spaced at u = i/(resolution-1), and Y is taken from pt0.
			float de0 = T * (pt2.X - pt0.X);
			float de1 = T * (pt2.Z - pt0.Z);
			float de2 = T * (pt3.X - pt1.X);
			float de3 = T * (pt3.Z - pt1.Z);
			float a0 = de0 + de2 +2 * pt1.X - 2 * pt2.X;
			float a1 = de1 + de3 +2 * pt1.Z - 2 * pt2.Z;
			float b0 = -2 * de0 - de2 -3 * pt1.X + 3 * pt2.X;
			float b1 = -2 * de1 - de3 -3 * pt1.Z + 3 * pt2.Z;
			float c0 = de0;
			float c1 = de1;
			float d0 = pt1.X;
			float d1 = pt1.Z;
			float u;
			for(int i=0;i<reVal.Length;i++) {
				u = (float)i/(float)(reVal.Length-1);
				reVal[i].X = (float)(a0*u*u*u + b0*u*u + c0*u + d0);
				reVal[i].Z = (float)(a1*u*u*u + b1*u*u + c1*u + d1);
				reVal[i].Y = (float)pt0.Y;
			}
			return reVal;
		}
	}
}
