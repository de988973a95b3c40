using System;

namespace Valdezo.Elements.GuideLine
{
	/// <summary>
	/// Guideline type.
	/// </summary>
	[Serializable]
	public enum GuideLineType
	{
		/// <summary>
		/// Vertical type.
		/// </summary>
		Vertical,
		/// <summary>
		/// Horzonal type.
		/// </summary>
		Horizonal,
		/// <summary>
		/// Cross type.
		/// </summary>
		Cross
	}
}
