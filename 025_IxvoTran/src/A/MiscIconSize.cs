/*
 * Holds the single size value, 75, for miscellaneous icons.
 */
using System.Windows;

namespace A
{
    internal static class MiscIconSize
    {
        public const double Size = 75d;
    }
}
