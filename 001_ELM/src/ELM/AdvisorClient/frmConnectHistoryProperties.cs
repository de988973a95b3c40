using System.Windows.Forms;

namespace ELM.AdvisorClient
{
	/// <summary>
	/// Shows the grid's current connection history row.
	/// </summary>
	public class frmConnectHistoryProperties : frmNotificationProperties
	{
		public frmConnectHistoryProperties(CurrencyManager currencyManager) : base(currencyManager, "Connection Properties",
			new string[] { "Result", "EventTypeDescription", "Server", "ServerName", "Date/Time", "EventTime", "Message", "Message" })
		{
		}
	}
}
