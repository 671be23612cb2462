/*
 * Compares rectangles, InfoArray objects and nodes by the Y of their centre, with centre X
 * breaking ties. Two nodes are compared by GetLayoutCenter(). Any other pair is compared by
 * Center() of their bounds, and a node in such a pair is measured with GetLayoutBounds().
 */
using System;
using System.Collections;
using System.Windows;

namespace IxvoTran.Layout
{
	#region YBoundsCenterComparer
	internal class YBoundsCenterComparer : IComparer
	{        
		SortOrder _sortOrder;
		public YBoundsCenterComparer() 
		{
			_sortOrder = SortOrder.Ascending;
		}
		
		public YBoundsCenterComparer(SortOrder sortOrder) 
		{
			_sortOrder = sortOrder;
		}

		/// <summary>
		/// The parameters here are in the usual order: a null first argument gives -1 and a null
		/// second gives 1. An unsupported type on either side gives -1.
		/// </summary>
		public int Compare (object x, object y)
		{
			
			if (x == y)
				return 0;
			if (x == null) 
				return -1;
			if (y == null) 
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

			// The names are crossed: yTop and xTop hold centre X, and yLeft and xLeft hold centre
			// Y.
			double yTop, yLeft;
			double xTop, xLeft;
			// The INode path is taken only when both x and y are INodes.
			if (!(y is INode) || !(x is INode))
			{
				yTop = Math.Round(rectY.Center().X, 2);
				xTop = Math.Round(rectX.Center().X, 2);

				yLeft = Math.Round(rectY.Center().Y, 2);
				xLeft = Math.Round(rectX.Center().Y, 2);
			}
			else
			{
				yTop = Math.Round((y as INode).GetLayoutCenter().X, 2);
				xTop = Math.Round((x as INode).GetLayoutCenter().X, 2);

				yLeft = Math.Round((y as INode).GetLayoutCenter().Y, 2);
				xLeft = Math.Round((x as INode).GetLayoutCenter().Y, 2);
			}

			// Descending compares the second argument's Y to the first's, and Ascending the
			// first's to the second's, so each mode sorts as its name says. Ties on Y compare the
			// second argument's X to the first's in both modes, so equal-Y items run from larger
			// to smaller X. Example: X 1 first and X 2 second gives 1.
			if (_sortOrder == SortOrder.Descending)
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
