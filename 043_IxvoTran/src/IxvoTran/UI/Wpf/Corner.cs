/*
 * Names the four corners clockwise from top-left, numbered zero to three.
 */
namespace IxvoTran.UI.Wpf
{
    internal enum Corner
    {
        TopLeft = 0,
        TopRight = 1,
        BottomRight = 2,
        BottomLeft = 3
    }
}
