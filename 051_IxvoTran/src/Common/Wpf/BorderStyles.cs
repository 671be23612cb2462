/*
 * Bit flags choosing which edges of a cell range get borders. Outline, Inner and All are
 * ready-made unions of the four outer edges and two inner directions.
 */
using System;

namespace IxvoTran.Common.Wpf
{
    [Flags]
    enum BorderStyles
    {
        None = 0x00000000,
        Left = 0x00000001,
        Right = 0x00000002,
        Top = 0x00000004,
        Bottom = 0x00000008,
        Outline = Left | Right | Top | Bottom,
        Inner = InnerVertical | InnerHorizontal,
        All = Outline | InnerVertical | InnerHorizontal,
        InnerVertical = 0x00000010,
        InnerHorizontal = 0x00000020
    }
}
