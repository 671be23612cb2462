/*
 * Chooses an axis; an unset value reads as Horizontal, the zero member.
 */
namespace IxvoTran.UI.Wpf
{
    internal enum LayoutDirection
    {
        Horizontal = 0,
        Vertical = 1
    }
}
