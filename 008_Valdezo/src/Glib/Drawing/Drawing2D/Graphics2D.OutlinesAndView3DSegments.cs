using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Valdezo.Elements.Background;

namespace Valdezo.Glib.Drawing.Drawing2D
{
	public partial class Graphics2D : Valdezo.Glib.Drawing.Plot, IDisposable
	{
		#region DrawPerspective.cs

		/// <summary>
		/// Draw a perspective curves.
		/// </summary>
		/// <param name="g">The graphics surface.</param>
		/// <param name="borderPen">The border color.</param>
		/// <param name="points">Points on graph.</param>
		/// <param name="tension">The curving factor generally between 0.0 and 1.0 
		/// exept that value 0.0 is equel to a line and values less than zero are not allowable.</param>
		/// <param name="depth">The depth size.</param>
		/// <param name="fromZOrder">Front Postion of the curves.</param>
		/// <param name="toZOrder">Back Postion of the curves.</param>
		public void DrawPerspectiveCurves(Graphics g, Pen borderPen,
			PointF[] points, float tension, Size depth, float fromZOrder, float toZOrder)
		{
			if (points.Length < 2)
				throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");

			if (fromZOrder < 0 || fromZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "fromZOrder");
			if (toZOrder < 0 || toZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "toZOrder");
			if (fromZOrder >= toZOrder)
				throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");

			int pointCount = points.Length;

			points = (PointF[])points.Clone();
			PointF[] backPoints = new PointF[pointCount];
			Array.Copy(points, backPoints, pointCount);
			Array.Reverse(backPoints);

			for (int i = 0; i < pointCount; i++)
			{
				points[i].X += (depth.Width) * (fromZOrder / 100);
				points[i].Y -= (depth.Height) * (fromZOrder / 100);

				backPoints[i].X += (depth.Width) * (toZOrder / 100);
				backPoints[i].Y -= (depth.Height) * (toZOrder / 100);
			}

			GraphicsPath path = new GraphicsPath();
			const int TENSION_SEGMENT_LENGTH = 10;
			int pi = 0, pj = 0, pk = 1, pl = Math.Min(2, pointCount - 1);
			for (int i = 0; i < pointCount - 1; i++)
			{
				path.AddLines(GetCanonicalSegment(points[pi], points[pj], points[pk], points[pl], tension, TENSION_SEGMENT_LENGTH));
				path.Reverse();
				path.AddLines(GetCanonicalSegment(backPoints[pointCount - 1 - pi], backPoints[pointCount - 1 - pj], backPoints[pointCount - 1 - pk], backPoints[pointCount - 1 - pl], tension, TENSION_SEGMENT_LENGTH));
				path.CloseFigure();
				g.DrawPath(borderPen, path);
				path.Reset();

				pi = pj; pj = pk; pk = pl;
				pl++;
				if (pl >= pointCount)
					pl = pointCount - 1;
			}
			path.Dispose();
		}

