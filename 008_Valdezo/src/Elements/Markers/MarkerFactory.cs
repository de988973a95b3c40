/*
 * Maps a MarkerType to a newly created Marker subclass of the same name, so every call returns a
 * distinct object. Any value without a branch, such as an integer cast to MarkerType outside the
 * listed members, falls through to a Square.
 */
namespace Valdezo.Elements.Markers
{
	/// <summary>
	/// define the factory of the marker
	/// </summary>
	public class MarkerFactory
	{
		#region Methods
		/// <summary>
		/// make a marker with information 
		/// </summary>
		public static Marker MakeMarker(MarkerType mt)
		{
			if(MarkerType.Diamond == mt)
			{
				return new Diamond();
			}
			else if(MarkerType.Square == mt)
			{
				return new Square();
			}
			else if(MarkerType.Circle == mt)
			{
				return new Circle();
			}
			else if(MarkerType.Cross == mt)
			{
				return new Cross();
			}
			else if(MarkerType.Hexagon == mt)
			{
				return new Hexagon();
			}
			else if(MarkerType.HorizontalEllipse == mt)
			{
				return new HorizontalEllipse();
			}
			else if(MarkerType.InvertedTriangle == mt)
			{
				return new InvertedTriangle();
			}
			else if(MarkerType.Octagon == mt)
			{
				return new Octagon();
			}
			else if(MarkerType.Pentagon == mt)
			{
				return new Pentagon();
			}
			else if(MarkerType.Star == mt)
			{
				return new Star();
			}
			else if(MarkerType.Triangle == mt)
			{
				return new Triangle();
			}
			else if(MarkerType.VerticalEllipse == mt)
			{
				return new VerticalEllipse();
			}
			else if(MarkerType.X == mt)
			{
				return new X();
			}
			else if(MarkerType.Asterisk == mt)
			{
				return new Asterisk();
			}
			else
			{
				// The fallback matches the explicit Square branch, so no path returns null.
				return new Square();
			}
		}
		#endregion
	}
}
