/*
 * Renders a report as an ASP.NET control built from a ReportDefinitionXml, and keeps the report's
 * monitor items in step with the COM monitoring session. CreateChildControls picks one of two
 * layouts from the query string. The printable layout is a fixed-width table holding the header,
 * every enabled chapter, the glossary and a footer. The interactive layout adds a navigator column
 * beside a single selected chapter. The report filter is kept in ASP.NET session state under a key
 * derived from the definition's file name. EnsureMonitorItemsExist and EnsureMonitorItemsAssigned
 * import monitor items, write back-references to this report into them, attach them to agent
 * categories and detach or delete them; every COM reference they take is released with
 * Marshal.ReleaseComObject in finally blocks.
 */
namespace ELM.WebViewer.Reports
{
using System;
using System.Net.Mail;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.InteropServices;
using ELM.Resources;
using ELM.WebViewer.Data;
using ELM.WebViewer.Utilities;
using PELVAVIO = TNTAELib;

public class PELVAVIOReport : WebControl, INamingContainer
{
	/// <summary>
	/// Error codes compared against COMException.ErrorCode; the int ErrorCode widens to long, so
	/// these negative values compare directly.
	/// </summary>
	public class HRESULT
	{
		public HRESULT(){}
		static public long DISP_E_MEMBERNOTFOUND = -2147352573L;
		/// <summary>
		/// The reference writers turn this code into a "locked by another user" message that names
		/// the item.
		/// </summary>
		static public long PELVAVIO_E_ITEMLOCKEDBYANOTHERUSER = -1073736765L;
	}

	/// <summary>
	/// Name of the item property that holds the list of report file names referring to the item.
	/// </summary>
	private             const     string      REPORT_REFERENCES_PROPERTY = "DisplayMessageWhenEdited";
	/// <summary>
	/// Written in front of the stored reference list, and stripped before the list is parsed, so it
	/// never counts as a report name.
	/// </summary>
	private             const     string      REPORT_REFERENCES_PROPERTY_PROMPT = "Caution, this item collects data for the following reports\r\n";
	/// <summary>
	/// Compared with ITNTItem.ItemType in EnsureMonitorItemsExist; a match makes the item be cast
	/// to a performance collector.
	/// </summary>
	private             const     int         PELVAVIO_PE_COLLECTOR_ID = 0x05040001;
	private             ReportDefinitionXml     				    m_objPELVAVIOReportDefinition;
	private             PELVAVIOReportGlossary                           m_objGlossary;
	/// <summary>
	/// Only one layout's fields are set per request: the interactive pair or the printable pair,
	/// chosen by IsPrintView.
	/// </summary>
	private             Table                                       m_objTableInteractive;
	private             TableCell                                   m_objTableCellMainContentInteractive;
	private             Table                                       m_objTablePrintable;
	private             TableCell                                   m_objTableCellMainContentPrintable;
	private             TableCell                                   m_objTableCellHeaderInteractive;
	private             TableCell                                   m_objTableCellHeaderPrintable;
	/// <summary>
	/// Created in the constructor from the HTTP request, disposed and nulled in OnUnload, and
	/// disposed again by Dispose only if still non-null.
	/// </summary>
	public Session ELMSession;

	#region IDS_
	/// <summary>
	/// Pixel width of the printable table and of the interactive main content cell.
	/// </summary>
	static public readonly      int         MAX_PAGE_WIDTH = 650;
	/// <summary>
	/// Query-string keys. IsPrintView and IsScheduledJob test only whether the key is present, so
	/// any value, even an empty one, switches the mode on.
	/// </summary>
	static public           string          IDS_PRINTABLE = "Printable";
	static public           string          IDS_SCHEDULEDJOB = "ScheduledJob";
	static public           string          IDS_REPORTFILE = "ReportFile";
	static public           string          IDS_SCHEDULEID = "ScheduleID";
	static public           string          IDS_REPORTTITLE = "ReportTitle";
	#endregion

	/// <summary>
	/// The fixed ID "Report" gives child controls under this naming container predictable client
	/// IDs.
	/// </summary>
	public PELVAVIOReport(ReportDefinitionXml objPELVAVIOReportDefinition, System.Web.HttpRequest httpRequest)
	{
		m_objPELVAVIOReportDefinition = objPELVAVIOReportDefinition;
		ID = "Report";
		this.ELMSession = new Session(httpRequest);
	}

