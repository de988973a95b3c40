/*
 * Base type for actions taken on a desktop notification, with a shared background queue for
 * responses that should not run on the caller's thread. QueueResponse either runs DoResponse at
 * once or stores the response and its notification in a static table and starts a worker thread if
 * none is running. The worker drains the table one entry at a time and ends when it is empty, so a
 * later delayed response starts a new worker. The shared table and thread field are only touched
 * under a lock on the table.
 */
using System;
using System.Collections;
using System.Threading;
using ELM.AdvisorLibrary;

namespace ELM.AdvisorClient
{
	/// <summary>
	/// Response base class. This indicates that some action is to be taken in response to some log entry. All
	/// derived classes must be marked with the SerializableAttribute.
	/// </summary>
	[Serializable]
	abstract public class Response			
	{
		static AutoResetEvent m_autoResetEventEndThread = new AutoResetEvent(false);
		static Thread s_threadDelayedResponse = null;
		static private Hashtable s_hashTableResponses = new Hashtable();

		private ResponseType m_responseType;
		/// <summary>
		/// True by default, so only the two-argument constructor can make a response delayed.
		/// </summary>
		private bool m_bDoImmediateResponse = true;

		#region Constructors
		public Response(ResponseType responseType)
		{
			this.m_responseType = responseType;
		}

		public Response(ResponseType responseType, bool bDoImmediateResponse)
		{
			this.m_responseType = responseType;
			this.m_bDoImmediateResponse = bDoImmediateResponse;
		}
		#endregion Constructors

		#region Properties
		public ResponseType ResponseType
		{
			get{return this.m_responseType;}
			set{this.m_responseType = value;}
		}
		#endregion Properties

		public void QueueResponse(DesktopNotification desktopNotification)
		{
			if(m_bDoImmediateResponse == true)
			{
				this.DoResponse(desktopNotification);
			}
			else
			{
				lock(s_hashTableResponses)
				{
					// The worker starts before the entry is added, but it needs this same lock to
					// read the table, so it cannot find the table empty and exit before this add
					// finishes.
					if(s_threadDelayedResponse == null || s_threadDelayedResponse.IsAlive == false)
					{
						s_threadDelayedResponse = new Thread(new ThreadStart(ServiceQueuedResponsesThreadMethod));
						s_threadDelayedResponse.Start();
					}
					bool bIsNotInDelayedCollection = true;
					// Only one queued response per ResponseType is kept; a later one of the same
					// type is dropped while the first still waits.
					foreach(Response response in s_hashTableResponses.Keys)
					{
						if(response.ResponseType == this.ResponseType)
						{
							bIsNotInDelayedCollection = false;
							break;
						}							
					}
					if(bIsNotInDelayedCollection == true)
					{
						s_hashTableResponses.Add(this, desktopNotification);
					}
				}
			}
		}

		static private void ServiceQueuedResponsesThreadMethod()
		{
			while(true)
			{
				Response response = null;
				DesktopNotification desktopNotification = null;
				lock(s_hashTableResponses)
				{
					foreach(Response key in s_hashTableResponses.Keys)
					{
						response = key;
						break;
					}
					if(response == null)
					{
						// Clearing the field inside the lock lets the next QueueResponse start a
						// fresh worker.
						s_threadDelayedResponse = null;
						return;
					}
					desktopNotification = (DesktopNotification)s_hashTableResponses[response];				
					s_hashTableResponses.Remove(response);
				}
				// Runs outside the lock so callers can keep queuing while a slow response plays.
				response.DoResponse(desktopNotification);
			}
		}

		/// <summary>
		/// Applies this response to desktop notification
		/// </summary>
		/// <param name="desktopNotification">Recipient of changes</param>
		public abstract void DoResponse(DesktopNotification desktopNotification);

		/// <summary>
		/// Creates a deep copy of this response
		/// </summary>
		public abstract Response Copy();

		/// <summary>
		/// Tracing
		/// </summary>
		public abstract void Dump();
	}
}
