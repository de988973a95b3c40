using System;
using System.Runtime.InteropServices;

namespace EvnoVia
{
	/// <summary>
	/// Encapsulates trace messages for all event handlers.
	/// </summary>
	[Guid("09723F63-EB72-46BA-8B75-0321B3071F09")]
	[ComImport]
	public interface ITNTTracer2 : ITNTTracer
	{
		/// <summary>
		/// Encapsulates trace messages for all event handlers.
		/// </summary>
		[DispId(1)]
		new void Trace([In] System.Array SafeArrayData);
	}
	#region Enums
	/// <summary>
	/// Enumerates trace message types
	/// </summary>
	[Guid("F835C758-B06B-4BB8-91E4-5FEC40890AEB")]
	public enum TRACE_TYPE
	{
	  PELVAVIO_TRACE_TYPE_INFO,
	  PELVAVIO_TRACE_TYPE_ERROR,
	  PELVAVIO_TRACE_TYPE_ENTER_EXIT,
	  PELVAVIO_TRACE_TYPE_DEBUG,
	  PELVAVIO_TRACE_TYPE_WARNING,
	  PELVAVIO_TRACE_TYPE_CRIT_SECTION
	}
	#endregion Enums
}
