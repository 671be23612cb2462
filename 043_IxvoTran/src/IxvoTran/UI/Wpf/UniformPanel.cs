namespace IxvoTran.UI.Wpf;

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Represents an element that arranges its children as squares, from right to left.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class UniformPanel : Panel
{
    /// <summary>
    /// Measures the child elements of a UniformPanel and determines their desired size.
    /// </summary>
    /// <param name="availableSize">The size available to this UniformPanel.</param>
    protected override Size MeasureOverride(Size availableSize)
    {
        double width = 0;
        double height = 0;
        Size innerest = availableSize;
        // Each visible child is measured in a square as wide as the panel is tall.
        innerest.Width = innerest.Height;

        foreach (UIElement child in Children)
        {
            if (child.Visibility == Visibility.Visible)
            {
                child.Measure(innerest);
                // The desired width is the sum of the children's widths, and the height is the
                // tallest child.
                width += child.DesiredSize.Width;
                height = Math.Max(height, child.DesiredSize.Height);
            }
        }

        return new Size(width, height);
    }

    /// <summary>
    /// Arranges the content of the Panel.
    /// </summary>
    /// <param name="finalSize">Final size of the Panel.</param>
    protected override Size ArrangeOverride(Size finalSize)
    {
        double totalWidth = finalSize.Width;

        foreach (UIElement child in Children)
        {
            if (child.Visibility == Visibility.Visible)
            {
                // Each visible child gets a square with the panel's height as its side, placed
                // leftwards from the right edge, so the first child sits rightmost; hidden
                // children take no space.
                child.Arrange(new Rect(
                    totalWidth - finalSize.Height,
                    0,
                    finalSize.Height,
                    finalSize.Height));

                totalWidth -= finalSize.Height;
            }
        }
        return finalSize;
    }
}
