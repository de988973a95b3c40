using System;
using System.Windows.Forms;

namespace ELM.WebViewer.WebControls
{
	/// <summary>
	/// Defines the Wizard Page Type. 
	/// The SideImage type defines a page with a wizard image on the left side.
	/// The TopImage type defines a page with a wizard image on the top side.
	/// </summary>
	public enum WizardPageType { SideImage, TopImage }
};
