namespace Valdezo.Charts.Line
{
	/// <summary>
	/// Defines different line chart style.
    /// Straight lines, curves or steps
	/// </summary>
	public enum LineSeriesType
	{
		/// <summary>
        /// Will plot in a standard rectilinear fashion.
		/// </summary>
		Line,
		/// <summary>
        /// Will plot the line to approximate a simple bezier curve
		/// </summary>
		Curved,
		/// <summary>
        /// Will plot the line in a stair-stepping type arrangment.
		/// </summary>
		StepLine
	}
}
