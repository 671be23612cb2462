/*
 * Extension methods that let a flow layout read and set an item's bounds while honouring any size
 * traits the item carries. GetLayoutBounds reports the item's bounds grown to its layout size.
 * SetLayoutBounds can move the item inside the layout's rectangle without resizing it, and keeps
 * that rectangle in RuntimeData so that GetLayoutBounds returns it later.
 */
using System;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Layout;

namespace A
{
    internal static class FlowLayoutExtensions
    {
        internal static bool IsGroup(this QCQ item)
        {
            // Returns the stored value of the "RotatedBounds" key as the group flag when it is a
            // boolean, and false when the key is missing or holds another type.
            if (item.RuntimeData.Contains("RotatedBounds") && item.RuntimeData["RotatedBounds"] is bool)
                return (bool)(item.RuntimeData["RotatedBounds"]);
            else
                return false;
        }

        internal static Rect GetLayoutBounds(this QCQ item)
        {
            // A rectangle kept by SetLayoutBounds takes precedence over any size trait.
            if (item.RuntimeData.Contains("__FlowOriginalBounds"))
                return (Rect)(item.RuntimeData["__FlowOriginalBounds"]);

            // Size.Empty means no size trait was found. A group item prefers GroupLayoutSize and
            // uses LayoutSize only when the group trait is missing.
            Size layoutSize = Size.Empty;
            if (IsGroup(item) && item.Traits.Contains(FlowLayoutTraits.GroupLayoutSize))
                layoutSize = (Size)item.Traits[FlowLayoutTraits.GroupLayoutSize];
            else if (item.Traits.Contains(FlowLayoutTraits.LayoutSize))
                layoutSize = (Size)item.Traits[FlowLayoutTraits.LayoutSize];

            // Only the size grows, never the position. For example, bounds at 10,10 sized 40x20
            // with a layout size of 60x15 give 10,10 sized 60x20.
            if (layoutSize != Size.Empty)
                return new Rect(item.Bounds.X, item.Bounds.Y,
                    Math.Max(layoutSize.Width, item.Bounds.Width),
                    Math.Max(layoutSize.Height, item.Bounds.Height));
            else
                return item.Bounds;
        }

        internal static void SetLayoutBounds(this QCQ item, Rect value)
        {
            // Find the size this link or node tried to set.
            Size layoutSize = Size.Empty;
            if (IsGroup(item) && item.Traits.Contains(FlowLayoutTraits.GroupLayoutSize))
                layoutSize = (Size)item.Traits[FlowLayoutTraits.GroupLayoutSize];
            else if (item.Traits.Contains(FlowLayoutTraits.LayoutSize))
                layoutSize = (Size)item.Traits[FlowLayoutTraits.LayoutSize];

            if (layoutSize != Size.Empty)
            {
                // When the item already has exactly the layout size, the layout's rectangle is
                // applied directly and nothing is kept in RuntimeData.
                if (layoutSize.Width == item.Bounds.Width &&
                    layoutSize.Height == item.Bounds.Height)
                {
                    item.Bounds = value;
                    return;
                }

                // remember the bounds
                item.RuntimeData["__FlowOriginalBounds"] = value;

                // Find the gaps set by the layout.
                Size margins = Size.Empty;
                if (IsGroup(item) && item.Traits.Contains(FlowLayoutTraits.GroupMargins))
                    margins = (Size)item.Traits[FlowLayoutTraits.GroupMargins];
                else if (item.Traits.Contains(FlowLayoutTraits.NodeMargins))
                    margins = (Size)item.Traits[FlowLayoutTraits.NodeMargins];

                double wdiff = 0;
                double hdiff = 0;
                Rect newbb;
                // With margins, the item's top-left lands that margin inside the rectangle's
                // top-left: value.X of 100, a margin width of 5 and a bounds X of 40 give a wdiff
                // of 65 and a new X of 105. Without margins, the item's Center moves onto the
                // point that ZW.P returns for value.
                if (margins == Size.Empty)
                {
                    Point newCenter = ZW.P(value);
                    wdiff = newCenter.X - item.Center.X;
                    hdiff = newCenter.Y - item.Center.Y;
                }
                else
                {
                    wdiff = value.X + margins.Width - item.Bounds.X;
                    hdiff = value.Y + margins.Height - item.Bounds.Y;
                }

                // Rect is a value type, so the offset is applied to a local copy that is then
                // assigned back; the item keeps its width and height.
                newbb = item.Bounds;
                newbb.Offset(wdiff, hdiff);
                item.Bounds = newbb;
            }
            else
                item.Bounds = value;
        }
    }
}
