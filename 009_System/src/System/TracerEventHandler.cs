/*
 * Delegate signature for handlers receiving a sender and TracerEventArgs.
 */
namespace System
{
	public delegate void TracerEventHandler(
		    object sender, 
		    TracerEventArgs e);
}
