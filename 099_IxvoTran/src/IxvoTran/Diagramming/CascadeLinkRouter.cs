/*
 * Routes cascading links, whose control points are joined by segments that alternate between
 * horizontal and vertical, with the axis of the first segment held in CascadeStartHorizontal. The
 * axis of any segment follows from its index parity against that flag, and AdjustPoints,
 * AlignEndSegments, ApplyCascadeDirection and ShouldApplyAdjustment all rely on that rule.
 * DistributePoints places the endpoints and spreads the inner points evenly through
 * ApplyCascadeDirection. While a handle is dragged, OnPointDragged may flip the start axis or add
 * or remove points, then AdjustPoints realigns the neighbours, and OnAdjusted squares the end
 * segments. InsertPoint and TryRemovePoint add or remove points in pairs so that the remaining
 * segments keep their alternation.
 */
using System;
using System.Drawing;

namespace IxvoTran.Diagramming
{
    /// <summary>
	/// Provides type-specific implementations for the visual operations associated with <see cref="DiagramLink"/> objects.
	/// </summary>
    internal class CascadeLinkRouter : LinkBehavior
    {
        /// <summary>
        /// Shared instance; this class declares no fields of its own, so one object can serve every
        /// link.
        /// </summary>
        public static readonly CascadeLinkRouter Instance = new CascadeLinkRouter();

