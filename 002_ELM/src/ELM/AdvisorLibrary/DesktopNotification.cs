using System;
using System.Runtime.InteropServices;
using CalbeNia.ELM;

namespace ELM.AdvisorLibrary
{
	/// <summary>
	/// Summary description for DesktopNotification.
	/// </summary>
	/// <remarks>
	/// This class contains the info about a desktop notification we have sent
	/// to our subscriberGuiMain.
	/// </remarks>
	[
	Serializable,
	ComVisible(false)
	]
	public class DesktopNotification
	{
		private PELVAVIOEvent m_pelvavioEvent = null;
		private bool m_bIsRead = false;

		private string m_sMessage = "";
		private string m_sFromServer = "";

		public DesktopNotification(string sMessage)
		{
			m_sMessage = sMessage;
		}

		public DesktopNotification(PELVAVIOEvent pelvavioEvent, string sMessage, string sFromServer)
		{
			m_pelvavioEvent	= pelvavioEvent;
			m_sMessage	= sMessage;
			m_sFromServer = sFromServer;
		}

		public string Message
		{
			get{ return m_sMessage; }
		}

		public string Server
		{
			get{ return m_sFromServer; }
		}

		public bool IsRead
		{
			get { return m_bIsRead; }
			set { m_bIsRead = value; }
		}

		public PELVAVIOEvent Event
		{
			get { return m_pelvavioEvent; }
		}
	}
}
