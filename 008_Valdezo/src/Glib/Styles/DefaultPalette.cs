/*
 * Supplies a fixed list of 31 colors to the ColorPalette base through the GetColor override. The
 * first eight are named System.Drawing colors, and the rest are RGB mixes built from the levels 0,
 * 102, 153, 204 and 255. Each call builds a new array, so a caller that edits one leaves later
 * calls unaffected.
 */
using System.Drawing;

namespace Valdezo.Glib.Styles
{
    public class DefaultPalette : ColorPalette
    {
        public DefaultPalette() 
            : base()
        {
        }

        protected override Color[] GetColor()
        {
            // The length must equal the highest assigned index plus one. Adding an entry without
            // growing the array throws IndexOutOfRangeException, and a larger size leaves unset
            // slots as Color.Empty.
            Color[] Result = new Color[31];
            Result[0] = Color.ForestGreen;
            Result[1] = Color.Gold;
            Result[2] = Color.BlueViolet;
            Result[3] = Color.Tomato;
            // The three-argument FromArgb yields alpha 255, so every entry is fully opaque.
            Result[4] = Color.FromArgb(240, 245, 52);
            Result[5] = Color.PaleVioletRed;
            Result[6] = Color.DarkTurquoise;
            Result[7] = Color.SeaGreen;
            Result[8] = Color.FromArgb(0, 204, 204);
            Result[9] = Color.FromArgb(204, 153, 153);
            Result[10] = Color.FromArgb(204, 204, 0);
            Result[11] = Color.FromArgb(153, 153, 204);
            Result[12] = Color.FromArgb(204, 0, 204);
            Result[13] = Color.FromArgb(0, 0, 204);
            Result[14] = Color.FromArgb(204, 0, 0);
            Result[15] = Color.FromArgb(153, 0, 153);
            Result[16] = Color.FromArgb(0, 204, 0);
            Result[17] = Color.FromArgb(0, 0, 153);
            Result[18] = Color.FromArgb(204, 204, 204);
            Result[19] = Color.FromArgb(0, 102, 102);
            Result[20] = Color.FromArgb(102, 102, 0);
            Result[21] = Color.FromArgb(102, 0, 102);
            Result[22] = Color.FromArgb(0, 0, 102);
            Result[23] = Color.FromArgb(102, 0, 0);
            Result[24] = Color.FromArgb(0, 102, 0);
            Result[25] = Color.FromArgb(0, 255, 0);
            Result[26] = Color.FromArgb(255, 0, 0);
            Result[27] = Color.FromArgb(0, 0, 255);
            Result[28] = Color.FromArgb(255, 0, 255);
            Result[29] = Color.FromArgb(0, 255, 255);
            Result[30] = Color.FromArgb(255, 255, 0);
            return Result;
        }
    }
}
