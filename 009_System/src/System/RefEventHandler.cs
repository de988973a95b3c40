/*
 * Delegate signature for handlers receiving a sender and RefEventArgs.
 */
namespace System
{
	public delegate void RefEventHandler(
		    object sender,
		    RefEventArgs e);
}
