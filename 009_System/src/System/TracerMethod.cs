namespace System
{
	/// <summary>
	/// Represents a delegate type.
	/// </summary>
	public delegate Result TracerMethod(
		    TracerItem o);
}
