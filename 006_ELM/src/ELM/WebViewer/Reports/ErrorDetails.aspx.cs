/*
 * Records exceptions per report in a binary-serialized list on disk and renders that list as an
 * error-history page. AppendException is the static entry point for other code: it resolves a
 * per-report file from the request context, then reads, extends and rewrites the list. The page's
 * CreateChildControls reads the same file and builds a table with the newest entry first. Its
 * Clear button empties the list, and its Close button replaces the page with a script that closes
 * the window. Every read and write of the list file holds a lock on the ErrorDetails type.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ELM.Resources;
using ELM.WebViewer.WebControls;

using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace ELM.WebViewer.Reports
{
	/// <summary>
	/// Summary description for ErrorDetails.
	/// </summary>
	public class ErrorDetails : ELM.WebViewer.Reports.PELVAVIOWebPage
	{
		#region Protected Members

		/// <summary>
		/// One stored entry: the exception, the local time the entry was created, and the report
		/// title. It is marked Serializable so BinaryFormatter can write it inside the ArrayList.
		/// </summary>
		[Serializable]
		protected class PELVAVIOError
		{
			private Exception m_objException;
			private DateTime m_objDateTime;
			private string m_sReportTitle;

			public PELVAVIOError(Exception except, string sReportTitle)
			{
				m_objException = except;
				m_objDateTime = DateTime.Now;
				m_sReportTitle = sReportTitle;
			}
			public Exception Exception { get{ return m_objException; } }
			public System.DateTime Timestamp { get{ return m_objDateTime; } }
			public string ReportTitle { get{ return m_sReportTitle; } }
		}
		#endregion

		#region Class Member Declarations
		private const string	EXCEPTIONS				= "PELVAVIOExceptions";
		/// <summary>
		/// Application-relative folder where each report title gets its own .err file.
		/// </summary>
		private const string	ERRORS_FOLDER			= "~/Reports/Data/Errors/";
		/// <summary>
		/// Title used when no report title is found. It also names the fallback file, System.err.
		/// </summary>
		private const string	ERRORS_DEFAULT_FILENAME	= "System";
		public const string		TEST_ERRORS_FILE		= "~/Reports/Data/TestErrors.htm";

		/// <summary>
		/// When true, AppendException also appends an HTML trace of the exception to
		/// TEST_ERRORS_FILE.
		/// </summary>
		public static bool m_bUnitTest = false;
		#endregion

		#region Event Handlers
		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#endregion
		
		#region Public Members
		public static void AppendException( Exception e, HttpContext Context)
		{
			// Make sure that there is a folder to hold errors
			string sDir = Context.Server.MapPath(ERRORS_FOLDER);
			if (!Directory.Exists(sDir))
			{
				try
				{
					Directory.CreateDirectory(sDir);
				}
				catch (Exception)
				{
					// If the folder cannot be created, the exception is dropped rather than
					// raising a new error from the error path.
					return;
				}
			}

			string sFileName = GetFileName(Context);

			ArrayList arrExceptions;
//////////////// Serialized access to the exceptions file
lock(typeof(ErrorDetails))
{
			// Read, append and write happen under one lock so that two requests in this process
			// cannot each rewrite the file and lose the other's entry.
			arrExceptions = Deserialize(sFileName);
			// A null result with the file present means the file could not be read. In that case
			// nothing is written, so an existing but unreadable log is not replaced by a one-entry
			// list.
			if (arrExceptions == null && !File.Exists(sFileName)) arrExceptions = new ArrayList();
			
			if (arrExceptions != null)
			{
				arrExceptions.Add(new PELVAVIOError(e, ErrorDetails.GetReportTitle(Context)));
				Serialize(sFileName, arrExceptions);
			}
} // lock

			// for unit testing purpose only
			if (m_bUnitTest)
			{
				// Serialized access to the TestErrors.htm file
				lock(typeof(ErrorDetails))
				{				
					StreamWriter writer = null;
					try
					{
						// Opened in append mode, so each call adds a paragraph with the time,
						// message and stack trace, followed by one paragraph per inner exception,
						// outermost first.
						writer = new StreamWriter(Context.Server.MapPath(TEST_ERRORS_FILE), true);
						writer.Write("<p><b>{0}</b><br><font color=#ff0033>{1}</font><br>{2}</p>", DateTime.Now, e.Message, e.StackTrace);
						for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
						{
							writer.Write("<p><font color=#ff0033>{0}</font><br>{1}</p>", inner.Message, inner.StackTrace);
						} // for
						writer.Close();
					}
					catch {}
					finally
					{
						if (writer != null)
							writer.Close();
					} // try
				} // lock
			} // if
		} // AppendException
		#endregion
		
		/// <summary>
		/// Serializes into memory before opening the file. A formatting failure therefore throws
		/// before FileMode.Create truncates the old file, and the catch leaves the previous log
		/// intact.
		/// </summary>
		private static void Serialize(string sFileName, ArrayList arrExceptions)
		{
			Stream stream = null;
			try
			{
				IFormatter formatter = new BinaryFormatter();
				MemoryStream buffer = new MemoryStream();
				formatter.Serialize(buffer, arrExceptions);
				stream = new FileStream(sFileName, FileMode.Create, FileAccess.Write, FileShare.None);
				buffer.WriteTo(stream);
			}
			catch {}
			finally
			{
				if (stream != null)
					stream.Close();
			} // try
		} // Serialize

		/// <summary>
		/// Returns null for a missing file, a read failure, or content that is not an ArrayList.
		/// Callers use File.Exists to tell a missing file from a bad one.
		/// </summary>
		private static ArrayList Deserialize(string sFileName)
		{
			ArrayList arrExceptions = null;
			Stream stream = null;
			try
			{
				IFormatter formatter = new BinaryFormatter();
				stream = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				arrExceptions = (ArrayList)formatter.Deserialize(stream);
			}
			catch
			{
				arrExceptions = null;
			}
			finally
			{
				if (stream != null)
					stream.Close();
			} // try
			return arrExceptions;
		} // Deserialize

		/// <summary>
		/// Precedence is the Report query value, then the session value, then "System"; an empty
		/// string counts as missing. For example, no query value and no session value gives
		/// "System".
		/// </summary>
		private static string GetReportTitle(HttpContext Context)
		{
			// determine the title of the report that has the exception
			string sTitle = Context.Request.QueryString["Report"];
			if ((sTitle == null) || (sTitle == string.Empty))
				sTitle = (string)Context.Session[ELM.WebViewer.Reports.PELVAVIOReport.IDS_REPORTTITLE];
			if ((sTitle == null) || (sTitle == string.Empty))
				sTitle = ERRORS_DEFAULT_FILENAME;
			return sTitle;
		}

		private static string GetFileName(HttpContext Context)
		{
			// determine the title of the report that has the exception
			string sTitle = GetReportTitle(Context);
			// Spaces are removed, so "Daily Sales" maps to DailySales.err. ErrorsLink strips
			// spaces the same way, so its links open the same file.
			sTitle = sTitle.Replace(" ", "");

			// keep the errors file inside the errors folder
			string sBase = Path.GetFullPath(Context.Server.MapPath(ERRORS_FOLDER)).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string sPath = Path.GetFullPath(Context.Server.MapPath(string.Format("{0}{1}.err", ERRORS_FOLDER, sTitle)));
			// The full path must start with the folder path plus a separator, compared without
			// regard to case. A title containing ..\ resolves outside the folder and falls back to
			// System.err.
			if (!sPath.StartsWith(sBase, StringComparison.OrdinalIgnoreCase))
				sPath = Context.Server.MapPath(string.Format("{0}{1}.err", ERRORS_FOLDER, ERRORS_DEFAULT_FILENAME));

			return sPath;
		}
		/// <summary>
		/// Formats the link text from sFormat and args, then points the link at this page for the
		/// given report title.
		/// </summary>
		public static string ErrorsLink(string sReportTitle, string sFormat, params object[] args)
		{
			string sMsg = string.Format(sFormat, args);
			return string.Format("<a href='ErrorDetails.aspx?Report={0}'>{1}</a>", sReportTitle.Replace(" ", ""), sMsg);
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent wires Page_Load before the base class raises Init.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP+ Windows Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		/// <summary>
		/// Empties the list and rewrites it as an empty file rather than deleting it. If the file
		/// cannot be read, nothing is cleared. The window is closed either way.
		/// </summary>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			string sFileName = GetFileName(Context);
			ArrayList arrExceptions;
lock(typeof(ErrorDetails))
{
			arrExceptions = Deserialize(sFileName);
			if (arrExceptions != null)
			{
				arrExceptions.Clear();
				Serialize(sFileName, arrExceptions);
			} // if
} // lock
			btnClose_Click(sender, e);
		} // btnClear_Click

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Clearing removes the history table, so the response renders only the script that
			// closes the window.
			Controls.Clear();
			Controls.Add(new LiteralControl("<script for=window event=onload><!--\n window.close();\n--></script>\n"));
		}

		#region CreateChildControls
		protected override void CreateChildControls()
		{			
			base.CreateChildControls();

			string sFilename = GetFileName(Context);
			ArrayList arrExceptions = null; ;
lock(typeof(ErrorDetails))
{
			// The read takes the same lock as the writers, so it does not see a file that a
			// request in this process is still rewriting.
			arrExceptions = Deserialize(sFilename);
} // lock

			Controls.Add(new LiteralControl("<H1>" + LocalizedString.GetLocalizedStringByID("Error History") + "</H1>"));
			// A missing, unreadable or empty log all show the same message, with only a close
			// button.
			if ((arrExceptions == null) || (arrExceptions.Count < 1))
			{
				Controls.Add(new LiteralControl("<p>" + LocalizedString.GetLocalizedStringByID("No Errors") + "</p>"));

				// display the Cancel button, only
				Button btnCancel = new Button();
				btnCancel.Click += new EventHandler(btnClose_Click);
				btnCancel.Text = LocalizedString.GetLocalizedStringByID("IDS_CLOSEWINDOW");
				Controls.Add(btnCancel);
			} // if
			else
			{
				// display the action buttons
				Button btnOk = new Button();
				btnOk.Click += new EventHandler(btnClose_Click);
				btnOk.Text = LocalizedString.GetLocalizedStringByID("IDS_CLOSEWINDOW");
				Controls.Add(btnOk);
				
				Controls.Add(new LiteralControl("&nbsp;"));
				
				Button btnClear = new Button();
				btnClear.Click += new EventHandler(btnClear_Click);
				btnClear.Text = LocalizedString.GetLocalizedStringByID("IDS_CLEARERRORLOG");
				Controls.Add(btnClear);

				Controls.Add(new LiteralControl("<br>&nbsp;<br>"));
				
				Table table = new Table();
				table.Font.Size = FontUnit.Point(10);
				table.BorderWidth = Unit.Pixel(1);
				table.CellSpacing = 0;
				table.CellPadding = 3;
        
				TableRow row = new TableRow();
				row.BackColor = Color.Honeydew;

				TableHeaderCell header = new TableHeaderCell();
				header.HorizontalAlign = HorizontalAlign.Left;
				header.Text = "<p>" + LocalizedString.GetLocalizedStringByID("Index") + "</p>";
				row.Cells.Add(header);
				
				header = new TableHeaderCell();
				header.HorizontalAlign = HorizontalAlign.Left;
				header.Text = LocalizedString.GetLocalizedStringByID("Source");
				row.Cells.Add(header);

				header = new TableHeaderCell();
				header.HorizontalAlign = HorizontalAlign.Left;
				header.Text = LocalizedString.GetLocalizedStringByID("Message");
				row.Cells.Add(header);

				table.Rows.Add(row);

				// Counts down from Count to 1 so that the most recently appended entry is shown
				// first. i is the 1-based number shown in the first column; with three entries the
				// rows read 3, 2, 1.
				for (int i = arrExceptions.Count; i > 0; --i)
				{
					PELVAVIOError error = (PELVAVIOError)arrExceptions[i-1];
					// Entries without an exception are skipped, but the remaining rows keep their
					// original numbers.
					if (error != null && error.Exception != null)
					{
						row = new TableRow();
            
						// Odd numbers share the header's shading; with three entries, rows 3 and 1
						// are shaded.
						if ((i % 2) == 1)
							row.BackColor = Color.Honeydew;

						TableCell cell = new TableCell();
						cell.VerticalAlign = VerticalAlign.Top;
						cell.Text = i.ToString();
						row.Cells.Add(cell);

						string sSource = string.Format("{0}<br>{1}<br>{2}&nbsp;{3}",
							HttpUtility.HtmlEncode(error.Exception.Source), HttpUtility.HtmlEncode(error.ReportTitle),
							error.Timestamp.ToShortDateString(), error.Timestamp.ToLongTimeString());
						cell = new TableCell();
						cell.VerticalAlign = VerticalAlign.Top;
						cell.Wrap = false;
						cell.Text = sSource;
						row.Cells.Add(cell);

						cell = new TableCell();
						cell.VerticalAlign = VerticalAlign.Top;
						cell.Text = "<p>" + ExceptionMessage(error.Exception) + "</p>";
						// The stack trace is null for an exception that was never thrown, so the
						// call-stack block is left out. Otherwise line breaks are converted to
						// <br> after encoding.
						if (error.Exception.StackTrace != null)
							cell.Text += string.Format("<code>{0}: <br/>{1}</code>", LocalizedString.GetLocalizedStringByID("CallStack"),
								HttpUtility.HtmlEncode(error.Exception.StackTrace).Replace("\n", "<br>"));
						row.Cells.Add(cell);

						table.Rows.Add(row);
					} // if
				} // for

				// display the errors
				Controls.Add(table);
			}
		} // CreateChildControls
		#endregion
		
		#region ExceptionMessage
		/// <summary>
		/// Recurses down the inner-exception chain, HTML-encoding each message and joining them
		/// outermost first. For example, "A" with inner "B" gives "A&lt;br&gt;B".
		/// </summary>
		private string ExceptionMessage(Exception ex)
		{
			// Display the Exceptions as a treelist
			string sMessage = HttpUtility.HtmlEncode(ex.Message);
			if( ex.InnerException != null){
				sMessage = sMessage + "<br>";
				sMessage = sMessage + ExceptionMessage(ex.InnerException) ;		
			}
			return sMessage;
		}
		#endregion
	}
}
