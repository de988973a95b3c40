/*
 * Forwards trace messages from this process to a COM tracer object that exists only while a
 * machine-wide named event says tracing is on. The first Trace call starts one background thread.
 * That thread watches the global enabled and disabled events, creating the tracer when tracing is
 * switched on and releasing it when it is switched off. Every instance shares that one tracer, and
 * a static instance built at start-up is the lock object that guards its creation, release and
 * use. StopTracerThread signals the thread to end, waits for it and clears the static instance, so
 * a later Trace call starts everything again.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace CalbeNia.ELM
{
	/// <summary>
	/// Sends trace messages to the diagnostic tracer while tracing is enabled system-wide.
	/// </summary>
	internal class PELVAVIOTrace : IDisposable
	{
		/// <summary>
		/// Set and cleared by the monitor thread under the shared lock; while it is null, Trace
		/// returns false.
		/// </summary>
		private static EvnoVia.ITNTTracer2 s_itntTracer2 = null;
		/// <summary>
		/// Signalled by StopTracerThread; the monitor thread checks it ahead of the other events,
		/// so a stop request wins.
		/// </summary>
		private static ManualResetEvent s_manualResetEventStop = null;
		private static Thread s_thread = null;
		/// <summary>
		/// Created once per start and used as the lock object by Trace and the monitor thread; null
		/// means the monitor thread has not been started.
		/// </summary>
		private static PELVAVIOTrace s_pelvavioTrace = null;
		/// <summary>
		/// The epoch start and the UTC offset are taken once at start-up, so a later change of time
		/// zone or daylight saving is not reflected in trace timestamps.
		/// </summary>
		private static DateTime s_dateTimeStart;
		private static TimeSpan s_timeSpanUtcOffset;

		private string m_sItemType;
		private string m_sItemName;
		private string m_sItemIndex;
		private string m_sFunctionName;
		private bool m_bEnterExitTracing;

		protected static void MonitorTraceStartStopThread ()
		{
			// The Global prefix makes every session on the machine share these two events; both
			// are manual-reset, so once set they stay signalled.
			EventWaitHandle eventTracingEnabled = new EventWaitHandle (false, EventResetMode.ManualReset, "Global\\PELVAVIOTracingEnabled");
			EventWaitHandle eventTracingDisabled = new EventWaitHandle (false, EventResetMode.ManualReset, "Global\\PELVAVIOTracingDisabled");
			EventWaitHandle[] waitHandles = new EventWaitHandle[] { eventTracingEnabled, s_manualResetEventStop };
			bool bRunning = eventTracingEnabled != null && eventTracingDisabled != null && s_manualResetEventStop != null;

			while (bRunning)
			{
				// The zero-timeout stop check comes first because a manual-reset event that stays
				// signalled keeps WaitAny returning index 0, which would starve a stop request.
				switch (waitHandles[1].WaitOne (0) ? 1 : WaitHandle.WaitAny (waitHandles))
				{
					case 0:
						// Without the shared instance there is no lock to take, so the event is
						// ignored.
						if (s_pelvavioTrace == null)
							break;

						if (waitHandles[0] == eventTracingEnabled)
						{
							// Tracing was switched on: create the tracer and wait for it to be switched off
							try
							{
								lock (s_pelvavioTrace)
								{
									if (s_itntTracer2 == null)
									{
										Type tracerType = Type.GetTypeFromProgID ("PELVAVIODiag.Tracer");
										s_itntTracer2 = (EvnoVia.ITNTTracer2) Activator.CreateInstance (tracerType);
									}
								}
								// Switching the watched handle to the disabled event stops the
								// still-signalled enabled event from waking the loop again at
								// once.
								waitHandles[0] = eventTracingDisabled;
							}
							catch (Exception)
							{
								// If the ProgID cannot be resolved or the object cannot be
								// created, the watched handle stays on the enabled event, and the
								// loop retries after this 30-second pause.
								Thread.Sleep (30000);
							}
						}
						else
						{
							// Tracing was switched off: release the tracer and wait for it to be switched on
							lock (s_pelvavioTrace)
							{
								if (s_itntTracer2 != null)
								{
									// The COM reference is released and the field cleared under
									// the same lock that Trace holds, so Trace never calls a
									// released object.
									Marshal.ReleaseComObject (s_itntTracer2);
									s_itntTracer2 = null;
								}
								waitHandles[0] = eventTracingEnabled;
							}
						}
						break;

					case 1:
						// On a stop request the loop ends once the tracer is released, and both
						// named events are then closed.
						bRunning = false;
						if (s_pelvavioTrace != null)
						{
							lock (s_pelvavioTrace)
							{
								if (s_itntTracer2 != null)
								{
									Marshal.ReleaseComObject (s_itntTracer2);
									s_itntTracer2 = null;
								}
							}
						}
						break;
				}
			}

			eventTracingEnabled.Close ();
			eventTracingDisabled.Close ();
		}

		/// <summary>
		/// Synchronized on the type, so concurrent first Trace calls start only one monitor thread;
		/// the null check turns later calls into no-ops.
		/// </summary>
		[MethodImpl (MethodImplOptions.Synchronized)]
		protected static void StartTracerThread ()
		{
			if (s_pelvavioTrace != null)
				return;

			s_dateTimeStart = new DateTime (1970, 1, 1);
			s_timeSpanUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset (DateTime.Now);
			s_manualResetEventStop = new ManualResetEvent (false);
			// Assigned before the thread starts because the thread locks on it.
			s_pelvavioTrace = new PELVAVIOTrace ("CalbeNia.ELM.PELVAVIOTrace", "constructor");
			s_thread = new Thread (new ThreadStart (MonitorTraceStartStopThread));
			s_thread.Start ();
		}

		/// <summary>
		/// Signal, join, then dispose, in that order, so the thread has released the tracer before
		/// the instance goes; StartTracerThread creates a fresh stop event on restart.
		/// </summary>
		[MethodImpl (MethodImplOptions.Synchronized)]
		public static void StopTracerThread ()
		{
			if (s_manualResetEventStop != null)
				s_manualResetEventStop.Set ();

			if (s_thread != null)
				s_thread.Join ();

			if (s_pelvavioTrace != null)
				s_pelvavioTrace.Dispose ();

			s_pelvavioTrace = null;
		}

		/// <summary>
		/// Records the context sent with every message from this instance; the item name and index
		/// default to empty strings.
		/// </summary>
		public PELVAVIOTrace (string sItemType, string sFunctionName)
		{
			m_sItemType = sItemType;
			m_sFunctionName = sFunctionName;
			m_sItemName = string.Empty;
			m_sItemIndex = string.Empty;
			if (m_bEnterExitTracing)
				Trace (string.Format ("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
		}

		public PELVAVIOTrace (Type type, string sFunctionName)
		{
			m_sItemType = type.ToString ();
			m_sFunctionName = sFunctionName;
			m_sItemName = string.Empty;
			m_sItemIndex = string.Empty;
			if (m_bEnterExitTracing)
				Trace (string.Format ("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
		}

		public PELVAVIOTrace (Type type, string sFunctionName, string sItemName)
		{
			m_sItemType = type.ToString ();
			m_sFunctionName = sFunctionName;
			m_sItemName = sItemName;
			m_sItemIndex = string.Empty;
			if (m_bEnterExitTracing)
				Trace (string.Format ("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
		}

		public PELVAVIOTrace (string sItemType, string sFunctionName, string sItemName, Guid guidIndex)
		{
			m_sItemType = sItemType;
			m_sFunctionName = sFunctionName;
			m_sItemName = sItemName;
			// The GUID is kept in its string form for the index field.
			m_sItemIndex = guidIndex.ToString ();
			if (m_bEnterExitTracing)
				Trace (string.Format ("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
		}

		public PELVAVIOTrace (Type type, string sFunctionName, string sItemName, Guid guidIndex)
		{
			m_sItemType = type.ToString ();
			m_sFunctionName = sFunctionName;
			m_sItemName = sItemName;
			m_sItemIndex = guidIndex.ToString ();
			if (m_bEnterExitTracing)
				Trace (string.Format ("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
		}

		/// <summary>
		/// Pairs with the constructors' entry message, so a using block brackets a function in the
		/// trace.
		/// </summary>
		public void Dispose ()
		{
			if (m_bEnterExitTracing)
				Trace (string.Format ("Exiting {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
		}

		public bool IsTracingEnabled
		{
			// Read without the lock, so the answer can change before the next Trace call.
			get { return s_itntTracer2 != null; }
		}

		public bool DebugTrace (string sMessage)
		{
			// Blank or whitespace-only messages are dropped and reported as not sent; a null
			// message makes Trim throw.
			if (sMessage.Trim () == string.Empty)
				return false;

			return Trace (sMessage, EvnoVia.TRACE_TYPE.TRACE_DEBUG);
		}

		public bool ErrorTrace (string sMessage)
		{
			if (sMessage.Trim () == string.Empty)
				return false;

			return Trace (sMessage, EvnoVia.TRACE_TYPE.TRACE_ERROR);
		}

		public bool InfoTrace (string sMessage)
		{
			if (sMessage.Trim () == string.Empty)
				return false;

			return Trace (sMessage, EvnoVia.TRACE_TYPE.TRACE_INFO);
		}

		public bool WarningTrace (string sMessage)
		{
			if (sMessage.Trim () == string.Empty)
				return false;

			return Trace (sMessage, EvnoVia.TRACE_TYPE.TRACE_WARNING);
		}

		public bool TraceException (Exception exception)
		{
			if (exception == null)
				return false;

			bool bSuccess = true;
			try
			{
				// Puts the message, stack trace and full ToString text into one error-level
				// message; errors while formatting or sending are caught and returned as false.
				string sMessage = string.Format ("\r\n                Message : {0}                 \r\n                ---------------------------------------------------------------------------- \r\n                Stack Trace : \r\n                {1} \r\n                ---------------------------------------------------------------------------- \r\n                Full Exception : \r\n                {2}", exception.Message, exception.StackTrace, exception.ToString ());
				bSuccess = Trace (sMessage, EvnoVia.TRACE_TYPE.TRACE_ERROR);
			}
			catch (Exception)
			{
				bSuccess = false;
			}
			return bSuccess;
		}

		public bool Trace (string sMessage, EvnoVia.TRACE_TYPE traceType)
		{
			bool bSuccess = true;

			// A local copy, so a concurrent StopTracerThread clearing the static field cannot
			// change which object is locked.
			PELVAVIOTrace pelvavioTrace = s_pelvavioTrace;
			if (pelvavioTrace == null)
			{
				// The tracer is created later on the monitor thread, so messages return false
				// until that thread has seen the enabled event.
				StartTracerThread ();
				pelvavioTrace = s_pelvavioTrace;
				if (pelvavioTrace == null)
					return false;
			}

			lock (pelvavioTrace)
			{
				if (s_itntTracer2 == null)
					return false;

				try
				{
					// Seconds since the epoch start in UTC: for a zone two hours ahead of UTC, the
					// local difference is 7200 seconds too large, and subtracting the offset
					// removes them.
					TimeSpan timeSpan = DateTime.Now - s_dateTimeStart - s_timeSpanUtcOffset;
					double dSeconds = timeSpan.TotalSeconds;

					// Thirteen slots are passed to the tracer in a fixed order, and slot 11 is
					// left null.
					object[] traceData = new object[13];
					traceData[0] = 1;
					traceData[1] = Assembly.GetExecutingAssembly ().FullName;
					traceData[2] = traceType;
					traceData[3] = Process.GetCurrentProcess ().Id;
					traceData[4] = Thread.CurrentThread.ManagedThreadId;
					traceData[5] = dSeconds;
					traceData[6] = m_sItemType;
					traceData[7] = m_sItemName;
					traceData[8] = "";
					traceData[9] = m_sFunctionName;
					traceData[10] = sMessage;
					traceData[12] = Process.GetCurrentProcess ().ProcessName.ToUpper () + ".EXE";

					s_itntTracer2.Trace (traceData);
				}
				catch (Exception)
				{
					bSuccess = false;
				}
			}
			return bSuccess;
		}
	}
}
