/*
 * Holds the single size value, 150, for OJ dummy nodes.
 */
namespace A
{
    internal static class OJDummyNodeSize
    {
        public const double Size = 150d;
    }
}
