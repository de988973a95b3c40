namespace Valdezo.Elements.Frame
{
	using System;

	/// <summary>
	/// The kind of frame drawn around a chart.
	/// </summary>
	[Serializable]
	public enum FrameType
	{
		/// <summary>
		/// No frame.
		/// </summary>
		None,
		/// <summary>
		/// Solid color frame.
		/// </summary>
		ColorFrame,
		/// <summary>
		/// Hatched frame.
		/// </summary>
		HatchFrame,
		/// <summary>
		/// Image frame.
		/// </summary>
		ImageFrame
	}
}
