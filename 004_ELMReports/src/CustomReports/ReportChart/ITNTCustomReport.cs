/*
 * Declares the delegate and enum types shared by the report chart code, and the COM-visible
 * interface that report controls expose to the custom report folder host. The enums give each
 * member an explicit integer, so those numbers stay fixed whatever order the members are listed
 * in.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Windows.Forms;
using System.Drawing.Imaging;

using ELM.Common;
using ELM.Common.Utils;
using ELM.Common.Database;
using ELM.Common.HTML;


namespace ELM.Reports.CustomReports.ReportChart
{
    /// <summary>
    /// A callback that takes no arguments and returns a yes/no answer; what the answer means is up
    /// to each caller.
    /// </summary>
    public delegate bool OnBoolCallBack();

    /// <summary>
    /// An error notification that carries the sender and the exception that was raised.
    /// </summary>
    public delegate void PELVAVIOChartErrorEventHandler(object sender, Exception ex);

	public enum PELVAVIOChartType
	{
        Line = 0,
        VerticalBar = 1,
        HorizontalBar = 2
	}

    public enum PELVAVIODataSetFormat
    {
        SeriesAsRows = 0,
        SeriesAsColumns = 1
    }

    public enum PELVAVIOChartUserControlTabs
    {
        ChartTab = 0,
        ProgressTab = 1
    }

    public enum PELVAVIOChartLegendPosition
    {
        Top = 0,
        Bottom = 1,
        Left= 2,
        Right=3,
        NoLegend=4
    }

    /// <summary>
    /// The members rise from NoSessionSet (0) to Completed (3), so comparing them as integers
    /// follows that sequence.
    /// </summary>
    public enum PELVAVIODataSetStatus
    {
        NoSessionSet = 0,
        NotInitialized = 1,
        Processing = 2,
        Completed = 3
    }

    public enum ThreadAction
    {
        None = 0,
        ShowError = 1,
        ShowBeginBound = 2,
        ShowFinishBound = 3
    }
}

namespace ELM.Reports.CustomReports
{
	/// <summary>
	/// An interface for any .net control driven by the Custom Report Folder ActiveX. 
	/// </summary>
	[ComVisible(true), Guid("D8DB7039-FE1D-4ab9-9B80-698EA5D3AF04")]
	public interface ITNTCustomReport 
	{
		#region Data Methods
		/// <summary>
		/// Clear this report.
		/// </summary>
		void Clear();
		/// <summary>
		/// Load a report definition into this report from the TPF database.
		/// </summary>
		/// <returns></returns>
		bool LoadDefinition(System.Guid guidContainerType, System.Guid guidReportIdx);
		/// <summary>
		/// AddSectionWithStyle works like AddSection but also takes a section style from
		/// HtmlObject.
		/// </summary>
		void AddSection(string sName, string sDescription, string sValue);
		void AddSectionWithStyle(string sName, string sDescription, string sValue, HtmlObject.ReportSectionStyle style);
		void Dispose();
		void Refresh();
		void Render();
		bool ScheduleReport();
		bool ShowAddNewReportSectionDialog();
		#endregion Data Methods


		#region Properties

        /// <summary>
        /// Whether the report may be edited.
        /// </summary>
        bool CanEditReport { get; set; }
        bool CanScheduleReport { get; set; }

        Guid		Id { get; set;}
		string		ReportName { get; set;}
		Session		Session{get;set;}
		string		Xml { get; set;}

		#endregion Properties

		/// <summary>
		/// DateRangeName takes an integer argument alongside the DateRangeCount count, and
		/// RefreshBy takes the date range, agent category and category collection as plain strings.
		/// </summary>
		bool HasAgentCategories { get; }
		bool HasDateRange { get; }
		int DateRangeCount { get; }
		string DateRangeName(int iEnum);
		void RefreshBy(string dateRange, string agentCategory, string agentCategoryCollection);
		PELVAVIODateRange SqlDateRange { get; set; }
		string SqlDateRangeName();
	}
}
