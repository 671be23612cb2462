/*
 * Holds one padding constant of 3, stored as a double.
 */
using System.Windows.Controls;

namespace A
{
    internal static class DefaultPadding
    {
        public const double Value = 3;
    }
}
