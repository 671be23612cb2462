/*
 * Holds one length constant, 225.0, which is three times DefaultOffset.Value and
 * DefaultSpacing.Value.
 */
namespace A
{
    internal static class DefaultLength
    {
        public const double Value = 225.0;
    }
}
