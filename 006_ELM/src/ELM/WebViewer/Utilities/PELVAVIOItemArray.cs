using System.Runtime.InteropServices;
using System.Collections;
using TNTWZLib;

namespace ELM.WebViewer.Utilities
{
	public class PELVAVIOItemArray : ArrayList 
	{       
		public virtual void Dispose()
		{
			foreach ( ITNTItem o in this )
				if (Marshal.IsComObject(o)) Marshal.ReleaseComObject(o);
		}
	}
}
