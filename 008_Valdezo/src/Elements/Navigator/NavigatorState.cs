/*
 * Declares the navigator's three states: Normal (zero), Hot and Pressed.
 */
using Valdezo.Glib.Design;
using Valdezo.Glib.Styles;
using Valdezo.Glib.Axis;

namespace Valdezo.Elements.Navigator
{
    public enum NavigatorState
    {
        Normal, Hot, Pressed
    }
}
