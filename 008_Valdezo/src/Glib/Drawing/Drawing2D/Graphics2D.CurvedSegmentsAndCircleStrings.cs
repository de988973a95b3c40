/*
 * Builds GDI+ outlines for one segment of an area series and draws chart label text rotated about
 * a point. A segment can be a flat or curved 2D region, or a 3D block pushed back along a depth
 * axis. Every segment method takes a segment number k and works on points k and k+1. The curved
 * variants also read the neighbours k-1 and k+2 through GetCurvedSegment. The 3D variants offset
 * copies of the points by a depth size scaled by Z orders given as percentages, then join the
 * shifted copies with side and top faces, while the static text helpers measure, size and draw a
 * string in its own rotated coordinate space.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Valdezo.Utils;

namespace Valdezo.Glib.Drawing.Drawing2D
{
	/// <summary>
	/// Graphics2D 클래스는 Plot클래스를 상속받아
	/// 2차원 그래픽에 대한 렌더링 기능을 추가한다.
	/// </summary>
	public partial class Graphics2D : Plot , IDisposable
	{				
		#region Methods for drawing

		/// <summary>
		/// Returns a three-face outline for straight segment k: a side face joining the fromZOrder
		/// and toZOrder copies of points k+1, a face made only of fromZOrder corners, and a top
		/// face spanning both depths. The plain corners are placed through DetectDepth with
		/// toZOrder and the d-prefixed ones with fromZOrder, and all three polygons share one
		/// winding-fill path.
		/// </summary>
		public GraphicsPath GetView3DAreaSegment(PointF[] topPoints , PointF[] bottomPoints , Size depth , float fromZOrder , float toZOrder , int segmentNumber) {
			
			if(segmentNumber >= topPoints.Length || segmentNumber >= bottomPoints.Length) {
				throw new ArgumentException ("The array of PointF much be grater than or equel the segment number." , "segmentNumber");
			}
			
			// Runs after the length check with the top length, the segment number and both Z
			// orders, so anything it rejects is rejected before a path is allocated.
			CheckGetView3DArgument(topPoints.Length , segmentNumber , fromZOrder , toZOrder );
				
			int topLength = topPoints.Length;
			int bottomLength = bottomPoints.Length;
			
			PointF[] trTopPoints = new PointF[topPoints.Length];
			PointF[] trBottomPoints = new PointF[topPoints.Length];			
			Array.Copy(topPoints , trTopPoints , topLength);
			Array.Copy(bottomPoints , trBottomPoints , bottomLength);
				
			GraphicsPath gp = new GraphicsPath (FillMode.Winding);
				
			PointF bl , br , tl , tr , dbl , dbr , dtl , dtr;
				
			bl = DetectDepth(trBottomPoints[segmentNumber] , depth , toZOrder );
			br = DetectDepth(trBottomPoints[segmentNumber + 1] , depth , toZOrder );
			tl = DetectDepth(trTopPoints[segmentNumber] , depth , toZOrder );
			tr = DetectDepth(trTopPoints[segmentNumber + 1] , depth , toZOrder );
				
			dbl = DetectDepth(bottomPoints[segmentNumber] , depth , fromZOrder );
			dbr = DetectDepth(bottomPoints[segmentNumber + 1] , depth , fromZOrder );
			dtl = DetectDepth(topPoints[segmentNumber] , depth , fromZOrder );
			dtr = DetectDepth(topPoints[segmentNumber + 1] , depth , fromZOrder );
				
			gp.AddPolygon(new PointF[] { dbr , dtr , tr , br} );
			gp.AddPolygon(new PointF[] { dbl , dbr , dtr , dtl } );
			gp.AddPolygon(new PointF[] { dtl , dtr , tr , tl } );
				
			return gp;
		}
			
		/// <summary>
		/// Retrieves the points of a curved segment.
		/// </summary>
		/// <returns>Points of the curved segment.</returns>
		/// <param name="segmentNumber">A segment number</param>
		public PointF[] GetCurvedSegment(PointF[] points , float tension , int resolution , int segmentNumber) {
			
			if(segmentNumber >= points.Length){
				throw new ArgumentException ("The array of PointF much be grater than or equel the segment number." , "segmentNumber");
			}
			
			// The four stations are a window of indices that slides one step per segment. For k =
			// 0 it is 0,0,1,2, so point 0 stands in for the missing left neighbour, and station2
			// and station3 are points k and k+1.
			int station1 = 0;
			int station2 = 0;
			int station3 = 1;
			int station4 = Math.Min(2 , points.Length - 1);
			int pointsLength = points.Length;
			// Each pass shifts the window right and clamps station4 at the last index. With 4
			// points and k = 2 the passes give 0,1,2,3 and then 1,2,3,3, so the last point doubles
			// as the missing right neighbour.
			for( int i = 0 ; i < segmentNumber ; i++) {				
				station1 = station2;
				station2 = station3;
				station3 = station4;
				station4 ++;
				if(station4 >= pointsLength) {
					station4 = pointsLength - 1;
				}
			}					
			// The curve points come from GetCanonicalSegment, which receives the four window
			// points with the tension and resolution unchanged.
			return GetCanonicalSegment(points[station1] , points[station2] , points[station3] , points[station4] , tension , resolution);
		}
		
		/// <summary>
		/// Builds a closed 2D outline for segment k, drawing the top and bottom edges as curves or
		/// straight lines independently. The bottom edge is added from k to k+1 and the path is
		/// then reversed, so the figure runs bottom k+1, bottom k, top k, top k+1. CloseFigure then
		/// joins top k+1 back to bottom k+1.
		/// </summary>
		public GraphicsPath GetCurvedAreaSegment (
			PointF[] topPoints , PointF[] bottomPoints , 
			float tension , int segmentNumber , bool topCurved , bool bottomCurved) {
				
			if(segmentNumber >= topPoints.Length || segmentNumber >= bottomPoints.Length) {
				throw new ArgumentException ("The array of PointF much be grater than or equel the segment number." , "segmentNumber");
			}
				
			GraphicsPath path = new GraphicsPath();
				
			int resolution = 10;
				
			if(bottomCurved)
				path.AddLines(
					GetCurvedSegment(bottomPoints , tension , resolution , segmentNumber) 
				);
			else path.AddLine(bottomPoints[segmentNumber] , bottomPoints[segmentNumber + 1]);
				
			// Reversing while the path holds only the bottom edge makes it end at bottom k, so the
			// top edge added next starts its figure from the left end instead of crossing the area
			// diagonally.
			path.Reverse();
				
			if(topCurved) 
				path.AddLines(
					GetCurvedSegment(topPoints , tension , resolution , segmentNumber)
				);
			else path.AddLine(topPoints[segmentNumber] , topPoints[segmentNumber + 1]);
				
			path.CloseFigure();
				
			return path;
		}
			
		/// <summary>
		/// Builds a 3D block for segment k as three figures in one winding-fill path. The first is
		/// the area outline at the fromZOrder depth. The second is a side face joining the
		/// fromZOrder and toZOrder copies of point k+1. The third is the top face between both
		/// depths, and top and bottom may each be curved or straight.
		/// </summary>
		public GraphicsPath GetView3DCurvedAreaSegment (
			PointF[] topPoints , PointF[] bottomPoints , 
			Size depth , float fromZOrder , float toZOrder , 
			float tension , int segmentNumber , bool topCurved , bool bottomCurved
		) {
				
			if(segmentNumber >= topPoints.Length || segmentNumber >= bottomPoints.Length) {
				throw new ArgumentException ("The array of PointF much be grater than or equel the segment number." , "segmentNumber");
			}
			
			CheckGetView3DArgument(topPoints.Length , segmentNumber , fromZOrder , toZOrder );
				
			int topLength = topPoints.Length;
			int bottomLength = bottomPoints.Length;
			
			PointF[] trTopPoints = new PointF[topPoints.Length];
			PointF[] trBottomPoints = new PointF[topPoints.Length];			
			Array.Copy(topPoints , trTopPoints , topLength);
			Array.Copy(bottomPoints , trBottomPoints , bottomLength);
							
			// The reversed copies carry the toZOrder offset and the tr copies carry the fromZOrder
			// offset; reversed index n-1-i is original point i.
			PointF[] rTopPoints = new PointF[topLength]; 
			Array.Copy(topPoints , rTopPoints , topLength);
			Array.Reverse(rTopPoints);
			
			PointF[] rBottomPoints = new PointF[bottomLength]; 
			Array.Copy(bottomPoints , rBottomPoints , topLength);
			Array.Reverse(rBottomPoints);

			//다음 부분은 아마 GetCurveSegment 함수랑 비슷할 것이다.
			
			int resolution = 10;
				
			// Same sliding window as GetCurvedSegment, so the stations are exactly the indices
			// that call reads for segment k, and also the originals of the reversed segment n-2-k.
			int station1 = 0;
			int station2 = 0;
			int station3 = 1;
			int station4 = Math.Min(2 , topLength - 1);
				
			for(int i = 0 ; i < segmentNumber ; i++) {
					
				station1 = station2;
				station2 = station3;
				station3 = station4;
				station4 ++;
				if(station4 >= topLength) {
					station4 = topLength - 1;
				}
			}

			int currentStation;


			// Only the four window points are shifted, because every curve and polygon built below
			// reads no other index.
			for( int i = 0 ; i < 4 ; i ++) {
				if(i == 0) currentStation = station1;
				else if(i == 1) currentStation = station2;
				else if(i == 2) currentStation = station3;
				else currentStation = station4;

				// At the first segment stations 1 and 2 are both index 0, and at the last segment
				// stations 3 and 4 are both the last index. Skipping those passes keeps both
				// copies from shifting that repeated point twice.
				if(segmentNumber == 0 && i == 1) continue;
				if(segmentNumber == topLength - 2 && i == 3) continue;

				// The offset is the depth scaled by the Z order as a percentage, moving right in X
				// and up in Y. With a depth of 20 by 10 and fromZOrder 50, a point moves +10 in X
				// and -5 in Y.
				trTopPoints[currentStation].X += depth.Width * (fromZOrder / 100f);
				trTopPoints[currentStation].Y -= depth.Height * (fromZOrder / 100f);
				trBottomPoints[currentStation].X += depth.Width * (fromZOrder / 100f);
				trBottomPoints[currentStation].Y -= depth.Height * (fromZOrder / 100f);

				rTopPoints[topLength - 1 - currentStation].X += depth.Width * (toZOrder / 100f);
				rTopPoints[topLength - 1 - currentStation].Y -= depth.Height * (toZOrder / 100f);
				rBottomPoints[topLength - 1 - currentStation].X += depth.Width * (toZOrder / 100f);
				rBottomPoints[topLength - 1 - currentStation].Y -= depth.Height * (toZOrder / 100f);
			}
				
			//여기까지
				
			GraphicsPath path = new GraphicsPath( FillMode.Winding );
				
			// The bottom curve is reversed so it runs from k+1 back to k, and the top curve then
			// continues from point k, matching the 2D area outline at the fromZOrder depth.
			if(bottomCurved) {
				PointF[] pf = GetCurvedSegment(trBottomPoints , tension , resolution, segmentNumber);
				Array.Reverse(pf);
				path.AddLines( pf );

			} else path.AddLine(trBottomPoints[segmentNumber + 1] , trBottomPoints[segmentNumber]);				
				
			if(topCurved)
				path.AddLines(
					GetCurvedSegment(trTopPoints , tension , resolution , segmentNumber)
				);
			else path.AddLine(trTopPoints[segmentNumber] , trTopPoints[segmentNumber + 1]);

				
			//Z-가깝고 -z먼 면
			path.AddPolygon(
				new PointF[]{
					trBottomPoints[segmentNumber +1 ] , //앞
					rBottomPoints[topLength - 2 - segmentNumber] ,
					rTopPoints[topLength - 2 - segmentNumber] ,
					trTopPoints[segmentNumber + 1] //뒤
				}
			);
				
			// The fromZOrder top curve runs k to k+1, and the reversed toZOrder curve for segment
			// n-2-k runs from original k+1 back to k, so closing the figure seals a band between
			// the two depths. The straight branch uses the same four corners as a polygon.
			if(topCurved) {
				PointF[] topSegment = GetCurvedSegment(trTopPoints , tension , resolution , segmentNumber);
				path.AddLines(topSegment);
				path.AddLines(GetCurvedSegment(rTopPoints , tension , resolution , topLength - 2 - segmentNumber));
				path.CloseFigure();

			} else path.AddPolygon(new PointF [] {
									   trTopPoints[segmentNumber] , 
									   trTopPoints[segmentNumber + 1] , 
									   rTopPoints[topLength - 2 - segmentNumber] , 
									   rTopPoints[topLength - 1 - segmentNumber]
								   });
				path.CloseFigure();
				return path;
		}
		#endregion
					
		#region Support Method for Text Drawing 

		/// <summary>
		/// Returns the box between position and the point PointinArc gives for the measured width
		/// and the angle. Only the width is measured, so the text height does not widen the box.
		/// </summary>
		public static RectangleF GetCircleStringBound(
			Graphics g , PointF position , string text , Font font , float angle
			) {
			float textWidth = g.MeasureString(text , font).Width;
			PointF nPosition = PointinArc(position , textWidth , angle );
			
			return RectangleF.FromLTRB(
				Math.Min(position.X , nPosition.X) ,
				Math.Min(position.Y , nPosition.Y) ,
				Math.Max(position.X , nPosition.X) ,
				Math.Max(position.Y , nPosition.Y) );
		}
	
		public static SizeF GetCircleStringSize(
			Graphics g , string text , Font font , float angle
			) {

			// At 0 and 180 degrees the plain measured size, height included, is returned; any
			// other angle gets the box from GetCircleStringBound taken around the origin.
			if(angle == 0 || angle == 180 )
				return g.MeasureString(text, font);

			return GetCircleStringBound(
				g , Point.Empty , text , font , angle
				).Size;
		}	

		/// <summary>
		/// Draws the text in a space translated to position and rotated by angle, inside a graphics
		/// container so EndContainer restores the caller's transform.
		/// </summary>
		public static void DrawCircleString ( 
			Graphics g , PointF position , SizeF size, string text, Font font ,
			Color color , float angle , bool flip , 
			StringAlignment alignment , StringAlignment lineAlignment
			) {
							
			SolidBrush brush = new SolidBrush(color);
			StringFormat formatter = new StringFormat();
			
			formatter.LineAlignment = lineAlignment;
			formatter.Alignment = alignment;
				
			// The caller's smoothing and text hint are read before BeginContainer and set again
			// inside it, so the text is drawn with the caller's settings.
			SmoothingMode osm = g.SmoothingMode;
			TextRenderingHint tr = g.TextRenderingHint;				
			System.Drawing.Drawing2D.GraphicsContainer
					container = g.BeginContainer();
				
			g.SmoothingMode = osm;
			g.TextRenderingHint = tr;
			
			g.TranslateTransform(position.X, position.Y);
					
			// Flipping turns the text a further 180 degrees. Near and Far swap because the rotated
			// x axis now points the other way, while Center is left as it is.
			if(flip){
				g.RotateTransform(180f + angle);
						
				if(alignment == StringAlignment.Near)
					formatter.Alignment = StringAlignment.Far;
				else if(alignment == StringAlignment.Far)
					formatter.Alignment = StringAlignment.Near;
			}else{															
				g.RotateTransform(angle);
			}
				
			// With no size the text is anchored at the rotated origin by the format's alignments.
			// With a size it is laid into a box centred horizontally on the origin and starting at
			// it vertically, so 80 by 20 gives the box -40, 0, 80, 20.
			if(size.IsEmpty)				
				g.DrawString(text , font , brush , new Point(0, 0), formatter);
			else {
				formatter.Trimming = StringTrimming.Character;				
				// At exactly 90 degrees the width and height are swapped, so the same 80 by 20
				// size gives -10, 0, 20, 80.
				if(angle != 90f)
					g.DrawString(
						text , font , brush , 
						new RectangleF(
						-size.Width/2 , 
						0, 
						size.Width , 
						size.Height
						) , formatter);
				else
					g.DrawString(
						text , font , brush , 
						new RectangleF(
						-size.Height/2 , 
						0, 				
						size.Height , 
						size.Width
						) , formatter);
			}
			// Ending the container drops the translate and rotate before the brush and format are
			// released.
			g.EndContainer(container);
			brush.Dispose();
			formatter.Dispose();			
		}

		/// <summary>
		/// Passes Size.Empty, so the text is anchored at the point with no layout box.
		/// </summary>
		public static void DrawCircleString ( 
			Graphics g , PointF position , string text, Font font ,
			Color color , float angle , bool flip , 
			StringAlignment alignment , StringAlignment lineAlignment
			) {
				
			DrawCircleString(g , position , Size.Empty , text , font , 
				color , angle , flip , alignment , lineAlignment);
		}
		#endregion	
		
		public override string ToString ()
		{
			// Reports the world and viewport bounds on two lines.
			return "World Bound : " + WorldBound.ToString() 
				+ "\n ViewportBound : " + ViewportBound.ToString();
		}

	}			
}
