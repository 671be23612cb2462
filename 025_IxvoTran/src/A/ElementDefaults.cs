/*
 * Groups an element width of 45, a height of 15 and a spacing of 75. The width equals
 * ShapeDefaults.Width but is declared separately, so changing one leaves the other as it was.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    static class ElementDefaults
    {
        public const double Width = 45;
        public const double Height = 15;
        public const double Spacing = 75;
    }
}
