/*
 * Bit flags for rectangle edges that can be combined with bitwise OR; None is zero.
 */
using System;

namespace A
{
    [Flags]
    enum EdgeFlags
    {
        Left = 0x1,

        Top = 0x2,

        Right = 0x4,

        All = 0xF,

        None = 0x0
    }
}