	public override void Dispose()
	{
		if (ELMSession != null)
			ELMSession.Dispose();
		base.Dispose();
	}
	/// <summary>
	/// Nulling the session after disposing it stops a later Dispose call from disposing it a second
	/// time.
	/// </summary>
	protected override void OnUnload(EventArgs e)
	{
		if (ELMSession != null)
			ELMSession.Dispose();
		ELMSession = null;
		base.OnUnload(e);
	}
	/// <summary>
	/// The query string decides the layout on each request, because IsPrintView reads
	/// Context.Request; this needs the control to be in a page with a live context.
	/// </summary>
	protected override void CreateChildControls()
	{
		base.CreateChildControls ();

		// The printable glossary uses the report-wide glossary nodes, while the interactive view
		// uses either these or the selected chapter's own nodes.
		if (IsPrintView) // printable view
		{
			m_objGlossary = new PELVAVIOReportGlossary(m_objPELVAVIOReportDefinition.GlossaryNodes);

			m_objTablePrintable = new Table();
			m_objTablePrintable.Attributes["width"] = MAX_PAGE_WIDTH.ToString();
			TableRow objTableRow = new TableRow();
			m_objTableCellHeaderPrintable = new TableCell();
			m_objTableCellHeaderPrintable.Controls.Add(new PELVAVIOReportHeader(this));
			objTableRow.Cells.Add(m_objTableCellHeaderPrintable);
			m_objTablePrintable.Rows.Add(objTableRow);

			objTableRow = new TableRow();
			m_objTableCellMainContentPrintable = new TableCell();
			m_objTableCellMainContentPrintable.VerticalAlign = VerticalAlign.Top;
			objTableRow.Cells.Add(m_objTableCellMainContentPrintable);
			m_objTablePrintable.Rows.Add(objTableRow);

			// Chapters builds a new list of enabled chapter controls on each access, so the list
			// is enumerated once here and each control is added directly.
			foreach (PELVAVIOReportChapter objPELVAVIOReportChapter in Chapters)
			{
				m_objTableCellMainContentPrintable.Controls.Add(objPELVAVIOReportChapter);
			}
			m_objTableCellMainContentPrintable.Controls.Add(m_objGlossary);

			objTableRow = new TableRow();
			TableCell objTableCell = new TableCell();
			objTableCell.Controls.Add(new PELVAVIOReportFooter(this.ELMSession));
			objTableRow.Cells.Add(objTableCell);
			m_objTablePrintable.Rows.Add(objTableRow);

			Controls.Add(m_objTablePrintable);
		}
		else		// interactive view
		{
			// Two-column table: the header and footer rows span both columns, and the middle row
			// holds the navigator and the content.
			m_objTableInteractive = new Table();
			{
				TableRow objTableRow = new TableRow();
				m_objTableCellHeaderInteractive = new TableCell();
				m_objTableCellHeaderInteractive.VerticalAlign = VerticalAlign.Top;
				m_objTableCellHeaderInteractive.ColumnSpan = 2;
				m_objTableCellHeaderInteractive.Controls.Add(new PELVAVIOReportHeader(this));
				objTableRow.Cells.Add(m_objTableCellHeaderInteractive);
				m_objTableInteractive.Rows.Add(objTableRow);

				objTableRow = new TableRow();
				{
					TableCell objTableCell = new TableCell();
					objTableCell.VerticalAlign = VerticalAlign.Top;
					objTableCell.Wrap = false;
					// Wrap is off so the navigator column keeps its width next to the fixed-width
					// content cell.
					objTableCell.Controls.Add(new PELVAVIOReportNavigator(this.ELMSession,m_objPELVAVIOReportDefinition));
					objTableRow.Cells.Add(objTableCell);

					m_objTableCellMainContentInteractive = new TableCell();
					m_objTableCellMainContentInteractive.VerticalAlign = VerticalAlign.Top;
					m_objTableCellMainContentInteractive.Width = Unit.Pixel(MAX_PAGE_WIDTH);
					{
						// Each Chapters access below rebuilds the list, so the chapter control
						// that gets added is the instance fetched in the in-range branch.
						int nSelectedChapter = PELVAVIOReportNavigator.SelectedChapter(this.Context);
						PELVAVIOReportChapter objPELVAVIOReportChapter = null;
						if (nSelectedChapter < Chapters.Count && nSelectedChapter >= 0)
							objPELVAVIOReportChapter = (PELVAVIOReportChapter)Chapters[nSelectedChapter];
						m_objTableCellMainContentInteractive.Controls.Clear();
						// Index handling with three enabled chapters: 0 to 2 shows that chapter
						// followed by its own glossary, 3 or higher shows the report glossary, and
						// -1 shows the "select a chapter" prompt. With no chapters, a negative
						// index leaves the cell empty.
						if (nSelectedChapter >= Chapters.Count)
						{
							m_objTableCellMainContentInteractive.Controls.Add(new PELVAVIOReportGlossary(m_objPELVAVIOReportDefinition.GlossaryNodes));
						}
						else if (Chapters.Count > 0)
						{
							if (null == objPELVAVIOReportChapter)
							{
								string sText = LocalizedString.GetLocalizedStringByID("IDS_SELECT_CHAPTER_TO_VIEW");
								string sChapters = String.Format("<h3>{0}</h3>", sText);
								m_objTableCellMainContentInteractive.Controls.Add(new LiteralControl(sChapters));
							}
							else
							{
								m_objTableCellMainContentInteractive.Controls.Add(objPELVAVIOReportChapter);
								m_objTableCellMainContentInteractive.Controls.Add(new LiteralControl("<br>"));
								// The glossary under a single chapter is built from that chapter's
								// glossary nodes, not the report-wide list.
								m_objTableCellMainContentInteractive.Controls.Add(new PELVAVIOReportGlossary(objPELVAVIOReportChapter.GlossaryNodes));
							}
						} // end else if > 0
						objTableRow.Cells.Add(m_objTableCellMainContentInteractive);
						m_objTableInteractive.Rows.Add(objTableRow);

						objTableRow = new TableRow();
						{
							objTableCell = new TableCell();
							objTableCell.ColumnSpan = 2;
							objTableCell.Controls.Add(new PELVAVIOReportFooter(this.ELMSession)); 
							objTableRow.Cells.Add(objTableCell);
							m_objTableInteractive.Rows.Add(objTableRow);

							Controls.Add(m_objTableInteractive);
						}
					}
				}
			}
		}
	}

	public ReportDefinitionXml ReportDefinitionXml
	{
		get
		{
			return m_objPELVAVIOReportDefinition;
		}
	}

	/// <summary>
	/// Pass-through to the definition's write lock object.
	/// </summary>
	public ReportDefinitionXml.WriteLock Lock
	{
		get
		{
			return m_objPELVAVIOReportDefinition.Lock;
		}
	}

	public bool IsPrintView
	{
		get
		{
			return Context.Request.QueryString[IDS_PRINTABLE] != null;
		}
	}
	public bool IsScheduledJob
	{
		get
		{
			return Context.Request.QueryString[IDS_SCHEDULEDJOB] != null;
		}
	}
	/// <summary>
	/// A report that is not assigned to agents always counts as configured. Otherwise it needs at
	/// least one direct Category child under the assigned agents node.
	/// </summary>
	public bool Configured
	{
		get
		{
			if (!AssignToAgents)
				return true;
			
			if (AssignedAgents.SelectNodes("Category").Count > 0)
				return true;

			return false;
		}
	}

