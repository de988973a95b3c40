using System.Collections.ObjectModel;

namespace PELVAVIO.Utils.Collectors
{
	/// <summary>
	/// Specifies methods of a collector object.
	/// </summary>
	/// <remarks>
	/// A collector object collects different kind of data from
	/// one or more data objects.
	/// </remarks>
	public interface ICollector
	{
		/// <summary>
		/// Collects information from a source object. Intelligence
		/// of the iterator object is its strategy.
		/// </summary>
		Collection<object> Collect(
		    object o);
	}
}
