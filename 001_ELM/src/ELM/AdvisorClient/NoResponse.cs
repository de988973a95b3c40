/*
 * Response whose action does nothing, for entry types that should produce no reaction; copying
 * yields a new empty instance and tracing reports no properties.
 */
using System;

namespace ELM.AdvisorClient
{
	/// <summary>
	/// No responses
	/// </summary>
	[Serializable]
	public class NoResponse : Response
	{
		public NoResponse() : base(ELM.AdvisorClient.ResponseType.NoResponse)
		{			
		}

		public override void DoResponse(ELM.AdvisorLibrary.DesktopNotification desktopNotification)
		{
		}

		public override Response Copy()
		{
			return new NoResponse();
		}	
	
		public override void Dump()
		{
			System.Diagnostics.Trace.WriteLine("NoResponse object");
			System.Diagnostics.Trace.Indent();
			System.Diagnostics.Trace.WriteLine("No properties");
			System.Diagnostics.Trace.Unindent();
		}
	}
}
