using System;
using System.Collections;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Principal;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using TNTCMNLib;

using CalbeNia.ELM;

namespace ELM.AdvisorLibrary
{
	[Serializable, ComVisible(false)]
	public class Server : ISerializable, IDisposable
	{
		private static TimeSpan s_timeSpanVerifyConnection = new TimeSpan(0, 0, 0, 30);
		private static TimeSpan s_timeSpanRetryConnect = new TimeSpan(0, 0, 5, 0);
		private static string s_sELMProductName;

		private ITNTSession2 m_session;
		private string m_sName = "";
		private string m_sConnectAsUser = "";
		private DateTime m_dtLastConnectionAttempt = DateTime.Now - s_timeSpanRetryConnect - s_timeSpanRetryConnect;
		private DateTime m_dtLastGetNormalShutdownAttempt = DateTime.Now - s_timeSpanRetryConnect - s_timeSpanRetryConnect;
		private ELMAdvisorAdviseSink m_ELMAdvisorAdviseSink;

		private bool m_bLastNormalShutdown = true;

		private ServerState m_state = ServerState.Disconnected;

		readonly ConnectEventsCollection m_connectEvents;

		public Server(string sServerName)
		{
			if (sServerName.Length == 0)
			{
				throw new ApplicationException("Server address not specified.");
			}
			m_sName = sServerName.ToUpper();
			m_connectEvents = new ConnectEventsCollection();
		}

		public virtual void Dispose()
		{
			// dispose of the session
			Disconnect(false);
		}


		#region ISerializable Members
		protected Server(SerializationInfo info, StreamingContext context)
		{
			m_sName = info.GetString("m_sName");
			try
			{
				m_connectEvents = (ConnectEventsCollection)info.GetValue("m_connectEvents", typeof(ConnectEventsCollection));
			}
			catch
			{
				// dont care if we can not get the events
				m_connectEvents = new ConnectEventsCollection();
			}
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_sName", m_sName);
			info.AddValue("m_connectEvents", m_connectEvents, m_connectEvents.GetType());
		}
		#endregion

		#region Convience properties
		public static string ELMProductName
		{
			get { return s_sELMProductName; }
			set { s_sELMProductName = value; }
		}
		public string Name
		{
			get { return m_sName; }
		}
		public bool IsConnected
		{
			get 
			{
				// TNTCMN::TNTCN_Session::Enabled does not use RPC, so it will not fail if the server
				// dropped the connection.

				if (m_session == null) {
					return false;
				}

				try
				{
					int nEnabled = m_session.Enabled;
					if (nEnabled != 0)
					{
						return true;
					}
					else
					{
						throw new COMException("Server dropped the connection");
					}

				}
				catch (Exception ex)
				{
					// if an exception occured, then we must have lost the connection
					m_connectEvents.Add("The connection to the server was lost.", ex);
					Disconnect(false);
				}
				return false;
			}
		}
		public int NumMessagesDropped
		{
			get
			{
				if (m_ELMAdvisorAdviseSink == null)
				{
					return 0;
				}
				else
				{
					return m_ELMAdvisorAdviseSink.NumMessagesDropped;
				}
			}
		}

		public Queue QueuedDesktopNotifications
		{
			get 
			{
				if (m_ELMAdvisorAdviseSink == null)
				{
					return new Queue();
				}
				else
				{
					return m_ELMAdvisorAdviseSink.QueuedDesktopNotifications;
				}
			}
		}
		public ConnectEventsCollection ConnectEvents
		{
			get	{ return m_connectEvents; }
		}
		public ServerState State
		{
			get	{ return m_state; }
		}
		#endregion

