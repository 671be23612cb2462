/*
 * Holds one width constant of 55.0, the same figure as LabelSize.Width.
 */
namespace A
{
    internal static class DefaultWidth
    {
        public const double Value = 55.0;
    }
}
