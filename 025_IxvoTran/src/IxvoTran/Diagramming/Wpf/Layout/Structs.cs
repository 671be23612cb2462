/*
 * Helpers for the packing code: CoupleObjectBounds pairs an object with its rectangle, and
 * InfoArray measures the bounding box of a list of Rects.
 */
using System.Collections;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	internal struct CoupleObjectBounds
	{
		public object Obj;
		public Rect Bounds;

		public CoupleObjectBounds(object obj, Rect bounds)
		{
			Obj = obj;
			Bounds = bounds;
		}
	}

	internal class InfoArray
	{
		public InfoArray()
		{
			list = new ArrayList();
		}

		/// <summary>
		/// Seeds the extents from the first rect and widens them over all, so (0,0,10,10) and
		/// (20,5,5,20) give (0,0,25,25). An empty list gives a zero rect at the origin; any
		/// non-Rect entry gives Rect.Empty.
		/// </summary>
		public Rect GetBounds()
		{
			double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
			Rect r;
			if (list.Count > 0)
			{
				if (list[0] is Rect)
				{
					r = (Rect)list[0];
				}
				else
				{
					return Rect.Empty;
				}
				x1 = r.Right;
				y1 = r.Bottom;
				x2 = r.Left;
				y2 = r.Top;
			}

			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] is Rect)
				{
					r = (Rect)list[i];
				}
				else
				{
					return Rect.Empty;
				}
				if (x1 < r.Right) { x1 = r.Right; }
				if (y1 < r.Bottom) { y1 = r.Bottom; }
				if (x2 > r.Left) { x2 = r.Left; }
				if (y2 > r.Top) { y2 = r.Top; }
			}
			return new Rect(x2, y2, System.Math.Abs(x1 - x2), System.Math.Abs(y1 - y2));
		}

		/// <summary>
		/// The setter stores the list reference itself, and Bounds is recomputed from it on every
		/// read.
		/// </summary>
		public ArrayList InfoArrayList
		{
			get
			{
				return list;
			}
			set
			{
				list = value;
			}
		}
		public Rect Bounds
		{
			get
			{
				return GetBounds();
			}
		}

		public Point Center
		{
			get
			{
				return InternalUtils.GetCenter(Bounds);
			}
		}

		ArrayList list;
	}
}
