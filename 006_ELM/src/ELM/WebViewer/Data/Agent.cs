/*
 * Holds the display label used to mean that every agent is selected.
 */
using ELM.WebViewer.Utilities;
using ELM.WebViewer.Reports;

namespace ELM.WebViewer.Data
{
	public class Agent
	{
		public const string IDS_ALLAGENTS = "All Agents";

		public Agent()
		{
		}
	}
}
