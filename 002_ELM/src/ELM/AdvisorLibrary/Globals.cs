using System.Runtime.InteropServices;
using System.Security.Principal;
using CalbeNia.ELM;

namespace ELM.AdvisorLibrary
{
	/// <summary>
	/// This class contains global error constants and utility functions that are 
	/// useful across a variety of ELMSystem.
	/// </summary>
	[
	ComVisible(false)
	]
	public class Globals
	{
		public Globals()
		{
		}
		/// <summary>
		/// Public method to stop our tracing from within C# code.
		/// </summary>
		public static void StopTracing()
		{
			PELVAVIOTrace.StopTracerThread();
		}

		#region properties

		// The HRESULT code for the error: "the operation was canceled by the user"
		// taken from winerror.h
		public static int HresultFromWin32ErrorCanceled
		{
			get{ return -2147023673; }
		}

		public static string LibGuid
		{
			get { return "{0072C39B-E29E-46b4-BE9F-811AE3145E99}"; }
		}
		#endregion
	}
}
