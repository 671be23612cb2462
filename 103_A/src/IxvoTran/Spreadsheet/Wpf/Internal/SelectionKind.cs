/*
 * Tells apart no selection, a single one and multiple ones.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum SelectionKind
    {
        None,
        Single,
        Multiple
    }
}
