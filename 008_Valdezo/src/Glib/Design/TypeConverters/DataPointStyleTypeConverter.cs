/*
 * Tells designer serialization how to recreate a DataPointStyle in generated code. It reports
 * InstanceDescriptor support and returns a descriptor for the parameterless constructor, leaving
 * other conversions to the base converter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Drawing.Design;
using Valdezo.Utils.Debug;

namespace Valdezo.Glib.Design.TypeConverters
{
	/// <summary>
	/// Summary description for DataPointStyleTypeConverter.
	/// </summary>
	public class DataPointStyleTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo (context, destType);
		}

		public override object ConvertTo(ITypeDescriptorContext context,System.Globalization.CultureInfo culture, object value, Type destType)
		{    

			if (destType == typeof(InstanceDescriptor)) 
			{
				DataPointStyle part = (DataPointStyle)value;
				ConstructorInfo ci = typeof(DataPointStyle).GetConstructor(new Type[0]);

				// No arguments are passed and isComplete is false, so the serializer still writes
				// the object's properties after the constructor call.
				return new InstanceDescriptor(ci, null, false);
			}
			return base.ConvertTo (context, culture, value, destType);
		}
	}
}
