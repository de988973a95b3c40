/*
 * Carries a Graphics surface and its client rectangle to chart paint handlers; both are set once
 * in the constructor and exposed only through read-only properties.
 */
using System;
using System.Drawing;

namespace Valdezo
{
	/// <summary>
	/// Summary description for ChartPaintEventArgs.
	/// </summary>
	public class ChartPaintEventArgs : System.EventArgs
	{
	    private Graphics g;
	    private Rectangle clientRectangle;

	    public ChartPaintEventArgs(Graphics g, Rectangle clientRectangle)
	    {
	        this.g = g;
	        this.clientRectangle = clientRectangle;
	    }

	    public Rectangle ClientRectangle
	    { 
	        get { return clientRectangle; }
	    }

	    public Graphics Graphics 
	    {
	        get { return g;}
	    }

	}
}
