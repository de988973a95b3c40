/*
 * Implements the COM item write-lock interface. It reports the process user name and machine name
 * as client information, with an empty IP address, while SetItems and IsAlive do nothing.
 */
using System;
using TNTWZLib;


namespace ELM.WebViewer.Utilities
{
	public class PELVAVIOItemWriteLock : TNTWZLib.WizItemWriteLock, TNTWZLib.ITNTItemWriteLock
	{
		public PELVAVIOItemWriteLock() {
			
		}

		public void SetItems( int nNumItems, ref ITNTItem ppITNTItems )
		{
		}

		public void GetClientInfo( out System.String pbstrUserName, 			out System.String pbstrComputerName, 			out System.String pbstrIpAddress )
		{
			pbstrUserName = System.Environment.UserName;
			pbstrComputerName = System.Environment.MachineName; 
			pbstrIpAddress = "";		
		}

		public void IsAlive()
		{
		}
	}
}
