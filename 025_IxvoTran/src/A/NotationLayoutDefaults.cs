/*
 * Holds the notation layout defaults: a spacing of 96, an offset of zero, and an enabled flag set
 * to true.
 */
namespace A
{
    internal static class NotationLayoutDefaults
    {
        public const double Spacing = 96d;

        public const double Offset = 0d;

        public const bool Enabled = true;
    }
}
