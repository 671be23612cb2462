using System;
using System.Globalization;
using System.Windows.Data;
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms;

internal class FillDateConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object par, CultureInfo culture)
    {
        // The button is checked when the bound FillDate equals the FillDate given as
        // ConverterParameter. A non-FillDate value or parameter throws.
        return (FillDate)par == (FillDate)value;
    }
    public object ConvertBack(object value, Type targetType, object par, CultureInfo culture)
    {
        // Writes back this button's option only when the incoming bool is true.
        return value is true ? (FillDate)par : Binding.DoNothing;
    }
}
