/*
 * Static helpers over untyped ArrayList: removing duplicates, replacing an item, intersecting two
 * lists, and finding rectangle pairs whose overlap has width and height above Constants2.Epsilon.
 * The two rectangle methods sort both input lists in place before searching, and they return each
 * overlapping pair flattened into one list, first rectangle then second.
 */
using System;
using System.Collections;
using System.Drawing;

/// <summary>
/// Provides utility functions for array operations.
/// </summary>
internal class ListOperations
{
	/// <summary> 
	/// Removes multiple occurrences of the same item from the list.
	/// </summary>
	public static ArrayList DistinctList(ArrayList array)
	{
		// Keeps the first occurrence of each item in its original order; for example [a, b, a, c]
		// yields [a, b, c].
		ArrayList result = new ArrayList();
		for (int i = 0; i < array.Count; i++)
			if (result.IndexOf(array[i]) < 0)
				result.Add(array[i]);
		return result;  
	}

	/// <summary> 
	/// Replaces an item in an array with a new one.
	/// </summary>
	public static ArrayList ReplaceItem(ArrayList array, object oldOne, object newOne)
	{
		int index = array.IndexOf(oldOne);
        // result refers to the same list as array, so the caller's list is modified in place.
        ArrayList result = array;
        if (index >= 0)
        {
            // Remove drops the match at index, so newOne lands in its place; later copies of
            // oldOne remain.
            result.Remove(oldOne);
            result.Insert(index, newOne);
        }
        return result; 
	}
	

	/// <summary> 
	/// Finds all common elements in both arrays.
	/// </summary> 
	public static bool CollectCommonItems(ArrayList array1, ArrayList array2, out ArrayList output)
	{
		output = new ArrayList();	
		foreach (object o in array1)
		{
			// Duplicates in array1 are kept, so [a, a, b] checked against [a] gives [a, a].
			if (array2.Contains(o))
				output.Add(o);
		}
		return (output.Count > 0);
	}

	/// <summary>
	/// Finds the first pair of intersecting rectangles.
	/// </summary>
	public static bool FindIntersectingPair(ArrayList rectArray1, ArrayList rectArray2, out ArrayList output)
	{
		output = new ArrayList();
		// Both inputs are reordered in place, and the pair returned is the first one found in this
		// sorted order.
		rectArray1.Sort(new ItemComparer(ItemComparer.SortMode.Left));
		rectArray2.Sort(new ItemComparer(ItemComparer.SortMode.Left));
		foreach (RectangleF rectf1 in rectArray1)
			foreach (RectangleF rectf2 in rectArray2)
			{
				if (rectf1.Height > Constants2.Epsilon &&
						rectf2.Height > Constants2.Epsilon &&
						rectf1.Width > Constants2.Epsilon &&
						rectf2.Width > Constants2.Epsilon &&
						rectf1.IntersectsWith(rectf2))
				{
					RectangleF resultrect = rectf1;
					resultrect.Intersect(rectf2);
					// Overlaps thinner than Constants2.Epsilon in either direction are not counted
					// as intersections.
					if (resultrect.Width > Constants2.Epsilon && resultrect.Height > Constants2.Epsilon)
					{
						output.Add(rectf1);
						output.Add(rectf2);
						return true;
					}
				}
			}
		return false;
	}

	/// <summary>
	/// Finds all intersecting rectangles.
	/// </summary>
	public static bool CollectIntersectingPairs(ArrayList rectArray1, ArrayList rectArray2, out ArrayList output)
	{
		output = new ArrayList();
		rectArray1.Sort(new RectComparer(RectComparer.RectSortMode.Left));
		rectArray2.Sort(new RectComparer(RectComparer.RectSortMode.Left));
		foreach (RectangleF rectf1 in rectArray1)
			foreach (RectangleF rectf2 in rectArray2)
			{
				if (rectf1.Height > Constants2.Epsilon &&
						rectf2.Height > Constants2.Epsilon &&
						rectf1.Width > Constants2.Epsilon &&
						rectf2.Width > Constants2.Epsilon &&
						rectf1.IntersectsWith(rectf2))
				{
					RectangleF resultrect = rectf1;
					resultrect.Intersect(rectf2);
					if (resultrect.Width > Constants2.Epsilon && resultrect.Height > Constants2.Epsilon)
					{
						// Each qualifying pair adds two entries, so one rectangle can appear
						// several times.
						output.Add(rectf1);
						output.Add(rectf2);
					}
				}
			}
		if (output.Count > 0)
			return true;
		return false;
	}
}
