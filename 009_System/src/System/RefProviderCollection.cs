/*
 * A plain list of IRefProvider objects with no added members.
 */
using System.Collections.Generic;

namespace System
{
	public class RefProviderCollection	:	List<IRefProvider>
	{
		#region Constructor

		public RefProviderCollection()
		{}
		#endregion Constructor
	}
}
