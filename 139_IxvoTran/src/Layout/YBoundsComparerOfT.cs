using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Silverlight;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a helper class, used for sorting of GraphLanes.
	/// </summary>
	internal class YBoundsComparer<T> : IComparer<T>
		where T : class
	{
		
		public enum SortOrder
		{
			Ascending,

			Descending
		};

		SortOrder _sortOrder;

		/// <summary>
		/// Initializes a new instance of the YBoundsComparer class.
		/// </summary>
		public YBoundsComparer()
		{
			_sortOrder = SortOrder.Ascending;
		}

		/// <summary>
		/// Initializes a new instance of the YBoundsComparer class.
		/// </summary>
		public YBoundsComparer(SortOrder sortOrder)
		{
			_sortOrder = sortOrder;
		}

		/// <summary>
		///  Compare X and Y bounds of two objects.
		/// </summary>
		public int Compare(T x, T y)
		{
			// Reference equality first, so the same object or two nulls compare equal; a null
			// sorts before any non-null value.
			if (x == y)
				return 0;

			if (x == null)
				return -1;
			if (y == null)
				return 1;

			// Unsupported types compare as less on either side, so ordering against them is not
			// symmetric.
			if (!(y is Rect || y is InfoArray || y is Rect || y is INode))
				return -1;

			if (!(x is Rect || x is InfoArray || x is Rect || x is INode))
				return -1;

			// A Rect argument passes the type check but falls through to Rect.Empty here.
			var yBounds = y is INode
				? (y as INode).Bounds
				: (y is InfoArray ? (y as InfoArray).Bounds : Rect.Empty);
			var xBounds = x is INode
				? (x as INode).Bounds
				: (x is InfoArray ? (x as InfoArray).Bounds : Rect.Empty);

			// Rounding to two decimals makes near-equal coordinates tie, so Y ties fall back to X.
			// Example: 10.004 and 10.001 both become 10.0.
			var ycx = Math.Round(yBounds.X, 2);
			var xcx = Math.Round(xBounds.X, 2);

			var ycy = Math.Round(yBounds.Y, 2);
			var xcy = Math.Round(xBounds.Y, 2);

			if (_sortOrder == SortOrder.Ascending)
			{
				if (ycy == xcy)
					return Comparer<object>.Default.Compare(xcx, ycx);

				return Comparer<object>.Default.Compare(xcy, ycy);
			}

			if (ycy == xcy)
				return Comparer<object>.Default.Compare(xcx, ycx);

			// Descending reverses only the Y order; the X tie-break stays as in ascending order.
			return Comparer<object>.Default.Compare(ycy, xcy);
		}

	}
}
