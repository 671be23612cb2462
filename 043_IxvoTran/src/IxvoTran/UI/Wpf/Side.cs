/*
 * Names the four sides clockwise from Left, numbered zero to three.
 */
namespace IxvoTran.UI.Wpf
{
    internal enum Side
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3
    }
}
