/*
 * Records the outcome of one connection attempt, stamped with the local time at construction; an
 * event that carries an exception counts as a failure, and its message includes that exception's
 * text.
 */
using System;
using System.Runtime.InteropServices;

namespace ELM.AdvisorLibrary
{
	[Serializable, ComVisible(false)]
	public class ConnectEvent
	{
		private string m_sMessage = "";
		private DateTime m_time = DateTime.MinValue;
		private Exception m_exception;
		private ConnectEventType m_eventType;

		public ConnectEvent(string sMessage, Exception ex)
		{
			m_sMessage = sMessage;
			m_exception = ex;
			m_time = DateTime.Now;
			// A null exception is the only thing that marks success; the message text plays no
			// part.
			m_eventType = (ex == null) ? ConnectEventType.Success : ConnectEventType.Failure;
		}

		public string Message
		{
			get
			{
				if (m_exception == null)
				{
					return m_sMessage;
				}
				else
				{
					return m_sMessage + "  " + m_exception.Message;
				}
			}
		}

		public DateTime EventTime
		{
			get { return m_time; }
		}

		public Exception InnerException
		{
			get { return m_exception; }
		}

		public ConnectEventType EventType
		{
			get { return m_eventType; }
		}
	}
}
