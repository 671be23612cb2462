using System;
using System.Globalization;
using System.Windows.Data;

namespace TalviRia.View
{
    /// <summary>
    /// An enum value as the index of the tab that shows it, and back.
    /// </summary>
    public class EnumIndexConverter : IValueConverter
    {
        public static readonly EnumIndexConverter Instance = new EnumIndexConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => System.Convert.ToInt32(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Enum.ToObject(targetType, value);
    }
}
