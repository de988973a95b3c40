/*
 * Maps an enum-valued binding source to a boolean and back, so one enum member can drive a check
 * state: Convert answers whether the bound value equals the member named by the string parameter,
 * and ConvertBack turns true into that member.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PELVAVIO.Utils.Converters
{

    public class ConverterEnumBoolean : System.Windows.Data.IValueConverter
    {


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string para = parameter as string;
            if (para == null)
                return DependencyProperty.UnsetValue;

            if (Enum.IsDefined(value.GetType(), value) == false)
                return DependencyProperty.UnsetValue;

            object paramvalue = Enum.Parse(value.GetType(), para);
            return paramvalue.Equals(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string para = parameter as string;
            if (para == null)
                return DependencyProperty.UnsetValue;

            // Only a boxed true maps back; false or any other value returns Binding.DoNothing,
            // which leaves the source unchanged.
            if (!true.Equals(value))
                return Binding.DoNothing;

            return Enum.Parse(targetType, para);
        }
    }
}
