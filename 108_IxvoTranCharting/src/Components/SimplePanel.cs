/*
 * Lays out visible children on top of one another. Each child is measured against the full
 * available size and arranged in the panel's whole rectangle at offset 0,0. Collapsed children are
 * skipped in both passes.
 */
namespace IxvoTran.Charting.Components
{
    using System;
    using IxvoTran.Charting;

    public class SimplePanel : Panel
    {
        /// <summary>
        /// Measures the component.
        /// </summary>
        /// <param name="maxWidth">The maximum Width</param>
        /// <param name="maxHeight">The maximum Height.</param>
        /// <param name="context">The context.</param>
        public override void Measure(double maxWidth, double maxHeight, RenderContext context)
        {
            base.Measure(maxWidth, maxHeight, context);

            var totalWidth = 0.0;
            var totalHeight = 0.0;

            foreach (var child in Children)
            {
                // Collapsed children take no part in sizing.
                if (child.Visibility == Visibility.Collapsed)
                    continue;

                var childSize = MeasureChild(child, maxWidth, maxHeight, context);
                // A null desired width or height from MeasureChild counts as 0.
                var width = childSize.Width == null ? 0 : childSize.Width.Value;
                var height = childSize.Height == null ? 0 : childSize.Height.Value;

                totalWidth = Math.Max(width, totalWidth);
                totalHeight = Math.Max(height, totalHeight);
            }
        }

        /// <summary>
        /// Arranges the component.
        /// </summary>
        /// <param name="w">The width.</param>
        /// <param name="h">The height.</param>
        /// <param name="context">The context.</param>
        public override void Arrange(double x, double y, double w, double h, RenderContext context)
        {
            base.Arrange(x, y, w, h, context);

            foreach (var child in Children)
            {
                // Collapsed children get no rectangle at all.
                if (child.Visibility == Visibility.Collapsed)
                    continue;

                // Every visible child gets the same rectangle, so no child is offset by its
                // siblings and all of them overlap.
                ArrangeInRect(child, context, 0, 0, w, h);
            }
        }
    }
}
