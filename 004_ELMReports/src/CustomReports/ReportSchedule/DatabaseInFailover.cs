namespace ELM.Reports.CustomReports.ReportSchedule
{
	/// <summary>
	/// The failover state that the database object reports in DatabaseFailover (1 while in failover).
	/// </summary>
	public enum DatabaseInFailover
	{
		NotFailover = 0
	}
}
