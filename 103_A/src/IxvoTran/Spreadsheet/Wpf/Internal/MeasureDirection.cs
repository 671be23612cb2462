/*
 * Tells IUnitConverter whether a measured value runs horizontally or vertically.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum MeasureDirection
    {
        Horizontal,
        Vertical
    }
}
