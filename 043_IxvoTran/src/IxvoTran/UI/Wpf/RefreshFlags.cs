using System;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// What a slider refreshes: its pointers, its ticks, or both.
    /// </summary>
    [Flags]
    internal enum RefreshFlags
    {
        MovePointers = 1,
        ReorganizeTicks = 2,
        All = MovePointers | ReorganizeTicks
    }
}
