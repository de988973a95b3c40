using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Diagnostics;
using System.Configuration.Install;
using System.Text.RegularExpressions;

using TNTCMNLib;
using PELVAVIOConstantsLib;

using ELM.Resources;

using PELVAVIO.Utils;
using PELVAVIO.Utils.IO;

namespace ELM.Common.Utils
{
	public class AppSettings
	{
		private static DateTime				s_xmlLastWriteTime      = DateTime.MinValue;
		private static NameValueCollection	s_objAppSettings		= null;
		private static XmlDocument			s_xmlDocument			= null;
		private static string				s_sApplicationPath		= null;
		private static string				s_ImageDirectoryPath	= null;
		private static ELMProductCodes		s_eProductCode			= 0;


		#region AppSettings and AppSettings.xml handling

		/// <summary>
		///  The name of a constant used in the AppSettings.xml that is used to hold the 
		///  CacheDirectoryPhysicalPath.  This path is used by other functions to find the physical path
		///  of the temporary cache path.
		/// </summary>
		public const String CACHE_DIRECTORY_PHYSICAL_PATH = "CacheDirectoryPhysicalPath";
		
		/// <summary>
		///  Returns the path to the AppSettings.xml file.
		/// </summary>
		public static string AppSettingsFilePath
		{
			get{	return GetApplicationDirectory() + @"AppSettings.xml";}
		}

		/// <summary>
		///  Returns ture is the process that's calling the AppSettings.xml is the 
		///  <code>ELM.ReportScheduler.exe</code> process.
		/// </summary>
		public static bool IsInReportSchedulerProcess
		{
			get 
			{
				if(Process.GetCurrentProcess().ProcessName.Contains("ELM.ReportScheduler"))
				{
					return true;
				}//--End if--
				return false;
			}
		}

		/// <summary>
		///  Returns ture is the process that's calling the AppSettings.xml is the 
		///  <code>mmc.exe</code> process.
		/// </summary>
		public static bool IsInMMCProcess
		{
			get 
			{
				if(Process.GetCurrentProcess().ProcessName.ToLower() == "mmc")
				{
					return true;
				}
				return false;
			}
		}
		
