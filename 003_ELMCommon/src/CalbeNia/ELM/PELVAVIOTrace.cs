/*
 * Writes trace records through a COM tracer that a background thread creates and releases on
 * demand. The first Trace call starts that thread through StartTracerThread, which also creates
 * the one shared instance used as the lock around the tracer. The thread waits on a named global
 * event; when that event is signalled it creates the tracer and switches to waiting on a second
 * named event, which releases the tracer and switches back. Trace writes only while the tracer
 * exists, and it holds the shared lock so the thread cannot release the tracer mid-call.
 * StopTracerThread ends the thread and clears the shared instance.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using EvnoVia;

namespace CalbeNia.ELM
{
	internal class PELVAVIOTrace : IDisposable
	{
		// Static member variables.		
		static PELVAVIOTrace						s_pelvavioTrace = null;

		private static	ITNTTracer2			s_itntTracer2 = null;
		private static	ManualResetEvent	s_manualResetEventStop = null;
		private static	Thread				s_thread = null;

		/// <summary>
		/// Epoch and local UTC offset, both captured once at start; Trace uses them to stamp each
		/// record in seconds since 1970-01-01 UTC.
		/// </summary>
		static DateTime s_dateTimeStart;
		static TimeSpan s_timeSpanUtcOffset;

		// Class members
		private string		m_sItemType;
		private string		m_sItemName;
		private string		m_sItemIndex;
		private string		m_sFunctionName;
		private bool		m_bEnterExitTracing;

		protected static void MonitorTraceStartStopThread()
		{
			EventWaitHandle	eventWaitProperties			= new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\PELVAVIOTracingEnabled");
			EventWaitHandle	eventWaitTraceStart			= new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\PELVAVIOTracingDisabled");
			
			// Slot 0 alternates between the two named events and slot 1 is always the stop event;
			// WaitAny returns the index of whichever handle is signalled.
			EventWaitHandle[]	eventArray = new EventWaitHandle[] { eventWaitProperties, s_manualResetEventStop };	

			bool eventWaitHandleCreated = (eventWaitProperties != null && eventWaitTraceStart != null && s_manualResetEventStop != null);

			while (eventWaitHandleCreated)
			{	
				int waitResult = System.Threading.WaitHandle.WaitAny(eventArray);

				switch (waitResult)
				{
					// Enable / Disable Tracing
					case 0:

						if (s_pelvavioTrace != null)
						{
							if (eventArray[0] == eventWaitProperties)
							{
								try
								{
									lock (s_pelvavioTrace)
									{
										if (s_itntTracer2 == null)
										{
											Type type = System.Type.GetTypeFromProgID("PELVAVIODiag.Tracer");
											s_itntTracer2 = (EvnoVia.ITNTTracer2)Activator.CreateInstance(type);
										}
									}

									// Both named events are manual-reset, so the one just waited
									// on stays signalled; swapping slot 0 to the other event stops
									// the loop from firing again on the same signal.
									eventArray[0] = eventWaitTraceStart;
								}
								catch (Exception)
								{
									// If the COM class cannot be created, slot 0 is left
									// unchanged, and the still-signalled event makes the loop
									// retry after 30 seconds.
									Thread.Sleep(30000);
								}
							}
							else
							{	
								lock (s_pelvavioTrace)
								{
									if (s_itntTracer2 != null)
									{
										// The reference is released under the lock, so no Trace
										// call can be using it at that moment.
										Marshal.ReleaseComObject(s_itntTracer2);
										s_itntTracer2 = null;
									}

									eventArray[0] = eventWaitProperties;
								}
							}
						}
						break;

					// Stop Thread
					case 1:

						// Clearing the flag ends the loop after this pass, and the named handles
						// are closed after the loop.
						eventWaitHandleCreated = false;

						// Release last tracer
						if (s_pelvavioTrace != null)
						{
							lock (s_pelvavioTrace)
							{
								if (s_itntTracer2 != null)
								{
									Marshal.ReleaseComObject(s_itntTracer2);
									s_itntTracer2 = null;
								}
							}
						}
						break;						
				}

			}

			eventWaitProperties.Close();
			eventWaitTraceStart.Close();
		}

		/// <summary>
		/// Synchronized on the type, so concurrent first Trace calls create only one shared
		/// instance and one thread.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		protected static void StartTracerThread()
		{			
			if (s_pelvavioTrace == null )
			{
				s_dateTimeStart = new DateTime(1970, 1, 1);
				// Example: at UTC+2 the offset is two hours, so 02:00 local time on 1970-01-01
				// yields zero seconds in Trace.
				s_timeSpanUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

				s_manualResetEventStop = new ManualResetEvent(false);
			
				s_pelvavioTrace = new PELVAVIOTrace("CalbeNia.ELM.PELVAVIOTrace", "constructor");

				s_thread = new System.Threading.Thread(new ThreadStart(MonitorTraceStartStopThread));
				s_thread.Start();
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public static void StopTracerThread()
		{			
			// Signalling and joining first means the thread has released the tracer before the
			// shared instance is dropped; a later Trace call then starts a fresh thread with a new
			// stop event.
			if (s_manualResetEventStop != null)
			{
				s_manualResetEventStop.Set();

				if (s_thread != null)
				{
					s_thread.Join();
				}
			}
			
			if (s_pelvavioTrace != null)
			{
				s_pelvavioTrace.Dispose();
			}

			s_pelvavioTrace = null;
		}

		public PELVAVIOTrace(string sItemType, string sFunctionName)
		{
			m_sItemType                = sItemType;	
			m_sFunctionName               = sFunctionName;							
			m_sItemName                = string.Empty;		
			m_sItemIndex               = string.Empty;						

			if (m_bEnterExitTracing)
			{
				Trace(string.Format("Entering {0}", m_sFunctionName), TRACE_TYPE.TRACE_TYPE_FUNCTION);
			}
		}

		public PELVAVIOTrace(Type type, string sFunctionName)
		{
			m_sItemType                = type.ToString();	
			m_sFunctionName               = sFunctionName;							
			m_sItemName                = string.Empty;		
			m_sItemIndex               = string.Empty;						

			if (this == s_pelvavioTrace)
			{
				s_thread = new System.Threading.Thread(new ThreadStart(MonitorTraceStartStopThread));

				if (s_thread != null)
				{
					s_thread.Start();
				}
			}

			if (m_bEnterExitTracing)
			{
				Trace(string.Format("Entering {0}", m_sFunctionName), TRACE_TYPE.TRACE_TYPE_FUNCTION);
			}
		}

		public PELVAVIOTrace(Type type, string sFunctionName, string sItemName)
		{
			m_sItemType                = type.ToString();	
			m_sFunctionName               = sFunctionName;							
			m_sItemName                = sItemName;								
			m_sItemIndex               = string.Empty;						

			if (m_bEnterExitTracing)
			{
				Trace(string.Format("Entering {0}", m_sFunctionName), TRACE_TYPE.TRACE_TYPE_FUNCTION);
			}
		}

		public PELVAVIOTrace(string sItemType, string sFunctionName, string sItemName, Guid guidIndex)
		{
			m_sItemType                = sItemType;	
			m_sFunctionName            = sFunctionName;							
			m_sItemName                = sItemName;								
			m_sItemIndex               = guidIndex.ToString();						

			if (m_bEnterExitTracing)
			{
				Trace(string.Format("Entering {0}", m_sFunctionName), TRACE_TYPE.TRACE_TYPE_FUNCTION);
			}			
		}

		public PELVAVIOTrace(Type type, string sFunctionName, string sItemName, Guid guidIndex)
		{
			m_sItemType                = type.ToString();	
			m_sFunctionName            = sFunctionName;							
			m_sItemName                = sItemName;								
			m_sItemIndex               = guidIndex.ToString();						

			if (m_bEnterExitTracing)
			{
				Trace(string.Format("Entering {0}", m_sFunctionName), TRACE_TYPE.TRACE_TYPE_FUNCTION);
			}			
		}

		#region IDisposable Members

		/// <summary>
		/// Writes the "Exiting" record that pairs with the constructor's "Entering" record when
		/// enter/exit tracing is on, so wrapping a scope in using produces both.
		/// </summary>
		public void Dispose()
		{
			if (m_bEnterExitTracing)
			{
				Trace(string.Format("Exiting {0}", m_sFunctionName), TRACE_TYPE.TRACE_TYPE_FUNCTION);
			}
		}

		#endregion

		/// <summary>
		/// True only while the monitor thread holds a created tracer, and it can change at any
		/// moment as the named events are signalled.
		/// </summary>
		public bool IsTracingEnabled
		{			
			get
			{
				return (s_itntTracer2 != null);
			}
		}

		/// <summary>
		/// Empty or whitespace-only messages return false without reaching Trace; Trim needs a
		/// non-null message. The other level helpers below follow the same rule.
		/// </summary>
		public bool DebugTrace(string sMessage)
		{
			if (sMessage.Trim() == string.Empty)
			{
				return false;
			}

			return Trace(sMessage, TRACE_TYPE.TRACE_TYPE_DEBUG);
		}

		public bool ErrorTrace(string sMessage)
		{
			if (sMessage.Trim() == string.Empty)
			{
				return false;
			}

			return Trace(sMessage, TRACE_TYPE.TRACE_TYPE_ERROR);
		}

		public bool InfoTrace(string sMessage)
		{
			if (sMessage.Trim() == string.Empty)
			{
				return false;
			}

			return Trace(sMessage, TRACE_TYPE.TRACE_TYPE_INFORMATION);
		}

		public bool WarningTrace(string sMessage)
		{
			if (sMessage.Trim() == string.Empty)
			{
				return false;
			}

			return Trace(sMessage, TRACE_TYPE.TRACE_TYPE_WARNING);
		}

		/// <summary>
		/// Combines the exception message, the stack trace and the full ToString output into one
		/// error record; returns false for a null exception or for any failure while building or
		/// writing it.
		/// </summary>
		public bool TraceException(Exception exception)
		{
			if (exception == null)
			{
				return false;
			}

			bool bSuccess = true;

			try
			{
				string sMessage = string.Format("\r\n                Message : {0}                 \r\n                ---------------------------------------------------------------------------- \r\n                Stack Trace : \r\n                {1} \r\n                ---------------------------------------------------------------------------- \r\n                Full Exception : \r\n                {2}",
						exception.Message,
						exception.StackTrace,
						exception.ToString());

				bSuccess = Trace(sMessage, TRACE_TYPE.TRACE_TYPE_ERROR);
			}
			catch (Exception )
			{
				bSuccess = false;
			}

			return bSuccess;
		}

		/// <summary>
		/// Returns true only when the record reached the tracer without an exception; returns false
		/// when no shared instance exists, tracing is off, or the COM call throws.
		/// </summary>
		public bool Trace(string sMessage, EvnoVia.TRACE_TYPE traceType)
		{
			PELVAVIOTrace pelvavioTrace = s_pelvavioTrace;
			if (pelvavioTrace == null)
			{
				StartTracerThread();
				pelvavioTrace = s_pelvavioTrace;
			}

			if (pelvavioTrace == null)
			{
				return false;
			}

			// Holding the shared lock stops the monitor thread from releasing s_itntTracer2
			// between this null check and the Trace call.
			lock (pelvavioTrace)
			{
				if (s_itntTracer2 == null)
				{
					return false;
				}

				bool bSuccess = true;

				try
				{
					// Get current time
					TimeSpan timeSpanDiff = DateTime.Now - s_dateTimeStart - s_timeSpanUtcOffset;
					double dTime = timeSpanDiff.TotalSeconds;

					// The fields are positional, so reordering or removing entries changes what
					// each slot means to the tracer.
					object[] casttnTrace = { 
                                1,
                                Assembly.GetExecutingAssembly().FullName, 
								traceType,
								Process.GetCurrentProcess().Id, 
								Thread.CurrentThread.ManagedThreadId,                                                     
								dTime,
								m_sItemType,
								m_sItemName,
								string.Empty, 
                                m_sFunctionName,
                                sMessage,
                                null,
                                Process.GetCurrentProcess().ProcessName.ToUpper() + ".EXE"};

					s_itntTracer2.Trace(casttnTrace);

				}
				catch (Exception exception)
				{
					exception.ToString();
					bSuccess = false;
				}

				return bSuccess;
			}
		}
	}
}
