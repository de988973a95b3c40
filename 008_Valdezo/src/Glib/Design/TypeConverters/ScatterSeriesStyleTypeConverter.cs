/*
 * Lets the designer serialize a ScatterSeriesStyle as code. It reports that conversion to
 * InstanceDescriptor is possible and describes the value through its parameterless constructor.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using Valdezo.Glib.Drawing;

namespace Valdezo.Glib.Design.TypeConverters
{
	public class ScatterSeriesStyleTypeConverter:TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, destType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
			{
				ScatterSeriesStyle	scatterSeriesStyle = (ScatterSeriesStyle)value;
				ConstructorInfo		ci = typeof(ScatterSeriesStyle).GetConstructor(new Type[0]);
			
				// No constructor arguments, and isComplete is false, so the serializer must also
				// emit the object's remaining property assignments.
				return new InstanceDescriptor(ci, null, false);
			}
			return  base.ConvertTo(context,culture,value,destType);
		}
	}
}
