using System;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class StringToCultureInfoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Values that are not CultureInfo objects, including null, pass through unchanged.
            if (!(value is CultureInfo)) return value;
            return ((CultureInfo)value).DisplayName;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            // Writing back expects a culture name, not the display name shown by Convert.
            return CultureInfo.GetCultureInfo(value.ToString());
        }
    }
}
