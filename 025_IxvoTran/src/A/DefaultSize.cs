/*
 * Gives a square default size, 30 by 30, as two double constants.
 */
using System.Windows;
using System.Windows.Controls;

namespace A
{
    internal static class DefaultSize
    {
        public const double Width = 30;
        public const double Height = 30;
    }
}
