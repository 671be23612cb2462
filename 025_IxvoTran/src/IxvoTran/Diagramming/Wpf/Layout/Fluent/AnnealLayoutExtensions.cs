/*
 * Fluent setters for AnnealLayout: each method writes one property on the instance it is called on
 * and returns that same instance, so a configuration can be chained, for example
 * layout.Stages(10).IterationsPerStage(50). Every method is generic over T constrained to
 * AnnealLayout, so the chain keeps the caller's static type instead of narrowing it. No argument
 * is checked or converted here; it goes straight to the property setter. Extension methods can be
 * called on a null reference, so a null receiver fails only at the property assignment, with
 * NullReferenceException.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
    public static class AnnealLayoutExtensions
    {
        /// <summary>
        /// Root takes object, so the compiler accepts any value here, null included.
        /// </summary>
        public static T Root<T>(this T annealLayout, object value) where T :
            AnnealLayout
        {
            annealLayout.Root = value;
            return annealLayout;
        }

        public static T DistributionFactor<T>(this T annealLayout, double value)
            where T : AnnealLayout
        {
            annealLayout.DistributionFactor = value;
            return annealLayout;
        }

        public static T BoundaryFactor<T>(this T annealLayout, double value) where T :
            AnnealLayout
        {
            annealLayout.BoundaryFactor = value;
            return annealLayout;
        }

        public static T LinkLengthFactor<T>(this T annealLayout, double value) where
            T : AnnealLayout
        {
            annealLayout.LinkLengthFactor = value;
            return annealLayout;
        }

        public static T CrossingLinksCost<T>(this T annealLayout, double value) where
            T : AnnealLayout
        {
            annealLayout.CrossingLinksCost = value;
            return annealLayout;
        }

        public static T NodeLinkCrossingCost<T>(this T annealLayout, double value) where
            T : AnnealLayout
        {
            annealLayout.NodeLinkCrossingCost = value;
            return annealLayout;
        }

        public static T NodeLinkDistFactor<T>(this T annealLayout, double value) where
            T : AnnealLayout
        {
            annealLayout.NodeLinkDistFactor = value;
            return annealLayout;
        }

        /// <summary>
        /// InitialTemperature and TemperatureScale take doubles, while Stages and
        /// IterationsPerStage below take ints, so a fractional stage count needs an explicit cast.
        /// </summary>
        public static T InitialTemperature<T>(this T annealLayout, double value)
            where T : AnnealLayout
        {
            annealLayout.InitialTemperature = value;
            return annealLayout;
        }

        public static T TemperatureScale<T>(this T annealLayout, double value) where
            T : AnnealLayout
        {
            annealLayout.TemperatureScale = value;
            return annealLayout;
        }

        public static T IterationsPerStage<T>(this T annealLayout, int value) where T :
            AnnealLayout
        {
            annealLayout.IterationsPerStage = value;
            return annealLayout;
        }

        public static T Stages<T>(this T annealLayout, int value) where T : AnnealLayout
        {
            annealLayout.Stages = value;
            return annealLayout;
        }

        public static T ApproximateLinkLength<T>(this T annealLayout, bool value) where
            T : AnnealLayout
        {
            annealLayout.ApproximateLinkLength = value;
            return annealLayout;
        }

        /// <summary>
        /// Rect is a struct, so the layout receives a copy; later changes to the caller's Rect
        /// variable do not reach it.
        /// </summary>
        public static T LayoutArea<T>(this T annealLayout, Rect value) where T :
            AnnealLayout
        {
            annealLayout.LayoutArea = value;
            return annealLayout;
        }

        public static T WidthHeightRatio<T>(this T annealLayout, double value) where T :
            AnnealLayout
        {
            annealLayout.WidthHeightRatio = value;
            return annealLayout;
        }

        /// <summary>
        /// The bool setters write false as well as true, so passing false overwrites an earlier
        /// true rather than leaving it.
        /// </summary>
        public static T Randomize<T>(this T annealLayout, bool value) where T :
            AnnealLayout
        {
            annealLayout.Randomize = value;
            return annealLayout;
        }

        public static T SplitGraph<T>(this T annealLayout, bool value) where T :
            AnnealLayout
        {
            annealLayout.SplitGraph = value;
            return annealLayout;
        }

        public static T GatherStatistics<T>(this T annealLayout, bool value) where T :
            AnnealLayout
        {
            annealLayout.GatherStatistics = value;
            return annealLayout;
        }
    }
}
