/*
 * Orders route segments by ascending Position alone, so segments at equal positions compare equal
 * whatever their other fields.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Sorts route segments by position.
/// </summary>
class PositionComparer : IComparer<RouteSegment>
{
    public int Compare(RouteSegment x, RouteSegment y)
    {
        if (x.Position < y.Position)
            return -1;
        else if (x.Position > y.Position)
            return 1;
        else
            return 0;
    }
}
