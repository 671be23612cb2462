/*
 * Compares rectangles, InfoArray objects and nodes by the left X of their bounds, with top Y
 * breaking ties; nodes are measured with GetLayoutBounds().
 */
using System;
using System.Collections;
using System.Windows;

namespace IxvoTran.Layout
{  
	#region XBoundsComparer
	internal class XBoundsComparer : IComparer
	{        
		SortOrder _sortOrder;
		public XBoundsComparer() 
		{
			_sortOrder = SortOrder.Ascending;
		}
		
		public XBoundsComparer(SortOrder sortOrder) 
		{
			_sortOrder = sortOrder;
		}

		/// <summary>
		/// The first argument is named y and the second x. A null first argument sorts before the
		/// other, a null second one after, and any argument that is not a Rect, InfoArray or INode
		/// yields -1.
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
				rectY = (y as INode).GetLayoutBounds();
			else if (y is InfoArray)
				rectY = (y as InfoArray).Bounds;
			else if (y is Rect)
				rectY = (Rect)y;
			else
				rectY = Rect.Empty;

			Rect rectX;
			if (x is INode)
				rectX = (x as INode).GetLayoutBounds();
			else if (x is InfoArray)
				rectX = (x as InfoArray).Bounds;
			else if (x is Rect)
				rectX = (Rect)x;
			else
				rectX = Rect.Empty;

			// Both keys are rounded to two decimals, so lefts such as 12.341 and 12.338 both
			// become 12.34 and fall through to the top comparison.
			double yTop = Math.Round(rectY.Y, 2);
			double xTop = Math.Round(rectX.Y, 2);

			double yLeft = Math.Round(rectY.X, 2);
			double xLeft = Math.Round(rectX.X, 2);

			// Descending reverses only the left order; ties are still broken by ascending top.
			if (_sortOrder == SortOrder.Ascending)
				if (yLeft == xLeft)
					return Comparer.Default.Compare(yTop, xTop);
				else
					return Comparer.Default.Compare(yLeft, xLeft);
			 else
				if (yLeft == xLeft)
				return Comparer.Default.Compare(yTop, xTop);
			else
				return Comparer.Default.Compare(xLeft, yLeft);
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
