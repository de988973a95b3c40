/*
 * Draws glossy buttons on a GDI+ Graphics: a rounded rectangle, a bar whose corner radius is
 * capped by its shorter side, and an ellipse. Each draw method saves the Graphics state and moves
 * the origin to the button's location, so the shape is built at (0,0). It fills the shape with the
 * solid back colour, then lays a path-gradient overlay from half-transparent white at the centre
 * to faint grey at the edge, and restores the state. The size and location setters keep bound in
 * step.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Valdezo.Glib.Drawing.Drawing2D
{
	/// <summary>
	/// BarButton class.
	/// </summary>
	public class BarButton
	{
		#region inner variable
		int width;
		int height;
		int buttonRoundCorner;
		Point location;
		Color backColor;
		/// <summary>
		/// Absolute rectangle of location, width and height, rebuilt by GetButtonRectangle whenever
		/// one of those three changes through its property.
		/// </summary>
		Rectangle bound;
		#endregion

		#region Attribute
		public int Width
		{
			get { return width; }
			set 
			{
				if(width != value)
				{
					width = value;
					GetButtonRectangle();
				}
			}
		}

		public int Height
		{
			get { return height; }
			set
			{
				if(height != value)
				{
					height = value;	
					GetButtonRectangle();
				}
			}
		}

		public int ButtonRoundCorner
		{
			get { return buttonRoundCorner; }
			set { buttonRoundCorner = value; }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}

		public Point Location
		{
			get { return location; }
			set 
			{
				if(location != value)
				{
					location = value;	
					GetButtonRectangle();
				}
			}
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Defaults to a 50 by 50 dark blue button at the origin; bound stays empty until a size or
		/// location property changes.
		/// </summary>
		public BarButton()
		{
			width = 50;
			height = 50;
			location = new Point(0, 0);
			backColor = Color.DarkBlue;
		}
		public BarButton(Point point)
		{
			location = point;
			width = 50;
			height = 50;
			backColor = Color.DarkBlue;
		}

		public BarButton(Rectangle rect, Color backcolor)
		{
			location = rect.Location;
			width = rect.Width;
			height = rect.Height;
			bound = rect;
			backColor = backcolor;
		}
		#endregion

		#region Public Method



		public void DrawRectRoundButton(Graphics g)
		{
			// Saving first lets Restore undo the translation, so the caller's transform is
			// unchanged after drawing.
			GraphicsState state = g.Save();
			g.TranslateTransform(location.X, location.Y);
			Rectangle bound = new Rectangle(0, 0, width, height);
			SolidBrush brush = new SolidBrush(backColor);
			GraphicsPath path = DrawUtil.GetGraphicsPath(bound, buttonRoundCorner);
			g.FillPath(brush, path);
			brush.Dispose();
			float border = 5;
			// The focus scale shrinks the pure white centre by a 5-pixel border on each side
			// relative to the width: width 50 gives 1 - 10/50 = 0.8, so the blend toward grey
			// happens in the outer band.
			float foucs = 1 -border *2 / width;
			PathGradientBrush shade = new PathGradientBrush(path);
			shade.CenterColor = Color.FromArgb(128, Color.White);
			shade.CenterPoint = new PointF(width / 2f, height / 2f);
			shade.FocusScales = new PointF(foucs, foucs); 
			shade.SurroundColors = new Color[] {
				Color.FromArgb(100, Color.Gray)
			};
			g.FillPath(shade, path);
			shade.Dispose();
			path.Dispose();
			g.Restore(state);
		}

		/// <summary>
		/// Draw one bar button.
		/// </summary>
		/// <param name="g">Scretch board</param>
		public void DrawBarButton(Graphics g)
		{
			// Any exception while drawing is swallowed, so the method returns normally and
			// whatever was drawn before the failure stays.
			GraphicsState state = null;
			try
			{
				state = g.Save();
				g.TranslateTransform(location.X, location.Y);
				Rectangle bound = new Rectangle(0, 0, width, height);
				SolidBrush brush = new SolidBrush(backColor);
				int radius = 0;
				float border = 5;
				float foucs;
				// The radius is capped by the shorter side: width 100, height 20 and a corner of
				// 30 give radius 20/2 = 10, while a corner of 8 stays 8. The focus scale uses the
				// longer side, here 1 - 10/100 = 0.9.
				if(bound.Height < bound.Width)
				{
					if(bound.Height < buttonRoundCorner)
					{
						radius = bound.Height / 2;
					}
					else
					{
						radius = buttonRoundCorner;
					}
					foucs = 1 -border *2 / width;
				}
				else
				{
					if(bound.Width < buttonRoundCorner)
					{
						radius = bound.Width / 2;
					}
					else
					{
						radius = buttonRoundCorner;
					}
					foucs = 1 -border *2 / height;
				}

				// A corner of 0 or less leaves the radius at 0 or below, so it is forced to 1
				// before the path is built.
				if(radius <=0 )
					radius =1;
				GraphicsPath path = DrawUtil.GetGraphicsPath(bound, radius);
				g.FillPath(brush, path);
				PathGradientBrush shade = new PathGradientBrush(path);
				shade.CenterColor = Color.FromArgb(128, Color.White);
				shade.CenterPoint = new PointF(width / 2f, height / 2f);
				shade.FocusScales = new PointF(foucs, foucs); 
				shade.SurroundColors = new Color[] {
					Color.FromArgb(100, Color.Gray)
				};
				g.FillPath(shade, path);
				shade.Dispose();
				brush.Dispose();
				path.Dispose();
				g.Restore(state);
			}
			catch
			{
				if(state != null)
					g.Restore(state);

			}
		}

		/// <summary>
		/// Draw one pie bar button.
		/// </summary>
		/// <param name="g">Scretch board</param>
		public void DrawPieButton(Graphics g)
		{
			GraphicsState state = g.Save();
			g.TranslateTransform(location.X, location.Y);
			Rectangle bound = new Rectangle(0, 0, width, height);
			SolidBrush brush = new SolidBrush(backColor);
			// The ellipse is inscribed in the button's bound; with no FocusScales set, the overlay
			// blends continuously from the centre to the rim.
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(bound);
			g.FillPath(brush, path);
			brush.Dispose();
			PathGradientBrush shade = new PathGradientBrush(path);
			shade.CenterColor = Color.FromArgb(128, Color.White);
			shade.CenterPoint = new PointF(width / 2f, height / 2f);
			shade.SurroundColors = new Color[] {
													Color.FromArgb(100, Color.Gray)
												};
			g.FillPath(shade, path);
			shade.Dispose();
			path.Dispose();
			g.Restore(state);
		}

		/// <summary>
		/// Draw one pie bar button
		/// </summary>
		/// <param name="g">Scretch board</param>
		/// <param name="rect">Position</param>
		/// <param name="faceColor">Face color</param>
		public void DrawPieButton(Graphics g, Rectangle rect, System.Drawing.Color faceColor)
		{
			// Uses rect and faceColor in place of the object's own location, size and colour, so
			// the button's state is neither read nor changed.
			GraphicsState state = g.Save();
			g.TranslateTransform(rect.X, rect.Y);
			Rectangle bound = new Rectangle(0, 0, rect.Width, rect.Height);
			SolidBrush brush = new SolidBrush(faceColor);
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(bound);
			g.FillPath(brush, path);
			PathGradientBrush shade = new PathGradientBrush(path);
			shade.CenterColor = Color.FromArgb(128, Color.White);
			shade.CenterPoint = new PointF(rect.Width / 2f, rect.Height / 2f);
			shade.SurroundColors = new Color[] {
													Color.FromArgb(100, Color.Gray)
												};
			g.FillPath(shade, path);
			shade.Dispose();
			brush.Dispose();
			path.Dispose();
			g.Restore(state);
		}
		#endregion
		#region Private Method

		private void GetButtonRectangle()
		{
			// Called only from the Width, Height and Location setters, and only when the new value
			// differs.
			bound = new Rectangle(location.X, location.Y, width, height);
		}

		#endregion
		
	}
}
