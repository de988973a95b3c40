using System;
using System.Web.UI.Design;

namespace Valdezo.Glib.Design
{
	/// <summary>
	/// The design-time view of ValdezoChartWeb. In design mode the control renders its chart
	/// to an image file of its own and writes the img tag, so the designer shows that output;
	/// a failure shows the error, and a control that renders nothing shows a placeholder.
	/// </summary>
	public class ValdezoChartWebDesigner : ControlDesigner
	{
		public override bool AllowResize
		{
			get { return true; }
		}

		public override string GetDesignTimeHtml()
		{
			try
			{
				string html = base.GetDesignTimeHtml();
				if (html == null || html.Trim().Length == 0)
					return GetEmptyDesignTimeHtml();
				return html;
			}
			catch (Exception e)
			{
				return GetErrorDesignTimeHtml(e);
			}
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Valdezo chart");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("The chart could not be drawn: " + System.Web.HttpUtility.HtmlEncode(e.Message));
		}
	}
}
