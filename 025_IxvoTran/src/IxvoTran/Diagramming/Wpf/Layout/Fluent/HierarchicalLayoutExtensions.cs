/*
 * Chainable setters for HierarchicalLayout; each writes one property and returns the same
 * instance.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
    public static class HierarchicalLayoutExtensions
    {
        /// <summary>
        /// Orientation returns HierarchicalLayout rather than T, so LevelDistance and
        /// LinkBendFactor called before it keep the caller's static type, while calls after it see
        /// HierarchicalLayout.
        /// </summary>
        public static HierarchicalLayout Orientation(this HierarchicalLayout
            hierarchicalLayout, Orientation value)
        {
            hierarchicalLayout.Orientation = value;
            return hierarchicalLayout;
        }

        public static T LevelDistance<T>(this T hierarchicalLayout, double value) where
            T : HierarchicalLayout
        {
            hierarchicalLayout.LevelDistance = value;
            return hierarchicalLayout;
        }

        public static T LinkBendFactor<T>(this T hierarchicalLayout, double value)
            where T : HierarchicalLayout
        {
            hierarchicalLayout.LinkBendFactor = value;
            return hierarchicalLayout;
        }
    }
}
