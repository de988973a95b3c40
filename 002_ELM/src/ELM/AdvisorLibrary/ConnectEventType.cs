using System.Runtime.InteropServices;
using CalbeNia.ELM;

namespace ELM.AdvisorLibrary
{
	/// <summary>
	/// The type of ConnectEvent - unknown, Success or Failure.
	/// </summary>
	[ComVisible(false)]
	public enum ConnectEventType
	{
		Unknown = 0,
		Success,
		Failure
	}
}
