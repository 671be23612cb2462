/*
 * Defines three drawing styles for a line: invisible, dotted or solid.
 */
namespace IxvoTran.Scheduling.Wpf
{
    internal enum LineStyle
    {
        Invisible,
        Dotted,
        Solid
    }
}
