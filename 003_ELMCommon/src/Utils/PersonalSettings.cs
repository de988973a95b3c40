/*
 * Reads and writes per-user settings as child elements of a single XML document that is cached in
 * a static field. The Xml property loads the file on first use or, if the file is missing, creates
 * its folder and starts an empty Settings root; later calls reuse that document. Entry wraps one
 * element name: reading goes through XmlHelper.GetNodeValue, and each write creates the element if
 * needed and saves the whole document back to Filename.
 */
using System;
using System.Xml;
using System.IO;

namespace ELM.Common.Utils
{
    /// <summary>
    /// Settings class that are unique to each workstation.  These are stored in the [User]\AppData\Roaming\ELM folder
    /// as AssemblyName.personal.settings.
    /// </summary>
    public class PersonalSettings
    {
        private static XmlDocument _settingsXml;

        public static string Filename
        {
            get
            {
                // Worked out on every access from the current process's main module; for example,
                // app.exe maps to %APPDATA%\ELM\app.exe.personal.settings.
                var p = System.Diagnostics.Process.GetCurrentProcess().MainModule;
                return Environment.ExpandEnvironmentVariables(@"%APPDATA%\ELM\" + p.ModuleName + ".personal.settings");
            }
        }

        public static XmlNode Xml
        {
            get
            {
                if (_settingsXml == null)
                {
                    _settingsXml = new XmlDocument();
                    // Whitespace is preserved so that saving keeps the file's existing layout.
                    _settingsXml.PreserveWhitespace = true;
                    if (File.Exists(Filename))
                    {
                        _settingsXml.Load(Filename);
                    }
                    else
                    {
                        // Verify the directory exists.
                        FileInfo fi = new FileInfo(Filename);
                        if( ! fi.Directory.Exists)
                        {
                            fi.Directory.Create(); // Create the directory.
                        }
                        _settingsXml.LoadXml(
                            @"<?xml version=""1.0"" encoding=""utf-8""?>
<Settings>
</Settings>");
                    }
                }
                return _settingsXml.SelectSingleNode("/*");
            }
        }

        public static Entry Item( string sName )
        {
            return new Entry(sName);
        }

        public class Entry
        {
            public string ItemName;

            public Entry(string sItemName)
            {
                ItemName = sItemName;
            }

            public string Value
            {
                get
                {
                    // The item name is used as an XPath relative to the root. A missing element
                    // gives an empty string, and the value is InnerXml, so stored markup comes
                    // back as markup.
                    return XmlHelper.GetNodeValue(Xml, ItemName);
                }
                set
                {
                    XmlHelper.SetNodeValue(Xml, ItemName, value);
                    // Every assignment rewrites the whole file.
                    Xml.OwnerDocument.Save(PersonalSettings.Filename);
                }
            }
        }
    }
}
