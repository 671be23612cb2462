/*
 * Holds one dpi constant, 96.0, as a compile-time double.
 */
using System.Windows;
using System.Windows.Markup;

namespace A
{
    static class ScreenDpi
    {
        public const double Value = 96.0;
    }
}
