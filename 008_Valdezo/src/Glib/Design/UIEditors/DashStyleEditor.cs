/*
 * Lets the property grid preview a DashStyle value by drawing a 2-pixel black line in that pattern
 * across the swatch; values of other types draw nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Valdezo.Utils.Debug;

namespace Valdezo.Glib.Design.UIEditors
{
	/// <summary>
	/// Summary description for DashStyleEditor.
	/// </summary>
	public class DashStyleEditor:UITypeEditor
	{
		public DashStyleEditor()
		{
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Value is DashStyle)
			{
				DashStyle ls = (DashStyle)e.Value;
				Pen pen = new Pen(Color.Black, 2);
				pen.DashStyle = ls;
				// The line sits at Top plus half the height, rounded, e.g. 8 pixels down in a
				// 16-pixel box.
				e.Graphics.DrawLine(pen,e.Bounds.Left,e.Bounds.Top+Convert.ToInt32(e.Bounds.Height/2f),e.Bounds.Right,e.Bounds.Top+Convert.ToInt32(e.Bounds.Height/2f));
				pen.Dispose();
			}
		}	
	}
}
