using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace CalbeNia.ELM
{
    internal class PELVAVIOTrace : IDisposable
    {
        private static DateTime s_dateTimeStart;
        private static TimeSpan s_timeSpanUtcOffset;
        private string m_sItemType;
        private string m_sItemName;
        private string m_sItemIndex;
        private string m_sFunctionName;
        private bool m_bEnterExitTracing = false;
        private static EvnoVia.ITNTTracer2 s_itntTracer2 = null;
        private static ManualResetEvent s_manualResetEventStop = null;
        private static Thread s_thread = null;
        private static PELVAVIOTrace s_pelvavioTrace = null;
        public PELVAVIOTrace(string sItemType, string sFunctionName)
        {
            m_sItemType = sItemType;
            m_sFunctionName = sFunctionName;
            m_sItemName = string.Empty;
            m_sItemIndex = string.Empty;

            if (m_bEnterExitTracing)
            {
                Trace(string.Format("Entering {0}", m_sFunctionName),
                    EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);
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
                s_thread = new Thread(MonitorTraceStartStopThread);
                if (s_thread != null) s_thread.Start();
            }

            if (m_bEnterExitTracing)
            {
                Trace(string.Format("Entering {0}", m_sFunctionName), 
                    EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);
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
                Trace(string.Format("Entering {0}", m_sFunctionName),
                    EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);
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
                Trace(string.Format("Entering {0}", m_sFunctionName),
                    EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);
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
                Trace(string.Format("Entering {0}", m_sFunctionName),
                    EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);
            }
        }

        protected static void MonitorTraceStartStopThread()
        {
            EventWaitHandle waitTracingEnabled = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\PELVAVIOTracingEnabled");
            EventWaitHandle waitTracingDisabled = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\PELVAVIOTracingDisabled");

            EventWaitHandle[] waitEvents = new EventWaitHandle[] { waitTracingEnabled, s_manualResetEventStop };

            bool bTracingWaits = (waitTracingEnabled != null) && (waitTracingDisabled != null) && (s_manualResetEventStop != null);

            while (bTracingWaits)
            {
                switch (WaitHandle.WaitAny(waitEvents))
                {
                    case 0:
                        {
                            if (s_pelvavioTrace != null)
                            {
                                if (waitEvents[0] == waitTracingEnabled)
                                {
                                    try
                                    {
                                        lock (s_pelvavioTrace)
                                        {
                                            if (null == s_itntTracer2)
                                            {
                                                Type pelvavioTracerType = Type.GetTypeFromProgID("PELVAVIODiag.Tracer");
                                                s_itntTracer2 = (EvnoVia.ITNTTracer2)Activator.CreateInstance(pelvavioTracerType);
                                            }
                                        }
                                        waitEvents[0] = waitTracingDisabled;
                                    }
                                    catch (Exception)
                                    {
                                        Thread.Sleep(30000);
                                    }
                                }
                                else
                                {
                                    lock (s_pelvavioTrace)
                                    {
                                        if (null != s_itntTracer2)
                                        {
                                            Marshal.ReleaseComObject(s_itntTracer2);
                                            s_itntTracer2 = null;
                                        }
                                        waitEvents[0] = waitTracingEnabled;
                                    }
                                }
                            }
                        }
                        break;
                    case 1:
                        bTracingWaits = false;
                        if (s_pelvavioTrace != null)
                        {
                            lock (s_pelvavioTrace)
                            {
                                if (null != s_itntTracer2)
                                {
                                    Marshal.ReleaseComObject(s_itntTracer2);
                                    s_itntTracer2 = null;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            waitTracingEnabled.Close();
            waitTracingDisabled.Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected static void StartTracerThread()
        {
            if (null == s_pelvavioTrace)
            {
                s_dateTimeStart = new DateTime(1970, 1, 1);
                s_timeSpanUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
                s_manualResetEventStop = new ManualResetEvent(false);
                s_pelvavioTrace = new PELVAVIOTrace("CalbeNia.ELM.PELVAVIOTrace", "constructor");
                s_thread = new Thread(MonitorTraceStartStopThread);
                s_thread.Start();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void StopTracerThread()
        {
            if (s_manualResetEventStop != null) s_manualResetEventStop.Set();
            if (s_thread != null) s_thread.Join();
            if (s_pelvavioTrace != null) s_pelvavioTrace.Dispose();
            s_pelvavioTrace = null;
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (m_bEnterExitTracing)
                Trace(string.Format("Exiting {0}", m_sFunctionName),
                    EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ENTER_EXIT);
        }

        public bool IsTracingEnabled
        {
            get
            {
                return (s_itntTracer2 != null);
            }
        }

        public bool DebugTrace(string sMessage)
        {
            if (sMessage.Trim() == string.Empty) return false;

            return Trace(sMessage, EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_DEBUG);
        }

        public bool ErrorTrace(string sMessage)
        {
            if (sMessage.Trim() == string.Empty) return false;
            
            return Trace(sMessage, EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ERROR);
        }

        public bool InfoTrace(string sMessage)
        {
            if (sMessage.Trim() == string.Empty) return false;
            
            return Trace(sMessage, EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_INFO);
        }

        public bool WarningTrace(string sMessage)
        {
            if (sMessage.Trim() == string.Empty) return false;
            
            return Trace(sMessage, EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_WARNING);
        }

        public bool TraceException(Exception exception)
        {
            if (exception == null) return false;

            bool bStatus = true;

            try
            {
                string sMessage = string.Format(
                "\r\n                Message : {0}                 \r\n" +
                "                ---------------------------------------------------------------------------- \r\n" +
                "                Stack Trace : \r\n" +
                "                {1} \r\n" +
                "                ---------------------------------------------------------------------------- \r\n" +
                "                Full Exception : \r\n" +
                "                {2}", exception.Message, exception.StackTrace, exception.ToString());
                    
                bStatus = Trace(sMessage, EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ERROR);

                return bStatus;
            }
            catch (Exception)
            {
                bStatus = false;
            }

            return bStatus;
        }

        public bool Trace(string sMessage, EvnoVia.TRACE_TYPE traceType)
        {
            bool bStatus = true;

            if (s_pelvavioTrace == null) StartTracerThread();

            PELVAVIOTrace pelvavioTrace = s_pelvavioTrace;
            if (pelvavioTrace == null) return false;

            bool bLock = false;
            try
            {
                Monitor.Enter(pelvavioTrace, ref bLock);

                if (null == s_itntTracer2)
                {
                    return false;
                }

                try
                {
                    TimeSpan timeSpanCurrentTime = DateTime.Now - s_dateTimeStart - s_timeSpanUtcOffset;
                    double dCurrentTime = timeSpanCurrentTime.TotalSeconds;

                    object[] oAr = new object[13];
                    oAr[(int)EvnoVia.TraceArray.TnTraceStructSize] = 1;
                    oAr[(int)EvnoVia.TraceArray.TnTraceCreatorDll] = System.Reflection.Assembly.GetExecutingAssembly().FullName;
                    oAr[(int)EvnoVia.TraceArray.TnTraceType] = traceType;
                    oAr[(int)EvnoVia.TraceArray.TnTraceProcessID] = Process.GetCurrentProcess().Id;
                    oAr[(int)EvnoVia.TraceArray.TnTraceThreadID] = Thread.CurrentThread.ManagedThreadId;
                    oAr[(int)EvnoVia.TraceArray.TnTraceTime] = dCurrentTime;
                    oAr[(int)EvnoVia.TraceArray.TnTraceFunctionItemType] = m_sItemType;
                    oAr[(int)EvnoVia.TraceArray.TnTraceFunctionItemName] = m_sItemName;
                    oAr[(int)EvnoVia.TraceArray.TnTraceFunctionItemIndex] = string.Empty;
                    oAr[(int)EvnoVia.TraceArray.TnTraceFunctionName] = m_sFunctionName;
                    oAr[(int)EvnoVia.TraceArray.TnTraceFunctionMessage] = sMessage;
                    oAr[(int)EvnoVia.TraceArray.TnTraceExecutableName] = Process.GetCurrentProcess().ProcessName.ToUpper() + ".EXE";

                    s_itntTracer2.Trace(oAr);
                }
                catch (Exception exception)
                {
                    string sException = exception.ToString();
                    bStatus = false;
                }
            }
            finally
            {
                if (bLock)
                    Monitor.Exit(pelvavioTrace);
            }

            return bStatus;
        }

        #endregion
    }
}
