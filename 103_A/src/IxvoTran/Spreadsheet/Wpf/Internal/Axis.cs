/*
 * Names the two grid directions, row and column, as a two-value enum.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum Axis
    {
        Row,
        Column
    }
}
