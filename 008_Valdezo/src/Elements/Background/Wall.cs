/*
 * Paints chart background walls as flat pseudo-3D boxes with GDI+, or as three cube slabs through
 * a Graphics3D plot. FillWall turns a front rectangle and a wall width into up to five boxes
 * (back, left, right, top, bottom) and hands each one to FillPerspectiveBox. FillPerspectiveBox
 * derives a back rectangle shifted right and up by the depth, builds each enabled face with
 * GetSideRectangle, and fills it with a shaded solid colour from GetSideColor or with the style's
 * fill object, then draws its border. GetPerspectiveBox builds the same geometry as a path, and
 * the DrawWall3D overloads draw cubes directly.
 */
namespace Valdezo.Elements.Background
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using Valdezo.Glib.Design;
	using Valdezo.Glib.Drawing.Drawing3D;
	using Valdezo.Glib.Styles;

	/// <summary>
	/// Holds the static wall-drawing helpers, instance copies of the shading and face-geometry
	/// code, and a ValueChanged event.
	/// </summary>
	public class Wall : BooleanCheckBoxs
	{
		/// <summary>
		/// Returns a path made of the right, front and top faces of the box whose front face is
		/// front. Adding depth.Width to X, and depth.Height minus twice depth.Height to Y, moves
		/// the back face right and up: front (10,20,100,50) with depth (5,5) gives back
		/// (15,15,100,50). The caller owns the returned GraphicsPath and must dispose it.
		/// </summary>
		public static GraphicsPath GetPerspectiveBox(RectangleF front, SizeF depth)
		{
			// Rounding snaps only the back face to whole pixels; front keeps its fractional
			// coordinates.
			RectangleF frontRect = Rectangle.Round(front);
			frontRect.X += depth.Width;
			frontRect.Y += depth.Height;
			frontRect.Y -= depth.Height * 2;

			GraphicsPath wallPath = new GraphicsPath();
			wallPath.AddPolygon(Wall.GetSideRectangle(front, frontRect, WallSide.Right));
			wallPath.AddPolygon(Wall.GetSideRectangle(front, frontRect, WallSide.Front));
			wallPath.AddPolygon(Wall.GetSideRectangle(front, frontRect, WallSide.Top));
			return wallPath;
		}

		/// <summary>
		/// Draws the faces whose s-flags are set, in the fixed order bottom, back, left, right,
		/// front, top. Later faces overlap earlier ones, so front and top end up on top. With a
		/// Color fill style each face is filled with a per-face shade. Any other style hands the
		/// polygon to FillObjectWeb or FillObject, depending on WebMode. After each face, its
		/// border is drawn when the border object is visible.
		/// </summary>
		internal static void FillPerspectiveBox(Graphics g, Color wallColor, Color foreColor, RectangleF front, SizeF depth, bool wireframe,
			bool outline, bool sback, bool sfront, bool sleft, bool sright, bool stop, bool sbottom, BackgroundStyle backObj)
		{
			RectangleF frontRect = Rectangle.Round(front);
			frontRect.X += depth.Width;
			frontRect.Y += depth.Height;
			frontRect.Y -= depth.Height * 2;
			// One brush is reused for every solid face by changing its colour, and it is disposed
			// at the end.
			SolidBrush brush = new SolidBrush(wallColor);
			if (sbottom)
			{
				if (backObj.FillStyle == FillStyle.Color)
				{
					// The shade keeps the face's RGB but takes alpha from backObj.Alpha, which
					// must be 0–255 or FromArgb throws.
					brush.Color = Color.FromArgb((int)backObj.Alpha, GetSideColor(wallColor, WallSide.Bottom));
					g.FillPolygon(brush, Wall.GetSideRectangle(front, frontRect, WallSide.Bottom));
				}
				else
				{
					// The cast throws if backObj does not implement ISupportWebMode; WebMode picks
					// which fill object paints the polygon.
					if (((ISupportWebMode)backObj).WebMode)
						backObj.FillObjectWeb.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Bottom));
					else
						backObj.FillObject.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Bottom));
				}
				if (backObj.BorderObject.Visible)
				{
					backObj.BorderObject.ApplyBorder(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Bottom));
				}
			}


			if (sback)
			{
				// The back face has no solid-colour branch, so with a Color fill style only its
				// border, if visible, is drawn.
				if (backObj.FillStyle != FillStyle.Color)
				{
					if (((ISupportWebMode)backObj).WebMode)
						backObj.FillObjectWeb.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Back));
					else
						backObj.FillObject.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Back));
				}
				if (backObj.BorderObject.Visible)
				{
					backObj.BorderObject.ApplyBorder(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Back));
				}
			}

			if (sleft)
			{
				if (backObj.FillStyle == FillStyle.Color)
				{
					brush.Color = Color.FromArgb((int)backObj.Alpha, GetSideColor(wallColor, WallSide.Left));
					g.FillPolygon(brush, Wall.GetSideRectangle(front, frontRect, WallSide.Left));
				}
				else
				{
					if (((ISupportWebMode)backObj).WebMode)
						backObj.FillObjectWeb.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Left));
					else
						backObj.FillObject.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Left));
				}
				if (backObj.BorderObject.Visible)
				{
					backObj.BorderObject.ApplyBorder(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Left));
				}
			}

			if (sright)
			{
				if (backObj.FillStyle == FillStyle.Color)
				{
					brush.Color = Color.FromArgb((int)backObj.Alpha, GetSideColor(wallColor, WallSide.Right));
					g.FillPolygon(brush, Wall.GetSideRectangle(front, frontRect, WallSide.Right));
				}
				else
				{
					if (((ISupportWebMode)backObj).WebMode)
						backObj.FillObjectWeb.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Right));
					else
						backObj.FillObject.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Right));
				}

				if (backObj.BorderObject.Visible)
				{
					backObj.BorderObject.ApplyBorder(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Right));
				}
			}

			if (sfront)
			{
				if (backObj.FillStyle == FillStyle.Color)
				{
					brush.Color = Color.FromArgb((int)backObj.Alpha, GetSideColor(wallColor, WallSide.Front));
					g.FillPolygon(brush, Wall.GetSideRectangle(front, frontRect, WallSide.Front));
				}
				else
				{
					if (((ISupportWebMode)backObj).WebMode)
						backObj.FillObjectWeb.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Front));
					else
						backObj.FillObject.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Front));
				}

				if (backObj.BorderObject.Visible)
				{
					backObj.BorderObject.ApplyBorder(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Front));
				}
			}

			if (stop)
			{
				if (backObj.FillStyle == FillStyle.Color)
				{
					brush.Color = Color.FromArgb((int)backObj.Alpha, GetSideColor(wallColor, WallSide.Top));
					g.FillPolygon(brush, Wall.GetSideRectangle(front, frontRect, WallSide.Top));
				}
				else
				{
					if (((ISupportWebMode)backObj).WebMode)
						backObj.FillObjectWeb.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Top));
					else
						backObj.FillObject.ApplyBackground(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Top));
				}
				if (backObj.BorderObject.Visible)
				{
					backObj.BorderObject.ApplyBorder(g, backObj.Alpha, GetSideRectangle(front, frontRect, WallSide.Top));
				}
			}
			brush.Dispose();
		}

		/// <summary>
		/// Draws the enabled walls around front and draws nothing when wallWidth is below 1. Side
		/// walls are strips wallWidth thick laid just outside front; invertX swaps the left and
		/// right strips, and invertY swaps the top and bottom ones. With front (100,50,200,150) and
		/// wallWidth 10: left (90,50,10,150), right (300,50,10,150), top (100,40,200,10), bottom
		/// (100,200,200,10).
		/// </summary>
		internal static void FillWall(Graphics g, WallStyle wallStyle, BackgroundStyle backgroundObject,
			RectangleF front, Size depth, float wallWidth, bool invertX, bool invertY)
		{
			if (wallWidth < 1)
			{
				return;
			}
			// The back wall sits on the back plane: front moved right by depth.Width and up by
			// depth.Height, the same shift FillPerspectiveBox applies.
			Rectangle frontRect = Rectangle.Round(front);
			frontRect.Offset(depth.Width, depth.Height);
			frontRect.Y -= depth.Height * 2;

			// The back wall is a thin box with depth wallWidth/2 in each direction, and only its
			// front, right and top faces are enabled.
			if (wallStyle.Back)
			{
				Wall.FillPerspectiveBox(g, backgroundObject.FillObject.BackColor, backgroundObject.FillObject.ForeColor,
					frontRect, new SizeF(wallWidth / 2, wallWidth / 2), false,false,false,true, false, true, true, false, backgroundObject);
			}

			RectangleF lRect = new RectangleF(front.X - wallWidth, front.Y, wallWidth, front.Height);
			if (invertX)
			{
				lRect = new RectangleF(front.Right, front.Y, wallWidth, front.Height);
			}

			// Left and right walls use the full depth and enable the same front, right and top
			// faces as the back wall.
			if (wallStyle.Left)
			{
				Wall.FillPerspectiveBox(g, backgroundObject.FillObject.BackColor, backgroundObject.FillObject.ForeColor,
					lRect, depth, false, false, false, true, false, true, true, false, backgroundObject);
			}
			RectangleF rRect = new RectangleF(front.Right, front.Y, wallWidth, front.Height);
			if (invertX)
			{
				rRect = new RectangleF(front.X - wallWidth, front.Y, wallWidth, front.Height);
			}
			if (wallStyle.Right)
			{
				Wall.FillPerspectiveBox(g, backgroundObject.FillObject.BackColor, backgroundObject.FillObject.ForeColor,
					rRect, depth, false, false, false, true, false, true, true, false, backgroundObject);
			}
			RectangleF tRect = new RectangleF(front.X, front.Top - wallWidth, front.Width, wallWidth);
			if (invertY)
			{
				tRect = new RectangleF(front.X, front.Bottom, front.Width, wallWidth);
			}
			// Top and bottom walls enable all six faces.
			if (wallStyle.Top)
			{
				Wall.FillPerspectiveBox(g, 
					backgroundObject.FillObject.BackColor, 
					backgroundObject.FillObject.ForeColor,
					tRect, depth, false, 
					false, true, 
					true, true, 
					true, true, 
					true, backgroundObject);
			}
			RectangleF bRect = new RectangleF(front.X, front.Bottom, front.Width, wallWidth);
			if (invertY)
			{
				bRect = new RectangleF(front.X, front.Top - wallWidth, front.Width, wallWidth);
			}

			if (wallStyle.Bottom)
			{
				Wall.FillPerspectiveBox(g, 
					backgroundObject.FillObject.BackColor, 
					backgroundObject.FillObject.ForeColor, 
					bRect, depth, 
					false, false, 
					true, true, 
					true, true, 
					true, true, 
					backgroundObject);
			}
		}


		/// <summary>
		/// Darkens a colour per face by adding half of each channel to half of that channel scaled
		/// by k, so the result lies between half and all of the original. For Right (k 0.5), R 200
		/// gives 200/2 + 200*0.5/2 = 100 + 50 = 150. Integer halving plus the truncating byte cast
		/// can lose one: R 255 on Front gives 127 + 127.5 = 254.5, stored as 254. Alpha is copied
		/// unchanged, and a side outside the switch keeps k at 1.
		/// </summary>
		public static Color GetSideColor(Color color, WallSide side)
		{
			float k = 1;
			byte A = color.A;
			byte R = color.R;
			byte G = color.G;
			byte B = color.B;

			switch (side)
			{
				case WallSide.Back: k = 1; break;
				case WallSide.Front: k = 1; break;
				case WallSide.Left: k = 0.7f; break;
				case WallSide.Right: k = 0.5f; break;
				case WallSide.Top: k = 0.8f; break;
				case WallSide.Bottom: k = 0.4f; break;
			}
			R = (byte)(R / 2 + ((R * k) / 2));
			G = (byte)(G / 2 + ((G * k) / 2));
			B = (byte)(B / 2 + ((B * k) / 2));


			return Color.FromArgb(A, R, G, B);
		}

		/// <summary>
		/// Uses the same formula as GetSideColor, but with a darker Left factor (0.4) and a lighter
		/// Bottom factor (0.6).
		/// </summary>
		public Color GetWallColor(Color color, WallSide side)
		{
			float k = 1;
			byte A = color.A;
			byte R = color.R;
			byte G = color.G;
			byte B = color.B;

			switch (side)
			{
				case WallSide.Back: k = 1; break;
				case WallSide.Front: k = 1; break;
				case WallSide.Left: k = 0.4f; break;
				case WallSide.Right: k = 0.5f; break;
				case WallSide.Top: k = 0.8f; break;
				case WallSide.Bottom: k = 0.6f; break;
			}
			R = (byte)(R / 2 + ((R * k) / 2));
			G = (byte)(G / 2 + ((G * k) / 2));
			B = (byte)(B / 2 + ((B * k) / 2));

			return Color.FromArgb(A, R, G, B);
		}

		/// <summary>
		/// Builds exactly the same polygons as GetSideRectangle, point for point.
		/// </summary>
		public PointF[] GetWallRectangle(RectangleF front, RectangleF back, WallSide side)
		{
			PointF[] points = new PointF[5];
			switch (side)
			{
				case WallSide.Left:
					points[0] = front.Location;
					points[1] = back.Location;
					points[2] = new PointF(back.Left, back.Bottom);
					points[3] = new PointF(front.Left, front.Bottom);
					points[4] = points[0];
					break;

				case WallSide.Right:
					points[0] = new PointF(front.Right, front.Top);
					points[1] = new PointF(back.Right, back.Top);
					points[2] = new PointF(back.Right, back.Bottom);
					points[3] = new PointF(front.Right, front.Bottom);
					points[4] = points[0];
					break;

				case WallSide.Bottom:
					points[0] = new PointF(front.Left, front.Bottom);
					points[1] = new PointF(back.Left, back.Bottom);
					points[2] = new PointF(back.Right, back.Bottom);
					points[3] = new PointF(front.Right, front.Bottom);
					points[4] = points[0];
					break;

				case WallSide.Top:
					points[0] = new PointF(front.Left, front.Top);
					points[1] = new PointF(back.Left, back.Top);
					points[2] = new PointF(back.Right, back.Top);
					points[3] = new PointF(front.Right, front.Top);
					points[4] = points[0];
					break;

				case WallSide.Back:
					points[0] = new PointF(back.Left, back.Top);
					points[1] = new PointF(back.Right, back.Top);
					points[2] = new PointF(back.Right, back.Bottom);
					points[3] = new PointF(back.Left, back.Bottom);
					points[4] = points[0];
					break;

				case WallSide.Front:
					points[0] = new PointF(front.Left, front.Top);
					points[1] = new PointF(front.Right, front.Top);
					points[2] = new PointF(front.Right, front.Bottom);
					points[3] = new PointF(front.Left, front.Bottom);
					points[4] = points[0];
					break;
			}
			return points;
		}

		/// <summary>
		/// Returns a closed five-point polygon for one face, with the fifth point repeating the
		/// first. Side faces join an edge of front to the matching edge of back, while Back and
		/// Front trace those rectangles themselves. A side outside the switch yields five points at
		/// the origin.
		/// </summary>
		public static PointF[] GetSideRectangle(RectangleF front, RectangleF back, WallSide side)
		{
			PointF[] points = new PointF[5];
			switch (side)
			{
				case WallSide.Left:
					points[0] = front.Location;
					points[1] = back.Location;
					points[2] = new PointF(back.Left, back.Bottom);
					points[3] = new PointF(front.Left, front.Bottom);
					points[4] = points[0];
					break;

				case WallSide.Right:
					points[0] = new PointF(front.Right, front.Top);
					points[1] = new PointF(back.Right, back.Top);
					points[2] = new PointF(back.Right, back.Bottom);
					points[3] = new PointF(front.Right, front.Bottom);
					points[4] = points[0];
					break;

				case WallSide.Bottom:
					points[0] = new PointF(front.Left, front.Bottom);
					points[1] = new PointF(back.Left, back.Bottom);
					points[2] = new PointF(back.Right, back.Bottom);
					points[3] = new PointF(front.Right, front.Bottom);
					points[4] = points[0];
					break;

				case WallSide.Top:
					points[0] = new PointF(front.Left, front.Top);
					points[1] = new PointF(back.Left, back.Top);
					points[2] = new PointF(back.Right, back.Top);
					points[3] = new PointF(front.Right, front.Top);
					points[4] = points[0];
					break;

				case WallSide.Back:
					points[0] = new PointF(back.Left, back.Top);
					points[1] = new PointF(back.Right, back.Top);
					points[2] = new PointF(back.Right, back.Bottom);
					points[3] = new PointF(back.Left, back.Bottom);
					points[4] = points[0];
					break;

				case WallSide.Front:
					points[0] = new PointF(front.Left, front.Top);
					points[1] = new PointF(front.Right, front.Top);
					points[2] = new PointF(front.Right, front.Bottom);
					points[3] = new PointF(front.Left, front.Bottom);
					points[4] = points[0];
					break;
			}
			return points;
		}


		/// <summary>
		/// Draws three slabs sized from the plot's World3DBound, all built from its Location. Each
		/// slab takes the bound's size in two Box3D size arguments and -tickness in the third. The
		/// ComplexType and MoveToCenter settings changed on the plot stay set after the call. All
		/// three slabs share one colour whose alpha must be 0–255.
		/// </summary>
		public static void DrawWall3D(Graphics g, Graphics3D plot, int alpha, Color wallColors, float tickness)
		{
			Point3DF center = plot.World3DBound.Location;
			float depth = plot.World3DBound.Deep;
			float height = plot.World3DBound.Height;
			float width = plot.World3DBound.Width;

			plot.ComplexType = false;
			plot.MoveToCenter = true;

			Object3D wall1 = new Cube(new Box3D(center, -tickness, height, depth));
			Object3D wall2 = new Cube(new Box3D(center, width, -tickness, depth));
			Object3D wall3 = new Cube(new Box3D(center, width, height, -tickness));

			wall1.EdgeColor = wall1.FillColor = Color.FromArgb(alpha, wallColors);
			wall2.EdgeColor = wall2.FillColor = Color.FromArgb(alpha, wallColors);
			wall3.EdgeColor = wall3.FillColor = Color.FromArgb(alpha, wallColors);


			// wall1 is drawn last, so it paints over the other two.
			plot.DrawObject3D(g, wall2);
			plot.DrawObject3D(g, wall3);
			plot.DrawObject3D(g, wall1);

		}


		/// <summary>
		/// Draws the three slabs at an explicit corner and size. wall1 and wall2 take a positive
		/// tickness and wall3 a negative one, with the size arguments in a different order from the
		/// other overload. Colours are set only when wallColors has at least three entries;
		/// otherwise the cubes keep their own colours. A null array throws on Length.
		/// </summary>
		public static void DrawWall3D(Point3DF center, float width, float deep, float height, float tickness, Color[] wallColors,
			Graphics3D g3D, Graphics g)
		{
			Object3D wall1 = new Cube(new Box3D(center, tickness, deep, height));
			Object3D wall2 = new Cube(new Box3D(center, width, tickness, height));
			Object3D wall3 = new Cube(new Box3D(center, width, deep, -tickness));
			if (wallColors.Length >= 3)
			{
				wall1.EdgeColor = wall1.FillColor = wallColors[0];
				wall2.EdgeColor = wall2.FillColor = wallColors[1];
				wall3.EdgeColor = wall3.FillColor = wallColors[2];
			}
			g3D.DrawObject3D(g, wall2);
			g3D.DrawObject3D(g, wall3);
			g3D.DrawObject3D(g, wall1);
		}

		#region Events

		public event EventHandler ValueChanged;

		/// <summary>
		/// Raises ValueChanged; the null check skips the call when no handler is attached.
		/// </summary>
		private void Value_Changed(EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
		}
		#endregion


	}
}
