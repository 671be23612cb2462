/*
 * Ties one option button to a HyperlinkType property; the converter parameter names the button's
 * own option.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms;

internal class HyperlinkConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object par, CultureInfo culture)
    {
        // The button shows checked when the bound value equals that option.
        return ((HyperlinkType)par == (HyperlinkType)value);
    }

    public object ConvertBack(object value, Type targetType, object par, CultureInfo culture)
    {
        // Writes back this button's option when it becomes checked.
        return value is true ? (HyperlinkType)par : Binding.DoNothing;
    }
}
