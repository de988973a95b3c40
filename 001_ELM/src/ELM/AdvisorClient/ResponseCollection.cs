/*
 * Maps each event log entry type to the Response to run for it, using DictionaryBase's inner
 * hashtable. Responses can be added as ready objects or built from a ResponseType value.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace ELM.AdvisorClient
{
	/// <summary>
	/// ResponseCollection
	/// </summary>
	[Serializable]
	public class ResponseCollection : System.Collections.DictionaryBase
	{
		/// <summary>
		/// Gets or sets the Response associated with the specified event log entry type.
		/// </summary>
		public Response this[EventLogEntryType key]
		{
			// Returns null for an entry type with no response; the setter adds or replaces.
			get{ return (Response)this.Dictionary[key];}
			set{this.Dictionary[key] = value;}
		}

		public ICollection Keys
		{
			get{return this.Dictionary.Keys;}
		}

		public ICollection Values
		{
			get{return this.Dictionary.Values;}
		}

		public void Add(System.Diagnostics.EventLogEntryType key, Response response)
		{
			// Throws ArgumentException if the entry type already has a response.
			this.Dictionary.Add(key, response);
		}

		public void Add(System.Diagnostics.EventLogEntryType key, ResponseType responseType)
		{
			switch(responseType)
			{
				case ResponseType.Beep:
					this.Add(key, new ELM.AdvisorClient.BeepResponse());
					break;
				case ResponseType.PopupWindow:
					this.Add(key, new ELM.AdvisorClient.PopupWindow());
					break;
				case ResponseType.SoundFile:
					this.Add(key, new ELM.AdvisorClient.SoundFileResponse());
					break;
				// Any other value, including ResponseType.NoResponse, gets a NoResponse.
				default:
					this.Add(key, new ELM.AdvisorClient.NoResponse());
					break;
			}
		}	

		public bool Contains(EventLogEntryType key)
		{
			return this.Dictionary.Contains(key);
		}

		public void Remove(EventLogEntryType key)
		{
			this.Dictionary.Remove(key);
		}		
	}
}