	/// <summary>
	/// A zero argument means today's date at midnight. Otherwise the value is seconds added to the
	/// 1970 start point, so 86400 lands one day after it. The resulting reference date is then
	/// mapped to the start of the filter's date range.
	/// </summary>
	public DateTime StartDate(int nDateDataLastWritten)
	{
		DateTime StartDate;
		DateTime date = DateTime.Now;
		DateTime startDate = date.Date;
		StartDate = startDate;
		StartDate = startDate;

		if (nDateDataLastWritten != 0)
		{
			StartDate = new DateTime(1970, 1, 1);
			StartDate = StartDate + new TimeSpan(0, 0, nDateDataLastWritten);

		}
		return PELVAVIODateRangeType.StartDateOf(ReportFilterXml.DateRangeType, StartDate);
	}

	/// <summary>
	/// Uses the same reference-date rule as StartDate, then maps the date to the end of the
	/// filter's date range.
	/// </summary>
	public DateTime EndDate(int nDateDataLastWritten)
	{
		DateTime EndDate = DateTime.Now.Date;
		if (nDateDataLastWritten != 0)
		{
			EndDate = new DateTime(1970, 1, 1);
			EndDate += new TimeSpan(0, 0, nDateDataLastWritten);
		}

		return PELVAVIODateRangeType.EndDateOf(ReportFilterXml.DateRangeType, EndDate);
	}

	public string Title
	{
		get
		{
			return m_objPELVAVIOReportDefinition.Title;
		}
	}
	public string Description
	{
		get
		{
			return m_objPELVAVIOReportDefinition.Description;
		}
	}
	public string FileName
	{
		get
		{
			return m_objPELVAVIOReportDefinition.FileName;
		}
	}
	/// <summary>
	/// Relative page URL carrying this report's file name under the ReportFile query key, inserted
	/// as is.
	/// </summary>
	public string URL
	{
		get
		{
			return String.Format("ReportPage.aspx?{0}={1}", IDS_REPORTFILE, FileName);
		}
	}
	public bool SQLDebug
	{
		get
		{
			return m_objPELVAVIOReportDefinition.SQLDebug;
		}
	}

	/// <summary>
	/// A new list of new chapter controls is built on each call, with disabled chapters left out,
	/// so chapter indexes count enabled chapters only.
	/// </summary>
	public ArrayList Chapters
	{
		get
		{
			ArrayList objChapters = new ArrayList();
			foreach (XmlNode chapter in m_objPELVAVIOReportDefinition.Chapters)
			{
				PELVAVIOReportChapter newChapter = new PELVAVIOReportChapter(this,chapter);
				if (newChapter.Enabled)
					objChapters.Add(newChapter);
			}

			return objChapters;
		}
	}

	/// <summary>
	/// Returns a new header control on each access; it is not the instance placed in the layout.
	/// </summary>
	public PELVAVIOReportHeader HeaderControl
	{
		get
		{
			return new PELVAVIOReportHeader(this);
		}
	}

	/// <summary>
	/// Each job node is wrapped and stamped with this report's file name. A null node list gives an
	/// empty list, not null.
	/// </summary>
	public ArrayList ScheduleJobDescriptions
	{
		get
		{
			ArrayList scheduleJobDescriptions = new ArrayList();
			XmlNodeList xmlNodeScheduledJobDescriptionNodeList = m_objPELVAVIOReportDefinition.ScheduleJobDescriptions;
			if (xmlNodeScheduledJobDescriptionNodeList != null)
			{
				foreach (XmlNode xmlNodeScheduledJobDescription in xmlNodeScheduledJobDescriptionNodeList)
				{
					ScheduleJobDescriptionXml scheduleJobDescriptionXml = new ScheduleJobDescriptionXml(xmlNodeScheduledJobDescription);
					scheduleJobDescriptionXml.Report = FileName;
					scheduleJobDescriptions.Add(scheduleJobDescriptionXml);
				}
			}
			return scheduleJobDescriptions;
		}
	}

	public void AddScheduleJob(ScheduleJobDescriptionXml item)
	{
		m_objPELVAVIOReportDefinition.AddScheduleJob(item);
	}
	public void RemoveScheduleJob(ScheduleJobDescriptionXml item)
	{
		m_objPELVAVIOReportDefinition.RemoveScheduleJob(item);
	}
	public ScheduleJobDescriptionXml GetScheduleJob(string sID)
	{
		return m_objPELVAVIOReportDefinition.GetScheduleJob(sID);
	}

	/// <summary>
	/// Null whenever the report is not assigned to agents, so callers that walk the node must check
	/// AssignToAgents first.
	/// </summary>
	public XmlNode AssignedAgents
	{
		get
		{
			if (!AssignToAgents)
				return null;
			return m_objPELVAVIOReportDefinition.Agents;
		}
	}


	/// <summary>
	/// The session key is the file name followed by "ReportFilter"; for example "Disk.xml" gives
	/// "Disk.xmlReportFilter". Only an object of exactly this type is reused. Anything else, or
	/// nothing, is replaced by a new filter set to the definition's default date range, which is
	/// stored before it is returned.
	/// </summary>
	public static ReportFilterXml GetReportFilterXml(System.Web.HttpContext Context,ReportDefinitionXml ReportDefinition)
	{
		if (Context.Session == null || ReportDefinition == null)
			throw new InvalidOperationException(LocalizedString.GetLocalizedStringByID("IDS_CONTROL_NOT_IN_PAGE_CONTROLS_ERROR"));

		object objFilterXml = Context.Session[ReportDefinition.FileName + "ReportFilter"];
		if (objFilterXml != null && objFilterXml.GetType() == typeof(ReportFilterXml))
			return (ReportFilterXml)objFilterXml;

		// create a new one
		ReportFilterXml ReportFilterXml = ReportFilterXml.CreateNew(null);
		ReportFilterXml.DateRangeType = ReportDefinition.DefaultDateRange;
		Context.Session[ReportDefinition.FileName + "ReportFilter"] = ReportFilterXml;
		return ReportFilterXml;
	}
	/// <summary>
	/// Stores under the same key as GetReportFilterXml. A null value is stored as is, so the next
	/// get creates a fresh default filter.
	/// </summary>
	public static void SetReportFilterXml(System.Web.HttpContext Context,ReportDefinitionXml ReportDefinition, ReportFilterXml ReportFilterXml)
	{
		if (Context.Session == null || ReportDefinition == null)
			throw new InvalidOperationException(LocalizedString.GetLocalizedStringByID("IDS_CONTROL_NOT_IN_PAGE_CONTROLS_ERROR"));
		Context.Session[ReportDefinition.FileName + "ReportFilter"] = ReportFilterXml;
	}
	public ReportFilterXml ReportFilterXml
	{
		get
		{
			return GetReportFilterXml(this.Context,m_objPELVAVIOReportDefinition);
		}
		set
		{
			SetReportFilterXml(this.Context, m_objPELVAVIOReportDefinition,value);
		}
	}

