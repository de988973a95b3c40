namespace Valdezo.Elements.GuideLine
{
	/// <summary>
	/// GuideLineEventHandler class is a delegate specification to handle event
	/// of the GuideLineStart component.
	/// </summary>
	/// <param name="sender">Sender object</param>
	/// <param name="e">GuildLineEventArgs</param>
	public delegate void GuideLineEventHandler(object sender,GuideLineEventArgs e);
}