		/// <summary>
		/// Draw a 2-sided perspective area.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="borderPen">The border color.</param>
		/// <param name="tension">The curving factor generally between 0.0 and 1.0 
		/// exept that value 0.0 is equel to a line and values less than zero are not allowable.</param>
		/// <param name="bottomPoints">The front array of PointF.</param>
		/// <param name="topPoints">The back array of PointF.</param>
		/// <param name="depth">The depth size.</param>
		/// <param name="fromZOrder">Front Postion of the curves.</param>
		/// <param name="toZOrder">Back Postion of the curves.</param>
		public void Draw2SidePerspectiveCurvedArea(Graphics g, Pen borderPen, float tension,
			PointF[] bottomPoints, PointF[] topPoints, Size depth, float fromZOrder, float toZOrder)
		{
			if (topPoints.Length < 2)
				throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");

			if (fromZOrder < 0 || fromZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "fromZOrder");
			if (toZOrder < 0 || toZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "toZOrder");
			if (fromZOrder >= toZOrder)
				throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");

			SizeF depthF = new SizeF(depth.Width * ((toZOrder - fromZOrder) / 100), depth.Height * ((toZOrder - fromZOrder) / 100));

			int length = topPoints.Length;
			int bLength = bottomPoints.Length;
			PointF[] topFront = GenerateInvertedPoint(topPoints, depth, fromZOrder);
			PointF[] bottomFront = GenerateInvertedPoint(bottomPoints, depth, fromZOrder);
			PointF[] topBack = GenerateInvertedPoint(topFront, depthF);
			PointF[] bottomBack = GenerateInvertedPoint(bottomFront, depthF);

			for (int i = 0; i < bLength; i++)
			{
				g.DrawLine(borderPen, bottomFront[i], bottomBack[i]);
			}
			g.DrawLine(borderPen, bottomBack[0], topBack[0]);
			g.DrawCurve(borderPen, bottomBack, tension);
			g.DrawCurve(borderPen, topBack, tension);
			g.DrawLine(borderPen, bottomBack[bLength - 1], topBack[length - 1]);
			for (int i = 0; i < length; i++)
			{
				g.DrawLine(borderPen, topFront[i], topBack[i]);
			}
			g.DrawLine(borderPen, bottomFront[0], topFront[0]);
			g.DrawCurve(borderPen, bottomFront, tension);
			g.DrawCurve(borderPen, topFront, tension);
			g.DrawLine(borderPen, bottomFront[bLength - 1], topFront[length - 1]);
		}

		/// <summary>
		/// Draw a 2-sided perspective area.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="borderPen">The border color.</param>
		/// <param name="bottomPoints">The front array of PointF.</param>
		/// <param name="topPoints">The back array of PointF.</param>
		/// <param name="depth">The depth size.</param>
		/// <param name="fromZOrder">Front Postion of the curves.</param>
		/// <param name="toZOrder">Back Postion of the curves.</param>
		public void Draw2SidePerspectiveArea(Graphics g, Pen borderPen,
			PointF[] bottomPoints, PointF[] topPoints, Size depth, float fromZOrder, float toZOrder)
		{
			if (topPoints.Length < 2)
				throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");

			if (fromZOrder < 0 || fromZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "fromZOrder");
			if (toZOrder < 0 || toZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "toZOrder");
			if (fromZOrder >= toZOrder)
				throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");

			SizeF depthF = new SizeF(depth.Width * ((toZOrder - fromZOrder) / 100), depth.Height * ((toZOrder - fromZOrder) / 100));

			int length = topPoints.Length;
			int bLength = bottomPoints.Length;
			PointF[] topFront = GenerateInvertedPoint(topPoints, depth, fromZOrder);
			PointF[] bottomFront = GenerateInvertedPoint(bottomPoints, depth, fromZOrder);
			PointF[] topBack = GenerateInvertedPoint(topFront, depthF);
			PointF[] bottomBack = GenerateInvertedPoint(bottomFront, depthF);

			for (int i = 0; i < bLength; i++)
			{
				g.DrawLine(borderPen, bottomFront[i], bottomBack[i]);
			}
			g.DrawLine(borderPen, bottomBack[0], topBack[0]);
			g.DrawLines(borderPen, bottomBack);
			g.DrawLines(borderPen, topBack);
			g.DrawLine(borderPen, bottomBack[bLength - 1], topBack[length - 1]);
			for (int i = 0; i < length; i++)
			{
				g.DrawLine(borderPen, topFront[i], topBack[i]);
			}
			g.DrawLine(borderPen, bottomFront[0], topFront[0]);
			g.DrawLines(borderPen, bottomFront);
			g.DrawLines(borderPen, topFront);
			g.DrawLine(borderPen, bottomFront[bLength - 1], topFront[length - 1]);
		}

