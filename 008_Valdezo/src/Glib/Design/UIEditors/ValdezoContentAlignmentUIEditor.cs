/*
 * Property-grid editor that picks a ValdezoContentAlignment from a drop-down panel. EditValue
 * shows a ValdezoContentAlignmentUI preset to the current value and waits while the editor service
 * holds the drop-down open. The panel's ValueChanged handler closes it, and the selection at that
 * point becomes the result. Without a context instance, provider or editor service, the value
 * comes back unchanged.
 */
namespace Valdezo.Glib.Design.UIEditors
{
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using Valdezo.Glib.Styles;

	public class ValdezoContentAlignmentUIEditor : UITypeEditor
	{
		IWindowsFormsEditorService edSvc;
		ValdezoContentAlignmentUI editorControl;
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context,
			IServiceProvider provider , object value)
		{
			if( context != null && context.Instance != null && provider != null)
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof (IWindowsFormsEditorService));
				if( edSvc != null)
				{
					editorControl = new ValdezoContentAlignmentUI();
					editorControl.ValueChanged += new EventHandler(ValueChanged);
					editorControl.CurrentSelection = (ValdezoContentAlignment) value;
					editorControl.SetFlat(editorControl.CurrentSelection,FlatStyle.Popup);
					edSvc.DropDownControl(editorControl);
					value = editorControl.CurrentSelection;
					editorControl.Dispose();
				}
				
			}
			return value;
		}

		/// <summary>
		/// Offers the drop-down style only when an instance is being edited.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context)
		{
			if( context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}
		/// <summary>
		/// Closes the drop-down on the first change, which ends the wait in EditValue.
		/// </summary>
		private void ValueChanged(object sender, EventArgs e)
		{
			try
			{
				if( edSvc != null)
				{
					edSvc.CloseDropDown();
				}
			}
			catch( Exception ex )
			{
				MessageBox.Show(ex.StackTrace);
			}
		}		
	}
}
