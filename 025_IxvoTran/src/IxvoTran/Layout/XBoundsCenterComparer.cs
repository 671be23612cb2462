/*
 * Compares rectangles, InfoArray objects and nodes by the X of their bounds' Center(), with the
 * Center() Y breaking ties; nodes are measured by INode.Bounds.
 */
using System;
using System.Collections;
using System.Windows;

namespace IxvoTran.Layout
{
	#region XBoundsCenterComparer
	internal class XBoundsCenterComparer : IComparer
	{        
		SortOrder _sortOrder;
		public XBoundsCenterComparer() 
		{
			_sortOrder = SortOrder.Ascending;
		}
		
		public XBoundsCenterComparer(SortOrder sortOrder) 
		{
			_sortOrder = sortOrder;
		}

		/// <summary>
		/// The first argument is named y and the second x, and results are given from the first
		/// argument's side. Any argument that is not a Rect, InfoArray or INode yields -1,
		/// whichever side it is on.
		/// </summary>
		public int Compare (object y, object x)
		{
			if (y == x)
				return 0;
			if (y == null) 
				return -1;
			if (x == null) 
				return 1;
			
			if (!(y is Rect) && !(y is InfoArray) && !(y is Rect) && !(y is INode))
				return -1;
			if (!(x is Rect) && !(x is InfoArray) && !(x is Rect) && !(x is INode))
				return -1;

			Rect rectY;
			if (y is INode)
				rectY = (y as INode).Bounds;
			else if (y is InfoArray)
				rectY = (y as InfoArray).Bounds;
			else if (y is Rect)
				rectY = (Rect)y;
			else
				rectY = Rect.Empty;

			Rect rectX;
			if (x is INode)
				rectX = (x as INode).Bounds;
			else if (x is InfoArray)
				rectX = (x as InfoArray).Bounds;
			else if (x is Rect)
				rectX = (Rect)x;
			else
				rectX = Rect.Empty;

			// yTop and xTop hold centre X, and yLeft and xLeft hold centre Y. Rounding to two
			// decimals makes 10.004 and 10.001 equal, so such a pair falls through to the Y
			// comparison.
			double yTop = Math.Round(rectY.Center().X, 2);
			double xTop = Math.Round(rectX.Center().X, 2);

			double yLeft = Math.Round(rectY.Center().Y, 2);
			double xLeft = Math.Round(rectX.Center().Y, 2);

			// Descending reverses only the X order; ties on X are still broken by ascending Y.
			if (_sortOrder == SortOrder.Ascending)
				if (yTop == xTop)
					return Comparer.Default.Compare(yLeft, xLeft);
				else
					return Comparer.Default.Compare(yTop, xTop);
			else
				if (yTop == xTop)
				return Comparer.Default.Compare(yLeft, xLeft);
			else
				return Comparer.Default.Compare(xTop, yTop);
		}

		/// <summary>
		/// Sort order.
		/// </summary>
		public enum SortOrder
		{
			Ascending,
			Descending
		}
	}
	#endregion
}
