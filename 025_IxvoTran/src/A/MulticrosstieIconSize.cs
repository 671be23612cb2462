/*
 * Holds the single size value, 75, for multicrosstie icons.
 */
using System.Windows;

namespace A
{
    internal static class MulticrosstieIconSize
    {
        public const double Size = 75d;
    }
}
