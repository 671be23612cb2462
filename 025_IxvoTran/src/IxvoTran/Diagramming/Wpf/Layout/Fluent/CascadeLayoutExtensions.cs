/*
 * Chainable setters for CascadeLayout's Orientation and Padding; each assigns the property and
 * returns the same instance, and the generic T keeps the caller's static type.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
    public static class CascadeLayoutExtensions
    {
        public static T Orientation<T>(this T cascadeLayout, Orientation value) where
            T : CascadeLayout
        {
            cascadeLayout.Orientation = value;
            return cascadeLayout;
        }

        public static T Padding<T>(this T cascadeLayout, double value) where T :
            CascadeLayout
        {
            cascadeLayout.Padding = value;
            return cascadeLayout;
        }
    }
}
