/*
 * Defines a web viewer container that lists outages still in progress: for each outage with no
 * stop time it shows the computer, the product name and version, the start time and the reason,
 * sorted by computer name. The overriding properties give the base container its div id and its
 * localized title, description and empty message. The constructor marks the container as the SQL
 * kind and hands it the database connection.
 */
using System;
using System.Data.OleDb;
using ELM.Resources;
using TNTRELib;

namespace ELM.Containers
{
	public class ApplicationOutagesContainer : BaseWebViewerContainer
	{
		public override String ContainerDivID
		{
			get {return "CurrentOutagesContainer";}
		}
		public override String Title
		{
			get {return LocalizedString.GetLocalizedStringByID("IDS_CURRENT_OUTAGES_CONTAINER_TITLE");}
		}
		public override String Description
		{
			get {return LocalizedString.GetLocalizedStringByID("IDS_CURRENT_OUTAGES_CONTAINER_DATA_FOUND_MESSAGE");}
		}
		public override String EmptyMessage
		{
			// Combines the not-found string in bold with the data-found description on a new line
			// below it.
			get {return String.Format("<B>{0}</B> <BR>{1}", LocalizedString.GetLocalizedStringByID("IDS_CURRENT_OUTAGES_CONTAINER_DATA_NOT_FOUND_MESSAGE"),LocalizedString.GetLocalizedStringByID("IDS_CURRENT_OUTAGES_CONTAINER_DATA_FOUND_MESSAGE"));}
		}
		public override String SQLQuery
		{
			get 
			{
				// Only outages whose PELVAVIOStopTime is null are selected, so an outage drops out
				// of the list once its stop time is recorded; the product name and version are
				// joined with a single space into one column.
				return String.Format(
					"\r\n                        SELECT \r\n                            PELVAVIOComputers.PELVAVIOComputer AS [Server], \r\n\t                        PELVAVIOProductName+' '+PELVAVIOProductVersion AS [Outage Object],\r\n\t\t                    PELVAVIOOutage.PELVAVIOStartTime AS [Started At], \r\n\t\t                    PELVAVIOOutage.PELVAVIOReason as [Reason]\r\n\t                    FROM \r\n                            (PELVAVIOInventory \r\n                            INNER JOIN PELVAVIOComputers ON PELVAVIOInventory.PELVAVIOComputerIdx = PELVAVIOComputers.PELVAVIOComputerIdx)  \r\n\t\t                    INNER JOIN PELVAVIOOutage ON PELVAVIOInventory.PELVAVIOInventoryIdx = PELVAVIOOutage.PELVAVIOInventoryIdx \t\t\t\t\t\r\n                        WHERE \r\n                            (PELVAVIOStopTime IS NULL)\r\n\t                    ORDER BY \r\n                            PELVAVIOComputers.PELVAVIOComputer\r\n\t\t\t                    ");
			}
		}
		
		public ApplicationOutagesContainer(ITNTDatabase3 pITNTDatabase3) 
		{
			ContainerType = WebViewerContainerType.SQL;
			SetDatabase(pITNTDatabase3);
		}
	}
}
