/*
 * Paints a property-grid preview for LineCap values. It draws a one-pixel black line across the
 * vertical middle of the preview box with the chosen end cap; any other value type draws nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using Valdezo.Glib.Drawing;

namespace Valdezo.Glib.Design.UIEditors
{
	public class EndCapStyleEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Value is LineCap)
			{
				LineCap hs  = (LineCap)e.Value  ;
				Pen pen = new Pen(Color.Black , 1)  ;
				pen.EndCap = hs  ;
				// The line stops 5 pixels short of the right edge so the end cap has room to show
				// inside the box.
				e.Graphics.DrawLine(pen , e.Bounds.Left , e.Bounds.Top + Convert.ToInt32(e.Bounds.Height / 2f) , e.Bounds.Right - 5 , e.Bounds.Top + Convert.ToInt32(e.Bounds.Height / 2f)) ;
				pen.Dispose()  ;
			}
		}
	}
}
