/*
 * Keeps a list of legend hit regions and, once MouseAction is wired to a control's mouse events,
 * finds the region under the pointer. It can paint a highlight over that region and draw a balloon
 * tooltip with its text straight onto the control. The Control property must be set before any
 * mouse event arrives, because detection refreshes and draws on it. Regions are searched in list
 * order, so the first one containing the point wins where regions overlap. Property setters that
 * compare values, and every list change, raise Changed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Valdezo.Glib.Drawing;
using Valdezo.Elements.Background;
using Valdezo.Elements.Legend;

namespace Valdezo.Elements.ToolTip
{ 
#region ToolTips

	/// <summary>
	/// Summary description for Series.
	/// </summary>
	public sealed class LegendToolTip {

		private ArrayList toolTipItem;
		/// <summary>
		/// Write-only. It is the drawing surface, and its ClientRectangle decides which side the
		/// balloon is placed on.
		/// </summary>
		private Control control;
		private MouseEvent mouseevent;
		private bool active;
		private int autopopDelay;
		private BackgroundStyle backgroundObject;
		private Color foreColor;
		private Font font;
		/// <summary>
		/// Holds the region found by the last DetectToolTip call, or null after a miss.
		/// </summary>
		private LegendHitTestInfo currentHitObjects;
		private BackgroundStyle highlightObject;
		private bool highlightDataPoint;
		private EventHandler changed;

		/// <summary>
		/// The Tahoma 8 default must match the font that ShouldSerializeToolTipFont compares
		/// against.
		/// </summary>
		public LegendToolTip () {
			toolTipItem = new ArrayList ();
			highlightObject = new BackgroundStyle ();
			backgroundObject = new BackgroundStyle ();
			foreColor = Color.Black;
			font = new Font ("Tahoma",8F);
		}

		public LegendHitTestInfo this[int index] {
			get { 
				if (index < 0 || index >= toolTipItem.Count) {
					throw new ArgumentOutOfRangeException ("index", index, " Invalid Argumnet index : " + index.ToString ());
				}
				return (LegendHitTestInfo) toolTipItem [index];
			}
			set {
				if (value == null) {
					throw new ArgumentNullException ("value");
				}
				if (index < 0 || index >= toolTipItem.Count) {
					throw new ArgumentOutOfRangeException ("index", index, " Invalid Argumnet index : " + index.ToString ());
				} 
				toolTipItem [index] = value;
				OnChanged ();
			}
		}

		public int Count {
			get {
				if ( toolTipItem != null ) 
					return toolTipItem.Count;

				return 0;
			}
		}

		[DefaultValue(typeof(Color), "Black")]
		public Color ToolTipForeColor {
			get {
				return foreColor;
			}
			set {
				if (foreColor != value) {
					foreColor = value;
					OnChanged ();
				}
			}
		}

		public Font ToolTipFont {
			get {
				return font;
			}
			set {
				if (font != value) {
					font = value;
					OnChanged ();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BackgroundStyle HighLightObject {
			get {
				return highlightObject;
			}
			set {
				highlightObject = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BackgroundStyle BackgroundObject {
			get {
				return backgroundObject;
			}
			set {
				backgroundObject = value;
			}
		}

		public bool HighLightDataPoint {
			get {
				return highlightDataPoint;
			}
			set {
				if (highlightDataPoint != value) {
					highlightDataPoint = value;					
					// This runs only when the flag actually changes. Turning highlighting on while
					// the highlight style is not yet drawable gives it a linear gradient fill and
					// a black border. Turning it off leaves the style as it was.
					if (!highlightObject.IsDraw) {
						if (value) {
							highlightObject.FillStyle = FillStyle.Gradient;
							highlightObject.FillObject.GradientStyle.GradientType = GradientType.Linear;

							highlightObject.BorderObject.Visible = true;
							highlightObject.BorderObject.Color = Color.Black;
						}
					}
					OnChanged ();
				}
			}
		}

		public bool Active {
			get {
				return active;
			}
			set {
				if (active != value) {
					active = value;
					// Turning tooltips on gives the balloon a WhiteSmoke fill when no background
					// style is drawable yet.
					if (value && !backgroundObject.IsDraw)
						backgroundObject.FillObject.BackColor = Color.WhiteSmoke;
					OnChanged ();
				}
			}
		}

		public MouseEvent MouseEvent {
			get {
				return mouseevent;
			}
			set { 
				if (mouseevent != value) {
					mouseevent = value;
					OnChanged ();
				}
			}
		}

		public Control Control {
			set {
				if (control != value) {
					control = value;
					OnChanged ();
				}
			}
		}

		public int AutoPopDelay {
			get {
				return autopopDelay;
			}
			set {
				if (autopopDelay != value) {
					autopopDelay = value;
					OnChanged ();
				}
			}
		}

		public LegendHitTestInfo CurrentHitObjects {
			get {
				return currentHitObjects;
			}
		}

		/// <summary>
		/// Each of these list methods raises Changed once. This includes Remove, which raises it
		/// even when the item is not in the list.
		/// </summary>
		public void AddRange (LegendHitTestInfo [] items) {
			toolTipItem.AddRange (items);
			OnChanged ();
		}

		public void Add (LegendHitTestInfo item) {
			toolTipItem.Add (item);
			OnChanged ();
		}

		public void Remove (object item) {
			toolTipItem.Remove (item);
			OnChanged ();
		}

		public void RemoveAt (int index) {
			toolTipItem.RemoveAt (index);
			OnChanged ();
		}

		public void Clear () {
			toolTipItem.Clear ();
			OnChanged ();
		}

		/// <summary>
		/// The label rectangle starts at the mouse point with the measured text size, grows by 5 on
		/// every side, then shifts 10 right and down. For 40×12 text at (100,50) it becomes
		/// (95,45,50,22) and then (105,55,50,22).
		/// </summary>
		private void DrawToolTips (Graphics g, Font font, LegendHitTestInfo hitInfo, PointF hitpoint) {

			float offset = 5;
			float balloonOffset = 10;
			
			float extraSpace = 0;
			SizeF sz = g.MeasureString (hitInfo.ToString (), this.font);
			
			RectangleF bounds = hitInfo.Path.GetBounds();

			PointF mousepoint = hitpoint;
			
			
			SolidBrush textbrush = new SolidBrush (foreColor);
			RectangleF tooltipLabel = new RectangleF (mousepoint, sz);
			tooltipLabel.Inflate (offset, offset);
			tooltipLabel.Offset (balloonOffset, balloonOffset);

			GraphicsPath path;
			
			/// There is enough space at the right side of contro to show the tooltip 
			if (tooltipLabel.Right < control.ClientRectangle.Right) {
				path = DrawingUtils.GetBalloon (mousepoint, tooltipLabel, 10, 10, true);
			}
			else {
				path = DrawingUtils.GetBalloon (mousepoint, tooltipLabel, 10, 10, false);
				extraSpace = path.GetBounds ().Left - tooltipLabel.Left;
			}

			/// Apply Background Color
			backgroundObject.FillObject.ApplyBackground (g, backgroundObject.Alpha, path);
			/// Apply Border 
			backgroundObject.BorderObject.ApplyBorder (g, backgroundObject.Alpha, path);
			// Shrinking back by the 5-pixel padding, plus extraSpace horizontally, gives the text
			// area inside the balloon.
			tooltipLabel.Inflate (-(offset+extraSpace), -offset);
			g.DrawString (hitInfo.ToString (), font, textbrush, tooltipLabel);

			path.Dispose();
			textbrush.Dispose();
		}


		/// <summary>
		/// Uses the same balloon layout as DrawToolTips, but for an arbitrary string at an
		/// arbitrary location instead of a hit region.
		/// </summary>
		private void DrawToolTip (Graphics g, string txt, Font font, PointF location) {

			float offset = 5;
			float balloonOffset = 10;

			float extraSpace = 0;
			SizeF sz = g.MeasureString (txt, font);

			SolidBrush shadowbrush = new SolidBrush (Color.DodgerBlue);
			SolidBrush textbrush = new SolidBrush (foreColor);

			RectangleF tooltipLabel = new RectangleF (location, sz);
			tooltipLabel.Inflate (offset, offset);
			tooltipLabel.Offset (balloonOffset, balloonOffset);
			
			GraphicsPath path;
	
			/// There is enough space at the right side of contro to show the tooltip 
			if (tooltipLabel.Right < control.ClientRectangle.Right) {
				path = DrawingUtils.GetBalloon (location, tooltipLabel, 10, 10, true);
			}
			else {
				path = DrawingUtils.GetBalloon (location, tooltipLabel, 10, 10, false);
				extraSpace = path.GetBounds ().Left - tooltipLabel.Left;
			}

			/// Apply Background Color
			backgroundObject.FillObject.ApplyBackground (g, backgroundObject.Alpha, path);
			/// Apply Border 
			backgroundObject.BorderObject.ApplyBorder (g, backgroundObject.Alpha, path);
			tooltipLabel.Inflate (-(offset+extraSpace), -offset);
			g.DrawString (txt, font, textbrush, tooltipLabel);

			path.Dispose();
			shadowbrush.Dispose();
			textbrush.Dispose();
		}

		/// <summary>
		/// Takes the first region containing the point. On a hit, the control's Refresh repaints
		/// synchronously to erase any earlier highlight or balloon, and only then does drawing
		/// start. Because the drawing goes onto a Graphics from CreateGraphics, it is not part of
		/// the control's own painting and disappears on its next repaint. On a miss, the current
		/// region is cleared and the control is invalidated.
		/// </summary>
		private void DetectToolTip (PointF hitpoint) {

					LegendHitTestInfo found = null;
					for (int i=0; i<toolTipItem.Count; i++) {
						if (this[i].HitTest (hitpoint)) {
							found = this[i];
							break;
						}
						else
							found = null;
					}

					if (found != null) {

						if (currentHitObjects == null) {
							control.Refresh ();
							currentHitObjects = found;
						}
						else {
							control.Refresh ();
							currentHitObjects = found;
						}

						Graphics g = control.CreateGraphics ();
						
						g.SmoothingMode = SmoothingMode.AntiAlias;
						g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
						
						// The highlight is painted before the balloon so the tooltip sits on top
						// of it.
						if (this.highlightObject != null && highlightDataPoint) {
							highlightObject.FillObject.ApplyBackground (g, highlightObject.Alpha, found.Path);
							highlightObject.BorderObject.ApplyBorder (g, highlightObject.Alpha, found.Path);
						}

						if (active) 
							DrawToolTips (g, font, found, hitpoint);
						g.Dispose ();
					}

					else {
						currentHitObjects = null;
						control.Invalidate();
					}
		}

		/// <summary>
		/// Returns the first region in list order that contains the point, or null.
		/// </summary>
		public LegendHitTestInfo HitTest (PointF hitpoint) {
			foreach (LegendHitTestInfo info in toolTipItem) {
				if (info.HitTest (hitpoint)) 
					return info;
			}
			return null;
		}

		/// <summary>
		/// Returns the matching region's tooltip text through ToString, or an empty string when
		/// nothing matches.
		/// </summary>
		public string GetHitInfo (PointF hitpoint) {
			foreach (LegendHitTestInfo info in toolTipItem) {
				if (info.HitTest (hitpoint)) 
					return info.ToString ();
			}
			return "";
		}

		/// <summary>
		/// Does nothing unless tooltips or highlighting are on. In click mode only the left button
		/// triggers detection; in move mode every move does.
		/// </summary>
		public void MouseAction (object sender, MouseEventArgs e) {

			if (active || highlightDataPoint) {
				if (mouseevent == MouseEvent.MouseClick) {
					if (e.Button == MouseButtons.Left) 
						DetectToolTip (new PointF (e.X, e.Y));
				}

				else if (mouseevent == MouseEvent.MouseMove)
					DetectToolTip (new PointF (e.X, e.Y));
			}
		}

		protected void OnChanged () {	
			if ( this.changed != null ) 
				this.changed (this, EventArgs.Empty);
		}


		public event EventHandler Changed {
			add {
				this.changed += value;
			}
			remove {
				this.changed -= value;
			}
		}

		/// <summary>
		/// Repainting the control clears anything DetectToolTip drew directly on it.
		/// </summary>
		internal void TimerTick (object sender, EventArgs e) {
			control.ResumeLayout ();
			control.Invalidate ();
		}

		/// <summary>
		/// The font is serialized only when it differs from a freshly created Tahoma 8. The
		/// temporary font is disposed after the comparison.
		/// </summary>
		private bool ShouldSerializeToolTipFont () {
			Font f = new Font ("Tahoma",8F);
			bool ret = !f.Equals (font);
			f.Dispose();
			return ret;
		}
	}

	#endregion
	
}
