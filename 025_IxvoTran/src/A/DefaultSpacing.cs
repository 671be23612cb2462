/*
 * Holds a spacing constant of 75.0, a figure ElementDefaults.Spacing repeats separately.
 */
namespace A
{
    internal static class DefaultSpacing
    {
        public const double Value = 75.0;
    }
}
