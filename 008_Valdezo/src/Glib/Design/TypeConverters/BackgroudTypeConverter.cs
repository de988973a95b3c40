/*
 * Controls how a background series style appears and is serialized at design time, depending on
 * its web-mode flag. GetProperties hides the property that does not apply to the current mode:
 * FillObject in web mode and FillObjectWeb otherwise. ConvertTo emits a constructor call for code
 * serialization only outside web mode. Both methods cast the value to ISupportWebMode to read the
 * flag.
 */
using System;
using System.ComponentModel;
using Valdezo.Glib.Design;

namespace Valdezo.Glib.Design.TypeConverters {
    public class BackgroudTypeConverter : TypeConverter {

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            bool webMode = ((ISupportWebMode)value).WebMode;
            PropertyDescriptorCollection propColls = TypeDescriptor.GetProperties(value, attributes);
            int colNumber = propColls.Count;

            // The array has room for all but one property, matching the one name filtered out. If
            // neither name appears, the last write lands past the end, and the catch below then
            // returns the unfiltered collection instead.
            PropertyDescriptor[] propDesc = new PropertyDescriptor[colNumber - 1];
            int count = 0;

            try {

                foreach (PropertyDescriptor pd in propColls) {
                    if (webMode && pd.DisplayName.Equals("FillObject")) {
                        continue;
                    } else if (!webMode && pd.DisplayName.Equals("FillObjectWeb")) {
                        continue;
                    } else {
                        propDesc[count] = pd;
                        count++;
                    }
                }

                return new PropertyDescriptorCollection(propDesc);

            } catch {
                return TypeDescriptor.GetProperties(value, attributes);
            }

        }

        /// <summary>
        /// Returning true makes the property grid call GetProperties above.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType) {
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) {
            bool webMode = ((ISupportWebMode)value).WebMode;

            // In web mode the call falls back to the base converter. Otherwise the descriptor
            // names BackgroundSeriesStyle's bool constructor with webMode, which is always false
            // at this point. It is marked incomplete so the remaining properties are serialized
            // separately.
            if (!webMode && destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
                System.Reflection.ConstructorInfo cinfo = typeof(BackgroundSeriesStyle).GetConstructor(new Type[] { typeof(bool) });
                return new System.ComponentModel.Design.Serialization.InstanceDescriptor(cinfo, new object[] { webMode }, false);
            }

            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
