/*
 * Bit flags that combine with OR; Extra sits apart at 256.
 */
namespace IxvoTran.UI.Wpf
{
    using System;

    [Flags]
    internal enum ElementFlags
    {
        First = 1,
        Second = 2,
        Third = 4,
        Fourth = 8,
        Extra = 256,
        /// <summary>
        /// Because None is zero, HasFlag(None) is true for any value.
        /// </summary>
        None = 0
    }
}
