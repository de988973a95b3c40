/*
 * Holds items in an ArrayList and, on Dispose, releases the runtime wrapper of each element that
 * is a COM object.
 */
using System.Runtime.InteropServices;
using System.Collections;
using TNTWZLib;

namespace ELM.WebViewer.Utilities
{
	public class PELVAVIOItemArray : ArrayList 
	{       
		public virtual void Dispose()
		{
			// The foreach casts every element to ITNTItem, so an element of any other type throws
			// InvalidCastException here.
			foreach ( ITNTItem pITNTItem in this )
				if (Marshal.IsComObject(pITNTItem)) Marshal.ReleaseComObject(pITNTItem);
		}
	}
}
