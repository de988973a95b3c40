/*
 * Abstract base for a world-to-screen mapping: subclasses supply the viewport, world and clip
 * rectangles and the point conversion, while this class only stores the inversion and clipping
 * flags.
 */
using System;
using System.Drawing;

namespace Valdezo.Glib.Drawing
{
	public abstract class Plot 
	{
		private bool hInvert;
		private bool vInvert;
		protected bool clipping;


		/// <summary>
		/// A public delegate field rather than an event, and nothing in this class invokes it.
		/// </summary>
		public EventHandler PlotChanged;

		public abstract Rectangle ViewportBound{ get;  set; }

		public abstract RectangleF WorldBound{ get; set; }

		public abstract RectangleF ClipBound{ get; set; }


		public abstract Point World2Screen(PointF pt);
		public abstract Point World2Screen(float x, float y);


		public virtual bool HorizontalInvert
		{
			get {return this.hInvert;}
			set {this.hInvert = value;}
		}
		public virtual bool VerticalInvert
		{
			get {return this.vInvert;}
			set {this.vInvert = value;}
		}
		public bool Clipping
		{
			set{ clipping = value; }
			get{ return clipping; }
		}
	}
}
