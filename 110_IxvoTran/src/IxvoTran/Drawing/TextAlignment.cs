using System;

namespace IxvoTran.Drawing
{
    /// <summary>
    /// Identifies text alignment.
    /// </summary>
    [Serializable]
    [Flags]
    public enum TextAlignment
    {
        /// <summary>
        /// No alignment.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// Text is centered horizontally and aligned to the bottom.
        /// </summary>
        BottomCenter = 0x200,

        /// <summary>
        /// Text is aligned to the bottom edge of its area.
        /// </summary>
        BottomLeft = 0x100,

        /// <summary>
        /// Text is aligned to the right-hand side and to the bottom.
        /// </summary>
        BottomRight = 0x400,

        /// <summary>
        /// Text is centered within its area.
        /// </summary>
        MiddleCenter = 0x20,

        /// <summary>
        /// Text is aligned to the middle of its left-hand side.
        /// </summary>
        MiddleLeft = 0x10,

        /// <summary>
        /// Text is aligned to the middle of its right-hand side.
        /// </summary>
        MiddleRight = 0x40,

        /// <summary>
        /// Text is centered horizontally and aligned to the top.
        /// </summary>
        TopCenter = 0x2,

        /// <summary>
        /// Text is aligned to the top-left corner of its area.
        /// </summary>
        TopLeft = 0x1,

        /// <summary>
        /// Text is aligned to the right-hand side and to the top.
        /// </summary>
        TopRight = 0x4,

        /// <summary>
        /// Alignment flag mask.
        /// </summary>
        AlignmentFlag = 0xFFFFF,

        /// <summary>
        /// Does not wrap to multiple lines.
        /// </summary>
        NoWrap = 0x100000
    }
}
