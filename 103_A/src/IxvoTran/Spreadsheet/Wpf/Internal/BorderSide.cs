/*
 * Lists the sides a border can apply to, plus None and All.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum BorderSide
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        All
    }
}