		#region Connect
		public void Connect(bool bForceConnect)
		{
			using (PELVAVIOTrace pelvavioTrace = new PELVAVIOTrace(GetType(), "Connect"))
			{
				if (m_session != null)
				{
					// Only verify the connection every 30 seconds
					//
					if (!bForceConnect	&& (DateTime.Now - m_dtLastConnectionAttempt < s_timeSpanVerifyConnection))
					{
						// don't know if we are connected, but don't want to check to often
						return;
					}
					try
					{
						// Remember the last time we tried to connect
						m_dtLastConnectionAttempt = DateTime.Now;
						

						// Check to see if we are already connected
						//
						if (IsConnected)
						{
							// we are already connected, and there is nothing to do.
							return;
						}
					}
					catch(Exception ex)
					{
						// if an exception occured, then we must have lost the connection
						m_connectEvents.Add("The connection to the server was lost.", ex);
						Disconnect(false);

						// if this was a user initiated reconnect (i.e. not a polling thread) then
						// we need to throw the exception so the last exception seen will be 
						// the underlying problem.

						if (bForceConnect)
						{
							// we are done, throw the error.
							m_state = ServerState.Error;
							throw ex;
						}
					}
				}

				if (!bForceConnect)
				{
					// Only attempt to reconnect every five minutes if we are disconnected
					//
					if (DateTime.Now - m_dtLastConnectionAttempt < s_timeSpanRetryConnect || GetServerNormalShutdown())
					{
						// we still haven't waited long enough since we last tried to connect
						// by calling IsConnected or GetNormalShutdown we will have taken long enough.
						return;
					}
				}

				try
				{
					pelvavioTrace.DebugTrace("Trying to connect to remote object.");

					// Remember when we started attempting to connect
					//
					m_dtLastConnectionAttempt = DateTime.Now;

					// if the machine doesn't exist, dont wait around for COM to timeout
					Ping machinePinger = new Ping();
					PingReply reply = machinePinger.Send(m_sName);
					if (reply.Status != IPStatus.Success) {
						pelvavioTrace.DebugTrace(string.Format("Ping failed ({0}), not connecting", reply.Status.ToString()));
						return;
					}

					// The stand-in server's class stands for the ProgID TNTCMN.SessionConnect
					//
					Type t = typeof(TNTCMNLib.SessionConnect);

					// Create instance and return it cast for the ITNTSessionConnect 
					// interface
					//

					ITNTSessionConnect sessionConnect = (ITNTSessionConnect)Activator.CreateInstance(t);
					pelvavioTrace.DebugTrace("Successfully created a SessionConnect object");
					

					// Connect to remote machine
					//
					m_session = (ITNTSession2)sessionConnect.get_Session(m_sName);
					pelvavioTrace.DebugTrace("Successfully connected m_session to " + m_sName);
					

					// Store the name of the user that we are connecting as to be
					// used when we unadvise
					//
					m_sConnectAsUser = WindowsIdentity.GetCurrent().Name;


					// Create an instance of the ELMAdvisorAdviseSink to get data on
					//
					m_ELMAdvisorAdviseSink = new ELMAdvisorAdviseSink(m_sName);
					pelvavioTrace.DebugTrace("Successfully created advise sink for " + m_sName);
					

					// Advise the machine that we want to get events
					//
					m_session.ELMAdvisorAdvise(m_ELMAdvisorAdviseSink, m_sConnectAsUser);
					pelvavioTrace.DebugTrace("Successfully hooked up advise sink for " + m_sName);


					// if we have gotten this far it means that we successfully connected.
					// Record that event as well.

					m_connectEvents.Add("The connection to the server was established successfully.");
					m_state = ServerState.Connected;
				}
				catch (COMException ce)
				{
					pelvavioTrace.ErrorTrace("Could not connect to " + m_sName + ". Verify the server name.");
					pelvavioTrace.TraceException(ce);
					m_state = ServerState.Error;
					m_connectEvents.Add("COM Exception unable to connect to the server. Please verify the server name is correct.", ce);
					Disconnect(false);
				}
				catch (Exception ex)
				{
					pelvavioTrace.TraceException(ex);
					m_state = ServerState.Error;
					m_connectEvents.Add("Exception unable to connect to the server.", ex);
					Disconnect(false);
					throw ex;
				}
			}
		}
		public void Connect()
		{
			Connect(false);
		}
		#endregion

		#region Disconnect
		public void Disconnect(bool bRecordEvent)
		{
			if (m_session != null)
			{
				try
				{
					try
					{
						// this may fail if the connection has been lost,
						// however we want to clean up the object as soon
						// as possible to prevent memory leaks
						m_session.ELMAdvisorUnadvise(m_ELMAdvisorAdviseSink, m_sConnectAsUser);
						
						m_ELMAdvisorAdviseSink.Dispose();
					}
					catch
					{
						// do nothing because we will need to disconnect, even if this fails
					}
				}
				finally
				{
					m_ELMAdvisorAdviseSink = null;
					m_session = null;
					if (m_state != ServerState.Error)
					{
						// don't change the state if there was an error.  This
						// preserves the error state.
						m_state = ServerState.Disconnected;
					}
					if (bRecordEvent)
					{
						// record the message when there was a problem, not when there isn't :)
						m_connectEvents.Add("The connection to the server was terminated.");
					}
				}
			}
		}

		[RegistryPermissionAttribute(SecurityAction.Assert, Read="HKEY_LOCAL_MACHINE\\Software\\PELVAVIO Software")]
		private bool GetServerNormalShutdown()
		{
			// if we have already done this once recently reuse the cached value
			bool bReturnValue = m_bLastNormalShutdown;

			if (DateTime.Now - m_dtLastGetNormalShutdownAttempt < s_timeSpanRetryConnect)
			{
				// We haven't waited long enough since the last time we
				// tried to connect to the server, so return immediately.
				return bReturnValue;
			}

			using (PELVAVIOTrace pelvavioTrace = new PELVAVIOTrace(GetType(), ""))
			{
				m_dtLastGetNormalShutdownAttempt = DateTime.Now;

				// Parse out the version numbers as string
				Version v = Assembly.GetExecutingAssembly().GetName().Version;
				string sMajor = v.Major.ToString();
				string sMinor = v.Minor.ToString();

				RegistryKey rkELMCfg = null;
				try
				{
					// Mono has no remote registry: the stand-in server keeps its settings in this machine's.
					RegistryKey rkHKLM = Registry.LocalMachine;
					if (rkHKLM == null)
					{
						// we don't want to try to connect anymore, bail			
						return bReturnValue;
					}

					// Open the subkey that contains the last normal shutdown registry setting
					string subkey = @"Software\PELVAVIO Software\" + s_sELMProductName + "\\" + sMajor + "." + sMinor + @"\Settings";
					rkELMCfg = rkHKLM.OpenSubKey(subkey);

					if (rkELMCfg != null)
					{
						// Get the value from the registry
						bReturnValue = Convert.ToBoolean(rkELMCfg.GetValue("NormalShutdown", false));
					}
				}
				catch (Exception ex)
				{
					pelvavioTrace.TraceException(ex);
					bReturnValue = true;
				}
				m_dtLastGetNormalShutdownAttempt = DateTime.Now;
			}
			m_bLastNormalShutdown = bReturnValue;
			return bReturnValue;
		}

		public void Disconnect()
		{
			// user initiated disconnect, so make noise about it
			Disconnect(true);
		}
		#endregion
	}
}
