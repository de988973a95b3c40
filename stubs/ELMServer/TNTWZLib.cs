// Stand-in for the ELM server's wizard type library (TNTWZLib): the wizard manager, the item and
// session interfaces the wizards see, item write locks and the directory user picker's interface.
namespace TNTWZLib
{
	/// <summary>Implemented by the ELM Advisor's directory user picker.</summary>
	public interface ITNTBrowseActiveDirectoryUsers
	{
		string SelectedUser { get; }
	}
}
