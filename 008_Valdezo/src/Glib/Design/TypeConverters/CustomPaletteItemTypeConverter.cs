/*
 * Lets designer code serialization rebuild a CustomPaletteItem by calling its Color constructor;
 * every other conversion falls back to expandable sub-property display.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;

namespace Valdezo.Glib.Design.TypeConverters
{
	public class CustomPaletteItemTypeConverter : ExpandableObjectConverter
	{

		#region #public#

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value,
										  Type destType)
		{
			object result = null;

			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				// value must be a CustomPaletteItem here, or the cast throws.
				CustomPaletteItem sbc = (CustomPaletteItem)value;

				System.Reflection.ConstructorInfo ci = typeof(CustomPaletteItem).GetConstructor(new Type[] { typeof(Color) });

				// The descriptor records only the color, so serialization emits a constructor call
				// with that color; false marks it incomplete, so other properties may still be
				// written separately.
				result = new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, new object[] { sbc.Color}, false);
			}
			else
				return base.ConvertTo(context, culture, value, destType);

			return result;

		}

		#endregion

	}
}
