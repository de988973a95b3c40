using System;

namespace PELVAVIO
{
	/// <summary>
	/// Represents a flaged list of Top, Bottom, Left, Right
	/// </summary>
	[Flags]
	public enum Sides
	{
		Top = 1,
		Left = 2,
		Right = 4,
		Bottom = 8
	}
}
