/*
 * Wraps a data item in a field accessor chosen by its runtime type, and merges rectangles along
 * the vertical axis only.
 */
using IxvoTran.Reporting.Wpf;
using System.Data;
using System.Xml.Linq;

namespace A
{
	internal static class ExtensionMethods
	{
		public static YCE GetFieldAccessor(this object item)
		{
			XContainer xContainer = item as XContainer;
			if (xContainer != null) {
				return new JUE(xContainer);
			}
			DataRowView dataRowView = item as DataRowView;
			if (dataRowView != null) {
				return new ECE(dataRowView);
			}
			// Any other item, null included, falls through to the XUE wrapper.
			return new XUE(item);
		}

		public static System.Windows.Rect UnionVertically(this System.Windows.Rect rect, System.Windows.Rect other)
		{
			System.Windows.Rect union = rect;
			union.Union(other);
			// Union may widen the box, so restoring X and Width keeps only the vertical growth.
			union.X = rect.X;
			union.Width = rect.Width;
			return union;
		}
	}
}
