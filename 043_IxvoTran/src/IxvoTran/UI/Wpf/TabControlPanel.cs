/*
 * Lays out a tab control's four parts in one panel: a content element, a header strip and two
 * buttons at the ends of the strip, with the strip docked to the side given by TabStripPlacement.
 * Measure sizes the buttons first so that, in Scroll mode, the header is measured in the space
 * left between them; the content then gets whatever the header does not use across the strip.
 * Arrange shows the buttons only when the header overflows in Scroll mode, and otherwise gives
 * them zero extent so the header spans the whole edge. Changing either property invalidates both
 * measure and arrange.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Children are read by fixed index: 0 is the content, 1 the header, and 2 and 3 the two
    /// buttons. Fewer than four children makes the collection indexer throw, and a child that is
    /// not a FrameworkElement becomes null and fails on first use.
    /// </summary>
    public class TabControlPanel : Panel
    {
        /// <summary>
        /// Initializes a new instance of the TabControlPanel class.
        /// </summary>
        public TabControlPanel()
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        #region Layout

        /// <summary>
        /// Returns desired size for the TabPanel.
        /// </summary>
        /// <param name="availableSize">Available size</param>
        /// <returns>Desired size for the TabPanel.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            FrameworkElement header = this.Children[1] as FrameworkElement;
            FrameworkElement content = this.Children[0] as FrameworkElement;
            FrameworkElement left = this.Children[2] as FrameworkElement;
            FrameworkElement right = this.Children[3] as FrameworkElement;
            // The buttons are measured with the whole available size before the header, because
            // Scroll mode subtracts their desired extent from the header's budget.
            left.Measure(availableSize);
            right.Measure(availableSize);

            Size desired;
            // Top and Bottom lay the strip along the width and put the content below or above it;
            // Left and Right lay it along the height and put the content beside it.
            bool isHorizontal = TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom;
            if (isHorizontal)
            {
                try
                {
                    // Example: with 500 by 300 available and 20-wide buttons, Scroll mode gives
                    // the header 460 by 300, and Math.Max keeps the width at zero when the buttons
                    // alone exceed the space. Wrap mode gives the header the full size.
                    if (TabLayoutMode == TabLayoutMode.Scroll)
                        header.Measure(new Size(
                            Math.Max(0, availableSize.Width - (left.DesiredSize.Width +
                            right.DesiredSize.Width)), availableSize.Height));
                    else header.Measure(new Size(availableSize.Width, availableSize.Height));
                    // The content gets the height the header left, so a 60-high header leaves it
                    // 500 by 240. The desired width is taken from the header alone.
                    content.Measure(new Size(availableSize.Width, availableSize.Height - header.DesiredSize.Height));
                    desired = new Size(header.DesiredSize.Width, header.DesiredSize.Height + content.DesiredSize.Height);
                }
                catch
                {
                    // If the first measure throws, the header's layout is invalidated and run once
                    // through UpdateLayout, and then the same measurements are repeated; an
                    // exception from the repeat is not caught.
                    header.InvalidateMeasure();
                    header.InvalidateArrange();
                    header.UpdateLayout();
                    if (TabLayoutMode == TabLayoutMode.Scroll)
                        header.Measure(new Size(
                            Math.Max(0, availableSize.Width - (left.DesiredSize.Width + right.DesiredSize.Width)),
                            availableSize.Height));
                    else header.Measure(new Size(availableSize.Width, availableSize.Height));
                    content.Measure(new Size(
                        availableSize.Width, availableSize.Height - header.DesiredSize.Height));
                    desired = new Size(header.DesiredSize.Width, header.DesiredSize.Height + content.DesiredSize.Height);
                }
            }
            else
            {
                try
                {
                    // Mirrors the horizontal case: the buttons' heights come off the header's
                    // height budget, the content gets the width the header leaves, and the desired
                    // height comes from the header alone.
                    if (TabLayoutMode == TabLayoutMode.Scroll)
                        header.Measure(new Size(availableSize.Width,
                            Math.Max(0, availableSize.Height - (left.DesiredSize.Height + right.DesiredSize.Height))));
                    else header.Measure(new Size(availableSize.Width, availableSize.Height));
                    content.Measure(new Size(availableSize.Width - header.DesiredSize.Width, availableSize.Height));
                    desired = new Size(header.DesiredSize.Width + content.DesiredSize.Width, header.DesiredSize.Height);
                }
                catch
                {
                    // Same single retry as in the horizontal branch.
                    header.InvalidateMeasure();
                    header.InvalidateArrange();
                    header.UpdateLayout();
                    if (TabLayoutMode == TabLayoutMode.Scroll)
                        header.Measure(new Size(availableSize.Width,
                            Math.Max(0, availableSize.Height - (left.DesiredSize.Height + right.DesiredSize.Height))));
                    else header.Measure(new Size(availableSize.Width, availableSize.Height));
                    content.Measure(new Size(availableSize.Width - header.DesiredSize.Width, availableSize.Height));
                    desired = new Size(header.DesiredSize.Width + content.DesiredSize.Width, header.DesiredSize.Height);
                }
            }
            return desired;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            FrameworkElement header = this.Children[1] as FrameworkElement;
            FrameworkElement content = this.Children[0] as FrameworkElement;
            FrameworkElement left = this.Children[2] as FrameworkElement;
            FrameworkElement right = this.Children[3] as FrameworkElement;
            // Both stay zero unless the header overflows in Scroll mode. In that case they hold
            // the left button's desired width and height, which then size both buttons, so the
            // right button's own desired size plays no part in arranging.
            double leftRightSize = 0;
            double leftRightSizeSecondurary = 0;

            if (TabLayoutMode == TabLayoutMode.Scroll)
            {
                // The header counts as overflowing when its desired size along the strip reaches
                // the final size minus both buttons. Only the axis of the placement is tested.
                bool isHorizontal = TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom;
                if (isHorizontal ? header.DesiredSize.Width >=
                    (finalSize.Width - (left.DesiredSize.Width + right.DesiredSize.Width)) :
                    header.DesiredSize.Height >=
                    (finalSize.Height - (left.DesiredSize.Height + right.DesiredSize.Height)))
                {
                    // Example: with a final width of 400, buttons 20 wide and a header that
                    // desires 380, 380 is at least 400 minus 40, so each button gets 20 and the
                    // header is arranged from x 20 with width 360.
                    leftRightSize = left.DesiredSize.Width;
                    leftRightSizeSecondurary = left.DesiredSize.Height;
                }
            }

            // The four placement blocks are independent ifs. Each puts the buttons at the two ends
            // of the strip, the header between them and the content in the rest; a zero button
            // extent leaves the buttons as empty rectangles at the strip ends.
            if (TabStripPlacement == Dock.Top)
            {
                // A margin of minus one on the side facing the content lets each button reach one
                // unit past its slot toward the content.
                left.Margin = new Thickness(0, 0, 0, -1);
                right.Margin = new Thickness(0, 0, 0, -1);
                left.Arrange(new Rect(0, 0, leftRightSize, header.DesiredSize.Height));
                right.Arrange(new Rect(finalSize.Width - leftRightSize,
                    0, leftRightSize, header.DesiredSize.Height));
                header.Arrange(new Rect(leftRightSize, 0, Math.Max(0, finalSize.Width - (leftRightSize * 2)), header.DesiredSize.Height));
                content.Arrange(new Rect(0, header.DesiredSize.Height, finalSize.Width, finalSize.Height - header.DesiredSize.Height));
            }
            if (TabStripPlacement == Dock.Left)
            {
                left.Margin = new Thickness(0, 0, -1, 0);
                right.Margin = new Thickness(0, 0, -1, 0);
                left.Arrange(new Rect(0, 0, header.DesiredSize.Width, leftRightSizeSecondurary));
                right.Arrange(new Rect(0, finalSize.Height - leftRightSizeSecondurary,
                    header.DesiredSize.Width, leftRightSizeSecondurary));
                header.Arrange(new Rect(0, leftRightSizeSecondurary, header.DesiredSize.Width,
                    Math.Max(0, finalSize.Height - (leftRightSizeSecondurary * 2))));
                content.Arrange(new Rect(header.DesiredSize.Width, 0,
                    finalSize.Width - header.DesiredSize.Width, finalSize.Height));
            }
            if (TabStripPlacement == Dock.Bottom)
            {
                left.Margin = new Thickness(0, -1, 0, 0);
                right.Margin = new Thickness(0, -1, 0, 0);
                left.Arrange(new Rect(0, finalSize.Height - header.DesiredSize.Height,
                    leftRightSize, header.DesiredSize.Height));
                right.Arrange(new Rect(finalSize.Width - leftRightSize,
                    finalSize.Height - header.DesiredSize.Height, leftRightSize, header.DesiredSize.Height));
                header.Arrange(new Rect(leftRightSize, finalSize.Height - header.DesiredSize.Height,
                    Math.Max(0, finalSize.Width - (leftRightSize * 2)), header.DesiredSize.Height));
                content.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height - header.DesiredSize.Height));
            }
            if (TabStripPlacement == Dock.Right)
            {
                left.Margin = new Thickness(-1, 0, 0, 0);
                right.Margin = new Thickness(-1, 0, 0, 0);
                left.Arrange(new Rect(finalSize.Width - header.DesiredSize.Width, 0,
                    header.DesiredSize.Width, leftRightSizeSecondurary));
                right.Arrange(new Rect(finalSize.Width - header.DesiredSize.Width,
                    finalSize.Height - leftRightSizeSecondurary,
                    header.DesiredSize.Width, leftRightSizeSecondurary));
                header.Arrange(new Rect(finalSize.Width - header.DesiredSize.Width,
                    leftRightSizeSecondurary,
                    header.DesiredSize.Width, Math.Max(0, finalSize.Height - (leftRightSizeSecondurary * 2))));
                content.Arrange(new Rect(0, 0,
                    finalSize.Width - header.DesiredSize.Width, finalSize.Height));
            }
            return finalSize;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the dock position for the tab strip.
        /// </summary>
        public Dock TabStripPlacement
        {
            get { return (Dock)GetValue(TabStripPlacementProperty); }
            set { SetValue(TabStripPlacementProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Tab layout mode to use.
        /// </summary>
        public TabLayoutMode TabLayoutMode
        {
            get { return (TabLayoutMode)GetValue(TabLayoutModeProperty); }
            set { SetValue(TabLayoutModeProperty, value); }
        }

        #endregion

        #region Dependency properties

        /// <summary>
        /// Identifies the TabStripPlacement dependency property.
        /// </summary>
        public static readonly DependencyProperty TabStripPlacementProperty = DependencyProperty.Register(
            "TabStripPlacement", typeof(Dock), typeof(TabControlPanel), new PropertyMetadata(Dock.Top, tabStripPlacementChanged));

        /// <summary>
        /// Identifies the TabLayoutMode dependency property.
        /// </summary>
        public static readonly DependencyProperty TabLayoutModeProperty = DependencyProperty.Register(
            "TabLayoutMode", typeof(TabLayoutMode), typeof(TabControlPanel), new PropertyMetadata(TabLayoutMode.Wrap, tabStripPlacementChanged));

        /// <summary>
        /// Registered for both TabStripPlacement and TabLayoutMode. Each change re-runs measure and
        /// arrange, since both values steer how the size is split above.
        /// </summary>
        static void tabStripPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TabControlPanel).InvalidateMeasure();
            (d as TabControlPanel).InvalidateArrange();
        }

        #endregion
    }
}
