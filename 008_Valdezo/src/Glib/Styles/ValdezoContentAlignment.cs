namespace Valdezo.Glib.Styles
{
	/// <summary>
	/// Specifies where a text is placed around its anchor point.
	/// Auto lets the chart choose the place.
	/// </summary>
	public enum ValdezoContentAlignment
	{
		Auto,
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}
}
