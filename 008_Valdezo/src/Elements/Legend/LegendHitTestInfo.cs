/*
 * Holds one legend hit region: a GraphicsPath plus an index, display text and tooltip text, and
 * answers whether a point falls inside that region. The rectangle constructor builds its own path
 * from the bounds. The Text, ToolTip and Index setters raise OnChanged only when the new value
 * differs from the old one. ToString returns the tooltip text, and that is the string the legend
 * tooltip measures and draws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using Valdezo.Utils.Debug;

namespace Valdezo.Elements.Legend
{
	/// <summary>
	/// Summary description for LegendHitTestInfo.
	/// </summary>
	public sealed class LegendHitTestInfo {

		private int index;
		private GraphicsPath path;
		private string text;
		private string toolTip;

		public LegendHitTestInfo () {}

		public LegendHitTestInfo (GraphicsPath path, int index, string text, string tooltip) {
			this.path = path;
			this.index = index;
			this.text = text;
			this.toolTip = tooltip;
		}		

		public LegendHitTestInfo (RectangleF bound, int index, string text, string tooltip) {
			path = new GraphicsPath ();
			path.AddRectangle (bound);
			this.index = index;
			this.text = text;
			this.toolTip = tooltip;
		}
	
		public string Text {
			get {
				return text;
			}
			set {
				if (text != value) {
					text = value;
					Hit_Changed ();
				}
			}
		}
		
		public string ToolTip {
			get {
				return toolTip;
			}
			set {
				if (toolTip != value) {
					toolTip = value;
					Hit_Changed ();
				}
			}
		}

		public int Index {
			get {
				return index;
			}
			set {
				if (index != value) {
					index = value;
					Hit_Changed ();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicsPath Path {
			get {
				return path;
			}
		}

		/// <summary>
		/// Uses GraphicsPath.IsVisible on the stored path, so it needs an instance built with the
		/// path or rectangle constructor; the parameterless constructor leaves the path null.
		/// </summary>
		public bool HitTest (PointF point) {
			return path.IsVisible (point);
		}


		public override string ToString()
		{
			return toolTip;
		}

		protected void Hit_Changed () {	
			if (this.OnChanged != null) 
				this.OnChanged (this, EventArgs.Empty);
		}


		public event EventHandler OnChanged;

	}
}
