using System;
using System.Collections;

namespace IxvoTran.Layout
{
	/// <summary>
	/// The ArrayListOperations class provides the set of static inherited classes, working 
	/// with system ArrayList structure
	/// </summary>
	internal class ArrayListOperations
	{

		/// <summary>
		/// Makes all elements of an ArrayList unique
		/// </summary>
		/// <param name="arry">source ArrayList</param>
		public static ArrayList Unique(ArrayList arry)
		{
			// IndexOf compares with Equals, so boxed Rects and Points with equal fields count as
			// duplicates; first occurrences keep their order. The scan is quadratic in the list
			// length.
			ArrayList _arry = new ArrayList();
			for(int i = 0; i < arry.Count; i++)
			{
				if(_arry.IndexOf(arry[i]) < 0)
					_arry.Add(arry[i]);
			}
			return _arry;
		}
		/// <summary>
		/// Replaces the first object occurrence in the ArrayList with new one 
		/// </summary>
		/// <param name="arry">container source ArrayList </param>
		/// <param name="old">object which is supposed to be replaced </param>
		/// <param name="newObj">object which is supposed to take place of replaced one</param>
		public static ArrayList Replace(ArrayList arry, object old, object newObj)
		{
			int index = arry.IndexOf(old);
			// Alias, not a copy: the caller's list is changed in place and returned.
			ArrayList temp = arry;
			if(index >= 0)
			{
				// Remove drops the first Equals match, which is the element at index.
				temp.Remove(old);
				temp.Insert(index, newObj);
			}
			return temp;
		}
		/// <summary>
		/// Instrument function, that returns true if both ArrayList contains  common objects 
		/// </summary>
		/// <param name="arry1">first ArrayList to check</param>
		/// <param name="arry2">second ArrayList to check</param>
		/// <returns>true if both arrays contain common objects and in temporary ArrayList</returns>
		public static bool Intersection(ArrayList arry1, ArrayList arry2, out ArrayList arryTmp)
		{
			arryTmp = new ArrayList();
			// Order follows arry1; an element repeated in arry1 is added once per repeat.
			foreach(object obj in arry1)
			{
				if(arry2.Contains(obj))
					arryTmp.Add(obj);
			}
			if(arryTmp.Count > 0)
				return true;
			else
				return false;
		}
		/// <summary>
		/// Returns temporary arrays with first intersection elements that has been found 
		/// </summary>
		/// <param name="arry1">rectangle elements array 1</param>
		/// <param name="arry2">rectangle elements array 2</param>
		/// <param name="arryTmp">temporary array for keeping first founded intersectioned elements</param>
		/// <returns>true if founded</returns>
		public static bool RectangleElementIntersection(ArrayList arry1, ArrayList arry2, out ArrayList arryTmp)
		{
			arryTmp = new ArrayList();
			// Both input lists are re-sorted in place as a side effect, which also decides which
			// pair is found first.
			arry1.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.Descending));
			arry2.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.Descending));
			foreach(System.Windows.Rect rct1 in arry1)
            {
				foreach(System.Windows.Rect rct2 in arry2)
				{
					// Rects thinner than Constants.E on either axis are skipped, and the overlap
					// must itself exceed E both ways, so touching edges do not count.
					if( rct1.Height > Constants.E && rct2.Height > Constants.E && rct1.Width > Constants.E && rct2.Width > Constants.E
						&& !rct1.IsEmpty && !rct2.IsEmpty && rct1.IntersectsWith(rct2))
					{
						System.Windows.Rect resTmp = rct1;
						resTmp.Intersect(rct2);
						if(!resTmp.IsEmpty && resTmp.Width > Constants.E && resTmp.Height > Constants.E)
						{
							arryTmp.Add(rct1);
							arryTmp.Add(rct2);
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Collects every overlapping pair, so one rect may appear many times in arryTmp; inputs
		/// are re-sorted in place by descending surface.
		/// </summary>
		public static bool RectangleElementIntersectionAll(ArrayList arry1, ArrayList arry2, out ArrayList arryTmp)
		{
			arryTmp = new ArrayList();
			arry1.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingSurface));
			arry2.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingSurface));
			System.Windows.Rect resTmp;
			foreach(System.Windows.Rect rct1 in arry1)
				foreach(System.Windows.Rect rct2 in arry2)
				{
					if( rct1.Height > Constants.E && rct2.Height > Constants.E && rct1.Width > Constants.E && rct2.Width > Constants.E
						&& !rct1.IsEmpty && !rct2.IsEmpty && rct1.IntersectsWith(rct2))
					{
						resTmp = rct1;
						resTmp.Intersect(rct2);
						if(!resTmp.IsEmpty && resTmp.Width > Constants.E && resTmp.Height > Constants.E)
						{
							arryTmp.Add(rct1);
							arryTmp.Add(rct2);
						}
					}
				}
			if(arryTmp.Count > 0)
				return true;
			return false;
		}
	};

}
