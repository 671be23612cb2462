/*
 * Combinable navigation direction flags; Tree uses bit 0x100, apart from the low four bits.
 */
using System;

namespace A
{
    [Flags]
    enum NavigationDirection
    {
        Vertical = 1,

        Horizontal = 2,

        Clockwise = 4,

        Counterclockwise = 8,

        Tree = 0x100,

        None = 0x0,
    }
}