	public bool AssignToAgents
	{
		get
		{
			return m_objPELVAVIOReportDefinition.AssignToAgents;
		}
	}


	/// <summary>
	/// Delegates to the session-stored filter, passing the control's own ELM session.
	/// </summary>
	public NameValueCollection FilteredAgents(System.Web.HttpContext Context)
	{
		return ReportFilterXml.FilteredAgents(this.ELMSession);
	}

	// REPORT GLOSSARY LIST
	public XmlNodeList GlossaryList 
	{
		get
		{
			return m_objPELVAVIOReportDefinition.GlossaryNodes;
		}
	}

	public ArrayList MonitorItems(ItemState enumItemState)
	{		
		return m_objPELVAVIOReportDefinition.MonitorItems(enumItemState);
	}
	public XmlNodeList MonitorItemsXml(ItemState enumItemState)
	{
		return m_objPELVAVIOReportDefinition.MonitorItemsXml(enumItemState);
	}
	public bool AgentInUse(string sGuid)
	{
		return m_objPELVAVIOReportDefinition.AgentInUse(sGuid);
	}
	public bool MonitorItemInUse(string sGuid)
	{
		return m_objPELVAVIOReportDefinition.MonitorItemInUse(sGuid);
	}
	/// <summary>
	/// Looks for the file in the MonitorItems definitions folder under the application path, and
	/// returns null if the file is absent. It returns the document root node, so a caller's
	/// OuterXml yields the whole file.
	/// </summary>
	public XmlNode XmlNodeForMonitorItemFile(string sFileName)
	{
		string sFilePath = Global.ApplicationPath + @"\Reports\Data\ReportDefinitions\MonitorItems\";
		if ( !System.IO.File.Exists(sFilePath + sFileName))
			return null;

		XmlDocument objXmlDocument = DocumentManagerXml.Load(sFilePath + sFileName);
		return objXmlDocument.SelectSingleNode("/");
	}

	/// <summary>
	/// Adds this report's file name to the item's reference property unless it is already listed
	/// (compared case-insensitively). A missing property counts as an empty list; any other COM
	/// error while reading is rethrown as SystemException. Example: stored prompt plus
	/// "A.xml\r\nB.xml" with FileName "C.xml" becomes "A.xml;B.xml;C.xml" and is written back as
	/// prompt plus "A.xml\r\nB.xml\r\nC.xml".
	/// </summary>
	private void AddReportReference(TNTWZLib.ITNTItem pITNTItem)
	{
		string sItemName = "<unknown>";
		string sReportReferenceOld = string.Empty;
		string sReportReferenceNew = string.Empty;
		try
		{
			sItemName = pITNTItem.ItemName;
			sReportReferenceNew = (string)pITNTItem.get_Properties(REPORT_REFERENCES_PROPERTY);
		}
		catch (System.Runtime.InteropServices.COMException e)
		{
			if (e.ErrorCode != HRESULT.DISP_E_MEMBERNOTFOUND)
				throw new System.SystemException(String.Format("AddReportReference {0}, {1}",pITNTItem.ItemName,e.Message));
			// property does not exist
		}

		if (sReportReferenceNew == null)
			sReportReferenceNew = "";

		sReportReferenceOld = sReportReferenceNew;

		// A value separated by bare line feeds is converted to CRLF, but only when it has no
		// carriage return at all, so the CRLF-to-semicolon step below also splits it.
		int iNLFormat = sReportReferenceNew.IndexOf("\n");	// Does the property value contain NL (without CR)?
		int iCRFormat = sReportReferenceNew.IndexOf("\r");	// Does the property value contain CR (without NL)?
		if( iNLFormat > -1 && -1 == iCRFormat )
			sReportReferenceNew = sReportReferenceNew.Replace( "\n", "\r\n" );	// If yes - replace NL with CRNL.

		sReportReferenceNew = sReportReferenceNew.Replace(REPORT_REFERENCES_PROPERTY_PROMPT,"");
		sReportReferenceNew = sReportReferenceNew.Replace("\r\n",";");
		string [] objReportReferences = sReportReferenceNew.Split(';');
		foreach (string sReport in objReportReferences)
		{
			if (sReport.ToLower() == this.FileName.ToLower())
				return;
		}

		// An empty list yields just the file name, with no leading separator.
		if (sReportReferenceNew == String.Empty)
			sReportReferenceNew = FileName;
		else 
			sReportReferenceNew = sReportReferenceNew + ";" + FileName;


		sReportReferenceNew = REPORT_REFERENCES_PROPERTY_PROMPT + sReportReferenceNew.Replace(";","\r\n");

		// Writes only when the text changed. The write lock is taken first and released in finally
		// even if set_Properties throws.
		if (sReportReferenceNew != sReportReferenceOld)
		{
			try
			{
				PELVAVIOItemWriteLock objPELVAVIOItemWriteLock = new PELVAVIOItemWriteLock();
				pITNTItem.WriteLock(objPELVAVIOItemWriteLock);
				try
				{
					pITNTItem.set_Properties(REPORT_REFERENCES_PROPERTY,sReportReferenceNew);
				}
				finally
				{
					pITNTItem.ReleaseWriteLock(objPELVAVIOItemWriteLock);
				}
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				if (e.ErrorCode == HRESULT.PELVAVIO_E_ITEMLOCKEDBYANOTHERUSER)
					throw new System.SystemException(String.Format("{0} is currently locked by another user",sItemName));
				throw new System.SystemException(String.Format("Error updating {0}, {1}",sItemName,e.Message));
			}
		}
	}

