/*
 * Rect helpers for layout hit tests: tolerant point and segment containment, rects built from two
 * points, rect widening, area, center and near-equality. Tolerance comes from Constants.E or a
 * caller-given round value, and the segment tests build on the point test.
 */
using System;
using System.Drawing;

namespace IxvoTran.Layout
{
	//The RectangleOperation class provides the set of static inherited classes,
	//working with system Rectangle structure
	internal class RectangleOperations
	{
		/// <summary>
		/// Tests the point and its eight neighbours offset by Constants.E along each axis and
		/// diagonal; Rect.Contains includes edges, so a point just outside the rect, within E on
		/// each axis, still counts as inside.
		/// </summary>
		public static bool ContainsPointF(System.Windows.Rect rect, System.Windows.Point pf)
		{
			System.Windows.Point pf1 = new System.Windows.Point(pf.X - Constants.E, pf.Y - Constants.E);
			System.Windows.Point pf2 = new System.Windows.Point(pf.X + Constants.E,pf.Y +  Constants.E);
			System.Windows.Point pf3 = new System.Windows.Point(pf.X - Constants.E,pf.Y);
			System.Windows.Point pf4 = new System.Windows.Point( pf.X,pf.Y -  Constants.E);
			System.Windows.Point pf5 = new System.Windows.Point(pf.X + Constants.E,pf.Y);
			System.Windows.Point pf6 = new System.Windows.Point(pf.X,pf.Y + Constants.E);
			System.Windows.Point pf7 = new System.Windows.Point(pf.X + Constants.E,pf.Y - Constants.E);
			System.Windows.Point pf8 = new System.Windows.Point(pf.X - Constants.E,pf.Y + Constants.E);
			if(rect.Contains(pf) || rect.Contains(pf1) || rect.Contains(pf2) || rect.Contains(pf3) ||
				rect.Contains(pf4) || rect.Contains(pf5) || rect.Contains(pf6) || rect.Contains(pf7) ||
				rect.Contains(pf8))
				return true;
			return false;
		}
		/// <summary>
		/// Same nine-point test with the caller's round as the offset instead of Constants.E.
		/// </summary>
		public static bool ContainsPointFRounded(System.Windows.Rect rect, System.Windows.Point pf, double round)
		{
			System.Windows.Point pf1 = new System.Windows.Point(pf.X - round, pf.Y - round);
			System.Windows.Point pf2 = new System.Windows.Point(pf.X + round, pf.Y + round);
			System.Windows.Point pf3 = new System.Windows.Point(pf.X - round, pf.Y);
			System.Windows.Point pf4 = new System.Windows.Point(pf.X, pf.Y - round);
			System.Windows.Point pf5 = new System.Windows.Point(pf.X + round, pf.Y);
			System.Windows.Point pf6 = new System.Windows.Point(pf.X, pf.Y + round);
			System.Windows.Point pf7 = new System.Windows.Point(pf.X + round, pf.Y - round);
			System.Windows.Point pf8 = new System.Windows.Point(pf.X - round, pf.Y + round);
			if ( rect.Contains(pf) || rect.Contains(pf1) || rect.Contains(pf2) || rect.Contains(pf3) || 
				rect.Contains(pf4) || rect.Contains(pf5) || rect.Contains(pf6) || rect.Contains(pf7) ||
				rect.Contains(pf8) )
				return true;
			return false;
		}
		public static bool ContainsSegment(System.Windows.Rect rect, System.Windows.Point pf, System.Windows.Point _pf)
		{
			// Both endpoints must pass the tolerant point test; points between them are not
			// checked.
			if(ContainsPointF(rect, pf) && ContainsPointF(rect, _pf))
				return true;
			return false;
		}
		public static bool ContainsSegment(System.Windows.Rect rect, System.Windows.Rect segment)
		{
			// The rect is read as a segment from its top-left to its bottom-right corner.
			System.Windows.Point sp = new System.Windows.Point(segment.X, segment.Y);
			System.Windows.Point ep = new System.Windows.Point(segment.Right, segment.Bottom);
			return ContainsSegment(rect, sp, ep);
		}
		public static System.Windows.Rect Segment(System.Windows.Point pf1, System.Windows.Point pf2)
		{
			// Width and height are at least Constants.E, so a vertical or horizontal pair still
			// gives a rect with nonzero size, e.g. (5,0) and (5,10) give Rect(5, 0, Constants.E,
			// 10).
			return new System.Windows.Rect(Math.Min(pf1.X, pf2.X), Math.Min(pf1.Y, pf2.Y), Math.Max(Constants.E,Math.Abs(pf1.X - pf2.X)),
												Math.Max(Constants.E, Math.Abs(pf1.Y - pf2.Y)));
		}
		public static System.Windows.Rect RoundedRect(System.Windows.Rect rect, double round)
		{
			// Moves the origin by -round on both axes and grows width and height by round once,
			// e.g. (10,10,20,20) with round 2 becomes (8,8,22,22): left and top move out by 2
			// while right and bottom stay at 30.
			return new System.Windows.Rect(rect.X - round, rect.Y - round, rect.Width + round, rect.Height + round);
		}
		public static System.Windows.Rect RoundedSegment(System.Windows.Point sp, System.Windows.Point ep, double round)
		{
			// Same widening applied to the box spanned by sp and ep.
			return new System.Windows.Rect(Math.Min(ep.X, sp.X) - round ,Math.Min(ep.Y, sp.Y) - round , Math.Abs(ep.X - sp.X) + round,  
												Math.Abs(ep.Y - sp.Y) + round);
		}
		public static double Surface(System.Windows.Rect rect)
		{
			// For Rect.Empty, whose Width and Height are negative infinity, the product is
			// positive infinity.
			return rect.Width * rect.Height;
		}
		public static System.Windows.Point Center(System.Windows.Rect _rect)
		{
			// The center comes from the rect returned by Utilities.NormalizeRect, not from _rect
			// directly.
			System.Windows.Rect rect = Utilities.NormalizeRect(_rect);
			return new System.Windows.Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
		}

		static public bool Coincide(System.Windows.Rect rect1, System.Windows.Rect rect2)
		{
			// Tolerance is pi to the power -6, about 0.00104, checked separately on X, Y, Width
			// and Height.
			double _res = Math.Pow(Math.PI, -6);
			if(Math.Abs(rect1.Width - rect2.Width) < _res && 
				Math.Abs(rect1.Height - rect2.Height) < _res &&
				Math.Abs(rect1.X - rect2.X) < _res &&
				Math.Abs(rect1.Y - rect2.Y) < _res)
				return true;
			return false;
		}
	};
}
