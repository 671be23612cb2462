/*
 * Orders route segments by each one's offset sign and the segments beside it in its own Neighbors
 * list at position Index. Compare tries keys in turn: a priority taken from the neighbour on one
 * side, that neighbour's Position, a sign code from the neighbour on the other side, and last that
 * other neighbour's Position, whose direction the code flips. Every helper needs Neighbors set and
 * Index inside it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Sorts route segments by priorities
/// </summary>
class SegmentComparer : IComparer<RouteSegment>
{
    public int Compare(RouteSegment t1, RouteSegment t2)
    {
        if (t1 == t2)
            return 0;

        // Priority is -1 when the neighbour GetPriority checks has the same offset sign, 1 when
        // the sign is opposite, and 0 at the list end; with offsets [2, 3, -1], index 1 gets -1
        // (its previous is 2) and index 2 gets 0 (it has no next), so index 1 sorts first.
        var t1Priority = GetPriority(t1);
        var t2Priority = GetPriority(t2);
        if (t1Priority != t2Priority)
            return t1Priority.CompareTo(t2Priority);

        var comp1 = GetComp(t1);
        var comp2 = GetComp(t2);
        // Comp is Double.MinValue only when the priority is 0, and those ties skip both branches
        // below, so that value never decides the order.
        var neg1 = t1Priority == -1;
        if (neg1 && (comp1 != comp2))
            return -comp1.CompareTo(comp2);
        var pos1 = t1Priority == 1;
        if (pos1 && (comp1 != comp2))
            return comp1.CompareTo(comp2);

        // GetNegOrPos checks the opposite neighbour: 1 for the same sign, -1 for the opposite
        // sign, 0 at the list end.
        var neg2 = GetNegOrPos(t1);
        var neg3 = GetNegOrPos(t2);
        if (neg2 != neg3)
            return neg2.CompareTo(neg3);
        var next1 = GetNext(t1);
        var next2 = GetNext(t2);
        // Orders by the far neighbour's Position, descending, and ascending when neg2 is -1; when
        // neg2 is 0 both segments sit at a list end and compare equal.
        var compComp = next2.CompareTo(next1);

        return compComp * neg2;
    }
    /// <summary>
    /// Gets the priority of the segment from the sign of its offset
    /// and the offset of its neighbour.
    /// </summary>
    private static int GetPriority(RouteSegment t)
    {
        var offsets = t.Neighbors;
        var numberOfElements = offsets.Count - 1;
        var index = t.Index;

        if (t.Offset >= 0)
        { 
            if (index == 0)
                return 0;
            if (offsets[index - 1].Offset >= 0)
                return -1;
            if (offsets[index - 1].Offset < 0)
                return 1;
        }
        if (t.Offset < 0)
        {
            if (index == numberOfElements)
                return 0;
            if (offsets[index + 1].Offset < 0)
                return -1;
            if (offsets[index + 1].Offset >= 0)
                return 1;
        }
        // Reached only for a NaN Offset, where both sign tests fail.
        return 0;
    }

    /// <summary>
    /// Gets the comparable component of the specified t
    /// </summary>
    private static double GetComp(RouteSegment t)
    {
        var offsets = t.Neighbors;
        var numberOfElements = offsets.Count - 1;
        var index = t.Index;

        if (t.Offset >= 0)
        { 
            if (index != 0)
                return offsets[index - 1].Position;
            return Double.MinValue;
        }
        if (t.Offset < 0)
        { 
            if (index != numberOfElements)
                return offsets[index + 1].Position;
            return Double.MinValue;
        }
        return 0;
    }

    /// <summary>
    /// Gets the negativity/positivity of neighbor
    /// </summary>
    private static int GetNegOrPos(RouteSegment t)
    {
        var offsets = t.Neighbors;
        var numberOfElements = offsets.Count - 1;
        var index = t.Index;

        if (t.Offset< 0)
        {
            if (index == 0)
                return 0;
            if (offsets[index - 1].Offset >= 0)
                return -1;
            if (offsets[index - 1].Offset < 0)
                return 1;
        }
        if (t.Offset>= 0)
        {
            if (index == numberOfElements)
                return 0;
            if (offsets[index + 1].Offset < 0)
                return -1;
            if (offsets[index + 1].Offset >= 0)
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Gets the comparison value of the neighbor
    /// </summary>
    private static double GetNext(RouteSegment t)
    {
        var offsets = t.Neighbors;
        var numberOfElements = offsets.Count - 1;
        var index = t.Index;

        if (t.Offset < 0)
        {
            if (index != 0)
                return offsets[index - 1].Position;
            else
                return double.MaxValue;
        }
        if (t.Offset >= 0)
        {
            if (index != numberOfElements)
                return offsets[index + 1].Position;
            return double.MaxValue;
        }
        return 0;
    }
}
