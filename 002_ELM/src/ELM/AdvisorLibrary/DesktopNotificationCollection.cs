/*
 * Stores desktop notifications in the base collection's untyped list, adding, removing and casting
 * them back on indexed reads.
 */
using System;

namespace ELM.AdvisorLibrary
{
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class DesktopNotificationCollection : System.Collections.CollectionBase
	{
		public DesktopNotificationCollection() {}

		public void Add(DesktopNotification desktopNotification)
		{
			List.Add(desktopNotification);
		}

		public void Remove(DesktopNotification desktopNotification)
		{
			List.Remove(desktopNotification);
		}
	
		/// <summary>
		/// Read-only; an index outside 0 to Count-1 throws.
		/// </summary>
		public DesktopNotification this[int index] 
		{
			get { return (DesktopNotification) List[index]; }
		}
	}
}
