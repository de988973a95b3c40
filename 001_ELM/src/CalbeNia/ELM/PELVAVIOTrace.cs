/*
 * Sends trace messages to a COM tracer that exists only while a named global event says tracing is
 * on. When no shared instance exists, Trace calls StartTracerThread, which sets the epoch values,
 * the stop event and a shared instance, then starts a background thread. That thread waits on the
 * enable or disable event and the stop event: on enable it creates the COM object by ProgID, and
 * on disable it releases it. The shared instance is the lock that guards the COM object reference,
 * and Trace returns false while that reference is null. StopTracerThread signals the stop event,
 * joins the thread and clears the shared instance, so a later Trace starts over.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using ELM.AdvisorLibrary;
using ELM.AdvisorClient;
using System.Runtime.InteropServices;

using EvnoVia;

namespace CalbeNia.ELM
{
	/// <summary>
	/// Instances are meant for using blocks: a constructor writes an "Entering" trace and Dispose
	/// writes the matching "Exiting" trace, both only when m_bEnterExitTracing is true.
	/// </summary>
	internal class PELVAVIOTrace : IDisposable
	{
        /// <summary>
        /// Null means tracing is off; only the monitor thread creates or releases it, always under
        /// the shared instance's lock, which Trace also takes.
        /// </summary>
        private static EvnoVia.ITNTTracer2 s_itntTracer2 = null;
        /// <summary>
        /// Set only by StopTracerThread; it fills slot 1 of the monitor's wait array, so setting it
        /// ends the loop.
        /// </summary>
        private static ManualResetEvent s_manualResetEventStop = null;
        private static System.Threading.Thread s_thread = null;
        /// <summary>
        /// Serves both as the lock object for s_itntTracer2 and as the marker that
        /// StartTracerThread has already run.
        /// </summary>
        private static PELVAVIOTrace s_pelvavioTrace = null;

        /// <summary>
        /// m_sItemType, m_sItemName and m_sFunctionName are copied into every message that Trace
        /// sends from this instance.
        /// </summary>
        string m_sItemType;
        string m_sItemName;
        string m_sItemIndex;
        string m_sFunctionName;
        bool   m_bEnterExitTracing;

        /// <summary>
        /// Trace uses these two values to turn local time into seconds since the start value,
        /// corrected to UTC.
        /// </summary>
        private static DateTime s_dateTimeStart;
        private static TimeSpan s_timeSpanUtcOffset;

        protected static void MonitorTraceStartStopThread()
        {
            EventWaitHandle[] m_ahandles;

            // Named events in the Global namespace let another process switch tracing on or off;
            // if an event of that name already exists, the constructor opens it.
            EventWaitHandle hTracerEnableEvt = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\PELVAVIOTracingEnabled");
            EventWaitHandle hTracerDisableEvt = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\PELVAVIOTracingDisabled");

            // Slot 0 alternates between the enable and disable handles and slot 1 is the stop
            // event; the swap is needed because manual-reset events stay signaled, so waiting
            // again on an event that is still set would return at once.
            m_ahandles = new EventWaitHandle[] { hTracerEnableEvt, s_manualResetEventStop };

            // If any of the three handles is missing, the loop is skipped and the events are
            // closed at once.
            bool bTracingStartStopMonitorThreadRunning = (hTracerEnableEvt != null && hTracerDisableEvt != null && s_manualResetEventStop != null);

            while(true == bTracingStartStopMonitorThreadRunning)
            {
                // WaitAny returns the lowest signaled index, so a pending enable or disable is
                // handled before a stop signaled at the same moment.
                int nEvtIndex = WaitHandle.WaitAny(m_ahandles);

                switch(nEvtIndex)
                {
                    // Trace Start
                    case 0:
                        {
                            // Without a shared instance there is no lock object, so the signal is
                            // not acted on.
                            PELVAVIOTrace pelvavioTraceLock = s_pelvavioTrace;
                            if(null != pelvavioTraceLock)
                            {
                                // Which handle sits in slot 0 tells whether the signal that fired
                                // meant start or stop.
                                if(m_ahandles[0] == hTracerEnableEvt)
                                {
                                    try
                                    {
                                        lock(s_pelvavioTrace)
                                        {
                                            if(s_itntTracer2 == null)
                                            {
                                                // If the ProgID is not registered, GetTypeFromProgID
                                                // returns null and CreateInstance throws; the catch
                                                // then waits 30 seconds and leaves slot 0 on the
                                                // enable event, so the next pass tries again.
                                                Type pelvavioTracerType = Type.GetTypeFromProgID("PELVAVIODiag.Tracer");
                                                s_itntTracer2 = (EvnoVia.ITNTTracer2)Activator.CreateInstance(pelvavioTracerType);
                                            }
                                        }
                                        // Reached only after the tracer exists, whether it was
                                        // just created or already present, so the thread now waits
                                        // for the disable event.
                                        m_ahandles[0] = hTracerDisableEvt;
                                    }
                                    catch(System.Exception)
                                    {
                                        //Listen to it Later
                                        System.Threading.Thread.Sleep(30 * 1000);
                                    }
                                }
                                // Trace Stop
                                else
                                {
                                    // Releasing under the lock keeps a concurrent Trace call from
                                    // using the COM object while it is being released.
                                    lock(pelvavioTraceLock)
                                    {
                                        if(s_itntTracer2 != null)
                                        {
                                            Marshal.ReleaseComObject(s_itntTracer2);
                                            s_itntTracer2 = null;
                                        }
                                        m_ahandles[0] = hTracerEnableEvt;
                                    }
                                }
                            }
                        }
                        break;

                    // Thread Stop
                    case 1:
                        {
                            // The loop ends after this pass, but the COM object is still released
                            // first, so the stop path leaves no live tracer behind.
                            bTracingStartStopMonitorThreadRunning = false;

                            if(null != s_pelvavioTrace)
                            {
                                lock(s_pelvavioTrace)
                                {
                                    if(s_itntTracer2 != null)
                                    {
                                        Marshal.ReleaseComObject(s_itntTracer2);
                                        s_itntTracer2 = null;
                                    }                                   
                                }
                            }
                        }
                        break;

                    // anything else
                    default:
                        break;          
                }
            }

            // Only the enable and disable handles are closed here; the stop event is created in
            // StartTracerThread and is not closed by this method.
            hTracerEnableEvt.Close();
            hTracerDisableEvt.Close();
        }

        /// <summary>
        /// Synchronized on a static method locks on the type, so two threads making their first
        /// Trace call at once still create only one shared instance and one thread.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected static void StartTracerThread()
        {
            if(null == s_pelvavioTrace)
            {
                s_dateTimeStart = new DateTime(1970, 1, 1);
                // The offset is captured once, so every later Trace subtracts the offset that was
                // in effect when tracing started.
                s_timeSpanUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
                s_manualResetEventStop = new ManualResetEvent(false);
                // This constructor takes strings, and it writes an entry trace only when
                // m_bEnterExitTracing is true.
                s_pelvavioTrace = new PELVAVIOTrace("CalbeNia.ELM.PELVAVIOTrace", "constructor");
 
                s_thread = new System.Threading.Thread(new ThreadStart(MonitorTraceStartStopThread));
                s_thread.Start();
            }
        }

        /// <summary>
        /// Order matters: the stop event ends the loop, Join waits until the thread has released
        /// the COM object, and only then is the shared instance cleared so a later Trace can start
        /// over.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void StopTracerThread()
        {
            if(null != s_manualResetEventStop)
            {
                s_manualResetEventStop.Set();
            }

            if(null != s_thread)
            {
                s_thread.Join();
            }

            if(null != s_pelvavioTrace)
            {
                s_pelvavioTrace.Dispose();
            }

            s_pelvavioTrace = null;
        }

        public PELVAVIOTrace(String sItemType, String sFunctionName)
        {
            m_sItemType = sItemType;
            m_sFunctionName = sFunctionName;
            m_sItemName = String.Empty;
            m_sItemIndex = String.Empty;

            if(m_bEnterExitTracing == true)
            {
                Trace(String.Format("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
            }
        }


        /// <summary>
        /// The item type is the type's full name as returned by Type.ToString.
        /// </summary>
        public PELVAVIOTrace(Type type, String sFunctionName)
        {
            m_sItemType = type.ToString();
            m_sFunctionName = sFunctionName;
            m_sItemName = String.Empty;
            m_sItemIndex = String.Empty;

            if(this == s_pelvavioTrace)
            {
                s_thread = new System.Threading.Thread(new ThreadStart(MonitorTraceStartStopThread));
                if(null != s_thread)
                {
                    s_thread.Start();
                }
            }

            if(m_bEnterExitTracing == true)
            {
                Trace(String.Format("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
            }
        }

        public PELVAVIOTrace(Type type, String sFunctionName, String sItemName)
        {
            m_sItemType = type.ToString();
            m_sFunctionName = sFunctionName;
            m_sItemName = sItemName;
            m_sItemIndex = String.Empty;

            if(m_bEnterExitTracing == true)
            {
                Trace(String.Format("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
            }
        }

        /// <summary>
        /// The Guid is stored in its default string form as the item index.
        /// </summary>
        public PELVAVIOTrace(String sItemType, String sFunctionName, String sItemName, Guid guidIndex)
        {
            m_sItemType = sItemType;
            m_sFunctionName = sFunctionName;
            m_sItemName = sItemName;
            m_sItemIndex = guidIndex.ToString();

            if(m_bEnterExitTracing == true)
            {
                Trace(String.Format("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
            }
        }

        public PELVAVIOTrace(Type type, String sFunctionName, String sItemName, Guid guidIndex)
        {
            m_sItemType = type.ToString();
            m_sFunctionName = sFunctionName;
            m_sItemName = sItemName;
            m_sItemIndex = guidIndex.ToString();

            if(m_bEnterExitTracing == true)
            {
                Trace(String.Format("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
            }
        }

        /// <summary>
        /// Only writes the exit trace; the COM object and the monitor thread outlive any single
        /// instance and are ended only by StopTracerThread.
        /// </summary>
        public void Dispose()
        {
            if(m_bEnterExitTracing == true)
            {
                Trace(String.Format("Exiting {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.TRACE_FUNCTION);
            }
        }

        /// <summary>
        /// Read without taking the lock, so the answer can change right after it is returned.
        /// </summary>
        public bool IsTracingEnabled
        {
            get
            {
                return (s_itntTracer2 != null);
            }
        }
        /// <summary>
        /// Empty or whitespace-only messages are dropped with false; a null message throws at Trim.
        /// WarningTrace, InfoTrace and ErrorTrace follow the same pattern.
        /// </summary>
        public bool DebugTrace(String sMessage)
        {
            if(sMessage.Trim() == String.Empty)
            {
                return false;
            }

            return Trace(sMessage, EvnoVia.TRACE_TYPE.TRACE_DEBUG);
        }

        public bool ErrorTrace(String sMessage)
        {
            if(sMessage.Trim() == String.Empty)
            {
                return false;
            }

            return Trace(sMessage, EvnoVia.TRACE_TYPE.TRACE_ERROR);
        }

        public bool InfoTrace(String sMessage)
        {
            if(sMessage.Trim() == String.Empty)
            {
                return false;
            }

            return Trace(sMessage, EvnoVia.TRACE_TYPE.TRACE_INFO);
        }

        public bool WarningTrace(String sMessage)
        {
            if(sMessage.Trim() == String.Empty)
            {
                return false;
            }

            return Trace(sMessage, EvnoVia.TRACE_TYPE.TRACE_WARN);
        }

        /// <summary>
        /// A null exception returns false, and so does a failure while building the text; otherwise
        /// the result is that of Trace, which is false while tracing is off.
        /// </summary>
        public bool TraceException(System.Exception exception)
        {
            if(exception == null)
            {
                return false;
            }

            bool bReturnValue = true;

            try
            {
                // StackTrace is null for an exception that was never thrown, and String.Format
                // prints it as empty text.
                String sMessage = String.Format("\r\n" +
                "                Message : {0}                 \r\n" +
                "                ---------------------------------------------------------------------------- \r\n" +
                "                Stack Trace : \r\n" +
                "                {1} \r\n" +
                "                ---------------------------------------------------------------------------- \r\n" +
                "                Full Exception : \r\n" +
                "                {2}",
                    exception.Message,
                    exception.StackTrace,
                    exception.ToString()
                    );

                bReturnValue = Trace(sMessage, EvnoVia.TRACE_TYPE.TRACE_ERROR);
            }
            catch(System.Exception)
            {
                bReturnValue = false;
            }

            return bReturnValue;
        }

        /// <summary>
        /// Returns true only when the tracer existed and accepted the call; a missing tracer or a
        /// COM exception returns false.
        /// </summary>
        public bool Trace(string sMessage, EvnoVia.TRACE_TYPE traceType)
        {
            PELVAVIOTrace pelvavioTraceLock = null;
            bool bReturnValue = true;

            // Starts the monitor thread on first use; StartTracerThread rechecks inside its own
            // lock, so racing callers are harmless.
            if(s_pelvavioTrace == null)
            {
                StartTracerThread();
            }

            // Copied to a local because StopTracerThread can set the field to null between the
            // check and the lock.
            pelvavioTraceLock = s_pelvavioTrace;
            if(pelvavioTraceLock == null)
            {
                return false;
            }

            try
            {
                lock(pelvavioTraceLock)
                {
                    if(s_itntTracer2 == null)
                    {
                        return false;
                    }

                    try
                    {
                        // Example: with a local offset of +2 hours and a local clock 2 hours 10
                        // seconds past the start value, the span is 2h 10s minus 2h, so 10 seconds
                        // are sent.
                        TimeSpan timeSpanEpoch = DateTime.Now - s_dateTimeStart - s_timeSpanUtcOffset;

                        double dTimeElapsed = (double)timeSpanEpoch.TotalSeconds;

                        // All fields go in one object array; the last entry is the process name
                        // upper-cased with ".EXE" added, so a process named app gives APP.EXE.
                        s_itntTracer2.Trace
                        (
                            new object[] 
                            {
                                1,
                                Assembly.GetExecutingAssembly().FullName,
                                traceType,
                                Process.GetCurrentProcess().Id,
                                Thread.CurrentThread.ManagedThreadId,
                                dTimeElapsed,
                                m_sItemType,
                                m_sItemName,
                                "",
                                m_sFunctionName,
                                sMessage,
                                null,
                                Process.GetCurrentProcess().ProcessName.ToUpper() + ".EXE"
                            }
                        );
                    }
                    catch(System.Exception)
                    {
                        // A failing COM call returns false but leaves s_itntTracer2 in place, so
                        // the next message tries the same object again.
                        bReturnValue = false;
                    }
                }
            }
            finally
            {}
            return bReturnValue;
        }
    }
}
