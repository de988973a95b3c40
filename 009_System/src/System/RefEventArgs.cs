namespace System
{
	/// <summary>
	/// Event data of a RefEventHandler.
	/// </summary>
	public class RefEventArgs	:	EventArgs
	{
	}
}