		/// <summary>
		/// Draw a perspective area.
		/// </summary>
		/// <param name="g">The graphics surface.</param>
		/// <param name="borderPen">The border color.</param>
		/// <param name="points">Points on graph.</param>
		/// <param name="startPoint">The starting point.</param>
		/// <param name="stopPoint">The stop point.</param>
		/// <param name="depth">The depth size.</param>
		/// <param name="fromZOrder">Front Postion of the curves.</param>
		/// <param name="toZOrder">Back Postion of the curves.</param>
		public void DrawPerspectiveArea(Graphics g, Pen borderPen,
			PointF[] points, PointF startPoint, PointF stopPoint, Size depth, float fromZOrder, float toZOrder)
		{
			if (points.Length < 2)
				throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");

			if (fromZOrder < 0 || fromZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "fromZOrder");
			if (toZOrder < 0 || toZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "toZOrder");
			if (fromZOrder >= toZOrder)
				throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");

			int pointCount = points.Length;

			PointF[] pointsFront = new PointF[pointCount];
			Array.Copy(points, pointsFront, pointCount);

			PointF[] pointsBack = new PointF[pointCount];
			Array.Copy(points, pointsBack, pointCount);
			Array.Reverse(pointsBack);

			SizeF depthF = new SizeF(depth.Width * ((toZOrder - fromZOrder) / 100), depth.Height * ((toZOrder - fromZOrder) / 100));

			for (int i = 0; i < pointCount; i++)
			{
				pointsFront[i].X += (depth.Width) * (fromZOrder / 100);
				pointsFront[i].Y -= (depth.Height) * (fromZOrder / 100);

				pointsBack[i].X += (depth.Width) * (toZOrder / 100);
				pointsBack[i].Y -= (depth.Height) * (toZOrder / 100);
			}

			startPoint.X += (depth.Width) * (fromZOrder / 100);
			startPoint.Y -= (depth.Height) * (fromZOrder / 100);

			stopPoint.X += (depth.Width) * (fromZOrder / 100);
			stopPoint.Y -= (depth.Height) * (fromZOrder / 100);

			GraphicsPath path = new GraphicsPath();

			PointF[] squarePoint = new PointF[] {
												startPoint, 
												stopPoint, 
												DetectDepth(stopPoint, depthF),
												DetectDepth(startPoint, depthF)
											   };
			g.DrawPolygon(borderPen, squarePoint);

			path.AddLine(DetectDepth(stopPoint, depthF), pointsBack[0]);
			path.AddLines(pointsBack);
			path.AddLine(path.GetLastPoint(), DetectDepth(startPoint, depthF));
			path.CloseFigure();
			g.DrawPath(borderPen, path);

			squarePoint = new PointF[]{
										  startPoint, 
										  pointsFront[0],
										  DetectDepth(pointsFront[0], depthF),
										  DetectDepth(startPoint, depthF)
									  };
			g.DrawPolygon(borderPen, squarePoint);

			squarePoint = new PointF[]{
										  stopPoint, 
										  pointsFront[pointCount - 1],
										  DetectDepth(pointsFront[pointCount - 1], depthF),
										  DetectDepth(stopPoint, depthF)
									  };
			g.DrawPolygon(borderPen, squarePoint);

			for (int i = 0; i < pointCount - 1; i++)
			{
				squarePoint = new PointF[]{
											  pointsFront[i],
											  pointsFront[i + 1],
											  pointsBack[pointCount - 2 - i],
											  pointsBack[pointCount - 1 - i]
										  };
				g.DrawPolygon(borderPen, squarePoint);
			}

			path.Reset();

			path.AddLine(startPoint, pointsFront[0]);
			path.AddLines(pointsFront);
			path.AddLine(path.GetLastPoint(), stopPoint);
			path.CloseFigure();
			g.DrawPath(borderPen, path);

			path.Dispose();
		}

