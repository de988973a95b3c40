/*
 * Draws extruded, pseudo-3D area fills for a 2D plot onto a Graphics surface. Each area is painted
 * as separate faces (bottom, sides, top, back or front), and every face's color comes from
 * Wall.GetSideColor applied to one base color. Straight areas are given as a bottom polyline and a
 * top polyline. Curved areas are given as a point list smoothed with a tension value and closed
 * against a startPoint and stopPoint baseline. Overloads taking fromZOrder and toZOrder treat them
 * as percentages of depth: they offset the shape to the fromZOrder position, use (toZOrder -
 * fromZOrder) percent of depth as its thickness, then delegate to a single-color overload or draw
 * one segment per neighbouring point pair with cycling colors. Faces are painted in a fixed order,
 * ending with the front, so later faces cover earlier ones.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime;
using Valdezo.Glib.Drawing;
using Valdezo.Elements.Background;


namespace Valdezo.Glib.Drawing.Drawing2D
{
	/// <summary>
	/// Provides class for drawing 2d plot on Graphics object.
	/// </summary>
	public partial class Graphics2D : Valdezo.Glib.Drawing.Plot, IDisposable
	{
        /// <summary>
        /// Draw two side wall with out-line permission according to the perspective 
        /// angle. the color of each side are generated from base color.
        /// </summary>
        public void Fill2SidePerspectiveArea( Graphics g, PointF[] bottomPoints, PointF[] topPoints, SizeF depth, Color fillColor, Color borderColor, bool outLine )
        {
            // The brush's initial color is replaced before every fill; each face sets its own
            // color derived from fillColor.
            SolidBrush fillBrush = new SolidBrush( fillColor );
            Pen borderPen = new Pen( borderColor );
            // One path object is reused for every face and Reset between faces, because FillPath
            // and DrawPath draw everything still in it; Winding fill keeps self-overlapping
            // outlines solid instead of leaving holes.
            GraphicsPath gp = new GraphicsPath( FillMode.Winding );

            // The two polylines may differ in length; the right side indexes each array, and its
            // far copy, with that array's own last index.
            int topPointsCount = topPoints.Length;
            int bottomPointsCount = bottomPoints.Length;
            // The arrays GenerateInvertedPoint returns for this depth serve as the far edges; the
            // indexing below expects each to have as many entries as its source array.
            PointF[] topInvertedPoints = this.GenerateInvertedPoint( topPoints, depth );
            PointF[] bottomInvertedPoints = this.GenerateInvertedPoint( bottomPoints, depth );


            //generate bottom side 
            gp.AddLines( bottomPoints );
            // Reversing the far bottom edge makes the path run out along the near edge and back
            // along the far edge, so the band closes as one ring instead of crossing itself; the
            // reversal is done in place.
            Array.Reverse( bottomInvertedPoints );
            gp.AddLines( bottomInvertedPoints );
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Bottom );

            // FillPath closes the open figure implicitly, joining the last far point back to the
            // first near point.
            g.FillPath( fillBrush, gp );
            if( outLine == true )
            {
                g.DrawPath( borderPen, gp );
            }

            //side left
            Array.Reverse( bottomInvertedPoints );
            // The far bottom edge was flipped back just above, so index 0 again pairs with
            // bottomPoints[0]; both AddLine calls land in one figure, giving the quad bottom-near,
            // top-near, top-far, bottom-far.
            gp.Reset();
            gp.AddLine( bottomPoints[0], topPoints[0] );
            gp.AddLine( topInvertedPoints[0], bottomInvertedPoints[0] );
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Left );

            g.FillPath( fillBrush, gp );
            if( outLine == true )
            {
                g.DrawPath( borderPen, gp );
            }

            //side right
            gp.Reset();
            // Mirrors the left side using the last point of each polyline.
            gp.AddLine( bottomPoints[bottomPointsCount - 1], topPoints[topPointsCount - 1] );
            gp.AddLine( topInvertedPoints[topPointsCount - 1], bottomInvertedPoints[bottomPointsCount - 1] );
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Right );

            g.FillPath( fillBrush, gp );
            if( outLine == true )
            {
                g.DrawPath( borderPen, gp );
            }

            // Cleared so the front face below starts from an empty path; the top face loop draws
            // directly and does not use it.
            gp.Reset();
            //side top
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Top );
            // The top face is filled as one quad per segment between consecutive near and far top
            // points, so n top points give n - 1 quads. Only the depth edges are outlined in the
            // loop; the far top edge is outlined after it, and the near top edge is outlined as
            // part of the front face.
            for( int i = 0; i < topPointsCount - 1; i++ )
            {
                PointF[] points = new PointF[] {topPoints[i ], topPoints[i + 1], topInvertedPoints[i + 1], topInvertedPoints[i]};
                g.FillPolygon( fillBrush, points );
                if( outLine == true )
                {
                    g.DrawLine( borderPen, topPoints[i], topInvertedPoints[i] );
                }
            }
            if( outLine == true )
            {
                g.DrawLines( borderPen, topInvertedPoints );
            }

            //side front 	
            gp.AddLines( topPoints );
            // bottomPoints is the caller's array and is reversed in place so the front outline
            // runs along the top edge and back along the bottom edge. It is reversed again after
            // drawing, which returns it in its original order.
            Array.Reverse( bottomPoints );
            gp.AddLines( bottomPoints );
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Front );

            // The front is filled last, so it covers the edges of the side and top faces drawn
            // before it.
            g.FillPath( fillBrush, gp );
            if( outLine == true )
            {
                g.DrawPath( borderPen, gp );
            }
            Array.Reverse( bottomPoints );

            gp.Dispose();
            borderPen.Dispose();
            fillBrush.Dispose();

        }

        /// <summary>
        /// Draw two side wall with out-line permission according to the perspective 
        /// angle. the color of each side are generated from base color. 
        /// </summary>
        public void Fill2SidePerspectiveArea( Graphics g, PointF[] bottomPoints, PointF[] topPoints, Size depth, float fromZOrder, float toZOrder, Color borderColor, bool outLine, byte alpha, params Color[] fillColors )
        {
            // Only topPoints is checked, but the segment loop indexes bottomInvertedPoints with
            // the same indices, so bottomPoints needs at least as many points.
            if( topPoints.Length < 2 )
            {
                throw new ArgumentException( "The array of PointF much be grater than or equel two point.", "points" );
            }
            // Both z-orders are percentages of depth and must lie in 0 to 100. fromZOrder must
            // also be strictly less than toZOrder, so equal values throw as well.
            if( fromZOrder < 0 || fromZOrder > 100 )
            {
                throw new ArgumentException( "this value should be between 0-100", "fromZOrder" );
            }
            if( toZOrder < 0 || toZOrder > 100 )
            {
                throw new ArgumentException( "this value should be between 0-100", "toZOrder" );
            }
            if( fromZOrder >= toZOrder )
            {
                throw new ArgumentException( "The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder" );
            }

            // The slice thickness is depth scaled by (toZOrder - fromZOrder) / 100. For depth
            // 40x20, fromZOrder 25 and toZOrder 75 this gives 40 * 0.5 by 20 * 0.5 = 20x10. The
            // z-orders are float, so no integer truncation occurs.
            SizeF deptPart = new SizeF( depth.Width * ( ( toZOrder - fromZOrder ) / 100 ), depth.Height * ( ( toZOrder - fromZOrder ) / 100 ) );
            int pointsNo = topPoints.Length;
            // The edges GenerateInvertedPoint gives for fromZOrder become the near bottom and top
            // edges of the slice, and deptPart supplies the thickness beyond them.
            PointF[] topInvertedPoints = this.GenerateInvertedPoint( topPoints, depth, fromZOrder );
            PointF[] bottomInvertedPoints = this.GenerateInvertedPoint( bottomPoints, depth, fromZOrder );

            // With a single color, the whole area is drawn in one pass through the SizeF overload,
            // and alpha replaces the color's own alpha.
            if( fillColors.Length == 1 )
            {
                Fill2SidePerspectiveArea( g, bottomInvertedPoints, topInvertedPoints, deptPart, Color.FromArgb( ( int )alpha, fillColors[0] ), borderColor, outLine );
                return;
            }

            // fillColors must hold at least one color; with none, this indexing throws.
            Color fillC = Color.FromArgb( ( int )alpha, fillColors[0] );

            // With several colors, each segment between neighbouring points is drawn on its own in
            // color i modulo the color count. For example, 3 colors over 5 points (4 segments)
            // give colors 0, 1, 2, 0. Corners are passed in the order bottom-left, top-left,
            // top-right, bottom-right.
            for( int i = 0; i < pointsNo - 1; i++ )
            {
                fillC = Color.FromArgb( ( int )alpha, fillColors[ i % fillColors.Length] );
                DrawAreaSegment( g, fillC, borderColor, deptPart, outLine, bottomInvertedPoints[ i], topInvertedPoints[ i], topInvertedPoints[ i + 1], bottomInvertedPoints[ i + 1]);

            }

        }

        /// <summary>
        /// Draw two side wall with out-line permission according to the perspective 
        /// and backgorund style angle.
        /// </summary>
        public void Fill2SidePerspectiveArea( Graphics g, PointF[] bottomPoints, PointF[] topPoints, Size depth, float fromZOrder, float toZOrder, BackgroundStyle fillStyle )
        {
            if( topPoints.Length < 2 )
            {
                throw new ArgumentException( "The array of PointF much be grater than or equel two point.", "points" );
            }
            if( fromZOrder < 0 || fromZOrder > 100 )
            {
                throw new ArgumentException( "this value should be between 0-100", "fromZOrder" );
            }
            if( toZOrder < 0 || toZOrder > 100 )
            {
                throw new ArgumentException( "this value should be between 0-100", "toZOrder" );
            }
            if( fromZOrder >= toZOrder )
            {
                throw new ArgumentException( "The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder" );
            }

            // The gray base with alpha 80 is what each face's side color is derived from.
            // fillColor keeps this base so that every tint is derived from it, rather than from
            // the previous face's tint.
            SolidBrush fillBrush = new SolidBrush( Color.FromArgb( 80, Color.Gray ) );
            Color fillColor = Color.FromArgb( 80, Color.Gray );
            GraphicsPath gp = new GraphicsPath( FillMode.Winding );

            SizeF deptPart = new SizeF( depth.Width * ( ( toZOrder - fromZOrder ) / 100 ), depth.Height * ( ( toZOrder - fromZOrder ) / 100 ) );
            int topPointsCount = topPoints.Length;
            int bottomPointsCount = bottomPoints.Length;
            // The near edges start at the fromZOrder position, exactly as in the color overload.
            PointF[] topInvertedPoints = this.GenerateInvertedPoint( topPoints, depth, fromZOrder );
            PointF[] bottomInvertedPoints = this.GenerateInvertedPoint( bottomPoints, depth, fromZOrder );

            // Far edges are computed from the near edges using the slice thickness deptPart, not
            // the full depth.
            PointF[] topInvertedPartPoints = this.GenerateInvertedPoint( topInvertedPoints, deptPart );
            PointF[] bottomInvertedPartPoints = this.GenerateInvertedPoint( bottomInvertedPoints, deptPart );

            //generate bottom side 

            gp.AddLines( bottomInvertedPoints );
            // Reversed in place so the bottom band closes as a ring. It is restored before the
            // side faces index it at 0 and count - 1.
            Array.Reverse( bottomInvertedPartPoints );
            gp.AddLines( bottomInvertedPartPoints );
            // Each face is painted in this order: the style paints the path, the derived gray tint
            // is filled over it, then the style's border is drawn on top.
            fillStyle.ApplyBackgroundStyle( g, gp );
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Bottom );

            g.FillPath( fillBrush, gp );


            fillStyle.BorderObject.ApplyBorder( g, fillStyle.Alpha, gp );

            //side left
            Array.Reverse( bottomInvertedPartPoints );
            gp.Reset();
            gp.AddLine( bottomInvertedPoints[0], topInvertedPoints[0] );
            gp.AddLine( topInvertedPartPoints[0], bottomInvertedPartPoints[0] );
            fillStyle.ApplyBackgroundStyle( g, gp );
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Left );

            g.FillPath( fillBrush, gp );
            fillStyle.BorderObject.ApplyBorder( g, fillStyle.Alpha, gp );

            //side right
            gp.Reset();
            gp.AddLine( bottomInvertedPoints[bottomPointsCount - 1], topInvertedPoints[topPointsCount - 1] );
            gp.AddLine( topInvertedPartPoints[topPointsCount - 1], bottomInvertedPartPoints[bottomPointsCount - 1] );
            fillStyle.ApplyBackgroundStyle( g, gp );
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Right );

            g.FillPath( fillBrush, gp );
            fillStyle.BorderObject.ApplyBorder( g, fillStyle.Alpha, gp );

            gp.Reset();

            //side top
            gp.AddLines( topInvertedPoints );
            // The top face here is a single ring made of the near top edge and the reversed far
            // top edge, unlike the per-segment quads of the SizeF overload. It gets the style and
            // the tint but no border.
            Array.Reverse( topInvertedPartPoints );
            gp.AddLines( topInvertedPartPoints );
            fillStyle.ApplyBackgroundStyle( g, gp );
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Top );

            g.FillPath( fillBrush, gp );

            //side front 	
            Array.Reverse( topInvertedPartPoints );
            gp.Reset();
            gp.AddLines( topInvertedPoints );
            // The front face is the near top edge followed by the near bottom edge, reversed in
            // place; that local array is not used afterwards. The front gets the style and the
            // border but no gray tint, so the style's own painting shows unchanged.
            Array.Reverse( bottomInvertedPoints );
            gp.AddLines( bottomInvertedPoints );
            fillStyle.ApplyBackgroundStyle( g, gp );
            fillStyle.BorderObject.ApplyBorder( g, fillStyle.Alpha, gp );

            gp.Dispose();
            fillBrush.Dispose();
        }

        /// <summary>
        /// Draw three side skew wall with out-line permission according to the perspective angle.
        /// the color of each side are generated from base color. should pass point array 
        /// that start startPoint and end endPoint too.
        /// </summary>
        public void FillPerspectiveCurvedArea( Graphics g, PointF[] points, float tension, PointF startPoint, PointF stopPoint, SizeF depth, Color fillColor, Color borderColor, bool outLine )
        {
            int pointsCount = points.Length;

            PointF[] topPoints = new PointF[pointsCount];

            // topPoints becomes a reversed copy of the curve moved by DetectDepth, i.e. the far
            // curve. Its index pointsCount - 1 - k holds the far copy of points[k], and the
            // reversal lets the back face run from the stop side to the start side in one path.
            Array.Copy( points, topPoints, pointsCount );
            Array.Reverse( topPoints );
            for( int i = 0; i < pointsCount; i++ )
            {
                topPoints[i] = this.DetectDepth( topPoints[i], depth );
            }

            SolidBrush fillBrush = new SolidBrush( fillColor );
            Pen borderPen = new Pen( borderColor );

            GraphicsPath gp = new GraphicsPath();


            //bottom
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Bottom );

            // The bottom face is the quad on the baseline from startPoint to stopPoint plus their
            // far copies.
            PointF[] cornerPoints = new PointF[] {startPoint,  stopPoint,
                                                     DetectDepth(stopPoint, depth),
                                                     DetectDepth(startPoint, depth)};
            g.FillPolygon( fillBrush, cornerPoints );
            if( outLine == true )
            {
                g.DrawPolygon( borderPen, cornerPoints );
            }


            //back
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Back );
            // The back face runs from the far stop point along the far curve, which begins at the
            // far copy of the last point and ends at the far copy of points[0]. It then goes to
            // the far start point, and CloseFigure joins it back to the far stop point.
            gp.AddLine( DetectDepth( stopPoint, depth ), topPoints[0] );
            gp.AddCurve( topPoints, tension );
            gp.AddLine( gp.GetLastPoint(), DetectDepth( startPoint, depth ) );
            gp.CloseFigure();

            g.FillPath( fillBrush, gp );
            if( outLine == true )
            {
                g.DrawPath( borderPen, gp );
            }

            //left
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Left );
            // The left and right faces join each baseline end to the nearest curve end and their
            // far copies.
            cornerPoints = new PointF[] {startPoint,  points[0],
                                            DetectDepth(points[0], depth),
                                            DetectDepth(startPoint, depth)};
            g.FillPolygon( fillBrush, cornerPoints );
            if( outLine == true )
            {
                g.DrawPolygon( borderPen, cornerPoints );
            }
            //right
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Right );
            cornerPoints = new PointF[] {stopPoint,  points[pointsCount - 1],
                                            DetectDepth(points[pointsCount - 1], depth),
                                            DetectDepth(stopPoint, depth)};
            g.FillPolygon( fillBrush, cornerPoints );
            if( outLine == true )
            {
                g.DrawPolygon( borderPen, cornerPoints );
            }
            //top
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Top );
            // The top face is built one curve segment at a time, so each piece is a closed strip
            // between the near and far curves. The resolution value is passed to
            // GetCanonicalSegment for every segment.
            int resulotion = 10;
            // The four indices form a sliding window of control points whose middle two are i and
            // i + 1. The window starts with index 0 repeated, and postIndex is clamped at the last
            // index, so both ends repeat their endpoint. For 4 points the windows are (0,0,1,2),
            // (0,1,2,3) and (1,2,3,3); for 2 points there is just (0,0,1,1).
            int prePreIndex = 0;
            int preIndex = 0;
            int centerIndex = 1;
            int postIndex = Math.Min( 2, pointsCount - 1 );

            gp.Reset();
            for( int i = 0; i < pointsCount - 1; i++ )
            {
                gp.AddLines( GetCanonicalSegment( points[prePreIndex], points[preIndex], points[centerIndex], points[postIndex], tension, resulotion ) );
                // Reverse flips the near segment just added, so the path goes back along the near
                // curve and then forward along the far curve. CloseFigure then joins the two ends
                // into a strip.
                gp.Reverse();
                // Because topPoints is reversed, the mapping pointsCount - 1 - k selects the far
                // copies of the same original points used in the near segment.
                gp.AddLines( GetCanonicalSegment( topPoints[pointsCount - 1 - prePreIndex], topPoints[pointsCount - 1 - preIndex], topPoints[pointsCount - 1 - centerIndex], topPoints[pointsCount - 1 - postIndex], tension, resulotion ) );
                gp.CloseFigure();
                g.FillPath( fillBrush, gp );
                if( outLine == true )
                {
                    g.DrawPath( borderPen, gp );
                }
                gp.Reset();

                prePreIndex = preIndex;
                preIndex = centerIndex;
                centerIndex = postIndex;
                postIndex++;
                if( postIndex >= pointsCount )
                {
                    postIndex = pointsCount - 1;
                }
            }

            //front
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Front );
            gp.Reset();
            // The front face runs from startPoint to the first curve point, along the curve, then
            // to stopPoint; CloseFigure closes it along the baseline. It is drawn last so it
            // covers the other faces.
            gp.AddLine( startPoint, points[0] );
            gp.AddCurve( points, tension );
            gp.AddLine( gp.GetLastPoint(), stopPoint );
            gp.CloseFigure();

            g.FillPath( fillBrush, gp );
            if( outLine == true )
            {
                g.DrawPath( borderPen, gp );
            }

            gp.Dispose();
            borderPen.Dispose();
            fillBrush.Dispose();

        }

        /// <summary>
        /// Draw three side skew wall with out-line permission according to the perspective angle.
        /// the color of each side are generated from base color. 
        /// </summary>
        public void FillPerspectiveCurvedArea( Graphics g, PointF[] points, float tension, PointF startPoint, PointF stopPoint, Size depth, float fromZOrder, float toZOrder, Color borderColor, bool outLine, byte alpha, params Color[] fillColors )
        {

            // These are the same argument rules as the straight overloads, with points needing at
            // least two entries.
            if( points.Length < 2 )
            {
                throw new ArgumentException( "The array of PointF much be grater than or equel two point.", "points" );
            }
            if( fromZOrder < 0 || fromZOrder > 100 )
            {
                throw new ArgumentException( "this value should be between 0-100", "fromZOrder" );
            }
            if( toZOrder < 0 || toZOrder > 100 )
            {
                throw new ArgumentException( "this value should be between 0-100", "toZOrder" );
            }
            if( fromZOrder >= toZOrder )
            {
                throw new ArgumentException( "The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder" );
            }

            int pointsCount = points.Length;

            PointF[] topPoints = new PointF[pointsCount];

            Array.Copy( points, topPoints, pointsCount );

            // The thickness formula is the same as in the straight overloads: for depth 40x20 with
            // z-orders 25 and 75, deptPart is 20x10.
            SizeF deptPart = new SizeF( depth.Width * ( ( toZOrder - fromZOrder ) / 100 ), depth.Height * ( ( toZOrder - fromZOrder ) / 100 ) );

            // startPoint and stopPoint are value copies, so these shifts stay local. Each point
            // moves right and up by fromZOrder percent of depth; for depth 40x20 and fromZOrder
            // 25, X grows by 10 and Y drops by 5.
            startPoint.X += depth.Width * ( fromZOrder / 100 );
            startPoint.Y -= depth.Height * ( fromZOrder / 100 );
            stopPoint.X += depth.Width * ( fromZOrder / 100 );
            stopPoint.Y -= depth.Height * ( fromZOrder / 100 );
            for( int i = 0; i < pointsCount; i++ )
            {
                // Shifting the copy in topPoints leaves the caller's points array unchanged.
                topPoints[i].X += depth.Width * ( fromZOrder / 100 );
                topPoints[i].Y -= depth.Height * ( fromZOrder / 100 );
            }

            if( fillColors.Length == 1 )
            {
                // The SizeF overload receives points that are already shifted and uses deptPart as
                // the full depth, so the area spans from fromZOrder to toZOrder.
                FillPerspectiveCurvedArea( g, topPoints, tension, startPoint, stopPoint, deptPart, Color.FromArgb( ( int )alpha, fillColors[0] ), borderColor, outLine );
                return;
            }

            // fillColors must hold at least one color; with none, this indexing throws.
            Color fillC = fillColors[0];
            int resulotion = 10;
            int preIndex = 0;
            int curIndex = 0;
            int postIndex = 1;
            int post2Index = Math.Min( 2, pointsCount - 1 );

            // There is one DrawCurvedAreaSegment per pair of neighbouring points, in color i
            // modulo the color count. The bottom corners sit at the same X as the curve points but
            // at the shifted startPoint's Y, so each segment stands on a horizontal baseline. The
            // four-point window has points i and i + 1 in its middle and clamped ends, as in the
            // top face of the SizeF overload.
            for( int i = 0; i < pointsCount - 1; i++ )
            {
                fillC = Color.FromArgb( ( int )alpha, fillColors[ i % fillColors.Length] );
                DrawCurvedAreaSegment( g, fillC, borderColor, deptPart, tension, resulotion, outLine, new PointF( topPoints[i].X, startPoint.Y ), topPoints[i], topPoints[i + 1], new PointF( topPoints[i + 1].X, startPoint.Y ), new PointF[] { topPoints[preIndex], topPoints[curIndex], topPoints[postIndex], topPoints[post2Index] } );

                preIndex = curIndex;
                curIndex = postIndex;
                postIndex = post2Index;
                post2Index++;
                if( post2Index >= pointsCount )
                {
                    post2Index = pointsCount - 1;
                }
            }
        }

        /// <summary>
        /// Draw three or two side skew wall with out-line permission according to the perspective angle.
        /// the color of each side are generated from base color. 
        /// </summary>
        public void FillHorizontalPerspectiveCurvedArea( Graphics g, PointF[] points, float tension, PointF startPoint, PointF stopPoint, Size depth, float fromZOrder, float toZOrder, Color borderColor, bool outLine, byte alpha, params Color[] fillColors )
        {

            if( points.Length < 2 )
            {
                throw new ArgumentException( "The array of PointF much be grater than or equel two point.", "points" );
            }
            if( fromZOrder < 0 || fromZOrder > 100 )
            {
                throw new ArgumentException( "this value should be between 0-100", "fromZOrder" );
            }
            if( toZOrder < 0 || toZOrder > 100 )
            {
                throw new ArgumentException( "this value should be between 0-100", "toZOrder" );
            }
            if( fromZOrder >= toZOrder )
            {
                throw new ArgumentException( "The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder" );
            }

            int pointsCount = points.Length;

            PointF[] topPoints = new PointF[pointsCount];

            Array.Copy( points, topPoints, pointsCount );

            SizeF deptPart = new SizeF( depth.Width * ( ( toZOrder - fromZOrder ) / 100 ), depth.Height * ( ( toZOrder - fromZOrder ) / 100 ) );

            // The shifts match the vertical variant above: each point moves by fromZOrder percent
            // of depth, X up and Y down.
            startPoint.X += depth.Width * ( fromZOrder / 100 );
            startPoint.Y -= depth.Height * ( fromZOrder / 100 );
            stopPoint.X += depth.Width * ( fromZOrder / 100 );
            stopPoint.Y -= depth.Height * ( fromZOrder / 100 );
            for( int i = 0; i < pointsCount; i++ )
            {
                topPoints[i].X += depth.Width * ( fromZOrder / 100 );
                topPoints[i].Y -= depth.Height * ( fromZOrder / 100 );
            }

            if( fillColors.Length == 1 )
            {
                // The single-color path is the same as in the vertical variant, so the area closes
                // against startPoint and stopPoint exactly as given.
                FillPerspectiveCurvedArea( g, topPoints, tension, startPoint, stopPoint, deptPart, Color.FromArgb( ( int )alpha, fillColors[0] ), borderColor, outLine );
                return;
            }

            Color fillC = fillColors[0];
            int resulotion = 10;
            int preIndex = 0;
            int curIndex = 0;
            int postIndex = 1;
            int post2Index = Math.Min( 2, pointsCount - 1 );

            // Here the inner corners take the shifted startPoint's X with each point's own Y, so
            // segments extend sideways to a vertical baseline instead of down to a horizontal one.
            // Color cycling and the control-point window are unchanged.
            for( int i = 0; i < pointsCount - 1; i++ )
            {
                fillC = Color.FromArgb( ( int )alpha, fillColors[ i % fillColors.Length] );
                DrawCurvedAreaSegment( g, fillC, borderColor, deptPart, tension, resulotion, outLine, new PointF( startPoint.X, topPoints[i].Y ), topPoints[i], topPoints[i + 1], new PointF( startPoint.X, topPoints[i + 1].Y ), new PointF[] { topPoints[preIndex], topPoints[curIndex], topPoints[postIndex], topPoints[post2Index] } );

                preIndex = curIndex;
                curIndex = postIndex;
                postIndex = post2Index;
                post2Index++;
                if( post2Index >= pointsCount )
                {
                    post2Index = pointsCount - 1;
                }
            }
        }

        /// <summary>
        /// Draw three side skew wall with out-line permission according to the perspective angle.
        /// the color of each side are generated from base color.should pass  from and to Z-Order.
        /// </summary>
        public void FillPerspectiveCurvedArea( Graphics g, PointF[] points, float tension, PointF startPoint, PointF stopPoint, Size depth, float fromZOrder, float toZOrder, BackgroundStyle fillStyle )
        {
            if( points.Length < 2 )
            {
                throw new ArgumentException( "The array of PointF much be grater than or equel two point.", "points" );
            }
            if( fromZOrder < 0 || fromZOrder > 100 )
            {
                throw new ArgumentException( "this value should be between 0-100", "fromZOrder" );
            }
            if( toZOrder < 0 || toZOrder > 100 )
            {
                throw new ArgumentException( "this value should be between 0-100", "toZOrder" );
            }
            if( fromZOrder >= toZOrder )
            {
                throw new ArgumentException( "The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder" );
            }

            int pointsCount = points.Length;

            PointF[] topPoints = new PointF[pointsCount];
            Array.Copy( points, topPoints, pointsCount );

            // downPoints is the reversed far curve. It is moved by toZOrder percent, which places
            // it exactly deptPart beyond topPoints, and it is reversed so the back face and the
            // pointsCount - 1 - k mapping work as in the SizeF overload.
            PointF[] downPoints = new PointF[pointsCount];
            Array.Copy( points, downPoints, pointsCount );
            Array.Reverse( downPoints );
            SizeF deptPart = new SizeF( depth.Width * ( ( toZOrder - fromZOrder ) / 100 ), depth.Height * ( ( toZOrder - fromZOrder ) / 100 ) );
            for( int i = 0; i < pointsCount; i++ )
            {
                topPoints[i].X += depth.Width * ( fromZOrder / 100 );
                topPoints[i].Y -= depth.Height * ( fromZOrder / 100 );
                downPoints[i].X += depth.Width * ( toZOrder / 100 );
                downPoints[i].Y -= depth.Height * ( toZOrder / 100 );
            }

            // Only the fromZOrder shift is applied to the baseline ends; their far copies come
            // from DetectDepth with deptPart.
            startPoint.X += depth.Width * ( fromZOrder / 100 );
            startPoint.Y -= depth.Height * ( fromZOrder / 100 );
            stopPoint.X += depth.Width * ( fromZOrder / 100 );
            stopPoint.Y -= depth.Height * ( fromZOrder / 100 );

            GraphicsPath gp = new GraphicsPath();
            SolidBrush fillBrush = new SolidBrush( Color.FromArgb( 80, Color.Gray ) );
            // The alpha-80 gray base is kept unchanged so every face's tint is derived from the
            // same color.
            Color fillColor = Color.FromArgb( 80, Color.Gray );

            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Bottom );

            PointF[] cornerPoints = new PointF[] {startPoint, stopPoint,
                                                     DetectDepth(stopPoint, deptPart),
                                                     DetectDepth(startPoint, deptPart)};
            // Each flat face is painted in this order: the style paints the corner polygon, the
            // derived gray tint is filled over it, then the style's border is drawn.
            fillStyle.ApplyBackgroundStyle( g, cornerPoints );
            g.FillPolygon( fillBrush, cornerPoints );
            fillStyle.BorderObject.ApplyBorder( g, fillStyle.Alpha, cornerPoints );


            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Back );
            // The back face follows the far curve, which starts at the far copy of the last point,
            // then closes through the far start and stop points.
            gp.AddLine( DetectDepth( stopPoint, deptPart ), downPoints[0] );
            gp.AddCurve( downPoints, tension );
            gp.AddLine( gp.GetLastPoint(), DetectDepth( startPoint, deptPart ) );
            gp.CloseFigure();
            fillStyle.ApplyBackgroundStyle( g, gp );
            g.FillPath( fillBrush, gp );
            fillStyle.BorderObject.ApplyBorder( g, fillStyle.Alpha, gp );
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Left );
            cornerPoints = new PointF[] {startPoint,  topPoints[0],
                                            DetectDepth(topPoints[0], deptPart),
                                            DetectDepth(startPoint, deptPart)};
            fillStyle.ApplyBackgroundStyle( g, cornerPoints );
            g.FillPolygon( fillBrush, cornerPoints );
            fillStyle.BorderObject.ApplyBorder( g, fillStyle.Alpha, cornerPoints );
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Right );
            cornerPoints = new PointF[] {stopPoint,  topPoints[pointsCount - 1],
                                            DetectDepth(topPoints[pointsCount - 1], deptPart),
                                            DetectDepth(stopPoint, deptPart)};
            fillStyle.ApplyBackgroundStyle( g, cornerPoints );
            g.FillPolygon( fillBrush, cornerPoints );
            fillStyle.BorderObject.ApplyBorder( g, fillStyle.Alpha, cornerPoints );
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Top );
            int resulotion = 10;
            int prePreIndex = 0;
            int preIndex = 0;
            int centerIndex = 1;
            int postIndex = Math.Min( 2, pointsCount - 1 );
            gp.Reset();
            // The top face is built strip by strip with the same index window and
            // reverse-then-append order as the SizeF overload, each strip styled, tinted and
            // bordered.
            for( int i = 0; i < pointsCount - 1; i++ )
            {
                gp.AddLines( GetCanonicalSegment( topPoints[prePreIndex], topPoints[preIndex], topPoints[centerIndex], topPoints[postIndex], tension, resulotion ) );
                gp.Reverse();
                gp.AddLines( GetCanonicalSegment( downPoints[pointsCount - 1 - prePreIndex], downPoints[pointsCount - 1 - preIndex], downPoints[pointsCount - 1 - centerIndex], downPoints[pointsCount - 1 - postIndex], tension, resulotion ) );
                gp.CloseFigure();
                fillStyle.ApplyBackgroundStyle( g, gp );
                g.FillPath( fillBrush, gp );
                fillStyle.BorderObject.ApplyBorder( g, fillStyle.Alpha, gp );
                gp.Reset();

                prePreIndex = preIndex;
                preIndex = centerIndex;
                centerIndex = postIndex;
                postIndex++;
                if( postIndex >= pointsCount )
                {
                    postIndex = pointsCount - 1;
                }
            }
            // The front face runs from the shifted startPoint along the near curve to the shifted
            // stopPoint. It gets the style and border but no gray tint.
            gp.Reset();
            gp.AddLine( startPoint, topPoints[0] );
            gp.AddCurve( topPoints, tension );
            gp.AddLine( gp.GetLastPoint(), stopPoint );
            gp.CloseFigure();

            fillStyle.ApplyBackgroundStyle( g, gp );
            fillStyle.BorderObject.ApplyBorder( g, fillStyle.Alpha, gp );

            gp.Dispose();
            fillBrush.Dispose();


        }


        /// <summary>
        /// Draw curved area passed by curves and key points with out-line permission according to the perspective angle.
        /// the color of each side are generated from base color.
        /// </summary>
        private void DrawCurvedAreaSegment( Graphics g, Color fillColor, Color borderColor, SizeF depth, float tension, int resolution, bool outLine, PointF bottomLeft, PointF topLeft, PointF topRight, PointF bottomRight, PointF[] curves )
        {
            // Draws one extruded segment. The corners define the flat faces, while curves holds
            // four control points whose middle two should equal topLeft and topRight, because the
            // front face runs from the curve's end straight to bottomRight and closes at
            // bottomLeft.
            SolidBrush fillBrush = new SolidBrush( fillColor );
            Pen borderPen = new Pen( borderColor );
            GraphicsPath gp = new GraphicsPath();

            PointF[] topCurvePoints = this.GetCanonicalSegment( curves[0], curves[1], curves[2], curves[3], tension, resolution );
            // The far curve is rebuilt from the far copies of the four control points, with the
            // same tension and resolution, so it pairs up with the near curve when the top strip
            // is joined.
            PointF[] downCurvePoints = this.GetCanonicalSegment( DetectDepth( curves[0], depth ), DetectDepth( curves[1], depth ), DetectDepth( curves[2], depth ), DetectDepth( curves[3], depth ), tension, resolution );

            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Bottom );
            // The bottom face is the quad between the two bottom corners and their far copies.
            PointF[] points = new PointF[] {bottomLeft, bottomRight, DetectDepth(bottomRight, depth), DetectDepth(bottomLeft, depth)};
            g.FillPolygon( fillBrush, points );
            if( outLine == true )
            {
                g.DrawPolygon( borderPen, points );
            }

            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Back );
            // The back face follows the far curve, then a line from the far bottom-right to the
            // far bottom-left corner. The path also joins the curve's end to the far bottom-right,
            // and CloseFigure returns to the curve's start.
            gp.AddLines( downCurvePoints );
            gp.AddLine( DetectDepth( bottomRight, depth ), DetectDepth( bottomLeft, depth ) );
            gp.CloseFigure();

            g.FillPath( fillBrush, gp );
            if( outLine == true )
            {
                g.DrawPath( borderPen, gp );
            }

            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Left );
            // The left and right faces are quads joining each bottom corner to its top corner and
            // their far copies.
            points = new PointF[] {bottomLeft, topLeft, DetectDepth(topLeft, depth), DetectDepth(bottomLeft, depth)};
            g.FillPolygon( fillBrush, points );
            if( outLine == true )
            {
                g.DrawPolygon( borderPen, points );
            }
            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Right );
            points = new PointF[] {bottomRight, topRight, DetectDepth(topRight, depth), DetectDepth(bottomRight, depth)};
            g.FillPolygon( fillBrush, points );
            if( outLine == true )
            {
                g.DrawPolygon( borderPen, points );
            }

            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Top );
            gp.Reset();
            gp.AddLines( topCurvePoints );
            // Reversing the near curve lets the path go back along it and forward along the far
            // curve, so the top strip closes without crossing itself.
            gp.Reverse();
            gp.AddLines( downCurvePoints );
            gp.CloseFigure();
            g.FillPath( fillBrush, gp );
            if( outLine == true )
            {
                g.DrawPath( borderPen, gp );
            }



            fillBrush.Color = Wall.GetSideColor( fillColor, WallSide.Front );
            gp.Reset();
            // The front face is painted last, over the others: the near curve, a line to
            // bottomRight, a line along the baseline to bottomLeft, then closed back to the
            // curve's start.
            gp.AddLines( topCurvePoints );
            gp.AddLine( gp.GetLastPoint(), bottomRight );
            gp.AddLine( bottomRight, bottomLeft );
            gp.CloseFigure();
            g.FillPath( fillBrush, gp );
            if( outLine == true )
            {
                g.DrawPath( borderPen, gp );
            }

            gp.Dispose();
            borderPen.Dispose();
            fillBrush.Dispose();
        }
    }
}
