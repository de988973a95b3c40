/*
 * Runs report queries and turns their XML results into data containers. XmlReportContainer.Render
 * starts a Query built from its Session and query text. When QueryCompleted fires, the result is
 * stored as the report document, converted by FinalizeDocument into Container, and
 * OnRenderCompleted is raised; a missing or rowless result, or an error, is first replaced by a
 * one-row message rowset. Session creates the session, database and SQL query objects on first use
 * and caches them, and drops those caches when the server, connection string or failover state
 * changes. Utils holds static helpers for reading DataTable cells, typing query rowsets, checking
 * and costing queries and running them directly.
 */
using System.Xml;
using PELVAVIO.Data;
using PELVAVIO.Data.Converters;
using ELM.Common.Database;

using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ELM.Common
{
	/// <summary>
	/// This XmlReport Class encapsulates the ELM database connectivity and data retrieval
	/// required to run an xml report.  This class can be inherited and extended to include 
	/// summary totals, data indexes, and helper methods.
	/// </summary> 
	public class XmlReportContainer : Ref, IDisposable
	{
		#region Members
		/// <summary>
		/// Signature of the OnRenderCompleted handlers; subscribers receive this container as
		/// sender and an empty EventArgs.
		/// </summary>
		public delegate void RenderCompletedEvent(object sender, System.EventArgs e);
		/// <summary>
		/// Backing delegate for OnRenderCompleted; it is replaced only through the compare-exchange
		/// loops below and is invoked directly by queryThread_QueryCompleted.
		/// </summary>
		private RenderCompletedEvent m_RenderCompleted;
		/// <summary>
		/// The Query most recently started by Render; each new Render and Dispose unsubscribe and
		/// dispose it before dropping it.
		/// </summary>
		protected Query m_queryThread;
		/// <summary>
		/// Report result; null until a query completes, and cleared again by ClearCache.
		/// </summary>
		protected System.Xml.XmlDataDocument m_xmlDataDocument;
		private string m_psQuery = string.Empty;
		private string m_psTitle;
		/// <summary>
		/// Set true when Render starts a query and false when completion runs
		/// XmlReportContainer_OnRenderCompleted; a Render that returns early because the session is
		/// not connected leaves it unchanged.
		/// </summary>
		protected bool m_bRendering;

		/// <summary>
		/// The Session object to use when making connections
		/// </summary>
		public Session Session;
		private string m_sStyle;
		private string m_sDescription;
		/// <summary>
		/// Converted form of the report document, written by FinalizeDocument only when conversion
		/// succeeds, so a failed conversion leaves the previous container in place.
		/// </summary>
		private DataContainer m_oContainer;

		#endregion
    
		#region Events
		/// <summary>
		/// XmlRptCtrl.OnRenderCompleted uses this
		/// </summary> 
		public event RenderCompletedEvent OnRenderCompleted
		{
			// Lock-free subscribe: combine the new handler with a snapshot of the field and
			// publish the result with CompareExchange only if the field still holds that snapshot.
			// If another thread changed it meanwhile, the returned value differs, and the loop
			// retries from that newer delegate, so a concurrent subscription is not lost.
			add
			{
				RenderCompletedEvent renderCompletedOld;
				RenderCompletedEvent renderCompletedCurrent = m_RenderCompleted;
				do
				{
					renderCompletedOld = renderCompletedCurrent;
					RenderCompletedEvent renderCompletedNew = (RenderCompletedEvent)Delegate.Combine(renderCompletedOld, value);
					renderCompletedCurrent = System.Threading.Interlocked.CompareExchange(
						ref m_RenderCompleted, renderCompletedNew, renderCompletedOld);
				} while (renderCompletedCurrent != renderCompletedOld);
			}
			// Same retry loop as add, using Delegate.Remove; removing a handler that was never
			// added yields the same delegate, so the first exchange succeeds and the loop ends.
			remove
			{
				RenderCompletedEvent renderCompletedOld;
				RenderCompletedEvent renderCompletedCurrent = m_RenderCompleted;
				do
				{
					renderCompletedOld = renderCompletedCurrent;
					RenderCompletedEvent renderCompletedNew = (RenderCompletedEvent)Delegate.Remove(renderCompletedOld, value);
					renderCompletedCurrent = System.Threading.Interlocked.CompareExchange(
						ref m_RenderCompleted, renderCompletedNew, renderCompletedOld);
				} while (renderCompletedCurrent != renderCompletedOld);
			}
		}

		#endregion

		#region Propeties

		/// <summary>
		/// A DataContainer containing the data for this Xml Report Container.
		/// Can be set to a DataContainer from another XML Report Container.
		/// </summary> 
		public DataContainer Container
		{
			get
			{
				return m_oContainer;
			}
			set
			{
				m_oContainer = value;
			}

		}


		/// <summary>
		/// External xsl file containing the xml data.
		/// </summary> 
		public string Style
		{
			get
			{
				return m_sStyle;
			}
			set
			{
				m_sStyle = value;
			}
		}

		/// <summary>
		/// Description for the report as defined by the Web Reports Wizard.
		/// </summary> 
		public string Description
		{
			get
			{
				return m_sDescription;
			}
			set
			{
				m_sDescription = value;
			}
		}


		/// <summary>
		/// Gets and Sets the title of the report.
		/// </summary> 
		public virtual string Title
		{
			get
			{
				return m_psTitle;
			}

			set
			{
				m_psTitle = value;
			}
		}

		/// <summary>
		/// Gets and Sets the query that will be executed in the database.
		/// </summary> 
		public string Query
		{
			get{return m_psQuery;}
			set{m_psQuery = value;}
		}

		/// <summary>
		/// Gets whether the XmlReport has been rendered
		/// </summary> 
		public bool IsEmpty
		{
			// Only the document is checked, not Container. During a re-render the previous
			// document stays until the completion handler replaces it, so this reads false unless
			// no render has completed yet or ClearCache ran.
			get {return (m_xmlDataDocument == null);}
		}

		/// <summary>
		/// Gets and Sets the xmlDataDocument.
		/// </summary> 
		public XmlDataDocument XmlDocument
		{
			get{return m_xmlDataDocument;} 
			set{m_xmlDataDocument = value;}
		}

		/// <summary>
		/// Gets the no data message string
		/// </summary> 
		public string NoDataMessage
		{
			// Same text as Utils.CONST_STRING_NO_DATA_TO_REPORT; queryThread_QueryCompleted puts
			// it into a one-row message rowset when a query returns no rows.
			get {return "No data to report.";}
		}

		#endregion

		#region Constructors and Finalizers
		/// <summary>
		/// The container subscribes its own reset handler before any caller can, and multicast
		/// delegates run in the order added, so m_bRendering is already false when handlers added
		/// later run.
		/// </summary>
		public XmlReportContainer(Session session)
		{
			this.Session = session;
			this.OnRenderCompleted+=new RenderCompletedEvent(XmlReportContainer_OnRenderCompleted);
		}

		#endregion    


		#region Public methods
		/// <summary>
		/// Cleans and dereferences the class's resources
		/// </summary> 
		public void Dispose()
		{
			// A new delegate over the same instance method compares equal to the one added in the
			// constructor, so this removes it.
			this.OnRenderCompleted-=new RenderCompletedEvent(XmlReportContainer_OnRenderCompleted);
			if (m_queryThread!=null)
			{
				// Unsubscribing before disposing keeps a late completion from the old query from
				// reaching this container.
				m_queryThread.QueryCompleted-= new QueryCompleteEventHandler(queryThread_QueryCompleted);
				m_queryThread.Dispose();
				m_queryThread  = null;
			}
		}


		/// <summary>
		/// Performs data query and rendering, results will be located in the xmlDataDocument property.
		/// </summary> 
		public void Render()
		{
			// Traces entry under the title, or under "Unknown" when the title is null or empty.
			using (CalbeNia.ELM.PELVAVIOTrace tr = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(),"Render"))
			{
				string sTitle = "Unknown";
				if ((m_psTitle!=null) && (m_psTitle.Length>0))
				{
					sTitle = m_psTitle;
				}
				tr.InfoTrace(String.Format("{0} enter",sTitle));
				// If the connection probe fails, no query is started, OnRenderCompleted is not
				// raised and the previous document stays.
				if(!Session.Connected)return;
				m_bRendering = true;
				// Only one query is tracked: an earlier query is detached first so that its
				// completion no longer reaches this container once the new one starts.
				if (m_queryThread != null) 
				{
					m_queryThread.QueryCompleted-= new QueryCompleteEventHandler(queryThread_QueryCompleted);
					m_queryThread.Dispose();
					m_queryThread  = null;
				}
				// The query text is read at this moment, so changing Query afterwards affects only
				// the next Render.
				m_queryThread = new Query(Session, Query);
				m_queryThread.QueryCompleted+=new ELM.Common.Database.QueryCompleteEventHandler(queryThread_QueryCompleted);
				// The handler is attached before Start, so a completion raised during or right
				// after Start is still handled.
				m_queryThread.Start();
				tr.InfoTrace("Exit");
			}
		}

		#endregion
    
		#region Private Member Helper methods

		/// <summary>
		/// Registered in the constructor ahead of any caller handler; it clears the rendering flag
		/// on every completion.
		/// </summary>
		private void XmlReportContainer_OnRenderCompleted(object sender, System.EventArgs e)
		{
			m_bRendering = false;
		}

		/// <summary>
		/// Event handler for Query Thread's QueryCompleted event.
		/// </summary> 
		void queryThread_QueryCompleted(object sender, QueryEventArgs e)
		{
			using (CalbeNia.ELM.PELVAVIOTrace tr = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(),"queryThread_QueryCompleted"))
			{
				try
				{
					// Cleared first, so IsEmpty reads true while the new result is being prepared.
					m_xmlDataDocument = null;
					string sTitle = "Unknown";
					if ((m_psTitle!=null) && (m_psTitle.Length>0))
					{
						sTitle = m_psTitle;
					}
					tr.DebugTrace(String.Format("XmlReportContainer.queryThread_QueryCompleted({0}) enter", sTitle));

					// A result counts as data only if its XML contains "TNTROW " (a row start tag
					// followed by attributes). A null result or a rowset without such a row is
					// replaced by a single row whose Message attribute holds NoDataMessage.
					if (e.dataSetXml == null || e.dataSetXml.InnerXml.IndexOf("TNTROW ") == -1)
					{
						e.SetDataSetXml(String.Format(@"<TNTROWSET><TNTROW Message='{0}' /></TNTROWSET>", NoDataMessage));
					}
					tr.DebugTrace("XmlReportContainer.queryThread_QueryCompleted - done with main try");

				}
				catch (System.Exception ex)
				{
					// A failure while checking the result puts the exception message into the same
					// one-row Message rowset in place of the data.
					e.SetDataSetXml(String.Format(@"<TNTROWSET><TNTROW Message='{0}' /></TNTROWSET>", ex.Message));
				}

				try
				{
					// Storing and converting are guarded separately from the check above, so a
					// failed conversion is only traced and the completion event below is still
					// raised.
					m_xmlDataDocument = e.dataSetXml;
					FinalizeDocument();
				}
				catch(System.Exception exp)
				{
					tr.TraceException(exp);
				}

				// Raised on every completion, whether it carries data, the no-data row or an error
				// row; the constructor's handler runs first and clears m_bRendering.
				if (m_RenderCompleted !=null)
				{
					tr.DebugTrace("queryThread_QueryCompleted - calling OnRenderCompleted");
					m_RenderCompleted(this, new System.EventArgs());
				}
				tr.InfoTrace("XmlReportContainer.queryThread_QueryCompleted - exit");
			}
		}

		/// <summary>
		/// Clears the xmlReport object and any data associated with it from
		/// cache.
		/// </summary> 
		public void ClearCache()
		{
			// The cache key comes from Session.GetCacheItemName, which hashes the session's
			// current ConnectionString together with the query text, so the entry removed is the
			// one for this query under the current connection. A null or empty query skips the
			// cache deletion but still clears the document and container.
			string query = Query;
			if (query != null && query.Length > 0)
			{
				CacheManager.Delete(Session.GetCacheItemName(query));
			}
			m_xmlDataDocument = null;
			m_oContainer = null;
		}


    
		/// <summary>
		/// Converts the xmlDataDocument into a datacontainer.
		/// </summary> 
		public void FinalizeDocument()
		{
			// The document is serialized to an XML string and handed to DataManager with an
			// XML-string converter. Only an OK result replaces Container, and content that is not
			// a DataContainer sets it to null through the as cast. Every exception is swallowed,
			// so a caller such as the completion handler carries on.
			try 
			{
				// If the xmlDataDocument is null, abort.
				if (m_xmlDataDocument == null)
					return;

				if (m_xmlDataDocument != null) 
				{
					using (System.IO.StringWriter stWriter = new System.IO.StringWriter())
					{
						using (XmlTextWriter xtWriter = new XmlTextWriter(stWriter))
						{
							m_xmlDataDocument.WriteTo(xtWriter);
							Result res = DataManager.Execute(new DataConverterXmlString(stWriter.ToString()));
							if (res.IsOK)
							{
								this.Container = res.Content as DataContainer;
							}
							xtWriter.Close();
							stWriter.Close();
						}
					}
				}
			} 
			catch 
			{
			}
		}

		#endregion
	}


	/// <summary>
	/// Contains application-wide properties defined in the ELM Manager
	/// installation, such as server name to which to connect and registered
	/// application information.
	/// </summary> 
	[Guid("9DB77FA4-2464-4984-9945-465BBFB1C430")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class Session : IDisposable
	{
		#region Private members
		/// <summary>
		/// Counts live Session objects across all instances. It is changed only under a lock on the
		/// instance's runtime type and decides when the first session sets up the process and when
		/// the last one stops CacheManager.
		/// </summary>
		private static int s_nSessionsActive = 0;
		private string m_sServer = string.Empty;
		private string m_sConnectionString = string.Empty;
		/// <summary>
		/// The three COM objects here are created on first use by the properties below; clearing a
		/// field makes the next property read recreate it.
		/// </summary>
		private TNTCMNLib.ITNTSession3 m_ITNTSession;
		private TNTRELib.ITNTDatabase3 m_ITNTDatabase;
		private TNTRELib.ITNTDatabaseSQLQuery m_ITNTDatabaseSQLQuery;
		/// <summary>
		/// True while ConnectionString resolves to the primary database token; IsFailoverMode only
		/// consults the failover flag in that case.
		/// </summary>
		private bool m_bIsPrimaryDatabase = true;
		/// <summary>
		/// Stays true unless assigning ITNTSession passes a write-access check.
		/// </summary>
		private bool m_bIsReadOnly = true; // default the session readonly
		/// <summary>
		/// Failover reading from the previous IsFailoverMode call, used to notice the change back
		/// to normal operation.
		/// </summary>
		private bool m_bWasInFailover = false;

		#endregion

		#region Constructors and Finalizers
		/// <summary>
		/// Only the session that raises the count from zero to one enables visual styles (when
		/// AppSettings.IsInMMCProcess is set) and hooks Resolve_AssemblyPaths onto the current
		/// AppDomain's AssemblyResolve event.
		/// </summary>
		public Session()
		{
			lock (this.GetType())
			{
				s_nSessionsActive++;
			if (s_nSessionsActive == 1)
			{
				if (ELM.Common.Utils.AppSettings.IsInMMCProcess)
				{
					System.Windows.Forms.Application.EnableVisualStyles();
				}
					AppDomain currentDomain = AppDomain.CurrentDomain;
					currentDomain.AssemblyResolve += new ResolveEventHandler(Resolve_AssemblyPaths);
				}
			}
		}


		/// <summary>
		/// Dereferences all object and sets unmanaged listeners to null
		/// </summary> 
		public void Dispose()
		{
			// Each Dispose lowers the shared count, and CacheManager is stopped once the count
			// reaches zero or below.
			lock (this.GetType())
			{
				s_nSessionsActive--;
			if (s_nSessionsActive <= 0)
			{
				CacheManager.Stop();
			}
		}
		}
 
		#endregion

		#region Public properties

		/// <summary>
		/// IP or server name of the m_PELVAVIOSession
		/// </summary> 
		[ComVisible(false)]
		[System.Xml.Serialization.XmlIgnore]
		public string Server
		{
			get
			{
				return m_sServer;
			}
			set
			{
				// Changing the server drops all three cached objects so that the next access
				// connects to the new server; assigning the same name keeps them.
				if (value != m_sServer)
				{
					m_ITNTSession = null;
					m_ITNTDatabase = null;
					m_ITNTDatabaseSQLQuery = null;
				}
				m_sServer = value;
			}
		}

		/// <summary>
		/// Gets and Sets the ITNTSession used to connect to the server
		/// </summary> 
		[System.Xml.Serialization.XmlIgnore]
		public TNTCMNLib.ITNTSession3 ITNTSession
		{
			get
			{
				if (m_ITNTSession == null)
			{
				// Created from a SessionConnect for the current Server on first use, and cached
				// until Server changes or null is assigned.
				TNTCMNLib.SessionConnect session = new TNTCMNLib.SessionConnect();
					m_ITNTSession = (TNTCMNLib.ITNTSession3) ((TNTCMNLib.ITNTSessionConnect)session).get_Session(this.Server);
			}
				return m_ITNTSession;
			}
			set
			{
				m_ITNTSession = value;
				// Read-only is assumed first; it becomes false only when CheckAccess for write
				// access returns without throwing, and any exception leaves the session read-only.
				m_bIsReadOnly = true;
				if (m_ITNTSession != null)
			{
				try
				{
						m_ITNTSession.CheckAccess(TNTCMNLib.PELVAVIOAccessEnum.tntaWrite);
					m_bIsReadOnly = false;
				}
				catch
				{
				}
			}
				else
				{
					// Assigning null also drops the database objects, so they are rebuilt from
					// whichever session is used next.
					m_ITNTDatabase = null;
					m_ITNTDatabaseSQLQuery = null;
				}

			}
		}


		/// <summary>
		/// Connection is judged by reading ItemType through the ITNTSession getter, which creates
		/// the session if needed; any exception, including one raised while creating the session,
		/// yields false.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public bool Connected
		{
			get
			{
				try
				{
					// the connection will not have been made yet, so we
					// can only determine whether we've connected by interacting
					// with the database

					int iItemType = this.ITNTSession.ItemType;
					return true;
				}
				catch
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Only consulted while the primary database is in use; otherwise it returns false without
		/// contacting the database. When failover ends, the database is reset through the
		/// ITNTDatabase setter, which also drops the cached SQL query object, so the next
		/// ITNTDatabaseSQLQueryField read rebuilds it for the primary connection.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public bool IsFailoverMode
		{
			get
			{
				bool bRtn = false;
				if (m_bIsPrimaryDatabase)
				{
					bRtn = this.ITNTDatabase.DatabaseFailover==1;
					if (!bRtn && m_bWasInFailover)
					{
						// The database is no longer in failover
						// resetting the database before it will 
						// determine the proper oject MIR
						ITNTDatabase = null;
					}
					m_bWasInFailover = bRtn; 
				}
				return bRtn;
			}
		}

		/// <summary>
		/// Reads the store-unavailable flag from the database on every call, creating the database
		/// object first if needed.
		/// </summary>
		[ComVisible(false)]
		[System.Xml.Serialization.XmlIgnore]
		public bool AreDatabaseStoresUnavailable
		{
			get
			{
				return this.ITNTDatabase.DatabaseStoreUnavailable==1;
			}
		}




		/// <summary>
		/// Gets and Sets the ITNTDatabase used to make queries.
		/// Primary Database is the default
		/// </summary> 
		[ComVisible(false)]
		[System.Xml.Serialization.XmlIgnore]
		public TNTRELib.ITNTDatabase3 ITNTDatabase
		{
			get
			{
				// Fetched once from the session's Database and given DBPROP_CONCURRENTQUERY = true
				// right after creation, so that property is set once per database object. If no
				// database is obtained, null is returned and the next read tries again.
				if (m_ITNTDatabase == null)
				{
					if (this.ITNTSession != null)
					m_ITNTDatabase = (TNTRELib.ITNTDatabase3) this.ITNTSession.Database;
					if (m_ITNTDatabase != null)
					{
						m_ITNTDatabase.set_Property("DBPROP_CONCURRENTQUERY", true);
					}
				}

				return m_ITNTDatabase;
			}
			set
			{
				m_ITNTDatabase = value;
				// Clearing the database also clears the SQL query object built from it.
				if (m_ITNTDatabase == null)
					m_ITNTDatabaseSQLQuery = null;
			}
		}



		/// <summary>
		/// Gets and Sets a ConnectionString to use to make queries
		/// Primary by default
		/// </summary> 
		[System.Xml.Serialization.XmlIgnore]
		public string ConnectionString
		{
			get
			{
				// An empty field means unset: the getter switches to the primary token and marks
				// the primary database, so an empty value stored by the setter reads back as the
				// primary token.
				if (m_sConnectionString == string.Empty)
				{
					m_sConnectionString = "PrimaryDatabaseConnectionString";
					m_bIsPrimaryDatabase = true;
				}
				return m_sConnectionString;
			}
			set
			{
				// A value equal to the session's configured primary connection string counts as
				// primary and is stored as the token. Any other non-empty value marks a secondary
				// database, is stored verbatim and drops the cached SQL query object. The token
				// itself marks primary without dropping that object.
				m_bIsPrimaryDatabase = false;
				// if connectionstring is set to empty, let it go to primary
				if (value.Length > 0)
				{
					if (value != "PrimaryDatabaseConnectionString")
					{
						// if it is in the setting of the PELVAVIOSession, ignore setting
						m_bIsPrimaryDatabase = (value == (string)this.ITNTSession.get_Properties(PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.tntpiPDConnectionString));
						m_ITNTDatabaseSQLQuery = null;
					}
					else
					{
						m_bIsPrimaryDatabase = true;
					}
				}
				if (m_bIsPrimaryDatabase) 
				{
					m_sConnectionString = "PrimaryDatabaseConnectionString";
				}
				else
				{
					m_sConnectionString = value;
				}
			}
		}

		[ComVisible(false)]
		[System.Xml.Serialization.XmlIgnore]
		public string DirectConnectionString
		{
			get
			{
				// Read from the session properties on every call; it is not cached.
				return (string)this.ITNTSession.get_Properties(PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.tntpiPDDirectConnectionString);
			}
		}

		/// <summary>
		/// Gets the ITNTDatabaseSqlQuery object based on the ConnectionString property.
		/// </summary> 
		[System.Xml.Serialization.XmlIgnore]
		public TNTRELib.ITNTDatabaseSQLQuery ITNTDatabaseSQLQueryField
		{
			get
			{
				// Built once and then cached; failover is checked only while the cache is empty.
				// In failover the failover role is used regardless of ConnectionString; otherwise
				// the current ConnectionString, or the primary token, selects the database.
				if (m_ITNTDatabaseSQLQuery == null)
				{
					if (IsFailoverMode)
					{
						// when in FAILOVER mode ignored the database setting
						// and redirect to the secondary database.
						m_ITNTDatabaseSQLQuery = this.ITNTDatabase.get_PELVAVIODatabaseSQLQuery(PELVAVIOConstantsLib.DATABASE_ROLE.ACq_DATABASE_FAILOVER);
					}
					else
					{
						m_ITNTDatabaseSQLQuery = this.ITNTDatabase.get_PELVAVIODatabaseSQLQuery(this.ConnectionString);
					}
				}
				return m_ITNTDatabaseSQLQuery;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public bool IsPrimaryDatabase
		{
			get
			{
				return m_bIsPrimaryDatabase;
			}
		}

		/// <summary>
		/// Gets a new ITNTEncryption object
		/// </summary> 
		public TNTCMNLib.ITNTEncryption GetEncryption()
		{
			// Each call returns a new encryption object; nothing is cached.
			return new TNTCMNLib.PELVAVIOEncryption();
		}


		[ComVisible(false)]
		public TNTCMNLib.ITNTXmlParser2 GetXmlParser()
		{

			// Each call returns a new parser; nothing is cached.
			return new TNTCMNLib.PELVAVIOXmlParser();
		}



		[System.Xml.Serialization.XmlIgnore]
		public bool IsReadOnly
		{
			get
			{
				return m_bIsReadOnly;
			}
		}
		#endregion


		/// <summary>
		/// Gets a new ITNTWizardManager object
		/// </summary> 
		[ComVisible(false)]
		[System.Xml.Serialization.XmlIgnore]
		public TNTWZLib.ITNTWizardManager3 ITNTWizardManager
		{
			// A new wizard manager is created on every read; if creation throws, the error and its
			// stack trace are shown in a message box and null is returned.
			get
			{
				try
				{
					return new TNTWZLib.WizardManager();
				}
				catch (System.Exception ex)
				{
					System.Windows.Forms.MessageBox.Show (String.Format("{0}\r\n{1}",ex.Message, ex.StackTrace), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}

				return null;
			}
		}



		/// <summary>
		/// Convenience method to obtain a unique cache item name for a sql query
		/// </summary> 
		[ComVisible(false)]
		public string GetCacheItemName(string sSQLQuery)
		{
			// Null is treated as an empty query. The key joins the hash codes of the current
			// ConnectionString and the query with "_" and replaces "-" with "$"; for hashes -12
			// and 34 the name is "$12_34". The same query under another connection string gives
			// another key.
			if (sSQLQuery == null)
				return GetCacheItemName("");

			return string.Format("{0}_{1}", ConnectionString.GetHashCode().ToString(), sSQLQuery.GetHashCode().ToString()).Replace("-","$");
		}


		/// <summary>
		/// Edit an item using the ELM Enterprise's wizard.
		/// </summary> 
		[ComVisible(false)]
		public void DoWizardEditItem(TNTCMNLib.ITNTItem pITNTItem)
		{
			try
			{
				// Uses a fresh wizard manager and casts the item to the wizard library's ITNTItem;
				// a failing cast or edit is shown in a message box instead of being thrown.
				TNTWZLib.ITNTWizardManager3 pITNTWizardManager = this.ITNTWizardManager;
				TNTWZLib.ITNTItem pEvent = (TNTWZLib.ITNTItem) pITNTItem;
				if (pITNTWizardManager != null)
				{
					pITNTWizardManager.EditItems(TNTWZLib.WIZARD_MODE.ELM_WIZARD_MODE_EDIT, ref pEvent, 0);
				}
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show (String.Format("{0}\r\n{1}",ex.Message, ex.StackTrace), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}

		}


		/// <summary>
		/// Makes sure the session is using the current database
		/// </summary> 
		[ComVisible(false)]
		public void EnsureSessionUsingCurrentDatabase()
		{
			// Acts only when the session is flagged primary but the stored string is not the
			// primary token; it then restores the token and drops both cached database objects so
			// that they are rebuilt for the primary connection.
			if (m_bIsPrimaryDatabase)
			{
				if (m_sConnectionString != "PrimaryDatabaseConnectionString")
				{
					m_sConnectionString = "PrimaryDatabaseConnectionString";
					m_ITNTDatabaseSQLQuery = null;
					m_ITNTDatabase = null;
				}
			}
		}

		/// <summary>
		/// Returns the ELM product name from the registry
		/// </summary> 
		[System.Security.Permissions.RegistryPermission(System.Security.Permissions.SecurityAction.Assert, Read = "HKEY_LOCAL_MACHINE\\Software\\PELVAVIO Software")]
		[ComVisible(false)]
		public static string ELMProductName()
		{
			// Default title, returned when the registry key is missing or reading fails; failures
			// are traced, not thrown.
			string sELMProductName = "ELM Enterprise Manager";
			Microsoft.Win32.RegistryKey rKey = null;

			try
			{
				rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\PELVAVIO Software", false);
				if (rKey != null) 
				{
					sELMProductName = rKey.GetValue("ELM Manager Title").ToString();
				}
			}
			catch (Exception exp) 
			{
				using(CalbeNia.ELM.PELVAVIOTrace tr=new CalbeNia.ELM.PELVAVIOTrace("ELM.Common.Session","ELMProductName"))
				{
					tr.TraceException(exp);
				}
			}
			return sELMProductName;
		}

		private static System.Reflection.Assembly Resolve_AssemblyPaths(object sender, ResolveEventArgs args)
		{
			// Probes for "<simple assembly name>.dll" relative to the directory of
			// PELVAVIO.Utils.IO.Paths.Executing: that directory, ..\ThirdParty, ..\..\ThirdParty,
			// a named subfolder of it, .\ThirdParty and .\bin. Each later candidate is tried only
			// when the earlier one is missing, so the list holds exactly the paths checked. A
			// request for "Foo, Version=..." looks first for Foo.dll in that directory.
			string currentPath = System.IO.Path.GetDirectoryName(PELVAVIO.Utils.IO.Paths.Executing);
			currentPath += @"\";
			System.Collections.Generic.List<string> paths = new System.Collections.Generic.List<string>();

			string thispath = System.IO.Path.Combine(currentPath, new System.Reflection.AssemblyName(args.Name).Name + ".dll");
			paths.Add(thispath);

			if (!System.IO.File.Exists(thispath))
			{
				thispath = System.IO.Path.Combine(currentPath + @"..\ThirdParty\", new System.Reflection.AssemblyName(args.Name).Name + ".dll");
				paths.Add(thispath);
			}

			if (!System.IO.File.Exists(thispath))
			{
				thispath = System.IO.Path.Combine(currentPath + @"..\..\ThirdParty\", new System.Reflection.AssemblyName(args.Name).Name + ".dll");
				paths.Add(thispath);
			}

			if (!System.IO.File.Exists(thispath))
			{
				thispath = System.IO.Path.Combine(currentPath + @"..\..\ThirdParty\DevExpress\", new System.Reflection.AssemblyName(args.Name).Name + ".dll");
				paths.Add(thispath);
			}

			if (!System.IO.File.Exists(thispath))
			{
				thispath = System.IO.Path.Combine(currentPath + @".\ThirdParty\", new System.Reflection.AssemblyName(args.Name).Name + ".dll");
				paths.Add(thispath);
			}

			if (!System.IO.File.Exists(thispath))
			{
				thispath = System.IO.Path.Combine(currentPath + @".\bin\", new System.Reflection.AssemblyName(args.Name).Name + ".dll");
				paths.Add(thispath);
			}

			// When no candidate exists, every checked path is traced as a warning and null is
			// returned, leaving the runtime to report the load failure.
			if (!System.IO.File.Exists(thispath))
			{
				using(CalbeNia.ELM.PELVAVIOTrace tr=new CalbeNia.ELM.PELVAVIOTrace("Session","Resolve_AssemblyPaths"))
				{
					tr.WarningTrace(string.Format("Could not find {0} in {1}",args.Name,currentPath));
					foreach (string path in paths)
					{
						tr.WarningTrace(string.Format("Checked path: {0}",path));
					}

				}

				return null;
			}

			// Loads the first candidate file that exists.
			return System.Reflection.Assembly.LoadFrom(thispath);
		}	

	}


}

namespace ELM.Common.Database
{
	/// <summary>
	/// Controller helper functions
	/// </summary> 
    using System.Data;
    using System.Globalization;
    /// <summary>
    /// Static helpers shared by report code: guarded cell reads from DataTable and DataRow,
    /// conversion of rowset XML into typed DataSets, query checking and costing, quote doubling and
    /// direct query execution.
    /// </summary>
    public class Utils
	{
        #region Private members
        /// <summary>
        /// message to display when nothing to report
        /// </summary> 
        public const string CONST_STRING_NO_DATA_TO_REPORT = "No data to report.";
        #endregion

        #region public methods
        
        /// <summary>
        /// Returns a column value from the specified row
        /// </summary> 
        public static bool GetColumnValueFromSpecificRow(DataTable dtDataTable, int iRowIndex, string sColumnName, ref object oColumnValue)
        {
            // The guards return false for a negative row index, a null table, or a table without
            // columns or rows. An index past the last row throws inside the try and also yields
            // false. On false, oColumnValue keeps whatever value was passed in.
            if (iRowIndex < 0)
            {
                return false;
            }
            if (dtDataTable == null)
            {
                return false;
            }
            if (dtDataTable.Columns.Count < 1)
            {
                return false;
            }
            if (dtDataTable.Rows.Count < 1)
            {
                return false;
            }
            bool bReturn = true;
            try
            {
                DataRow drDataRow = null;
                if (bReturn == true)
                {
                    drDataRow = dtDataTable.Rows[iRowIndex];
                }

                if (drDataRow == null)
                {
                    bReturn = false;
                }

                if (bReturn == true)
                {
                    bReturn = GetColumnValueFromSpecificRow(drDataRow, sColumnName, ref oColumnValue);
                }
            }
            catch
            {
                bReturn = false;
            }
            return bReturn;
        }
        
        
        /// <summary>
        /// Returns a column value from the row
        /// </summary> 
        public static bool GetColumnValueFromSpecificRow(DataTable dtDataTable, int iRowIndex, int iColumnIndex, ref object oColumnValue)
        {
            // Converts the column index to that column's name and delegates to the name overload.
            // Negative indexes and indexes at or past Columns.Count return false before any
            // lookup; with 3 columns, index 3 returns false.
            if (iColumnIndex < 0)
            {
                return false;
            }
            if (dtDataTable == null)
            {
                return false;
            }
            if (dtDataTable.Columns.Count < 1)
            {
                return false;
            }
            if (dtDataTable.Columns.Count <= iColumnIndex)
            {
                return false;
            }
            return GetColumnValueFromSpecificRow(dtDataTable, iRowIndex, dtDataTable.Columns[iColumnIndex].ColumnName, ref oColumnValue);
        }
        
        /// <summary>
        /// Return column value from specified row
        /// </summary> 
        public static bool GetColumnValueFromSpecificRow(DataRow drDataRow, string sColumnName, ref object oColumnValue)
        {
            // Validates the name and the row, then looks up the column's ordinal and reads
            // ItemArray at that position. Empty or whitespace strings and null count as missing
            // and return false without touching oColumnValue; a DBNull value is neither a string
            // nor null, so it is returned with true.
            if (sColumnName == null)
            {
                return false;
            }
            if (sColumnName.Trim() == string.Empty)
            {
                return false;
            }
            if (drDataRow.Table == null)
            {
                return false;
            }
            if (drDataRow.ItemArray.Length < 1)
            {
                return false;
            }
            if (drDataRow.Table.Columns.Contains(sColumnName) == false)
            {
                return false;
            }
            bool bReturn = true;
            try
            {
                int iColumnIndex = -1;
                if (bReturn == true)
                {
                    iColumnIndex = drDataRow.Table.Columns[sColumnName].Ordinal;
                }
                if (iColumnIndex < 0)
                {
                    bReturn = false;
                }
                object oColumnValueLocal = null;
                if (bReturn == true)
                {
                    oColumnValueLocal = drDataRow.ItemArray[iColumnIndex];
                }
                if (oColumnValueLocal is string)
                {
                    string sColumnValueLocal = oColumnValueLocal as string;
                    if (sColumnValueLocal.Trim() == string.Empty)
                    {
                        bReturn = false;
                    }
                }
                else if (oColumnValueLocal == null)
                {
                    bReturn = false;
                }
                if (bReturn == true)
                {
                    oColumnValue = oColumnValueLocal;
                }
            }
            catch
            {
                bReturn = false;
            }
            return bReturn;
        }
        
        
        /// <summary>
        /// Transforms PELVAVIO specific xml to a dataset
        /// </summary> 
        public static bool TransformTNTXMLtoDataSet(ref string sXml, string sColumnInfo, ref DataSet dsDataSet)
        {
            // Parses the XML into a new DataSet. When sColumnInfo is given and its ";"-separated
            // entry count matches the first table's column count, that table is rebuilt with names
            // and types taken from the entries. Empty XML or any exception returns false, and
            // exceptions are traced.
            if (sXml.Trim() == string.Empty)
            {
                return false;
            }
            bool bReturn = true;
            System.IO.StringReader srStringReader = null;
            try
            {
                dsDataSet = new DataSet();
                // The XML is read under en-US; afterwards Locale becomes the current culture,
                // which governs later comparisons in the DataSet.
                dsDataSet.Locale = new CultureInfo("en-Us");
                using (srStringReader = new System.IO.StringReader(sXml))
                {
                    dsDataSet.ReadXml(srStringReader);
                    dsDataSet.Locale = CultureInfo.CurrentCulture;

                    // The pdquery is reading data per rows but does not return column names
                    if (sColumnInfo != null && sColumnInfo != string.Empty && dsDataSet.Tables.Count > 0)
                    {
                        // Entries are matched to columns by position, so a count mismatch leaves
                        // the table exactly as read. "PDName:3;PELVAVIOCount:1" has two entries
                        // and applies only to a two-column table.
                        if (dsDataSet.Tables[0].Columns.Count == sColumnInfo.Split(';').Length)
                        {
                            // A column that holds rows keeps its type: name and type the columns of an empty copy, then bring the rows in.
                            DataTable dtRows = dsDataSet.Tables[0];
                            DataTable dtTyped = dtRows.Clone();
                            string[] columns = sColumnInfo.Split(';');
                            for (int i = 0; i < columns.Length; i++)
                            {
                                // Each entry is "name:typecode", and an entry without a colon
                                // keeps that column's cloned name and type. A "PELVAVIO" prefix (8
                                // characters) and then a "PD" prefix are stripped, so
                                // "PELVAVIOPDCount" becomes "Count" and "PDName" becomes "Name".
                                string[] colinfos = columns[i].Split(':');
                                if (colinfos.Length >= 2)
                                {
                                    string sColumnName = colinfos[0];
                                    if (sColumnName.StartsWith("PELVAVIO"))
                                    {
                                        sColumnName = sColumnName.Substring(8);
                                    }
                                    if (sColumnName.StartsWith("PD"))
                                    {
                                        sColumnName = sColumnName.Substring(2);
                                    }
                                    DataColumn dataColumn = dtTyped.Columns[i];
                                    dataColumn.ColumnName = sColumnName;
                                    // Type codes: "1" gives int, "2" double and "4" bool; "3" and
                                    // any other code give string.
                                    switch (colinfos[1])
                                    {
                                        case "1":
                                            dataColumn.DataType = typeof(int);
                                            break;
                                        case "2":
                                            dataColumn.DataType = typeof(double);
                                            break;
                                        case "3":
                                            dataColumn.DataType = typeof(string);
                                            break;
                                        case "4":
                                            dataColumn.DataType = typeof(bool);
                                            break;
                                        default:
                                            dataColumn.DataType = typeof(string);
                                            break;
                                    }
                                }
                            }
                            foreach (DataRow drRow in dtRows.Rows)
                            {
                                object[] values = drRow.ItemArray;
                                for (int i = 0; i < values.Length; i++)
                                {
                                    // Rows are copied by position. Empty strings in non-string
                                    // columns become DBNull, because "" cannot be converted to
                                    // int, double or bool when the row is added; ["abc", ""] into
                                    // (string, int) is added as ["abc", DBNull].
                                    if (dtTyped.Columns[i].DataType != typeof(string) && values[i] as string == string.Empty)
                                        values[i] = DBNull.Value;
                                }
                                dtTyped.Rows.Add(values);
                            }
                            // The original table is removed before the copy is added, because the
                            // copy keeps the same table name and the collection rejects duplicate
                            // names. The typed table ends up last in Tables, which is index 0 when
                            // the set has one table.
                            dsDataSet.Tables.Remove(dtRows);
                            dsDataSet.Tables.Add(dtTyped);
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                bReturn = false;
                using (CalbeNia.ELM.PELVAVIOTrace tr = new CalbeNia.ELM.PELVAVIOTrace("ELM.Common.Database.Utils", "TransformTNTXMLtoDataSet"))
                {
                    tr.TraceException(exp);
                }
            }
            if (srStringReader != null)
            {
                srStringReader.Close();
            }
            return bReturn;
        }
        
        
        /// <summary>
        /// Checks whether the information passed in corresponds to a valid query in the current database
        /// Checks that it can be performed.
        /// </summary> 
        public static bool IsSQLQueryValid(Session sSession, string sSQLQuery, out string sSQLErrorMessage)
        {
            // Checks a query by asking the current SQL query object for its performance plan. The
            // runtime placeholders are swapped for a TOP 100 clause and the always-true condition
            // ( 1 = 1 ) so that the text can be evaluated. An empty reply or an exception yields
            // false with a message; a null session or blank query yields false with an empty
            // message.
            sSQLErrorMessage = string.Empty;
            if (sSession == null)
            {
                return false;
            }
            if (sSQLQuery.Trim() == string.Empty)
            {
                return false;
            }
            bool bReturn = true;
            try
            {
                string sXml = string.Empty;

                // Remove clauses which are replaced at runtime (in the query wizard)
                sSQLQuery = sSQLQuery.Replace("PELVAVIO_TOP_CLAUSE", " TOP 100 ");
                sSQLQuery = sSQLQuery.Replace("PELVAVIO_EVENT_COMPUTER_WHERE_CLAUSE", "( 1 = 1 )");
                sSQLQuery = sSQLQuery.Replace("PELVAVIO_EVENT_COMPUTERNAME_WHERE_CLAUSE", "( 1 = 1 )");
                sSQLQuery = sSQLQuery.Replace("PELVAVIO_PERF_COMPUTER_WHERE_CLAUSE", "( 1 = 1 )");

                if (bReturn == true)
                {
                    sXml = ((string)sSession.ITNTDatabaseSQLQueryField.get_QueryPerformance(sSQLQuery)).ToString();
                }
                if (sXml.Trim() == string.Empty)
                {
                    sSQLErrorMessage = "Nothing was returned from the parser.";
                    bReturn = false;
                }
            }
            catch (System.Exception exp)
            {
                bReturn = false;
                using (CalbeNia.ELM.PELVAVIOTrace tr = new CalbeNia.ELM.PELVAVIOTrace("ELM.Common.Database.Utils", "IsSQLQueryValid"))
                {
                    tr.TraceException(exp);
                }
                sSQLErrorMessage = exp.Message;
            }
            return bReturn;
        }
        
        /// <summary>
        /// Gets information about the performance of a query
        /// </summary> 
        public static bool GetPerformanceMeasurement(string sSQLQuery, Session sSession, out double dbResult, out System.Xml.XmlDocument xmlPerfDocument, out string sSQLErrorMessage)
        {
            // Outputs start as 0.0, an empty document and no message; the TOP placeholder is
            // replaced before the plan is requested.
            dbResult = 0.0;
            xmlPerfDocument = new System.Xml.XmlDocument();
            sSQLErrorMessage = string.Empty;
            if (sSQLQuery.Trim() == string.Empty)
            {
                sSQLErrorMessage = "The SQL query is empty.";
                return false;
            }
            if (sSession == null)
            {
                sSQLErrorMessage = "There is no connection to the database.";
                return false;
            }
            bool bReturn = true;
            try
            {
                string sXml = string.Empty;

                // Remove clauses which are replaced at runtime (in the query wizard)
                sSQLQuery = sSQLQuery.Replace("PELVAVIO_TOP_CLAUSE", " TOP 100 ");

                if (bReturn == true)
                {
                    sXml = ((string)sSession.ITNTDatabaseSQLQueryField.get_QueryPerformance(sSQLQuery)).ToString();
                }
                if (sXml.Trim() == string.Empty)
                {
                    bReturn = false;
                    sSQLErrorMessage = "get_QueryPerformance returns nothing.";
                }
                if (bReturn == true)
                {
                    xmlPerfDocument.LoadXml(sXml);
                    // The cost is the TotalSubtreeCost attribute of the first TNTROW, parsed with
                    // the invariant culture, so "0.0328" is 0.0328 under any locale. An empty
                    // attribute gives 0.0; a plan without any TNTROW keeps 0.0 and still returns
                    // true. A row missing the attribute throws, which the catch turns into -1.0, a
                    // null document and false.
                    System.Xml.XmlNode xnPerfMeasure = xmlPerfDocument.SelectSingleNode("//TNTROW");
                    string sPerfResult = null;
                    if (xnPerfMeasure != null)
                    {
                        sPerfResult = xnPerfMeasure.Attributes["TotalSubtreeCost"].Value;
                    }
                    if (sPerfResult != null)
                    {
                        dbResult = (sPerfResult.Length == 0) ? 0.0 : double.Parse(sPerfResult, CultureInfo.InvariantCulture);
                    }
                    xnPerfMeasure = null;
                }
            }
            catch (System.Exception exp)
            {
                bReturn = false;
                using (CalbeNia.ELM.PELVAVIOTrace tr = new CalbeNia.ELM.PELVAVIOTrace("ELM.Common.Database.Utils", "Performance_Measurement"))
                {
                    tr.TraceException(exp);
                }
                sSQLErrorMessage = exp.Message;
                xmlPerfDocument = null;
                dbResult = -1.0;
            }
            // Every false result returns a null document, including the empty-reply case that
            // never reached the catch.
            if (!bReturn)
            {
                xmlPerfDocument = null;
            }
            return bReturn;
        }
        
        /// <summary>
        /// Basic method to clean a string querie for the database
        /// </summary> 
        public static string CleanStringForDatabase(string sDirtyString)
        {
            // Doubles each single quote so that the text can sit inside a quoted SQL literal: it's
            // becomes it''s. All other characters pass unchanged.
            sDirtyString = sDirtyString.Replace("'", "''");
            return sDirtyString;
        }

        /// <summary>
        /// This function is a bit different from 
        /// the IsFailoverMode of the session. Since this function is called as needed sometimes,
        /// it does not keep track of the "WasInFailover". If needed, this can be added to the 
        /// parameters.
        /// </summary> 
        public static bool IsInFailOver(TNTRELib.ITNTDatabase3 pITNTDatabase3)
        {
            // A null database counts as not in failover; any flag value other than 1 also returns
            // false.
            if (pITNTDatabase3 == null)
            {
                return false;
            }
            return (pITNTDatabase3.DatabaseFailover == 1);
        }

        /// <summary>
        /// Returns whether the database stores are unavailable
        /// </summary> 
        public static bool ArePrimaryAndFailoverUnavailable(TNTRELib.ITNTDatabase3 pITNTDatabase3)
        {
            // A null database reports the stores as available.
            if (pITNTDatabase3 == null)
            {
                return false;
            }
            return (pITNTDatabase3.DatabaseStoreUnavailable == 1);
        }


        /// <summary>
        /// Returns the xml of a query execution
        /// </summary> 
        public static bool ExecuteQuery(TNTRELib.ITNTDatabase3 pITNTDatabase3, string sSQLQuery, out string sXml, out long nRecordCount)
        {
            // Outputs default to empty XML and a record count of -1, and keep those values when
            // the database is null or execution throws.
            sXml = string.Empty;
            nRecordCount = -1L;
            if (pITNTDatabase3 == null)
            {
                return false;
            }
            bool bReturn = true;
            try
            {
                // Setting the query, executing it and reading XML and RecordsRead all go through
                // properties of the one database object, so they run under a lock on it; another
                // caller locking the same object cannot change SQLQuery between Execute and the
                // reads.
                lock (pITNTDatabase3)
                {
                    pITNTDatabase3.SQLQuery = sSQLQuery;
                    pITNTDatabase3.Execute();
                    sXml = pITNTDatabase3.XML;
                    nRecordCount = pITNTDatabase3.RecordsRead;
                }
            }
            catch (System.Exception exp)
            {
                bReturn = false;
                using (CalbeNia.ELM.PELVAVIOTrace tr = new CalbeNia.ELM.PELVAVIOTrace("ELM.Common.Database.Utils", "ExecuteQuery"))
                {
                    tr.TraceException(exp);
                }
            }
            return bReturn;
        }
        #endregion    

    }
}
namespace ELM.Common.Database
{

	/// <summary>
	/// Delegate for thread-safe query completion
	/// </summary> 
	public delegate void QueryCompleteEventHandler( object sender, QueryEventArgs e);



	/// <summary>
	/// Predefined date ranges.
	/// </summary> 
	public enum PELVAVIODateRange
	{
		/// <summary>
		/// Values count up from 0 in declaration order, so Today is 1 and ByLast24HourPeriods is
		/// 16; inserting a member renumbers every member after it.
		/// </summary>
		NoChange = 0,
		Today,
		Yesterday,
		ThisWeek,
		ThisMonth,
		ThisQuarter,
		ThisYear,
		LastWeek,
		LastMonth,
		LastQuarter,
		LastYear,
		LastHour,
		LastTwoHours,
		Last6Months,
		LastSSDYear,
		ByYearMonthDay,
		ByLast24HourPeriods
	}

}
