/*
 * Stacks visible children one after another along the main axis chosen by Orientation, which is
 * width when horizontal and height when vertical. Measure adds up the children's desired main
 * sizes and takes the largest secondary size to form the panel's desired size. Arrange gives each
 * child that has a desired main size exactly that length, and splits the rest of the panel's
 * actual length evenly among children that have none. Every child spans the panel's full secondary
 * size from offset 0, and collapsed children are skipped in both passes.
 */
namespace IxvoTran.Charting.Components
{
    using IxvoTran.Charting;

    public class StackPanel : Panel
    {
        /// <summary>
        /// The orientation in which children are arranged in a stack
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return this.orientation;
            }
            set
            {
                if (this.orientation != value)
                {
                    this.orientation = value;
                    // Switching the axis moves every child's slot, so layout is invalidated rather
                    // than only repainted.
                    InvalidateLayout();
                }
            }
        }

        private Orientation orientation;

        /// <summary>
        /// Measures the component.
        /// </summary>
        /// <param name="maxWidth">The maximum width.</param>
        /// <param name="maxHeight">The maximum height.</param>
        /// <param name="context">The context.</param>
        public override void Measure(double maxWidth, double maxHeight, RenderContext context)
        {
            // The maximum width and height are passed as the bounds of the base measure; children
            // below receive the same bounds.
            base.Measure(maxWidth, maxHeight, context);

            // Both start null, so with no visible children SetDesiredSize clears both desired
            // sizes.
            double? mainSize = null, secondarySize = null;

            foreach (var child in Children)
            {
                if (child.Visibility == Visibility.Collapsed)
                    continue;

                // Each child is measured against the panel's full bounds, not against the space
                // left after earlier siblings.
                child.Measure(maxWidth, maxHeight, context);

                var mainDimension = GetMainDimension(child);
                mainSize = Add(mainSize, mainDimension);

                var secondaryDimension = GetSecondaryDimension(child);
                secondarySize = Max(secondarySize, secondaryDimension);
            }

            SetDesiredSize(mainSize, secondarySize);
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

            // The first pass totals the fixed main sizes and counts the children that report none.
            var totalSize = 0.0;
            var uninitSize = 0;
            foreach (var child in Children)
            {
                if (child.Visibility == Visibility.Collapsed)
                    continue;

                var mainDimension = GetMainDimension(child);
                if (mainDimension != null)
                    totalSize += mainDimension.Value;
                else
                    ++uninitSize;
            }

            var totalMainDimension = GetTotalMainDimension(this);
            var uninitMainDimension = 0.0;
            // Unsized children share the remaining length equally. Example: a panel 300 wide with
            // fixed children of 100 and 80 and two unsized children gives (300 - 180) / 2 = 60
            // each.
            if (uninitSize > 0)
                uninitMainDimension = (totalMainDimension - totalSize) / uninitSize;
            // When the fixed sizes exceed the panel, unsized children get zero instead of a
            // negative length, while fixed children keep their full size and extend past the end.
            if (uninitMainDimension < 0.0)
                uninitMainDimension = 0.0;

            var pos = 0.0;
            // The secondary length is the panel's own actual size, shared by every child.
            var compSecDimension = GetComponentSecondaryDimension(this);
            foreach (var child in Children)
            {
                if (child.Visibility == Visibility.Collapsed)
                    continue;

                var dimension = GetMainDimension(child);
                var childMainDimension = dimension == null ? uninitMainDimension : dimension.Value;
                ArrangeChildInStack(child, pos, childMainDimension, 0, compSecDimension, context);
                // Positions accumulate, so each child starts where the previous one ended, with no
                // gap between them.
                pos += childMainDimension;
            }
        }

        /// <summary>
        /// Gets desired main dimension of the specified child.
        /// </summary>
        private double? GetMainDimension(Component child)
        {
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    return child.DesiredWidth;
                case Orientation.Vertical:
                    return child.DesiredHeight;
                default:
                    // An Orientation other than the two handled values yields 0 here, and
                    // ArrangeChildInStack then places nothing.
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets desired secondary dimension of the specified component.
        /// </summary>
        private double? GetSecondaryDimension(Component child)
        {
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    return child.DesiredHeight;
                case Orientation.Vertical:
                    return child.DesiredWidth;
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets total main dimension of the panel itself.
        /// </summary>
        private double GetTotalMainDimension(Component child)
        {
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    // Reads the panel's actual size rather than its desired size, so Arrange
                    // distributes the space it really received.
                    return child.ActualWidth;
                case Orientation.Vertical:
                    return child.ActualHeight;
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Gets the secondary dimension of the stack panel.
        /// </summary>
        private double GetComponentSecondaryDimension(Component child)
        {
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    return child.ActualHeight;
                case Orientation.Vertical:
                    return child.ActualWidth;
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Arranges the specified child at its position in the stack.
        /// </summary>
        private void ArrangeChildInStack(
            Component child,
            double mainPos, double mainDimension,
            double secPos, double secDimension,
            RenderContext context)
        {
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    ArrangeInRect(child, context, mainPos, secPos, mainDimension, secDimension);
                    break;
                case Orientation.Vertical:
                    // For a vertical stack the pair is swapped, so main values become y and
                    // height.
                    ArrangeInRect(child, context, secPos, mainPos, secDimension, mainDimension);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Updates the panel's desired size.
        /// </summary>
        private void SetDesiredSize(double? mainSize, double? secondarySize)
        {
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    this.DesiredWidth = mainSize;
                    this.DesiredHeight = secondarySize;
                    break;
                case Orientation.Vertical:
                    this.DesiredHeight = mainSize;
                    this.DesiredWidth = secondarySize;
                    break;
                default:
                    break;
            }

            // Stretch alignment discards the computed size on that axis and leaves it null, even
            // after the children were summed.
            if (this.HorizontalAlignment == LayoutAlignment.Stretch)
                this.DesiredWidth = null;
            if (this.VerticalAlignment == LayoutAlignment.Stretch)
                this.DesiredHeight = null;
        }
    }
}
