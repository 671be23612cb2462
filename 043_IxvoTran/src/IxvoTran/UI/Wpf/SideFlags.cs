/*
 * Single-bit side flags that combine with OR; All is 15, the four lowest bits.
 */
namespace IxvoTran.UI.Wpf
{
    using System;

    [Flags]
    internal enum SideFlags
    {
        Left = 1,
        Top = 2,
        Right = 4,
        All = 15,
        None = 0
    }
}
