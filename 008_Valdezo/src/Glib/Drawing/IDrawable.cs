/*
 * Contract for objects that render themselves onto a supplied Graphics surface.
 */
using System.Drawing;
using System.Resources;

namespace Valdezo.Glib.Drawing
{
    public interface IDrawable
    {
        void Draw(Graphics g);
    }
}
