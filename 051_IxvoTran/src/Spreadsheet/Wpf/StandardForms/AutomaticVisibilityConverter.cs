/*
 * Maps the bound string and the converter parameter to a boxed integer, 0 or 20, by comparing each
 * against fixed zi.afb strings; the mapping runs one way only, as ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Converts colors to visibility.
    /// </summary>
    internal class AutomaticVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // A non-string argument throws InvalidCastException here.
            string color = (string)value;
            string parent = (string)parameter;
            if (color == zi.afb(30735))
            {
                if (parent == zi.afb(31887))
                {
                    return 20;
                }
            }
            if (color == zi.afb(30735) && parent == zi.afb(31884))
            {
                return 0;
            }

            // With parameter zi.afb(31887), a non-matching color gives 0 here; every other case
            // ends in 20, including parameter zi.afb(31884) with a different color.
            if (color != zi.afb(30735) && parent == zi.afb(31887))
            {
                return 0;
            }
            return 20;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
