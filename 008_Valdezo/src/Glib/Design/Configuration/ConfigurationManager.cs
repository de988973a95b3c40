/*
 * Finds the chart's Windows and web install folders in the local machine registry, then reads or
 * writes values in config\config.xml below them. Each folder lookup runs once per process and is
 * cached in a static field. A missing registry value is logged and cached as an empty string, so
 * it is not read again. The Get and Set methods choose the folder by webMode.
 */
namespace Valdezo.Glib.Design.Configuration
{
	using System;
	using System.Xml;
	using System.IO;
	using Microsoft.Win32;
	using Valdezo.Utils.Debug;

	public class ConfigurationManager
	{
		public ConfigurationManager()
		{
			
		}

		private static string winInstallDirectory = null;
		private static string webInstallDirectory = null;
		private static string webTempDirectory = null;

		public static string WinInstallDirectory
		{
			get
			{
				if( winInstallDirectory == null )
				{
					// A missing key is created, which needs write access to the local machine
					// hive. A new key has no Install_Directory value, so the lookup then falls
					// through to the empty string.
					RegistryKey RK = Registry.LocalMachine;
					RegistryKey installKey = RK.OpenSubKey("SOFTWARE\\Valdezo Technologies\\ValdezoChartWin");
					if (installKey == null)
					{
						installKey = RK.CreateSubKey("SOFTWARE\\Valdezo Technologies\\ValdezoChartWin");
					}
					winInstallDirectory = (String) installKey.GetValue("Install_Directory");
					if (winInstallDirectory == null)
					{
						MDebug.Log("Registry Entry could not find/generate an Install Directory", MDebug.Level.Red);
						winInstallDirectory = String.Empty;
					}
				}
				return winInstallDirectory;
			}
		}

		public static string WebInstallDirectory
		{
			get
			{
				if( webInstallDirectory == null)
				{
					RegistryKey RK = Registry.LocalMachine;		
					// Same lookup as WinInstallDirectory, under the web product's own key.
					RegistryKey webInstallKey = RK.OpenSubKey("SOFTWARE\\Valdezo Technologies\\ValdezoChart");
					if (webInstallKey == null)
					{
						webInstallKey = RK.CreateSubKey("SOFTWARE\\Valdezo Technologies\\ValdezoChart");
					}
					webInstallDirectory = (String) webInstallKey.GetValue("Install_Directory");
					if (webInstallDirectory == null)
					{
						MDebug.Log("Registry Entry could not find/generate an Install Directory", MDebug.Level.Red);
						webInstallDirectory = String.Empty;
					}
				}
				return webInstallDirectory;
			}
		}

		public static string WebTempDirectory
		{
			get
			{
				if( webTempDirectory == null)
				{
					RegistryKey RK = Registry.LocalMachine;		
					RegistryKey webInstallKey = RK.OpenSubKey("SOFTWARE\\Valdezo Technologies\\ValdezoChart");
					if (webInstallKey == null)
					{
						webInstallKey = RK.CreateSubKey("SOFTWARE\\Valdezo Technologies\\ValdezoChart");
					}
					// Reads the temp folder from the same key as WebInstallDirectory but caches it
					// on its own.
					webTempDirectory = (String) webInstallKey.GetValue("WebTemp_Directory");
					if (webTempDirectory == null)
					{
						MDebug.Log("Registry Entry could not find/generate a Web Temp Directory", MDebug.Level.Red);
						webTempDirectory = String.Empty;
					}
				}
				return webTempDirectory;
			}
		}

		/// <summary>
		/// Gets the configuration value.
		/// </summary>
		/// <param name="webMode">Whether the web installation's config file is read.</param>
		/// <param name="key">The key for the value.</param>
		/// <returns>The value to be returned.</returns>
		public string GetChartConfiguration(bool webMode, string key)
		{
			string file = string.Empty;
			if( webMode )
			{
				file = WebInstallDirectory + "\\config\\config.xml";
			}
			else
			{
				file = WinInstallDirectory + "\\config\\config.xml";
			}
			FileInfo info = new FileInfo(file);
			// A missing file yields an empty string rather than an exception.
			if (!info.Exists)
			{
				return string.Empty;
			}
			XmlTextReader reader = null;
			string configValue = string.Empty;
			try
			{
				reader = new XmlTextReader(file);
				// A null resolver keeps the reader from fetching external DTDs or entities.
				reader.XmlResolver = null;
				reader.MoveToContent();
				while (reader.Read())
				{
					
					// Matches the first non-empty element with this name anywhere in the file,
					// whatever its parent; ReadString returns its text content.
					if (!reader.IsEmptyElement && reader.Name.Equals(key))
					{
						
						configValue = reader.ReadString();
						break;
					}
				}
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
			}
			return configValue;
		}

		/// <summary>
		/// Modifies the configuration file value.
		/// </summary>
		/// <param name="webMode">Whether the web installation's config file is changed.</param>
		/// <param name="mode">Win mode or Web mode</param>
		/// <param name="key">Key of the value.</param>
		/// <param name="value">The value to alter the key with.</param>
		public void SetChartConfiguration(bool webMode, ConfigutionMode mode, string key, object value)
		{
			string file = string.Empty;
			if( webMode )
			{
				file = WebInstallDirectory + "\\config\\config.xml";
			}
			else
			{
				file = WinInstallDirectory + "\\config\\config.xml";
			}
			XmlDocument document = null;
			try
			{
				document = new XmlDocument();
				document.XmlResolver = null;
				document.Load(file);
				// This path, unlike the reader's search, is scoped to configuration/<mode in lower
				// case>/<key>. A key that is not found leaves the file untouched, and a missing
				// file throws from Load.
				XmlNode node = document.SelectSingleNode("configuration/" + mode.ToString().ToLower() + "/" + key);
				if (node != null)
				{
					// InnerXml parses the string as markup, so value text containing < or & must
					// be well-formed XML.
					node.InnerXml = value.ToString();
					document.Save(file);
				}
			}
			finally
			{
				if (document != null)
				{
					document = null;
				}
			}
		}
	}
}
