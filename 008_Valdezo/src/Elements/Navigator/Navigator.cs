/*
 * Holds the position, size and colors of a rounded navigator panel, which ShowNavigator draws as a
 * filled and outlined path. Color changes raise StyleChanged and visibility changes raise
 * VisibleChanged, each only when the value differs; Location and Size raise nothing. The mouse
 * handlers return whether the event was consumed: left-button down and up are, and moves never
 * are.
 */
using System;
using System.ComponentModel;
using System.Drawing; 
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Valdezo.Utils;
using Valdezo.Utils.Serialization;
using Valdezo.Utils.Debug;
using Valdezo.Utils.TxtFormat;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing3D;


namespace Valdezo.Elements.Navigator
{
	[Serializable,TypeConverter(typeof(ExpandableObjectConverter))]
	public class Navigator
	{
		public event System.EventHandler StyleChanged;
		public event System.EventHandler ValueChanged;
		public event System.EventHandler VisibleChanged;
		public event System.EventHandler ResetChanged;

		private Color backColor,foreColor;
		private bool visible;
		private Point location;
		private Size size;
		/// <summary>
		/// Set to 10 in the constructor; it has no setter.
		/// </summary>
		private int cornerRadius; 

		public Navigator()
		{
			visible = false;
			cornerRadius = 10;
			backColor = Color.FromKnownColor(KnownColor.WhiteSmoke);
			foreColor = Color.FromKnownColor(KnownColor.ActiveBorder);
		}

		/// <summary>
		/// Built from the current location and size on each read.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RectangleF Bound
		{
			get
			{
				return new RectangleF(location,size);
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),DefaultValue(false)]
		public bool Visible 
		{
			get 
			{
				return visible;
			}
			set 
			{
				if(visible != value)
				{
					visible = value;
					if(VisibleChanged != null)
					{		
						VisibleChanged(this,EventArgs.Empty);
					}
				}
			}
		}
		
		public Point Location 
		{
			get 
			{
				return location;
			}
			set 
			{
				// No event is raised here, unlike the color setters.
				location = value;
			}
		}

		public Size Size
		{
			get 
			{
				return size;
			}
			set 
			{
				size = value;
			}
		}

		[DefaultValue(typeof(Color), "WhiteSmoke")]
		public Color BackColor 
		{
			get 
			{
				return backColor;
			}
			set 
			{
				if(backColor != value)
				{
					backColor = value;
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		[DefaultValue(typeof(Color), "ActiveBorder")]
		public Color ForeColor
		{
			get 
			{
				return foreColor;
			}
			set 
			{
				if(foreColor != value)
				{
					foreColor = value;
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}
		
		public void MouseEnter(object sender,EventArgs e)
		{

		}

		/// <summary>
		/// Returns true for the left button only; no state changes.
		/// </summary>
		public bool MouseDown(object sender,MouseEventArgs e)
		{	
			//-- only handle : left button
			if(e.Button != MouseButtons.Left)return false;
		
			return true;
		}

		public bool MouseUp(object sender,MouseEventArgs e)
		{
			//-- only handle : left button
			if(e.Button != MouseButtons.Left)return false;
			return true;
		}

		public bool MouseMove(object sender,MouseEventArgs e) 
		{
			return false; //-- not consumed
		}


		/// <summary>
		/// Ignores Visible, so the caller decides whether to draw. The fill comes before the
		/// outline so the border stays on top, and all three GDI objects are disposed afterwards.
		/// </summary>
		public void ShowNavigator(Graphics g)
		{
			GraphicsPath gp = DrawingUtils.DefinePath(location.X,location.Y,size.Width,size.Height,cornerRadius);
			SolidBrush sb = new SolidBrush(backColor);
			Pen pen = new Pen(foreColor);

			g.FillPath(sb,gp);
			g.DrawPath(pen,gp);

			sb.Dispose();
			pen.Dispose();
			gp.Dispose();
		}

		private void OnStyleChanged(EventArgs e)
		{
			if(StyleChanged != null)
				StyleChanged(this, e);	
		}

		/// <summary>
		/// Raises ValueChanged when at least one handler is attached.
		/// </summary>
		private void OnValueChanged()
		{
			if(ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);

		}




	}
}
