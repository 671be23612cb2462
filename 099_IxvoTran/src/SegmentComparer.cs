/*
 * Orders segments through a cascade of keys that each segment reads from its own sibling list. The
 * cascade runs turn type, then the outer neighbour's position, then direction type, then the inner
 * neighbour's position. The outer neighbour is the previous segment when Offset is zero or
 * positive and the next one when Offset is negative; the inner neighbour is the opposite one.
 */
using System;
using System.Collections.Generic;

internal class SegmentComparer : IComparer<Segment>
{
	public int Compare(Segment first, Segment second)
	{
		if (first == second)
		{
			return 0;
		}

		int firstType = GetTurnType(first);
		int secondType = GetTurnType(second);

		// Turn types sort -1, then 0, then 1.
		if (firstType != secondType)
		{
			return firstType.CompareTo(secondType);
		}

		double firstOuterIntersection = GetOuterIntersection(first);
		double secondOuterIntersection = GetOuterIntersection(second);
		// For type -1 a larger outer position sorts first; for type 1 a smaller one does. With
		// outer positions 2 and 5, type 1 puts the first segment first and type -1 puts it after.
		// Type 0 always falls through, since both positions are MinValue.
		if (firstType == -1 && firstOuterIntersection != secondOuterIntersection)
		{
			return -firstOuterIntersection.CompareTo(secondOuterIntersection);
		}
		if (firstType == 1 && firstOuterIntersection != secondOuterIntersection)
		{
			return firstOuterIntersection.CompareTo(secondOuterIntersection);
		}

		int directionFirstType = GetDirectionType(first);
		int directionSecondType = GetDirectionType(second);

		if (directionFirstType != directionSecondType)
		{
			return directionFirstType.CompareTo(directionSecondType);
		}

		double firstMyIntersection = GetInnerIntersection(first);
		double secondMyIntersection = GetInnerIntersection(second);

		// A direction of 1 sorts by descending inner position and -1 by ascending; 0 makes the
		// pair equal. With direction 1 and inner positions 3 and 8, 8.CompareTo(3) gives 1, so the
		// first segment sorts after.
		int multiplicator = directionFirstType;

		return secondMyIntersection.CompareTo(firstMyIntersection) * multiplicator;
	}

	/// <summary>
	/// Returns 0 with no outer neighbour, -1 when that neighbour's Offset has the same sign (zero
	/// counts as non-negative), and 1 when the signs differ.
	/// </summary>
	private static int GetTurnType(Segment d)
	{
		List<Segment> segments = d.Segments;
		int rightBound = segments.Count - 1;
		int index = d.Index;
		if (d.Offset >= 0d)
		{
			if (index == 0)
			{
				return 0;
			}
			else
			{
				if (segments[index - 1].Offset >= 0d)
				{
					return -1;
				}
				else if (segments[index - 1].Offset < 0d)
				{
					return 1;
				}
			}
		}
		if (d.Offset < 0d)
		{
			if (index == rightBound)
			{
				return 0;
			}
			else
			{
				if (segments[index + 1].Offset < 0d)
				{
					return -1;
				}
				else if (segments[index + 1].Offset >= 0d)
				{
					return 1;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Gives the outer neighbour's Position, or MinValue at the list's ends.
	/// </summary>
	private static double GetOuterIntersection(Segment d)
	{
		List<Segment> segments = d.Segments;
		int rightBound = segments.Count - 1;
		int index = d.Index;
		if (d.Offset >= 0d)
		{
			if (index != 0)
			{
				return segments[index - 1].Position;
			}
			else
			{
				return double.MinValue;
			}
		}
		else if (d.Offset < 0d)
		{
			if (index != rightBound)
			{
				return segments[index + 1].Position;
			}
			else
			{
				return double.MinValue;
			}
		}
		return 0d;
	}

	/// <summary>
	/// Mirrors GetTurnType on the inner side: 0 at the end, -1 for opposite sign, 1 for same sign.
	/// </summary>
	private static int GetDirectionType(Segment d)
	{
		List<Segment> segments = d.Segments;
		int rightBound = segments.Count - 1;
		int index = d.Index;
		if (d.Offset < 0d)
		{
			if (index == 0)
			{
				return 0;
			}
			else
			{
				if (segments[index - 1].Offset >= 0d)
				{
					return -1;
				}
				else if (segments[index - 1].Offset < 0d)
				{
					return 1;
				}
			}
		}
		if (d.Offset >= 0d)
		{
			if (index == rightBound)
			{
				return 0;
			}
			else
			{
				if (segments[index + 1].Offset < 0d)
				{
					return -1;
				}
				else if (segments[index + 1].Offset >= 0d)
				{
					return 1;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Gives the inner neighbour's Position, or MaxValue at the list's ends.
	/// </summary>
	private static double GetInnerIntersection(Segment d)
	{
		List<Segment> segments = d.Segments;
		int rightBound = segments.Count - 1;
		int index = d.Index;
		if (d.Offset < 0d)
		{
			if (index != 0)
			{
				return segments[index - 1].Position;
			}
			else
			{
				return double.MaxValue;
			}
		}
		else if (d.Offset >= 0d)
		{
			if (index != rightBound)
			{
				return segments[index + 1].Position;
			}
			else
			{
				return double.MaxValue;
			}
		}
		return 0d;
	}
};
