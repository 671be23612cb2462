/*
 * Holds the width of 55 and height of 35 for OJ groups.
 */
namespace A
{
    internal static class OJGroupSize
    {
        public const double Width = 55d;

        public const double Height = 35d;
    }
}
