using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ELM.Reports.CustomReports
{
	/// <summary>
	/// Custom report folder entry type.
	/// </summary>
	[ComVisible(true), Guid("6093D2F5-D616-4509-A0F3-74AF4F52F619")]
	public enum FolderEntryType
	{
		/// <summary>
		/// A Report
		/// </summary>
		Report,
		/// <summary>
		/// A Child folder.
		/// </summary>
		Folder,
	}
	/// <summary>
	/// Interface for any collection of custom report folders.
	/// Also applies to Folder trees, folders, and report containers.
	/// </summary>
	[ComVisible(true), Guid("28BC0303-3657-4BA3-AB83-723803423D0C")]
	public interface ITNTCustomReportFolderEntry
	{
		System.Guid ContainerType {get;}
		ITNTCustomReport ITNTCustomReportField{get;set;}
		FolderEntryType EntryType{get;}
		System.Guid Id {get; set;}
		ReportFolder ParentFolder{get;}
		string ReportName{get;set;}
		string Xml{get;}
		void CopyToClipboard();
		bool Delete(int nPrompt);
		void ExportFileDialog();
		bool IsClipboardDataPresent();
		void Save();
	}
}
