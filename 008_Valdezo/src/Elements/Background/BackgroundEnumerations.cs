namespace Valdezo.Elements.Background
{
	/// <summary>
	/// How a background image is placed.
	/// </summary>
	public enum BackgroundImageStyles
	{
		/// <summary>
		/// Centered image.
		/// </summary>
		Center,
		/// <summary>
		/// Tiled image.
		/// </summary>
		Tile,
		/// <summary>
		/// Stretched image.
		/// </summary>
		Stretch,
		/// <summary>
		/// Centered image, drawn only where it fits.
		/// </summary>
		AutoCenter
	}

	/// <summary>
	/// How a background is filled.
	/// </summary>
	public enum FillStyle
	{
		/// <summary>
		/// Gradient fill.
		/// </summary>
		Gradient,
		/// <summary>
		/// Hatch fill.
		/// </summary>
		Hatching,
		/// <summary>
		/// Image fill.
		/// </summary>
		Image,
		/// <summary>
		/// Solid color fill.
		/// </summary>
		Color
	}

	/// <summary>
	/// The shape of a gradient fill.
	/// </summary>
	public enum GradientType
	{
		/// <summary>
		/// Linear gradient.
		/// </summary>
		Linear,
		/// <summary>
		/// Radial gradient.
		/// </summary>
		Radial,
		/// <summary>
		/// Ellipsoid gradient.
		/// </summary>
		Ellipsoid,
		/// <summary>
		/// Quadratic gradient.
		/// </summary>
		Quadratic,
		/// <summary>
		/// Square gradient.
		/// </summary>
		Square,
		/// <summary>
		/// Star gradient.
		/// </summary>
		Star
	}

	/// <summary>
	/// The side of a 3D chart wall.
	/// </summary>
	public enum WallSide
	{
		/// <summary>
		/// Left wall.
		/// </summary>
		Left,
		/// <summary>
		/// Right wall.
		/// </summary>
		Right,
		/// <summary>
		/// Top wall.
		/// </summary>
		Top,
		/// <summary>
		/// Bottom wall.
		/// </summary>
		Bottom,
		/// <summary>
		/// Back wall.
		/// </summary>
		Back,
		/// <summary>
		/// Front wall.
		/// </summary>
		Front
	}
}
