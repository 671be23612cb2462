/*
 * Holds the width and height of 45, plus a padding of 6, for diagram icons.
 */
namespace A
{
    internal static class DiagramIconSize
    {
        public const double Width = 45d;

        public const double Height = 45d;

        public const double Padding = 6d;
    }
}
