/*
 * Holds the fixed width and height, both 30, for jogson elements.
 */
namespace A
{
    internal static class JogsonSize
    {
        public const double Width = 30d;

        public const double Height = 30d;
    }
}
