/*
 * Builds the vertex and face lists of a solid 3D band from rows of points, in one of three ways
 * chosen by the constructor and the curve flags. MakeLineShape extrudes the outline between a
 * straight top row and bottom row across Y. MakeCanoncal runs a cardinal spline through the top
 * points and extrudes it down to Z = 0. MakeSegmentShape builds a single span of the row, curved
 * or straight. The curved paths get their points from CanonicalSegment, which interpolates X and Z
 * only. Faces refer to the inherited vertices array by index, so the vertex layout and the face
 * lists must change together.
 */
using System;
using System.Collections;

namespace Valdezo.Glib.Drawing.Drawing3D
{
    /// <summary>
    /// H stand for horizontally.
    /// </summary>
    public sealed class HShape:Object3D
    {
        public HShape(Point3DF[] topPts, Point3DF[] bottomPts, float width, float tension, bool topCurve, bool bottomCurve)
        {
            MakeShape(topPts, bottomPts, width, tension, topCurve, bottomCurve);
        }

        public HShape(Point3DF[] topPts, Point3DF[] bottomPts, float width, float tension, bool topCurve, bool bottomCurve, int segmentNumber)
        {
            MakeSegmentShape(topPts, bottomPts, width, tension, topCurve, bottomCurve, segmentNumber);
        }
        public HShape()
        {
        }

