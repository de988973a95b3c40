/*
 * Hooks the web application's session and error events and supplies shared page helpers. The first
 * session to start records the application root directory, makes it the process's current
 * directory, adds its parent to the process PATH, cleans the cache and stores the root in
 * AppSettings. The ApplicationPath property, when read before that, finds the root by climbing up
 * to the folder holding ELMMMC.CSS. Each session keeps a "SessionCleanList" of file names, filled
 * by AddToCleanList and deleted in Session_End. Unhandled errors go to ErrorDetails, or to the
 * Windows event log for scheduled-job requests, and static helpers build the header, help link and
 * footer HTML.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;
using ELM.Common;
using ELM.Resources;
using ELM;
using ELM.WebViewer.Reports;
using ELM.WebViewer.Data;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM
{
	public class Global : System.Web.HttpApplication
	{
		public const string CACHE_FILETYPE = ".dat";
		public static ReportDefinitionManager s_objReportDefinitionManager;
		/// <summary>
		/// Static, so one root path is shared by every request and session; once set it is never
		/// replaced.
		/// </summary>
		private static string s_sApplicationRootDirectory;

		private System.ComponentModel.IContainer components = null;

        public Global()
        {
  			InitializeComponent();
		}

		static Global()
		{
		}

		#region Windows Generated Functions
        /// <summary>
        /// Changes the environment of the worker process itself, so native libraries loaded later
        /// can be found through the directory added to PATH.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SetEnvironmentVariable(string sName, string sValue);

        protected void Application_Start(Object sender, EventArgs e)
        {
        }
        protected void Session_Start(Object sender, EventArgs e)
        {
			// Only the first session runs this setup; later sessions find the path already set.
			if (s_sApplicationRootDirectory==null)
			{
				s_sApplicationRootDirectory = Server.MapPath(Request.ApplicationPath);
				System.IO.Directory.SetCurrentDirectory(s_sApplicationRootDirectory);

				//Add the report server direcotry path to the systems PATH
				System.IO.DirectoryInfo myApplicationDir = new System.IO.DirectoryInfo(s_sApplicationRootDirectory);
				string sPath    = System.Environment.ExpandEnvironmentVariables("%PATH%");
				string sNewPath = myApplicationDir.Parent.FullName; 
				// A case-insensitive substring test, so a PATH entry that merely contains the
				// parent path also counts as present. Otherwise, for example, "C:\Windows;"
				// becomes "C:\Windows;D:\Web".
				if (sPath.ToUpper().IndexOf(sNewPath.ToUpper()) <0)
				{
					sPath = sPath.TrimEnd(new char[] {';'});
					sPath = sPath+";"+sNewPath;

					SetEnvironmentVariable("PATH",sPath);
				}

				CacheManager.Clean();
				// Because the root field is already set here, the getter returns it as is and the
				// setter's marker search is skipped.
				AppSettings.Value["DirectoryPath"] = ApplicationPath;
			}
		}
		/*
		* Clean session files while sessions end.
		*/
		private void Session_End(Object Sender, EventArgs e)  
		{
			try
			{
				ArrayList alist = null;
				Object obj =  Session["SessionCleanList"];
				// Only an exact ArrayList is used; anything else under the key is treated as no
				// list.
				if (obj != null && obj.GetType() == typeof(ArrayList))
				{
					alist = (ArrayList)obj;
				}
				//
				// Clean all reports bookmarked files.
				if (alist != null)
				{
					foreach (string sFilename in alist)
					{
						// Each file is deleted in its own try, so one failure does not stop the
						// rest of the list.
						try
						{
							if (System.IO.File.Exists(sFilename))
							{
								System.IO.File.Delete(sFilename);
							}
						}
						catch
						{
						}
					}
				}
	
			}
			catch
			{
				//
				// don't display any errors. No-one should really care now.
				//
			}
			// Runs even if cleanup threw, so the list does not stay in the session.
			Session.Remove("SessionCleanList");
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		//WebViewer needs to know the application ROOT DIRECTORY
		public static String ApplicationPath
		{
			get
			{
				// Falls back to the current directory and lets the setter search upward from
				// there.
				if (s_sApplicationRootDirectory == null)
				{
                    ApplicationPath = System.IO.Directory.GetCurrentDirectory();
				}
				return s_sApplicationRootDirectory;
			}
			set
			{
                // The first value wins; later assignments are silently ignored.
                if (s_sApplicationRootDirectory != null)
                {
                    return;
                }

				DirectoryInfo oDir = new DirectoryInfo(value);
				// DirectoryInfo does not seem to work for the root dirctory  (it returns a null value for Parent folder.)
				//
				if (oDir.Parent ==null)
				{
					throw new SystemException("Global.ApplicationPath cannot be null value");
				}

				//Find the Application marker file. The ELMMMC.CSS file resides
				//in the Application Root Directory
				//
				while ( !File.Exists(oDir.FullName + @"\ELMMMC.CSS") && oDir.Parent!=null)
				{
					oDir = oDir.Parent;
				}

				//Found it?
				//
                if (File.Exists(oDir.FullName + @"\ELMMMC.CSS"))
                {
                    Directory.SetCurrentDirectory(oDir.FullName);
                    s_sApplicationRootDirectory = oDir.FullName;
                    return;
                }
					
				throw new SystemException(System.String.Format("ELMMMC.CSS is missing, current directory is '{0}'",value));
			}
		}
		//	Shorthand for converting DateTime into database format.
		//	'4/12/2003'
		public static  string FormattedDateTimeforDatabase( DateTime time)
		{
			// The invariant culture keeps the slash-separated month/day/year form whatever the
			// server's culture is, and the value comes back already wrapped in single quotes.
			return( System.String.Format( @"'{0}'",time.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture)));
		}

		/// <summary> 
		///    Loads a type library from a given file(Interop library name), and calls LoadTypeLibEx in oleaut32.dll
		/// </summary>
		[DllImport("oleaut32.dll", CharSet=CharSet.Unicode, PreserveSig=false)]
		private static extern System.Runtime.InteropServices.UCOMITypeLib LoadTypeLibEx(String sFile, REGKIND enumRegkind);

		// Must be kept in sync with the corresponding enum in oaidl.idl
		private enum REGKIND {
			REGKIND_DEFAULT = 0,
			REGKIND_REGISTER = 1,
			REGKIND_NONE = 2
		} ;

		private string eventLogName ="Application";
		private string eventSourceName="ELM Reports";
		
		// This event is triggered when we have an unhandled error
		public void Application_Error(Object sender, EventArgs e) 
		{
			bool bScheduledJob = false;
			string msg = "";
			
			try
			{
				Exception exceptionRoot = Server.GetLastError();
				// Nothing to report when no error is pending.
				if(exceptionRoot == null) return;

                msg = System.String.Format( "{0}\r\n", exceptionRoot.Message);

				if (Request != null) 
				{
					msg += string.Format(" Url: {0}\r\n", Request.RawUrl);
					// A request carrying the scheduled-job query key has no user to see an error
					// page, so its error is written to the event log.
					if (Request.QueryString[PELVAVIOReport.IDS_SCHEDULEDJOB] != null) 
					{
						bScheduledJob = true;
					}
				}

				if (exceptionRoot != null) 
				{
					msg += String.Format("{0} {1}\r\n",exceptionRoot.Message,exceptionRoot.StackTrace);  

					Exception myiex;
					// Follows the whole InnerException chain, appending each message and stack
					// trace.
					for (myiex = exceptionRoot.InnerException; myiex != null; myiex = myiex.InnerException) 
					{				
						msg += String.Format("{0} {1}\r\n",myiex.Message,myiex.StackTrace);  
					}
				}

				if(!bScheduledJob)
				{		
					ELM.WebViewer.Reports.ErrorDetails.AppendException(exceptionRoot, Context);
				}
				else
				{
					// Registers the source under the Application log the first time it is needed.
					if(!System.Diagnostics.EventLog.SourceExists(eventSourceName))
					{
						System.Diagnostics.EventLog.CreateEventSource(eventSourceName,eventLogName);
					}

					using (System.Diagnostics.EventLog myEventLog = new System.Diagnostics.EventLog())
					{
						myEventLog.Source = eventSourceName;
						myEventLog.WriteEntry(msg,EventLogEntryType.Error, 100);
					}
				}
				
			}
			catch{}
		}
		/*
		 *  Attach Pelvavio Report file to the Session
		 */
		public static void AddToCleanList(System.Web.SessionState.HttpSessionState Session, string sFilename) 
		{
			// Without a session or a file name there is nothing to record.
			if (Session == null) 
				return;

			if (sFilename == string.Empty || sFilename == null)
				return;

			try
			{
				ArrayList oFileList = null;
				Object obj =  Session["SessionCleanList"];
				if (obj != null && obj.GetType() == typeof(ArrayList))
					oFileList = (ArrayList)obj;
				
				if (oFileList == null)
				{
					oFileList = new ArrayList();
					// The new list is stored at once, so later calls add to the same instance.
					Session["SessionCleanList"] = oFileList;
				}
				//
				// Clean all reports bookmarked files.
				if (!oFileList.Contains(sFilename)) 
					oFileList.Add(sFilename);

			}
			catch
			{
				// don't display any errors. No-one should really care now.
			}
		}

		public static void ShowHeading(System.Web.UI.Page p, string sTitleLeft, string sTitleRight) 
		{
			System.Text.StringBuilder sb = new StringBuilder();
			System.IO.StringWriter sw = new StringWriter(sb);

			// The header is rendered into a string and added to the page as one literal control.
			ShowHeading(sw, p.Request.ApplicationPath, sTitleLeft, sTitleRight, p.Request, p.Server);
			
			sw.Close();

			p.Controls.Add(new LiteralControl(sb.ToString()));


		}


		public static void ShowHeading(System.IO.TextWriter w, String sVirtualDirectory, string sTitleLeft, string sTitleRight, System.Web.HttpRequest httpRequest, System.Web.HttpServerUtility httpServer ) 
		{
			string physicalpath =  httpRequest.PhysicalPath;
			// Looks for a help page named after the current page. For example,
			// ...\Reports\Summary.aspx becomes ...\reports\summary.htm.
			if (physicalpath.IndexOf(".aspx")>0)
			{
				physicalpath = physicalpath.Substring(0,physicalpath.IndexOf(".aspx")).ToLower();
				physicalpath += ".htm";
			}

			string HelpMenuHtml = string.Empty;
			if (System.IO.File.Exists(physicalpath))
			{
				// The base is lowercased to match the lowercased page path before it is stripped.
				// For example, "/ELM" plus "\reports\summary.htm" gives
				// "/ELM/reports/summary.htm".
				string BasePath = httpServer.MapPath(httpRequest.ApplicationPath).ToLower();
				string ViewPath = httpRequest.ApplicationPath + physicalpath.Replace(BasePath,"");
				ViewPath = ViewPath.Replace(@"\","/");

				HelpMenuHtml = String.Format(
					"<A onclick='javascript:fnShowHelp(\"{0}\")' title='{1}' href='javascript:void(0)'> <IMG border=0 src='{2}/Images/Help.gif' width='25' height='25' align='right'> </A> ",
					ViewPath,
					LocalizedString.GetLocalizedStringByID("IDS_F1_FORHELP"),
					sVirtualDirectory
					) ;

			}
			else
			{
				// With no page-specific help file, the link opens default.htm under the virtual
				// directory.
				HelpMenuHtml = String.Format(
					"<A onclick='javascript:fnShowHelp(\"{1}/default.htm\")' title='{0}' href='javascript:void(0)'> \n" +
					"   <IMG border=0 src='{1}/Images/Help.gif' width='25' height='25' > \n"+ 
					"</A> \n",
					LocalizedString.GetLocalizedStringByID("IDS_F1_FORHELP"),
					sVirtualDirectory
					) ;

			}

			w.WriteLine(GetHeaderStripHtml( sTitleLeft, sTitleRight, HelpMenuHtml)); 


		}

		public static void ShowFooter(System.Web.UI.Page p) 
		{
			p.Controls.Add(new LiteralControl( "<div class=footer><br><br><br><font size=1>Copyright © 1996-2014<br>Fabrikam Labs, Inc.<br>All rights reserved<br><a href='http://www.vendor.example' target=_new><b>www.vendor.example</b></a></font></div>\n")); 
		}

		/*
		 * This function should be used by report extensions that want to place the ELM header on their reports
		 */
		public static string GetHeaderStripHtml( string sLeftTitle, string sRightTitle, string sImageHtml)
		{
			// The left title is bolded, and the table from PageHeader is wrapped in a div with the
			// id PageHeader.
			sLeftTitle = "<B>" + sLeftTitle + "</B>";
			string sHeaderHtml = string.Empty;
			sHeaderHtml += String.Format("<DIV ID='{0}'> \n","PageHeader");
			string sTableHtml = string.Empty;

			ELM.Common.HTML.PageHeader.GetHeadingTableHtml(sLeftTitle, sRightTitle, sImageHtml,true,out sTableHtml);
			sHeaderHtml += sTableHtml;
			
			sHeaderHtml += String.Format("</DIV > \n","PageHeader");

			return sHeaderHtml;
		}
		
		/**
		 * We need to cause a exception dialog box to show
		 */
		public static void ReportError(System.Web.HttpContext Context, Exception exceptionRoot)
		{
			// Rethrowing sends the exception on to Application_Error unless a caller catches it.
			throw exceptionRoot;
		}

		
		/**
		 * Get relative image directory path 
		 */
		public static string GetImageDirectory(HttpRequest httRequest)
		{
			// For example, the application path "/ELM" gives "/ELM/images/".
			return httRequest.ApplicationPath + "/images/";
		}
	}
}