	/// <summary>
	/// Rebuilds the reference list without this report's file name (compared case-insensitively)
	/// and returns the new property text. Example: prompt plus "A.xml\r\nC.xml" with FileName
	/// "c.XML" becomes prompt plus "A.xml". If nothing is left, the property is cleared and an
	/// empty string is returned.
	/// </summary>
	private string RemoveReportReference(TNTWZLib.ITNTItem pITNTItem)
	{
		string sReportReferenceOld = string.Empty;
		string sReportReferenceNew = string.Empty;
		string sItemName = "<unknown>";
		try
		{
			sItemName = pITNTItem.ItemName;
			sReportReferenceOld = (string)pITNTItem.get_Properties(REPORT_REFERENCES_PROPERTY);
			sReportReferenceNew = sReportReferenceOld;
		}
		catch (System.Runtime.InteropServices.COMException e)
		{
			if (e.ErrorCode != HRESULT.DISP_E_MEMBERNOTFOUND)
				throw new System.SystemException(String.Format("RemoveReportReference {0}, {1}",pITNTItem.ItemName,e.Message));
			// property does not exist
		}

		if (sReportReferenceOld == null)
			sReportReferenceOld = "";
		if (sReportReferenceNew == null)
			sReportReferenceNew = "";

		sReportReferenceNew = sReportReferenceNew.Replace(REPORT_REFERENCES_PROPERTY_PROMPT,"");
		sReportReferenceNew = sReportReferenceNew.Replace("\r\n",";");
		string [] objReportReferences = sReportReferenceNew.Split(';');
		sReportReferenceNew = "";
		foreach (string sReport in objReportReferences)
		{
			if (sReport.ToLower() != this.FileName.ToLower())
			{
				if (sReportReferenceNew == String.Empty)
					sReportReferenceNew = sReport;
				else
					sReportReferenceNew = sReportReferenceNew + ";" + sReport;
			}
		}

		// The prompt is re-added only when at least one name remains, so an emptied list is not
		// written as a bare prompt.
		if (sReportReferenceNew != String.Empty)
			sReportReferenceNew = REPORT_REFERENCES_PROPERTY_PROMPT + sReportReferenceNew.Replace(";","\r\n");

		if (sReportReferenceNew != sReportReferenceOld)
		{
			try
			{
				PELVAVIOItemWriteLock objPELVAVIOItemWriteLock = new PELVAVIOItemWriteLock();
				pITNTItem.WriteLock(objPELVAVIOItemWriteLock);
				try
				{
					// An empty result is written as null to clear the property, not as an empty
					// string.
					if (sReportReferenceNew != String.Empty)
						pITNTItem.set_Properties(REPORT_REFERENCES_PROPERTY,sReportReferenceNew);
					else
						pITNTItem.set_Properties(REPORT_REFERENCES_PROPERTY,null);
				}
				finally
				{
					pITNTItem.ReleaseWriteLock(objPELVAVIOItemWriteLock);
				}
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				if (e.ErrorCode == HRESULT.PELVAVIO_E_ITEMLOCKEDBYANOTHERUSER)
					throw new System.SystemException(String.Format("{0} is currently locked by another user",sItemName));
				throw new System.SystemException(String.Format("Error updating {0}, {1}",sItemName,e.Message));
			}
		}
		return sReportReferenceNew;
	}

