/*
 * Declares the hit-test event handler delegate and four hit-test states.
 */
namespace Valdezo.Utils.HitTest
{
    public delegate void HitTestEventHandler(object sender, HitTestEventArgs e);

    public enum HitTestState
    {
        Normal,
        Click,
        Hot,
        Reset
    }
}
