/*
 * Keeps a private copy of the all-agents label on an otherwise empty class.
 */
using ELM.WebViewer.Data;
using ELM.WebViewer.Reports;

namespace ELM.WebViewer.Utilities
{
	public class Agent
	{
		private const string IDS_ALLAGENTS = "All Agents";

		public Agent()
		{
		}
	}
}
