/*
 * Names six wizard pages, numbered from WelcomePage = 0 through SummaryPage = 5.
 */
using System.Windows.Forms;
using System.Resources;

using ELM.WebViewer.Data;

using ELM.WebViewer.Reports;

namespace ELM.WebViewer.Reports
{
	internal enum WizardControlPages
	{
		WelcomePage,
		FilterPage,
		FrequencyPage,
		DeliveryPage,
		NamePage,
		SummaryPage
	}
}
