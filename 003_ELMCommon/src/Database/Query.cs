/*
 * Runs a SQL query on a worker thread and delivers the result rowset XML to listeners through
 * QueryCompleted. Start creates a thread with the configured apartment state and runs QueryThread
 * on it. Inside the MMC process, QueryThread first looks in the in-memory cache under the
 * session's cache name for the SQL, and cached rows carrying an Error item are rewritten to a "No
 * data to report" message. If nothing is cached, GetResultsSQL fills in the placeholder keywords,
 * executes the query through the session's SQL query field, and falls back to a fixed error rowset
 * when the query fails. Session, SQL, CacheLife and ApartmentState are all stored in Properties
 * and receive defaults when first read, and Cancel or Dispose aborts the thread and joins it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalbeNia.ELM;
using PELVAVIO.Data;
using System.Xml;
using System.Threading;
using ELM.Common.Utils;

namespace ELM.Common.Database
{
    public class Query : IDisposable
    {
        /// <summary>
        /// Raised on the worker thread, not on the caller's thread; exceptions thrown by handlers
        /// are caught and ignored.
        /// </summary>
        public event QueryCompleteEventHandler QueryCompleted;
        private Thread m_pThread;

        //optional properties
        public Dictionary<string, object> Properties = new Dictionary<string, object>();

        /// <summary>
        /// Returns 0 before Start and after Cancel, since m_pThread is null then.
        /// </summary>
        public int ThreadId
        {
            get
            {
                if (m_pThread != null)
                    return m_pThread.ManagedThreadId;
                return 0;
            }
        }
        public Query(Session Session)
        {
            // The Session getter creates a new Session on first read, so the query works on its
            // own Session object that copies the caller's COM session and connection string.
            this.Session.ITNTSession = Session.ITNTSession;
            this.Session.ConnectionString= Session.ConnectionString;
        }
        public Query(Session Session, string SQL) : this(Session)
        {
            this.SQL = SQL;
            // if control key is down then assume it's an admin who wants fresh data
            if (Control.ModifierKeys != Keys.None && this.SQL != null)
            {
                // Holding any modifier key while constructing deletes this SQL's cache entry, so
                // the thread goes to the database instead of using cached XML.
                CacheManager.Delete(Session.GetCacheItemName(this.SQL));
            }
        }

        #region QueryThread

        private void QueryThread()
        {
            using (PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "QueryThread"))
            {
                trace.InfoTrace(string.Format("Starting Query Thread for SQL: {0}", SQL));

                QueryEventArgs stats = null;
                if (SQL == null)
                {
                    stats = new QueryEventArgs();
                }
                else
                {

                    object o = null;
                    // The cache is consulted only inside the MMC process and only when CacheLife
                    // is positive; otherwise o stays null and the database branch runs.
                    if (AppSettings.IsInMMCProcess)
                    {
                        if (CacheLife.TotalSeconds > 0)
                        {
                            //check in memory cache
                            o = CacheManager.Get(Session.GetCacheItemName(SQL));
                        }
                    }
                    // A cached entry is the rowset's outer XML stored as a string.
                    if (o is string)
                    {
                        trace.DebugTrace("QueryThread - using cached date");

                        stats = new QueryEventArgs();

                        string sNewXml = string.Empty;
                        if (!string.IsNullOrEmpty((string)o))
                        {
                            Result xmlConvert = DataManager.Execute(new PELVAVIO.Data.Converters.DataConverterXmlString((string)o));
                            if (xmlConvert.IsOK)
                            {
                                if (xmlConvert.Content is DataContainer)
                                {
                                    DataContainer container = (DataContainer)xmlConvert.Content;

                                    //look for tntrow and rewirte if do not realy have data
                                    bool bNewXmlToConvert = false;
                                    // Only TNTROW nodes directly under the container's top-level
                                    // records are examined.
                                    IRef records = container.Content as IRef;
                                    if (records != null)
                                    {
                                        //check if we have header info
                                        foreach (IRef tntrowIRef in records.Nodes)
                                        {
                                            if (tntrowIRef.Key.ToString() == "TNTROW")
                                            {
                                                //set the error
                                                IRef inError = tntrowIRef.Items.FindByKey(XtmlKeys.Error);
                                                if (inError != null)
                                                {
                                                    // A cached error row such as Error='No data to
                                                    // report.' comes back with a Message item reading
                                                    // "No data to report" instead of an Error item.
                                                    inError.Key = "Message";
                                                    inError.Content = "No data to report";
                                                    bNewXmlToConvert = true;
                                                }
                                            }
                                        }
                                    }
                                    if (bNewXmlToConvert)
                                    {
                                        xmlConvert = DataManager.Execute(new PELVAVIO.Data.Converters.DataConverterXmlString(container));
                                        if (xmlConvert.IsOK)
                                        {
                                            sNewXml = xmlConvert.Content as string;
                                        }
                                    }
                                }
                            }
                        }
                        // The rewritten XML is used only when some row was changed and
                        // reconverting succeeded; otherwise the cached string is passed on
                        // unchanged.
                        if (!string.IsNullOrEmpty(sNewXml))
                            stats.SetDataSetXml(sNewXml);
                        else
                            stats.SetDataSetXml(o as string);
                    }
                    else
                    {
                        // otherwise get results from the database
                        stats = new QueryEventArgs();
                        // An empty SQL skips the database, and stats keeps its freshly constructed
                        // contents.
                        if (SQL != string.Empty)
                        {
                            GetResultsSQL(stats);
                        }
                        stats.dateTimeCompleted = DateTime.Now;
                        // Elapsed time is measured from stats.dateTimeStarted to the moment just
                        // set as dateTimeCompleted.
                        stats.timeSpanUsed = new TimeSpan(stats.dateTimeCompleted.Ticks - stats.dateTimeStarted.Ticks);
                        if (stats.dataSetXml != null && stats.dataSetXml.OuterXml != null)
                        {
                            // In the MMC process the result is cached under the SQL's cache name
                            // using the overload without an explicit life.
                            if (AppSettings.IsInMMCProcess)
                            {
                                // cache results
                                CacheManager.Add(Session.GetCacheItemName(SQL), stats.dataSetXml.OuterXml);
                            }
                        }
                    }
                }

                //send query results to who's listening
                if (QueryCompleted != null)
                {
                    try
                    {
                        // Handlers must copy anything they need from stats before returning,
                        // because stats is disposed right after this call.
                        QueryCompleted(this, stats);
                    }
                    catch
                    {
                    }
                }

                // Release cached results xml document
                stats.Dispose();
            }
        }

        /// <summary>
        /// xml starts as the generic error rowset, or the failover rowset in failover mode, and
        /// whatever it holds at the end is handed to stats.SetDataSetXml; on success that is the
        /// query's own XML.
        /// </summary>
        private void GetResultsSQL(QueryEventArgs stats)
        {
            using (PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "GetResultsSQL"))
            {
                // default error xml
                string xml = "<TNTROWSET><TNTROW Error='No data to report.' /></TNTROWSET>";

                if (Session.IsFailoverMode)
                {
                    xml = "<TNTROWSET><TNTROW Status='Database in Failover' Error='No data to report while in failover.' /></TNTROWSET>";
                }

                try
                {
                    // allow sql to use the pelvavio syntax to make tnttrends easier without having to hardcode it
                    if (SQL == null)
                        return;

                    // The TOP placeholder becomes TOP 100 and each computer WHERE-clause
                    // placeholder becomes ( 1 = 1 ), a condition that is always true, so no
                    // computer filter is applied.
                    string query = SQL;
                    // replace the pelvavio keywords with realtime keywords
                    // PELVAVIO_TOP_CLAUSE
                    query = query.Replace("PELVAVIO_TOP_CLAUSE", " TOP 100 ");

                    // PELVAVIO_EVENT_COMPUTER_WHERE_CLAUSE
                    query = query.Replace("PELVAVIO_EVENT_COMPUTER_WHERE_CLAUSE", "( 1 = 1 )");

                    // PELVAVIO_EVENT_COMPUTERNAME_WHERE_CLAUSE
                    query = query.Replace("PELVAVIO_EVENT_COMPUTERNAME_WHERE_CLAUSE", "( 1 = 1 )");

                    // PELVAVIO_PERF_COMPUTER_WHERE_CLAUSE
                    query = query.Replace("PELVAVIO_PERF_COMPUTER_WHERE_CLAUSE", "( 1 = 1 )");


                    // The failover state is checked again before executing; otherwise a query is
                    // run only when it is longer than one character, and anything shorter leaves
                    // the default error XML.
                    if (Session.IsFailoverMode)
                    {
                        // default error xml
                        xml = "<TNTROWSET><TNTROW Status='Database in Failover' Error='No data to report while in failover.' /></TNTROWSET>";
                    }
                    else if (query.Length > 1)
                    {
                        this.Session.ITNTDatabaseSQLQueryField.SQLQuery = query;

                        this.Session.ITNTDatabaseSQLQueryField.Execute();

                        // convert resultset to dataset
                        stats.dataSetXml = new XmlDataDocument();
                        xml = this.Session.ITNTDatabaseSQLQueryField.XML;
                        // A malformed result makes LoadXml throw an XmlException, which is handled
                        // by the XmlException catch below.
                        stats.dataSetXml.LoadXml(xml);


                        // get field maps
                        stats.dataSetFields = this.Session.ITNTDatabaseSQLQueryField.QueryFields;

                        // get time used for query
                        stats.dateTimeCompleted = System.DateTime.Now;
                        stats.timeSpanUsed = new TimeSpan(stats.dateTimeCompleted.Ticks - stats.dateTimeStarted.Ticks);

                        // adjust cache life if query took longer than cache life
                        if (CacheLife.TotalSeconds < (stats.timeSpanUsed.TotalSeconds + 120))
                        {
                            // CacheLife is raised to the query time plus two minutes when it is
                            // shorter than that; for example, a 60 s life and a 30 s query give 60
                            // < 150, so CacheLife becomes 2 min 30 s.
                            CacheLife = stats.timeSpanUsed + new TimeSpan(0, 2, 0);
                        }

                        // Caching with the explicit CacheLife happens only when the life is
                        // positive and dataSetResults holds at least one table.
                        if (CacheLife.TotalSeconds > 0 &&
                            stats.dataSetResults != null && stats.dataSetResults.Tables.Count > 0)
                        {
                            // cache results
                            CacheManager.Add(Session.GetCacheItemName(SQL), CacheLife, stats.dataSetXml.OuterXml);
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException e)
                {

                    // COM failures from executing the query are traced with the SQL and its cache
                    // name, and xml is reset to the generic error rowset.
                    trace.ErrorTrace(string.Format("Query.Sql : \r\n {0} ", SQL));
                    trace.ErrorTrace(string.Format("ComException, Cache file: {0}\r\n", Session.GetCacheItemName(SQL)));
                    trace.TraceException(e);
                    if (xml != null)
                        trace.ErrorTrace(string.Format("Returned xml: \r\n{0}\r\n", xml));

                    HtmlEncodedString strError = new HtmlEncodedString(e.Message);
                    HtmlEncodedString strSQL = new HtmlEncodedString(SQL);

                    xml = "<TNTROWSET><TNTROW Error='No data to report.' /></TNTROWSET>";
                }
                catch (XmlException e)
                {
                    // A "Name cannot begin with" message yields the generic error rowset, while a
                    // "duplicate" message is traced and embedded in the Error attribute with " See
                    // Documentation" appended.
                    if (e.Message.Contains("Name cannot begin with"))
                    {
                        HtmlEncodedString strError = new HtmlEncodedString("Please specify a column name (i.e. \"AS [ColumnName]\") when utilizing a function in a SQL query. Please see example query below. ");
                        HtmlEncodedString strSQL = new HtmlEncodedString("SELECT TOP 50 PELVAVIOEventsView.PELVAVIOTimeGenerated,  PELVAVIOEventsView.PELVAVIOComputer, LEFT(PELVAVIOEventsView.PELVAVIOComputer, 3) AS [SpecifyColumnName]  FROM PELVAVIOEventsView ORDER BY PELVAVIOEventsView.PELVAVIOTimeGenerated DESC");

                        xml = "<TNTROWSET><TNTROW Error='No data to report.' /></TNTROWSET>";
                    }
                    else if (e.Message.Contains("duplicate"))
                    {
                        trace.ErrorTrace(string.Format("Query.Sql : \r\n {0} ", SQL));
                        trace.ErrorTrace(string.Format("System Exception, Cache file: {0}\r\n", Session.GetCacheItemName(SQL)));
                        trace.TraceException(e);

                        xml = "<TNTROWSET><TNTROW Error=\"" + e.Message + " See Documentation\" /></TNTROWSET>";
                    }
                }
                catch (Exception e)
                {
                    // Any other exception is traced and replaced by the generic error rowset.
                    trace.ErrorTrace(string.Format("Query.Sql : \r\n {0} ", SQL));
                    trace.ErrorTrace(string.Format("System Exception, Cache file: {0}\r\n", Session.GetCacheItemName(SQL)));
                    trace.TraceException(e);

                    HtmlEncodedString strError = new HtmlEncodedString(e.Message);

                    xml = "<TNTROWSET><TNTROW Error='No data to report.' /></TNTROWSET>";
                }
                // Reached after success or any caught exception; the early return for a null SQL
                // skips it.
                stats.SetDataSetXml(xml);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// When read before any assignment, the getter creates and stores a new Session, so
        /// repeated reads return the same object.
        /// </summary>
        public Session Session
        {
            get
            {
                if (!Properties.ContainsKey("Session"))
                    Properties["Session"] = new Session();
                return (Session)Properties["Session"];
            }
            set
            {
                Properties["Session"] = value;
            }
        }
        /// <summary>
        /// The getter defaults to an empty string; the setter stores null as empty and replaces the
        /// TOP placeholder with TOP 100 in the MMC process and TOP 9999999 elsewhere.
        /// </summary>
        public string SQL
        {
            get
            {
                if (!Properties.ContainsKey("SQL"))
                    Properties["SQL"] = string.Empty;
                return (string)Properties["SQL"];
            }
            set
            {
                string replacedSQL = string.Empty;
                if (value != null)
                {
                    if (AppSettings.IsInMMCProcess)
                    {
                        replacedSQL = value.Replace("PELVAVIO_TOP_CLAUSE", " TOP 100 ");
                    }
                    else
                    {
                        replacedSQL = value.Replace("PELVAVIO_TOP_CLAUSE", " TOP 9999999 ");
                    }
                }
                    Properties["SQL"] = replacedSQL;
    
            }
        }
        /// <summary>
        /// determines how long we cache the results
        /// </summary>
        public TimeSpan CacheLife
        {
            // Defaults to CacheManager.DefaultCacheLife on first read; GetResultsSQL may later
            // lengthen it for slow queries.
            get
            {
                if (!Properties.ContainsKey("CacheLife"))
                    Properties["CacheLife"] = CacheManager.DefaultCacheLife;
                return (TimeSpan)Properties["CacheLife"];
            }
            set
            {
                Properties["CacheLife"] = value;
            }
        }

        /// <summary>
        /// Read by Start when it configures the thread, so it must be set before Start; the default
        /// is STA.
        /// </summary>
        public ApartmentState ApartmentState
        {
            get
            {
                if (!Properties.ContainsKey("ApartmentState"))
                    Properties["ApartmentState"] = ApartmentState.STA; //default for COM access
                return (ApartmentState)Properties["ApartmentState"];
            }
            set
            {
                Properties["ApartmentState"] = value;
            }
        }



        #endregion


        #region API Functions

        /// <summary>
        /// Disposing only cancels the running thread, if there is one.
        /// </summary>
        public void Dispose()
        {
            Cancel();
        }
        /// <summary>
        /// The cache key is built from the current Session and SQL, which is the same key
        /// QueryThread reads and writes.
        /// </summary>
        public void ClearCache()
        {
            CacheManager.Delete(Session.GetCacheItemName(SQL));
        }
        /// <summary>
        /// Each instance starts at most once until Cancel clears m_pThread; a second call throws
        /// even if the first thread has already finished.
        /// </summary>
        public void Start()
        {
            if (m_pThread != null)
                throw new Exception("Query thread already started");

            m_pThread = new Thread(new ThreadStart(QueryThread));
            m_pThread.SetApartmentState(ApartmentState);
            m_pThread.Start();
        }
        /// <summary>
        /// Does nothing before Start; otherwise it aborts the thread, waits for it to end with
        /// Join, and clears m_pThread so ThreadId returns 0 and Start may be called again.
        /// </summary>
        public void Cancel()
        {
            if (m_pThread == null)
                return;

            // kill thread
            m_pThread.Abort();
            m_pThread.Join();
            m_pThread = null;

        }


        #endregion

    }

}
