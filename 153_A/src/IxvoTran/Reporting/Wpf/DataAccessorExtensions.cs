/*
 * Extension helpers for report items. GetAccessor wraps an item by its runtime type, trying
 * XContainer, then DataRowView, then any other object. UnionVertically merges two rectangles
 * vertically.
 */
using System.Data;
using System.Windows;
using System.Xml.Linq;

namespace IxvoTran.Reporting.Wpf
{
    internal static class DataAccessorExtensions
    {
        public static GWY GetAccessor(this object item)
        {
            XContainer container = item as XContainer;
            if (container != null)
                return new NZY(container);

            DataRowView rowView = item as DataRowView;
            if (rowView != null)
                return new LWY(rowView);

            return new ZEY(item);
        }

        public static Rect UnionVertically(this Rect rect, Rect other)
        {
            Rect result = rect;
            result.Union(other);
            // Restoring the first rect's X and Width keeps its horizontal span, so only Y and
            // Height grow to cover other.
            result.X = rect.X;
            result.Width = rect.Width;
            return result;
        }
    }
}
