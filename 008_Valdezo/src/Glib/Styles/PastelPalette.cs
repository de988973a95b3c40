/*
 * Supplies a fixed list of twelve colors to the ColorPalette base through the overridden GetColor.
 */
namespace Valdezo.Glib.Styles
{
    using System.Drawing;

    public class PastelPalette : ColorPalette
    {
    
        public PastelPalette() : base()
        {
        }


        /// <summary>
        /// Builds a new array on each call, so changing the returned array does not affect later
        /// calls. Array order is the order the palette hands colors out.
        /// </summary>
        protected override Color[] GetColor()
        {
            Color[] colors = new Color[12];
            colors[0] = Color.FromArgb(204,204,255);
            colors[1] = Color.FromArgb(204,255,255);
            colors[2] = Color.FromArgb(204,255,204);
            colors[3] = Color.FromArgb(255,255,204);
            colors[4] = Color.FromArgb(255,204,204);
            colors[5] = Color.FromArgb(255,204,255);
            colors[6] = Color.FromArgb(204,153,153);
            colors[7] = Color.FromArgb(204,204,153);
            colors[8] = Color.FromArgb(153,204,153);
            colors[9] = Color.FromArgb(153,204,204);
            colors[10] = Color.FromArgb(153,153,204);
            colors[11] = Color.FromArgb(204,153,204);
            return colors;
        }
    }
}
