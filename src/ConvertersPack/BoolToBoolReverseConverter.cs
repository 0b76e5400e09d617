/*
 * One-way WPF converter that negates a bound bool, for example to disable a control while a flag
 * is true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ConvertersPack
{
    public class BoolToBoolReverseConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws on null or on a non-bool value.
            if ((bool)value)
                return false;
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
