using System.Runtime.InteropServices;

namespace ELM.AdvisorLibrary
{
	/// <summary>
	/// This is a enumeration to mantain the state of our server.
	/// </summary>
	[ComVisible(false)]
	public enum ServerState
	{
		Connected = 0,
		Disconnected,
		Error
	}
}
