/*
 * Orders nodes, InfoArrays and Rects by the Y of their bounds and then by X, each rounded to two
 * decimals. AdditionalGraphProperty sorts ObjectsBounds and the width-pass spaces with it, and
 * that order must agree with YBoundsNodeComparer on the node list. Nulls sort first, and any other
 * type makes Compare return -1.
 */
using System;
using System.Collections;
using System.Windows;
using IxvoTran.Graphs;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	internal class YBoundsComparer : IComparer<object>
	{
		#region Fields

		private SortOrder _sortOrder;

		#endregion

		#region Enums

		public enum SortOrder
		{
			Ascending,
			Descending
		}

		#endregion

		#region Constructors

		public YBoundsComparer()
		{
			_sortOrder = SortOrder.Ascending;
		}

		public YBoundsComparer(SortOrder sortOrder)
		{
			_sortOrder = sortOrder;
		}

		#endregion

		#region IComparer Members

		public int Compare(object x, object y)
		{
			if (x == y)
				return 0;

			if (x == null)
				return -1;

			if (y == null)
				return 1;

			// An unaccepted y returns -1 before x is checked, even when x is also unaccepted.
			if ((!(y is Rect)) && (!(y is InfoArray)) && (!(y is Rect) && !(y is INode)))
				return -1;

			if ((!(x is Rect)) && (!(x is InfoArray)) && (!(x is Rect) && !(x is INode)))
				return -1;

			// firstb is taken from x and secondb from y.
			Rect firstb;
			if (x is INode)
				firstb = (x as INode).Bounds;
			else if (x is InfoArray)
				firstb = (x as InfoArray).Bounds;
			else if (x is Rect)
				firstb = (Rect)x;
			else if (x is Rect)
				firstb = (Rect)x;
			else
				firstb = Rect.Empty;

			Rect secondb;
			if (y is INode)
				secondb = (y as INode).Bounds;
			else if (y is InfoArray)
				secondb = (y as InfoArray).Bounds;
			else if (y is Rect)
				secondb = (Rect)y;
			else if (y is Rect)
				secondb = (Rect)y;
			else
				secondb = Rect.Empty;

			//round
			double xFirst = Math.Round(firstb.X, 2);
			double xSecond = Math.Round(secondb.X, 2);
			// For example, Y values 5.004 and 5.001 both round to 5.00, so the rounded X values
			// decide the order.
			double yFirst = Math.Round(firstb.Y, 2);
			double ySecond = Math.Round(secondb.Y, 2);

			if (_sortOrder == SortOrder.Ascending)
			{
				if (yFirst == ySecond)
					return Comparer<object>.Default.Compare(xFirst, xSecond);
				else
					return Comparer<object>.Default.Compare(yFirst, ySecond);
			}
			else
			{
				// The X tie-break has the same order in both modes, so it always runs left to
				// right.
				if (yFirst == ySecond)
					return Comparer<object>.Default.Compare(xFirst, xSecond);
				else
					return Comparer<object>.Default.Compare(ySecond, yFirst);
			}
		}
		#endregion
	}
}
