/*
 * Holds the width, height and spacing, all 96, for multi-point crosstie icons.
 */
namespace A
{
    internal static class MultiPointCrosstieIconSize
    {
        public const double Width = 96d;

        public const double Height = 96d;

        public const double Spacing = 96d;
    }
}
