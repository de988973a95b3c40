namespace System
{
	/// <summary>
	/// Marks a class whose RefAttribute properties Ref.CloneElement copies into a Ref tree.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RefElement	:	Attribute
	{
	}
}
