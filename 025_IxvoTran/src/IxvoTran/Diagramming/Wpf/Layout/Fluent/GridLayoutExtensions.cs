/*
 * Chainable setters for GridLayout: every method assigns one property on the receiver and returns
 * it, so a configuration reads as a single expression. Most are generic over T and keep the
 * caller's static type; SplitGraph and Root return GridLayout instead, narrowing the chain from
 * that call on.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
    public static class GridLayoutExtensions
    {
        /// <summary>
        /// StartNode and EndNode take object, so any value, null included, is accepted at compile
        /// time.
        /// </summary>
        public static T StartNode<T>(this T gridLayout, object value) where T :
            GridLayout
        {
            gridLayout.StartNode = value;
            return gridLayout;
        }

        public static T EndNode<T>(this T gridLayout, object value) where T :
            GridLayout
        {
            gridLayout.EndNode = value;
            return gridLayout;
        }

        public static T Iterations<T>(this T gridLayout, int value) where T :
            GridLayout
        {
            gridLayout.Iterations = value;
            return gridLayout;
        }

        public static T GridSize<T>(this T gridLayout, double value) where T :
            GridLayout
        {
            gridLayout.GridSize = value;
            return gridLayout;
        }

        public static T RandomSeed<T>(this T gridLayout, int value) where T :
            GridLayout
        {
            gridLayout.RandomSeed = value;
            return gridLayout;
        }

        public static GridLayout SplitGraph(this GridLayout gridLayout, bool value)
        {
            gridLayout.SplitGraph = value;
            return gridLayout;
        }

        public static GridLayout Root(this GridLayout gridLayout, object value)
        {
            gridLayout.Root = value;
            return gridLayout;
        }

        public static T UseLongestPath<T>(this T gridLayout, bool value) where T :
            GridLayout
        {
            gridLayout.UseLongestPath = value;
            return gridLayout;
        }

        /// <summary>
        /// TimeLimit takes a long, so an int argument widens implicitly.
        /// </summary>
        public static T TimeLimit<T>(this T gridLayout, long value) where T :
            GridLayout
        {
            gridLayout.TimeLimit = value;
            return gridLayout;
        }
    }
}
