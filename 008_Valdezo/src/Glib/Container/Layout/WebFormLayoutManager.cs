/*
 * Provides a layout manager for web form containers that keeps a hashtable of components, created
 * empty at construction, and exposes DoLayout with the EventHandler signature.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Valdezo.Utils;

namespace Valdezo.Glib.Container.Layout
{
	/// <summary>
	/// Summary description for WebFormLayoutManager.
	/// </summary>
	public class WebFormLayoutManager : ILayoutManager
	{
		private Hashtable components;

		public WebFormLayoutManager()		
		{
			components = new Hashtable();
		}

		#region ILayoutManager Members

		public void DoLayout(object sender, System.EventArgs e)
		{
		}

		private void UpdateLayout(Control parent)
		{
		}

		private void SetScaleFactor(Control parent)
		{
		}
		#endregion
	}
}
