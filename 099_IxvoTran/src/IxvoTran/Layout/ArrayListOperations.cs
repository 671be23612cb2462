using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	/// <summary>
	/// This class provides members to perform operations on lists
	/// </summary>
	class ArrayListOperations
	{
		#region Remove Duplicates
		/// <summary>
        /// Removes duplicates if found in a list.
        /// </summary>
        /// <param name="a">the list item</param>
        /// <returns>a list without duplicates</returns>
		public static List<object> akf(List<object> a)
		{
			// Keeps the first occurrence of each item in its original order; IndexOf uses Equals
			// and makes this quadratic in the list length.
			List<object> b = new List<object>();
			for (int i = 0; i < a.Count; i++)
			{
				if (b.IndexOf(a[i]) < 0)
					b.Add(a[i]);
			}
			return b;
		}
		#endregion

		#region Change Item
		/// <summary>
        /// Change (replace) an item of the list with another specified object.
        /// </summary>
        /// <param name="a">the list</param>
        /// <param name="b">the object to replace</param>
        /// <param name="c">the new object</param>
        /// <returns>the new list</returns>
		public static List<object> akg(List<object> a, object b, object c)
		{
			// Only the first match is replaced, in place, and the same list instance is returned;
			// when nothing matches the list is unchanged.
			int index = a.IndexOf(b);
			if (index >= 0)
			{
				a.Remove(b);
				a.Insert(index, c);
			}
			return a;
		}
		#endregion

		#region Intersect Lists
		/// <summary>
		/// Keeps the items of a that b contains, in a's order; a duplicate in a appears again in
		/// the result.
		/// </summary>
		public static bool akh(List<object> a, List<object> b, out List<object> c)
		{
			c = new List<object>();
			foreach (object obj in a)
			{
				if (b.Contains(obj))
					c.Add(obj);
			}
			if (c.Count > 0)
				return true;
			else return false;
		}

		public static bool aki(List<object> a, List<object> b, out List<object> c)
		{
			c = new List<object>();
			// Both input lists are sorted in place, which reorders the caller's lists; every item
			// must be a Rect or the foreach cast throws.
			a.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.DESC));
			b.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.DESC));
			foreach (Rect x in a)
			{
				foreach (Rect y in b)
				{
					// Rectangles 0.01 or smaller on either side are skipped, as is any
					// intersection no larger than 0.01, so a shared edge does not count.
					if (x.Height > Constants.gpw && y.Height > Constants.gpw && x.Width > Constants.gpw && y.Width > Constants.gpw && !x.IsEmpty && !y.IsEmpty && IxvoTran.Diagramming.Utilities.eqi(x, y))
					{
						Rect z = x;
						z.Intersect(y);
						if (!z.IsEmpty && z.Width > Constants.gpw && z.Height > Constants.gpw)
						{
							c.Add(x);
							c.Add(y);
							// Stops at the first overlapping pair, so c holds at most one pair,
							// found in the sort order above.
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Like the previous method but collects every overlapping pair; a rectangle can appear
		/// once for each partner.
		/// </summary>
		public static bool akj(List<object> a, List<object> b, out List<object> c)
		{
			c = new List<object>();
			a.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DESC));
			b.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DESC));
			foreach (Rect x in a)
			{
				foreach (Rect y in b)
				{
					if (x.Height > Constants.gpw && y.Height > Constants.gpw && x.Width > Constants.gpw && y.Width > Constants.gpw && !x.IsEmpty && !y.IsEmpty && IxvoTran.Diagramming.Utilities.eqi(x, y))
					{
						Rect z = x;
						z.Intersect(y);
						if (!z.IsEmpty && z.Width > Constants.gpw && z.Height > Constants.gpw)
						{
							c.Add(x);
							c.Add(y);
						}
					}
				}
			}
			if (c.Count > 0)
				return true;
			else
				return false;
		}
		#endregion
	}
}
