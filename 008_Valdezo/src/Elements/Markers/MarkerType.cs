/*
 * Declares fourteen marker shape values, numbered from zero starting with Star.
 */
namespace Valdezo.Elements.Markers
{
    public enum MarkerType
    {
        Star, Square, Diamond, Triangle, InvertedTriangle, Pentagon, 
        Hexagon, Octagon, Circle, VerticalEllipse, HorizontalEllipse, 
        Cross, X, Asterisk
    }
}
