/*
 * Holds the single size value, 225, for lightweight curved tie icons.
 */
namespace A
{
    internal static class LwCurvedTieIconSize
    {
        public const double Size = 225d;
    }
}
