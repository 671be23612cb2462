using System;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Converts between the various font size scales.
    /// </summary>
    internal class FontSizeConverter : IValueConverter
    {
        /// <summary>
        /// Stored sizes are in points while the dialog shows pixels. A missing size falls back to
        /// 12 points before the conversion.
        /// </summary>
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            double fs = 12;
            if (value is double?)
            {
                if (((double?)value).HasValue)
                {
                    fs = ((double?)value).Value;
                }
            }
            return Utilities.GetPixelsFromPoints(fs);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // A value of exactly 1 is sent back as null, which clears the stored size. Any other
            // pixel value goes back converted to points.
            if (value is double)
            {
                if ((double)value == 1)
                {
                    return null;
                }
                return Utilities.GetPointsFromPixels((double)value);
            }
            return value;
        }
    }
}
