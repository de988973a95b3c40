/*
 * Paints a grid cell as an icon followed by the base colored text. A per-row delegate picks an
 * image from the ImageList. A strip as wide as that image and as tall as the cell is filled with
 * the back brush, and the image is drawn into it. The rest of the cell's bounds are then handed to
 * the base Paint for the text.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ELM.AdvisorClient
{
    /// <summary>
    /// This is our custom data grid icon text column which inherits from the IXLENO 
    /// colored text box.
    /// </summary>
    public class DataGridIconTextColumn : DataGridColoredTextBoxColumn
    {
        private System.Windows.Forms.ImageList m_icons;
        /// <summary>
        /// Called with the grid row number on every paint; its result indexes m_icons.
        /// </summary>
        private delegateGetIconIndexForRow m_getIconIndex;

        /// <summary>
        /// This is the constructor for our icon column.
        /// </summary>
        /// <param name="getColor">The delegate get routine used to get the color fo the row</param>
        /// <param name="getFontBold">The delegate get routine used to get if the font is bolded</param>
        /// <param name="getIconIndex">The delegate get routine used to get the icon index to be used for a given row</param>
        /// <param name="Icons">The image list</param>
        public DataGridIconTextColumn(delegateGetColorForRow getColor, delegateGetFontBold getFontBold,
            delegateGetIconIndexForRow getIconIndex, System.Windows.Forms.ImageList Icons) : base(getColor, getFontBold)
        {
            this.m_icons = Icons;
            this.m_getIconIndex = getIconIndex;
        }

        /// <summary>
        /// This function overrides the column paint routine
        /// </summary>
        /// <param name="g">Handle to the drawing object</param>
        /// <param name="bounds">The region to be drawn into</param>
        /// <param name="source">The currency manager</param>
        /// <param name="rowNum">The row number to draw</param>
        /// <param name="backBrush">Background painting brush</param>
        /// <param name="foreBrush">Forground text painting brush</param>
        /// <param name="alignToRight">Whether or not to align the text to the right</param>
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds,
                  System.Windows.Forms.CurrencyManager source, int rowNum, 
                  System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, bool alignToRight)
        {
            // Any exception from the delegate, the image lookup or the drawing is caught, and
            // painting of this cell stops at that point.
            try
            {
                using (Image image = m_icons.Images[m_getIconIndex(rowNum)])
                {
                // The strip keeps the cell's full height but only the image's width. Example: a
                // 16-pixel-wide image in a 100-pixel cell leaves 84 pixels for the text.
                Rectangle rcIcon = new Rectangle(bounds.X, bounds.Y, image.Size.Width, bounds.Height);

                g.FillRectangle(backBrush, rcIcon);

                // The image is drawn one pixel to the right of the filled strip. DrawImage scales
                // it into the rectangle, so it is stretched to the cell height.
                rcIcon.X += 1;
                g.DrawImage(image, rcIcon);

                // The text area starts where the strip ends and is narrowed by the same width.
                bounds.X += rcIcon.Width;
                bounds.Width -= rcIcon.Width;
                }

                // Paint the text to the right of the icon.
                base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);

            }
            catch
            {

            }
        }

    }

}
