using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using Valdezo.Elements.Background;
namespace Valdezo.Glib.Design.TypeConverters	
{
    /// <summary>
    ///		Provides a type converter to convert BackgroundBorder expandable objects to and from various other representations.
    /// </summary>
    public class BackgroundBorderTypeConverter : ExpandableObjectConverter
    {

        /// <summary>
        /// CanConvertTo can convert a BackgroundBorder object to an InstanceDescripter
        /// </summary>
        /// <param name="context">The context of the Converter</param>
        /// <param name="destType">The type the object is to be converted to</param>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(InstanceDescriptor))
                return true;

            // Always call the base to see if it can perform the conversion.
            return base.CanConvertTo(context, destType);
        }
        
        /// <summary>
        /// ConvertTo preforms the actual conversion of a BackgroundBorder to an InstanceDescripter
        /// </summary>
        /// <param name="context">Context of the converter</param>
        /// <param name="culture">The CultureInfo object that will apply to the data</param>
        /// <param name="value">the value of the object to be converted</param>
        /// <param name="destType">The type the object is to be converted to</param>
        /// <returns>The converted value</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            //Convert a BackgroundBorder object to an instance descriptor
            if (destType == typeof(InstanceDescriptor))
            {
                BackgroundBorder item = (BackgroundBorder)value;
                ConstructorInfo ctor = typeof(BackgroundBorder).GetConstructor(System.Type.EmptyTypes);

                return new InstanceDescriptor(ctor, null, false);
            }
            
            // Always call the base method so that it can perform the default conversion if possible.
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
