/*
 * Chainable setters for DecisionLayout: each writes one property and hands back the same instance,
 * so calls can be strung together in one expression.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
    public static class DecisionLayoutExtensions
    {
        /// <summary>
        /// Orientation is the only non-generic method here and returns DecisionLayout, so calling
        /// it last in a chain avoids narrowing the static type seen by the other setters.
        /// </summary>
        public static DecisionLayout Orientation(this DecisionLayout decisionLayout,
            Orientation value)
        {
            decisionLayout.Orientation = value;
            return decisionLayout;
        }

        /// <summary>
        /// StartNode here is typed DiagramNode, while the grid and layered setters of the same name
        /// take object.
        /// </summary>
        public static T StartNode<T>(this T decisionLayout, DiagramNode value) where T :
            DecisionLayout
        {
            decisionLayout.StartNode = value;
            return decisionLayout;
        }

        public static T HorizontalPadding<T>(this T decisionLayout, double value) where
            T : DecisionLayout
        {
            decisionLayout.HorizontalPadding = value;
            return decisionLayout;
        }

        public static T VerticalPadding<T>(this T decisionLayout, double value) where
            T : DecisionLayout
        {
            decisionLayout.VerticalPadding = value;
            return decisionLayout;
        }

        public static T LinkPadding<T>(this T decisionLayout, double value) where T :
            DecisionLayout
        {
            decisionLayout.LinkPadding = value;
            return decisionLayout;
        }
    }
}
