/*
 * Supplies 16 fixed colors to the ColorPalette base through the GetColor override, with each call
 * returning a new array. The last five (indexes 11 to 15) are pale tints with no component below
 * 0xcc.
 */
using System.Drawing;

namespace Valdezo.Glib.Styles
{
    public class MultiColorPalette : ColorPalette
    {
        public MultiColorPalette() 
            : base()
        {
        }

        protected override Color[] GetColor()
        {
            // Components are written in hex, and three-argument FromArgb sets alpha to 255. The
            // array length must match the number of entries set, or the extra index throws.
            Color[] Result = new Color[16];
            Result[0] = Color.FromArgb(0xff, 0, 0xff);
            Result[1] = Color.FromArgb(0xff, 0xff, 0);
            Result[2] = Color.FromArgb(0, 0xff, 0xff);
            Result[3] = Color.FromArgb(0xff, 0, 0x33);
            Result[4] = Color.FromArgb(0xff, 0xff, 0x99);
            Result[5] = Color.FromArgb(0xff, 0x66, 0);
            Result[6] = Color.FromArgb(0, 0xcc, 0xff);
            Result[7] = Color.FromArgb(0xcc, 0, 0xff);
            Result[8] = Color.FromArgb(0xcc, 0xff, 0x33);
            Result[9] = Color.FromArgb(0, 0x66, 0xff);
            Result[10] = Color.FromArgb(0x33, 0xff, 0x33);
            Result[11] = Color.FromArgb(0xff, 0xcc, 0xff);
            Result[12] = Color.FromArgb(0xff, 0xcc, 0xcc);
            Result[13] = Color.FromArgb(0xcc, 0xcc, 0xff);
            Result[14] = Color.FromArgb(0xff, 0xff, 0xcc);
            Result[15] = Color.FromArgb(0xcc, 0xff, 0xcc);
            return Result;
        }
    }
}
