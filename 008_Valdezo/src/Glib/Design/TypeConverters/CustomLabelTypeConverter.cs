/*
 * Lets the forms designer write a CustomAxisLabelItem out as code. It reports InstanceDescriptor
 * as a valid conversion target and builds one that calls the two-string constructor with the
 * item's MappingValue and Text. Other targets are passed to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;
using Valdezo.Utils;

namespace Valdezo.Glib.Design.TypeConverters
{
	/// <summary>
	/// The CustomLabelTypeConverter converts a Value object to a string value.
	/// </summary>
	public class CustomLabelTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
				return true;

			return base.CanConvertTo (context, destType);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			object Result = null;
			CustomAxisLabelItem M = (CustomAxisLabelItem) value;
			if ( destType == typeof(InstanceDescriptor))
			{
				ConstructorInfo C = typeof(CustomAxisLabelItem).GetConstructor(new Type[] {typeof(string),typeof(string)});
				// The true flag marks the descriptor as complete, so the serializer emits only
				// this constructor call and no further property assignments.
				Result = new InstanceDescriptor(C, new object[] {M.MappingValue,M.Text}, true);
			}
			else
			{
				return base.ConvertTo(context, culture, value, destType);
			}

			return Result;
		}
	}
}
