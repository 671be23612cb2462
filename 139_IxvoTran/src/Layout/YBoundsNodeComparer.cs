/*
 * Orders INode values by the Y of their bounds and then by X, rounded to two decimals, with nulls
 * first. AdditionalGraphProperty sorts its node collection with it.
 */
using System;
using System.Collections;
using System.Windows;
using IxvoTran.Graphs;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	internal class YBoundsNodeComparer : IComparer<INode>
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

		public YBoundsNodeComparer()
		{
			_sortOrder = SortOrder.Ascending;
		}

		public YBoundsNodeComparer(SortOrder sortOrder)
		{
			_sortOrder = sortOrder;
		}

		#endregion

		#region IComparer Members

		/// <summary>
		/// Only the same reference returns 0 at once, but two distinct nodes at the same rounded
		/// position also compare as 0. No type check is needed because both arguments are already
		/// INode.
		/// </summary>
		public int Compare(INode x, INode y)
		{
			if (x == y)
				return 0;

			if (x == null)
				return -1;

			if (y == null)
				return 1;

			// As in YBoundsComparer, firstb comes from x, which must match that class exactly to
			// keep the two lists aligned.
			Rect firstb = x.Bounds;

			Rect secondb;
			secondb = y.Bounds;

			//round
			double xFirst = Math.Round(firstb.X, 2);
			double xSecond = Math.Round(secondb.X, 2);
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
				if (yFirst == ySecond)
					return Comparer<object>.Default.Compare(xFirst, xSecond);
				else
					return Comparer<object>.Default.Compare(ySecond, yFirst);
			}
		}


		#endregion
	}
}