	// make sure all monitor items in this report have a reference to it
	public void EnsureMonitorItemsExist (Session ELMSession, TextWriter logto)
	{
		TNTWZLib.ITNTItemCollection pITNTItemCollectionMonitors = ELMSession.PELVAVIOSession.MonitorCollection;
		try
		{
			string sFileName = FileName;
			XmlNode objXmlAgents = m_objPELVAVIOReportDefinition.Agents;
			// Any element child under the agents node counts. A null node or no children switches
			// the whole pass into reference removal.
			bool bRemoveReportReference = (objXmlAgents == null || objXmlAgents.SelectNodes("*").Count == 0);

			XmlNodeList objXmlMonitorItemList = MonitorItemsXml(ItemState.Enabled);
			foreach (XmlNode objXmlMonitorItem in objXmlMonitorItemList)
			{
				string sGuid = XmlHelper.AttributeValue(objXmlMonitorItem,"id");
				Context.Trace.Write(String.Format("Processing guid: {0}\n",sGuid));

				// reference the item
				TNTWZLib.ITNTItem pITNTItem = null;
				try
				{
					try
					{
						// The first lookup is by the GUID through the collection indexer.
						// Member-not-found leaves the item null, and other COM errors are
						// rethrown.
						pITNTItem = pITNTItemCollectionMonitors[sGuid];
					}
					catch (System.Runtime.InteropServices.COMException e)
					{
						if (e.ErrorCode != HRESULT.DISP_E_MEMBERNOTFOUND)
							throw new System.SystemException(String.Format("EnsureMonitorItemsExist(Item) {0}, {1}",pITNTItemCollectionMonitors.ItemName,e.Message));
						// item was not found by name of item
					}

					try
					{
						// Fallback lookup by parsed index, used only when the indexer found
						// nothing.
						if (pITNTItem == null)
							pITNTItem = (TNTWZLib.ITNTItem)pITNTItemCollectionMonitors.get_Find("XmlParsed.Index=" + sGuid);
					}
					catch (System.Runtime.InteropServices.COMException e)
					{
						if (e.ErrorCode != HRESULT.DISP_E_MEMBERNOTFOUND)
							throw new System.SystemException(String.Format("EnsureMonitorItemsExist(Find) {0}, {1}",pITNTItemCollectionMonitors.ItemName,e.Message));
						// item was not found by name or guid
					}

					// In removal mode, items found by neither lookup are skipped without any
					// message.
					if (bRemoveReportReference)
					{
						if (pITNTItem != null)
						{
							if (logto != null)
								logto.Write("<br>{0}",LocalizedString.FormatMessage("IDS_UPDATING_MONITOR_ITEM",pITNTItem.ItemName));
							RemoveReportReference(pITNTItem);
						}
					}
					else
					{
						Context.Trace.Write("Getting the xml for the monitor item\n");
                        string sMonitorItemFileName = XmlHelper.AttributeValue(objXmlMonitorItem, "src");
                        // The "src" attribute names the definition file. A missing file stops the
                        // whole pass with an error that names the GUID.
                        XmlNode objXmlNode = this.XmlNodeForMonitorItemFile(sMonitorItemFileName);
                        if (objXmlNode == null)
                        {
                            this.Context.Trace.Write("no xml node\n");
                            string sMessage = LocalizedString.FormatMessage("IDS_ERROR_LOADING_MONITOR_ITEM_DEFINITION", sGuid);
                            throw new System.SystemException(sMessage);
                        }
                        try
                        {
                            string sGuidFile;
                            this.Context.Trace.Write("Calling AddXMLItems\n");                            
                            if (pITNTItemCollectionMonitors == null)
                                this.Context.Trace.Warn("no monitor collection\n");

                            // The XML is imported even when the item already exists, and the item
                            // is then fetched again by parsed index. The attribute on the loaded
                            // node takes precedence; when it is empty or missing, the GUID is
                            // used.
                            pITNTItemCollectionMonitors.AddXMLItems(objXmlNode.OuterXml);
                            sGuidFile = XmlHelper.AttributeValue(objXmlNode, "XmlParsedIndex");
                            if (sGuidFile == null || sGuidFile.Length == 0)
                                sGuidFile = sGuid;
                            this.Context.Trace.Write(String.Format("looking for item w/parsed index = {0}", sGuidFile));
                            if (pITNTItem != null)
                            {
                                // The reference from before the import is released before the
                                // variable is overwritten, so it is not left held.
                                if (Marshal.IsComObject(pITNTItem)) Marshal.ReleaseComObject(pITNTItem);
                                pITNTItem = null;
                            }
                            pITNTItem = (TNTWZLib.ITNTItem)pITNTItemCollectionMonitors.get_Find("XmlParsed.Index=" + sGuidFile);
                        }
                        catch (SystemException e)
                        {
                            string sItemName = XmlHelper.AttributeValue(objXmlNode, "NAME");
                            if (sItemName == null || sItemName.Length <= 0)
                                sItemName = String.Format("Unknown({0})", sGuid);
                            else
                                sItemName = String.Format("{0}({1})", sItemName, sGuid);
                            String sMessage = String.Format("{0}, {1}",
                                LocalizedString.FormatMessage("IDS_ERROR_IMPORTING_MONITOR_ITEM", sItemName),
                                e.Message);
                            throw new System.SystemException(sMessage);
                        }
                        // Find returned null without throwing. This is reported as an import error
                        // whose item text is prefixed with "Null".
                        if (pITNTItem == null)
                        {
                            this.Context.Trace.Write("null pITNTItem after import\n");
                            string sItemName = XmlHelper.AttributeValue(objXmlNode, "NAME");
                            if (sItemName == null || sItemName.Length <= 0)
                                sItemName = String.Format("Null unknown({0})", sGuid);
                            else
                                sItemName = String.Format("Null {0}({1})", sItemName, sGuid);
                            string sMessage = LocalizedString.FormatMessage("IDS_ERROR_IMPORTING_MONITOR_ITEM", sItemName);
                            throw new System.SystemException(sMessage);
                        }

                        // if it's a performance item - make sure the tables exist - if they don't create a default table
                        if ((int)pITNTItem.ItemType == PELVAVIO_PE_COLLECTOR_ID)
                        {
                            this.Context.Trace.Write("Validating performance table\n");
                            TNTPDELib.ITNTPerformanceCollector pITNTPerformanceCollector = null;
                            TNTPDELib.ITNTPerformanceCounterCollection pITNTPerformanceCounterCollection = null;
                            try
                            {
                                pITNTPerformanceCollector = (TNTPDELib.ITNTPerformanceCollector)pITNTItem;
                                pITNTPerformanceCounterCollection = (TNTPDELib.ITNTPerformanceCounterCollection)
                                    pITNTPerformanceCollector.get_Counters(null);
                                pITNTPerformanceCounterCollection.ValidatePerformanceTables();
                            }
                            finally
                            {
                                if (pITNTPerformanceCounterCollection != null)
                                    if (Marshal.IsComObject(pITNTPerformanceCounterCollection)) Marshal.ReleaseComObject(pITNTPerformanceCounterCollection);
                            }
                        }

                        if (logto != null)
                            logto.Write("<br>{0}", LocalizedString.FormatMessage("IDS_UPDATING_MONITOR_ITEM", pITNTItem.ItemName));

                        this.Context.Trace.Write("Calling AddReportReference\n");
                        // The reference is added only after import and validation have succeeded
                        // for this item.
                        AddReportReference(pITNTItem);

                        // A disabled item still receives the reference; it only produces a warning
                        // line in the log.
                        if ( 0 == pITNTItem.Enabled && logto != null)
                            logto.Write( "<br><span class='warning'>{0}</span>", LocalizedString.FormatMessage( "IDS_DISABLED_MONITOR_ITEM", pITNTItem.ItemName ) );
					}
				}
				finally
				{
					if (pITNTItem != null) // release COM
						if (Marshal.IsComObject(pITNTItem)) Marshal.ReleaseComObject(pITNTItem);
				}
			}
		}
		finally
		{
			if (pITNTItemCollectionMonitors != null)
				if (Marshal.IsComObject(pITNTItemCollectionMonitors)) Marshal.ReleaseComObject(pITNTItemCollectionMonitors);
		}
	}

