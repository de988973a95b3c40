/*
 * Writes diagnostic trace records through a COM tracer object, and a background thread switches
 * tracing on and off by watching two machine-wide named events. The first Trace call starts that
 * thread through StartTracerThread, which also creates the shared singleton instance. Every read
 * or change of the tracer object happens under a lock on that singleton. Trace returns false
 * whenever the tracer is absent, so tracing costs little while it is disabled. StopTracerThread
 * sets the kill event, waits for the thread to exit and then disposes the singleton.
 */
using System;
using System.Collections.Generic;
using EvnoVia;
using System.Runtime.InteropServices;
using ELM.Common;
using ELM.Resources;
using System.Threading;

namespace CalbeNia.ELM
{
#pragma warning disable 1591

    internal class PELVAVIOTrace : IDisposable
    {
        /// <summary>
        /// Enter and exit records go out with this trace type, which Trace passes to the tracer
        /// unchanged.
        /// </summary>
        private const TRACE_TYPE c_traceTypeEnterExit = (TRACE_TYPE)2;
        /// <summary>
        /// Non-null only while tracing is enabled. The monitor thread creates and releases it;
        /// Trace reads it, and both do so under the singleton's lock.
        /// </summary>
        private static ITNTTracer2 s_itntTracer2 = null;
        /// <summary>
        /// Kill event. StopTracerThread sets it, and the monitor thread waits on it as index 1.
        /// </summary>
        private static ManualResetEvent s_manualResetEventStop = null;
        private static Thread s_thread = null;
        private static DateTime s_dateTimeStart;
        private static TimeSpan s_timeSpanUtcOffset;
        /// <summary>
        /// Created once in StartTracerThread. It serves as the common lock object, and its being
        /// non-null marks the monitor thread as started.
        /// </summary>
        private static PELVAVIOTrace s_pelvavioTrace = null;
        /// <summary>
        /// Serializes StartTracerThread, so concurrent first Trace calls create only one singleton
        /// and one thread.
        /// </summary>
        private static readonly object s_startLock = new object();
        private string m_sItemType;
        private string m_sItemName;
        private string m_sItemIndex;
        private string m_sFunctionName;
        private bool m_bEnterExitTracing;

