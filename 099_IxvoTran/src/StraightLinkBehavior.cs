/*
 * Edits a straight link's points: an inner point is removed only when it lies almost on the line
 * between its neighbours, a new point goes inside a given segment, and each change is reported to
 * the subordinate group if there is one.
 */
using System;
using System.Drawing;
using IxvoTran.Diagramming;

internal class StraightLinkBehavior : LinkBehavior
{
    public static StraightLinkBehavior Instance = new StraightLinkBehavior();

    public override bool TryRemovePoint(DiagramLink link, int anchor)
    {
        PointCollection points = link.Points;

        // The anchor must be an inner point, because both neighbours are read.
        PointF previous = points[anchor - 1];
        PointF point = points[anchor];
        PointF next = points[anchor + 1];

        PointCollection chord = new PointCollection(2);
        chord.SetAt(0, previous);
        chord.SetAt(1, next);
        float dx = next.X - previous.X;
        float dy = next.Y - previous.Y;

        float chordLength = (float)Math.Sqrt((double)(dx * dx + dy * dy));

        // Removal needs the distance to the chord under 1/35 of its length; a chord of 70 allows
        // less than 2.
        if (InternalUtils.DistToPolyline(point, chord, 2) * 35 < chordLength)
        {
            points.RemoveAt(anchor);
            if (link.SubordinateGroup != null)
                link.SubordinateGroup.RecognizeAfterChange(false, anchor, 1);
            return true;
        }
        return false;
    }

    public override int InsertPoint(DiagramLink link, int segment, PointF pt)
    {
        // The new point follows the segment's first point, so segment 0 inserts at index 1.
        int index = segment + 1;
        link.Points.Insert(index, pt);

        if (link.SubordinateGroup != null)
            link.SubordinateGroup.RecognizeAfterChange(true, index, 1);

        return index;
    }

    public override bool ShouldResetForSelfLoop(DiagramLink link)
    {
        return link.SegmentCount == 1;
    }
}
