/*
 * Paints a property-grid preview for HatchStyle values. It fills the box with blue, then fills it
 * again with a hatch brush using the window text colour on the window background colour.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using Valdezo.Glib.Drawing;

namespace Valdezo.Glib.Design.UIEditors
{
	public class HatchStyleEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Value is System.Drawing.Drawing2D.HatchStyle)
			{
				e.Graphics.FillRectangle(Brushes.Blue , e.Bounds) ;
				HatchStyle hs  = (HatchStyle)e.Value  ;
				Brush brush = new HatchBrush(hs , SystemColors.WindowText , SystemColors.Window)  ;
				e.Graphics.FillRectangle(brush , e.Bounds) ;
				brush.Dispose()  ;
			}
		}
	}
}
