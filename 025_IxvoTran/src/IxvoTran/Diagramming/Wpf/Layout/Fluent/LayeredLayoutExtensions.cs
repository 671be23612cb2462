/*
 * Chainable setters for LayeredLayout: each method assigns exactly one property on the instance it
 * is called on and returns that instance, so a whole configuration can be written as one
 * expression such as layout.LayerDistance(40).NodeDistance(20).TimeLimit(1000). No argument is
 * validated here; it goes straight to the property. The setters come in two shapes: generic ones
 * constrained to LayeredLayout that return the caller's static type, and non-generic ones that
 * return LayeredLayout. After the first non-generic call in a chain, the expression's static type
 * stays LayeredLayout for the rest of it.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
    public static class LayeredLayoutExtensions
    {
        /// <summary>
        /// Orientation, NodeDistance, TimeLimit, Root, LinkPadding, StartNode and EndNode are the
        /// non-generic setters in this class.
        /// </summary>
        public static LayeredLayout Orientation(this LayeredLayout layeredLayout,
            Orientation value)
        {
            layeredLayout.Orientation = value;
            return layeredLayout;
        }

        /// <summary>
        /// Direction and Orientation are separate properties; this call writes only Direction.
        /// </summary>
        public static T Direction<T>(this T layeredLayout, Direction value) where T :
            LayeredLayout
        {
            layeredLayout.Direction = value;
            return layeredLayout;
        }

        public static T LayerDistance<T>(this T layeredLayout, double value) where T :
            LayeredLayout
        {
            layeredLayout.LayerDistance = value;
            return layeredLayout;
        }

        public static LayeredLayout NodeDistance(this LayeredLayout layeredLayout,
            double value)
        {
            layeredLayout.NodeDistance = value;
            return layeredLayout;
        }

        public static T SplitLayers<T>(this T layeredLayout, bool value) where T :
            LayeredLayout
        {
            layeredLayout.SplitLayers = value;
            return layeredLayout;
        }

        public static T LinksCompactFactor<T>(this T layeredLayout, double value)
            where T : LayeredLayout
        {
            layeredLayout.LinksCompactFactor = value;
            return layeredLayout;
        }

        /// <summary>
        /// TimeLimit takes a long, so an int argument widens implicitly.
        /// </summary>
        public static LayeredLayout TimeLimit(this LayeredLayout layeredLayout, long
            value)
        {
            layeredLayout.TimeLimit = value;
            return layeredLayout;
        }

        /// <summary>
        /// SwapPairsIterations takes an int, so a fractional count needs an explicit cast; the
        /// value reaches the property unchanged.
        /// </summary>
        public static T SwapPairsIterations<T>(this T layeredLayout, int value) where
            T : LayeredLayout
        {
            layeredLayout.SwapPairsIterations = value;
            return layeredLayout;
        }

        public static LayeredLayout Root(this LayeredLayout layeredLayout, object value)
        {
            layeredLayout.Root = value;
            return layeredLayout;
        }

        public static T IgnoreNodeSize<T>(this T layeredLayout, bool value) where T :
            LayeredLayout
        {
            layeredLayout.IgnoreNodeSize = value;
            return layeredLayout;
        }

        public static T EnableCustomLayers<T>(this T layeredLayout, bool value) where
            T : LayeredLayout
        {
            layeredLayout.EnableCustomLayers = value;
            return layeredLayout;
        }

        public static T LinkType<T>(this T layeredLayout, LayeredLayoutLinkType
            value) where T : LayeredLayout
        {
            layeredLayout.LinkType = value;
            return layeredLayout;
        }

        public static LayeredLayout LinkPadding(this LayeredLayout layeredLayout, double
            value)
        {
            layeredLayout.LinkPadding = value;
            return layeredLayout;
        }

        public static T KeepRootPosition<T>(this T layeredLayout, bool value) where T :
            LayeredLayout
        {
            layeredLayout.KeepRootPosition = value;
            return layeredLayout;
        }

        public static T EnforceLinkFlow<T>(this T layeredLayout, bool value) where T :
            LayeredLayout
        {
            layeredLayout.EnforceLinkFlow = value;
            return layeredLayout;
        }

        public static T StraightenLongLinks<T>(this T layeredLayout, bool value) where
            T : LayeredLayout
        {
            layeredLayout.StraightenLongLinks = value;
            return layeredLayout;
        }

        /// <summary>
        /// Like the other bool setters, StableSort writes false as well as true, so passing false
        /// overwrites an earlier true rather than leaving it.
        /// </summary>
        public static T StableSort<T>(this T layeredLayout, bool value) where T :
            LayeredLayout
        {
            layeredLayout.StableSort = value;
            return layeredLayout;
        }

        /// <summary>
        /// StartNode and EndNode take object, so the compiler accepts any value here, null
        /// included.
        /// </summary>
        public static LayeredLayout StartNode(this LayeredLayout layeredLayout, object
            value)
        {
            layeredLayout.StartNode = value;
            return layeredLayout;
        }

        public static LayeredLayout EndNode(this LayeredLayout layeredLayout, object
            value)
        {
            layeredLayout.EndNode = value;
            return layeredLayout;
        }
    }
}
