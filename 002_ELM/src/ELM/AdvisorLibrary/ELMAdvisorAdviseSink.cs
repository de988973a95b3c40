/*
 * Parses each event-data string passed to SendDesktopNotification into a PELVAVIOEvent, wraps it
 * with the message and this sink's server name, and queues it for a reader that drains at most ten
 * per property read. The queue object also serves as the lock for the dropped-message counter.
 */
using System.Collections;

using TNTCMNLib;
using CalbeNia.ELM;
using System.Runtime.InteropServices;

namespace ELM.AdvisorLibrary
{
	/// <summary>
	/// Summary description for ELMAdvisorAdviseSink.
	/// </summary>
	[ComVisible(false)]
	public class ELMAdvisorAdviseSink : TNTCMNLib.ITNTELMAdvisorAdviseSink
	{
		private const int MAX_NUM_MESSAGES_TO_GET = 10;

		private int m_nNumMessagesDropped = 0;
		private System.Collections.Queue m_QueueDesktopNotifications = new Queue();
		private string m_sServerName = "";
		public ELMAdvisorAdviseSink(string sServerName)
		{
			m_sServerName = sServerName;
		}

		public void SendDesktopNotification(string sEventData, string sMessage)
		{
			// Event data shorter than two characters is ignored and nothing is queued.
			if(sEventData.Length < 2)
			{
				return;
			}

			PELVAVIOEvent pelvavioEvent = new PELVAVIOEvent();

			pelvavioEvent.SerializeFromEventDataString(sEventData);

			DesktopNotification desktopNotification = new DesktopNotification(pelvavioEvent, sMessage, m_sServerName);

			lock(m_QueueDesktopNotifications)
			{
				m_QueueDesktopNotifications.Enqueue(desktopNotification);
			}
		}

		public Queue QueuedDesktopNotifications
		{
			get
			{
				System.Collections.Queue queueDesktopNotifications = new Queue();
				lock(m_QueueDesktopNotifications)
				{
					// With 25 notifications queued, three reads return 10, 10 and then 5.
					for(int i=0; i<MAX_NUM_MESSAGES_TO_GET && m_QueueDesktopNotifications.Count>0; i++)
					{
						queueDesktopNotifications.Enqueue(m_QueueDesktopNotifications.Dequeue());
					}
				}
				return queueDesktopNotifications;
			}

		}

		public int NumMessagesDropped
		{
			get
			{
				lock(m_QueueDesktopNotifications)
				{
					// Each read resets the count to zero, so it reports only the drops since the
					// previous read.
					int nNumMessagesDropped = m_nNumMessagesDropped;
					m_nNumMessagesDropped = 0;
					return nNumMessagesDropped;
				}
			}
		}
		public void Dispose()
		{
			this.m_QueueDesktopNotifications.Clear();
		}
	}
}
