using System;

namespace System
{
	#region Enums
	/// <summary>
	/// Enumerates tracer item types. Should there be no flags for TracerItem
	/// types is a question of philosophy: TracerItem types are not restricted,
	/// TracerItem values are restricted to a meaningful set of values.
	/// </summary>
	public enum TracerItemTypes
	{
	  None,
	  Action,
	  Developer,
	  Exception,
	  Monitor,
	  Report,
	  Trace,
	  Warning,
	  Unknown
	}
	#endregion Enums

	/// <summary>
	/// Represents a receiver of tracer items
	/// </summary>
	public interface ITracer
	{
		/// <summary>
		/// Handles a tracer item
		/// </summary>
		Result TraceMethod(TracerItem o);
	}
}
