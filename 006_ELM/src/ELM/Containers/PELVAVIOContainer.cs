/*
 * Declares display severity levels and container content kinds, each numbered from 0.
 */
namespace ELM.Containers
{
	public enum WebVeiwerDisplayStatus
	{
		None = 0,
		Informational,
		Warning,
		Error,
		Critical,
		Verbose
	}

	public enum WebViewerContainerType
	{
		None,
		Html,
		XML,
		SQL
	}
}
