using System;
using System.Data.Common;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer.Reports {
	/// <summary>
	/// Footer shown at the bottom of reports.
	/// </summary>
	public class PELVAVIOReportFooter : WebControl {
		#region CLASS MEMBERS

		/// <summary>
		/// Cache the product description string since it is a long call
		/// to process.
		/// </summary>
		static string m_sELMProduct = null;
		
		
		/// <summary>
		/// Session used for product and database information
		/// </summary>
		ELM.WebViewer.Session ELMSession;
		
		#endregion //CLASS MEMBERS


		
		#region PUBLIC METHODS
		
		public PELVAVIOReportFooter( ELM.WebViewer.Session ELMSession ) {
			this.ELMSession = ELMSession;
			// The control id is a GUID with its dashes removed, which gives 32 hex characters, so
			// every footer gets a distinct id.
			this.ID = System.Guid.NewGuid().ToString().Replace("-", "");

			// The static cache is filled only while it is null. If reading the description throws,
			// the exception is swallowed and the field stays null, so the next footer tries again.
			if( PELVAVIOReportFooter.m_sELMProduct == null ) {
				try {
					PELVAVIOReportFooter.m_sELMProduct = ELMSession.PELVAVIOSession.Description;
				}
				catch {} //do nothing
			}
			
		}
		
		#endregion //PUBLIC METHODS
		
		
		
		#region OVERRIDES
		
		protected override void CreateChildControls() {
			try {
				base.CreateChildControls ();
				
				string builder = "";

				//product info
				//
				builder += String.Format(@"<table width='100%' ");
				
				if( !IsPrintView ) {
					builder += String.Format(@"bgcolor={0} style='color:white;' border=1 ", AppSettings.ProductBackgroundColor);
				}
				
				builder += String.Format(@"cellpadding=2 cellspacing=0><tr><td>");
				builder += String.Format("<p align=center>");
				builder += String.Format("<small><b>www.product-vendor.example</b></small><br>");
				builder += String.Format("<small><small>Copyright (c) 1996-2014 Example Vendor Corp.</small></small><br>");
				builder += String.Format("<small><small>All rights reserved.</small></small></p>");
				
				builder += String.Format("</td></tr></table>\n");
				
				// ParseControl turns the assembled markup into controls so it can be added as one
				// child.
				Controls.Add( Page.ParseControl(builder) );
				
				
				//add sqldebug if it exists
				try {
					// This row appears whenever the sqldebug key is present, whatever its value.
					// Any failure here is swallowed so the footer itself still renders.
					if( Context.Request.QueryString["sqldebug"] != null )
						Controls.Add( new LiteralControl(String.Format(@"<p>{0}</p>", HttpUtility.HtmlEncode(GetDisplayConnectionString(ELMSession.DataManager.ConnectionString)) )) );
				}
				catch {} //do nothing
			}
			catch( System.SystemException ) {}
		}
		
		#endregion //OVERRIDES
		
		
		/// <summary>
		/// DbConnectionStringBuilder parses the key/value pairs, so the Password and Pwd entries
		/// are dropped wherever they appear. For example, "Server=a;Pwd=b" comes back holding only
		/// the Server entry.
		/// </summary>
		private static string GetDisplayConnectionString( string sConnectionString ) {
			DbConnectionStringBuilder csb = new DbConnectionStringBuilder();
			csb.ConnectionString = sConnectionString;
			csb.Remove("Password");
			csb.Remove("Pwd");
			return csb.ConnectionString;
		}
		
		
		/// <summary>
		/// True when the query string contains the printable key, whatever its value is.
		/// </summary>
		public bool IsPrintView {
			get { return Context.Request.QueryString[ELM.WebViewer.Reports.PELVAVIOReport.IDS_PRINTABLE] != null; }
		}
	}
}
