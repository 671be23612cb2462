/*
 * Holds the single size value, 60, for corner platform icons.
 */
namespace A
{
    internal static class CornerPlatformIconSize
    {
        public const double Size = 60d;
    }
}
