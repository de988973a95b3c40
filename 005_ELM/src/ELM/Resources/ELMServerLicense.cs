/*
 * Component-model license whose Dispose does nothing and whose key is a newly generated GUID on
 * each read.
 */
using System;
using System.ComponentModel;

namespace ELM.Resources
{
	/// <summary>
	/// ELM server license.
	/// </summary>
	public class ELMServerLicense : License
	{
		public override void Dispose() 
		{
		}

		public override string LicenseKey
		{
			get { return( System.Guid.NewGuid().ToString() ); }
		}
	}
}
