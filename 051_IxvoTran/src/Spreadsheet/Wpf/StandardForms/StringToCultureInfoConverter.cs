/*
 * Shows a CultureInfo as its DisplayName and turns such a display name, or a culture name, back
 * into a CultureInfo.
 */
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
            // Any other value, null included, is returned unchanged.
            if (!(value is CultureInfo)) return value;
            return ((CultureInfo)value).DisplayName;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            // The display name shown by Convert is matched first; any other value is taken as a
            // culture name.
            foreach (CultureInfo info in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                // If several cultures share a display name, the first one enumerated wins.
                if (info.DisplayName == value.ToString()) return info;
            }
            // Text that is neither a display name nor a known culture name makes GetCultureInfo
            // throw CultureNotFoundException.
            return CultureInfo.GetCultureInfo(value.ToString());
        }
    }
}
