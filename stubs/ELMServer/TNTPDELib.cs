// Stand-in for the ELM server's performance data type library (TNTPDELib): a performance
// collector monitor item and its counters.
namespace TNTPDELib
{
	public interface ITNTPerformanceCollector
	{
		object get_Counters(object Filter);
	}

	public interface ITNTPerformanceCounterCollection
	{
		/// <summary>Makes sure the database holds the tables the counters are written to.</summary>
		void ValidatePerformanceTables();
	}
}