		/// <summary>
		///  The path to the images directory.
		/// </summary>
		public static String ImageDirectoryPath
		{
			get 
			{
				if(s_ImageDirectoryPath == null || s_ImageDirectoryPath.Length == 0)
				{
					s_ImageDirectoryPath = string.Format(@"{0}WebSite\Images\", AppSettings.GetApplicationDirectory());
				}
				return s_ImageDirectoryPath;
			}
		}
		
		/// <summary>
		/// Returns the Full path to the ELMMMC.xslt file.
		/// </summary>
		public static string ElmmmcXsltFilePath
		{
			get{

				return GetApplicationDirectory() + @"ELMMMC.xslt";}
		}

		/// <summary>
		/// Gets the contents of the appsettings.xml file as a DOM object.
		/// </summary>
		public static XmlDocument XmlDocument
		{
			get
			{
				//If we already HAVE an xml file, just use it. Ignore updates.
				if(s_xmlDocument != null)			return s_xmlDocument;
				
				//Make sure our file exists.
				if(File.Exists(AppSettingsFilePath)==false)
				{
					throw new System.IO.FileNotFoundException(AppSettingsFilePath + " could not be found.");
				}


				if(File.GetLastWriteTime(AppSettingsFilePath) != s_xmlLastWriteTime)
				{
					lock(typeof(AppSettings))
					{
						s_xmlLastWriteTime = File.GetLastWriteTime(AppSettingsFilePath);
						XmlDocument xmlNewDocument = new XmlDocument();
						xmlNewDocument.XmlResolver = null;
						xmlNewDocument.PreserveWhitespace = true;
						xmlNewDocument.Load(AppSettingsFilePath);
						s_xmlDocument = xmlNewDocument;

						//Invalidate our object to insure that it re-gets parsed.
						s_objAppSettings	= null;
					}
				}


				return s_xmlDocument;
			}
		}

		/// <summary>
		/// Gets the nameValue collection that represents the parent node 
		/// for the user settings.  This will contain a collection of name/value pairs.
		/// This document is actually a cached copy of the physical file.
		/// </summary>
		public static NameValueCollection Value
		{
			get 
			{
				XmlDocument XmlDoc = AppSettings.XmlDocument;

				// If the object is null, parse it.
				if (s_objAppSettings == null)
				{
					lock(typeof(AppSettings))
					{
						// Best to set the timestamp first. 
						// Just in case something actually modifies the configuration.
						s_xmlLastWriteTime = File.GetLastWriteTime(AppSettingsFilePath);
						NameValueCollection objNewAppSettings	= new NameValueCollection();
						foreach (XmlNode _xAdd in XmlDoc.SelectNodes("//add"))
						{
							// Create the AppSettings object.
							objNewAppSettings[_xAdd.Attributes["key"].Value] = _xAdd.Attributes["value"].Value;	
						}//--End foreach--
						
						//Make sure we have a default value
						if(objNewAppSettings[CACHE_DIRECTORY_PHYSICAL_PATH] == null)
						{
							objNewAppSettings[CACHE_DIRECTORY_PHYSICAL_PATH] = @"Reports\Data\Temp";
						}//--End if--
						s_objAppSettings	= objNewAppSettings;
					}
				}

				return s_objAppSettings;
			}
		}
		#endregion
		

		/// <summary>
		/// Determines if the tracing should be turned on by trying to 
		/// read the "PELVAVIOTrace" node in the AppSettings.xml file.
		/// </summary>
		/// <returns></returns>
		public static bool IsTracingOn()
		{
			bool bResult = false;
			try
			{
				bResult = GetBoolNodeValue("PELVAVIOTrace", false);
			}
			catch
			{
			}
			return bResult;
		}//--End func--

		/// <summary>
		/// returns the full path to the ELM_MMC application directory
		/// regardless of whether we're running this application in
		/// development/test or production.
		/// It returns the path the directory that WE the ELM_MMC executable 
		/// is running from regardless.
		/// </summary>
		/// <returns></returns>
		public static string GetApplicationDirectory()
		{

			//First time through, set the variable.
			if(s_sApplicationPath == null 
				|| s_sApplicationPath.Length < 1)
			{
				String sCurDir = Paths.Executing;

				int iLastSlash = sCurDir.LastIndexOfAny(new char[] { '\\', '/' });
				sCurDir = sCurDir.Substring(0, iLastSlash + 1);
                DirectoryInfo di = new DirectoryInfo(sCurDir);
                
                // When you run this application in development,
                // the default executing directory will be the /bin directory.  If the ELMMMC.XSLT
                // file can not be found in the executing directory, then it will search the parent 
                // directory until it finds the file.
                while ((File.Exists(di.FullName + @"\ELMMMC.xslt") == false) && di.Parent != null)
                {
                    di = di.Parent;
                }//--End while--

                if (File.Exists(di.FullName + @"\ELMMMC.xslt"))
                {
                    Directory.SetCurrentDirectory(di.FullName);
				}
				else
				{
					throw new PELVAVIOBaseException(string.Format("ELMMMC.XSLT is missing, current directory is '{0}'", Directory.GetCurrentDirectory().ToString()));
				}

                s_sApplicationPath = di.FullName;

                if (s_sApplicationPath[s_sApplicationPath.Length - 1] != '\\')
                {
                    s_sApplicationPath += "\\";
                }
            }
			
			return s_sApplicationPath ;
		}

		/// <summary>
		/// Pass in a valid XPath name and receive back the first matching XmlNode.
		/// </summary>
		/// <param name="sNodeName"></param>
		/// <returns></returns>
		public static XmlNode GetNode(string sNodeName)
		{
			XmlDocument XmlDoc = AppSettings.XmlDocument;
			
			//Use XPath to return the name/value pairs.
			XmlNode noCurXmlNode = XmlDoc.SelectSingleNode(sNodeName);

			return noCurXmlNode;
		}//--End func--

		/// <summary>
		/// Pass in a valid XPath name and receive back a list of XmlNodes
		/// in return.  Use this method to request a series of nodes rather than
		/// individual name/value pairs in an XmlNamedNodeMap.
		/// </summary>
		/// <param name="sNodeName"></param>
		/// <returns></returns>
		public static XmlNodeList GetNodeList(string sNodeName)
		{
			XmlDocument XmlDoc = AppSettings.XmlDocument;
			
			//Use XPath to return the name/value pairs.
			XmlNodeList noCurXmlNodeList = XmlDoc.SelectNodes(sNodeName);

			return noCurXmlNodeList;
		}//--End func--

		/// <summary>
		/// Gets the product's background color.
		/// </summary>
		/// <returns></returns>
		public static String ProductBackgroundColor
		{
			get
			{
				string sBackgroundColor = "#000066"; //OZS/EHS Blue
				
				string sELMProductCode = Value["ELMProductCode"];
				if(sELMProductCode != null)
				{
					if(sELMProductCode.StartsWith("ELM"))
					{
						sBackgroundColor = "#996600";//ELM Brown
					}//--End if--
					else if(sELMProductCode.StartsWith("EPM"))
					{
						sBackgroundColor = "#330000";//EPM Red
					}//--End if--
					else if(sELMProductCode.StartsWith("EVM"))
					{
						sBackgroundColor = "#003300";//EVM Olive
					}//--End if--
				}//--End if--

				return sBackgroundColor;
			}

		}//--End func--

		/// <summary>
		/// Uses the session to determine which 3 first three letters of the current 
		/// product to use to build up html object tag names.
		/// </summary>
		/// <param name="sSession"></param>
		/// <returns></returns>
		public static ELMProductCodes GetELMProductCodeFromSession(ITNTSession3 sSession)
		{
			if(s_eProductCode == 0)
			{
                try
                {
                    String sProductCode = (String)sSession.get_Properties(PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.PELVAVIO_Prop_FullImportDir);
                    sProductCode = sProductCode.Substring(0, 3); //Get the first 3 charactes..
                    s_eProductCode = (ELMProductCodes)Enum.Parse(typeof(ELMProductCodes), sProductCode.Trim().ToUpper());
                }
                catch (Exception)
                {
                    s_eProductCode = ELMProductCodes.None;
                }
			}
			return s_eProductCode;
		}//--End func--


		/// <summary>
		///  Gets an XML AppSetting by passing in an xPath reference to whatever you want.
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		public static int GetIntNodeValue(string sName)
		{
			return GetIntNodeValue(sName, -1);
		}//--End func--

		/// <summary>
		///  Gets an XML AppSetting by passing in an xPath reference to whatever you want.
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="iDefaultValue"></param>
		/// <returns></returns>
		public static int GetIntNodeValue(string sName, int iDefaultValue)
		{
			try
			{
				if (sName.Trim() == String.Empty) 
					throw new PELVAVIOBaseException("In order to retrieve a value from the AppSettings.xml file you cannot use an empty name.");

				String sResult = GetStringNodeValue(sName, iDefaultValue.ToString());
				return Convert.ToInt32(sResult);
			}
			catch(FormatException exc)
			{
				//Create a custom exception for this specific error.
				PELVAVIOBaseException pelvavioDefaultValue = 	new PELVAVIOBaseException(String.Format("There was a problem when attempting to convert the value of {0} to int32. See Inner Exception for more details.", sName), exc);
				pelvavioDefaultValue.WriteException();
				if (iDefaultValue == -1) 
					throw;

				return iDefaultValue;
			}
			catch (PELVAVIOBaseException exc)
			{
				exc.WriteException();
				if(iDefaultValue == -1) 
					throw;

				return iDefaultValue;
			}
	
		}
	
       		
		/// <summary>
		///  Gets an XML AppSetting by passing in an xPath reference to whatever you want.
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		public static bool GetBoolNodeValue(string sName)
		{
			return GetBoolNodeValue(sName, false);
		}
     
		/// <summary>
		/// Retreives this AppSetting's value using an XML path to it.  The value must be "bool" in
		/// order to work with this method.
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="bDefaultValue"></param>
		/// <returns></returns>
		public static bool GetBoolNodeValue(string sName, bool bDefaultValue)
		{
			string sResult = GetStringNodeValue(sName, bDefaultValue.ToString());
			sResult = sResult.Trim().ToLower();

			bool bOutput = false;

			if(sResult == "true")
				bOutput = true;
			else if (sResult == "1")
				bOutput = true;
			else if (sResult == "false")
				bOutput = false;
			else if (sResult == "0")
				bOutput = false;
			else 
				bOutput = bDefaultValue;
	
			return bOutput;
		}//--End func--
  		

		/// <summary>
		/// Gets an XML AppSetting by passing in an xPath reference to whatever you want.
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		public static string GetStringNodeValue(string sName)
		{
			return GetStringNodeValue( sName, null );
		}
		
		/// <summary>
		/// Gets an XML AppSetting by passing in an xPath reference to whatever you want.
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="sDefaultValue"></param>
		/// <returns></returns>
		public static string GetStringNodeValue(string sName, string sDefaultValue)
		{
			
			try
			{
				if ( sName.Trim() == String.Empty) 
					throw new PELVAVIOBaseException("In order to retrieve a value from the AppSettings.xml file you cannot use an empty name.");

				String sValue = Value[sName];
				if(sValue == null 
					|| sValue == String.Empty)
				{
					sValue = sDefaultValue;
				}//--End if--

				if(sValue == null || sValue == String.Empty )
				{
					throw new PELVAVIOBaseException(String.Format("The value for {0} in appsettings.xml did not return anything.", sName));
				}//--End if--
				
				return sValue.Trim();
				
			}//--End try--
			catch(PELVAVIOBaseException exc )
			{
				exc.WriteException();
				if(sDefaultValue == null)
					throw;
					
	
				return sDefaultValue;
				
			}//--End catch--
		}
		
		/// <summary>
		/// Returns a valid enumeration from a node within the appsettings.xml file
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		public static Object GetEnumNodeValue(Type tEnumType, string sName)
		{
		
			return GetEnumNodeValue(tEnumType, sName, null);
		}//--End func-- 

		/// <summary>
		/// Returns a valid enumeration from a node within the appsettings.xml file
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		public static Object GetEnumNodeValue(Type tEnumType, string sName, Object eDefaultValue)
		{
			try
			{
				if (sName.Trim() == String.Empty) 
					throw new PELVAVIOBaseException("In order to retrieve a value from the AppSettings.xml file you cannot use an empty name.");

				String sCurEnumValue = GetStringNodeValue(sName, eDefaultValue == null ? null : eDefaultValue.ToString());
				return Enum.Parse(tEnumType, sCurEnumValue);
				
			}
			catch(ArgumentException exc)
			{
				//Create a custom exception for this specific error.
				PELVAVIOBaseException pelvavioDefaultValue = 	new PELVAVIOBaseException(String.Format("There was a problem when attempting to convert the value of {0} to type {1}. See Inner Exception for more details.", sName, tEnumType.ToString()), exc);
				pelvavioDefaultValue.WriteException();
				if(eDefaultValue == null)
					throw;

				return eDefaultValue;
			}
			catch (PELVAVIOBaseException exc)
			{
				exc.WriteException();
				if(eDefaultValue == null)
					throw;


				return eDefaultValue;
			}
	
		}//--End func--         		

		/// <summary>
		/// Gets the name of the product's help file.
		/// </summary>
		public static string ProductHelpFile
		{
			get { return "elm.chm"; }
		}

		#region Product Independent Methods
		/// <summary>
		///  Returns an absolute file system uniform resource indentifier from a relative path.
		///  <BR>Example: <BR>Given: <BR><code>EndUserDocs/enter text here/index.htm</code><BR>
		///  Returns something like: <BR><code>file://C:/App/WebSite/EndUserDocs/enter text here/index.htm</code>
		/// </summary>
		/// <param name="sRelativePath"></param>
		/// <returns></returns>
		public static string CreateFullFileSystemPathUrl(string sRelativePath)
		{
			string sOutput = String.Format(@"file://{0}{1}", AppSettings.GetApplicationDirectory(), sRelativePath);
			sOutput = sOutput.Replace(@"\", @"/");
			return sOutput;
		}//--End func--
		
		/// <summary>
		/// Retreieves the product name from the session and sets the body tag's id
		/// on the server side.  This is much easier than requiring the aspx web pages
		/// to be properly set up with the id.
		/// </summary>
		/// <param name="sSession"></param>
		/// <param name="WebBrowser"></param>
		/// <returns></returns>
		public static bool SetHtmlBodyIDToServerFlavor(ITNTSession3 sSession, ref WebBrowser WebBrowser)
		{
			//Make sure input is valid
			if(sSession == null)
				return false;
			if(WebBrowser == null
				|| WebBrowser.Document == null
				|| WebBrowser.Document.Body == null)
				return false;
			
			bool bResult = true;
			try
			{
				ELMProductCodes eProductCode = AppSettings.GetELMProductCodeFromSession(sSession);

				String sID = eProductCode.ToString().Trim();
				sID = sID + "IDBody";
				WebBrowser.Document.Body.SetAttribute("ID", sID);
			}
			catch
			{
				bResult = false;
			}
		
			return bResult;
		}//--End func--
		
		/// <summary>
		/// Gets an html page by passing in a web control
		/// </summary>
		/// <param name="Control"></param>
		/// <returns></returns>
		public static String GetInnerHtml(System.Web.UI.Control Control)
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			System.IO.StringWriter stringWriter = new System.IO.StringWriter(stringBuilder);
			System.Web.UI.HtmlTextWriter htmlWriter = new System.Web.UI.HtmlTextWriter(stringWriter);
			Control.RenderControl(htmlWriter);

			return stringBuilder.ToString();
		}


		/// <summary>
		/// Determines whether the object passed in is a date.
		/// </summary>
		/// <param name="objValue"></param>
		/// <returns></returns>
		public static bool IsDate(object objValue)
		{
			if (objValue is DateTime)
				return true;

			if (objValue is string)
			{
				DateTime dtOut;
				return DateTime.TryParse(objValue.ToString(), out dtOut);
			}
			return false;
		}


		/// <summary>
		/// Determines whether the object passed in is a number.
		/// </summary>
		/// <param name="objValue"></param>
		/// <returns></returns>
		public static bool IsNumeric(object objValue)
		{
			if (IsInteger(objValue) == true)
				return true;
			if (objValue is double)
				return true;
			if (objValue is string)
			{
				double dOut;
				return double.TryParse(objValue.ToString(), out dOut);
			}
			return false;
		}


		/// <summary>
		/// Determines whether the object passed in is text.
		/// </summary>
		/// <param name="objValue"></param>
		/// <returns></returns>
		public static bool IsText(object objValue)
		{
			return !IsNumeric(objValue);
		}


		/// <summary>
		/// Determines whether the object passed in is an integer.
		/// </summary>
		/// <param name="objValue"></param>
		/// <returns></returns>
		public static bool IsInteger(object objValue)
		{
			bool bResult = false;
			if (objValue is int)
			{
				bResult = true;
			}
			if (objValue is long)
			{
				bResult = true;
			}
			if (objValue is string)
			{
				int iOut = 0; 
				bResult = int.TryParse(objValue.ToString(), out iOut);
			}
			return bResult;
		}

		/// <summary>
		/// Determines whether the object passed in is an Email.
		/// </summary>
		/// <param name="objValue"></param>
		/// <returns></returns>
		public static bool IsEmail(object objValue)
		{
			if (objValue == null)
				return false;
			if (!(objValue is string))
				return false;
			string sValue = objValue.ToString();
			string sPattern =
				@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
			Regex objRegEx = new Regex(sPattern);
			if (objRegEx.IsMatch(sValue))
				return true;
			return false;
		}

		#endregion

	}//--End class--
}//--End namespace--
