using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

using Valdezo.Glib.Design.UIEditors;

namespace Valdezo.Glib.Styles
{
	/// <summary>
	/// A set of named switches, edited in the designer as one drop-down check-box list.
	/// Subclasses add their names to values and read them through typed properties.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Editor(typeof(CheckBoxsUIEditor), typeof(UITypeEditor))]
	public class BooleanCheckBoxs
	{
		/// <summary>
		/// Switch name to its bool value.
		/// </summary>
		protected Hashtable values = new Hashtable();

		/// <summary>
		/// The switches by name. Setting it takes over the values of the names it holds.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Hashtable Items
		{
			get { return values; }
			set
			{
				foreach (DictionaryEntry e in value)
					values[e.Key] = e.Value;
				OnValueChanged();
			}
		}

		protected virtual void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		public event EventHandler ValueChanged;

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
