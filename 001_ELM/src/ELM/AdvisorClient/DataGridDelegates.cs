using System.Drawing;

namespace ELM.AdvisorClient
{
	/// <summary>
	/// Per-row callbacks the grid columns use to paint a row of the current view.
	/// </summary>
	public delegate Color delegateGetColorForRow(int nRow);
	public delegate bool delegateGetFontBold(int nRow);
	public delegate int delegateGetIconIndexForRow(int nRow);
}
