/*
 * Orders segments by ascending Position alone; segments at equal positions compare as equal.
 */
using System.Collections.Generic;
using System.Collections;

internal class CoordinateComparer : IComparer<Segment>
{
	public int Compare(Segment p1, Segment p2)
	{
		if (p1.Position < p2.Position)
			return -1;
		if (p1.Position > p2.Position)
			return 1;
		return 0;
	}
}
