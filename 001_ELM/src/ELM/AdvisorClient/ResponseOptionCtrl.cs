/*
 * Base for the response option panels; it has no response and binds nothing, so subclasses
 * override Response and SetDataBindings.
 */
using System.Windows.Forms;
using System.Data.OleDb;
using ELM.AdvisorClient;

namespace ELM.AdvisorClient
{
	public class ResponseOptionCtrl : System.Windows.Forms.UserControl
	{
		protected virtual void SetDataBindings()
		{
		}

		public virtual Response Response
		{
			get {return null;}

			set {}
		}

		public ResponseOptionCtrl()
		{
		}
	}
}