		/// <summary>
		/// Draw a perspective curved area.
		/// </summary>
		/// <param name="g">The graphics surface.</param>
		/// <param name="borderPen">The border color.</param>
		/// <param name="points">Points on graph.</param>
		/// <param name="tension">The curving factor generally between 0.0 and 1.0 
		/// exept that value 0.0 is equel to a line and values less than zero are not allowable.</param>
		/// <param name="startPoint">The starting point.</param>
		/// <param name="stopPoint">The stop point.</param>
		/// <param name="depth">The depth size.</param>
		/// <param name="fromZOrder">Front Postion of the curves.</param>
		/// <param name="toZOrder">Back Postion of the curves.</param>
		public void DrawPerspectiveCurvedArea(Graphics g, Pen borderPen,
			PointF[] points, float tension, PointF startPoint, PointF stopPoint, Size depth, float fromZOrder, float toZOrder)
		{
			if (points.Length < 2)
				throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");

			if (fromZOrder < 0 || fromZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "fromZOrder");
			if (toZOrder < 0 || toZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "toZOrder");
			if (fromZOrder >= toZOrder)
				throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");

			int pointCount = points.Length;

			PointF[] pointsFront = new PointF[pointCount];
			Array.Copy(points, pointsFront, pointCount);

			PointF[] pointsBack = new PointF[pointCount];
			Array.Copy(points, pointsBack, pointCount);
			Array.Reverse(pointsBack);

			SizeF depthF = new SizeF(depth.Width * ((toZOrder - fromZOrder) / 100), depth.Height * ((toZOrder - fromZOrder) / 100));

			for (int i = 0; i < pointCount; i++)
			{
				pointsFront[i].X += (depth.Width) * (fromZOrder / 100);
				pointsFront[i].Y -= (depth.Height) * (fromZOrder / 100);

				pointsBack[i].X += (depth.Width) * (toZOrder / 100);
				pointsBack[i].Y -= (depth.Height) * (toZOrder / 100);
			}

			startPoint.X += (depth.Width) * (fromZOrder / 100);
			startPoint.Y -= (depth.Height) * (fromZOrder / 100);

			stopPoint.X += (depth.Width) * (fromZOrder / 100);
			stopPoint.Y -= (depth.Height) * (fromZOrder / 100);

			GraphicsPath path = new GraphicsPath();

			PointF[] squarePoint = new PointF[] {
												startPoint, 
												stopPoint, 
												DetectDepth(stopPoint, depthF),
												DetectDepth(startPoint, depthF)
											   };
			g.DrawPolygon(borderPen, squarePoint);

			path.AddLine(DetectDepth(stopPoint, depthF), pointsBack[0]);
			path.AddCurve(pointsBack, tension);
			path.AddLine(path.GetLastPoint(), DetectDepth(startPoint, depthF));
			path.CloseFigure();
			g.DrawPath(borderPen, path);

			squarePoint = new PointF[]{
										  startPoint, 
										  pointsFront[0],
										  DetectDepth(pointsFront[0], depthF),
										  DetectDepth(startPoint, depthF)
									  };
			g.DrawPolygon(borderPen, squarePoint);

			squarePoint = new PointF[]{
										  stopPoint, 
										  pointsFront[pointCount - 1],
										  DetectDepth(pointsFront[pointCount - 1], depthF),
										  DetectDepth(stopPoint, depthF)
									  };
			g.DrawPolygon(borderPen, squarePoint);

			path.Reset();
			const int TENSION_SEGMENT_LENGTH = 10;
			int pi = 0, pj = 0, pk = 1, pl = Math.Min(2, pointCount - 1);
			for (int i = 0; i < pointCount - 1; i++)
			{
				path.AddLines(GetCanonicalSegment(pointsFront[pi], pointsFront[pj], pointsFront[pk], pointsFront[pl], tension, TENSION_SEGMENT_LENGTH));
				path.Reverse();
				path.AddLines(GetCanonicalSegment(pointsBack[pointCount - 1 - pi], pointsBack[pointCount - 1 - pj], pointsBack[pointCount - 1 - pk], pointsBack[pointCount - 1 - pl], tension, TENSION_SEGMENT_LENGTH));
				path.CloseFigure();
				g.DrawPath(borderPen, path);
				path.Reset();

				pi = pj; pj = pk; pk = pl;
				pl++;
				if (pl >= pointCount)
					pl = pointCount - 1;
			}

			path.Reset();

			path.AddLine(startPoint, pointsFront[0]);
			path.AddCurve(pointsFront, tension);
			path.AddLine(path.GetLastPoint(), stopPoint);
			path.CloseFigure();
			g.DrawPath(borderPen, path);

			path.Dispose();
		}
		#endregion

