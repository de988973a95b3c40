/*
 * Four scroll enums: arrow and thumb states share Normal, Hot and Pressed, while ResetState has
 * only Normal and Pressed.
 */
namespace Valdezo.Glib.Axis.Scroll
{
    public enum ArrowState
    {
        Normal,
        Hot,
        Pressed,
    }

    public enum ResetState
    {
        Normal,
        Pressed
    }

    public enum ScrollState
    {
        /// <summary>
        /// None is value zero, the default for an unset ScrollState field.
        /// </summary>
        None,
        Reset,
        IncreaseArrow,
        DecreaseArrow,
        PageIncrease,
        PageDecrease,
        Thumb
    }

    public enum ThumbState
    {
        Normal,
        Hot,
        Pressed
    }
}
