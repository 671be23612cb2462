using System;
using System.Globalization;
using System.Windows.Data;
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms;

internal class FillDirectionConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object par, CultureInfo culture)
    {
        // The button is checked when the bound FillDirection equals the FillDirection given as
        // ConverterParameter. A non-FillDirection value or parameter throws.
        return (FillDirection)value == (FillDirection)par;
    }
    public object ConvertBack(object value, Type targetType, object par, CultureInfo culture)
    {
        // Writes back this button's option only when the incoming bool is true.
        return value is true ? (FillDirection)par : Binding.DoNothing;
    }
}
