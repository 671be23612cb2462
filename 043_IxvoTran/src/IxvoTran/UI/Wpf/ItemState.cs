/*
 * Two item states; a default-initialized value is Normal, since Normal is zero.
 */
namespace IxvoTran.UI.Wpf
{
    internal enum ItemState
    {
        Normal = 0,
        Selected = 1
    }
}
