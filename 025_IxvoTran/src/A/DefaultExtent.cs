/*
 * Pairs a width of 75 with a height of 92 as double constants.
 */
namespace A
{
    internal static class DefaultExtent
    {
        public const double Width = 75;
        public const double Height = 92;
    }
}
