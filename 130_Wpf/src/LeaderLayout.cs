/*
 * Arranges label rectangles around projected ellipses and routes the leader line that joins each
 * label to its ellipse, working in place on a list of LabelPlacement objects. ComputeLayout runs
 * the pipeline in a fixed order. Labels are sorted by AngleComparer and pushed apart in repeated
 * passes (Radial_Move). Link ends are then snapped to label edges (ResetLinks), and each
 * LabelSectors sector gets a space-division pass that slides labels to free spots and tries
 * shorter links; this pass runs twice, and afterwards the links are trimmed at both ends. State is
 * shared through each label's Bounds, Link, Detached flag and CrossInfo lists: the crossing checks
 * fill CrossInfo and Push_Margin reads it, so Determine_Multiple must run before Push_Margin for
 * the same label. MoveAll offsets labels and marks them Detached, after which the placement steps
 * leave their bounds alone.
 */
using System;
using System.Collections.Generic;
using System.Windows;

internal class LeaderLayout
{
    /// <summary>
    /// Offset of 0.1 that ResetLinks applies to its probe points, pulling them off the exact anchor
    /// coordinates; without it a probe lying on a rectangle edge would count as inside, because
    /// Rect.Contains includes edges.
    /// </summary>
    private const float LinkShortenRate = 0.1f;

