using System;
using System.Globalization;
using System.Windows.Data;
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms;

internal class FillTypeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object par, CultureInfo culture)
    {
        // The button is checked when the bound FillType equals the FillType given as
        // ConverterParameter. A non-FillType value or parameter throws.
        return (FillType)par == (FillType)value;
    }
    public object ConvertBack(object value, Type targetType, object par, CultureInfo culture)
    {
        // Writes back this button's option only when the incoming bool is true.
        return value is true ? (FillType)par : Binding.DoNothing;
    }
}
