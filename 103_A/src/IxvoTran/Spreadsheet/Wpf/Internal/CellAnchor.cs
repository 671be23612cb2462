/*
 * Nine anchor points laid out as a three-by-three grid, listed row by row from the top left.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum CellAnchor
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }
}
