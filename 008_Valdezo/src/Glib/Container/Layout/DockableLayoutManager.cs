/*
 * Lays out the child controls of a container by casting each one to IDockableObject and passing it
 * to LayoutDockableObject. A child that fails the cast is logged and skipped.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;


namespace Valdezo.Glib.Container.Layout
{
	/// <summary>
	/// Summary description for LayoutManager.
	/// </summary>
	public class DockableLayoutManager
	{
		/// <summary>
		/// Static, so every Layout call overwrites it with the latest control.
		/// </summary>
		private static Control parentControl;

		internal static void Layout (IDockableObject [] dockables) {
		}

		internal static void Layout (Control control) {
			parentControl = control;

			for (int i = 0; i < parentControl.Controls.Count; i++)
			{	
				// An InvalidCastException from a non-dockable child is caught here. Any exception
				// thrown while laying out a dockable child is caught and logged with the same
				// message.
				try {
					IDockableObject dockable = (IDockableObject) parentControl.Controls[i];
					Valdezo.Utils.Debug.MDebug.Log ("Attempting to layout dockable... " + dockable.ToString());
					LayoutDockableObject (dockable);
				}
				catch (Exception ex) {
					Valdezo.Utils.Debug.MDebug.Log ("A Control Does not Implement the Dockable Interface... " + ex.StackTrace);
				}
			}
		}

		internal static void LayoutDockableObject (IDockableObject ido) {
		}
	}
}
