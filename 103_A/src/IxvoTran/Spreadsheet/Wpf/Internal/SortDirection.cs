/*
 * Sort order as none, ascending or descending, with None as the zero default.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum SortDirection
    {
        None,
        Ascending,
        Descending
    }
}
