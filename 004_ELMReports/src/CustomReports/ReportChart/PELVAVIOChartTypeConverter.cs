/*
 * Lets a TypeDescriptor consumer, such as a property grid, expand a value into sub-properties by
 * always reporting support and supplying PELVAVIOChart's property descriptors.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Reflection;

using TNTRELib;

namespace ELM.Reports.CustomReports.ReportChart
{    
    public class PELVAVIOChartTypeConverter : TypeConverter
    {
        public PELVAVIOChartTypeConverter() : base()
        {
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Descriptors come from the PELVAVIOChart type rather than from the passed value, and
            // the attributes argument is not passed on, so no filtering is applied.
            return TypeDescriptor.GetProperties(typeof(PELVAVIOChart));
        }
    } 
}