    /// <summary>
    /// Applies one offset to every label in current through ShiftSingleRect. Each label touched is
    /// left Detached, so the later placement and push steps keep its bounds where this put them,
    /// while ResetLinks still recomputes its link.
    /// </summary>
    public static void MoveAll(List<LabelPlacement> current, float offsetX, float offsetY)
    {
        foreach (LabelPlacement singleTag in current)
        {
            ShiftSingleRect(singleTag, offsetX, offsetY);
        }

    }
    /// <summary>
    /// Rebuilds the label's ellipse with the center moved by the offset and the same radii,
    /// projection and rotation, then makes a new LeaderLine from the old angle and length on that
    /// ellipse, so the link follows the moved ellipse instead of being shifted point by point.
    /// Bounds keep their size: an offset of (5, -3) moves a rectangle at (100, 40) to (105, 37).
    /// </summary>
    private static void ShiftSingleRect(LabelPlacement current, float offsetX, float offsetY)
    {
        // Detached is the flag the placement passes test before moving a label; set here, it pins
        // the label at its shifted position.
        current.Detached = true;

        double newCenX = current.eInfo.Center.X + offsetX;
        double newCenY = current.eInfo.Center.Y + offsetY;
        Point newCenPoint = new Point(newCenX, newCenY);

        ProjectedEllipse newEllipse = new ProjectedEllipse(
            current.eInfo.RadiusA, current.eInfo.RadiusB, newCenPoint,
            current.eInfo.Projection, current.eInfo.Rotation);

        LeaderLine newLnk = new LeaderLine(current.Link.angle, newEllipse, current.Link.length);
        current.Link = newLnk;
        double newBoundsX = current.Bounds.X + offsetX;
        double newBoundsY = current.Bounds.Y + offsetY;
        current.Bounds = new Rect(newBoundsX, newBoundsY, current.Bounds.Width, current.Bounds.Height);
    }
    /// <summary>
    /// Runs the whole layout in place. Dnp_L1s_Points receives each label's top-left corner and
    /// LinkSolutions receives each link's point list, both in the final order of current_arrange;
    /// the AngleComparer sorts inside reorder that list, so this can differ from the order the
    /// caller passed. step is the extra push distance in Radial_Move, minimumLinkLength matters
    /// only by its sign (it picks the sector sort order), lengthOffset is the increment for trial
    /// link lengths, and minimumLength is trimmed from both ends of long links at the end.
    /// </summary>
    public static void ComputeLayout(List<LabelPlacement> current_arrange, float step, float minimumLinkLength,
        float lengthOffset, float minimumLength, out List<Point> Dnp_L1s_Points, out List<List<Point>> LinkSolutions)
    {
        Dnp_L1s_Points = new List<Point>();
        LinkSolutions = new List<List<Point>>();
        // Placeholders only; Find_MinSize overwrites both before they are read.
        double minWidth = 10000;
        double minHeight = 10000;
        // Pushing labels apart comes first. ResetLinks then re-anchors every link to the moved
        // bounds, because the space-division pass reads the link end points to decide which side
        // of the ellipse a label sits on.
        Move_To_Center(current_arrange, step, minimumLinkLength);
        ResetLinks(current_arrange);

        // Label sizes do not change during the layout, so measuring after the push gives the same
        // minima; on an empty list both stay at 10000.
        Find_MinSize(current_arrange, out minHeight, out minWidth);

        Space_Division_mod(current_arrange, minHeight, minWidth, lengthOffset);

        // The second space-division round starts from links re-anchored to the bounds the first
        // round chose.
        ResetLinks(current_arrange);
        Space_Division_mod(current_arrange, minHeight, minWidth, lengthOffset);
        // ResetLinks must come before the trimming overload, which scales each link by its stored
        // length and so needs a length that matches the current end points.
        ResetLinks(current_arrange);
        ResetLinks(current_arrange, minimumLength);

        // One entry per label, in the same order in both output lists, so index i in each refers
        // to the same label.
        foreach (LabelPlacement singleTag in current_arrange)
        {
            Dnp_L1s_Points.Add(new Point(singleTag.Bounds.X, singleTag.Bounds.Y));
            LinkSolutions.Add(singleTag.Link.GetPoints);
        }

    }
    /// <summary>
    /// The sort also reorders the caller's list. Radial_Move and the neighbour-based
    /// Determine_Multiple read neighbours by index in that order.
    /// </summary>
    private static void Move_To_Center(List<LabelPlacement> unplaced, float step, float minimumLinkLength)
    {
        unplaced.Sort(new AngleComparer());
        Radial_Move(unplaced, step, minimumLinkLength);
    }
    private static void Space_Division_mod(List<LabelPlacement> unplaced, double minHeight, double minWidth, float lengthOffset)
    {
        // lengthOffset is the step of the trial-length loop in PerformAnglebasedSD; at 0 that loop
        // would never advance, so it is raised to 0.001.
        if (lengthOffset == 0)
        {
            lengthOffset += (float)0.001;
        }
        unplaced.Sort(new AngleComparer());
        LabelSectors SortedLinks_unplaced = new LabelSectors();
        SortedLinks_unplaced.DistributeLabels(unplaced);
        // Visits the eight sector keys 45, 90, …, 360. Each sector's labels are placed against the
        // whole list, so labels in other sectors still count as obstacles in the overlap checks.
        for (int angle = 45; angle <= 360; angle += 45)
        {
            List<LabelPlacement> Q3Q4Changeables = new List<LabelPlacement>();
            Q3Q4Changeables = SortedLinks_unplaced.GetSector(angle);
            SortedLinks_unplaced.AlignmentForAngle(angle);
            PerformAnglebasedSD(Q3Q4Changeables, unplaced, minHeight, minWidth, lengthOffset);
        }
    }
    /// <summary>
    /// The height and width minima are taken independently, so they can come from different labels:
    /// bounds of 40×10 and 20×30 give height 10 and width 20.
    /// </summary>
    private static void Find_MinSize(List<LabelPlacement> current_unplaced, out double MinHeight, out double minWidth)
    {
        minWidth = 10000;
        MinHeight = 10000;
        foreach (LabelPlacement tag1 in current_unplaced)
        {
            if (tag1.Bounds.Height < MinHeight)
            {
                MinHeight = tag1.Bounds.Height;
            }
            if (tag1.Bounds.Width < minWidth)
            {
                minWidth = tag1.Bounds.Width;
            }

        }
    }
    /// <summary>
    /// Works in two phases on one sector's labels. First, each non-detached label tries to move
    /// along its axis (VerticalPlacement), then toward the previous label's angle, then toward the
    /// next label's angle, stopping at the first that finds a free spot. Second, after the links
    /// are re-anchored, labels are tried with link lengths growing from lengthOffset up to the
    /// sector's largest link length.
    /// </summary>
    private static void PerformAnglebasedSD(List<LabelPlacement> Sorted_LabelsonCircle, List<LabelPlacement> unplaced,
        double minHeight, double minWidth, float lengthOffset)
    {
        // The first element after this default-ordered sort supplies maximumLinkLength, the upper
        // bound of the trial lengths in the second phase; an empty sector keeps it at 1.
        Sorted_LabelsonCircle.Sort(new LabelLengthComparer());
        float maximumLinkLength = 1;
        // Used as the angle increment by both sliding placements, so they advance one unit of
        // Link.angle per try.
        float minimumLinkLength = 1;
        if (Sorted_LabelsonCircle.Count != 0)
        {
            maximumLinkLength = Sorted_LabelsonCircle[0].Link.length;
        }

        {
            foreach (LabelPlacement tag1 in Sorted_LabelsonCircle)
            {
                double tagHeightWidthMin = Math.Min(tag1.Bounds.Height, tag1.Bounds.Width);

                // The value is either 0 or 2. At 0, all three placement calls below return false
                // at once, so in this phase only Horizontal labels move, and only when their link
                // is at least as long as their smaller side and the sector holds more than one
                // label. At 2, VerticalPlacement tries a link of 2 units.
                double stayPossibility = Calculate_StayPossibility(tag1, Sorted_LabelsonCircle.Count, tagHeightWidthMin);

                // Short-circuit order: a later strategy runs only when every earlier one found no
                // free spot.
                if (!tag1.Detached
                    && !VerticalPlacement(tag1, unplaced, stayPossibility)
                    && !HorizontalPlacementNegAngle(tag1, unplaced, stayPossibility, minimumLinkLength, lengthOffset))
                    HorizontalPlacement(tag1, unplaced, stayPossibility,
                          minimumLinkLength, lengthOffset);

            }
        }
        // The links are re-anchored before the trials, because VerticalPlacement builds its
        // candidate from Link.beginPnt and decides the rectangle's side from Link.endPnt.
        ResetLinks(Sorted_LabelsonCircle);
        Sorted_LabelsonCircle.Sort(new LabelLengthComparer(LabelLengthComparer.LengthOrder.shortLinkfirst));
        {

            // With lengthOffset 5 and maximumLinkLength 20 the trials are 5, 10, 15 and 20. A
            // label is tried only while its link is longer than the trial. A successful
            // VerticalPlacement sets the link length to at most the trial value, so the later,
            // longer trials skip that label and the shortest free length sticks.
            for (float linkLength = lengthOffset; linkLength <= maximumLinkLength; linkLength += lengthOffset)
            {
                for (int i = 0; i < Sorted_LabelsonCircle.Count; i++)
                {
                    LabelPlacement TagPlaceRandomly = Sorted_LabelsonCircle[i];

                    if ((!TagPlaceRandomly.Detached))
                        if (TagPlaceRandomly.Link.length > linkLength)
                            VerticalPlacement(TagPlaceRandomly, unplaced, linkLength);

                }

            }

        }

    }
    /// <summary>
    /// Places the label at distance linkLength from the link's begin point along one axis: X for
    /// Horizontal orientation, with the sign from XDim, and Y otherwise, with the sign from YDim.
    /// It returns false without changing anything when linkLength is 0 or when the candidate
    /// rectangle overlaps another label. On success it updates Bounds and re-anchors the link.
    /// </summary>
    private static bool VerticalPlacement(LabelPlacement TagPlaceVertically, List<LabelPlacement> unplaced, double linkLength)
    {
        if (linkLength == 0) return false;

        int OldTagIndexes = unplaced.IndexOf(TagPlaceVertically);
        Point oldBeginPs = TagPlaceVertically.Link.beginPnt;
        Point calculatedEndPs;
        // Example: begin point (100, 50) on a Horizontal, Right-side label with linkLength 20
        // gives the end point (120, 50); a Vertical, Bottom-side label would get (100, 70).
        if (TagPlaceVertically.Orientation == AxisKind.Horizontal)
        {
            calculatedEndPs = new Point(oldBeginPs.X + XDim(TagPlaceVertically) * linkLength, oldBeginPs.Y);
        }
        else
        {
            calculatedEndPs = new Point(oldBeginPs.X, oldBeginPs.Y + YDim(TagPlaceVertically) * linkLength);
        }
        double newCenterX = calculatedEndPs.X;
        double newCenterY = calculatedEndPs.Y;
        double x = newCenterX;
        double y = newCenterY;
        // The rectangle grows away from the end point. If the current link ends left of the
        // center, it extends leftward. If the link ends above the center, it moves up by half its
        // height when Horizontal, so it is centered on the link, and by its full height otherwise.
        if (TagPlaceVertically.Link.endPnt.X < TagPlaceVertically.eInfo.Center.X)
        {
            x = newCenterX - TagPlaceVertically.Bounds.Width;
        }
        if (TagPlaceVertically.Link.endPnt.Y < TagPlaceVertically.eInfo.Center.Y)
        {
            if (TagPlaceVertically.Orientation == AxisKind.Horizontal)
            {
                y = newCenterY - (TagPlaceVertically.Bounds.Height / 2);
            }
            else
            {
                y = newCenterY - TagPlaceVertically.Bounds.Height;
            }
        }
        Rect potentialRect = new Rect(x, y, TagPlaceVertically.Bounds.Width, TagPlaceVertically.Bounds.Height);
        // An intersecting label is ignored when its Bounds.X or Bounds.Y exactly equals the
        // candidate's. Rect.IntersectsWith also reports rectangles that only touch, so a touching
        // neighbour blocks the spot.
        int overlaps = 0;
        foreach (LabelPlacement single in unplaced)
        {
            if (single != TagPlaceVertically && potentialRect.IntersectsWith(single.Bounds))
                if (potentialRect.X != single.Bounds.X)
                    if (potentialRect.Y != single.Bounds.Y) overlaps++;
        }

        if (overlaps == 0)
        {
            TagPlaceVertically.Bounds = potentialRect;
            // The link ends at whichever point lies closer to the begin point: the axis end point
            // or the rectangle's top-left corner. Continuing the example with height 10 and a link
            // ending above the center, the corner (120, 45) is about 20.6 away and the end point
            // 20, so the end point is kept with length 20.
            Point cenPntEndPs = new Point(newCenterX, newCenterY);
            Point boundsEndPs = new Point(x, y);
            float distForCenterlink = GeometryHelper.Distance(cenPntEndPs, TagPlaceVertically.Link.beginPnt);

            float distFoBoundslink = GeometryHelper.Distance(boundsEndPs, TagPlaceVertically.Link.beginPnt);

            if (distForCenterlink < distFoBoundslink)
            {
                TagPlaceVertically.Link.endPnt = cenPntEndPs;
                TagPlaceVertically.Link.length = distForCenterlink;

            }
            else
            {
                TagPlaceVertically.Link.endPnt = boundsEndPs;
                TagPlaceVertically.Link.length = distFoBoundslink;

            }
            return true;

        }
        else return false;

    }
    /// <summary>
    /// Slides the label along an ellipse offset by lengthOffset. It starts at the label's own link
    /// angle and steps by minimumLinkLength up to, but not reaching, the angle of the next label in
    /// unplaced (after the last label it wraps to the first). The first candidate that passes the
    /// same overlap rule as VerticalPlacement is taken and true is returned. Only Bounds change;
    /// the link is left for the ResetLinks that follows in PerformAnglebasedSD. When the next
    /// label's angle is not greater than the label's own, the loop does not run and the result is
    /// false.
    /// </summary>
    private static bool HorizontalPlacement(LabelPlacement TagPlaceRandomly, List<LabelPlacement> unplaced, double linkLength,
                float minimumLinkLength, float lengthOffset)
    {
        if (linkLength == 0) return false;
        int selfIndex = unplaced.IndexOf(TagPlaceRandomly);
        int nextTagIndex;
        if (selfIndex == (unplaced.Count) - 1)
        { nextTagIndex = 0; }
        else { nextTagIndex = selfIndex + 1; }
        LabelPlacement NextTagInTurn = unplaced[nextTagIndex];
        bool successfullyPlaced = false;
        for (double changingAngle = TagPlaceRandomly.Link.angle;
            changingAngle < NextTagInTurn.Link.angle; changingAngle += minimumLinkLength)
        {
            GeometryHelper.PointOnProjectedEllipse(changingAngle, TagPlaceRandomly.eInfo);
            Point calculatedPoint = GeometryHelper.PointOnOffsetEllipse(changingAngle, TagPlaceRandomly.eInfo, lengthOffset);
            double newCenterX = calculatedPoint.X;
            double newCenterY = calculatedPoint.Y;
            double x = newCenterX;
            double y = newCenterY;
            // The side tests use the link as it was before the move: a link pointing left puts the
            // rectangle left of the point, and a link ending above the center raises it by half
            // its height.
            if (TagPlaceRandomly.Link.endPnt.X < TagPlaceRandomly.Link.beginPnt.X)
            {
                x = newCenterX - TagPlaceRandomly.Bounds.Width;
            }
            if (TagPlaceRandomly.Link.endPnt.Y < TagPlaceRandomly.eInfo.Center.Y)
            {
                y = newCenterY - (TagPlaceRandomly.Bounds.Height / 2);
            }
            Rect potentialRect = new Rect(x, y, TagPlaceRandomly.Bounds.Width, TagPlaceRandomly.Bounds.Height);
            int overlaps = 0;
            foreach (LabelPlacement single in unplaced)
            {
                if (single != TagPlaceRandomly && potentialRect.IntersectsWith(single.Bounds))
                    if (potentialRect.X != single.Bounds.X)
                        if (potentialRect.Y != single.Bounds.Y) overlaps++;
            }
            if (overlaps == 0)
            {
                TagPlaceRandomly.Bounds = potentialRect;
                successfullyPlaced = true;
                break;

            }
            else successfullyPlaced = false;

        }
        return successfullyPlaced;
    }

