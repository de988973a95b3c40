namespace PELVAVIO
{
	/// <summary>
	/// Enumerates vectors.
	/// </summary>
	public enum Vectors
	{
		X,
		Y,
		Z,
		W
	}
}
