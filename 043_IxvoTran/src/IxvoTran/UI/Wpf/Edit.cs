/*
 * Declares enums for alignment, edit permissions and actions, resize and position modes, and
 * border sides; the two flag enums combine bitwise.
 */
using System;

namespace IxvoTran.UI.Wpf
{
    internal enum ContentAlignment
    {
        Near,
        Center,
        Far,
        Stretch
    }
    
    [Flags]
    internal enum EditOptions
    {
        Move = 1,
        Resize = 2,
        Rotate = 4,
        /// <summary>
        /// 15 contains the Move, Resize and Rotate bits (1, 2, 4).
        /// </summary>
        All = 15,
        None = 0
    }
}

namespace IxvoTran.UI.Wpf
{
    [Flags]
    internal enum EditAction
    {
        Move = 1,
        /// <summary>
        /// Separate bits let both resize directions combine, as 2 | 4 = 6.
        /// </summary>
        ResizeHorizontal = 2,
        ResizeVertical = 4,
        Rotate = 8,
        Custom = 256,
        None = 0
    }
    
    internal enum ResizeMode
    {
        Proportional,
        Free
    }
}

namespace IxvoTran.UI.Wpf
{
    internal enum BorderSide
    {
        Left,
        Top,
        Right,
        Bottom
    }
    
    internal enum PositionMode
    {
        Absolute,
        Relative
    }
}
