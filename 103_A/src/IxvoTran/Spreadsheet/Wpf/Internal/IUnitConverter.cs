/*
 * Converts numbers from one MeasureUnit to another in both directions, with a CanConvert or
 * CanConvertBack test for each way. A MeasureDirection says whether the value is horizontal or
 * vertical. Each conversion also takes an untyped context argument.
 */
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal interface IUnitConverter
    {
        bool CanConvert(MeasureUnit from, MeasureUnit to);

        double Convert(MeasureUnit from, MeasureUnit to, double value, MeasureDirection direction, object context);

        bool CanConvertBack(MeasureUnit from, MeasureUnit to);

        double ConvertBack(MeasureUnit from, MeasureUnit to, double value, MeasureDirection direction, object context);
    }
}