		/// <summary>
		/// Draw doughnut path in the specified Graphic surface.
		/// </summary>
		/// <param name="g">The graphic surface.</param>
		/// <param name="center">The center of doughnut</param>
		/// <param name="near">The space between center point to near side of doughnut.</param>
		/// <param name="far">The space between center point to far side of doughnut.</param>
		/// <param name="start">Staring position in degree.</param>
		/// <param name="sweep">Sweeping horizontal position ion degree.</param>
		/// <param name="borderColor">The border color.</param>
		/// <param name="thickness">The line thickness.</param>
		public void DrawDoughnut(Graphics g, PointF center, float near, float far, float start, float sweep, Color borderColor, int thickness)
		{
			GraphicsPath path = GetDoughnutPath(center, near, far, start, sweep);
			Pen pen = new Pen(borderColor, thickness);
			g.DrawPath(pen, path);
			path.Dispose();
			pen.Dispose();
		}


		private void CheckGetView3DArgument(int length, int segmentNumber, float fromZOrder, float toZOrder)
		{
			if (length < 2)
				throw new ArgumentException("The array of PointF much be grater than or equel two point.", "points");
			if (segmentNumber >= length)
				throw new ArgumentException("Cannot get the segment outside the array length.", "segmentNumber");
			if (fromZOrder < 0 || fromZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "fromZOrder");
			if (toZOrder < 0 || toZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "toZOrder");
			if (fromZOrder >= toZOrder)
				throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
		}

		/// <summary>
		/// Get view 3D Line segment.
		/// </summary>
		/// <param name="points">The graph points.</param>
		/// <param name="depth">The total depth.</param>
		/// <param name="fromZOrder">The from position in Z order of this segment.</param>
		/// <param name="toZOrder">The to position in Z order of this segment.</param>
		/// <param name="segmentNumber">Segment number.</param>
		public GraphicsPath GetView3DLineSegment(PointF[] points, Size depth,
			float fromZOrder, float toZOrder, int segmentNumber)
		{
			CheckGetView3DArgument(points.Length, segmentNumber, fromZOrder, toZOrder);

			PointF p1 = DetectDepth(points[segmentNumber], depth, fromZOrder);
			PointF p2 = DetectDepth(points[segmentNumber + 1], depth, fromZOrder);
			PointF p3 = DetectDepth(points[segmentNumber], depth, toZOrder);
			PointF p4 = DetectDepth(points[segmentNumber + 1], depth, toZOrder);

			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[] { p1, p2, p4, p3 });
			return path;
		}

