/*
 * Supplies one compile-time distance constant of 150.0 as a double.
 */
namespace A
{
    internal static class DefaultDistance
    {
        public const double Value = 150.0;
    }
}
