/*
 * Holds one offset constant of 75.0, the same figure as DefaultSpacing.Value.
 */
using System.Windows.Controls;

namespace A
{
    internal static class DefaultOffset
    {
        public const double Value = 75.0;
    }
}
