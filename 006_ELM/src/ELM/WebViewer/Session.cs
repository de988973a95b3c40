/*
 * Opens a connection to the ELM server through COM. It first checks a registry flag for a stopped
 * service, then creates the SessionConnect object, obtains and connects the session, resolves the
 * database connection string and builds a DataManager. After that it reads the agent category
 * collection to confirm that the session works. whileExecutingFunction records the current step so
 * that a wrapped exception names it. Dispose disconnects and releases the COM session, disposes
 * the DataManager and cleans the report cache.
 */
using System;
using CalbeNia.ELM;
using TNTWZLib;
using ELM.WebViewer.Utilities;
using Microsoft.Win32;
using CalbeNia;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer
{
	/// <summary>
	/// Provides communications with the ELM Server
	/// </summary>
	public class Session : IDisposable
	{
		/// <summary>
		/// Null after a failed first connection stage or after Dispose.
		/// </summary>
		private ITNTSession3 m_ITNTSession3 = null;
		public Data.DataManager DataManager;

		#region constructors
		public Session()
		{
			Initialize(null);
		}

		public Session(System.Web.HttpRequest httpRequest)
		{
			Initialize(httpRequest);
		}
		#endregion

		private void Initialize(System.Web.HttpRequest httpRequest)
		{
			string whileExecutingFunction = "";

			try
			{
				TNTCMNLib.ITNTSessionConnect pConnector = null;

				//For ELM services normal start and stop test
				if (this.ServerNormalShutdown )
					throw new ApplicationException("ELM Server service was stopped.");

				// Create
				whileExecutingFunction = "NormalShutdown";	
				System.Type theType = typeof(TNTCMNLib.SessionConnect);
				pConnector = (TNTCMNLib.ITNTSessionConnect)System.Activator.CreateInstance(theType);

				// QI
				whileExecutingFunction = "(TNTWZLib.ITNTSession)pConnector";
				// The cast throws if the returned session does not implement ITNTSession3.
				m_ITNTSession3 = (ITNTSession3)pConnector.get_Session("");

				// Connect
				whileExecutingFunction = "session.Connect()";
				m_ITNTSession3.connect("");

				//Get connection string - login database selection
				whileExecutingFunction = "httpRequest.QueryString";
				string strDBId = null;
				// The ServerAndDatabase query value chooses the connection id. An absent or empty
				// value, or the parameterless constructor, falls back to
				// "PrimaryDatabaseConnectionString".
				if(httpRequest != null)
					strDBId = httpRequest.QueryString["ServerAndDatabase"];
				
				if(strDBId == null || strDBId.Length == 0)
					strDBId = "PrimaryDatabaseConnectionString";

				whileExecutingFunction = "get_DatabaseConnectionString";
				String sConnect = m_ITNTSession3.get_DatabaseConnectionString(strDBId);

				// Create DataManager
				whileExecutingFunction = "DataManager";
				DataManager = new Data.DataManager(sConnect, m_ITNTSession3);

			}
			catch (Exception e)
			{
				// Only clears the field. The session is neither disconnected nor released on this
				// path.
				m_ITNTSession3 = null;
				throw new Exception(string.Format("Unable to connect to ELM Server on 'TNTSVR.SessionConnect' progid. {0}\n",whileExecutingFunction), e);
			}

			ITNTItemCollection AgentsCollection = null;
			try
			{
				// The collection is read only to test the connection and is released straight
				// away. Only a failure here matters.
				AgentsCollection = m_ITNTSession3.AgentCategoryCollection;
				if ( AgentsCollection != null )
					if (System.Runtime.InteropServices.Marshal.IsComObject(AgentsCollection)) System.Runtime.InteropServices.Marshal.ReleaseComObject(AgentsCollection);
			}
			catch (Exception e)
			{
				// On failure, the session is disconnected and released, and the wrapped message
				// carries the last step label, "DataManager".
				m_ITNTSession3.Disconnect();
				if (System.Runtime.InteropServices.Marshal.IsComObject(m_ITNTSession3)) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ITNTSession3);
				throw new Exception(string.Format("Unable to connect to ELM Server on 'TNTSVR.SessionConnect' progid. {0}\n",whileExecutingFunction), e);
			}
		}

		public ITNTSession3 PELVAVIOSession
		{
			get { return this.m_ITNTSession3; }
		}

		
		#region IDisposable Members
		public void Dispose()
		{
            // All steps share one try block, so an exception in an early step skips the later ones
            // and is then discarded.
            try
            {
                if (m_ITNTSession3 != null)
                    m_ITNTSession3.Disconnect();

                if (m_ITNTSession3 != null)
                    if (System.Runtime.InteropServices.Marshal.IsComObject(m_ITNTSession3)) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ITNTSession3);
                m_ITNTSession3 = null;

                if (DataManager != null)
                    DataManager.Dispose();
                DataManager = null;

				//To clean the reports directory.
				Data.CacheManager.Clean();
			}
			catch
			{
			}
		}

		#endregion



		#region TNTSVR Status


		private bool ServerNormalShutdown
		{
			get 
			{
				// True makes Initialize refuse to connect. It stays true when the registry key is
				// missing or when any step throws.
				bool shutdownFlag = true;
				using( PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(),"ServerNormalShutdown") )
				{
					RegistryKey productKey = null;
					try
					{
						RegistryKey RootKey = Registry.LocalMachine;
						trace.DebugTrace("ServerNormalShutdown: Getting product code from AppSettings");
						string productCode = AppSettings.Value["ELMProductCode"];

						string programName = "ELM Enterprise Manager";
						// Any product code not starting with ELM, EPM or EVM keeps the Enterprise
						// Manager name. A missing code throws and is caught below.
						if ( productCode.StartsWith("ELM") ) programName = "ELM Log Manager";
						else if ( productCode.StartsWith("EPM") ) programName = "ELM Performance Manager";
						else if ( productCode.StartsWith("EVM") ) programName = "ELM Event Log Monitor";
						System.Version ver = System.Reflection.Assembly.GetExecutingAssembly().GetName(false).Version;
						string majorVersion = ver.Major.ToString();
						string minorVersion = ver.Minor.ToString();

						// The key path uses the major and minor version of the executing assembly,
						// formatted as Major.Minor.
						string registrypath = string.Format(@"Software\PELVAVIO Software\{0}\{1}.{2}\Settings", programName, majorVersion, minorVersion);
						trace.DebugTrace(string.Format("Product code {0}, program id {1}, \r\n Reg Key {2}", productCode, programName, registrypath));

						productKey = RootKey.OpenSubKey( registrypath );
						if ( productKey != null )
						{
							trace.DebugTrace("Got reg key, checking registry");
							// A key with no NormalShutdown value reads as false, which allows the
							// connection.
							shutdownFlag = Convert.ToBoolean(productKey.GetValue("NormalShutdown",false));
							trace.DebugTrace(string.Format("Reg key returns normal shutdown {0}", shutdownFlag.ToString()));
						}
						else
							trace.DebugTrace("NULL reg key, assuming normal shutdown");
					}
					catch(Exception err)
					{
						trace.TraceException(err);
						shutdownFlag = true;
					}
				}

				return shutdownFlag;
			}

		}


		#endregion
	}
}
