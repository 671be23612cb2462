/*
 * Holds the width of 45, height of 15 and spacing of 75 for miscellaneous shape nodes.
 */
using System.Windows;

namespace A
{
    internal static class MiscShapeNodeSize
    {
        public const double Width = 45d;

        public const double Height = 15d;

        public const double Spacing = 75d;
    }
}
