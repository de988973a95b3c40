/*
 * A property-grid editor that lets the user pick a file through an open-file dialog filtered to
 * XML, and returns the chosen path as the new value. The value comes back unchanged if the dialog
 * is cancelled, or if the context, its instance, the provider or the editor service is missing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml;


namespace Valdezo.Glib.Design.UIEditors
{
	/// <summary>
	/// Editor for Xml path
	/// </summary>
	public class XmlOpenUIEditor : UITypeEditor 
	{
		private IWindowsFormsEditorService edSvc = null; 
		private OpenFileDialog editorControl = null;

		public override object EditValue(
			ITypeDescriptorContext context, 
			IServiceProvider provider, 
			object value ) 
		{

			if(context !=null && context.Instance != null && provider != null)
			{
				edSvc = 
					(IWindowsFormsEditorService) provider.GetService( 
					typeof(IWindowsFormsEditorService)); 

				if( edSvc != null ) 
				{ 
					editorControl = new OpenFileDialog();
					editorControl.Filter = "Xml files|*.xml|All files|*.*";
					editorControl.Title  = "Load Xml";
					// The dialog is shown modally on its own; edSvc only decides whether it is
					// shown at all.
					if(editorControl.ShowDialog() == DialogResult.OK)
					{
						value = editorControl.FileName;
					}
					editorControl.Dispose();
				} 
			
			} 
			

			return value; 
		} 
		
		/// <summary>
		/// Modal tells the grid to show a button that opens the dialog in EditValue. Without an
		/// instance, the base style is returned.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{ 
			
			if(context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}

			return base.GetEditStyle(context); 
		} 

	}


}
