/*
 * Keeps a list of hit-test regions for a control and, on mouse events, finds the first region
 * under the pointer. It can paint a highlight over that region and draw a balloon showing its
 * text, directly on the control's surface. MouseAction has to be attached to the control's mouse
 * events. Control must be set before any detection runs, because detection refreshes, invalidates
 * and draws on it. currentHitObjects remembers the last region shown, so repeated moves over the
 * same point do not redraw. Several setters raise Changed only when the value differs, and the
 * list mutators always raise it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Valdezo.Glib.Drawing;
using Valdezo.Elements.Background;
using Valdezo.Utils.HitTest;
using System.ComponentModel;

namespace Valdezo.Elements.ToolTip
{
	public class ToolTip
	{
		#region Variable Declaration
		
		/// <summary>
		/// The indexer and every loop read items back as HitTestInfo, so anything added through Add
		/// or AddRange must be one.
		/// </summary>
		private ArrayList toolTipItem;
		private Control control;
		private bool active;
		private MouseEvent mouseevent; 
		private BackgroundStyle backgroundObject;
		private Color foreColor;
		private Font font;	
		private int autopopDelay = 0;
		/// <summary>
		/// Optional clip region. When it is non-empty, the highlight is clipped to it, and its
		/// right edge also counts as room for the default balloon form.
		/// </summary>
		private Region graphicsBound;
		/// <summary>
		/// The region drawn most recently, or null while the pointer is over no region.
		/// </summary>
		private HitTestInfo currentHitObjects;
		private BackgroundStyle highlightObject;
		private bool highlightDataPoint;

		#endregion
			
		#region Events
		public event EventHandler Changed; 
		#endregion

		#region .ctor
		public ToolTip()
		{
			toolTipItem = new ArrayList(); 
			highlightObject = new BackgroundStyle(false);
			backgroundObject = new BackgroundStyle(false);
			foreColor = Color.Black;
			font = new Font("Tahoma",8);		
		}
		#endregion
			

		#region Properties
		
		/// <summary>
		/// The getter is bounds-checked against the list. The setter also rejects null and always
		/// raises Changed, even if the same item is stored again.
		/// </summary>
		public HitTestInfo this[int index]
		{
			get
			{
				if(index < 0 || index >= toolTipItem.Count )
					throw new ArgumentOutOfRangeException("index",index," Invalid Argumnet index : "+index.ToString());
				return (HitTestInfo)toolTipItem[index];
			}
			set
			{	
				if(value == null )
					throw new ArgumentNullException("value");

				if(index < 0 || index >= toolTipItem.Count )
					throw new ArgumentOutOfRangeException("index",index," Invalid Argumnet index : "+index.ToString());
				toolTipItem[index] = value;
				OnChanged();
			}
		}
		
		public int Count
		{
			get
			{
				if(toolTipItem!=null)
					return toolTipItem.Count;
				else
					return 0;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		internal Region ClipBound
		{
			get
			{
				return graphicsBound;
			}
			set
			{
				graphicsBound = value;
			}
		}

		[DefaultValue(typeof(Color), "Black")]
		public Color ToolTipForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				if(foreColor!= value)
				{
					foreColor = value;
					OnChanged();
				}
			}
		}
	

		public Font ToolTipFont
		{
			get
			{
				return font;
			}
			set
			{
				if(font != value)
				{
					font = value;
					OnChanged();
				}
			}
		}
			
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BackgroundStyle HighLightObject
		{
			get
			{
				return highlightObject;
			}
			set
			{
				highlightObject  = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BackgroundStyle BackgroundObject
		{
			get
			{
				return backgroundObject;
			}
			set
			{
				backgroundObject  = value;
			}
		}

		public bool HighLightDataPoint
		{
			get
			{
				return highlightDataPoint;
			}
			set
			{
				if(highlightDataPoint != value)
				{
					highlightDataPoint = value;
					// The highlight style is seeded only when highlightObject is not already set
					// to draw, so a style the user configured is kept. Turning the flag off leaves
					// the style as it is.
					if(!highlightObject.IsDraw)
					{
						if(value)
						{
							highlightObject.FillStyle = FillStyle.Gradient;
							highlightObject.FillObject.GradientStyle.GradientType = GradientType.Linear;
							highlightObject.BorderObject.Visible = true;
							highlightObject.BorderObject.Color = Color.Black;
						}
					}
					OnChanged();
				}
			}
		}

		public bool Active
		{
			get
			{
				return active;
			}
			set
			{
				if(active!=value)
				{
					active = value;
					// The WhiteSmoke fill is applied only on activation, and only if the
					// background is not already set to draw.
					if(value && !backgroundObject.IsDraw)
						backgroundObject.FillObject.BackColor = Color.WhiteSmoke;
					OnChanged();
				}
			}
		}

		public MouseEvent MouseEvent
		{
			get
			{
				return mouseevent;
			}
			set
			{
				if(mouseevent!=value)
				{
					mouseevent = value; 
					OnChanged();
				}
			}
		}
		
		/// <summary>
		/// Write-only. The detection and drawing methods dereference control without a null check,
		/// so it must be set before MouseAction or TimerTick run.
		/// </summary>
		public Control Control
		{
			set
			{
				if(control!=value)
				{
					control = value;
					OnChanged();
				}
			}
		}

		public int AutoPopDelay
		{
			get
			{
				return autopopDelay;
			}
			set
			{
				if(autopopDelay!=value)
				{
					autopopDelay = value;
					OnChanged();
				}
			}
		}

		public HitTestInfo CurrentHitObjects
		{
			get
			{
				return currentHitObjects;
			}
		}
		#endregion

		#region Instances Methods
		public void AddRange(object[] items)
		{
			toolTipItem.AddRange(items);
			OnChanged();
		}
		public void Add(object item)
		{
			toolTipItem.Add(item);
			OnChanged();
		}
		public void Remove(object item)
		{
			toolTipItem.Remove(item);
			OnChanged();
		}
		public void RemoveAt(int index)
		{
			toolTipItem.RemoveAt(index);
			OnChanged();
		}
		public void Clear()
		{
			toolTipItem.Clear(); 
			OnChanged();
		}
		private SizeF GetBoundSize(Graphics g, Font font,ArrayList hitInfos)
		{
			float Width = 0.0f;
			float Height = 0;

			SizeF size;
			foreach(HitTestInfo info in hitInfos)
			{
				size = g.MeasureString(info.ToString(),font);
				if(Width < size.Width)
					Width = size.Width;
				Height+=size.Height;
			}
			return new SizeF(Width,Height);
		}
		
		/// <summary>
		/// Lays out the balloon from the hit point. For example, at point (100,50) with text
		/// measured 40x12, the rect is inflated by 5 to (95,45) 50x22, then offset by 10 to
		/// (105,55), so its right edge is 155. If 155 is left of the client area's right edge, or
		/// of the clip region's right edge, the first balloon form is used; otherwise the other
		/// form is used.
		/// </summary>
		private void DrawToolTips(Graphics g, Font font, HitTestInfo hitInfo, PointF hitpoint)
		{
			
			float inflateTextSize = 5;
			float offsetPositionBalloonX = 10.0f;
			float offsetPositionBalloonY = 10.0f;
			float extraOffset = 0;
			SizeF size = g.MeasureString(hitInfo.ToString(),this.font);
			GraphicsPath path;
			RectangleF rect = hitInfo.Path.GetBounds();
			PointF point = hitpoint;
			SolidBrush brush = new SolidBrush(foreColor);
			RectangleF newRect = new RectangleF(point,size);
			newRect.Inflate(inflateTextSize,inflateTextSize);
			newRect.Offset(offsetPositionBalloonX,offsetPositionBalloonY);
			if(newRect.Right < control.ClientRectangle.Right || (graphicsBound != null  && newRect.Right < graphicsBound.GetBounds(g).Right))
				path = DrawingUtils.GetBalloon(point,newRect,10,10,true);
			else
			{
				path = DrawingUtils.GetBalloon(point,newRect,10,10,false);
				// In the flipped form the path's left edge can differ from the rect's. That shift
				// is kept so the text rectangle can be narrowed by it below.
				extraOffset = path.GetBounds().Left - newRect.Left;
			}
			backgroundObject.FillObject.ApplyBackground(g,backgroundObject.Alpha,path);
			backgroundObject.BorderObject.ApplyBorder(g,backgroundObject.Alpha,path);
			// Removes the 5-pixel padding, plus any shift from the flipped form horizontally, so
			// the text is drawn inside the balloon body.
			newRect.Inflate(-(inflateTextSize+extraOffset),-(inflateTextSize));

			g.DrawString(hitInfo.ToString(),font,brush,newRect);
			path.Dispose();
			brush.Dispose();
		}

		private void DrawToolTip(Graphics g,string txt,Font font, PointF location)
		{
			float inflateTextSize = 5;
			float offsetPositionBalloonX = 10.0f;
			float offsetPositionBalloonY = 10.0f;
			float extraOffset = 0;

			SizeF txtSize = g.MeasureString(txt,font);

			SolidBrush brush = new SolidBrush(Color.DodgerBlue);
			SolidBrush brushTxt = new SolidBrush(foreColor);

			RectangleF drawRect = new RectangleF(location,txtSize);
			drawRect.Inflate(inflateTextSize,inflateTextSize);
			drawRect.Offset(offsetPositionBalloonX,offsetPositionBalloonY);
			GraphicsPath path;
			if(drawRect.Right < control.ClientRectangle.Right)
				path = DrawingUtils.GetBalloon(location,drawRect,10,10,true);
			else
			{
				path = DrawingUtils.GetBalloon(location,drawRect,10,10,false);
				extraOffset = path.GetBounds().Left - drawRect.Left;
			}

			backgroundObject.FillObject.ApplyBackground(g,backgroundObject.Alpha,path);
			backgroundObject.BorderObject.ApplyBorder(g,backgroundObject.Alpha,path);
			drawRect.Inflate(-(inflateTextSize+extraOffset),-(inflateTextSize));
			g.DrawString(txt,font,brushTxt,drawRect);
			path.Dispose();
			
				
			brush.Dispose();
			brushTxt.Dispose();
		}
		/// <summary>
		/// Regions are tested in list order and the first hit wins, so overlapping regions resolve
		/// to the earlier one.
		/// </summary>
		public virtual void DetectToolTip(PointF hitpoint)
		{
			
			HitTestInfo hitInfo = null;

			for(int i = 0 ;i < toolTipItem.Count; i++)
			{
				if(this[i].HitTest(hitpoint))
				{
					hitInfo = this[i];
					break;
				}
				else
					hitInfo = null;
			}

			if(hitInfo != null)
			{
				// Refresh repaints the control and wipes the balloon and highlight drawn for the
				// previous hit. A hit with the same Value, column and row as the current one
				// returns early instead, so moving inside one region does not flicker.
				if(currentHitObjects == null)
				{
					control.Refresh();
					currentHitObjects = hitInfo;
				}
				else if(currentHitObjects.Value == hitInfo.Value && currentHitObjects.ColumnNumber == hitInfo.ColumnNumber 
								&& currentHitObjects.RowNumber == hitInfo.RowNumber)
					return;
				else
				{
					control.Refresh();
					currentHitObjects = hitInfo;
				}
				// Drawing goes through CreateGraphics rather than the paint cycle, so it lasts
				// only until the control next repaints.
				Graphics g = control.CreateGraphics();
				GraphicsContainer container = null;
				// The clip applies only to the highlight. The container is closed before the
				// balloon is drawn, so the balloon can extend past the clip region.
				if(graphicsBound!= null && !graphicsBound.IsEmpty(g))
				{
					container = g.BeginContainer();
					g.SetClip(ClipBound,System.Drawing.Drawing2D.CombineMode.Replace);
				}
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
				if(highlightObject != null && highlightDataPoint)
				{
					highlightObject.FillObject.ApplyBackground(g,highlightObject.Alpha,hitInfo.Path);
					highlightObject.BorderObject.ApplyBorder(g,highlightObject.Alpha,hitInfo.Path);
				}
				if(container != null)
				    g.EndContainer(container);
				if(active)
					DrawToolTips(g,font,hitInfo,hitpoint);
				g.Dispose();
			}
			else
			{
				// Leaving every region clears the current hit and invalidates the control, which
				// erases whatever was drawn directly.
				currentHitObjects = null;
				control.Invalidate();
			}
		}
		/// <summary>
		/// Uses the same list order as DetectToolTip, but does no drawing and keeps no state.
		/// </summary>
		public virtual bool IsHit(PointF hitpoint)
		{
			foreach(HitTestInfo info in toolTipItem)
				if(info.HitTest(hitpoint))
					return true;
			return false;
		}
		/// <summary>
		/// Returns the text of the first region hit, or an empty string when no region is hit.
		/// </summary>
		public virtual string GetHitInfo(PointF hitpoint)
		{
			foreach(HitTestInfo info in toolTipItem)
				if(info.HitTest(hitpoint))
					return info.ToString();
			return "";
		}
		/// <summary>
		/// Does nothing unless the balloon or highlighting is enabled. In click mode only the left
		/// button triggers detection, while move mode reacts to every move.
		/// </summary>
		public void MouseAction(object sender, MouseEventArgs e)
		{
			if(active||highlightDataPoint)
			{
				if(mouseevent == MouseEvent.MouseClick &&	e.Button == MouseButtons.Left)
					DetectToolTip(new PointF(e.X,e.Y));                
				if(mouseevent == MouseEvent.MouseMove)
					DetectToolTip(new PointF(e.X,e.Y));
			}
		}
		#endregion

		#region Private Methods 
		protected void OnChanged()
		{
			if(Changed!=null)
				Changed(this,EventArgs.Empty);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Resuming layout and invalidating forces a repaint, which removes any balloon or
		/// highlight drawn directly.
		/// </summary>
		internal void TimerTick(object sender,EventArgs e)
		{
			control.ResumeLayout();
			control.Invalidate();
		}
		#endregion
		
		#region ShouldSerializer
		
		/// <summary>
		/// ToolTipFont has no DefaultValue attribute, so it is compared against a temporary Tahoma
		/// 8 font, which is disposed after the comparison.
		/// </summary>
		private bool ShouldSerializeToolTipFont()
		{
			Font defaultFont = new Font("Tahoma",8.0f);
			bool differs= !defaultFont.Equals(this.font);
			defaultFont.Dispose();
			return differs;
		}

        #endregion
    }
}
