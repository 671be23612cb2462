/*
 * Chainable setters for FlowchartLayout, each storing one value and returning the instance it was
 * called on.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
    public static class FlowchartLayoutExtensions
    {
        /// <summary>
        /// SplitGraph, Orientation and LinkPadding are non-generic and return FlowchartLayout,
        /// while BranchPadding, NodeDistance and IgnoreRepeatingLinks keep the caller's static type
        /// T; a chain's type narrows to FlowchartLayout at the first non-generic call.
        /// </summary>
        public static FlowchartLayout SplitGraph(this FlowchartLayout flowchartLayout,
            bool value)
        {
            flowchartLayout.SplitGraph = value;
            return flowchartLayout;
        }

        public static FlowchartLayout Orientation(this FlowchartLayout flowchartLayout,
            Orientation value)
        {
            flowchartLayout.Orientation = value;
            return flowchartLayout;
        }

        public static T BranchPadding<T>(this T flowchartLayout, double value) where
            T : FlowchartLayout
        {
            flowchartLayout.BranchPadding = value;
            return flowchartLayout;
        }

        public static FlowchartLayout LinkPadding(this FlowchartLayout flowchartLayout,
            double value)
        {
            flowchartLayout.LinkPadding = value;
            return flowchartLayout;
        }

        public static T NodeDistance<T>(this T flowchartLayout, double value) where T :
            FlowchartLayout
        {
            flowchartLayout.NodeDistance = value;
            return flowchartLayout;
        }

        /// <summary>
        /// The bool goes to the setter as given, so false is written just as true is, not treated
        /// as leaving the setting unchanged.
        /// </summary>
        public static T IgnoreRepeatingLinks<T>(this T flowchartLayout, bool value)
            where T : FlowchartLayout
        {
            flowchartLayout.IgnoreRepeatingLinks = value;
            return flowchartLayout;
        }
    }
}
