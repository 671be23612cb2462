/*
 * Orders nodes, InfoArrays and Rects by the X of their bounds and then by Y, each rounded to two
 * decimals. CalculEmptySpaces sorts the height-pass spaces with it. Nulls sort first, and an
 * object of any other type makes Compare return -1.
 */
using System;
using System.Collections;
using System.Windows;
using IxvoTran.Graphs;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	internal class XBoundsComparer : IComparer<object>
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

		public XBoundsComparer()
		{
			_sortOrder = SortOrder.Ascending;
		}

		public XBoundsComparer(SortOrder sortOrder)
		{
			_sortOrder = sortOrder;
		}

		#endregion

		#region IComparer Members
		/// <summary>
		/// The first argument is named y and the second x. firstb still comes from the first
		/// argument, so a negative result places the first argument earlier.
		/// </summary>
		public int Compare(object y, object x)
		{
			if (y == x)
				return 0;

			if (y == null)
				return -1;

			if (x == null)
				return 1;

			if ((!(y is Rect)) && (!(y is InfoArray)) && (!(y is Rect) && !(y is INode)))
				return -1;

			if ((!(x is Rect)) && (!(x is InfoArray)) && (!(x is Rect) && !(x is INode)))
				return -1;

			Rect firstb;
			if(y is INode)
				firstb = (y as INode).Bounds;
			else if(y is InfoArray)
				firstb = (y as InfoArray).Bounds;
			else if (y is Rect)
				firstb = (Rect)y;
			else if(y is Rect)
				firstb = (Rect)y;
			else
				firstb = Rect.Empty;

			Rect secondb;            
			if(x is INode)
				secondb = (x as INode).Bounds;
			else if(x is InfoArray)
				secondb = (x as InfoArray).Bounds;
			else if (x is Rect)
				secondb = (Rect)x;
			else if(x is Rect)
				secondb = (Rect)x;
			else
				secondb = Rect.Empty;

			//round
			double yFirst = Math.Round((double)firstb.Y, 2);
			double ySecond = Math.Round((double)secondb.Y, 2);
			// Rounding makes positions that differ only in small fractions equal. X values 10.001
			// and 10.004 both become 10.00, so Y decides the order.
			double xFirst = Math.Round((double)firstb.X, 2);
			double xSecond = Math.Round((double)secondb.X, 2);

			if (_sortOrder == SortOrder.Ascending)
			{
				if (xFirst == xSecond)
					return Comparer<object>.Default.Compare(yFirst, ySecond);
				else
					return Comparer<object>.Default.Compare(xFirst, xSecond);
			}
			else
			{
				// Descending reverses only the X order; ties on X are still ordered by Y from top
				// to bottom.
				if (xFirst == xSecond)
					return Comparer<object>.Default.Compare(yFirst, ySecond);
				else
					return Comparer<object>.Default.Compare(xSecond, xFirst);
			}
		}

		#endregion
	}
}
