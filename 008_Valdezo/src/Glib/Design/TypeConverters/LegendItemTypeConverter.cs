/*
 * Lets design-time serialization rebuild a LegendItem as a constructor call. CanConvertTo accepts
 * InstanceDescriptor. ConvertTo answers it with the constructor taking a LegendSymbol, a Color and
 * a string, filled from the item's Symbol, SymbolColor and Text. Every other target goes to the
 * base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using Valdezo.Glib.Drawing;
using Valdezo.Elements.Legend;

namespace Valdezo.Glib.Design.TypeConverters	
{
	/// <summary>
	/// LegendItem type converter
	/// </summary>
	public class LegendItemTypeConverter : TypeConverter	
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)	
		{
			if (destType == typeof(InstanceDescriptor))		return true;
			return base.CanConvertTo (context, destType);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			object retObj = null;
			// The cast runs before the target check, so a value that is not a LegendItem throws
			// InvalidCastException for any target.
			LegendItem item = (LegendItem)value;

			if (destType == typeof(InstanceDescriptor))	
			{
				System.Type[] Types = new System.Type[]{typeof(LegendSymbol), typeof(System.Drawing.Color), typeof(string)};
				ConstructorInfo ctor = typeof(LegendItem).GetConstructor(Types);
				object[] args = new object[] {item.Symbol, item.SymbolColor, item.Text};

				retObj = new InstanceDescriptor(ctor, args);
			}
			else
				return base.ConvertTo(context, culture, value, destType);
			return retObj;
		}
	}
}
