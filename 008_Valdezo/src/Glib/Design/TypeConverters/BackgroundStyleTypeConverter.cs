/*
 * Makes the background style expandable in the property grid while showing only the fill property
 * for the current mode: FillObjectWeb is hidden outside web mode and FillObject is hidden in web
 * mode.
 */
using System;
using System.ComponentModel;
using Valdezo.Utils.Debug;

namespace Valdezo.Glib.Design.TypeConverters
{
	/// <summary>
	/// Hides the fill property that does not apply to the current web mode.
	/// </summary>
	public class BackgroundStyleTypeConverter : ExpandableObjectConverter
	{
		public BackgroundStyleTypeConverter()
		{
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			bool webMode = ((ISupportWebMode)value).WebMode;
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
			// Sized for exactly one hidden property; if neither name is found, the last write goes
			// past the end and the catch returns the full, unfiltered collection.
			PropertyDescriptor[] filtered = new PropertyDescriptor[properties.Count - 1];
			int count = 0;
			PropertyDescriptorCollection result;

			try
			{
				foreach (PropertyDescriptor property in properties)
				{
					if (webMode && property.DisplayName.Equals("FillObject"))
						continue;

					if (!webMode && property.DisplayName.Equals("FillObjectWeb"))
						continue;

					filtered[count] = property;
					count++;
				}

				result = new PropertyDescriptorCollection(filtered);
			}
			catch (Exception ex)
			{
				MDebug.Log(" (TypeConverter) Error ??? " + ex.Message.ToString() + ex.StackTrace.ToString());
				result = TypeDescriptor.GetProperties(value, attributes);
			}

			return result;
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
