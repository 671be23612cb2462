/*
 * Holds the fixed width of 75 and height of 92 for curve tie info icons.
 */
namespace A
{
    internal static class CurveTieInfoIconSize
    {
        public const double Width = 75d;

        public const double Height = 92d;
    }
}
