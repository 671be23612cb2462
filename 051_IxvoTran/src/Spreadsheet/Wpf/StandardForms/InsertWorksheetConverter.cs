/*
 * Drives one option button from an InsertWorksheetPosition property: the converter parameter names
 * the button's position, the button is checked when the bound value equals it, and checking it
 * writes that position back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms;

internal class InsertWorksheetConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object par, CultureInfo culture)
    {
        Console.WriteLine(targetType.FullName);
        return (InsertWorksheetPosition)par == (InsertWorksheetPosition)value;
    }
    public object ConvertBack(object value, Type targetType, object par, CultureInfo culture)
    {
        Console.WriteLine(targetType.FullName);
        // The parameter becomes the new bound value when the button is checked.
        return value is true ? (InsertWorksheetPosition)par : Binding.DoNothing;
    }
}