	/// <summary>
	/// Resolves the definition's GUIDs to live items using the same two-stage lookup as
	/// EnsureMonitorItemsExist. GUIDs that neither lookup finds are skipped. The caller owns the
	/// returned array and its COM items; only the collection is released here.
	/// </summary>
	private PELVAVIOItemArray ITNTMonitorItems(Session ELMSession, ItemState enumItemState)
	{
		PELVAVIOItemArray objItemArray = new PELVAVIOItemArray();
		TNTWZLib.ITNTItemCollection pITNTItemCollectionMonitors = ELMSession.PELVAVIOSession.MonitorCollection;
		try
		{
			ArrayList alGuids = MonitorItems(enumItemState);
			foreach (string sGuid in alGuids)
			{
				TNTWZLib.ITNTItem pITNTMonitorItem = null;
				try
				{
					pITNTMonitorItem = pITNTItemCollectionMonitors[sGuid];
				}
				catch (System.Runtime.InteropServices.COMException e)
				{
					if (e.ErrorCode != HRESULT.DISP_E_MEMBERNOTFOUND)
						throw new System.SystemException(String.Format("ITNTMonitorItems(Item) {0}, {1}",pITNTItemCollectionMonitors.ItemName,e.Message));
					// item was not found by name of item
				}

				try
				{
					if (pITNTMonitorItem == null)
						pITNTMonitorItem = (TNTWZLib.ITNTItem)pITNTItemCollectionMonitors.get_Find("XmlParsed.Index=" + sGuid);
					objItemArray.Add(pITNTMonitorItem);
				}
				catch (System.Runtime.InteropServices.COMException e)
				{
					if (e.ErrorCode != HRESULT.DISP_E_MEMBERNOTFOUND)
						throw new System.SystemException(String.Format("ITNTMonitorItems(find) {0}, {1}",pITNTItemCollectionMonitors.ItemName,e.Message));
					// item was not found by name or guid
				}
			}
		}
		finally
		{
			if (pITNTItemCollectionMonitors != null)
				if (Marshal.IsComObject(pITNTItemCollectionMonitors)) Marshal.ReleaseComObject(pITNTItemCollectionMonitors);
		}
		return objItemArray;
	}


	/// <summary>
	/// Must be called only when the report is assigned to agents, since AssignedAgents is null
	/// otherwise. It walks a clone of the node, uses each child's InnerXml as a category name, and
	/// skips names whose Find throws any COMException.
	/// </summary>
	private PELVAVIOItemArray ITNTAgentCategories(Session ELMSession)
	{
		PELVAVIOItemArray objItemArray = new PELVAVIOItemArray();
		PELVAVIO.ITNTAgentCategoryCollection pITNTAgentCategoryCollection = ELMSession.PELVAVIOSession.AgentCategoryCollection as PELVAVIO.ITNTAgentCategoryCollection;
		try
		{
			
			XmlNode objXmlNode = AssignedAgents.Clone();
			foreach (XmlNode objXmlNodeCategory in objXmlNode)
			{
				try
				{
					PELVAVIO.ITNTAgentCollection pITNTAgent = (PELVAVIO.ITNTAgentCollection)pITNTAgentCategoryCollection.get_Find(objXmlNodeCategory.InnerXml);
					objItemArray.Add(pITNTAgent); // add it to our list
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					// category not found by name
				}
			}

		}
		finally
		{
			if (pITNTAgentCategoryCollection != null)
				if (Marshal.IsComObject(pITNTAgentCategoryCollection)) Marshal.ReleaseComObject(pITNTAgentCategoryCollection);
		}
		return objItemArray;
	}

	/// <summary>
	/// Flattens the agents of all assigned categories into one array, keyed by ItemIndex in a
	/// NameValueCollection (case-insensitive by default). An agent found in both category A and
	/// category B is kept once, and the second reference is released immediately. The category
	/// array is disposed in finally.
	/// </summary>
	private PELVAVIOItemArray ITNTAgentItems(Session ELMSession)
	{
		PELVAVIOItemArray objAgents = new PELVAVIOItemArray();

		PELVAVIOItemArray objAgentCategories = ITNTAgentCategories(ELMSession);

		NameValueCollection nvcDedupeList = new NameValueCollection();
		PELVAVIO.ITNTAgentCategoryCollection pITNTAgentCategoryCollection = ELMSession.PELVAVIOSession.AgentCategoryCollection as PELVAVIO.ITNTAgentCategoryCollection;
		try
		{
			foreach (PELVAVIO.ITNTAgentCollection agentCategory in objAgentCategories)
			{
				foreach (PELVAVIO.ITNTAgent agent in agentCategory)
				{
                    
					if (nvcDedupeList[agent.ItemIndex] == null)
					{
						nvcDedupeList[agent.ItemIndex] = agent.ItemName;
						objAgents.Add(agent);
					}
					else
						if (Marshal.IsComObject(agent)) Marshal.ReleaseComObject(agent);
		}
			}
		}
		finally
		{
			objAgentCategories.Dispose();
			if (pITNTAgentCategoryCollection != null)
				if (Marshal.IsComObject(pITNTAgentCategoryCollection)) Marshal.ReleaseComObject(pITNTAgentCategoryCollection);
		}
		return objAgents;
	}

