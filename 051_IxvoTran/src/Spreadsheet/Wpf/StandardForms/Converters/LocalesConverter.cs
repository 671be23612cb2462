using System;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
{
    /// <summary>
    /// Converts <see cref="CultureInfo"/> to a <see cref="string"/> and back.
    /// </summary>
    internal class LocalesConverter : IValueConverter
    {
        /// <summary>
        /// Values that are not CultureInfo, including null, pass through unchanged so plain strings
        /// in the list still show.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is CultureInfo))
            {
                return value;
            }
            return ((CultureInfo)value).DisplayName;
        }

        /// <summary>
        /// The display name is matched against the known cultures; any other value is passed to
        /// CultureInfo.GetCultureInfo as a culture name.
        /// A name it does not recognise throws CultureNotFoundException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            String name = value.ToString();
            foreach (CultureInfo info in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                if (info.DisplayName == name)
                {
                    return info;
                }
            }
            return CultureInfo.GetCultureInfo(name);
        }
    }
}