        /// <summary>
        /// Reports whether dragging the handle at segment may go on. Only the second and
        /// next-to-last points matter, because moving them also drags the adjacent endpoint. The
        /// trial positions of the previous and next points are the ones AdjustPoints would give
        /// them, and an endpoint that would really move must be accepted by its connection's
        /// CanMoveLink.
        /// </summary>
        public override bool ShouldApplyAdjustment(DiagramLink link, int segment)
        {
            var points = link.ControlPoints;
            if (segment == 1 || segment == points.Count - 2)
            {
                int h = segment;
                PointF p = points[h - 1], n = points[h + 1];
                bool hor = link.CascadeStartHorizontal;
                // With a horizontal start, odd points are entered by a horizontal segment, so the
                // previous point takes h's Y and the next point takes h's X. For example, with h=1
                // and a horizontal start, points[0] is pulled to points[1].Y.
                if ((hor && h % 2 > 0) || (!hor && h % 2 == 0))
                {
                    p.Y = points[h].Y;
                    n.X = points[h].X;
                }
                else
                {
                    p.X = points[h].X;
                    n.Y = points[h].Y;
                }

                // The equality tests skip the connection check when the endpoint would stay where
                // it is.
                if (segment == 1 && !p.Equals(points[0]) && !link.OriginConnection.CanMoveLink(p))
                    return false;
                else if (segment == points.Count - 2 && !n.Equals(points[points.Count - 1]) && !link.DestinationConnection.CanMoveLink(n))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Handles a drag of the control point at segment. It may first flip the start axis or
        /// restructure the points, and then AdjustPoints restores right angles around the dragged
        /// index.
        /// </summary>
        public override void OnPointDragged(DiagramLink link, int segment, PointF movedTo, InteractionState state)
        {
            var points = link.ControlPoints;
            int adjusted = segment;

            // This origin-to-destination span picks the dominant axis and, in the branch without
            // split links, serves as the scaling base.
            float deltaX = points[points.Count - 1].X - points[0].X;
            float deltaY = points[points.Count - 1].Y - points[0].Y;

            // check if there's a need to reset cascade direction
            bool reset = false;
            // This applies only in Auto orientation, and only when an endpoint is dragged so that
            // the dominant axis no longer matches the start axis. For example, a horizontal start
            // with deltaX=30 and deltaY=80 becomes vertical, all inner points are redistributed,
            // and the usual adjustment is skipped.
            if (link.CascadeOrientation == Orientation.Auto)
                if ((adjusted == 0 || adjusted == points.Count - 1) &&
                    ((link.CascadeStartHorizontal && Math.Abs(deltaX) < Math.Abs(deltaY)) ||
                     (!link.CascadeStartHorizontal && Math.Abs(deltaX) > Math.Abs(deltaY))))
                {
                    link.CascadeStartHorizontal = Math.Abs(deltaX) > Math.Abs(deltaY);

                    ApplyCascadeDirection(link, deltaX, deltaY);
                    return;
                }

            // reverse the orientation when the 2nd or next-to-last handle is dragged across its neighbor
            float xc = (movedTo.X - state.StartPoint.X), yc = (movedTo.Y - state.StartPoint.Y);
            if (link.CascadeOrientation == Orientation.Auto)
            {
                bool reverseOrientation = false;
                if (adjusted == 1)
                {
                    // These give the vector of the next segment and the offset of the drag target
                    // from the origin. A reversal is seen when the target lies more across the
                    // start axis than along it, and the drag since StartPoint runs the same way as
                    // the next segment.
                    float dx = points[2].X - points[1].X, dy = points[2].Y - points[1].Y;
                    float dxc = movedTo.X - points[0].X, dyc = movedTo.Y - points[0].Y;
                    if (link.CascadeStartHorizontal)
                        reverseOrientation = (Math.Abs(dyc) > Math.Abs(dxc)) && (yc * dy > 0);
                    else
                        reverseOrientation = (Math.Abs(dxc) > Math.Abs(dyc)) && (xc * dx > 0);
                }
                else if (adjusted == points.Count - 2)
                {
                    // The same test, mirrored at the destination: it is measured from the last
                    // point and uses the end axis.
                    float dx = points[points.Count - 2].X - points[points.Count - 1].X,
                        dy = points[points.Count - 2].Y - points[points.Count - 1].Y;
                    float dxc = movedTo.X - points[points.Count - 1].X,
                        dyc = movedTo.Y - points[points.Count - 1].Y;
                    if (link.CascadeEndHorizontal)
                        reverseOrientation = (Math.Abs(dyc) > Math.Abs(dxc)) && (yc * dy > 0);
                    else
                        reverseOrientation = (Math.Abs(dxc) > Math.Abs(dyc)) && (xc * dx > 0);
                }

                // A zero span on either axis turns reversal off, which also keeps the scaling
                // below from dividing by zero.
                if (deltaX == 0 || deltaY == 0)
                    reverseOrientation = false;

                if (reverseOrientation)
                {
                    // With split links allowed, a reversal changes the point count instead. The
                    // isCTRLPressed flag of the state chooses between inserting and removing, and
                    // it is toggled afterwards, so successive reversals alternate between the two.
                    if (link.Parent.AllowSplitLinks)
                    {
                        if (state.isCTRLPressed)
                        {
                            if (adjusted == 1)
                            {
                                // Adding a point at index 1 shifts the parity of every later
                                // point, so the start axis flips to keep the later segments on
                                // their axes. The old second point is replaced by the third before
                                // movedTo is inserted in front of it.
                                link.CascadeStartHorizontal = !link.CascadeStartHorizontal;
                                points[1] = points[2];
                                points.Insert(1, movedTo);
                            }
                            else if (adjusted == points.Count - 2)
                            {
                                // add point
                                points[points.Count - 2] = points[points.Count - 3];
                                // At the destination end the start axis is kept. The dragged
                                // handle moves one index up, so adjusted, segment and the handle
                                // index in the state and on the link all advance together.
                                points.Insert(points.Count - 1, movedTo);
                                adjusted++;
                                segment++;
                                state.SetHandleIndex(link.adjustmentHandleIndex = state.AdjustmentHandle.IncrementIndex());
                            }
                        }
                        else
                        {
                            if (adjusted == 1)
                            {
                                link.CascadeStartHorizontal = !link.CascadeStartHorizontal;
                                // Removing index 1 also shifts the parity of later points, hence
                                // the flip just above.
                                points.RemoveAt(1);
                            }
                            else if (adjusted == points.Count - 2)
                            {
                                // remove point
                                points.RemoveAt(points.Count - 2);
                                // The removed point came before the handle, so every handle index
                                // steps back by one.
                                adjusted--;
                                segment--;
                                state.SetHandleIndex(link.adjustmentHandleIndex = state.AdjustmentHandle.DecrementIndex());
                            }
                        }

                        state.isCTRLPressed = !state.isCTRLPressed;
                    }
                    else
                    {
                        // reverse cascading direction and scale internal points to new width/height
                        link.CascadeStartHorizontal = !link.CascadeStartHorizontal;

                        // Transposes the inner points about the origin: each offset becomes a
                        // percentage of the span on its own axis and is then applied to the other
                        // axis. For example, with origin (0,0), destination (200,100) and point
                        // (50,100), the percentages (25,100) give (200,25).
                        PointF ps = points[0];
                        for (int i = 1; i < points.Count - 1; i++)
                        {
                            PointF pt = points[i];
                            pt.X = (pt.X - ps.X) / deltaX * 100.0f;
                            pt.Y = (pt.Y - ps.Y) / deltaY * 100.0f;
                            points[i] = new PointF(
                                ps.X + (pt.Y * deltaX) / 100.0f,
                                ps.Y + (pt.X * deltaY) / 100.0f);
                        }

                        // The dragged point then goes to movedTo, overriding its transposed
                        // position.
                        points[adjusted] = movedTo;
                    }
                }
            }

            // Realigns the neighbours of the index, which may have shifted above, so that both
            // segments touching it stay axis-aligned.
            AdjustPoints(link, adjusted);
        }

        public override void OnAdjusted(DiagramLink link)
        {
            // Once an adjustment ends, the first and last segments are squared to the current
            // start axis.
            AlignEndSegments(link, link.CascadeStartHorizontal);
        }

        /// <summary>
        /// Moves the second and next-to-last points so the first and last segments run straight
        /// into their endpoints. The first segment follows startHorz. The last segment shares that
        /// axis when the point count is even and takes the other axis when it is odd, so four
        /// points with a horizontal start run horizontal, vertical, horizontal.
        /// </summary>
        internal static void AlignEndSegments(DiagramLink link, bool startHorz)
        {
            PointCollection points = link.Points;
            int originalSize = points.Count;

            // With fewer than three points there is no inner point to move.
            if (originalSize < 3)
                return;

            float x1, y1, x2, y2;
            x1 = points[1].X; y1 = points[1].Y;
            x2 = points[originalSize - 2].X; y2 = points[originalSize - 2].Y;

            if (startHorz)
                y1 = points[0].Y;
            else
                x1 = points[0].X;

            if (originalSize % 2 != 0)
                if (startHorz)
                    x2 = points[originalSize - 1].X;
                else
                    y2 = points[originalSize - 1].Y;
            else
                if (startHorz)
                    y2 = points[originalSize - 1].Y;
                else
                    x2 = points[originalSize - 1].X;

            // With two segments the single inner point is the corner; with a horizontal start it
            // becomes (last.X, first.Y).
            if (link.SegmentCount == 2)
            {
                float x = startHorz ? x2 : x1;
                float y = startHorz ? y1 : y2;

                points[1] = new PointF(x, y);
            }
            else if (link.SegmentCount == 3)
            {
                // With three segments both inner points lie on the middle segment, so the
                // next-to-last point takes the second point's coordinate on that segment's axis
                // instead of its own.
                points[1] = new PointF(x1, y1);
                if (startHorz)
                    points[originalSize - 2] = new PointF(x1, y2);
                else
                    points[originalSize - 2] = new PointF(x2, y1);
            }
            else
            {
                points[1] = new PointF(x1, y1);
                points[originalSize - 2] = new PointF(x2, y2);
            }
        }

        /// <summary>
        /// Tries to drop a handle whose segment has shrunk: if a neighbouring point that is not an
        /// endpoint lies close to it, the pair is redundant. Only links with more than three
        /// segments qualify.
        /// </summary>
        public override bool TryRemovePoint(DiagramLink link, int segment)
        {
            if (link.SegmentCount > 3)
            {
                PointCollection points = link.Points;
                PointF p = points[segment - 1], h = points[segment], n = points[segment + 1];

                // if p, h, n are collinear remove h
                int collinear = -1;
                // If the handle is close to both neighbours, the match with the next point wins.
                if (segment > 1 && link.Parent.ArePointsClose(p, h))
                    collinear = segment - 1;
                if (segment < points.Count - 2 && link.Parent.ArePointsClose(n, h))
                    collinear = segment;

                if (collinear != -1)
                {
                    // Two consecutive points are removed at the same index, so the parity, and
                    // with it the axis of every later segment, stays unchanged. The label group is
                    // then told that two points went away at that index.
                    points.RemoveAt(collinear);
                    points.RemoveAt(collinear);
                    AdjustPoints(link, collinear);
                    OnAdjusted(link);

                    if (link.SubordinateGroup != null)
                        link.SubordinateGroup.UpdateAttachedLabel(false, collinear, 2);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Splits a segment by inserting two copies of its midpoint after its start; the
        /// coordinates passed in are ignored. It returns the index of the second copy, so segment 0
        /// from (0,0) to (10,0) puts (5,0) at indices 1 and 2 and returns 2. Inserting two points
        /// keeps the parity of all later points, and the zero-length segment between them takes the
        /// crossing axis.
        /// </summary>
        public override int InsertPoint(DiagramLink link, int segment, PointF splitPoint)
        {
            // duplicate control points
            PointCollection points = link.Points;

            PointF start = points[segment], end = points[segment + 1];
            splitPoint.X = (start.X + end.X) / 2;
            splitPoint.Y = (start.Y + end.Y) / 2;

            int n = segment + 1;
            points.Insert(n, splitPoint);
            n++;
            points.Insert(n, splitPoint);

            if (link.SubordinateGroup != null)
                link.SubordinateGroup.UpdateAttachedLabel(true, segment + 1, 2);

            return n;
        }

        public override bool ShouldResetForSelfLoop(DiagramLink link)
        {
            // A self-loop is rebuilt only when the link has fewer than three segments.
            return link.SegmentCount < 3;
        }

        /// <summary>
        /// Lays a self-loop over the origin node. The ends sit where the node's GetPoint puts one
        /// and two thirds, and the inner points form a vertical rise, a horizontal run and a
        /// vertical drop. That run lies at a Y a third of the node width smaller than the origin's.
        /// </summary>
        public override void ResetSelfLoopPoints(DiagramLink link, bool expanding)
        {
            PointCollection points = link.Points;
            // When expanding, an even point count is grown through InsertPointRange(3).
            if (expanding)
                if (points.Count % 2 == 0)
                    link.InsertPointRange(3);

            RectangleF rect = link.OriginConnection.GetNodeRect(true);
            float w = rect.Width;

            points[0] = link.OriginConnection.Node.GetPoint(.33333333f);
            points[points.Count - 1] = link.OriginConnection.Node.GetPoint(.66666667f);

            // Points in the first half stack over the origin, and their mirrors stack over the
            // destination. With five points, point 1 sits over the origin, point 3 over the
            // destination, and the odd middle point 2 also over the destination.
            for (int i = 0; i < points.Count / 2 - 1; i++)
            {
                points[1 + i] = new PointF(points[0].X, points[0].Y - w / 3);
                points[points.Count - 2 - i] = new PointF(points[points.Count - 1].X, points[0].Y - w / 3);
            }

            if (points.Count % 2 == 1)
            {
                points[points.Count / 2] = new PointF(points[points.Count - 1].X, points[0].Y - w / 3);
            }

            // The first segment rises vertically, so the start is marked vertical.
            link.CascadeStartHorizontal = false;
        }

        public override void DistributePoints(DiagramLink link, Anchoring anchoring)
        {
            // Places both endpoints and then spreads the inner points. An end is moved when
            // anchoring is Reassign or when the link has no anchor at that end, shown as -1.
            PointCollection points = link.Points;

            // Anchoring.Reassign stands for both ends here: this assembly's Anchoring has no Both.
            bool updateStart = (anchoring == Anchoring.Reassign) || (link.OriginAnchor == -1);
            if (updateStart)
                points[0] = link.OriginConnection.GetInitialPoint();

            bool updateDestination = (anchoring == Anchoring.Reassign || link.DestinationAnchor == -1);
            if (updateDestination)
                points[points.Count - 1] = link.DestinationConnection.GetInitialPoint();

            // In Auto, the start is horizontal when the ends lie farther apart in X than in Y.
            if (link.CascadeOrientation == Orientation.Auto)
                link.CascadeStartHorizontal = Math.Abs(points[0].X - points[points.Count - 1].X) > 
                    Math.Abs(points[0].Y - points[points.Count - 1].Y);
            else if (link.CascadeOrientation == Orientation.Horizontal)
                link.CascadeStartHorizontal = true;
            else
                link.CascadeStartHorizontal = false;

            // For nodes that do not intersect, each endpoint is projected through GetIntersection
            // toward four probes, one on each side. The probe distance is twice the sum of both
            // nodes' widths and heights, far larger than either node.
            if (!link.OriginConnection.NodesIntersect(link.DestinationConnection))
            {
                // get intersections of the nodes to link direction
                RectangleF nr = link.OriginConnection.Node.GetBounds(), 
                    dr = link.DestinationConnection.Node.GetBounds();
                float scale = (nr.Width + nr.Height + dr.Width + dr.Height) * 2f;

                PointF left = points[0], top = points[0], right = points[0], bottom = points[0];
                left.X -= scale; top.Y -= scale; right.X += scale; bottom.Y += scale;

                PointF sl = points[points.Count - 1], st = points[points.Count - 1],
                    sr = points[points.Count - 1], sb = points[points.Count - 1];
                sl.X -= scale; st.Y -= scale; sr.X += scale; sb.Y += scale;

                var originConnection = link.OriginConnection;
                var destinationConnection = link.DestinationConnection;

                left = originConnection.GetIntersection(points[0], left);
                top = originConnection.GetIntersection(points[0], top);
                right = originConnection.GetIntersection(points[0], right);
                bottom = originConnection.GetIntersection(points[0], bottom);

                sl = destinationConnection.GetIntersection(points[points.Count - 1], sl);
                st = destinationConnection.GetIntersection(points[points.Count - 1], st);
                sr = destinationConnection.GetIntersection(points[points.Count - 1], sr);
                sb = destinationConnection.GetIntersection(points[points.Count - 1], sb);

                // Parity gives the axis of the last segment: with an even count it matches the
                // start axis, and with an odd count it crosses it.
                bool isOddPointsCount = points.Count % 2 == 1;

                if (updateStart)
                {
                    // The origin takes the side that faces the destination. With a horizontal
                    // start and an even count, that is its right side when the right side lies
                    // left of the destination's left side, and its left side otherwise.
                    if (link.CascadeStartHorizontal && !isOddPointsCount)
                        points[0] = right.X < sl.X ? right : left;
                    else if (link.CascadeStartHorizontal & isOddPointsCount)
                        points[0] = left.X > sr.X ? left : right;
                    else if (!link.CascadeStartHorizontal && !isOddPointsCount)
                        points[0] = bottom.Y < st.Y ? bottom : top;
                    else
                        points[0] = top.Y > sb.Y ? top : bottom;
                }

                if (updateDestination)
                {
                    // The destination picks a side on the axis of the last segment: left or right
                    // when that segment is horizontal, top or bottom when it is vertical.
                    if (link.CascadeStartHorizontal && !isOddPointsCount)
                        points[points.Count - 1] = right.X < sl.X ? sl : sr;
                    else if (link.CascadeStartHorizontal && isOddPointsCount)
                        points[points.Count - 1] = left.Y < st.Y ? st : sb;
                    else if (!link.CascadeStartHorizontal && !isOddPointsCount)
                        points[points.Count - 1] = bottom.Y < st.Y ? st : sb;
                    else
                        points[points.Count - 1] = top.X < sl.X ? sl : sr;
                }
            }

            // The span is recomputed because the endpoints may have moved above.
            float deltaX = points[points.Count - 1].X - points[0].X;
            float deltaY = points[points.Count - 1].Y - points[0].Y;
            ApplyCascadeDirection(link, deltaX, deltaY);
        }

        public override void DistributePoints(DiagramLink link, PointF p, Orientation o)
        {
            // Moves the destination to p and redistributes the inner points. The start is vertical
            // for Vertical, and for Auto when the span is taller than it is wide.
            PointCollection points = link.Points;

            points[points.Count - 1] = p;
            float deltaX = p.X - points[0].X;
            float deltaY = p.Y - points[0].Y;

            link.CascadeStartHorizontal = o == Orientation.Horizontal ||
                (o == Orientation.Auto && Math.Abs(deltaX) > Math.Abs(deltaY));

            ApplyCascadeDirection(link, deltaX, deltaY);
        }

        /// <summary>
        /// Restores right angles around the point at adjusted. When the segment entering it is
        /// horizontal, by the shared parity rule, the previous point takes its Y and the next point
        /// takes its X. A neighbour that is an endpoint first pins the point's coordinate on that
        /// axis, so the endpoint itself does not move. The bounds checks skip neighbours past the
        /// ends when an endpoint is the adjusted point.
        /// </summary>
        private void AdjustPoints(DiagramLink link, int adjusted)
        {
            int l = adjusted - 1, r = adjusted + 1;
            PointCollection points = link.Points;
            bool horizontal = link.CascadeStartHorizontal;
            if ((horizontal && adjusted % 2 != 0) ||
                (!horizontal && adjusted % 2 == 0))
            {
                // Horizontal
                if (l == 0)
                    points[adjusted] = new PointF(
                        points[adjusted].X, points[l].Y);

                if (r == points.Count - 1)
                    points[adjusted] = new PointF(
                        points[r].X, points[adjusted].Y);

                if (l >= 0 && l < points.Count)
                    points[l] = new PointF(points[l].X, points[adjusted].Y);

                if (r >= 0 && r < points.Count)
                    points[r] = new PointF(points[adjusted].X, points[r].Y);
            }
            else
            {
                // Vertical
                if (l == 0)
                    points[adjusted] = new PointF(
                        points[l].X, points[adjusted].Y);

                if (r == points.Count - 1)
                    points[adjusted] = new PointF(
                        points[adjusted].X, points[r].Y);

                if (l >= 0 && l < points.Count)
                    points[l] = new PointF(points[adjusted].X, points[l].Y);

                if (r >= 0 && r < points.Count)
                    points[r] = new PointF(points[r].X, points[adjusted].Y);
            }
        }

        /// <summary>
        /// Rebuilds every inner point from the origin in steps along alternating axes. With N
        /// points and a horizontal start, N/2 segments are horizontal and (N-1)/2 vertical (integer
        /// division), and each gets an equal share of its span. For N=4, origin (0,0), deltaX=100
        /// and deltaY=60, this gives (50,0), then (50,60), and the last segment runs horizontally
        /// to (100,60).
        /// </summary>
        private void ApplyCascadeDirection(DiagramLink link, float deltaX, float deltaY)
        {
            float dx, dy;

            PointCollection points = link.Points;
            int originalSize = points.Count;
            int i = 1;
            for (; i < originalSize - 1; i++)
            {
                if (link.CascadeStartHorizontal)
                {
                    if ((i % 2) != 0)
                    {
                        dx = deltaX / (originalSize / 2);
                        dy = 0.0f;
                    }
                    else
                    {
                        dx = 0.0f;
                        dy = deltaY / ((originalSize - 1) / 2);
                    }
                }
                else
                {
                    if ((i % 2) != 0)
                    {
                        dx = 0.0f;
                        dy = deltaY / (originalSize / 2);
                    }
                    else
                    {
                        dx = deltaX / ((originalSize - 1) / 2);
                        dy = 0.0f;
                    }
                }

                points[i] = new PointF(points[i - 1].X + dx, points[i - 1].Y + dy);
            }

            // i now indexes the next-to-last point, which is snapped so that the final segment
            // meets the destination exactly, on the axis its parity gives.
            i--;
            if ((link.CascadeStartHorizontal && i % 2 != 0) || (!link.CascadeStartHorizontal && i % 2 == 0))
                points[originalSize - 2] = new PointF(
                    points[originalSize - 1].X, points[originalSize - 2].Y);
            else
                points[originalSize - 2] = new PointF(
                    points[originalSize - 2].X, points[originalSize - 1].Y);
        }
    }
}
