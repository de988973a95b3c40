using System;
using System.IO;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Threading;
using System.Globalization;

using System.Net;
using System.Security.Principal;
using System.ComponentModel;

namespace ELM.WebViewer.Reports
{
	/// <summary>
	/// This is the object that provides for the common web pages properties and methods.
	/// </summary>
	public class PELVAVIOWebPage : System.Web.UI.Page
	{
		private HtmlForm			m_objForm;				// The web object that encloses all controls in a form.
		private bool				m_bHasCreateChildControls;

		string						m_sEditReportCacheName;
		
		public Session				ELMSession;
		
		protected string BodyTag
		{ get { return "\n <BODY class='EEM'>\n"; } }


		public PELVAVIOWebPage()
		{
			m_objForm = new HtmlForm();
			m_objForm.ID = "Form";
			m_objForm.Name = m_objForm.ID;
		}

		public PELVAVIOWebPage( Session sSession ) : this()
		{
			ELMSession = sSession;
		}
	 
		public override void Dispose()
		{
			if(this.ELMSession!=null)
				this.ELMSession.Dispose();

			base.Dispose();
		 }

		/// <summary>
		/// Do not override OnLoad.  Override OnInit which is always called before OnLoad is called.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);

			CultureInfo ci;
			if(Request != null && Request.UserLanguages != null && Request.UserLanguages.Length > 0)
			{
				try
				{
					ci = new CultureInfo(Request.UserLanguages[0].Split(';')[0].Trim());
				}
				catch(ArgumentException)
				{
					ci = new CultureInfo("en-US");
				}
			}
			else
				ci = new CultureInfo("en-US");  // set a default

			if(ci.IsNeutralCulture)
			{
				ci = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
			}

			if(ci.IsNeutralCulture )
			{
				ci = new CultureInfo("en-US");
			}


			// Get the timeFormat and dateFormat if they exist and set it to the thread wide culture.
			string timeFormat = ELM.Common.Utils.AppSettings.Value[ "timeFormat" ];
            if (timeFormat != null && timeFormat != string.Empty)
            {
                ci.DateTimeFormat.ShortTimePattern = timeFormat;
                ci.DateTimeFormat.LongTimePattern = timeFormat;
            }

            string dateFormat = ELM.Common.Utils.AppSettings.Value["dateFormat"];
            if (dateFormat != null && dateFormat != string.Empty)
            {
                ci.DateTimeFormat.ShortDatePattern = dateFormat;
            }

			Thread.CurrentThread.CurrentCulture = ci;

			EnforceRequirement();
			RegisterHelpPage();
			ELMSession = new Session( Request );
		}

		public override System.Web.UI.ControlCollection Controls
		{
			get
			{
				if( !m_bHasCreateChildControls )
					return base.Controls;

				return m_objForm.Controls;
			}
		}

		protected virtual void RegisterHelpPage()
		{
			string sHelpPageScript = HelpPageScript;

			if( sHelpPageScript != String.Empty )
			{
				if( !ClientScript.IsClientScriptBlockRegistered( "PELVAVIOWebPage" ) )
					ClientScript.RegisterClientScriptBlock( GetType(), "PELVAVIOWebPage", sHelpPageScript );
			}
		}

