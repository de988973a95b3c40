/*
 * Lets a designer edit a BooleanCheckBoxs property with a drop-down check-box list. GetEditStyle
 * offers the drop-down only when an instance is being edited. EditValue then loads the value's
 * Items into a CheckBoxsUI control and shows it through the editor service. It writes the
 * control's Items back onto the same object and reports the change to the designer.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using Valdezo.Glib.Styles;

namespace Valdezo.Glib.Design.UIEditors
{
	/// <summary>
	/// CheckBoxsUIEditor에 대한 요약 설명입니다.
	/// </summary>
	public class CheckBoxsUIEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;
		private IComponentChangeService changeService = null;

		private CheckBoxsUI editorControl = null;

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			BooleanCheckBoxs checkboxs = value as BooleanCheckBoxs;

			if (context != null && context.Instance != null && provider != null)
			{				
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));				
				
				if (edSvc!=null)
				{
					changeService = provider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;	
					editorControl= new CheckBoxsUI(edSvc);
				
					//값을 넣어준다
					editorControl.SetItems(checkboxs.Items);				

					// DropDownControl returns only after the drop-down closes, so the read-back
					// below sees the final choices.
					edSvc.DropDownControl( editorControl );

					//리턴 값을 저장 
					checkboxs.Items =  editorControl.Items;					
					editorControl.Dispose();
					
					// The old and new values are the same object because Items was replaced in
					// place.
					if (changeService != null)
						changeService.OnComponentChanged(context.Instance, null, checkboxs, checkboxs);
					return checkboxs;					
				}
			}

			return checkboxs;
		}
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context!= null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle (context);
		}

	}
}
