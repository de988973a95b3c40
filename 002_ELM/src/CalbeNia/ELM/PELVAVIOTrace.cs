using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

using EvnoVia;

namespace CalbeNia.ELM
{

	class PELVAVIOTrace : IDisposable
	{
		#region Fields OF PELVAVIO TRACE
		/// <summary>
		/// reference to ITNTTracer
		/// </summary>
		private static ITNTTracer2 s_itntTracer2 = null;
		private static ManualResetEvent s_manualResetEventStop = null;
		private static Thread s_thread = null;
		private static PELVAVIOTrace s_pelvavioTrace = null;
		#endregion



		#region FUNCTIONS
		protected static void MonitorTraceStartStopThread()
		{
			EventWaitHandle enableTraceEvent = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\PELVAVIOTracingEnabled");
			EventWaitHandle disableTraceEvent = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\PELVAVIOTracingDisabled");
			EventWaitHandle[] handles = new EventWaitHandle[2] { enableTraceEvent, s_manualResetEventStop };

			bool bKeepLooping = (enableTraceEvent != null && disableTraceEvent != null && s_manualResetEventStop != null);

			while (bKeepLooping)
			{
				int nIndexOfEvent = EventWaitHandle.WaitAny(handles);

				switch (nIndexOfEvent)
				{
					case 0:
						{
							// Attempt to toggle the trace state
							//
							if (s_pelvavioTrace != null)
							{
								if (handles[0] == enableTraceEvent)
								{
									try
									{
										lock (s_pelvavioTrace)
										{
											if (s_itntTracer2 == null)
											{
												// Get the type instance for the ProgID
												Type t = Type.GetTypeFromProgID("PELVAVIODiag.Tracer");

												// Create instance and return it cast for the ITNTTracer interface
												s_itntTracer2 = (ITNTTracer2)Activator.CreateInstance(t);
											}
										}

										// Now only look for disabling
										handles[0] = disableTraceEvent;
									}
									catch (Exception ex)
									{
										ex.ToString();
										// this should be rare, take it easy on the system when tracing error occurs.
										Thread.Sleep(30000);
									}
								}
								else
								{
									lock (s_pelvavioTrace)
									{
										if (s_itntTracer2 != null)
										{
											// The call to release destroyed our internal ongoing COM reference
											Marshal.ReleaseComObject(s_itntTracer2);
											s_itntTracer2 = null;
										}

										// Start looking for enabling
										handles[0] = enableTraceEvent;
									}
								}
							}
							break;
						}
					case 1:
						{
							// We are dying
							//
							bKeepLooping = false;

							if (s_pelvavioTrace != null)
							{
								lock (s_pelvavioTrace)
								{
									// Dump the tracer
									//
									if (s_itntTracer2 != null)
									{
										// The call to release destroyed our internal ongoing COM reference
										Marshal.ReleaseComObject(s_itntTracer2);
										s_itntTracer2 = null;
									}
								}
							}
							break;
						}
				}
			}

			enableTraceEvent.Close();
			disableTraceEvent.Close();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		protected static void StartTracerThread()
		{
			// The first to create the the PELVAVIOTrace object will start the monitor thread

			if (PELVAVIOTrace.s_pelvavioTrace == null)
			{
				// Reference point for the trace times
				s_dateTimeStart = new DateTime(1970, 1, 1);
				s_timeSpanUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

				// Create a new ManualResetEvent for knowing when we want to stop
				s_manualResetEventStop = new ManualResetEvent(false);


				// We need this instance to stay around as long as it is the other threads
				// so we can ensure that all the other ones are all closed properly before
				// we destroy it.
				//
				s_pelvavioTrace = new PELVAVIOTrace("CalbeNia.ELM.PELVAVIOTrace", "constructor");


				// Start a monitor thread
				s_thread = new Thread(new ThreadStart(PELVAVIOTrace.MonitorTraceStartStopThread));
				s_thread.Start();
			}
		}

		public static void StopTracerThread()
		{
			if (s_manualResetEventStop != null)
			{
				s_manualResetEventStop.Set();
			}

			if (s_thread != null)
			{
				s_thread.Join();
			}

			if (s_pelvavioTrace != null)
			{
				s_pelvavioTrace.Dispose();
			}

			s_pelvavioTrace = null;
		}
		#endregion



		#region Fields
		private string m_sItemType;
		private string m_sFunctionName;
		private string m_sItemName;
		private string m_sItemIndex;
		private static DateTime s_dateTimeStart;
		private static TimeSpan s_timeSpanUtcOffset;

		// For advanced debugging purposes
		private bool m_bEnterExitTracing = false;
		#endregion

		#region Constructor
		
		public PELVAVIOTrace(string sItemType, string sFunctionName)
		{
			m_sItemType = sItemType;
			m_sFunctionName = sFunctionName;
			m_sItemName = string.Empty;
			m_sItemIndex = string.Empty;

			if (m_bEnterExitTracing)
			{
				Trace("Entering " + m_sFunctionName, EvnoVia.TRACE_TYPE.TRACE_TYPE_FUNCTIONINDENT);
			}
		}

		public PELVAVIOTrace(Type type, string sFunctionName)
		{
			m_sItemType = type.ToString();
			m_sFunctionName = sFunctionName;
			m_sItemName = string.Empty;
			m_sItemIndex = string.Empty;

			if (this == s_pelvavioTrace)
			{
				s_thread = new Thread(new ThreadStart(PELVAVIOTrace.MonitorTraceStartStopThread));
				if (s_thread != null)
				{
					s_thread.Start();
				}
			}

			if (m_bEnterExitTracing)
			{
				Trace("Entering " + m_sFunctionName, EvnoVia.TRACE_TYPE.TRACE_TYPE_FUNCTIONINDENT);
			}
		}

		public PELVAVIOTrace(Type type, string sFunctionName, string sItemName)
		{
			m_sItemType = type.ToString();
			m_sFunctionName = sFunctionName;
			m_sItemName = sItemName;
			m_sItemIndex = string.Empty;

			if (m_bEnterExitTracing)
			{
				Trace("Entering " + m_sFunctionName, EvnoVia.TRACE_TYPE.TRACE_TYPE_FUNCTIONINDENT);
			}
		}

		public PELVAVIOTrace(string sItemType, string sFunctionName, string sItemName, Guid guidIndex)
		{
			m_sItemType = sItemType;
			m_sFunctionName = sFunctionName;
			m_sItemName = sItemName;
			m_sItemIndex = guidIndex.ToString();

			if (m_bEnterExitTracing)
			{
				Trace("Entering " + m_sFunctionName, EvnoVia.TRACE_TYPE.TRACE_TYPE_FUNCTIONINDENT);
			}
		}

		public PELVAVIOTrace(Type type, string sFunctionName, string sItemName, Guid guidIndex)
		{
			m_sItemType = type.ToString();
			m_sFunctionName = sFunctionName;
			m_sItemName = sItemName;
			m_sItemIndex = guidIndex.ToString();

			if (m_bEnterExitTracing)
			{
				Trace("Entering " + m_sFunctionName, EvnoVia.TRACE_TYPE.TRACE_TYPE_FUNCTIONINDENT);
			}
		}
		#endregion

		#region IDispose Members
		public void Dispose()
		{
			if (m_bEnterExitTracing)
			{
				Trace("Exiting " + m_sFunctionName, EvnoVia.TRACE_TYPE.TRACE_TYPE_FUNCTIONINDENT);
			}
		}
		#endregion

		#region Public Properties
		public bool IsTracingEnabled
		{
			get
			{
				return (s_itntTracer2 != null);
			}
		}
		#endregion
		#region Public Methods
		public bool DebugTrace(string sMessage)
		{
			if (sMessage.Trim() == String.Empty)
			{
				return false;
			}
			return Trace(sMessage, TRACE_TYPE.TRACE_TYPE_DEBUG);
		}
		public bool ErrorTrace(string sMessage)
		{
			if (sMessage.Trim() == String.Empty)
			{
				return false;
			}
			return Trace(sMessage, TRACE_TYPE.TRACE_TYPE_ERROR);
		}
		public bool InfoTrace(string sMessage)
		{
			if (sMessage.Trim() == String.Empty)
			{
				return false;
			}
			return Trace(sMessage, TRACE_TYPE.TRACE_TYPE_INFO);
		}
		public bool WarningTrace(string sMessage)
		{
			if (sMessage.Trim() == String.Empty)
			{
				return false;
			}
			return Trace(sMessage, TRACE_TYPE.TRACE_TYPE_WARNING);
		}
		public bool TraceException(Exception exception)
		{
			if (exception == null)
			{
				return false;
			}

			bool bReturn = true;
			try
			{
				string message = @"
                Message : " + exception.Message + @"                 
                ---------------------------------------------------------------------------- 
                Stack Trace : 
                " + exception.StackTrace + @" 
                ---------------------------------------------------------------------------- 
                Full Exception : 
                " + exception.ToString();
				bReturn = Trace(message,EvnoVia.TRACE_TYPE.TRACE_TYPE_ERROR);
			}
			catch (Exception eX)
			{
				eX.ToString();
				bReturn = false;
			}
			return bReturn;
		}

		public bool Trace(string sMessage, TRACE_TYPE traceType)
		{
			PELVAVIOTrace lockPELVAVIOTrace = null;
			bool bLockTaken = false;
			bool bReturnValue = true;

			// The first to create the the PELVAVIOTrace object will start the monitor thread
			if (PELVAVIOTrace.s_pelvavioTrace == null)
			{
				PELVAVIOTrace.StartTracerThread();
			}
			

			try
			{
				// Lock this object before checking the status
				lockPELVAVIOTrace = PELVAVIOTrace.s_pelvavioTrace;
				if (lockPELVAVIOTrace == null)
				{
					return false;
				}
				Monitor.Enter(lockPELVAVIOTrace, ref bLockTaken);


				// Check existence of the itnt tracer, if not exist then return false
				if (s_itntTracer2 == null)
				{
					// Don't care
					return false;
				}

				try
				{
					TimeSpan timespan = DateTime.Now - s_dateTimeStart - s_timeSpanUtcOffset;
					double dTime = (double)timespan.TotalSeconds;

					object[] args = 
				  {
				   1 /*nApplicationId*/, 
				   Assembly.GetExecutingAssembly().FullName,
				   traceType, 
				   Process.GetCurrentProcess().Id /*dwProcessId*/, 
				   Thread.CurrentThread.ManagedThreadId /*dwThreadId*/, 
				   dTime /*dwTime*/, 
				   m_sItemType, 
				   m_sItemName, 
				   "", 
				   m_sFunctionName,
				   sMessage /*string sMessage*/, 
				   null /*dwFlags*/,  
				   Process.GetCurrentProcess().ProcessName.ToUpper() + ".EXE" 
				  };

					s_itntTracer2.Trace(args);
				}
				catch (Exception ex)
				{
					ex.ToString();
					// Don't care. Just let this one go.
					
					// Oh, we want to be able to inform the caller if there was a problem. :)
					bReturnValue = false;
				}
			
			}
			finally
			{
				// Unlock this object
				if (bLockTaken)
				{
					Monitor.Exit(lockPELVAVIOTrace);
				}
			}
			return bReturnValue;
		}

		#endregion
	}
}