		protected string HelpPageScript
		{ 
			get 
			{ 
				try
				{
					string FilePath = Request.PhysicalPath;
					if( FilePath.IndexOf(".aspx") > 0 )
					{
						FilePath = FilePath.Substring( 0, FilePath.IndexOf(".aspx") ).ToLower();
						FilePath += ".htm";

						if( System.IO.File.Exists(FilePath) )
						{
							string sRootPath = Server.MapPath( Request.ApplicationPath ).ToLower();

							string HelpURL =   Request.ApplicationPath + FilePath.Replace( sRootPath, "" );
							HelpURL = HelpURL.Replace( @"\", @"/" );

							string sScript = @"
		<SCRIPT FOR=window EVENT=onhelp><!--
			fnClickHelpButton();
		--></SCRIPT>
		<SCRIPT language=javascript><!--
			try
			{{
				window.focus();

        function fnClickHelpButton()
				{{
					try
					{{
      			fnShowHelp('{0}');
					}}
					catch(e) {{}}
				}}
				
				function fnShowHelp(sUrl)
				{{
					try
					{{
						window.showHelp(sUrl);
						event.returnValue = false;
					}}
					catch(e) {{}}
				}}
			}}
			catch(e) {{}}
		--></SCRIPT>";

							return String.Format( sScript, HelpURL );
						}
					}
				}
				catch{}

				return String.Empty;
			} 
		}


		protected override void CreateChildControls()
		{
			Control objBody = FindControl( "body" );

			if( objBody != null )
				objBody.Controls.Add( m_objForm );

			base.CreateChildControls();
			m_bHasCreateChildControls = true;
		}

		#region Methods to Access the ELM Report Object

		/// <summary>
		/// Gets the current report from the request query string.  Generates a new Report object if it doesn't exit in the cached.
		/// </summary>
		/// <returns>A Report object</returns>
		protected PELVAVIOReport GetEditableReportObjectFromQueryString()
		{
			string sReportName = GetReportNameFromQueryString( Context );

			if( sReportName == null || sReportName.Length < 1 )
				return null;

			string sRptCacheName = GetReportObjectCacheName( sReportName );

			PELVAVIOReport objReport = null;

			if( !Data.CacheManager.IsExpired( (Data.ReportDefinitionManager.GetEditReportCacheName( sReportName ) ) ) )
			{
				Object objRptObj = Session[ sRptCacheName ];
				if( objRptObj != null && objRptObj.GetType() == typeof( PELVAVIOReport ) )
					objReport = (PELVAVIOReport)objRptObj;
			}


			if ( objReport == null )
			{
				Data.ReportDefinitionXml	objReportDefn = GetEditableReportDefinitionFromQueryString();

				if( objReportDefn != null )
					objReport = new PELVAVIOReport( objReportDefn, Request );
			}


			if( objReport != null )
			{
				Session[ sRptCacheName ] = objReport;
				m_sEditReportCacheName = sReportName;
			}

			return objReport;
		}

		/// <summary>
		/// Gets the current report from the request query string.  Generates a new ReportDefinitionXml object if it doesn't exit in the cached.
		/// Warning: This method may modify the ReportDefinitionXml object as the result of user preferences (i.e.- overwrite report type).
		/// </summary>
		/// <returns>A ReportDefinitionXml object</returns>
		protected virtual PELVAVIOReport GetReportObjectFromQueryString()
		{
			return GetReportObjectFromQueryString( ELMSession, Context );
		}

		/// <summary>
		/// Gets the current report from the request query string.  Generates a new ReportDefinitionXml object if it doesn't exit in the cached.
		/// Warning: This method may modify the ReportDefinitionXml object as the result of user preferences (i.e.- overwrite report type).
		/// </summary>
		/// <returns>A ReportDefinitionXml object</returns>
		public static PELVAVIOReport GetReportObjectFromQueryString( Session ELMSession, HttpContext httpContext )
		{
			Data.ReportDefinitionXml objReportDefn = GetReportDefinitionFromQueryString( httpContext );

			if( objReportDefn != null )
				return new PELVAVIOReport( objReportDefn, httpContext.Request );

			return null;
		}

		static string GetReportObjectCacheName( string sReportName )
		{
			return "EditPELVAVIOReportCache/" + sReportName;
		}
		
		static string GetReportDefinitionCacheName( string sReportName )
		{
			return "EditReportDefinitionXmlCache/" + sReportName;
		}
		

		protected string GetReportNameFromQueryString()
		{
			return GetReportNameFromQueryString( Context );
		}
		
		public static string GetReportNameFromQueryString( HttpContext Context )
		{
			return Context.Request.QueryString[ PELVAVIOReport.IDS_REPORTFILE ];
		}

		/// <summary>
		/// Gets the current report from the request query string.  Generates a new ReportDefinitionXml object if it doesn't exit in the cached.
		/// Warning: This method may modify the ReportDefinitionXml object as the result of user preferences (i.e.- overwrite report type).
		/// </summary>
		/// <returns>A ReportDefinitionXml object</returns>
		protected Data.ReportDefinitionXml GetEditableReportDefinitionFromQueryString()
		{
			string sReportName = GetReportNameFromQueryString( Context );

			if( sReportName == null || sReportName.Length < 1 )
				return null;

			Data.ReportDefinitionXml objReportDefn = null;

			string sRptCacheName = GetReportDefinitionCacheName(sReportName);

			if( !Data.CacheManager.IsExpired( (Data.ReportDefinitionManager.GetEditReportCacheName( sReportName ) ) ) )
			{
				Object objReport = Session[ sRptCacheName ];
				if( objReport != null && objReport.GetType() == typeof( Data.ReportDefinitionXml ) )
					objReportDefn = (Data.ReportDefinitionXml)objReport;

			}

			if ( objReportDefn == null )
			{
				objReportDefn = Data.ReportDefinitionManager.GetEditableReport( sReportName, Context );
			}

			if( objReportDefn != null && objReportDefn.ReadOnly )
			{
				string sUserName = objReportDefn.EditUserName;
				string sReportTitle = objReportDefn.Title;
				
				string sMsg = string.Format( "The report {0} is currently being edited by {1} ", sReportTitle, sUserName );

				Response.Write( string.Format( "<script language=javascript><!--\nalert('{0}');\nwindow.close();\n--></script>\n", HttpUtility.JavaScriptStringEncode( sMsg ) ) );

				string sScript = @"window.close();";

				Response.Write( string.Format( "<input type=button onclick='{0}' value='{1}' title='{2}'>",
					sScript, ELM.Resources.LocalizedString.GetLocalizedStringByID( "IDS_CLOSE" ), 
					ELM.Resources.LocalizedString.GetLocalizedStringByID( "IDS_CLOSETOOLTIP" ) ) );

				objReportDefn = null;
			}


			if( objReportDefn != null )
			{
				Session[ sRptCacheName ] = objReportDefn;
				m_sEditReportCacheName = sReportName;
			}

			return objReportDefn;
		}


		/// <summary>
		/// Gets the current report from the request query string.  Generates a new ReportDefinitionXml object if it doesn't exit in the cached.
		/// Warning: This method may modify the ReportDefinitionXml object as the result of user preferences (i.e.- overwrite report type).
		/// </summary>
		/// <returns>A ReportDefinitionXml object</returns>
		protected virtual Data.ReportDefinitionXml GetReportDefinitionFromQueryString()
		{
			return GetReportDefinitionFromQueryString( Context );
		}

		/// <summary>
		/// Gets the current report from the request query string.  Generates a new ReportDefinitionXml object if it doesn't exit in the cached.
		/// Warning: This method may modify the ReportDefinitionXml object as the result of user preferences (i.e.- overwrite report type).
		/// </summary>
		/// <returns>A ReportDefinitionXml object</returns>
		public static Data.ReportDefinitionXml GetReportDefinitionFromQueryString( HttpContext Context )
		{
			string sReportName = GetReportNameFromQueryString( Context );
			if( sReportName != null )
				return Data.ReportDefinitionManager.GetReport( sReportName, Context );

			return null;
		}
		#endregion

		protected void PageLevelError( string strErrorMessage )
		{
			Label lblMessageHeader = new Label();
			lblMessageHeader.CssClass = "ErrorMessage";
			lblMessageHeader.Text = ELM.Resources.LocalizedString.GetLocalizedStringByID( "PageLevelError" );
			Controls.Add( lblMessageHeader );
				
			Label lblErrorMessage = new Label();
			lblErrorMessage.CssClass = "ErrorMessage";
			lblErrorMessage.Text = strErrorMessage;
			Controls.Add( lblErrorMessage );
		}

		protected void EnforceRequirement()
		{
			if( !Page.Request.IsAuthenticated )
			{
				Page.Response.StatusCode = Convert.ToInt32( HttpStatusCode.Unauthorized );
				Page.Response.StatusDescription = HttpStatusCode.Unauthorized.ToString();
				HttpContext.Current.ApplicationInstance.CompleteRequest();
				Page.Response.End();
			}
		}


		public void AddLiteral( string format, params object[] args )
		{
			Controls.Add( new LiteralControl ( string.Format( format, args ) ) );
		}

		public static string fnDialog_ScriptBlock
		{
			get{ return @"
<script language=javascript><!--
	function fnDialog(sURL,sHeight,sWidth)
	{
		var sSettings = 
			'center:yes; dialogHeight:' + sHeight + '; dialogWidth:' + sWidth + '; resizable:yes; status:no; scroll:yes;';
		window.showModalDialog(sURL,'',sSettings);
		window.navigate(window.location.href);
	}
--></script>
";}
		}

		/// <summary>
		/// Clears any report objects saved in the session variables.
		/// </summary>
		protected void ClearEditReportCacheName()
		{
			m_sEditReportCacheName = string.Empty;
		}

		/// <summary>
		/// Clears any report objects saved in the session variables.
		/// </summary>
		protected void ClearEditCache()
		{
			if( m_sEditReportCacheName == null )
				return;

			if( m_sEditReportCacheName.Length > 1 )
			{
				Data.ReportDefinitionManager.DeleteTemporyReportDefinitionFromCache( m_sEditReportCacheName );

				//Clear the Session objects.
				Session.Remove( GetReportObjectCacheName( m_sEditReportCacheName ) );
				Session.Remove( GetReportDefinitionCacheName( m_sEditReportCacheName ) );

				m_sEditReportCacheName = string.Empty;
			}
		}

		protected virtual void OnOk()
		{
			ClearEditCache();
		}
		
		protected virtual void OnCancel()
		{ 
			ClearEditCache();
		}

		protected string FullFolderPathELMMMCXSLT
		{
			get 
			{ 
				System.IO.FileInfo fi=new System.IO.FileInfo(Server.MapPath("."));
				return fi.Directory+"\\elmmmc.xslt";
			}
		}

		#region Failover status

		/// <summary>
		/// Determine if we are in "failover mode".
		/// </summary>
		protected bool ServerInFailoverMode
		{
			get
			{
				TNTRELib.ITNTDatabase3 pITNTDatabase3 = (TNTRELib.ITNTDatabase3)ELMSession.PELVAVIOSession.Database;
				return( pITNTDatabase3.DatabaseFailover == 1 );
			}
		}

		/// <summary>
		/// Determine if both PrimaryDataStore and FailOverDataStore are unavailable.
		/// </summary>
		protected bool PrimaryAndFailOverDataStoreUnavailable
		{
			get
			{
				TNTRELib.ITNTDatabase3 pITNTDatabase3 = (TNTRELib.ITNTDatabase3)ELMSession.PELVAVIOSession.Database;
				return( pITNTDatabase3.DatabaseStoreUnavailable == 1 );
			}
		}

		#endregion
		
		/// <summary>
		/// WebPages get the standard footer strip.
		/// </summary>
		protected static string GetFootStripHtml()
		{
			string sFooterHtml = String.Empty;

			sFooterHtml += String.Format( "<DIV ID='{0}'> \n", "PageFooter" );

			sFooterHtml +=  ELM.Common.HTML.PageFooter.GetHTMLFooterStrip( @"images\" );

			sFooterHtml +=  String.Format( "</DIV > \n", "PageHeader" );

			return sFooterHtml ;
		}

		public virtual void ShowPageHeading()
		{
			string sCurTitle = ELMSession.PELVAVIOSession.ItemName.ToString();

			ShowPageHeading( sCurTitle, string.Empty );
		}


		public virtual void ShowPageHeading( string sTitle, string sRightTitle )
		{
			Control objBody = FindControl( "body" );

			if( objBody != null && objBody is HtmlGenericControl )
			{
				HtmlGenericControl body = (HtmlGenericControl) objBody;
				body.Attributes["class"] = "EEM";
			}

            string sLeftTitle = @"<H1><B>" + sTitle + @"</B></H1>";
			
			sRightTitle = @"<p>" + sRightTitle + @"</p>";

			Global.ShowHeading( this, sLeftTitle, sRightTitle );
            
        }
	}
}
