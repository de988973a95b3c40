/*
 * Names nine dialog button kinds, numbered from OK = 0 in declared order.
 */
namespace ELM.WebViewer.WebControls
{
	public enum ButtonType { OK = 0 ,SAVE, FINISH, CANCEL, CLOSE, APPLY, HELP, NEXT, BACK}
}