        /// <summary>
        /// Runs for the thread's whole life. It waits for the enable event, creates the tracer,
        /// then waits for the disable event and releases it, repeating until the kill event is
        /// signaled.
        /// </summary>
        protected static void MonitorTraceStartStopThread()
        {
            EventWaitHandle eventWaitHandleStart = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\PELVAVIOTracingEnabled");

            EventWaitHandle eventWaitHandleStop = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\PELVAVIOTracingDisabled");

            PELVAVIOTrace pelvavioTraceOwner = s_pelvavioTrace;
            // Slot 0 alternates between the start and stop handles, so one WaitAny serves both
            // states; slot 1 always holds the kill event.
            EventWaitHandle[] eventWaitHandleArray = { eventWaitHandleStart, s_manualResetEventStop };
            bool bWaiting = (eventWaitHandleStart != null && eventWaitHandleStop != null && s_manualResetEventStop != null);

            while (bWaiting)
            {
                int nIndex = WaitHandle.WaitAny(eventWaitHandleArray);
                switch (nIndex)
                {
                    case 0: // Start event
                        if (s_pelvavioTrace != null)
                            if (eventWaitHandleArray[0] == eventWaitHandleStart)
                            {
                                // If the COM object cannot be created, slot 0 stays on the start
                                // handle. Because that manual-reset event is still set, the next
                                // wait returns at once, so creation is retried about every 30
                                // seconds.
                                try
                                {
                                    PELVAVIOTrace PELVAVIOTraceLock = s_pelvavioTrace;
                                    lock (PELVAVIOTraceLock)
                                    {
                                        if (s_itntTracer2 == null)
                                        {
                                            var type = Type.GetTypeFromProgID("PELVAVIODiag.Tracer");
                                            s_itntTracer2 = (ITNTTracer2)Activator.CreateInstance(type);
                                        }
                                    }
                                    // Once tracing is enabled, the loop waits for the disable
                                    // event instead, so the still-set start event cannot wake it
                                    // again.
                                    eventWaitHandleArray[0] = eventWaitHandleStop;
                                }
                                catch (Exception) { Thread.Sleep(30000); }
                            }
                            else // Stop event
                                if (s_pelvavioTrace != null)
                                {
                                    PELVAVIOTrace PELVAVIOTraceLock = s_pelvavioTrace;
                                    lock (PELVAVIOTraceLock)
                                    {
                                        if (s_itntTracer2 != null)
                                        {
                                            Marshal.ReleaseComObject(s_itntTracer2);
                                            s_itntTracer2 = null;
                                        }
                                        // Slot 0 is switched back under the lock, so the next
                                        // signal the loop waits for is the enable event.
                                        eventWaitHandleArray[0] = eventWaitHandleStart;
                                    }
                                }
                        break;

                    case 1: // Kill request
                        bWaiting = false;
                        if (pelvavioTraceOwner != null)
                        {
                            // Locks the instance captured when the thread began, since
                            // StopTracerThread may null s_pelvavioTrace during shutdown.
                            PELVAVIOTrace PELVAVIOTraceLock = pelvavioTraceOwner;
                            lock (PELVAVIOTraceLock)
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

            // Only the two named handles are closed here; the kill event is owned by the static
            // fields.
            eventWaitHandleStart.Close();
            eventWaitHandleStop.Close();
        }

        protected static void StartTracerThread()
        {
            // The check is made inside the lock, so a second caller that was blocked finds the
            // singleton already created and does nothing.
            lock (s_startLock)
            if (s_pelvavioTrace == null)
            {
                // Base instant for the elapsed-seconds value Trace computes; combined with the
                // offset below, it turns local time into UTC-based seconds.
                s_dateTimeStart = new DateTime(1970, 1, 1);
                s_timeSpanUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

                s_manualResetEventStop = new ManualResetEvent(false);
                s_pelvavioTrace = new PELVAVIOTrace(@"CalbeNia.ELM.PELVAVIOTrace", @"constructor");

                s_thread = new Thread(MonitorTraceStartStopThread);
                s_thread.Start();
            }
        }
        /// <summary>
        /// Order matters: the thread must finish and release the tracer before the singleton whose
        /// lock it uses is disposed and cleared.
        /// </summary>
        public static void StopTracerThread()
        {
            if (s_manualResetEventStop != null)
                s_manualResetEventStop.Set();

            if (s_thread != null)
                s_thread.Join();

            if (s_pelvavioTrace != null)
                s_pelvavioTrace.Dispose();

            s_pelvavioTrace = null;
        }

        /// <summary>
        /// Each constructor records the context that every record from this instance carries: item
        /// type, function, optional item name and optional GUID index.
        /// </summary>
        public PELVAVIOTrace(string sItemType, string sFunctionName)
        {
            m_sItemType = sItemType;
            m_sFunctionName = sFunctionName;
            m_sItemName = String.Empty;
            m_sItemIndex = String.Empty;

            if (m_bEnterExitTracing)
                Trace(String.Format(@"Entering {0}", m_sFunctionName), c_traceTypeEnterExit);
        }

        public PELVAVIOTrace(Type type, string sFunctionName)
        {
            m_sItemType = type.ToString();
            m_sFunctionName = sFunctionName;
            m_sItemName = String.Empty;
            m_sItemIndex = String.Empty;

            if (this == s_pelvavioTrace)
            {
                s_thread = new Thread(MonitorTraceStartStopThread);

                if (s_thread != null)
                    s_thread.Start();
            }

            if (m_bEnterExitTracing)
                Trace(String.Format(@"Entering {0}", m_sFunctionName), c_traceTypeEnterExit);
        }
        public PELVAVIOTrace(Type type, string sFunctionName, string sItemName)
        {
            m_sItemType = type.ToString();
            m_sFunctionName = sFunctionName;
            m_sItemName = sItemName;
            m_sItemIndex = String.Empty;

            if (m_bEnterExitTracing)
                Trace(String.Format(@"Entering {0}", m_sFunctionName), c_traceTypeEnterExit);
        }
        public PELVAVIOTrace(string sItemType, string sFunctionName, string sItemName, Guid guidIndex)
        {
            m_sItemType = sItemType;
            m_sFunctionName = sFunctionName;
            m_sItemName = sItemName;
            m_sItemIndex = guidIndex.ToString();

            if (m_bEnterExitTracing)
                Trace(String.Format(@"Entering {0}", m_sFunctionName), c_traceTypeEnterExit);
        }
        public PELVAVIOTrace(Type type, string sFunctionName, string sItemName, Guid guidIndex)
        {
            m_sItemType = type.ToString();
            m_sFunctionName = sFunctionName;
            m_sItemName = sItemName;
            m_sItemIndex = guidIndex.ToString();

            if (m_bEnterExitTracing)
                Trace(String.Format(@"Entering {0}", m_sFunctionName), c_traceTypeEnterExit);
        }

        /// <summary>
        /// Writes the exit record when enter/exit tracing is on, so a using block around a function
        /// brackets it with entering and exiting lines.
        /// </summary>
        public void Dispose()
        {
            if ( m_bEnterExitTracing )
                Trace( String.Format( @"Exiting {0}", m_sFunctionName ), c_traceTypeEnterExit );
        }

        public bool IsTracingEnabled
        {
            // True only between the monitor thread's creation and release of the COM tracer.
            get { return s_itntTracer2 != null; }
        }

        public bool DebugTrace(string sMessage)
        {
            // Messages that are empty or only whitespace are rejected with false; a null message
            // throws from Trim.
            if (sMessage.Trim() == String.Empty)
                return false;

            return Trace(sMessage, TRACE_TYPE.TRACE_DEBUG);
        }

        public bool ErrorTrace(string sMessage)
        {
            if (sMessage.Trim() == String.Empty)
                return false;

            return Trace(sMessage, TRACE_TYPE.TRACE_ERROR);
        }

        public bool InfoTrace(string sMessage)
        {
            if (sMessage.Trim() == String.Empty)
                return false;

            return Trace(sMessage, TRACE_TYPE.TRACE_INFORMATION);
        }

        public bool WarningTrace(string sMessage)
        {
            if (sMessage.Trim() == String.Empty)
                return false;

            return Trace(sMessage, TRACE_TYPE.TRACE_WARNING);
        }

        public bool TraceException(Exception exception)
        {
            // A null exception returns false; otherwise message, stack trace and full text are
            // combined into one error record.
            if (exception == null)
                return false;

            bool bResults = true;
            try
            {
                string sMessage = String.Format(
                            @"
                Message : {0}                 
                ---------------------------------------------------------------------------- 
                Stack Trace : 
                {1} 
                ---------------------------------------------------------------------------- 
                Full Exception : 
                {2}"
                            , exception.Message
                            , exception.StackTrace
                            , exception.ToString());

                bResults = Trace(sMessage, TRACE_TYPE.TRACE_ERROR);
            }
            catch (Exception) { bResults = false; }

            return bResults;
        }

        /// <summary>
        /// Returns true only when the tracer exists and its Trace call did not throw.
        /// </summary>
        public bool Trace(string sMessage, TRACE_TYPE traceType)
        {
            bool bResults = true;

            // The first call from any instance starts the monitor thread lazily.
            if ( s_pelvavioTrace == null )
                StartTracerThread();

            // Copied to a local so a concurrent StopTracerThread clearing the field cannot change
            // the lock object after the null check.
            PELVAVIOTrace PELVAVIOTraceLock = s_pelvavioTrace;
            if (PELVAVIOTraceLock == null)
                return false;
            lock (PELVAVIOTraceLock)
            {
                if (s_itntTracer2 != null)
                {
                    try
                    {
                        // Example: with the local clock 5 hours past the base instant and a UTC
                        // offset of +2 hours, the span is 3 hours, giving 10800 seconds.
                        TimeSpan timeSpan = DateTime.Now - s_dateTimeStart - s_timeSpanUtcOffset;
                        double secondsElapsed = (double)timeSpan.TotalSeconds;
                        // The tracer reads these arguments by position, so their order must not
                        // change; the process name is upper-cased with .EXE appended.
                        Object[] aobjArgds = { 1, System.Reflection.Assembly.GetExecutingAssembly().FullName, traceType, System.Diagnostics.Process.GetCurrentProcess().Id, System.Threading.Thread.CurrentThread.ManagedThreadId, 
                                                secondsElapsed, m_sItemType, m_sItemName, String.Empty, m_sFunctionName, sMessage, null, System.Diagnostics.Process.GetCurrentProcess().ProcessName.ToUpper() + @".EXE" };
                        s_itntTracer2.Trace(aobjArgds);
                    }
                    catch (Exception except)
                    {
                        except.ToString();
                        // A failing COM call is turned into a false result rather than passed on
                        // to the caller.
                        bResults = false;
                    }
                }
                else
                    bResults = false;
            }

            return bResults;
        }
    }

#pragma warning restore 1591
}
