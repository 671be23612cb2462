/*
 * Provides one chainable setter, Root, that stores any object on a FractalLayout and returns that
 * same layout.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
    public static class FractalLayoutExtensions
    {
        public static FractalLayout Root(this FractalLayout fractalLayout, object
            value)
        {
            fractalLayout.Root = value;
            return fractalLayout;
        }
    }
}
