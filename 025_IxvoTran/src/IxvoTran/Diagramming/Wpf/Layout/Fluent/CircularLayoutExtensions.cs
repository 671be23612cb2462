/*
 * Chainable setters for CircularLayout properties, each assigning one value and returning the
 * instance it was called on.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
    public static class CircularLayoutExtensions
    {
        public static T Radius<T>(this T circularLayout, double value) where T :
            CircularLayout
        {
            circularLayout.Radius = value;
            return circularLayout;
        }

        /// <summary>
        /// SiftingRounds takes an int, unlike the double-valued Radius and AutoRadiusFactor.
        /// </summary>
        public static T SiftingRounds<T>(this T circularLayout, int value) where T :
            CircularLayout
        {
            circularLayout.SiftingRounds = value;
            return circularLayout;
        }

        public static T AutoRadiusFactor<T>(this T circularLayout, double value) where
            T : CircularLayout
        {
            circularLayout.AutoRadiusFactor = value;
            return circularLayout;
        }

        /// <summary>
        /// Unlike the generic setters here, SplitGraph returns CircularLayout, so whatever static
        /// type the chain had before, it continues as CircularLayout after this call.
        /// </summary>
        public static CircularLayout SplitGraph(this CircularLayout circularLayout,
            bool value)
        {
            circularLayout.SplitGraph = value;
            return circularLayout;
        }
    }
}
