/*
 * Static helpers that build GDI+ gradient brushes and return them as the base Brush type. The path
 * overloads create a PathGradientBrush from points or a GraphicsPath and set its center color,
 * center point and surround colors. The other overloads create a LinearGradientBrush from two
 * points, from a rectangle with a LinearGradientMode, or from a rectangle with an angle. Overloads
 * taking a WrapMode pass it to the constructor for path brushes and set it after construction for
 * linear ones. Each call returns a new brush that the caller owns and should dispose.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Valdezo.Elements.Background
{
	public class BrushFactory
	{
		public BrushFactory(){}

	    #region [Method : MakeBrush >>>]
		public static Brush MakeBrush(Point[] path, 
			Color centerColor, Point centerPoint, Color[] surroundColors)
		{
			// GDI+ raises ArgumentException when surroundColors has more entries than the path has
			// points. Fewer entries are allowed, and the last color is applied to the remaining
			// points.
			PathGradientBrush brush = new PathGradientBrush(path);

			brush.CenterColor = centerColor;
			// The integer Point converts implicitly to the brush's PointF center, so these
			// overloads cannot place the center at a fractional position.
			brush.CenterPoint = centerPoint;
			brush.SurroundColors = surroundColors;
			
			return brush;
		}

		public static Brush MakeBrush(PointF[] path, 
			Color centerColor, Point centerPoint, Color[] surroundColors)
		{
			PathGradientBrush brush = new PathGradientBrush(path);

			brush.CenterColor = centerColor;
			brush.CenterPoint = centerPoint;
			brush.SurroundColors = surroundColors;

			return brush;
		}

		public static Brush MakeBrush(Point[] path, 
			Color centerColor, Point centerPoint, Color[] surroundColors,
			WrapMode wrapmode)
		{
			// Here the wrap mode is fixed when the brush is constructed.
			PathGradientBrush brush = new PathGradientBrush(path, wrapmode);

			brush.CenterColor = centerColor;
			brush.CenterPoint = centerPoint;
			brush.SurroundColors = surroundColors;
			
			return brush;
		}

		public static Brush MakeBrush(PointF[] path, 
			Color centerColor, Point centerPoint, Color[] surroundColors,
			WrapMode wrapmode)
		{
			PathGradientBrush brush = new PathGradientBrush(path, wrapmode);

			brush.CenterColor = centerColor;
			brush.CenterPoint = centerPoint;
			brush.SurroundColors = surroundColors;

			return brush;
		}

		public static Brush MakeBrush(GraphicsPath path, 
			Color centerColor, Point centerPoint, Color[] surroundColors)
		{
			PathGradientBrush brush = new PathGradientBrush(path);

			brush.CenterColor = centerColor;
			brush.CenterPoint = centerPoint;
			brush.SurroundColors = surroundColors;

			return brush;
		}

		
		public static Brush MakeBrush(Point p1, Point p2, 
			Color startColor, Color endColor)
		{
			// The gradient runs along the line from p1 to p2 and, beyond the endpoints, repeats
			// under the brush's default wrap mode of Tile.
			LinearGradientBrush brushLinearGradient 
						= new LinearGradientBrush(p1, p2, startColor, endColor);

			return brushLinearGradient;
		}

		public static Brush MakeBrush(PointF p1, PointF p2, 
			Color startColor, Color endColor)
		{
			LinearGradientBrush brushLinearGradient 
						= new LinearGradientBrush(p1, p2, startColor, endColor); 
			return brushLinearGradient;
		}

		public static Brush MakeBrush(Point p1, Point p2, 
			Color startColor, Color endColor, 
			WrapMode wrapmode)
		{
			LinearGradientBrush brushLinearGradient 
						= new LinearGradientBrush(p1, p2, startColor, endColor); 
			// Set after construction because the two-point LinearGradientBrush constructor takes
			// no wrap-mode argument.
			brushLinearGradient.WrapMode = wrapmode;

			return brushLinearGradient;
		}

		public static Brush MakeBrush(PointF p1, PointF p2, 
			Color startColor, Color endColor, 
			WrapMode wrapmode)
		{
			LinearGradientBrush brushLinearGradient 
				= new LinearGradientBrush(p1, p2, startColor, endColor); 
			brushLinearGradient.WrapMode = wrapmode;

			return brushLinearGradient;
		}


		public static Brush MakeBrush(Rectangle r, 
			Color startColor, Color endColor, LinearGradientMode linearGradientMode)
		{
			// A rectangle with zero width or height makes this constructor throw
			// ArgumentException.
			LinearGradientBrush brushLinearGradient 
						= new LinearGradientBrush(r, startColor, endColor, linearGradientMode);

			return brushLinearGradient;
		}

		public static Brush MakeBrush(RectangleF r, 
			Color startColor, Color endColor, LinearGradientMode linearGradientMode)
		{
			LinearGradientBrush brushLinearGradient 
						= new LinearGradientBrush(r, startColor, endColor, linearGradientMode);
			return brushLinearGradient;
		}

		public static Brush MakeBrush(Rectangle r, Color startColor, 
			Color endColor, float angle)
		{
			// The angle is in degrees, measured clockwise from the x axis.
			LinearGradientBrush brushLinearGradient 
						= new LinearGradientBrush(r, startColor, endColor, angle);

			return brushLinearGradient;
		}

		public static Brush MakeBrush(RectangleF r, Color startColor, 
			Color endColor, float angle)
		{
			LinearGradientBrush brushLinearGradient 
						= new LinearGradientBrush(r, startColor, endColor, angle);

			return brushLinearGradient;
		}

		public static Brush MakeBrush(Rectangle r, Color startColor, 
			Color endColor, float angle, bool scale)
		{
			// When scale is true, the angle is affected by the transform associated with the
			// brush.
			LinearGradientBrush brushLinearGradient 
						= new LinearGradientBrush(r, startColor, endColor, angle, scale);

			return brushLinearGradient;
		}

		public static Brush MakeBrush(RectangleF r, Color startColor, 
			Color endColor, float angle, bool scale)
		{
			LinearGradientBrush brushLinearGradient 
						= new LinearGradientBrush(r, startColor, endColor, angle, scale);

			return brushLinearGradient;
		}

	    #endregion

    }
} 
