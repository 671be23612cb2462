/*
 * Holds horizontal, vertical and default resolution, all 96, the same figure as ScreenDpi.Value
 * and RenderDefaults.Dpi.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal static class Resolution
    {
        public const double Horizontal = 96;
        public const double Vertical = 96;
        public const double Default = 96;
    }
}
