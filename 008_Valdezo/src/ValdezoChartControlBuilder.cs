/*
 * Declares an ASP.NET control builder for the chart that adds nothing to ControlBuilder.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


using Valdezo.Data.DataSet;

namespace Valdezo
{
	public class ValdezoChartControlBuilder:ControlBuilder
	{
		public ValdezoChartControlBuilder()
		{
			
		}
	}
}
