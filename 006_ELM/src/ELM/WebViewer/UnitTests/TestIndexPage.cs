/*
 * Base page for the test pages. OnInit answers unauthenticated requests with 401 and ends the
 * response. The Load handler writes a toolbar of links and acts on the first query-string value as
 * a command: ClearErrorsFile deletes the shared error file and redirects back, and ShowState dumps
 * process, thread, session and cache details and then ends the response. Subclasses can read named
 * attributes from testsettings.xml through the two UnitTestSettings overloads.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;

using ELM.WebViewer.Reports;

namespace ELM.WebViewer.UnitTests
{
	public class TestIndexPage : System.Web.UI.Page
	{
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);

            // Response.End stops the page here, so no later stage runs for a request that is not
            // signed in.
            if( !Page.Request.IsAuthenticated )
            {
                Page.Response.StatusCode = Convert.ToInt32( HttpStatusCode.Unauthorized );
                Page.Response.StatusDescription = HttpStatusCode.Unauthorized.ToString();
                Page.Response.End();
            }

		}

		private void InitializeComponent()
		{   
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Loads the file anew on every call, resolved through MapPath relative to the requesting
		/// page's folder. Load throws if the file is absent. The method returns null when the XPath
		/// matches nothing.
		/// </summary>
		public System.Xml.XmlNode UnitTestSettings( string xPath )
		{
			System.Xml.XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load( Server.MapPath( "testsettings.xml" ) );

			return xmlDoc.SelectSingleNode( xPath );
		}

		/// <summary>
		/// The exception text is HTML with a link to the settings file, so it can be shown on a
		/// page as is. For example, if node /a exists but has no b attribute, asking for ("/a",
		/// "b") throws "/a[b] value not assigned".
		/// </summary>
		public string UnitTestSettings( string xPath, string sAttribute )
		{
			XmlNode xNode = UnitTestSettings( xPath );

			if( xNode == null )
				throw new Exception( "<font color=#ff0033><a href=testsettings.xml>" + xPath + " not found</a></font>" );

			if( xNode.Attributes[ sAttribute ] == null )
				throw new Exception( "<font color=#ff0033><a href=testsettings.xml>" + xPath + "[" + 
					sAttribute + "] value not assigned</a></font>" );

			return xNode.Attributes[ sAttribute ].Value;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A static field, so setting it here holds for the whole application domain, not just
			// this request.
			ErrorDetails.m_bUnitTest = true;

			// A bare "?ClearErrorsFile" parses as one entry with a null key and that value, which
			// is why the check reads QueryString[0] instead of a named key.
			if( this.Request.QueryString.Count > 0 && this.Request.QueryString[0] == "ClearErrorsFile" )
			{
				// Locking the type object keeps this delete from overlapping other code in the
				// process that locks the same object. File.Delete does not throw when the file is
				// already gone.
				lock( typeof( ErrorDetails ) )
					File.Delete( Server.MapPath( "~/Reports/Data/TestErrors.htm" ) );

				// Passing false lets the rest of Page_Load run. The redirect drops the query
				// string, so reloading the page does not repeat the delete.
				Response.Redirect( Request.Path, false );
			}

			Response.Write( "<p align=right style='BORDER-RIGHT: black thin solid; BORDER-TOP: black thin solid; BORDER-LEFT: black thin solid; BORDER-BOTTOM: black thin solid; BACKGROUND-COLOR: #ccffff'>\n");
			if( File.Exists( Server.MapPath( "~/Reports/Data/TestErrors.htm" ) ) )
			{
				// "~" becomes "..", giving "../Reports/Data/TestErrors.htm", a link one folder
				// above the page's own folder.
				Response.Write( string.Format( "{0} [<a href='{0}' target=_blank>View Errors</a>]\n", "~/Reports/Data/TestErrors.htm".Replace( "~", ".." ) ) );
				Response.Write( string.Format( " [<a href='?ClearErrorsFile'>Clear Errors</a>]\n", "~/Reports/Data/TestErrors.htm" ) );
			}
			Response.Write( "&nbsp;&nbsp;&nbsp;&nbsp;[<a href='TestIndex.aspx'>Unit Test Home</a>]\n" );
			Response.Write( " [<a href='?ShowState'>Current State</a>]\n" );
			Response.Write( " [<a href='../' target=_blank>Application Home</a>]\n" );
			Response.Write( "&nbsp;&nbsp;</p>\n");

            if( !Page.Request.IsAuthenticated )
            {
                Response.Write( "<h2><font color=#ff0033>Warning: An authenticated session is required to execute these tests.</font></h2>" );
            }

			// ShowState ends the response itself, so nothing is rendered after its table.
			if( this.Request.QueryString.Count > 0 && this.Request.QueryString[0] == "ShowState" )
				ShowState();
		}
 
		/// <summary>
		/// Writes one table in four sections: process memory counters, the current thread's name,
		/// priority and state, every session key with its value's type, and every cache entry with
		/// its value's type. Rows are numbered from 1 within each of the last two sections.
		/// </summary>
		private void ShowState()
		{
			Process CurProcess = Process.GetCurrentProcess();

			Response.Write("<table border=1 cellspacing=0 cellpadding=3>");
				Response.Write( string.Format("<tr><th colspan=2>Process Information</th></tr>") );
				Response.Write( string.Format("<tr><td>proc.HandleCount:</td><td>{0}&nbsp;</td></tr>", CurProcess.HandleCount ) );
				Response.Write( string.Format("<tr><td>proc.NonpagedSystemMemorySize:</td><td>{0}&nbsp;</td></tr>", CurProcess.NonpagedSystemMemorySize) );
				Response.Write( string.Format("<tr><td>proc.VirtualMemorySize:</td><td>{0}&nbsp;</td></tr>", CurProcess.VirtualMemorySize) );
				Response.Write( string.Format("<tr><td>proc.WorkingSet:</td><td>{0}&nbsp;</td></tr>", CurProcess.WorkingSet) );
				Response.Write( string.Format("<tr><td>proc.PrivateMemorySize:</td><td>{0}&nbsp;</td></tr>", CurProcess.PrivateMemorySize) );
				Response.Write( string.Format("<tr><td>proc.PagedMemorySize:</td><td>{0}&nbsp;</td></tr>", CurProcess.PagedMemorySize) );
				Response.Write( string.Format("<tr><td>proc.NonpagedSystemMemorySize:</td><td>{0}&nbsp;</td></tr>", CurProcess.NonpagedSystemMemorySize) );
				Response.Write( string.Format("<tr><td>proc.PeakWorkingSet:</td><td>{0}&nbsp;</td></tr>", CurProcess.PeakWorkingSet) );
				Response.Write( string.Format("<tr><td>proc.PeakVirtualMemorySize:</td><td>{0}&nbsp;</td></tr>", CurProcess.PeakVirtualMemorySize) );
				Response.Write( string.Format("<tr><td>proc.PeakPagedMemorySize:</td><td>{0}&nbsp;</td></tr>", CurProcess.PeakPagedMemorySize) );
				Response.Write( string.Format("<tr><td>proc.PagedSystemMemorySize:</td><td>{0}&nbsp;</td></tr>", CurProcess.PagedSystemMemorySize) );
				// Released straight after the last counter is read, because the object is not used
				// again.
				CurProcess.Dispose();

				Response.Write( string.Format("<tr><th colspan=2>Current Thread</th></tr>") );
				Response.Write( string.Format("<tr><td>System.Threading.Thread.CurrentThread.Name:</td><td>{0}&nbsp;</td></tr>", 
					System.Threading.Thread.CurrentThread.Name ) );
				Response.Write( string.Format("<tr><td>System.Threading.Thread.CurrentThread.Priority:</td><td>{0}&nbsp;</td></tr>", 
					System.Threading.Thread.CurrentThread.Priority ) );
				Response.Write( string.Format("<tr><td>System.Threading.Thread.CurrentThread.ThreadState:</td><td>{0}&nbsp;</td></tr>", 
					System.Threading.Thread.CurrentThread.ThreadState ) );

				Response.Write( string.Format("<tr><th colspan=2>Session Contents</th></tr>") );
				int nSessionCnt = 0;
				foreach( string sKey in Session )
				{
					object oVar = Session[sKey];
					// A null session value is shown as "null", since calling GetType on it would
					// throw.
					if( oVar == null ) 
						Response.Write( string.Format("<tr><td>{0} {1}</td><td>{2}&nbsp;</td></tr>", ++nSessionCnt, sKey, "null"));
					else 
						Response.Write( string.Format("<tr><td>{0} {1}</td><td>{2}&nbsp;</td></tr>", ++nSessionCnt, sKey, Session[sKey].GetType().ToString()));
				}

				Response.Write( string.Format("<tr><th colspan=2>ASP Cache Contents</th></tr>") );
				nSessionCnt = 0;
				foreach( DictionaryEntry deCache in Context.Cache )
				{
					Response.Write( string.Format("<tr><td>{0} {1}</td><td>{2}&nbsp;</td></tr>", ++nSessionCnt, deCache.Key, deCache.Value.GetType().ToString()));
				}

			Response.Write("</table>");

			Response.End();
		}


	}
}