        #region Core methods
        void MakeShape(Point3DF[] topPts, Point3DF[] bottomPts, float width, float tension, bool topCurve, bool bottomCurve)
        {
            // Only two combinations are handled: a curved top over a straight bottom, or no curves
            // at all. The other two combinations throw.
            if (topCurve && bottomCurve)
                throw new Exception(" Not Support Now ");

            if (topCurve && !bottomCurve)
            {
                // The bottom points are not used on this path: the curved top is extruded down to
                // Z = 0, and the spline always uses 10 points per span.
                MakeCanoncal(topPts, 10, width, tension);
                return;
            }

            if (!topCurve && bottomCurve)
                throw new Exception(" Not Support Now ");

            MakeLineShape(topPts, bottomPts, width);
            return;


        }
        /// <summary>
        /// Make a segment of the curve
        /// The segment is consisted of 3 points, P2, P3, P4;
        /// The P0, P1, P5, P6 is provided for calculating the tangent of the P2, P3, P4
        /// i.e. the segment between p3 and p4 will be calculated in (Pi-1, --Pi, Pi+1, Pi+2)
        /// </summary>
        /// <param name="topPts"></param>
        /// <param name="segmentNumber"></param>
        private void MakeSegmentShape(Point3DF[] topPts, Point3DF[] bottomPts, float width, float tension, bool topCurve, bool bottomCurve, int segmentNumber)
        {
            // p0..p3 form the sliding four-point window that CanonicalSegment needs. Starting at
            // 0,0,1,2 repeats the first point so the first span still has a tangent. Each loop
            // step advances the window one span, clamping p3 to the last index. Example: with 5
            // points, segment 2 gives 1,2,3,4, the span from point 2 to point 3.
            int p0 = 0, p1 = 0, p2 = 1, p3 = 2, points = topPts.Length, curveFactor = 10;
            if (p3 >= points) p3 = points - 1;

            for (int i = 0; i < segmentNumber; i++)
            {
                p0 = p1;
                p1 = p2;
                p2 = p3;
                p3++; if (p3 >= points) p3 = points - 1;
            }

            Point3DF[] Tops = null, Bottoms = null;

            if (topCurve)
                Tops = CanonicalSegment(topPts[p0], topPts[p1], topPts[p2], topPts[p3], tension, curveFactor);

            if (bottomCurve)
                Bottoms = CanonicalSegment(bottomPts[p0], bottomPts[p1], bottomPts[p2], bottomPts[p3], tension, curveFactor);

            // A straight edge uses 4 vertices: its two ends and their copies moved by width along
            // Y. A curved edge stores every spline point twice.
            int topCLen = 4; //the default length if there is no curve
            if (Tops != null)
                topCLen = Tops.Length * 2;

            int bottomCLen = 4; //the default length if there is no curve
            if (Bottoms != null)
                bottomCLen = Bottoms.Length * 2;

            vertices = new Vector3D[topCLen + bottomCLen];

            if (topCurve)
            {
                for (int i = 0; i < Tops.Length; i++)
                {
                    vertices[i] = new Vector3D(Tops[i]);
                    // The Y-shifted copies follow the curve in the same order, at Tops.Length + i.
                    // The bottom curve below stores its copies reversed instead.
                    vertices[Tops.Length + i] = new Vector3D(Tops[i].X, Tops[i].Y + width, Tops[i].Z);
                }
            }
            else
            {
                // A straight edge needs segmentNumber + 1 to be a valid index. Its quad goes
                // start, end, end shifted, start shifted.
                vertices[0] = new Vector3D(topPts[segmentNumber]);
                vertices[1] = new Vector3D(topPts[segmentNumber + 1]);
                vertices[2] = new Vector3D(topPts[segmentNumber + 1].X, topPts[segmentNumber + 1].Y + width, topPts[segmentNumber + 1].Z);
                vertices[3] = new Vector3D(topPts[segmentNumber].X, topPts[segmentNumber].Y + width, topPts[segmentNumber].Z);
            }

            if (bottomCurve)
            {
                for (int i = 0; i < Bottoms.Length; i++)
                {
                    vertices[topCLen + i] = new Vector3D(Bottoms[i]);
                    vertices[topCLen + bottomCLen - 1 - i] = new Vector3D(Bottoms[i].X, Bottoms[i].Y + width, Bottoms[i].Z);
                }
            }
            else
            {
                vertices[topCLen] = new Vector3D(bottomPts[segmentNumber]);
                vertices[topCLen + 1] = new Vector3D(bottomPts[segmentNumber + 1]);
                vertices[topCLen + 2] = new Vector3D(bottomPts[segmentNumber + 1].X, bottomPts[segmentNumber + 1].Y + width, bottomPts[segmentNumber + 1].Z);
                vertices[topCLen + 3] = new Vector3D(bottomPts[segmentNumber].X, bottomPts[segmentNumber].Y + width, bottomPts[segmentNumber].Z);
            }

            int faceLen;
            if (topCurve && bottomCurve)
            {
                faceLen = topCLen + bottomCLen + 4;
                return;
            }
            int[] pos;

            // Faces are two end caps, the bottom quad, two polygons joining the bottom edge to
            // each side of the curve, and one quad per pair of adjacent curve points, for
            // Tops.Length + 4 in all.
            if (topCurve && !bottomCurve)
            {
                faceLen = Tops.Length + 4;
                faces = new Face[faceLen];

                faces[0] = new Face(this.fillcolor, new int[] { 
																  topCLen, 
																  topCLen + 3, 
																  topCLen - Tops.Length,
																  0});

                faces[1] = new Face(this.fillcolor, new int[] {
																  Tops.Length - 1,
																  topCLen -1,
																  topCLen + 2,
																  topCLen + 1});

                faces[2] = new Face(this.fillcolor, new int[] { 
																  topCLen + 1,
																  topCLen + 2,
																  topCLen + 3,
																  topCLen});

                pos = new int[Tops.Length + 2];
                pos[0] = topCLen + 1;
                pos[1] = topCLen;
                for (int i = 0; i < Tops.Length; i++)
                    pos[i + 2] = i;

                faces[3] = new Face(this.fillcolor, pos);

                pos[0] = topCLen + 3;
                pos[1] = topCLen + 2;
                for (int i = 0; i < Tops.Length; i++)
                    pos[i + 2] = Tops.Length * 2 - 1 - i;
                faces[4] = new Face(this.fillcolor, pos);

                // Each quad joins curve points i and i + 1 to their shifted copies.
                for (int i = 0; i < Tops.Length - 1; i++)
                {
                    faces[5 + i] = new Face(this.fillcolor, new int[]{Tops.Length + i,
																		 Tops.Length + 1 + i,
																		 i + 1,
																		 i} );
                }

                return;
            }

            if (!topCurve && bottomCurve)
            {
                faceLen = bottomCLen + 5;
                return;
            }

            // Two straight edges make a box of 8 vertices, 0-3 for the top quad and 4-7 for the
            // bottom quad, with six faces.
            faceLen = 6;
            faces = new Face[faceLen];

            faces[0] = new Face(this.fillcolor, new int[] { 4, 7, 3, 0 });
            faces[1] = new Face(this.fillcolor, new int[] { 2, 6, 5, 1 });
            faces[2] = new Face(this.fillcolor, new int[] { 3, 2, 1, 0 });
            faces[3] = new Face(this.fillcolor, new int[] { 5, 6, 7, 4 });
            faces[4] = new Face(this.fillcolor, new int[] { 5, 4, 0, 1 });
            faces[5] = new Face(this.fillcolor, new int[] { 7, 6, 2, 3 });


            return;
        }
        private void MakeCanoncal(Point3DF[] pt3D, int freq, float width, float tension)
        {
            // Builds the whole spline span by span, using the same clamped window as
            // MakeSegmentShape. Each span includes both of its end points, so neighbouring spans
            // repeat their shared point. Example: 3 points at freq 10 give 2 spans and 20 points.
            ArrayList pointList = new ArrayList();
            int pt0, pt1, pt2, pt3;
            pt0 = 0; pt1 = 0; pt2 = 1; pt3 = 2;
            if (pt3 >= pt3D.Length) pt3 = pt3D.Length - 1;
            for (int i = 0; i < pt3D.Length - 1; i++)
            {
                pointList.AddRange(CanonicalSegment(pt3D[pt0], pt3D[pt1], pt3D[pt2], pt3D[pt3], tension, freq));

                pt0 = pt1;
                pt1 = pt2;
                pt2 = pt3;
                pt3++; if (pt3 >= pt3D.Length) pt3 = pt3D.Length - 1;
            }

            Point3DF[] pts = new Point3DF[pointList.Count];
            pointList.CopyTo(pts, 0);

            // The vertex layout has four blocks of halfLen each: the curve points, their Y + width
            // copies reversed, the curve points at Z = 0, and the Z = 0 copies reversed. 20 points
            // give 80 vertices.
            int halfLen = pts.Length;
            int totalLen = halfLen * 4;
            vertices = new Vector3D[totalLen];
            for (int i = 0; i < halfLen; i++)
            {
                vertices[i] = new Vector3D(pts[i]);
                vertices[halfLen * 2 - 1 - i] = new Vector3D(pts[i].X, pts[i].Y + width, pts[i].Z);
            }

            for (int i = 0; i < halfLen; i++)
            {
                vertices[halfLen * 2 + i] = new Vector3D(pts[i].X, pts[i].Y, 0);
                vertices[totalLen - 1 - i] = new Vector3D(pts[i].X, pts[i].Y + width, 0);
            }

            // halfLen + 4 faces. Face 0 is the flat base at Z = 0, faces 2 and 3 are the end caps
            // at the first and last curve points, and faces 1 and halfLen + 3 are the two walls
            // from the curve and its copy down to Z = 0.
            faces = new Face[halfLen + 4];

            //add the two flat faces ( x = 0 ) and (x = width)
            faces[0] = new Face(this.fillcolor,
                new int[] { halfLen * 2, totalLen - 1, halfLen * 3, totalLen - halfLen - 1 });

            int[] pos = new int[halfLen + 2];
            pos[0] = halfLen * 3 - 1;
            for (int i = 0; i < halfLen; i++)
                pos[i + 1] = halfLen - 1 - i;
            pos[halfLen + 1] = halfLen * 2;

            faces[1] = new Face(this.fillcolor, pos);
            faces[2] = new Face(this.fillcolor,
                new int[] { 0, halfLen * 2 - 1, totalLen - 1, halfLen * 2 });

            pos[0] = totalLen - 1;
            for (int i = 0; i < halfLen; i++)
                pos[i + 1] = halfLen * 2 - 1 - i;
            pos[halfLen + 1] = halfLen * 3;
            faces[3] = new Face(this.fillcolor,
                new int[] { halfLen, halfLen - 1, halfLen * 3 - 1, halfLen * 3 });

            // Each quad spans the width between curve points i and i + 1 and their copies.
            for (int i = 0; i < halfLen - 1; i++)
            {
                faces[i + 4] = new Face(this.fillcolor,
                    new int[] { i, i + 1, halfLen * 2 - 2 - i, halfLen * 2 - 1 - i });
            }

            faces[halfLen + 3] = new Face(this.fillcolor, pos);

            // The center is set to the origin rather than computed from the points.
            center = new Point3DF(0, 0, 0);
            
        }
        private void MakeLineShape(Point3DF[] topPts, Point3DF[] bottomPts, float width)
        {
            int len = topPts.Length;
            vertices = new Vector3D[len * 4];

            for (int i = 0; i < len; i++)
            {
                // The band is centred on Y + 0.5 with thickness width; for example, width 0.8 puts
                // the near rows at +0.1 and the far rows at +0.9. Each side stores the top row
                // forward and then the bottom row reversed, so indices 0..2len-1 trace one closed
                // outline.
                vertices[i] = new Vector3D(topPts[i].X, topPts[i].Y + (1.0f - width) * 0.5f, topPts[i].Z);
                vertices[len * 2 - i - 1] = new Vector3D(bottomPts[i].X, bottomPts[i].Y + (1.0f - width) * 0.5f, bottomPts[i].Z);
                vertices[len * 2 + i] = new Vector3D(topPts[i].X, topPts[i].Y + (1.0f + width) * 0.5f, topPts[i].Z);
                vertices[len * 4 - i - 1] = new Vector3D(bottomPts[i].X, bottomPts[i].Y + (1.0f + width) * 0.5f, bottomPts[i].Z);
            }
            // Faces are the two outline polygons, side quads joining outline vertices to their far
            // copies, and a closing quad between vertex 2len-1 and vertex 0.
            int faceLen = len * 2 + 3;
            faces = new Face[faceLen];

            int[] pos = new int[len * 2];

            for (int i = 0; i < pos.Length; i++)
                pos[pos.Length - 1 - i] = i;

            faces[0] = new Face(this.fillcolor, pos);

            for (int i = 0; i < pos.Length; i++)
                pos[i] = len * 2 + i;

            faces[1] = new Face(this.fillcolor, pos);

            for (int i = 0; i < len; i++)
                faces[2 + i] = new Face(this.fillcolor,
                    new int[] { i + 1, len * 2 + i + 1, len * 2 + i, i });

            faces[faceLen - 1] = new Face(this.fillcolor,
                new int[] { len * 2, len * 4 - 1, len * 2 - 1, 0 });

            for (int i = 0; i < len; i++)
                faces[len + 2 + i] = new Face(this.fillcolor,
                    new int[] { len * 2 - i - 1, len * 4 - i - 1, len * 4 - i - 2, len * 2 - i - 2 });
        }
        #endregion


