/*
 * Declares enumerations for schedule frequency, delivery target and item state, and a callback
 * signature that receives a report.
 */
namespace ELM.WebViewer.Data
{
	#region Enumerations
	/// <summary>
	/// Values count up from Once = 0 in declared order, so Hourly is 8 even though it is the
	/// shortest interval.
	/// </summary>
	public enum enumFreqType : uint
	{
		Once = 0,
		Daily,
		Weekly,
		Monthly,
		SemiMonthly,
		Quarterly,
		SemiAnnually,
		Annually,
		Hourly
	}
	
	public enum enumDeliveryType : uint
	{
		Print = 0,
		Email,
		Disk
	}

	public enum ItemState : int
	{
		Enabled = 0,
		Disabled = 1,
		Any = 2
	}
	#endregion Enumerations

	#region Delegates
	public delegate void ReportModifiedEventHandler( ELM.WebViewer.Reports.PELVAVIOReport report );
	#endregion Delegates
}
