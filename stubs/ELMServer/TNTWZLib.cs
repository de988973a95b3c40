// Stand-in for the ELM server's wizard type library (TNTWZLib): the wizard manager, the item and
// session interfaces the wizards see, item write locks and the directory user picker's interface.
namespace TNTWZLib
{
	/// <summary>Flags of ITNTItem.get_XML: the item's plain XML.</summary>
	public enum XmlXformType
	{
		xform_xml = 4,
	}

	public interface ITNTItem : TNTCMNLib.ITNTItem
	{
	}

	public interface ITNTItemCollection : TNTCMNLib.ITNTItemCollection, ITNTItem
	{
	}

	public interface ITNTSession : TNTCMNLib.ITNTSession, ITNTItem
	{
	}

	public interface ITNTSession3 : TNTCMNLib.ITNTSession3, ITNTSession
	{
	}

	public enum WIZARD_MODE
	{
		ELM_WIZARD_MODE_NEW = 0,
		ELM_WIZARD_MODE_EDIT = 1,
	}

	/// <summary>Implemented by the client that takes a write lock on server items.</summary>
	public interface ITNTItemWriteLock
	{
		void SetItems(int nNumItems, ref ITNTItem ppITNTItems);
		void GetClientInfo(out string pbstrUserName, out string pbstrComputerName, out string pbstrIpAddress);
		void IsAlive();
	}

	public interface WizItemWriteLock : ITNTItemWriteLock
	{
	}

	public interface ITNTWizardManager
	{
		void EditItems(WIZARD_MODE Mode, ref ITNTItem Item, int Flags);
	}

	public interface ITNTWizardManager3 : ITNTWizardManager
	{
		void CreateDatabaseConnectionWizard(ITNTItem Session, int Flags);
	}

	/// <summary>Implemented by the ELM Advisor's directory user picker.</summary>
	public interface ITNTBrowseActiveDirectoryUsers
	{
		string SelectedUser { get; }
	}
}
