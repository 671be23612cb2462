/*
 * Treats 1 as true and every other int as false; converting back, true gives 1 and false gives 2,
 * so 0 round-trips to 2.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms;

internal class IntToBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object par, CultureInfo culture)
    {
        return ((int)value == 1);
    }

    public object ConvertBack(object value, Type targetType, object par, CultureInfo culture)
    {
        return  (bool)value == true ? 1 : 2;
    }
}
