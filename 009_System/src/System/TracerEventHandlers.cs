/*
 * Funnels all tracing through static state. Each public trace method wraps a message or exception,
 * the caller's stack frame and a result value in a TracerItem and hands it to _AddItem. _AddItem
 * first writes the item to the PELVAVIOTrace log when the item's recorded thread is the current
 * one. It then passes the item to the UI: a reflected TraceMethod on the UI object from other
 * threads, or the UITracerMethod delegate on the UI thread. Last, it raises the AddItem event.
 * InitializeTracer sets up the UI routing; while UIThreadID is 0 that step is skipped. Items are
 * stored in the bounded TracerItems list only by AddItemToCollection, which _AddItem does not
 * call.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Reflection;
using System.Collections.Generic;

namespace System
{
    /// <summary>
    /// Collection of the tracer items held by the Tracer
    /// 
    /// =============================================================================
    /// </summary>
    public class TracerItemCollection : System.Collections.Generic.List<System.TracerItem>
    {
        public TracerItemCollection()
        {
        }
    }


    /// <summary>
    /// Static Tracer for all applications
    /// 
    /// abstracts the tracing of all errors and events to one static executable
    /// 
    /// ======================================================================
    /// </summary> 
    public static class Tracer
    {

        /// <summary>
        /// Checked only by AddItemToCollection. When false, items are not stored, but the event is
        /// still raised.
        /// </summary>
        private static bool s_bAddToInternalCollection = true;
        /// <summary>
        /// Upper bound on TracerItems. Each add past it drops the oldest entries, so with 1000 the
        /// 1001st add removes index 0.
        /// </summary>
        private static int s_nMaxInternalCollectionSize = 1000;

        /// <summary>
        ///  Multicast delegate 
        ///  for Events
        /// ============================================================================
        /// </summary>
        private static TracerEventHandler TraceEvent = null;
        /// <summary>
        /// Custom accessors keep subscription lock-free: each one updates the shared delegate in a
        /// compare-and-swap loop, so concurrent add and remove calls cannot overwrite each other.
        /// </summary>
        public static event TracerEventHandler AddItem
        {
            //
            //Add method with all parameters
            //
            add
            {
                TracerEventHandler sameTHandler;
                TracerEventHandler existingHandler = TraceEvent;
                do
                {
                    sameTHandler = existingHandler;
                    TracerEventHandler newHandler = (TracerEventHandler)Delegate.Combine(sameTHandler, value);
                    // The swap succeeds only if TraceEvent still equals the snapshot. Otherwise
                    // CompareExchange returns the newer delegate, which becomes the next snapshot,
                    // and the combine is retried on it.
                    existingHandler = System.Threading.Interlocked.CompareExchange<TracerEventHandler>(ref TraceEvent, newHandler, sameTHandler); 
                } while (existingHandler != sameTHandler);
            }
            //
            //Remove method witha all parameters
            //
            remove
            {
                TracerEventHandler sameTHandler;
                TracerEventHandler existingHandler = TraceEvent;
                do
                {
                    sameTHandler = existingHandler;
                    // Delegate.Remove of a handler that is not subscribed returns the same
                    // delegate, so the loop ends after one pass with no change.
                    TracerEventHandler newHandler = (TracerEventHandler)Delegate.Remove(sameTHandler, value);
                    existingHandler = System.Threading.Interlocked.CompareExchange<TracerEventHandler>(ref TraceEvent, newHandler, sameTHandler);
                } while (existingHandler != sameTHandler); 
            }
        }


        /// <summary>
        /// Singleton Collection static instance
        /// ============================================================================
        /// </summary>
        private static TracerItemCollection s_collectionTracerItems;
        /// <summary>
        /// A shared list, null until the first stored item. Assigning a new list makes later stores
        /// go to it, and assigning null makes the next store create a fresh list.
        /// </summary>
        public static TracerItemCollection TracerItems
        {
            get
            {
                return s_collectionTracerItems;
            }
            set
            {
                s_collectionTracerItems = value;
            }
        }

        /// <summary>
        /// When true, traced items are kept in the internal collection
        /// ============================================================================
        /// </summary>
        public static bool AddToInternalCollection
        {
            get
            {
                return s_bAddToInternalCollection;
            }
            set
            {
                s_bAddToInternalCollection = value;
            }
        }

        /// <summary>
        /// _nMaxInternalCollectionSize
        /// ============================================================================
        /// </summary>
        public static int MaxInternalCollectionSize
        {
            get
            {
                return s_nMaxInternalCollectionSize;
            }
            set
            {
                s_nMaxInternalCollectionSize = value;
            }
        }

        /// <summary>
        /// _iUIThreadID, _oUIObject, _mUITracerMethod
        /// for UI marshalling of TRACER
        /// 
        /// UI Thread ID is Used to determine a traced exceptions 
        /// thread. All te rest of the properties will
        /// Be used to push the exception to the UI when the thread id is not 
        /// the same as the UI Thread ID
        /// ============================================================================
        /// </summary>
        private static int s_iUIThreadID;
        /// <summary>
        /// Zero, the default, means the UI is not set up, and _AddItem then skips UI routing
        /// entirely.
        /// </summary>
        public static int UIThreadID
        {
            get
            {
                return s_iUIThreadID;
            }
            set
            {
                s_iUIThreadID = value;
            }
        }

        /// <summary>
        /// UI is the UI Object that needs to be accessed to marshal the exception to the UI
        /// ============================================================================
        /// </summary>
        private static object s_oUIObject;
        public static object UIObject
        {
            get
            {
                return s_oUIObject;
            }
            set
            {
                // Only ITracer objects are stored; anything else throws InvalidCastException. Null
                // is ignored, so once a UI object is set it cannot be cleared through this setter.
                if (value is ITracer)
                    s_oUIObject = value;
                else if (value != null)
                    throw new InvalidCastException("value IsNotType ITracer");
            }
        }

        /// <summary>
        /// UITracerMethod is the Method of the UI we should executed to marshal the Exception
        /// to the UI thread. 
        /// ============================================================================
        /// </summary>
        private static TracerMethod s_mUITracerMethod;
        public static TracerMethod UITracerMethod
        {
            get
            {
                return s_mUITracerMethod;
            }
            set
            {
                s_mUITracerMethod = value;
            }
        }

        /// <summary>
        /// This method should be called by the UI, and the oUI passed should
        /// implement the ITracer interface
        /// ============================================================================
        /// </summary>
        /// <param name="oUI"></param>
        public static void InitializeTracer(object oUI, TracerMethod tracerMethod)
        {
            // UIObject is assigned first, so a non-ITracer argument throws before the thread ID
            // and delegate are recorded, and UI routing stays as it was.
            UIObject = oUI;
            // The calling thread becomes the UI thread, so this must be called from the UI thread.
            UIThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
            UITracerMethod = tracerMethod;
        }

        /******************************************************
         *      Report
         *      
         ******************************************************/
        /// <summary>
        /// Reports a message with the given result value
        /// 
        /// 2.17.2012
        /// =============================================================================
        /// </summary>
        /// <returns></returns>
        public static Result Report(string sMessage, Result.Values eResultValue)
        {
            Result result = new Result();
            try
            {
                // StackFrame(1, true) captures the frame of Report's caller rather than this
                // method, with file and line when symbols are available.
                TracerItem tracerItem = new TracerItem(sMessage, new StackFrame(1,true), null, eResultValue, TracerItemTypes.Report);
                    result = _AddItem(tracerItem);

            }
            catch (Exception oEx)
            {
                result = Exception(null, oEx);
            }
            finally
            {
                // On success the returned value is overwritten with the requested one, so callers
                // get that value back. The date-range formatter relies on this when it assigns
                // Developer's result to turn its own result into ErrNull or ErrSize.
                if (result.IsOK)
                    result.Value = eResultValue;
            }
            return result;
        }


        /******************************************************
         *      TracerType - Developer
         *      for reporting hard coded errors that the user
         *      can not recover from.
         *      
         *      4.26.2012
         ******************************************************/
        public static Result Developer(string sMessage, Result.Values eResultValue)
        {
            Result result = new Result();
            try
            {
                TracerItem tracerItem = new TracerItem(sMessage, new StackFrame(1,true), null, eResultValue, TracerItemTypes.Developer);
                    result = _AddItem(tracerItem);

            }
            catch (Exception oEx)
            {
                // If building or routing the item throws, the failure is traced as an exception,
                // and that result is returned instead.
                result = Exception(null, oEx);
            }
            finally
            {
                if (result.IsOK)
                    result.Value = eResultValue;
            }
            return result;
        }

        /******************************************************
         *      TracerType - Trace
         *      for Code tracing
         *      
         *      4.26.2012
         ******************************************************/
        public static Result Trace(string sMessage, Result.Values eResultValue)
        {
            Result result = new Result();
            try
            {
                TracerItem tracerItem = new TracerItem(sMessage, new StackFrame(1,true), null, eResultValue, TracerItemTypes.Trace);
                    result = _AddItem(tracerItem);
            }
            catch (Exception oEx)
            {
                result = Exception(null, oEx);
            }
            finally
            {
                if (result.IsOK)
                    result.Value = eResultValue;
            }
            return result;
        }

        /******************************************************
         *      TracerType - Warning
         *      For WarningExceptions or User Prompting,
         *      or non fatal logic errors. 
         *      
         *      4.26.2012
         ******************************************************/
        public static Result Warning(string sMessage, Result.Values eResultValue)
        {
            Result result = new Result();
            try
            {
                TracerItem tracerItem = new TracerItem(sMessage, new StackFrame(1,true), null, eResultValue, TracerItemTypes.Warning);
                    result = _AddItem(tracerItem);
            }
            catch (Exception oEx)
            {
                result = Exception(null, oEx);
            }
            finally
            {
                if (result.IsOK)
                    result.Value = eResultValue;
            }
            return result;
        }

        /******************************************************
         *      TracerType - Monitor
         *      For LongRunning Result , or potentially undesired
         *      code contexts.
         *      
         *      4.26.2012
         ******************************************************/
        public static Result Monitor(string sMessage, Result.Values eResultValue)
        {
            Result result = new Result();
            try
            {
                TracerItem tracerItem = new TracerItem(sMessage, new StackFrame(1,true), null, eResultValue, TracerItemTypes.Monitor);
                    result = _AddItem(tracerItem);
            }
            catch (Exception oEx)
            {
                result = Exception(null, oEx);
            }
            finally
            {
                if (result.IsOK)
                    result.Value = eResultValue;
            }
            return result;
        }

        /******************************************************
         *      Action
         *      For all going ok results, but not info results
         *      follows on the path of OK method tho
         *      
         *      5.10.2012
         ******************************************************/
        /// <summary>
        /// Action is traced when an action has been performed
        /// 
        /// =============================================================================
        /// </summary>
        /// <param name="sMessage"></param>
        /// <returns></returns>
        public static Result Action(string sMessage)
        {
            Result result = new Result();
            try
            {
                // Unlike the other methods this one has no finally, so the caller gets _AddItem's
                // result as it is rather than OkAction.
                TracerItem tracerItem = new TracerItem(sMessage, new StackFrame(1, true), null, Result.Values.OkAction, TracerItemTypes.Action);
                result = _AddItem(tracerItem);
            }
            catch (Exception oEx)
            {
                result = Exception(null, oEx);
            }
            return result;
        }

        /******************************************************
         *      TracerType - Exception
         *      The exception Method
         *      4.26.2012
         ******************************************************/
        public static Result Exception(string sMessage, System.Exception oEx)
        {
            Result result = new Result();
            try
            {

                // Always tagged ErrException, whatever the message.
                TracerItem tracerItem = new TracerItem(sMessage, new StackFrame(1,true), oEx, Result.Values.ErrException, TracerItemTypes.Exception);
                    result = _AddItem(tracerItem);
            }
            catch
            {
                // Does not call Exception again here, which would recurse; it only marks the
                // tracer itself as failed.
                result.Value = Result.Values.ErrTracer_Exception;
            }
            finally
            {
                // A successful trace still returns ErrException, so callers can assign this result
                // to mark their own work as failed, as the formatters do in their catch blocks.
                if (result.IsOK)
                    result.Value = Result.Values.ErrException;
            }
            return result;
        }

         

        /******************************************************
         *      AddItemToCollection
         *      USED BY UI TO HAVE VIEW MODELS POINT TO THE 
         *      SAME OBJECT FOR TRACING
         *      
         *      6.04.2012
         ******************************************************/

        public static Result AddItemToCollection(TracerItem tracerItem)
        {
            Result result = new Result();
            try
            {
                // Items are stored only when enabled, and the list is created on first use.
                if (s_bAddToInternalCollection)
                {
                    if (s_collectionTracerItems == null)
                        s_collectionTracerItems = new TracerItemCollection();
                    s_collectionTracerItems.Add(tracerItem);
                    // Trims from the front until the cap holds; with MaxInternalCollectionSize 0
                    // the list ends empty after every add.
                    while (s_collectionTracerItems.Count > s_nMaxInternalCollectionSize)
                    {
                        s_collectionTracerItems.RemoveAt(0);
                    }
                }


                // The delegate is read once into a local, so a concurrent removal cannot null it
                // between the check and the call. The event fires even when storing is disabled.
                TracerEventHandler handler = TraceEvent;
                if (handler != null)
                    handler(null, new TracerEventArgs(tracerItem));
            }
            catch (Exception oEx)
            {
                result = Exception(null, oEx);
            }

            return result;
        }

        /******************************************************
         *      ThreadTracer
         *      MASTER METHOD FOR ROUTING TRACER ITEMS TO THE
         *      DIAGNOSTIC TRACE, TO THE UI AND TO THE EVENT
         *      SUBSCRIBERS
         ******************************************************/
        private static Result _AddItem(TracerItem tracerItem)
        {
            Result result = new Result();
            try
            {
                #region ELM
                // The log write happens only when the item has a ThreadID element that parses to
                // the current thread's ID. A non-numeric ID makes Convert.ToInt32 throw into the
                // catch below.
                if (tracerItem.Elements.ContainsKey(TracerItem.Keys.ThreadID))
                {
                    string tmp = tracerItem.Elements[TracerItem.Keys.ThreadID];
                    if (!string.IsNullOrEmpty(tmp))
                    {
                        int tid = Convert.ToInt32(tmp);
                        if(tid==Thread.CurrentThread.ManagedThreadId)
                        {
                            EvnoVia.TRACE_TYPE eTraceType = EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_INFO;
                            string tempMessage = string.Empty;
                            // Every element is appended as "Key : Value" plus "\n\r", and the
                            // TracerType element also picks the log level.
                            foreach (KeyValuePair<TracerItem.Keys, string> element in tracerItem.Elements)
                            {
                                tempMessage += element.Key.ToString() + " : " + element.Value.ToString() + "\n\r";
                                if (element.Key == TracerItem.Keys.TracerType)
                                {
                                    TracerItemTypes titCheck = (TracerItemTypes)Enum.Parse(typeof(TracerItemTypes), element.Value, true);
                                    // Report, Developer and Monitor log at debug level, Warning at
                                    // warning, Trace at error and Exception at critical-section
                                    // level. Any other type, such as Action, keeps the info level
                                    // set above.
                                    switch (titCheck)
                                    {
                                        case TracerItemTypes.Report:
                                        case TracerItemTypes.Developer:
                                        case TracerItemTypes.Monitor:
                                            {
                                                eTraceType = EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_DEBUG;
                                                break;
                                            }
                                        case TracerItemTypes.Warning:
                                            {
                                                eTraceType = EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_WARNING;
                                                break;
                                            }
                                        case TracerItemTypes.Trace:
                                            {
                                                eTraceType = EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_ERROR;
                                                break;
                                            }
                                        case TracerItemTypes.Exception:
                                            {
                                                eTraceType = EvnoVia.TRACE_TYPE.PELVAVIO_TRACE_TYPE_CRIT_SECTION;
                                                break;
                                            }
                                    }
                                }
                            }
                            // A new log object is made for each item and disposed in finally, even
                            // if Trace throws.
                            CalbeNia.ELM.PELVAVIOTrace PELVAVIOTrace = new CalbeNia.ELM.PELVAVIOTrace("PELVAVIO.DLL", eTraceType.ToString());
                            try
                            {
                                PELVAVIOTrace.Trace(tempMessage,eTraceType);
                            }
                            finally
                            {
                                if(PELVAVIOTrace!=null)
                                    PELVAVIOTrace.Dispose();
                            }

                        }
                    }       
                }
                #endregion

                #region To UI Handler
                Thread currentTrhead = Thread.CurrentThread;
                // UI routing needs InitializeTracer to have recorded a non-zero UI thread ID.
                if (currentTrhead != null && (UIThreadID!=0))
                {
                    if (currentTrhead.ManagedThreadId != UIThreadID)
                    {
                        System.Reflection.MethodInfo tracerMethodInfo;
                        // From a worker thread, the public TraceMethod of the UI object is found
                        // by name and invoked. MethodInfo.Invoke runs it on the current thread, so
                        // getting onto the UI thread is up to that method. Its return value must
                        // be a Result, and it becomes the result of this call.
                        tracerMethodInfo = UIObject != null ? UIObject.GetType().GetMethod("TraceMethod") : null;
                        if (tracerMethodInfo != null)
                        {
                            result = (Result)tracerMethodInfo.Invoke(UIObject, new object[] { tracerItem });
                        }
                    }
                    else
                    {
                        // On the UI thread the delegate is called directly, and its outcome is not
                        // used.
                        if (UITracerMethod != null)
                            UITracerMethod(tracerItem);
                    }
                }
                #endregion

                /*******************************************
                 * RAISE THE EVENT
                 * *****************************************/
                    TracerEventHandler traceHandler = TraceEvent;
                    // Subscribers are notified of every item after the log and UI steps, on
                    // whichever thread traced it.
                    if (traceHandler != null)
                        traceHandler(null, new TracerEventArgs(tracerItem));
            }
                //Exceptions are caught and left to fall to ensure exceptions in the Tracer
                //never propogate upwards.
            #region Catch And Ignore
            catch (Exception oEx)
            {

                // Recovers the item's own result value to decide how to report a failure inside
                // the tracer. An unparsable value is ignored, and Default is kept.
                Result.Values eExceptionResultValue = Result.Values.Default;
                if (tracerItem.Elements.ContainsKey(TracerItem.Keys.ResultValue))
                {
                    try
                    {
                        eExceptionResultValue = (Result.Values)Enum.Parse(typeof(Result.Values), tracerItem.Elements[TracerItem.Keys.ResultValue], true);
                    }
                    catch
                    {
                        //did not work.... that's ok
                    }
                }
                // Each Tracer routine is capabler of parse errors, so the following code was adding
                // is to handle the situation whe an unpredictable exception is generated without
                // entering onto the tracer stack.
                    //D-NOTE: Flick the Bit
                    //       WE want to Flick the bit on tracer exceptions, but only bit 
                    //       on previously recorded exceptions to reduce duplication
                if (eExceptionResultValue == Result.Values.ErrException ||
                    eExceptionResultValue == Result.Values.ErrTracer_Exception)
                {
                    // If the failing item was itself an exception trace, the failure is only
                    // marked as ErrTracer_Exception instead of being traced again. This stops a
                    // failing exception trace from calling Exception without end.
                    result.Value = Result.Values.ErrTracer_Exception;
                }
                else
                {
                    // Any other item gets one exception trace for the tracer's own failure, for
                    // example a Warning whose UI handler throws.
                    result = Exception(null, oEx);
                }
            }
            #endregion
            return result;
        }

        //convenient method for null super access
        public static object Null(Result result) { return null; }
    }        
}
