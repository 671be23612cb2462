using System;
using System.Globalization;
using System.Windows.Data;
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms;
internal class CellsFormConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object par, CultureInfo culture)
    {
        // ConverterParameter names this radio button's option, and the button is checked when the
        // bound value equals it. Both must be CellsFormResult, or the cast throws.
        return (CellsFormResult)par == (CellsFormResult)value;
    }
    public object ConvertBack(object value, Type targetType, object par, CultureInfo culture)
    {
        // Returns the button's own option when it becomes checked; an unchecked state leaves the source as is.
        return value is bool b && b ? (object)(CellsFormResult)par : Binding.DoNothing;
    }
}
