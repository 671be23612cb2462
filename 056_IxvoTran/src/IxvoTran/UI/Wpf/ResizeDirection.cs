/*
 * Combinable edge bits, e.g. Left|Top = 3 for a corner, plus Move.
 */
namespace IxvoTran.UI.Wpf
{
    using System;

    [Flags]
    internal enum ResizeDirection
    {
        Left   = 1,
        Top    = 2,
        Right  = 4,
        Bottom = 8,
        Move   = 256,
        /// <summary>
        /// Zero, so HasFlag(None) is true for every value.
        /// </summary>
        None   = 0
    }
}
