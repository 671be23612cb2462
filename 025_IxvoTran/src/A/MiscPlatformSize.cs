/*
 * Holds the single size value, 96, for miscellaneous platform elements.
 */
namespace A
{
    internal static class MiscPlatformSize
    {
        public const double Size = 96d;
    }
}
