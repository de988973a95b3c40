using System;
using System.Collections;
using CalbeNia.ELM;
using System.Runtime.InteropServices;

namespace ELM.AdvisorLibrary
{
	/// <summary>
	/// Summary description for ConnectEventsCollection.
	/// </summary>
	[
	Serializable,
	ComVisible(false)
	]
	public class ConnectEventsCollection : CollectionBase
	{
		private const int MAX_NUM_EVENTS = 20;
		public ConnectEventsCollection()
		{
		}
		internal void Add(ConnectEvent connectEvent)
		{
			if(List.Count > 0)
			{
				ConnectEvent lastEvent = (ConnectEvent) List[List.Count - 1];
				if(lastEvent.EventType == ConnectEventType.Failure)
				{
					if(lastEvent.Message.CompareTo(connectEvent.Message) == 0)
					{
						// both failures with same error, nothing to add
						return;
					}
				}
			}


			while(List.Count >= MAX_NUM_EVENTS)
			{
				List.RemoveAt(0);
			}
			List.Add(connectEvent);
		}
		internal void Add(string sMessage, Exception ex)
		{
			Add(new ConnectEvent(sMessage, ex));
		}
		internal void Add(string sMessage)
		{
			Add(sMessage, null);
		}
		public ConnectEvent this[int index]
		{
			get{ return (ConnectEvent)List[index]; }
		}

		public ConnectEvent GetLastError()
		{
			// return null if there is no failure event
			// else return the most recent failure event

			for(int i=List.Count-1;i>=0;i--)
			{
				ConnectEvent connectEvent = (ConnectEvent)List[i];
				if(connectEvent.EventType == ConnectEventType.Failure)
				{
					return connectEvent;
				}
			}
			return null;
		}
		public ConnectEvent GetLastEvent()
		{
			// return null if the collection is empty
			// else return the most recent event
			if(List.Count > 0)
			{
				return (ConnectEvent)List[List.Count - 1];
			}
			return null;
		}
	}
}
