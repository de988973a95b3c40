/*
 * Lets the Windows Forms designer serialize an AdditionalAxis as code. Reporting
 * InstanceDescriptor as a target lets the code serializer ask ConvertTo for a constructor call.
 * The descriptor points at the parameterless constructor with no arguments and is marked
 * incomplete, so the serializer still writes the axis's properties separately. Other targets fall
 * through to ExpandableObjectConverter.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using Valdezo.Utils.Debug;
using System.Diagnostics.CodeAnalysis;
using Valdezo.Glib.Axis;

namespace Valdezo.Glib.Design.TypeConverters
{
    public class AdditionalAxisConverter : ExpandableObjectConverter {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType) {
            if( destType == typeof(InstanceDescriptor) )
                return true;
            return base.CanConvertTo (context, destType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType) {
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
                AdditionalAxis item = (AdditionalAxis)value;
                // GetConstructor with an empty type array finds the public parameterless
                // constructor.
                ConstructorInfo cinfo = typeof(AdditionalAxis).GetConstructor(new Type[] {});
                return new InstanceDescriptor(cinfo, null, false);
            }
          
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
