namespace Valdezo.Charts
{
	using System;
	using System.Drawing.Design;

    /// <summary>
    /// Generates an event every time a charts rendering has an error.
    /// </summary>
	public delegate void ValdezoChartRenderErrorEventHandler(object Sender, System.Exception Ex);
}
