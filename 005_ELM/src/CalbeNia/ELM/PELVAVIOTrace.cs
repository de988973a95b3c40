using System;
using System.Threading;
using System.Runtime.InteropServices;
using EvnoVia;
using System.Reflection;
using System.Diagnostics;

namespace CalbeNia.ELM
{
	/// <summary>
	/// PELVAVIOTrace class implements a .Net Tracing facility for Pelvavio Components
	/// </summary>
	internal class PELVAVIOTrace : IDisposable
	{
		protected static void MonitorTraceStartStopThread()
		{
			EventWaitHandle objEventWaitHandleStart	= new EventWaitHandle(false, EventResetMode.ManualReset, "Global\\PELVAVIOTracingEnabled");
			EventWaitHandle objEventWaitHandleStop	= new EventWaitHandle(false, EventResetMode.ManualReset, "Global\\PELVAVIOTracingDisabled");
			EventWaitHandle [] objEventWaitHandles	= {objEventWaitHandleStart, s_manualResetEventStop};

			bool bWaiting = (objEventWaitHandleStart != null) && (objEventWaitHandleStop != null) && (s_manualResetEventStop != null);
			while (bWaiting)
			{
				int indexHandle = WaitHandle.WaitAny(objEventWaitHandles);
				switch (indexHandle)
				{
				case 0:
					if (s_pelvavioTrace != null)
					{
						if (objEventWaitHandles[0] == objEventWaitHandleStart)
						{
							try
							{
								lock (s_syncRoot)
								{
									if (s_itntTracer2 == null)
									{
										System.Type type	= Type.GetTypeFromProgID("PELVAVIODiag.Tracer");
										s_itntTracer2		= (ITNTTracer2)Activator.CreateInstance(type);
									}
								}
								objEventWaitHandles[0]	= objEventWaitHandleStop;
							}
							catch (Exception)
							{
								Thread.Sleep( 30000 );
							}
						}
						else
						{
							lock (s_syncRoot)
							{
								if (s_itntTracer2 != null)
								{
									Marshal.ReleaseComObject(s_itntTracer2);
									s_itntTracer2 = null;
								}
								objEventWaitHandles[0] = objEventWaitHandleStart;
							}
						}
					}
					break;
				case 1:
					bWaiting = false;
					if (s_itntTracer2 != null)
					{
						lock (s_syncRoot)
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
			objEventWaitHandleStart.Close();
			objEventWaitHandleStop.Close();
		}

		protected static void StartTracerThread()
		{
			lock (s_syncRoot)
			if(s_pelvavioTrace == null)
			{
				s_dateTimeStart         = new DateTime(1970, 1, 1);
				s_timeSpanUtcOffset     = TimeZone.CurrentTimeZone.GetUtcOffset( DateTime.Now );
				s_manualResetEventStop  = new ManualResetEvent(false);
				s_pelvavioTrace				= new PELVAVIOTrace("CalbeNia.ELM.PELVAVIOTrace","constructor");
				s_thread                = new Thread (new ThreadStart(MonitorTraceStartStopThread));
				s_thread.Start();
			}
		}

        public static void StopTracerThread()
        {
			if(s_manualResetEventStop != null)
			{
				s_manualResetEventStop.Set();
			}
			if(s_thread != null)
			{
				s_thread.Join();
			}
			if(s_pelvavioTrace != null)
			{
				s_pelvavioTrace.Dispose();
			}
			s_pelvavioTrace = null;
        }

        //
        // Constructor parameters are fed to EvnoVia.ITNTTracer2.Trace in the argument list.
        // The Trace method apparently expects the arguments passed to be defined in a particular order
        // which the method itself is not equipped to discern.
        //    
        //    Trace(
        //			// DON'T MODIFY THE ORDER OF THESE ARGUMENTS
        //			([ MarshalAs(UnmanagedType.IUnknown)]object.ITNTTraceLevel2 traceLevel2,    // originating dll, some constant int value
        //			string sProductDateString,                                                  // you can deduce this one
        //			TRACE_TYPE traceType,                                                       // info, warning, error, debug constants
        //			int nProcessID,                                                             // you can deduce this one
        //			int nThreadID,                                                              // you can deduce this one
        //			double dTime,                                                               // you can deduce this one
        //			string sItemType,                                                           // constructor parameters
        //			string sItemName,                                                           // constructor parameters
        //			string sItemIndex,                                                          // constructor parameters
        //			string sFunctionName,                                                       // constructor parameters
        //			string sMessage,                                                            // argument to Trace() method
        //			[ MarshalAs(UnmanagedType.IUnknown)]object pInputRecordSet, 
        //			string    sExecutableName)
        //
		public PELVAVIOTrace(string sItemType, string sFunctionName)
		{
            m_sItemType                 = sItemType;
            m_sFunctionName             = sFunctionName;
            m_sItemName                 = String.Empty;
            m_sItemIndex                = String.Empty;

			if ( m_bEnterExitTracing )
			{
				Trace(String.Format ("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
			}
		}

		public PELVAVIOTrace(Type type, string sFunctionName)
		{
            m_sItemType                 = type.ToString();
            m_sFunctionName             = sFunctionName;
            m_sItemName                 = String.Empty;
            m_sItemIndex                = String.Empty;

			if ( m_bEnterExitTracing )
			{
				Trace(String.Format ("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
			}
		}

        /// <summary>
        /// This constructor specifies the C# source derived item type, function
        /// name and item name strings.
        /// </summary>
        /// <param name="type">Always typeof() from the calling routine.</param>
        /// <param name="sFunctionName">The calling function from the C# calling source.</param>
        /// <param name="sItemName">The string containing the Pelvavio Service Host ID.</param>
        public PELVAVIOTrace(Type type, string sFunctionName, string sItemName)
        {
            m_sItemType = type.ToString();
            m_sFunctionName = sFunctionName;
            m_sItemName = sItemName;
            m_sItemIndex = String.Empty;
            if (m_bEnterExitTracing)
            {
                Trace(String.Format("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
            }
        }

		public PELVAVIOTrace(string sItemType, string sFunctionName, string sItemName, System.Guid guidIndex)
		{
            m_sItemType                 = sItemType;
            m_sFunctionName             = sFunctionName;
			m_sItemName					= sItemName;
            m_sItemIndex                = guidIndex.ToString();

			if ( m_bEnterExitTracing )
			{
				Trace(String.Format ("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
			}
		}

		public PELVAVIOTrace (Type type, string sFunctionName, string sItemName, System.Guid guidIndex)
		{
            m_sItemType                 = type.ToString();
            m_sFunctionName             = sFunctionName;
			m_sItemName					= sItemName;
            m_sItemIndex                = guidIndex.ToString();

			if ( m_bEnterExitTracing )
			{
				Trace(String.Format ("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
			}
		}

		/// <summary>
		/// Determine if tracing is enabled
		/// true if ITNTTracer2 defined.
		/// </summary>
		public bool IsTracingEnabled
		{
			get { return s_itntTracer2 != null; }                                                          
		}

		/// <summary>
		/// Instance DATA DateTime version of the legacy EvnoVia.ITNTTracer2.Trace method
		/// in which the EvnoVia.TRACE_TYPE : int enumerated constant is TRACE_DEBUG.  
		/// </summary>
		/// <param name="sMessage">The debug message line to be passed to the tracer file.</param>
		/// <returns>True if the tracing operation succeeded with no exception encountered.
		/// False if the operation is a no-op, is passed an empty string or if an exception was thrown.</returns>
		public bool DebugTrace(string sMessage)
		{
			return (sMessage.Trim() == String.Empty) ? false : Trace(sMessage, EvnoVia.TRACE_TYPE.TRACE_DEBUG);
		}

		/// <summary>
		/// Instance DATA DateTime version of the legacy EvnoVia.ITNTTracer2.Trace method
		/// in which the EvnoVia.TRACE_TYPE : int enumerated constant is TRACE_ERROR.
		/// </summary>
		/// <param name="sMessage">The error message line to be passed to the tracer file.</param>
		/// <returns>True if the tracing operation succeeded with no exception encountered.
		/// False if the operation is a no-op, is passed an empty string or if an exception was thrown.</returns>
        public bool ErrorTrace(string sMessage)
		{
			return (sMessage.Trim() == String.Empty) ? false : Trace(sMessage, EvnoVia.TRACE_TYPE.TRACE_ERROR);
		}

        /// <summary>
        /// Instance DATA DateTime version of the legacy EvnoVia.ITNTTracer2.Trace method
        /// in which the EvnoVia.TRACE_TYPE : int enumerated constant is TRACE_INFO.
        /// </summary>
        /// <param name="sMessage">The info message line to be passed to the tracer file.</param>
        /// <returns>True if the tracing operation succeeded with no exception encountered.
        /// False if the operation is a no-op, is passed an empty string or if an exception was thrown.</returns>
        public bool InfoTrace(string sMessage)
		{
			return (sMessage.Trim() == String.Empty) ? false : Trace(sMessage, EvnoVia.TRACE_TYPE.TRACE_INFO);
		}

        /// <summary>
        /// Instance DATA DateTime version of the legacy EvnoVia.ITNTTracer2.Trace method
        /// in which the EvnoVia.TRACE_TYPE : int enumerated constant is TRACE_WARNING.
        /// </summary>
        /// <param name="sMessage">The warning message line to be passed to the tracer file.</param>
        /// <returns>True if the tracing operation succeeded with no exception encountered.
        /// False if the operation is a no-op, is passed an empty string or if an exception was thrown.</returns>
        public bool WarningTrace(string sMessage)
		{
			return (sMessage.Trim() == String.Empty)  ? false : Trace(sMessage, EvnoVia.TRACE_TYPE.TRACE_WARNING);
		}

        /// <summary>
        /// Traces the exception message and stack trace field values to the text trace file.
        /// The exception is not rethrown, the exception is fully processed simply by calling
        /// this static DATA member function.
        /// </summary>
        /// <param name="exception">The exception that encompasses the CalbeNia.ELM.PELVAVIOTrace.TraceException(System.Exception) method.</param>
        /// <returns>True if the operating as succeeded, False otherwise</returns>
        public bool TraceException(Exception exception)
        {
            if (exception == null)
                return (false);

            bool bLoggedException = true;

            try
            {
                string sMessage = string.Format(
                                      @"
                Message : {0}                 
                ---------------------------------------------------------------------------- 
                Stack Trace : 
                {1} 
                ---------------------------------------------------------------------------- 
                Full Exception : 
                {2}",
                                      exception.Message,
                                      exception.StackTrace,
                                      exception.ToString()
                                  );

                bLoggedException = Trace(sMessage, EvnoVia.TRACE_TYPE.TRACE_ERROR);
            }
            catch (Exception )
            {
                bLoggedException = false;
            }
            return (bLoggedException);
        }
        
        /// <summary>
		/// Wrapper to the legacy EvnoVia.ITNTTracer2.Trace method.
		/// </summary>
		/// <param name="sMessage">The message line to be passed to the tracer file</param>
		/// <param name="traceType">The EvnoVia.TRACE_TYPE enumerated value</param>
		/// <returns>True if the tracing operation succeeded with no exception encountered.
		/// False if the operation is a no-op, is passed an empty string or if an exception was thrown.</returns>
		public bool Trace(string sMessage, EvnoVia.TRACE_TYPE traceType)
		{
			if (s_pelvavioTrace == null)
			{
				StartTracerThread();
			}
			lock (s_syncRoot)
			{
				if (s_itntTracer2 != null)
				{
					try
					{
					    TimeSpan    objTimeSpan;
						objTimeSpan		                = System.DateTime.Now - s_dateTimeStart - s_timeSpanUtcOffset;
                        double      dTime               = (System.Int32)objTimeSpan.TotalSeconds + (objTimeSpan.Milliseconds / 1000.0);
                        object[]    arguments           = 
                                   { 1,                                                 // nCommonId
					                 Assembly.GetExecutingAssembly().FullName ,         // sProductDateString
						             traceType,                                         // traceType
					                 Process.GetCurrentProcess().Id,                    // nProcessID
					                 Thread.CurrentThread.ManagedThreadId,              // nThreadID
						             dTime,                                             // (System.DateTime.Now - 1970d starting date) in seconds
                                     m_sItemType,                                       // sItemType
					                 m_sItemName,                                       // sItemName
					                 "",                                                // sItemIndex
					                 m_sFunctionName,                                   // sFunctionName
					                 sMessage,                                          // sMessage
					                 null,                                              // pInputRecordSet
                                     Process.GetCurrentProcess().ProcessName.ToUpper() + ".EXE" };   // sExecutableName
						s_itntTracer2.Trace(arguments);
					}
					catch(Exception e)
					{
						e.ToString();
                        return (false);
					}
                    return (true);
				}
				else
				{
                    return (false);
				}
			}
		}

        private static ITNTTracer2					s_itntTracer2               = null;
        private static ManualResetEvent               s_manualResetEventStop      = null;
        private static Thread                         s_thread                    = null;
        private static PELVAVIOTrace	                    s_pelvavioTrace                  = null;
        private static readonly object                 s_syncRoot                  = new object();

		private string								m_sItemType                 = String.Empty;
		private string								m_sItemName	                = String.Empty;
		private string								m_sItemIndex                = String.Empty;
		private string								m_sFunctionName             = String.Empty;
		private bool									m_bEnterExitTracing         = false;

        /// <summary>
        /// The static start time marker from which trace times are measured.
        /// </summary>
        private static DateTime						s_dateTimeStart;

        /// <summary>
        /// Static offset to adjust the true GMT time to the 
        /// zone pointed to by this machine.
        /// </summary>
		private static TimeSpan						s_timeSpanUtcOffset;

        /// <summary>
        /// Implements IDisposable for the tracing facility
        /// </summary>
        public void Dispose()
        {
			if ( m_bEnterExitTracing )
			{
				Trace(String.Format ("Exiting {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
			}
        }
    }
}
