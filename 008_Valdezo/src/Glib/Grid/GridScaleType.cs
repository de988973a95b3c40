/*
 * Four grid scale kinds: Unit, Percent, World and ScaleValue, with Unit as zero.
 */
using Valdezo.Glib.Styles;
using Valdezo.Utils.Serialization;

namespace Valdezo.Glib.Grid
{
    public enum GridScaleType
    {
        Unit, Percent, World, ScaleValue
    }
}
