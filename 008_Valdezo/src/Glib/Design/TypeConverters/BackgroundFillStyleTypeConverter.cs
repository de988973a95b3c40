/*
 * Lets designer code generation describe a BackgroundFillObject as a call to its parameterless
 * constructor.
 */
using	System;
using	System.Reflection;
using	System.Globalization;
using	System.ComponentModel;
using	System.ComponentModel.Design.Serialization;
using Valdezo.Elements.Background;
namespace Valdezo.Glib.Design.TypeConverters
{
	public class BackgroundFillStyleTypeConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if(destType == typeof(InstanceDescriptor)) 
			{
				return true;
			}
			return base.CanConvertTo(context, destType);
		}
	
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,object value,Type destType)
		{
			// isComplete is false, so the designer goes on to serialize the object's properties
			// separately. The cast throws InvalidCastException for any other type of value.
			if(destType == typeof(InstanceDescriptor)) 
			{
				BackgroundFillObject b = (BackgroundFillObject)value;
				ConstructorInfo ci = typeof(BackgroundFillObject).GetConstructor(new Type[0]);
				return new InstanceDescriptor(ci,null,false);
				
			}
			
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}