    /// <summary>
    /// Mirror of HorizontalPlacement that steps the angle downward toward the previous label in
    /// unplaced. For the first label the previous one is the last, so its start angle is raised by
    /// 360 to keep the descent continuous across 0. For example, own angle 10 and previous angle
    /// 350 give trials 370, 369, … down to 351.
    /// </summary>
    private static bool HorizontalPlacementNegAngle(LabelPlacement TagPlaceRandomly, List<LabelPlacement> unplaced, double linkLength,
                float minimumLinkLength, float lengthOffset)
    {
        if (linkLength == 0) return false;
        int selfIndex = unplaced.IndexOf(TagPlaceRandomly);
        int nextTagIndex;
        if (selfIndex == 0)
        { nextTagIndex = unplaced.Count - 1; }
        else { nextTagIndex = selfIndex - 1; }
        LabelPlacement NextTagInTurn = unplaced[nextTagIndex];
        bool successfullyPlaced = false;
        double binning = TagPlaceRandomly.Link.angle;
        if (selfIndex == 0)
            binning += 360d;
        for (double changingAngle = binning;
            changingAngle > NextTagInTurn.Link.angle; changingAngle -= minimumLinkLength)
        {
            GeometryHelper.PointOnProjectedEllipse(changingAngle, TagPlaceRandomly.eInfo);
            Point calculatedPoint = GeometryHelper.PointOnOffsetEllipse(changingAngle, TagPlaceRandomly.eInfo, lengthOffset);
            double newCenterX = calculatedPoint.X;
            double newCenterY = calculatedPoint.Y;
            double x = newCenterX;
            double y = newCenterY;
            if (TagPlaceRandomly.Link.endPnt.X < TagPlaceRandomly.Link.beginPnt.X)
            {
                x = newCenterX - TagPlaceRandomly.Bounds.Width;
            }
            if (TagPlaceRandomly.Link.endPnt.Y < TagPlaceRandomly.eInfo.Center.Y)
            {
                y = newCenterY - (TagPlaceRandomly.Bounds.Height / 2);
            }
            Rect potentialRect = new Rect(x, y, TagPlaceRandomly.Bounds.Width, TagPlaceRandomly.Bounds.Height);
            int overlaps = 0;
            foreach (LabelPlacement single in unplaced)
            {
                if (single != TagPlaceRandomly && potentialRect.IntersectsWith(single.Bounds))
                    if (potentialRect.X != single.Bounds.X)
                        if (potentialRect.Y != single.Bounds.Y) overlaps++;
            }
            if (overlaps == 0)
            {
                TagPlaceRandomly.Bounds = potentialRect;
                successfullyPlaced = true;
                break;

            }
            else successfullyPlaced = false;

        }
        return successfullyPlaced;
    }

