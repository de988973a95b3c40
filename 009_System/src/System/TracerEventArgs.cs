namespace System
{
	/// <summary>
	/// Event data of the Tracer.AddItem event: the traced item.
	/// </summary>
	public class TracerEventArgs	:	EventArgs
	{
		private TracerItem _oItem;

		public TracerEventArgs(TracerItem oItem)
		{
			this._oItem = oItem;
		}

		public TracerItem Item
		{
			get { return this._oItem; }
		}
	}
}
