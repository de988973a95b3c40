namespace ELM.AdvisorClient
{
	/// <summary>
	/// The kinds of response the advisor can give to a desktop notification.
	/// </summary>
	public enum ResponseType
	{
		NoResponse = 0,
		Beep,
		PopupWindow,
		SoundFile
	}
}
