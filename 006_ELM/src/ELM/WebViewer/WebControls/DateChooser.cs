/*
 * Lets a user pick a named date range from a drop-down and turns the choice into start and end
 * dates for the current day through PELVAVIODateRangeType. The list holds the enum's names, and an
 * optional label is shown above it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using ELM.WebViewer.Reports;
using ELM.Common.Database;

namespace ELM.WebViewer.WebControls
{
	public class DateChooser : UserControl
	{
		private DropDownList listbox = new DropDownList();
		private Label label = new Label();

		public DateChooser()
		{
			ID = "DateChooser";
			// Every enum name except Default is listed once, with the name as both text and value.
			if( listbox.Items.Count == 0 ) 
			{
				string[] names = Enum.GetNames(typeof(PELVAVIODateRange));
				foreach(string name in names) 
				{
					if( name != "Default" && listbox.Items.FindByValue(name) == null ) 
					{
						listbox.Items.Add(name);
					
					}
				}
			}
		}

		public string Label 
		{
			get 
			{
				return label.Text;
			}
			set 
			{
				label.Text = value;
			}
		}

		public Label LabelControl 
		{
			get 
			{
				return label;
			}
		}

		public DropDownList ListboxControl 
		{
			get 
			{
				return listbox;
			}
		}

		public PELVAVIODateRange Value 
		{
			get 
			{
				// A selected value that is empty or not an enum name converts to Today.
				return PELVAVIODateRangeType.Convert(listbox.SelectedValue);
			}
			// A value missing from the list, such as Default, is added first. ClearSelection comes
			// before selecting so that only one item is marked, which a drop-down requires.
			set 
			{
				ListItem item = listbox.Items.FindByValue(value.ToString());
				if( item == null ) 
				{
					item = new ListItem(value.ToString(),value.ToString());
					listbox.Items.Add(item);
				}
				listbox.ClearSelection();
				item.Selected = true;
			}
		}

		public DateTime StartDate 
		{
			get 
			{
				return PELVAVIODateRangeType.StartDateOf(Value,DateTime.Now.Date);
			}
		}
		public DateTime EndDate 
		{
			get 
			{
				return PELVAVIODateRangeType.EndDateOf(Value,DateTime.Now.Date);
			}
		}
		protected override void CreateChildControls() 
		{
			base.CreateChildControls ();  //cleanup before we add new stuff

			// The label and its line break are added only when label text has been set.
			if( label.Text != string.Empty ) 
			{ 
				Controls.Add(label);
				Controls.Add(new LiteralControl("<br>"));
			}
			listbox.TabIndex = 1;
			Controls.Add(listbox);
		}

		override protected void Render(HtmlTextWriter writer) 
		{
			// The style set on this control is copied to the label and the list just before
			// rendering, so both follow it.
			listbox.Attributes["style"] = Attributes["style"];
			label.Attributes["style"] = Attributes["style"];
			base.Render(writer);
		}
	}
}
