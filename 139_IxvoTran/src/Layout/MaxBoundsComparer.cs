/*
 * Orders nodes, InfoArrays and Rects by the surface, width or height of their bounds, chosen by
 * SortOrder (AscendingSurface by default). Nulls come first, and an object of any other type makes
 * Compare return -1.
 */
using System.Collections;
using System.Windows;
using IxvoTran.Graphs;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	internal class MaxBoundsComparer : IComparer<object>
	{
		#region Fields

		private SortOrder _sortOrder;

		#endregion

		#region Enums

		public enum SortOrder
		{
			AscendingSurface,
			DescendingSurface,
			AscendingWidth,
			DescendingWidth,
			AscendingHeight,
			DescendingHeight
		}

		#endregion

		#region Constructors

		public MaxBoundsComparer()
		{
			_sortOrder = SortOrder.AscendingSurface;
		}

		public MaxBoundsComparer(SortOrder sortOrder)
		{
			_sortOrder = sortOrder;
		}

		#endregion

		#region IComparer Members

		/// <summary>
		/// firstb is taken from y and secondb from x. As a result, the Surface modes follow their
		/// names, while AscendingWidth and AscendingHeight put the larger value first. For widths
		/// 30 (x) and 50 (y), AscendingWidth compares 50 with 30 and returns a positive number,
		/// placing y first.
		/// </summary>
		public int Compare(object x, object y)
		{
			if (x == y)
				return 0;

			if (x == null)
				return -1;

			if (y == null)
				return 1;

			if ((!(y is Rect))&&(!(y is InfoArray))&&(!(y is Rect)&&!(y is INode)))
				return -1;

			if ((!(x is Rect))&&(!(x is InfoArray))&&(!(x is Rect)&&!(x is INode)))
				return -1;

			Rect firstb;
			if(y is INode)
				firstb =(y as INode).Bounds;
			else if(y is InfoArray)
				firstb =(y as InfoArray).Bounds;
			else if (y is Rect)
				firstb =(Rect)y;
			else if(y is Rect)
				firstb =(Rect)y;
			else
				firstb =Rect.Empty;

			Rect secondb;            
			if(x is INode)
				secondb =(x as INode).Bounds;
			else if(x is InfoArray)
				secondb =(x as InfoArray).Bounds;
			else if (x is Rect)
				secondb =(Rect)x;
			else if(x is Rect)
				secondb =(Rect)x;
			else
				secondb =Rect.Empty;

			double surface1 = (firstb.Width *firstb.Height);
			double surface2 = (secondb.Width *secondb.Height);

			// Comparer<object>.Default compares the boxed doubles by value.
			if (_sortOrder == SortOrder.AscendingSurface)
				return Comparer<object>.Default.Compare(surface2, surface1);
			else if (_sortOrder == SortOrder.DescendingSurface)
				return Comparer<object>.Default.Compare(surface1, surface2);
			else if (_sortOrder == SortOrder.AscendingWidth)
				return Comparer<object>.Default.Compare(firstb.Width, secondb.Width);
			else if (_sortOrder == SortOrder.DescendingWidth)
				return Comparer<object>.Default.Compare(secondb.Width, firstb.Width);
			else if (_sortOrder == SortOrder.AscendingHeight)
				return Comparer<object>.Default.Compare(firstb.Height, secondb.Height);
			else
				return Comparer<object>.Default.Compare(secondb.Height, firstb.Height);
		}

		#endregion
	}
}
