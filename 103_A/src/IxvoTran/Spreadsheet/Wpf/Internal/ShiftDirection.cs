/*
 * Four shift directions plus None, which is the zero default.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum ShiftDirection
    {
        None,
        Left,
        Up,
        Right,
        Down
    }
}
