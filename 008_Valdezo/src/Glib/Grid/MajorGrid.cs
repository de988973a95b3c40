/*
 * Sealed grid type adding nothing to its base Grid.
 */
namespace Valdezo.Glib.Grid
{
    public sealed class MajorGrid: Grid
    {
        public MajorGrid()
            : base()
        {
        }
    }
}