        #region Method copied from CanonicalLine3D
        /// <summary>
        /// Create a segment of a canonical spline, and returns it as an array of 3D points, based on
        /// four 3D points.
        /// </summary>
        /// <param name="pt0">The 0th point</param>
        /// <param name="pt1">The 1st point</param>
        /// <param name="pt2">The 2nd point</param>
        /// <param name="pt3">The 3rd point</param>
        /// <param name="T">The desired tension</param>
        /// <param name="resolution">Number of points to return</param>
        /// <returns>The points constituting the segment, including the two end points</returns>
        internal Point3DF[] CanonicalSegment(Point3DF pt0, Point3DF pt1,
            Point3DF pt2, Point3DF pt3, float T, int resolution)
        {
            // Hermite form of a cardinal spline between pt1 and pt2. The tangents are T times the
            // chord pt2 - pt0 at pt1 and T times pt3 - pt1 at pt2, and the cubic coefficients
            // p1..p4 are built from them.
            Point3DF[] segment = new Point3DF[resolution];

            float dx3 = T * (pt2.X - pt0.X);
            float dz3 = T * (pt2.Z - pt0.Z);
            
            float dx4 = T * (pt3.X - pt1.X);
            float dz4 = T * (pt3.Z - pt1.Z);

            float p1 = 2 * pt1.X - 2 * pt2.X + dx3 + dx4;
            float p2 = 2 * pt1.Z - 2 * pt2.Z + dz3 + dz4;
            float p3 = -3 * pt1.X + 3 * pt2.X - 2 * dx3 - dx4;
            float p4 = -3 * pt1.Z + 3 * pt2.Z - 2 * dz3 - dz4;

            float dx1 = dx3;
            float dz1 = dz3;
            float x1 = pt1.X;
            float z1 = pt1.Z;

            for (int i = 0; i < segment.Length; i++)
            {
                // t runs from 0 to 1 inclusive, so the first point equals pt1 and the last equals
                // pt2, since at t = 1 the coefficients sum to pt2.
                float t = (float)i / (segment.Length - 1);
                segment[i].X = p1 * (t * t * t) + p3 * (t * t) + dx1 * t + x1;
                segment[i].Z = p2 * (t * t * t) + p4 * (t * t) + dz1 * t + z1;
                // Only X and Z are interpolated. Y is copied from pt0, so every point of the
                // segment takes pt0's Y.
                segment[i].Y = pt0.Y;
            }
            return segment;
        }
        #endregion

    }//end class
}//end namespace
