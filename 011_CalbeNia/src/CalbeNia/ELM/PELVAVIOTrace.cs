/*
 * Sends trace messages to an out-of-process COM tracer that is switched on and off from outside
 * through two global named events. Each instance carries the item type, name, index and function
 * name that go with every message, and the level methods drop blank text before calling Trace. The
 * first Trace call starts a background thread that waits on the enabled event and creates the
 * tracer, then waits on the disabled event and releases it, alternating until StopTracerThread
 * sets the stop event. The shared tracer reference is read and changed under a lock on one static
 * instance, and Trace returns false while tracing is off.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Threading;

using EvnoVia;

namespace CalbeNia.ELM
{
    public class PELVAVIOTrace : IDisposable
    {
        #region Static Member Variables
        /// <summary>
        /// Epoch and local UTC offset, both set by StartTracerThread; Trace uses them to turn local
        /// time into seconds since the epoch.
        /// </summary>
        static DateTime s_dateTimeStart = new DateTime();
        static TimeSpan s_timeSpanUtcOffset = new TimeSpan();
        #endregion
        #region Member Variables
        string m_sItemType = string.Empty;
        string m_sItemName = string.Empty;
        string m_sItemIndex = string.Empty;
        string m_sFunctionName = string.Empty;
        bool m_bEnterExitTracing = false;
        #endregion

        #region Static Member Functions

        /// <summary>
        /// Runs on the background thread. Slot 0 of the wait array holds whichever tracing event is
        /// awaited next, enabled or disabled, and slot 1 holds the stop event, so WaitAny returns 0
        /// for a tracing switch and 1 for shutdown.
        /// </summary>
        protected static void MonitorTraceStartStopThread()
        {
            // The Global\ prefix puts the events in the machine-wide namespace so another process
            // can signal them; as manual-reset events they stay signaled until reset.
            EventWaitHandle ewh_PELVAVIOTracingEnabled = new EventWaitHandle(false, EventResetMode.ManualReset, "Global\\PELVAVIOTracingEnabled");

            EventWaitHandle ewh_PELVAVIOTracingDisabled = new EventWaitHandle(false, EventResetMode.ManualReset, "Global\\PELVAVIOTracingDisabled");
            EventWaitHandle[] aewh = { ewh_PELVAVIOTracingEnabled, 
                                         s_manualResetEventStop};

            bool bRunning = ((ewh_PELVAVIOTracingEnabled != null) &&
                             (ewh_PELVAVIOTracingDisabled != null) &&
                             (s_manualResetEventStop != null));

            while (bRunning)
            {
                switch (EventWaitHandle.WaitAny(aewh))
                {
                    case 0:

                        // The tracer is created and released under the shared lock so that Trace
                        // never uses a tracer while it is being swapped.
                        if (s_pelvavioTrace != null)
                        {
                            // Enabling tracing
                            if (aewh[0] == ewh_PELVAVIOTracingEnabled)
                            {
                                try
                                {
                                    lock (s_pelvavioTrace)
                                    {
                                        if (s_itntTracer2 == null)
                                        {
                                            // Finds the tracer class by ProgID and creates it; if
                                            // lookup or creation fails, the exception goes to the
                                            // catch below.
                                            System.Type type = Type.GetTypeFromProgID("PELVAVIODiag.Tracer");
                                            s_itntTracer2 = (EvnoVia.ITNTTracer2)System.Activator.CreateInstance(type);
                                        }
                                    }
                                    // The wait switches to the disabled event only after the
                                    // tracer exists, so a failed creation keeps waiting on the
                                    // enabled event.
                                    aewh[0] = ewh_PELVAVIOTracingDisabled;
                                }
                                catch
                                {
                                    // While the enabled event stays signaled the next wait returns
                                    // at once, so creation is retried after each 30-second pause.
                                    Thread.Sleep(30000);
                                }

                            }
                            else
                            {
                                // Releases the COM reference and goes back to waiting for the
                                // enabled event.
                                lock (s_pelvavioTrace)
                                {
                                    if (s_itntTracer2 != null)
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(s_itntTracer2);
                                        s_itntTracer2 = null;
                                    }
                                    aewh[0] = ewh_PELVAVIOTracingEnabled;

                                }
                            }
                        }
                        break;
                    // Stop event: ends the loop and releases any tracer still held.
                    case 1:
                        bRunning = false;

                        if (s_pelvavioTrace != null)
                        {
                            lock (s_pelvavioTrace)
                            {
                                if (s_itntTracer2 != null)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(s_itntTracer2);
                                    s_itntTracer2 = null;
                                }
                            }
                        }
                        break;
                }
            }

            // Closes only this process's handles; the named events remain while other handles to
            // them are open.
            ewh_PELVAVIOTracingEnabled.Close();
            ewh_PELVAVIOTracingDisabled.Close();
        }

        /// <summary>
        /// Synchronized makes concurrent first Trace calls enter one at a time, so one monitor
        /// thread and one lock instance are created, and the null check makes later calls do
        /// nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected static void StartTracerThread()
        {
            if (s_pelvavioTrace == null)
            {
                s_dateTimeStart = new DateTime(1970, 1, 1);
                s_timeSpanUtcOffset = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

                s_manualResetEventStop = new ManualResetEvent(false);
                s_pelvavioTrace = new PELVAVIOTrace("CalbeNia.ELM.PELVAVIOTrace", "constructor");
                s_thread = new Thread(MonitorTraceStartStopThread);
                s_thread.Start();
            }
        }

        /// <summary>
        /// Sets the stop event and joins the thread so that the tracer is released before the lock
        /// instance is dropped. Because the static instance is then null, a later Trace call starts
        /// everything again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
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
        /// Shared COM tracer, set and cleared by the monitor thread and read by Trace, each time
        /// under a lock on s_pelvavioTrace.
        /// </summary>
        private static EvnoVia.ITNTTracer2 s_itntTracer2 = null;
        private static System.Threading.ManualResetEvent s_manualResetEventStop = null;
        private static System.Threading.Thread s_thread = null;
        /// <summary>
        /// Lock object for the tracer reference; a non-null value means the monitor has been
        /// started.
        /// </summary>
        private static CalbeNia.ELM.PELVAVIOTrace s_pelvavioTrace = null;
        #endregion

        #region Public Member Functions
        /// <summary>
        /// Leaves the item name and index empty; StartTracerThread uses this overload for the
        /// shared lock instance.
        /// </summary>
        public PELVAVIOTrace(string sItemType, string sFunctionName)
        {
            m_sItemType = sItemType;
            m_sFunctionName = sFunctionName;
            m_sItemName = string.Empty;
            m_sItemIndex = string.Empty;

            if (m_bEnterExitTracing == true)
                Trace(String.Format("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);
        }
        public PELVAVIOTrace(Type type, string sFunctionName)
        {
            m_sItemType = type.ToString();
            m_sFunctionName = sFunctionName;
            m_sItemName = string.Empty;
            m_sItemIndex = string.Empty;

            if (this == CalbeNia.ELM.PELVAVIOTrace.s_pelvavioTrace)
            {
                s_thread = new Thread(MonitorTraceStartStopThread);
                if (s_thread != null)
                    s_thread.Start();
            }
            if (m_bEnterExitTracing == true)
                Trace(String.Format("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);
        }

        public PELVAVIOTrace(Type type, string sFunctionName, string sItemName)
        {
            m_sItemType = type.ToString();
            m_sFunctionName = sFunctionName;
            m_sItemName = sItemName;
            m_sItemIndex = string.Empty;

            if (m_bEnterExitTracing == true)
                Trace(String.Format("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);

        }
        public PELVAVIOTrace(string sItemType, string sFunctionName, string sItemName, System.Guid guidIndex)
        {
            m_sItemType = sItemType;
            m_sFunctionName = sFunctionName;
            m_sItemName = sItemName;
            m_sItemIndex = guidIndex.ToString();

            if (m_bEnterExitTracing == true)
                Trace(String.Format("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);
        }
        public PELVAVIOTrace(Type type, string sFunctionName, string sItemName, System.Guid guidIndex)
        {
            m_sItemType = type.ToString();
            m_sFunctionName = sFunctionName;
            m_sItemName = sItemName;
            m_sItemIndex = guidIndex.ToString();

            if (m_bEnterExitTracing == true)
                Trace(String.Format("Entering {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);
        }
        public void Dispose()
        {
            if (m_bEnterExitTracing == true)
                Trace(String.Format("Exiting {0}", m_sFunctionName), EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);
        }
        /// <summary>
        /// True only while the monitor thread holds a COM tracer.
        /// </summary>
        public bool IsTracingEnabled
        {
            get { return (s_itntTracer2 != null); }
        }
        /// <summary>
        /// Blank or whitespace-only text returns false without tracing, and a null message throws
        /// from Trim; the other level methods below work the same way.
        /// </summary>
        public bool DebugTrace(string sMessage)
        {
            if (sMessage.Trim() == string.Empty)
                return false;

            return Trace(sMessage, EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_DEBUG);
        }

        public bool ErrorTrace(string sMessage)
        {
            if (sMessage.Trim() == string.Empty)
                return false;

            return Trace(sMessage, EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ERROR);
        }
        public bool InfoTrace(string sMessage)
        {
            if (sMessage.Trim() == string.Empty)
                return false;

            return Trace(sMessage, EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_INFO);
        }
        public bool WarningTrace(string sMessage)
        {
            if (sMessage.Trim() == string.Empty)
                return false;

            return Trace(sMessage, EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_WARNING);
        }

        /// <summary>
        /// Combines the message, stack trace and full ToString text into one error trace. Returns
        /// false for a null exception or when formatting or Trace fails.
        /// </summary>
        public bool TraceException(Exception exception)
        {
            if (null == exception)
                return false;

            bool bReturnValue = true;
            try
            {
                string sMessage = string.Format(@"
                Message : {0}                 
                ---------------------------------------------------------------------------- 
                Stack Trace : 
                {1} 
                ---------------------------------------------------------------------------- 
                Full Exception : 
                {2}", exception.Message, exception.StackTrace, exception.ToString());

                bReturnValue = Trace(sMessage, EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ERROR);
            }
            catch (Exception)
            {
                bReturnValue = false;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Starts the monitor on first use, then under the shared lock packs the fields into a
        /// 13-slot array and hands it to the COM tracer. Returns false when no tracer is held or
        /// when the COM call throws.
        /// </summary>
        public bool Trace(string sMessage, EvnoVia.TRACE_TYPE traceType)
        {
            bool bReturnValue = true;

            // Copied to a local so the lock target stays the same even if StopTracerThread clears
            // the static field meanwhile.
            PELVAVIOTrace pelvavioTrace = s_pelvavioTrace;
            if (pelvavioTrace == null)
            {
                StartTracerThread();
                pelvavioTrace = s_pelvavioTrace;
                if (pelvavioTrace == null)
                    return false;
            }

            lock (pelvavioTrace)
            {
                if (s_itntTracer2 != null)
                {
                    try
                    {
                        // Gives UTC seconds since the epoch from local time: at local 1970-01-01
                        // 02:00 with a +2 hour offset, 2h - 0 - 2h gives 0 seconds.
                        TimeSpan timeSpan = DateTime.Now - s_dateTimeStart - s_timeSpanUtcOffset;

                        double nTime = timeSpan.TotalSeconds;
                        System.Array aData;

                        // Slot 11 is never set and stays null.
                        aData = new object[13];
                        aData.SetValue(1, 0);
                        aData.SetValue(Assembly.GetExecutingAssembly().FullName, 1);
                        aData.SetValue(traceType, 2);
                        aData.SetValue(Process.GetCurrentProcess().Id, 3);
                        aData.SetValue(Thread.CurrentThread.ManagedThreadId, 4);
                        aData.SetValue(nTime, 5);
                        aData.SetValue(m_sItemType, 6);
                        aData.SetValue(m_sItemName, 7);
                        aData.SetValue("", 8); // Computer
                        aData.SetValue(m_sFunctionName, 9);
                        aData.SetValue(sMessage, 10);
                        // Upper-cased process name plus .EXE, so a process named app gives
                        // APP.EXE.
                        aData.SetValue(Process.GetCurrentProcess().ProcessName.ToUpper() + ".EXE", 12);

                        s_itntTracer2.Trace(aData);
                    }
                    catch (Exception e)
                    {
                        // A failure inside the COM call is reported only through the false return.
                        e.ToString();
                        bReturnValue = false;
                    }
                }
                else
                    bReturnValue = false;
            }
            return bReturnValue;
        }
        #endregion
    }
}
