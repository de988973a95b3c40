namespace Valdezo.Charts.Pie
{
	/// <summary>
	/// Define PieLabelStyle
	/// </summary>
	public enum PieLabelStyle
	{
		/// <summary>
		/// Draw label inside pie.
		/// </summary>
		Inside,
		/// <summary>
		/// Draw label outside pie.
		/// </summary>
		Outside
	}

	/// <summary>
	/// Define LightEffect style
	/// </summary>
	public enum LightEffect
	{
		/// <summary>
		/// None light
		/// </summary>
		None,
		/// <summary>
		/// Effect i.e. one way to graddation from left to right.
		/// </summary>
		Light,
		/// <summary>
		/// Effect i.e. both side to center graddation top/left to light/bottom.
		/// </summary>
		Glass
	}

	/// <summary>
	/// Define PiePieceStatus
	/// </summary>
	public enum PiePieceStatus
	{
		/// <summary>
		/// The previous piece explode.
		/// </summary>
		PreviousExploded,
		/// <summary>
		/// The next piece explode.
		/// </summary>
		NextExploded,
		/// <summary>
		/// The current piece exploding.
		/// </summary>
		Exploded,
		/// <summary>
		/// theres no explode.
		/// </summary>
		Center
	}
}
