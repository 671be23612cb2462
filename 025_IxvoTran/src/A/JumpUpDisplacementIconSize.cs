/*
 * Holds the single size value, 55, for jump-up displacement icons.
 */
namespace A
{
    internal static class JumpUpDisplacementIconSize
    {
        public const double Size = 55d;
    }
}