    /// <summary>
    /// The negated comparison also returns 0 when the link length is NaN, since any comparison with
    /// NaN is false.
    /// </summary>
    private static double Calculate_StayPossibility(LabelPlacement t, int count, double tagHeightWidthMin)
    {
        if (!(t.Link.length >= tagHeightWidthMin) || (count <= 1)) return 0;
        else if (t.Orientation == AxisKind.Horizontal)
        {

            return 2;
        }
        // 0 <= return <=2
        else return 0;

    }
    /// <summary>
    /// Re-anchors each link's end on its label. X goes on the rectangle edge facing the ellipse
    /// center and Y at the rectangle's vertical middle. Two probe points then test whether the
    /// straight link from the begin point would run into the label. If so, the end moves to the
    /// Bottom edge at the begin point's X, and if that also fails, to the Top edge. The point list
    /// and length are rewritten to match.
    /// </summary>
    private static void ResetLinks(List<LabelPlacement> current_labels)
    {
        double ResetBeginX = 0;
        double ResetEndY = 0;
        double closerX = 0;
        double closerY = 0;

        foreach (LabelPlacement singleTag in current_labels)
        {
            LeaderLine currentLink = singleTag.Link;

            if (Math.Abs(singleTag.Link.beginPnt.X - singleTag.Bounds.Right) < singleTag.Bounds.Width)
            {
                if (Math.Abs(singleTag.Link.beginPnt.X - singleTag.Bounds.Left) < singleTag.Bounds.Width)

                    closerX = singleTag.Bounds.X + singleTag.Bounds.Width / 2;
            }
            // Chooses the edge facing the ellipse center: a label whose link ends right of the
            // center is entered from its Left edge, any other label from its Right edge.
            if (singleTag.Link.endPnt.X > singleTag.eInfo.Center.X)
            {
                closerX = singleTag.Bounds.Left;
            }
            else
            {
                closerX = singleTag.Bounds.Right;
            }
            if (Math.Abs(singleTag.Link.beginPnt.Y - singleTag.Bounds.Top) < singleTag.Bounds.Height)
            {
                if (Math.Abs(singleTag.Link.beginPnt.Y - singleTag.Bounds.Bottom) < singleTag.Bounds.Height)

                    closerY = singleTag.Bounds.Top + singleTag.Bounds.Height / 2;
                else
                {
                    if (singleTag.Link.beginPnt.Y < singleTag.eInfo.Center.Y)
                    {
                        closerY = singleTag.Bounds.Bottom;
                    }
                    else
                    {
                        closerY = singleTag.Bounds.Top;
                    }
                }


            }
            else
            {
                if (singleTag.Link.beginPnt.Y < singleTag.eInfo.Center.Y)
                {
                    closerY = singleTag.Bounds.Bottom;
                }
                else
                {
                    closerY = singleTag.Bounds.Top;
                }
            }
            closerY = singleTag.Bounds.Top + singleTag.Bounds.Height / 2;

            // Each probe uses the larger of the begin X and the anchor X, and sits near the lower
            // or upper of the two Ys, pulled inward by LinkShortenRate. Example: Left edge 100,
            // begin point (40, 20) and anchor Y 60 give probes (99.9, 20.1) and (99.9, 59.9), both
            // outside the label, so the edge anchor is kept.
            Point closeIntersect1 = new Point(Math.Max(currentLink.beginPnt.X, closerX) - LinkShortenRate, Math.Min(currentLink.beginPnt.Y, closerY) + LinkShortenRate);
            Point closeIntersect2 = new Point(Math.Max(currentLink.beginPnt.X, closerX) - LinkShortenRate, Math.Max(currentLink.beginPnt.Y, closerY) - LinkShortenRate);//lower in canvas area

            if (!(singleTag.Bounds.Contains(closeIntersect1) || singleTag.Bounds.Contains(closeIntersect2)))
            {
                ResetBeginX = closerX;
                ResetEndY = closerY;
            }
            else
            {
                // The fallback anchors share the begin point's X. The Bottom edge is probed first;
                // the Top edge is then used without a further check.
                closerX = singleTag.Link.beginPnt.X;
                closerY = singleTag.Bounds.Bottom;
                closeIntersect1 = new Point(Math.Max(currentLink.beginPnt.X, closerX) - LinkShortenRate, Math.Min(currentLink.beginPnt.Y, closerY) + LinkShortenRate);
                closeIntersect2 = new Point(Math.Max(currentLink.beginPnt.X, closerX) - LinkShortenRate, Math.Max(currentLink.beginPnt.Y, closerY) - LinkShortenRate);
                if (!(singleTag.Bounds.Contains(closeIntersect1) || singleTag.Bounds.Contains(closeIntersect2)))
                {
                    ResetBeginX = closerX;
                    ResetEndY = closerY;
                }
                else
                {
                    ResetBeginX = singleTag.Link.beginPnt.X;
                    ResetEndY = singleTag.Bounds.Top;
                }

            }

            // End point, point list and length are rewritten together, so that GetPoints and the
            // length-based steps later in ComputeLayout agree with each other.
            singleTag.Link.endPnt = new Point(ResetBeginX, ResetEndY);
            List<Point> twoPointsOnend = new List<Point>();
            twoPointsOnend.Add(singleTag.Link.beginPnt);
            twoPointsOnend.Add(singleTag.Link.endPnt);
            singleTag.Link.SetPoints = twoPointsOnend;
            singleTag.Link.length = (float)Math.Sqrt((currentLink.beginPnt.X - currentLink.endPnt.X) * (currentLink.beginPnt.X - currentLink.endPnt.X) + (currentLink.beginPnt.Y - currentLink.endPnt.Y) * (currentLink.beginPnt.Y - currentLink.endPnt.Y));
        }

    }
    /// <summary>
    /// Trims minimumLength from both ends of each link longer than twice minimumLength, moving
    /// begin and end along the line by ratios of the stored length. Example: begin (0, 0), end (0,
    /// 100), length 100 and minimumLength 10 give begin (0, 10), end (0, 90) and length 80. Shorter
    /// links are left as they are, so no trimmed link reaches zero length. The ratios assume
    /// Link.length equals the begin-to-end distance.
    /// </summary>
    private static void ResetLinks(List<LabelPlacement> current_labels, float minimumLength)
    {
        foreach (LabelPlacement singleTag in current_labels)
        {
            if (singleTag.Link.length > 2 * minimumLength)
            {
                List<Point> twoPointsOnend = new List<Point>();
                float ratio = minimumLength / (singleTag.Link.length);
                double disX = singleTag.Link.endPnt.X - singleTag.Link.beginPnt.X;
                double disY = singleTag.Link.endPnt.Y - singleTag.Link.beginPnt.Y;
                double newBeginX = ratio * disX + singleTag.Link.beginPnt.X;
                double newBeginY = ratio * disY + singleTag.Link.beginPnt.Y;
                double ratio2 = (singleTag.Link.length - minimumLength) / (singleTag.Link.length);
                double newEndX = ratio2 * disX + singleTag.Link.beginPnt.X;
                double newEndY = ratio2 * disY + singleTag.Link.beginPnt.Y;
                singleTag.Link.beginPnt = new Point(newBeginX, newBeginY);
                singleTag.Link.endPnt = new Point(newEndX, newEndY);
                twoPointsOnend.Add(singleTag.Link.beginPnt);
                twoPointsOnend.Add(singleTag.Link.endPnt);

                singleTag.Link.SetPoints = twoPointsOnend;
                singleTag.Link.length = (float)Math.Sqrt((singleTag.Link.beginPnt.X - singleTag.Link.endPnt.X) * (singleTag.Link.beginPnt.X - singleTag.Link.endPnt.X) + (singleTag.Link.beginPnt.Y - singleTag.Link.endPnt.Y) * (singleTag.Link.beginPnt.Y - singleTag.Link.endPnt.Y));

            }
        }

    }
    /// <summary>
    /// For each ordered pair in which another label's bounds intersect this label's link, routes
    /// the link from its begin point via points at a corner of the blocking label's bounds to this
    /// label's top, bottom or left side. The branch is picked by the blocker's HorizontalSide and
    /// by the relative X and Y positions of the two rectangles.
    /// </summary>
    private static void ResetCrssdLinks(List<LabelPlacement> current_labels)
    {
        List<Point> twoPointsOnend = new List<Point>();

        LabelPlacement resetTag;
        for (int j = 0; j < current_labels.Count; j++)
        {
            resetTag = current_labels[j];
            for (int i = 0; i < current_labels.Count; i++)
            {

                LabelPlacement resetter = current_labels[i];
                if (resetter != resetTag)
                {
                    if (resetter.IntersectsBounds(resetTag.Link))
                    {
                        if (resetter.HorizontalSide == LabelSide.Right)
                        {
                            if (resetTag.Bounds.X > resetter.Bounds.X)
                            {
                                if (resetTag.Bounds.Y < resetter.Bounds.Y)
                                {
                                    twoPointsOnend.Add(resetTag.Link.beginPnt);
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Right + 2, resetter.Bounds.Bottom));
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Right + 2, resetTag.Bounds.Bottom));
                                    resetTag.Link.SetPoints = twoPointsOnend;
                                }
                                else
                                {
                                    twoPointsOnend.Add(resetTag.Link.beginPnt);
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Right + 2, resetter.Bounds.Top));
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Right + 2, resetTag.Bounds.Top));
                                    resetTag.Link.SetPoints = twoPointsOnend;
                                }
                            }
                            else
                            {
                                if (resetTag.Bounds.Y < resetter.Bounds.Y)
                                {
                                    twoPointsOnend.Add(resetTag.Link.beginPnt);
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Right + 2, resetter.Bounds.Bottom));
                                    twoPointsOnend.Add(new Point(resetTag.Bounds.Left, resetter.Bounds.Bottom));
                                    resetTag.Link.SetPoints = twoPointsOnend;
                                }
                                else
                                {
                                    twoPointsOnend.Add(resetTag.Link.beginPnt);
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Right + 2, resetter.Bounds.Top));
                                    twoPointsOnend.Add(new Point(resetTag.Bounds.Left, resetter.Bounds.Top));
                                    resetTag.Link.SetPoints = twoPointsOnend;
                                }
                            }

                        }
                        else
                        {
                            if (resetTag.Bounds.X > resetter.Bounds.X)
                            {
                                if (resetTag.Bounds.Y < resetter.Bounds.Y)
                                {
                                    twoPointsOnend.Add(resetTag.Link.beginPnt);
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Right + 2, resetter.Bounds.Bottom));
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Right + 2, resetTag.Bounds.Bottom));
                                    resetTag.Link.SetPoints = twoPointsOnend;
                                }
                                else
                                {
                                    twoPointsOnend.Add(resetTag.Link.beginPnt);
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Right + 2, resetter.Bounds.Top));
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Right + 2, resetTag.Bounds.Top));
                                    resetTag.Link.SetPoints = twoPointsOnend;
                                }
                            }
                            else
                            {
                                if (resetTag.Bounds.Y < resetter.Bounds.Y)
                                {
                                    twoPointsOnend.Add(resetTag.Link.beginPnt);
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Left + 2, resetter.Bounds.Bottom));
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Left + 2, resetTag.Bounds.Bottom));
                                    resetTag.Link.SetPoints = twoPointsOnend;
                                }
                                else
                                {
                                    twoPointsOnend.Add(resetTag.Link.beginPnt);
                                    twoPointsOnend.Add(new Point(resetter.Bounds.Left + 2, resetter.Bounds.Top));
                                    twoPointsOnend.Add(new Point(resetTag.Bounds.Left, resetTag.Bounds.Top));
                                    resetTag.Link.SetPoints = twoPointsOnend;
                                }
                            }

                        }


                    }

                }
            }
        }



    }
    /// <summary>
    /// Iterative push-apart loop. When iteration is a multiple of 4, the sector boundary
    /// adjustments in rotate45_135_225_315_deg_clockwise run. The branch for remainders 1 and 2
    /// runs a sector-based crossing pass, and remainder 3 runs a neighbour-based crossing pass over
    /// the angle-sorted list. In both crossing passes, each non-detached label found crossing
    /// others is moved by Push_Margin using step.
    /// </summary>
    private static void Radial_Move(List<LabelPlacement> unplaced, float step, float minimumLinkLength)
    {
        LabelPlacement resetTag;
        bool keepAdjust = true;
        int iteration = 0;
        LabelSectors SortedLinkObj = new LabelSectors();
        SortedLinkObj.DistributeLabels(unplaced);
        List<LabelPlacement> Q3_Q4changeables = new List<LabelPlacement>();
        AxisKind d = AxisKind.Vertical;
        while (keepAdjust)
        {
            if ((iteration % 4) == 0)
            {
                rotate45_135_225_315_deg_clockwise(SortedLinkObj, minimumLinkLength);
                iteration++;
            }
            else
            {
                if ((iteration % 4) == 1) { d = AxisKind.Vertical; }
                else if ((iteration % 4) == 2) { d = AxisKind.Horizontal; };
                int change = 0;
                if (((iteration % 4) == 1) || ((iteration % 4) == 2))
                {
                    for (int i = 0; i < unplaced.Count; i++)
                    {
                        resetTag = unplaced[i];
                        Q3_Q4changeables = SortedLinkObj.GetSectorOf(resetTag);
                        CrossState givenMode = SortedLinkObj.AlignmentOf(resetTag);
                        // The sector's sort order follows the sign of the ellipse rotation, and
                        // Determine_Multiple reads a label's neighbours by index in that order.
                        if (resetTag.eInfo.Rotation >= 0)
                        {
                            Q3_Q4changeables.Sort(new AngleComparer(AngleComparer.AngleOrder.shortLinkfirst));
                        }
                        else
                        {
                            Q3_Q4changeables.Sort(new AngleComparer(AngleComparer.AngleOrder.widerFirst));
                        }
                        if ((!resetTag.Detached)
                            && (Determine_Multiple(givenMode, resetTag, Q3_Q4changeables))
                            )
                        {
                            Push_Margin(d, resetTag, step);
                        }

                    }
                    // This branch counts one change per pass whether or not anything moved, so it
                    // never ends the loop by itself; iteration also advances again below.
                    ++iteration;
                    change++;
                }
                else
                {
                    d = AxisKind.Vertical;


                    for (int i = 0; i < unplaced.Count; i++)
                    {
                        resetTag = unplaced[i];
                        Q3_Q4changeables = SortedLinkObj.GetSectorOf(resetTag);

                        // Crossings are looked for among nearby labels in unplaced, which
                        // Move_To_Center sorted by angle.
                        if ((!resetTag.Detached) && (Determine_Multiple(resetTag, unplaced)))
                        {
                            Push_Margin(d, resetTag, step);

                            change++;
                        }

                    }
                }
                iteration++;
                // The loop ends after a pass that leaves change at 0, which only the remainder-3
                // pass can do. Without the cap of 100 it would keep running as long as pushes keep
                // producing crossings.
                if (change == 0 || iteration > 100)
                {
                    keepAdjust = false;
                }
            }
        }
    }
    /// <summary>
    /// Moves a label off the labels recorded as crossing it in CrossInfo, which the preceding
    /// Determine_Multiple call fills. In Vertical mode it moves only along the label's own
    /// orientation axis: Y for a Vertical label, X otherwise, by the summed overlap plus step. In
    /// Horizontal mode it first takes the smaller of the two shift components, applies it
    /// tentatively and recomputes the shift from the new position. If that recomputed shift is
    /// larger, the label is placed at its current position minus the new shift. With nothing
    /// crossed, Bounds are rewritten unchanged.
    /// </summary>
    private static void Push_Margin(AxisKind d, LabelPlacement resetTag, float step)
    {
        List<LabelPlacement> crossed = GetCrossedLabels(resetTag);
        double moveX = resetTag.Bounds.X;
        double moveY = resetTag.Bounds.Y;


        if (crossed.Count > 0)
        {
            Point totalShift = GetFinalPointForShift(d, resetTag, crossed, step);
            if (d == AxisKind.Vertical)
            {
                if (resetTag.Orientation == d)
                {
                    moveY += totalShift.Y;
                }
                else
                {
                    moveX += totalShift.X;
                }

            }
            else
            {
                // Example: a shift of (10, 4) moves 4 in Y first; if the recomputed Y shift is 6,
                // moveY becomes the tentative Y minus 6.
                if (Math.Abs(totalShift.Y) < Math.Abs(totalShift.X))
                {
                    moveY += totalShift.Y;
                    Rect dummyMove = new Rect(moveX, moveY, resetTag.Bounds.Width, resetTag.Bounds.Height);
                    resetTag.Bounds = dummyMove;
                    Point TotalShift_Y = GetFinalPointForShift(d, resetTag, crossed, step);
                    if (Math.Abs(TotalShift_Y.Y) > Math.Abs(totalShift.Y))
                    {
                        moveY = resetTag.Bounds.Y - TotalShift_Y.Y;
                    }
                }
                else
                {
                    moveX += totalShift.X;
                    Rect dummyMove2 = new Rect(moveX, moveY, resetTag.Bounds.Width, resetTag.Bounds.Height);
                    resetTag.Bounds = dummyMove2;
                    Point TotalShift_X = GetFinalPointForShift(d, resetTag, crossed, step);
                    if (Math.Abs(TotalShift_X.X) > Math.Abs(totalShift.X))
                    {
                        moveX = resetTag.Bounds.X - TotalShift_X.X;
                    }
                }
            }

        }


        Rect newRect = new Rect(moveX, moveY, resetTag.Bounds.Width, resetTag.Bounds.Height);
        resetTag.Bounds = newRect;

    }
    /// <summary>
    /// Returns the crossing list that matches CrossInfo.CrossedLabels. In the Both case CrossedNext
    /// is appended to the list that CrossedPrvs returns, and for None the result is a new empty
    /// list.
    /// </summary>
    private static List<LabelPlacement> GetCrossedLabels(LabelPlacement a)
    {
        List<LabelPlacement> crossed = new List<LabelPlacement>();
        if (a.CrossInfo.CrossedLabels == CrossState.Prv) { crossed = a.CrossInfo.CrossedPrvs; }
        else if (a.CrossInfo.CrossedLabels == CrossState.Next) { crossed = a.CrossInfo.CrossedNext; }
        else if (a.CrossInfo.CrossedLabels == CrossState.Both)
        {
            crossed = a.CrossInfo.CrossedPrvs;
            crossed.AddRange(a.CrossInfo.CrossedNext);
        }
        return crossed;
    }

    /// <summary>
    /// Sign for moves along X: in Vertical mode the XDim side sign, otherwise +1 for a Left-side
    /// label and -1 for any other label.
    /// </summary>
    private static int Get_Mode_Quad_sign(AxisKind d, LabelPlacement t)
    {
        if (d == AxisKind.Vertical)
        {
            return XDim(t);
        }
        else
        {
            if (t.HorizontalSide == LabelSide.Left) { return 1; }
            return -1;
        }
    }
    /// <summary>
    /// Sign for moves along Y: in Vertical mode the YDim side sign, otherwise +1 for a Top-side
    /// label and -1 for any other label.
    /// </summary>
    private static int Get_Quad_Mod_sign(AxisKind d, LabelPlacement t)
    {
        if (d == AxisKind.Vertical)
        {
            return YDim(t);
        }
        else
        {
            if ((t.VerticalSide == LabelSide.Top)) return 1;
            return -1;
        }

    }
    /// <summary>
    /// Sign of X moves in GetFinalPointForShift and VerticalPlacement: Right-side labels move
    /// toward larger X, and every other label toward smaller X.
    /// </summary>
    private static int XDim(LabelPlacement t)
    {
        if (t.HorizontalSide == LabelSide.Right) return 1;
        else return -1;
    }
    /// <summary>
    /// WPF's Y axis grows downward, so Bottom-side labels get +1 and move down the screen, and
    /// every other label moves up.
    /// </summary>
    private static int YDim(LabelPlacement t)
    {
        if (t.VerticalSide == LabelSide.Bottom) return 1;
        else return -1;
    }
    /// <summary>
    /// Collects overlap rectangles between the label and each crossed label, then between each
    /// crossed label and the ones after it in the list, in the same chain as Determine_Multiple.
    /// The summed widths and heights plus step, signed by XDim and YDim, give the shift. Example:
    /// overlaps summing to 8 wide and 5 tall with step 2 give (10, 7) for a Right, Bottom label and
    /// (-10, -7) for a Left, Top label.
    /// </summary>
    private static Point GetFinalPointForShift(AxisKind d, LabelPlacement TestTag, List<LabelPlacement> TagCrosses, float step)
    {
        List<Rect> overLaps = new List<Rect>();
        List<LabelPlacement> calc1 = new List<LabelPlacement>();
        calc1.AddRange(TagCrosses);
        LabelPlacement previous = TestTag;
        while (calc1.Count > 0)
        {
            foreach (LabelPlacement current in calc1)
            {

                Rect I = GetIntersection(previous, current);

                overLaps.Add(I);
            }
            previous = calc1[0];
            calc1.RemoveAt(0);
        }
        Point pnt = FindTotalIntersectionDist(overLaps);
        double totalShift_x = XDim(TestTag) * (pnt.X + step);
        double totalShift_y = YDim(TestTag) * (pnt.Y + step);
        return new Point(totalShift_x, totalShift_y);

    }
    /// <summary>
    /// Sums the sizes of the rectangles that GeometryHelper.DistinctRects returns. Infinite sizes
    /// are skipped, which drops the Rect.Empty results from pairs that do not overlap, since WPF
    /// gives Rect.Empty a width and height of negative infinity.
    /// </summary>
    private static Point FindTotalIntersectionDist(List<Rect> overLaps)
    {
        double width = 0;
        double height = 0;

        foreach (Rect cross in GeometryHelper.DistinctRects(overLaps))
        {
            if (!Double.IsInfinity(cross.Width))
                width += cross.Width;
            if (!Double.IsInfinity(cross.Height))
                height += cross.Height;
        }


        return new Point(width, height);
    }
    /// <summary>
    /// Fills one side of t.CrossInfo from a sector list the caller has sorted: the labels after t
    /// for mode Next, and for any other mode the labels before t, nearest first. A candidate is
    /// recorded when it intersects t or any earlier candidate in the chain, so a label touching
    /// only a crossed neighbour also counts. Earlier results are cleared first; the method then
    /// sets CrossedLabels to Next, Prv or None and returns whether anything was found.
    /// </summary>
    private static bool Determine_Multiple(CrossState mode, LabelPlacement t, List<LabelPlacement> crossedAnglebased)
    {
        int ReturnHasCrossCount = crossedAnglebased.IndexOf(t);
        List<LabelPlacement> calc1 = new List<LabelPlacement>();
        List<LabelPlacement> calc2 = new List<LabelPlacement>();
        t.CrossInfo.CrossedNext.Clear();
        t.CrossInfo.CrossedPrvs.Clear();
        if (mode == CrossState.Next)
        {

            for (int i = ReturnHasCrossCount + 1; i < crossedAnglebased.Count; i++)
            {
                calc1.Add(crossedAnglebased[i]);
            }
            LabelPlacement previous1 = t;
            while (calc1.Count > 0)
            {
                foreach (LabelPlacement current in calc1)
                {

                    if (current.IntersectsWith(previous1))
                    {
                        t.CrossInfo.CrossedNext.Add(current);
                    }

                }
                previous1 = calc1[0];
                calc1.RemoveAt(0);
            }
        }
        else
        {
            for (int i = ReturnHasCrossCount - 1; i >= 0; i--)
            {
                calc2.Add(crossedAnglebased[i]);
            }
            LabelPlacement previous = t;
            while (calc2.Count > 0)
            {
                foreach (LabelPlacement current in calc2)
                {

                    if (current.IntersectsWith(previous))
                    {
                        t.CrossInfo.CrossedPrvs.Add(current);
                    }

                }
                previous = calc2[0];
                calc2.RemoveAt(0);
            }
        }
        if (t.CrossInfo.CrossedNext.Count > 0)
        {
            t.CrossInfo.CrossedLabels = CrossState.Next;
        }
        else if (t.CrossInfo.CrossedPrvs.Count > 0)
        {
            t.CrossInfo.CrossedLabels = CrossState.Prv;
        }
        else
        {
            t.CrossInfo.CrossedLabels = CrossState.None;
            return false;
        }
        return true;
    }
    /// <summary>
    /// The same chained check over neighbours in the full angle-sorted list. On the next side it
    /// takes the following label: the first label when t is last, otherwise only if t's angle plus
    /// the ellipse rotation, normalized, is below 315. It then takes further labels with t's
    /// orientation until one differs from t's angle by more than 45. The previous side always takes
    /// the preceding label (the last one when t is first) and scans backward the same way.
    /// </summary>
    private static bool Determine_Multiple(LabelPlacement t, List<LabelPlacement> unplaced)
    {
        int ReturnHasCrossCount = unplaced.IndexOf(t);
        AxisKind mode2Check = t.Orientation;
        List<LabelPlacement> calc1 = new List<LabelPlacement>();
        List<LabelPlacement> calc2 = new List<LabelPlacement>();
        t.CrossInfo.CrossedNext.Clear();
        t.CrossInfo.CrossedPrvs.Clear();
        if (ReturnHasCrossCount == (unplaced.Count - 1))
        {
            calc1.Add(unplaced[0]);
        }
        else if (GeometryHelper.NormalizeAngle(t.Link.angle + t.eInfo.Rotation) < 315)
            calc1.Add(unplaced[ReturnHasCrossCount + 1]);
        // Example: t at angle 100 with later labels at 130 and 160. The label at 130 is within 45
        // and is added if its orientation matches; 160 differs by 60 and ends the scan.
        for (int i = ReturnHasCrossCount + 2; i < unplaced.Count; i++)
        {
            LabelPlacement current_comapre = unplaced[i];
            if (Math.Abs((t.Link.angle) - current_comapre.Link.angle) > 45)
                break;
            else if (current_comapre.Orientation == mode2Check)
                calc1.Add(current_comapre);
        }
        LabelPlacement previous1 = t;
        while (calc1.Count > 0)
        {
            foreach (LabelPlacement current in calc1)
            {
                if (current.IntersectsWith(previous1))
                {
                    t.CrossInfo.CrossedNext.Add(current);
                }
            }
            previous1 = calc1[0];
            calc1.RemoveAt(0);
        }
        if (ReturnHasCrossCount == 0)
        {
            calc2.Add(unplaced[unplaced.Count - 1]);
        }
        else
            calc2.Add(unplaced[ReturnHasCrossCount - 1]);
        for (int i = ReturnHasCrossCount - 2; i >= 0; i--)
        {
            LabelPlacement current_comapre2 = unplaced[i];
            if (Math.Abs((t.Link.angle) - current_comapre2.Link.angle) > 45)
                break;
            else if (current_comapre2.Orientation == mode2Check)
                calc2.Add(current_comapre2);
        }
        LabelPlacement previous = t;
        while (calc2.Count > 0)
        {
            foreach (LabelPlacement current in calc2)
            {
                if (current.IntersectsWith(previous))
                {
                    t.CrossInfo.CrossedPrvs.Add(current);
                }
            }
            previous = calc2[0];
            calc2.RemoveAt(0);
        }
        // When both sides found crossings, CrossedNext is appended to CrossedPrvs and the state
        // becomes Both, so GetCrossedLabels reads the combined list.
        if (t.CrossInfo.CrossedPrvs.Count > 0 && t.CrossInfo.CrossedNext.Count > 0)
        {
            t.CrossInfo.CrossedLabels = CrossState.Both;
            t.CrossInfo.CrossedPrvs.AddRange(t.CrossInfo.CrossedNext);
            return true;
        }
        else if (t.CrossInfo.CrossedNext.Count > 0)
        {
            t.CrossInfo.CrossedLabels = CrossState.Next;
            return true;
        }
        else if (t.CrossInfo.CrossedPrvs.Count > 0)
        {
            t.CrossInfo.CrossedLabels = CrossState.Prv;
            return true;
        }
        else
        {
            t.CrossInfo.CrossedLabels = CrossState.None;
            return false;
        }
    }

    /// <summary>
    /// When either label is Detached, the overlap is measured through CollectCrossings, called on
    /// the other label with the Detached one as argument; otherwise it is the plain rectangle
    /// intersection.
    /// </summary>
    private static Rect GetIntersection(LabelPlacement a, LabelPlacement b)
    {
        if (a.Detached)
        {
            return Check_1Rect_Is_Detached(b, a);
        }
        else if (b.Detached)
        {
            return Check_1Rect_Is_Detached(a, b);
        }
        else
            return RectsIntersection(a, b);
    }
    /// <summary>
    /// Identical bounds give a zero rectangle. Rect.Intersect turns non-overlapping bounds into
    /// Rect.Empty, whose infinite size passes the nonzero test and is returned as is; callers
    /// detect it with Double.IsInfinity. A result with both sizes zero is normalized to (0, 0, 0,
    /// 0).
    /// </summary>
    private static Rect RectsIntersection(LabelPlacement a, LabelPlacement b)
    {
        Rect r1 = a.Bounds;
        if (r1 != b.Bounds)
            r1.Intersect(b.Bounds);
        else
        {
            r1 = new Rect(0, 0, 0, 0);
        }
        if (r1.Width != 0 || r1.Height != 0)
            return r1;
        else
        {
            return new Rect(0, 0, 0, 0);
        }
    }
    /// <summary>
    /// a.CollectCrossings(b, …) fills newPoints. Only the spread of those points matters, so the
    /// rectangle sits at the origin with width and height taken from the first and last points
    /// after sorting with PointComparer on each axis; Math.Abs keeps the sizes positive whichever
    /// direction the sort uses. A true result with no points falls back to the rectangle
    /// intersection. A false result gives a zero rectangle, which makes shift_down and shift_up
    /// move the label by only their 2-unit gap.
    /// </summary>
    private static Rect Check_1Rect_Is_Detached(LabelPlacement a, LabelPlacement b)
    {
        List<Point> newPoints = new List<Point>();
        double width = 0;
        double height = 0;
        if (a.CollectCrossings(b, newPoints))
        {
            if (newPoints.Count > 0)
            {
                newPoints.Sort((new PointComparer(PointComparer.SortAxis.widthd)));
                Point wider1 = newPoints[0];
                Point wider2 = newPoints[newPoints.Count - 1];
                width = Math.Abs(wider1.X - wider2.X);
                newPoints.Sort((new PointComparer(PointComparer.SortAxis.plotHeightd)));
                Point taller1 = newPoints[0];
                Point taller2 = newPoints[newPoints.Count - 1];
                height = Math.Abs(taller1.Y - taller2.Y);
                return new Rect(0, 0, width, height);
            }
            else
            {
                return RectsIntersection(a, b);
            }
        }
        else
        {
            return new Rect(0, 0, 0, 0);
        }

    }
    /// <summary>
    /// Six fixed boundary adjustments between neighbouring sector keys. Each one moves a single
    /// label vertically by the overlap height plus 2: between sectors for 45/90 and 315/360, within
    /// a sector for 90/135 and 270/315, and upward for 135/180 and 270/225.
    /// </summary>
    private static void rotate45_135_225_315_deg_clockwise(LabelSectors DltSortObj, float minimumLinkLength)
    {
        shift_between_sectors(QuadrantSide.Bottom, DltSortObj, 45, 90, minimumLinkLength);
        shift_within_sector(QuadrantSide.Bottom, DltSortObj, 90, 135, minimumLinkLength);
        shift_up_in_sector(DltSortObj, 135, 180, minimumLinkLength);
        shift_up_between_sectors(DltSortObj, 270, 225, minimumLinkLength);
        shift_within_sector(QuadrantSide.Top, DltSortObj, 270, 315, minimumLinkLength);
        shift_between_sectors(QuadrantSide.Top, DltSortObj, 315, 360, minimumLinkLength);
    }
    /// <summary>
    /// Sorts both sectors, shortLinkfirst when minimumLinkLength is not negative and widerFirst
    /// otherwise; the indexing below assumes GetSector returns the same list each time, so that
    /// order holds. On the Bottom side the first label of nextAngle moves down below the last label
    /// of angle, refusing a spot that hits the second label of nextAngle. On the other side the
    /// last label of angle moves down below the first label of nextAngle, avoiding its own
    /// predecessor. A Detached label that would be moved stays put.
    /// </summary>
    private static void shift_between_sectors(QuadrantSide side, LabelSectors DltSortObj, int angle, int nextAngle, float minimumLinkLength)
    {
        if (minimumLinkLength >= 0)
        {
            DltSortObj.GetSector(angle).Sort(new AngleComparer(AngleComparer.AngleOrder.shortLinkfirst));
            DltSortObj.GetSector(nextAngle).Sort(new AngleComparer(AngleComparer.AngleOrder.shortLinkfirst));
        }
        else
        {
            DltSortObj.GetSector(angle).Sort(new AngleComparer(AngleComparer.AngleOrder.widerFirst));
            DltSortObj.GetSector(nextAngle).Sort(new AngleComparer(AngleComparer.AngleOrder.widerFirst));
        }
        if (DltSortObj.GetSector(angle).Count != 0 && DltSortObj.GetSector(nextAngle).Count != 0)
        {
            LabelPlacement lastTag = DltSortObj.GetSector(angle)[DltSortObj.GetSector(angle).Count - 1];
            LabelPlacement firstTag = DltSortObj.GetSector(nextAngle)[0];
            if (!firstTag.Detached)
            {
                if (side == QuadrantSide.Bottom)
                {
                    if (DltSortObj.GetSector(nextAngle).Count > 1)
                    {
                        LabelPlacement neighbour = DltSortObj.GetSector(nextAngle)[1];
                        shift_down_avoiding(lastTag, firstTag, neighbour);
                        return;
                    }
                    shift_down(lastTag, firstTag);
                    return;
                }
                if (!lastTag.Detached)
                {
                    if (DltSortObj.GetSector(angle).Count > 1)
                    {
                        LabelPlacement neighbour = DltSortObj.GetSector(angle)[DltSortObj.GetSector(angle).Count - 2];
                        shift_down_avoiding(firstTag, lastTag, neighbour);
                        return;
                    }
                    shift_down(firstTag, lastTag);
                }
            }
        }
    }
    /// <summary>
    /// The first label of sector angle moves up, by the overlap height plus 2, off the last label
    /// of otherAngle. When its sector holds a second label, the move is refused if it would hit
    /// that label.
    /// </summary>
    private static void shift_up_between_sectors(LabelSectors DltSortObj, int angle, int otherAngle, float minimumLinkLength)
    {
        if (minimumLinkLength >= 0)
        {
            DltSortObj.GetSector(angle).Sort(new AngleComparer(AngleComparer.AngleOrder.shortLinkfirst));
            DltSortObj.GetSector(otherAngle).Sort(new AngleComparer(AngleComparer.AngleOrder.shortLinkfirst));
        }
        else
        {
            DltSortObj.GetSector(angle).Sort(new AngleComparer(AngleComparer.AngleOrder.widerFirst));
            DltSortObj.GetSector(otherAngle).Sort(new AngleComparer(AngleComparer.AngleOrder.widerFirst));
        }
        if (DltSortObj.GetSector(angle).Count != 0 && DltSortObj.GetSector(otherAngle).Count != 0)
        {
            LabelPlacement firstTag = DltSortObj.GetSector(angle)[0];
            LabelPlacement lastTag = DltSortObj.GetSector(otherAngle)[DltSortObj.GetSector(otherAngle).Count - 1];
            if (!firstTag.Detached)
            {
                if (DltSortObj.GetSector(angle).Count > 1)
                {
                    LabelPlacement neighbour = DltSortObj.GetSector(angle)[1];
                    shift_up_avoiding(lastTag, firstTag, neighbour);
                    return;
                }
                shift_up(lastTag, firstTag);
            }
        }
    }
    /// <summary>
    /// Needs at least two labels in sector angle. Its last label moves up off the first label of
    /// nextAngle, unless the new spot would hit the label before it.
    /// </summary>
    private static void shift_up_in_sector(LabelSectors DltSortObj, int angle, int nextAngle, float minimumLinkLength)
    {
        if (minimumLinkLength >= 0)
        {
            DltSortObj.GetSector(angle).Sort(new AngleComparer(AngleComparer.AngleOrder.shortLinkfirst));
            DltSortObj.GetSector(nextAngle).Sort(new AngleComparer(AngleComparer.AngleOrder.shortLinkfirst));
        }
        else
        {
            DltSortObj.GetSector(angle).Sort(new AngleComparer(AngleComparer.AngleOrder.widerFirst));
            DltSortObj.GetSector(nextAngle).Sort(new AngleComparer(AngleComparer.AngleOrder.widerFirst));
        }
        if (DltSortObj.GetSector(angle).Count > 1 && DltSortObj.GetSector(nextAngle).Count != 0)
        {
            LabelPlacement neighbour = DltSortObj.GetSector(angle)[DltSortObj.GetSector(angle).Count - 2];
            LabelPlacement lastTag = DltSortObj.GetSector(angle)[DltSortObj.GetSector(angle).Count - 1];
            if (!lastTag.Detached && DltSortObj.GetSector(nextAngle).Count > 0)
            {
                shift_up_avoiding(DltSortObj.GetSector(nextAngle)[0], lastTag, neighbour);
            }
        }
    }
    /// <summary>
    /// Tries to move the last label of angle down. On the Bottom side it goes below its predecessor
    /// while avoiding nextAngle's first label; on the other side it goes below nextAngle's first
    /// label while avoiding its predecessor. If that move is refused, or there was no overlap, it
    /// instead tries to move the first label of angle down below the last label of nextAngle,
    /// avoiding the second label of angle.
    /// </summary>
    private static void shift_within_sector(QuadrantSide side, LabelSectors DltSortObj, int angle, int nextAngle, float minimumLinkLength)
    {
        if (minimumLinkLength >= 0)
        {
            DltSortObj.GetSector(angle).Sort(new AngleComparer(AngleComparer.AngleOrder.shortLinkfirst));
            DltSortObj.GetSector(nextAngle).Sort(new AngleComparer(AngleComparer.AngleOrder.shortLinkfirst));
        }
        else
        {
            DltSortObj.GetSector(angle).Sort(new AngleComparer(AngleComparer.AngleOrder.widerFirst));
            DltSortObj.GetSector(nextAngle).Sort(new AngleComparer(AngleComparer.AngleOrder.widerFirst));
        }
        if (DltSortObj.GetSector(angle).Count > 1 && DltSortObj.GetSector(nextAngle).Count != 0)
        {
            LabelPlacement beforeLast = DltSortObj.GetSector(angle)[DltSortObj.GetSector(angle).Count - 2];
            LabelPlacement lastTag = DltSortObj.GetSector(angle)[DltSortObj.GetSector(angle).Count - 1];
            if (!lastTag.Detached && DltSortObj.GetSector(nextAngle).Count > 0)
            {
                LabelPlacement nextTag = DltSortObj.GetSector(nextAngle)[0];
                bool done;
                if (side == QuadrantSide.Bottom)
                {
                    done = shift_down_avoiding(beforeLast, lastTag, nextTag);
                }
                else
                {
                    done = shift_down_avoiding(nextTag, lastTag, beforeLast);
                }
                if (DltSortObj.GetSector(angle).Count > 1 && !done)
                {
                    beforeLast = DltSortObj.GetSector(angle)[0];
                    lastTag = DltSortObj.GetSector(nextAngle)[DltSortObj.GetSector(nextAngle).Count - 1];
                    nextTag = DltSortObj.GetSector(angle)[1];
                    if (!beforeLast.Detached)
                    {
                        shift_down_avoiding(lastTag, beforeLast, nextTag);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Moves movedTag down by the overlap height plus a 2-unit gap; an overlap height of 6 moves Y
    /// from 100 to 108. Labels that do not overlap give Rect.Empty, whose infinite height leaves
    /// the label in place and returns false.
    /// </summary>
    private static bool shift_down(LabelPlacement fixedTag, LabelPlacement movedTag)
    {
        Rect overlap = GetIntersection(fixedTag, movedTag);
        double intersectHeight = overlap.Height;
        Rect newRect = new Rect(movedTag.Bounds.X, movedTag.Bounds.Y + intersectHeight + 2, movedTag.Bounds.Width, movedTag.Bounds.Height);
        if (!Double.IsInfinity(intersectHeight))
        {
            movedTag.Bounds = newRect;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Works like shift_down, but also refuses the move when the new rectangle would intersect
    /// neighbour; rectangles that only touch count as intersecting.
    /// </summary>
    private static bool shift_down_avoiding(LabelPlacement fixedTag, LabelPlacement movedTag, LabelPlacement neighbour)
    {
        Rect overlap = GetIntersection(fixedTag, movedTag);
        double intersectHeight = overlap.Height;
        Rect newRect = new Rect(movedTag.Bounds.X, movedTag.Bounds.Y + intersectHeight + 2, movedTag.Bounds.Width, movedTag.Bounds.Height);
        if ((!newRect.IntersectsWith(neighbour.Bounds)) && (!Double.IsInfinity(intersectHeight)))
        {
            movedTag.Bounds = newRect;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Upward mirror of shift_down: Y of 100 with an overlap height of 6 becomes 92.
    /// </summary>
    private static bool shift_up(LabelPlacement fixedTag, LabelPlacement movedTag)
    {
        Rect overlap = GetIntersection(fixedTag, movedTag);
        double intersectHeight = overlap.Height;
        Rect newRect = new Rect(movedTag.Bounds.X, movedTag.Bounds.Y - intersectHeight - 2, movedTag.Bounds.Width, movedTag.Bounds.Height);
        if (!Double.IsInfinity(intersectHeight))
        {
            movedTag.Bounds = newRect;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Upward mirror of shift_down_avoiding: it refuses a spot that intersects neighbour and leaves
    /// the label in place when there is no overlap.
    /// </summary>
    private static bool shift_up_avoiding(LabelPlacement fixedTag, LabelPlacement movedTag, LabelPlacement neighbour)
    {
        Rect overlap = GetIntersection(fixedTag, movedTag);
        double intersectHeight = overlap.Height;
        Rect newRect = new Rect(movedTag.Bounds.X, movedTag.Bounds.Y - intersectHeight - 2, movedTag.Bounds.Width, movedTag.Bounds.Height);
        if ((!newRect.IntersectsWith(neighbour.Bounds)) && (!Double.IsInfinity(intersectHeight)))
        {
            movedTag.Bounds = newRect;
            return true;
        }
        return false;
    }

}
