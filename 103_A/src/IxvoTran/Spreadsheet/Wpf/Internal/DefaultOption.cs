/*
 * A single-member enum whose one value, Default, is also its zero value.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum DefaultOption
    {
        Default
    }
}