	// Ensures monitor items in this report are assigned to agent categories
	// monitor items, must be passed in as a list, to pass into Agents is unmodifiable
	// Monitor Items store agent references (category's) thus iterating all category's all assigned agent collections
	//  a matching MonitorItem is added, if not a member of the collection
	public void EnsureMonitorItemsAssigned (Session ELMSession,TextWriter logto)
	{
		if (!AssignToAgents)
			return;

		PELVAVIOItemArray objMonitorItems = ITNTMonitorItems(ELMSession,ItemState.Enabled);
		// job is to remove report reference for unassigned categories
		// add missing ones from the monitor
		m_objPELVAVIOReportDefinition.AssignedAgents(ELMSession);
		// AssignedAgents(ELMSession) is called before the Agents node is read. "//Category"
		// matches Category elements at any depth.
		XmlNodeList objCategoryNodeList = m_objPELVAVIOReportDefinition.Agents.SelectNodes("//Category");
		PELVAVIO.ITNTAgentCategoryCollection pITNTAgentCategoryCollection = (PELVAVIO.ITNTAgentCategoryCollection) ELMSession.PELVAVIOSession.AgentCategoryCollection;

		try
		{
			// we should have a list of GUIDS for each agent category
			StringBuilder sbAssignedCategories = new StringBuilder();
			foreach(XmlNode objXmlNodeCategory in objCategoryNodeList)
			{
				string sCategory = objXmlNodeCategory.InnerText;
				// Category names are appended with no separator; phase two tests category indexes
				// against this combined text.
				sbAssignedCategories.Append(sCategory);
				PELVAVIO.ITNTAgentCollection pITNTAgentCollectionCategory = (PELVAVIO.ITNTAgentCollection)pITNTAgentCategoryCollection.get_Find(sCategory);
				PELVAVIO.ITNTMonitorCollection pITNTMonitorCollectionAgents = (PELVAVIO.ITNTMonitorCollection)
					pITNTAgentCollectionCategory.get_Properties((object)PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.PELVAVIO_PI_AGENTS);

				if (pITNTMonitorCollectionAgents != null)
				{
					foreach (TNTWZLib.ITNTItem pITNTItem in objMonitorItems)
					{
						bool bFound = false;
						try
						{
							// Any exception from Find, not only COM errors, is taken to mean the
							// item is not yet in the collection, and it is then added.
							pITNTMonitorCollectionAgents.get_Find(pITNTItem.ItemIndex);
							bFound = true;
						}
						catch	{}

						if (!bFound)
							pITNTMonitorCollectionAgents.Add(pITNTItem);
					}
					if (Marshal.IsComObject(pITNTMonitorCollectionAgents)) Marshal.ReleaseComObject(pITNTMonitorCollectionAgents);
				}
				if (pITNTAgentCollectionCategory != null)
					if (Marshal.IsComObject(pITNTAgentCollectionCategory)) Marshal.ReleaseComObject(pITNTAgentCollectionCategory);
			}

			TNTWZLib.ITNTItemCollection pITNTItemCollectionMonitors = (TNTWZLib.ITNTItemCollection) ELMSession.PELVAVIOSession.MonitorCollection;
			try
			{
				string sCategoryFilter = sbAssignedCategories.ToString();

				// remove unused monitors
				foreach (PELVAVIO.ITNTMonitorItem pITNTItem in objMonitorItems)
				{
					string sGuid = pITNTItem.get_Properties((object)PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.PELVAVIO_PI_ITEM_PARSED_INDEX).ToString();
					ArrayList alreports = new ArrayList();
					// Other report definitions are reloaded from the folder for each monitor item.
					// This report's own file is skipped so that its own use cannot keep a
					// category.
					DirectoryInfo objDirectoryInfo = new DirectoryInfo(ReportDefinitionManager.ReportDefinitionsFolder);
					foreach(FileInfo objFileInfo in objDirectoryInfo.GetFiles("*.xml"))
					{
						ReportDefinitionXml objReportDefinitionXml = null;
						if (m_objPELVAVIOReportDefinition.FileName != objFileInfo.Name)
							objReportDefinitionXml = new ReportDefinitionXml(objFileInfo);
						if(objReportDefinitionXml != null && objReportDefinitionXml.MonitorItemInUse(sGuid))
							alreports.Add(objReportDefinitionXml);
					}
					
					TNTWZLib.ITNTItemCollection pITNTAgentCollections, pITNTAgentDefaultCollections;
					PELVAVIO.ITNTMonitorItem2 pITNTMonitorItem2 = (PELVAVIO.ITNTMonitorItem2) pITNTItem;
					pITNTMonitorItem2.GetAgentCollectionsEx(sGuid,out pITNTAgentCollections,out pITNTAgentDefaultCollections);

					try
					{
						// pITNTAgentCollections stores Agent Category (not the agents)

						int nCount = pITNTAgentCollections.Count;
						foreach (PELVAVIO.ITNTAgentCollection pITNTAgentCollection in pITNTAgentCollections)
						{
							string sIndex = (string)pITNTAgentCollection.ItemIndex;

							bool bDeleteItem = true;

							// A category is kept if its index occurs anywhere in the combined
							// assigned-category text, or if any other report definition still uses
							// it as an agent.
							if (sCategoryFilter.IndexOf(sIndex) > -1)
								bDeleteItem = false;

							foreach (ReportDefinitionXml objReportDefinitionXml in alreports)
							{
								if (!bDeleteItem)
									break;
								if (objReportDefinitionXml.AgentInUse(sIndex))
									bDeleteItem = false;
							}
							// delete the monitor item, if it's not in the category filter or any other report use it
							if (bDeleteItem)
							{
								pITNTAgentCollection.Remove(pITNTItem);
								nCount--;
							}
						}
						if (nCount == 0)
						{
							if (logto != null)
								logto.Write("<br>{0}",LocalizedString.FormatMessage("IDS_DELETING_MONITOR_ITEM",pITNTItem.ItemName));
							pITNTItemCollectionMonitors.DeleteItem(pITNTItem);
						}
					}
					finally
					{
						// Both out collections from GetAgentCollectionsEx are released, including
						// the default collections, which this code never reads.
						if (Marshal.IsComObject(pITNTAgentCollections)) Marshal.ReleaseComObject(pITNTAgentCollections);
						if (Marshal.IsComObject(pITNTAgentDefaultCollections)) Marshal.ReleaseComObject(pITNTAgentDefaultCollections);
					}

				}
			}
			finally
			{
				if (pITNTItemCollectionMonitors != null)
					if (Marshal.IsComObject(pITNTItemCollectionMonitors)) Marshal.ReleaseComObject(pITNTItemCollectionMonitors);
			}
		}	
		finally
		{
			// Disposing the array disposes the monitor items fetched at the start, after both
			// phases finish or fail.
			objMonitorItems.Dispose();
			if (pITNTAgentCategoryCollection != null)
				if (Marshal.IsComObject(pITNTAgentCategoryCollection)) Marshal.ReleaseComObject(pITNTAgentCategoryCollection);
		}
	}
}
}
