/*
 * Declares two mouse event kinds for tooltips: MouseMove and MouseClick.
 */
namespace Valdezo.Elements.ToolTip
{
    public enum MouseEvent
    {
        MouseMove, MouseClick
    }
}