		/// <summary>
		/// Get View3d curved segment.
		/// </summary>
		/// <param name="points">The graph points.</param>
		/// <param name="tension">The curving factor generally between 0.0 and 1.0 
		/// exept that value 0.0 is equel to a line and values less than zero are not allowable.</param>
		/// <param name="depth">The total depth.</param>
		/// <param name="fromZOrder">The from position in Z order of this segment.</param>
		/// <param name="toZOrder">The to position in Z order of this segment.</param>
		/// <param name="segmentNumber">Segment number.</param>
		public GraphicsPath GetView3DCurvedSegment(PointF[] points, float tension, Size depth,
			float fromZOrder, float toZOrder, int segmentNumber)
		{
			CheckGetView3DArgument(points.Length, segmentNumber, fromZOrder, toZOrder);

			const int TENSION_SEGMENT_LENGTH = 10;
			int pointCount = points.Length;

			PointF[] pointsFront = new PointF[pointCount];
			Array.Copy(points, pointsFront, pointCount);

			PointF[] pointsBack = new PointF[pointCount];
			Array.Copy(points, pointsBack, pointCount);
			Array.Reverse(pointsBack);

			GraphicsPath path = new GraphicsPath();
			int pi = 0, pj = 0, pk = 1, pl = Math.Min(2, pointCount - 1);
			for (int i = 0; i < segmentNumber; i++)
			{
				pi = pj; pj = pk; pk = pl;
				pl++;
				if (pl >= pointCount)
					pl = pointCount - 1;
			}

			int ti;
			for (int i = 0; i < 4; i++)
			{
				if (i == 0)
					ti = pi;
				else if (i == 1)
					ti = pj;
				else if (i == 2)
					ti = pk;
				else
					ti = pl;

				if (!(segmentNumber == 0 && i == 1) && !(segmentNumber == pointCount - 2 && i == 3))
				{
					pointsFront[ti].X += (depth.Width) * (fromZOrder / 100);
					pointsFront[ti].Y -= (depth.Height) * (fromZOrder / 100);

					pointsBack[pointCount - 1 - ti].X += (depth.Width) * (toZOrder / 100);
					pointsBack[pointCount - 1 - ti].Y -= (depth.Height) * (toZOrder / 100);
				}
			}

			path.AddLines(GetCanonicalSegment(pointsFront[pi], pointsFront[pj], pointsFront[pk], pointsFront[pl], tension, TENSION_SEGMENT_LENGTH));
			path.Reverse();
			path.AddLines(GetCanonicalSegment(pointsBack[pointCount - 1 - pi], pointsBack[pointCount - 1 - pj], pointsBack[pointCount - 1 - pk], pointsBack[pointCount - 1 - pl], tension, TENSION_SEGMENT_LENGTH));
			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Get View3D step line segment.
		/// </summary>
		/// <param name="points">The graph points.</param>
		/// <param name="depth">The total depth.</param>
		/// <param name="fromZOrder">The from position in Z order of this segment.</param>
		/// <param name="toZOrder">The to position in Z order of this segment.</param>
		/// <param name="segmentNumber">Segment number.</param>
		public GraphicsPath GetView3DStepLineSegment(PointF[] points, Size depth,
			float fromZOrder, float toZOrder, int segmentNumber)
		{
			CheckGetView3DArgument(points.Length, segmentNumber, fromZOrder, toZOrder);

			int pointCount = points.Length;

			PointF[] pointsFront = new PointF[pointCount];
			Array.Copy(points, pointsFront, pointCount);

			PointF[] pointsBack = new PointF[pointCount];
			Array.Copy(points, pointsBack, pointCount);
			Array.Reverse(pointsBack);

			pointsFront[segmentNumber].X += (depth.Width) * (fromZOrder / 100);
			pointsFront[segmentNumber].Y -= (depth.Height) * (fromZOrder / 100);
			pointsFront[segmentNumber + 1].X += (depth.Width) * (fromZOrder / 100);
			pointsFront[segmentNumber + 1].Y -= (depth.Height) * (fromZOrder / 100);

			pointsBack[pointCount - 2 - segmentNumber].X += (depth.Width) * (toZOrder / 100);
			pointsBack[pointCount - 2 - segmentNumber].Y -= (depth.Height) * (toZOrder / 100);
			pointsBack[pointCount - 1 - segmentNumber].X += (depth.Width) * (toZOrder / 100);
			pointsBack[pointCount - 1 - segmentNumber].Y -= (depth.Height) * (toZOrder / 100);

			GraphicsPath path = new GraphicsPath();
			PointF p1 = PointF.Empty, p2 = PointF.Empty;
			p1.X = pointsFront[segmentNumber + 1].X;
			p1.Y = pointsFront[segmentNumber].Y;
			p2.X = pointsBack[pointCount - 2 - segmentNumber].X;
			p2.Y = pointsBack[pointCount - 1 - segmentNumber].Y;
			path.AddPolygon(new PointF[] {
											 pointsFront[segmentNumber], p1,
											 p2,
											 pointsBack[pointCount - 1 - segmentNumber]
										 });
			path.AddPolygon(new PointF[] {
											 p1,
											 pointsFront[segmentNumber + 1],
											 pointsBack[pointCount - 2 - segmentNumber],
											 p2
										 });
			return path;
		}

		/// <summary>
		/// Get the BOX graph segment.
		/// </summary>
		/// <param name="frontBound">The front area of BOX.</param>
		/// <param name="depth">The total depth of BOX.</param>
		/// <param name="fromZOrder">The from position in Z order of this segment.</param>
		/// <param name="toZOrder">The to position in Z order of this segment.</param>
		public GraphicsPath GetView3DBoxSegment(RectangleF frontBound, SizeF depth,
			float fromZOrder, float toZOrder)
		{
			if (fromZOrder < 0 || fromZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "fromZOrder");
			if (toZOrder < 0 || toZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "toZOrder");
			if (fromZOrder >= toZOrder)
				throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");

			RectangleF frontRectangle = new RectangleF(frontBound.Location, frontBound.Size);
			if (fromZOrder > 0)
			{
				frontRectangle.X += (depth.Width) * (fromZOrder / 100);
				frontRectangle.Y -= (depth.Height) * (fromZOrder / 100);
			}

			RectangleF backRectangle = frontRectangle;

			backRectangle.X += (depth.Width) * ((toZOrder - fromZOrder) / 100);
			backRectangle.Y -= (depth.Height) * ((toZOrder - fromZOrder) / 100);

			GraphicsPath path = new GraphicsPath(FillMode.Winding);
			
			path.AddPolygon(Wall.GetSideRectangle(frontRectangle, backRectangle, WallSide.Bottom));
			path.AddPolygon(Wall.GetSideRectangle(frontRectangle, backRectangle, WallSide.Back));
			path.AddPolygon(Wall.GetSideRectangle(frontRectangle, backRectangle, WallSide.Left));
			path.AddPolygon(Wall.GetSideRectangle(frontRectangle, backRectangle, WallSide.Right));
			path.AddPolygon(Wall.GetSideRectangle(frontRectangle, backRectangle, WallSide.Front));
			path.AddPolygon(Wall.GetSideRectangle(frontRectangle, backRectangle, WallSide.Top));
			return path;
		}

		/// <summary>
		/// Get the Cylinder graph segment.
		/// </summary>
		/// <param name="frontBound">The front area of Cylinder.</param>
		/// <param name="depth">The total depth of Cylinder.</param>
		/// <param name="fromZOrder">The from position in Z order of this segment.</param>
		/// <param name="toZOrder">The to position in Z order of this segment.</param>
		public GraphicsPath GetView3DCylinderSegment(RectangleF frontBound, SizeF depth,
			float fromZOrder, float toZOrder)
		{
			if (fromZOrder < 0 || fromZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "fromZOrder");
			if (toZOrder < 0 || toZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "toZOrder");
			if (fromZOrder >= toZOrder)
				throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
			if (frontBound.Width <= 0 || frontBound.Height <= 0)
				return null;

			RectangleF frontRectangle = new RectangleF(frontBound.Location, frontBound.Size);
			if (fromZOrder > 0)
			{
				frontRectangle.X += (depth.Width) * (fromZOrder / 100);
				frontRectangle.Y -= (depth.Height) * (fromZOrder / 100);
			}

			RectangleF backRectangle = frontRectangle;

			backRectangle.X += (depth.Width) * ((toZOrder - fromZOrder) / 100);
			backRectangle.Y -= (depth.Height) * ((toZOrder - fromZOrder) / 100);

			RectangleF backArc, frontArc;

			GraphicsPath path = new GraphicsPath(FillMode.Winding);
			frontArc = new RectangleF((frontRectangle.X + backRectangle.X) / 2, backRectangle.Location.Y,
				frontRectangle.Width, frontRectangle.Y - backRectangle.Y);
			backArc = new RectangleF(new PointF((frontRectangle.X + backRectangle.X) / 2, backRectangle.Bottom),
				new SizeF(frontRectangle.Width, frontRectangle.Y - backRectangle.Y));
			path.AddArc(frontArc, 0, 180);
			path.AddLine(path.GetLastPoint(), new PointF((frontRectangle.X + backRectangle.X) / 2, (frontRectangle.Bottom + backRectangle.Bottom) / 2));
			path.AddArc(backArc, 180, -180);
			path.CloseFigure();
			path.AddEllipse(frontArc);
			return path;
		}

		/// <summary>
		/// Get the Horizontal Cylinder graph segment.
		/// </summary>
		/// <param name="frontBound">The front area of Horizontal Cylinder.</param>
		/// <param name="depth">The total depth of Horizontal Cylinder.</param>
		/// <param name="fromZOrder">The from position in Z order of this segment.</param>
		/// <param name="toZOrder">The to position in Z order of this segment.</param>
		public GraphicsPath GetView3DHorizontalCylinderSegment(RectangleF frontBound, SizeF depth,
			float fromZOrder, float toZOrder)
		{
			if (fromZOrder < 0 || fromZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "fromZOrder");
			if (toZOrder < 0 || toZOrder > 100)
				throw new ArgumentException("this value should be between 0-100", "toZOrder");
			if (fromZOrder >= toZOrder)
				throw new ArgumentException("The formZOrder Argument should be grater than toZOrder", "fromZOrder, toZOrder");
			if (frontBound.Width <= 0 || frontBound.Height <= 0)
				return null;

			RectangleF frontRectangle = new RectangleF(frontBound.Location, frontBound.Size);
			if (fromZOrder > 0)
			{
				frontRectangle.X += (depth.Width) * (fromZOrder / 100);
				frontRectangle.Y -= (depth.Height) * (fromZOrder / 100);
			}

			RectangleF backRectangle = frontRectangle;

			backRectangle.X += (depth.Width) * ((toZOrder - fromZOrder) / 100);
			backRectangle.Y -= (depth.Height) * ((toZOrder - fromZOrder) / 100);			

			RectangleF rightArc, leftArc;

			GraphicsPath path = new GraphicsPath(FillMode.Winding);
			rightArc = new RectangleF(new PointF(frontRectangle.Right, (frontRectangle.Y + backRectangle.Y) / 2),
				new SizeF(backRectangle.Left - frontRectangle.Left, frontRectangle.Height));
			leftArc = new RectangleF(new PointF(frontRectangle.X, (frontRectangle.Y + backRectangle.Y) / 2),
				new SizeF(backRectangle.Left - frontRectangle.Left, frontRectangle.Height));
			path.AddEllipse(rightArc);
			path.AddArc(leftArc, 90, 180);
			path.AddLine(path.GetLastPoint(), new PointF(frontRectangle.Right, (frontRectangle.Y + backRectangle.Y) / 2));
			path.AddArc(rightArc, -90, 180);
			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Get Area segment graphics path.
		/// </summary>
		/// <param name="topPoints">The top data points.</param>
		/// <param name="bottomPoints">The bottom data points</param>
		/// <param name="segmentNumber">The number of segment to get.</param>
		public GraphicsPath GetAreaSegment(PointF[] topPoints, PointF[] bottomPoints, int segmentNumber)
		{
			if (segmentNumber >= topPoints.Length || segmentNumber >= bottomPoints.Length)
				throw new ArgumentException("The array of PointF much be grater than or equel the segment number.", "segmentNumber");

			GraphicsPath path = new GraphicsPath();

			path.AddPolygon(new PointF[] {
											 bottomPoints[segmentNumber], bottomPoints[segmentNumber + 1],
											 topPoints[segmentNumber + 1], topPoints[segmentNumber]
										 });

			return path;
		}
	}
}
