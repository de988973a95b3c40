using Microsoft.Win32;

namespace ELM.AdvisorClient
{
	/// <summary>
	/// Gets and sets application settings.
	/// </summary>
	public class AppSettings
	{		
		public static string RegistryKey 
		{
			get {return @"Software\PELVAVIO Software\ELM Advisor\Settings";}
		}
	}
}
