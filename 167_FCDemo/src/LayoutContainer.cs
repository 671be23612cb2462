/*
 * Stacks three children vertically: the first at the top at its measured height, the third (a
 * StackPanel) docked at the bottom, and the second (a ScrollViewer) filling the gap between them.
 * MeasureOverride saves both boundaries in fields that ArrangeOverride reads, so arranging depends
 * on an earlier measure.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

namespace FCDemo
{
    public class LayoutContainer : Panel
    {
        double navBottom;
        double stepTop;

        protected override Size ArrangeOverride(Size finalSize)
        {
            UIElement navControl = Children[0];
            navControl.Arrange(new Rect(0, 0, finalSize.Width, navBottom));
            ScrollViewer canvasContainer = Children[1] as ScrollViewer;
            StackPanel stepContainer = Children[2] as StackPanel;
            canvasContainer.Arrange(new Rect(0,navBottom,finalSize.Width, stepTop - navBottom));
            stepContainer.Arrange(new Rect(0,stepTop,finalSize.Width,stepContainer.DesiredSize.Height));
            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            UIElement navControl = Children[0];
            navControl.Measure(availableSize);
            navBottom = navControl.DesiredSize.Height;
            StackPanel stepContainer = Children[2] as StackPanel;
            stepContainer.Measure(availableSize);
            // E.g. available height 500, nav 40 and steps 60 give stepTop 440, leaving 400 for the
            // ScrollViewer. With unbounded height, stepTop stays infinite until it is replaced
            // below.
            stepTop = availableSize.Height - stepContainer.DesiredSize.Height;
            ScrollViewer canvasContainer = Children[1] as ScrollViewer;
            canvasContainer.Measure(new Size(availableSize.Width, stepTop - navBottom));
            stepTop = replaceInfinity(stepTop, navBottom + canvasContainer.DesiredSize.Height);
            // An unbounded width reports the widest child, and an unbounded height reports the sum
            // of the child heights. Bounded dimensions claim the full available size.
            return new Size(
                replaceInfinity(availableSize.Width, Children.Max(e => e.DesiredSize.Width)),
                replaceInfinity(availableSize.Height, Children.Sum(e => e.DesiredSize.Height))
                );
        }

        /// <summary>
        /// Returns replacement only when inf is positive infinity; any finite value, including
        /// zero, passes through unchanged.
        /// </summary>
        public double replaceInfinity(double inf, double replacement)
        {
            return inf == Double.PositiveInfinity ? replacement : inf;
        }
    }
}
