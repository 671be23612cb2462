/*
 * Holds a single interval constant of 60 as a compile-time double.
 */
namespace A
{
    internal static class DefaultInterval
    {
        public const double Value = 60;
    }
}
