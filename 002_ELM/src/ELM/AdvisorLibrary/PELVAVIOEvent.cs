using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ELM.AdvisorLibrary
{
	/// <summary>
	/// Advisor does not use all the fields present in in this structure, and the
	/// implementation only includes the ones it needs.
	/// </summary>
	[Serializable, ComVisible(false)]
	public class PELVAVIOEvent
	{
		public PELVAVIOEvent()
		{
		}
		public void SerializeFromEventDataString(string sEventData)
		{
			// Format of the serialized event entry is:
			//
			// EventType, Time in OADate, Source, Category, EventID, UserName, MachineName, IsAlert, Message
			//   the delimiter is charater(3)
			//   the order is important. it is important that Message is last
			//
			// EventTypes are:
			//
			// 1 - Error
			// 2 - Warning
			// 8 - Success Audit
			// 16 - Failure Audit
			// anything else - Information
			string[] asData = sEventData.Split((char)3);

			switch (asData[0])
			{
				case "1":
					m_eventType = EventLogEntryType.Error;
					break;
				case "2":
					m_eventType = EventLogEntryType.Warning;
					break;
				case "8":
					m_eventType = EventLogEntryType.SuccessAudit;
					break;
				case "16":
					m_eventType = EventLogEntryType.FailureAudit;
					break;
				default:
					m_eventType = EventLogEntryType.Information;
					break;
			}

			// Note that the OADate needs an invariant decimal separator to convert correctly
			NumberFormatInfo nfi = new NumberFormatInfo();
			nfi.NumberDecimalSeparator = ".";
			double dTime = Convert.ToDouble(asData[1], nfi);
			m_dtTimeWritten = DateTime.FromOADate(dTime);

			m_sSource = asData[2];
			m_sCategory = asData[3];
			m_nEventID = Convert.ToInt32(asData[4]);
			m_sUserName = asData[5];
			m_sMachineName = asData[6];
			m_bIsAlert = asData[7] != "0"; // anything but "0" is true
			m_sMessage = asData[8]; // last field always is message
		}

		public string Category
		{
			get { return m_sCategory; }
			set { m_sCategory = value; }
		}
		public int CategoryNumber
		{
			get { return m_nCategoryNumber; }
			set { m_nCategoryNumber = value; }
		}
		public EventLogEntryType EventLogType
		{
			get { return m_eventType; }
			set { m_eventType = value; }
		}
		public int EventID
		{
			get { return m_nEventID; }
			set { m_nEventID = value; }
		}
		public string MachineName
		{
			get { return m_sMachineName; }
			set { m_sMachineName = value; }
		}
		public string Message
		{
			get { return m_sMessage; }
			set { m_sMessage = value; }
		}
		public string Source
		{
			get { return m_sSource; }
			set { m_sSource = value; }
		}
		public DateTime TimeWritten
		{
			get { return m_dtTimeWritten; }
			set { m_dtTimeWritten = value; }
		}
		public string UserName
		{
			get { return m_sUserName; }
			set { m_sUserName = value; }
		}
		public bool IsAlert
		{
			get { return m_bIsAlert; }
			set { m_bIsAlert = value; }
		}

		// local copies of the event properties as send across network
		// since EventLogEntry can not be created outside assembly
		private int m_nCategoryNumber;
		private int m_nEventID;
		private DateTime m_dtTimeWritten;
		private bool m_bIsAlert;
		private string m_sCategory = "";
		private EventLogEntryType m_eventType = EventLogEntryType.Information;
		private string m_sMachineName = "";
		private string m_sMessage = "";
		private string m_sSource = "";
		private string m_sUserName = "";
	}
}
