using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using IxvoTran.Graphs;
#if !MAUI
using PointF = System.Drawing.PointF;
#endif

namespace IxvoTran.Diagramming
{
    internal class LinkSpreader
    {
        private static float unit = 1;
        private static float unit1 = (float)1 / 10000f;

        private float? laneWidth;
        internal Diagram Diagram;
        private float matchDistance = 10;

        internal LinkSpreader(Diagram diagram, float matchDistance, float? laneWidth)
        {
            this.Diagram = diagram;
            this.matchDistance = matchDistance;
            this.laneWidth = laneWidth;

            // unit is one millimetre in the diagram's measure unit. unit1 is the tolerance used to
            // treat a segment as horizontal or vertical and to match lane keys. These are static,
            // so every instance shares the most recently constructed diagram's values.
            unit = (float)MeasureUnit.Millimeter.Convert(1, diagram.MeasureUnit, null);
            unit1 = unit / 10000f;
        }

        internal void RespaceAllLinks()
        {
            SpaceLinks(null);
        }

        internal void SpaceLinks(DiagramLinkCollection links)
        {
            // Create a list containing 'links' and all linked links
            Set<DiagramLink> targetLinks;

            if (links != null)
            {
                // Every link whose bounds meet the union of the chosen links' bounds is included,
                // so neighbours can be shifted out of their way.
                var boundsLinks = RectangleF.Empty;
                foreach (var link in links)
                    boundsLinks = InternalUtils.UnionNonEmptyRects(boundsLinks, link.GetBounds());

                targetLinks = new Set<DiagramLink>();
                foreach (var link in Diagram.Links)
                    if (boundsLinks.IntersectsWith(link.GetBounds()))
                        targetLinks.Add(link);

                foreach (var link in links)
                    targetLinks.Add(link);
            }
            else
                targetLinks = new Set<DiagramLink>(Diagram.Links);

            // Create converted segments
            List<List<Segment>> convertedSegments = new List<List<Segment>>();
            // A null or empty collection means every link is rewritten.
            Set<DiagramLink> linksSet = links == null || links.Count <= 0 ? null :
                new Set<DiagramLink>(links);

            Dictionary<DiagramLink, List<Segment>> targetSegmentedLinks = new Dictionary<DiagramLink, List<Segment>>();
            foreach (var link in targetLinks)
            {
                var linkSegments = SegmentLink(link);

                if (linkSegments != null)
                {
                    convertedSegments.Add(linkSegments);
                    // All segments near the chosen links take part in lane assignment, but only
                    // the chosen links are rewritten.
                    if (linksSet == null || links.Contains(link))
                        targetSegmentedLinks[link] = linkSegments;
                }
            }

            // Horizontal segments are spread before vertical ones. Each pass updates the Offsets
            // of the neighbouring segments, and GetBestPath later reads those Offsets.
            MoveSegments(convertedSegments, true);
            MoveSegments(convertedSegments, false);

            foreach (var linkSegments in targetSegmentedLinks)
            {
                var link = linkSegments.Key;
                var segments = linkSegments.Value;

                if (IsUsefulShifting(segments))
                {
                    var bestPath = GetBestPath(link.StartPoint, link.EndPoint, segments);
                    FixLink(link, bestPath);
                }
            }
        }

        internal void SpaceLinkAround(DiagramLink link)
        {
            var currLinkSegments = SegmentLink(link);
            if (currLinkSegments == null)
                return;

            var boundsLink = link.GetBounds();
            Set<DiagramLink> linkedLinks = new Set<DiagramLink>();

            foreach (var diagramLink in Diagram.Links)
                if (diagramLink != link && boundsLink.IntersectsWith(diagramLink.GetBounds()))
                    linkedLinks.Add(diagramLink);

            if (linkedLinks.Count == 0)
                return;

            // Create converted segments
            List<List<Segment>> linkedLinksList = new List<List<Segment>>();
            foreach (var linkedLink in linkedLinks)
            {
                var linkSegments = SegmentLink(linkedLink);

                if (linkSegments != null)
                    linkedLinksList.Add(linkSegments);
            }

            if (linkedLinksList.Count == 0)
                return;

            // Only this link's segments are moved. The surrounding links serve as fixed obstacles.
            MoveSegments(currLinkSegments, linkedLinksList, true);
            MoveSegments(currLinkSegments, linkedLinksList, false);

            if (IsUsefulShifting(currLinkSegments))
            {
                var bestPath = GetBestPath(link.StartPoint, link.EndPoint, currLinkSegments);
                FixLink(link, bestPath);
            }
        }

        private static void FixLink(DiagramLink link, PointCollection points)
        {
            var pointsCopy = points.Clone();

            if (link.Shape == LinkShape.Cascading)
            {
                // A cascading link needs at least three points, so the end point is repeated.
                if (points.Count == 2)
                    pointsCopy.Add(pointsCopy[pointsCopy.Count - 1]);
            }
            else if (link.Shape == LinkShape.Bezier)
                pointsCopy = pointsCopy.Optimize();

            link.SilentSetShape(link.Shape, pointsCopy);
        }

        private bool IsUsefulShifting(List<Segment> segments)
        {
            foreach (var segment in segments)
                if (segment.Moved)
                    return true;

            return false;
        }

        /// <summary>
        /// Rebuild the control points by walking from the start and applying each segment's Offset.
        /// The last computed point is replaced by the link's real end point.
        /// </summary>
        private PointCollection GetBestPath(PointF start, PointF end, List<Segment> segments)
        {
            PointCollection bestPath = new PointCollection(0);
            PointF lastPoint = start;
            foreach (var segment in segments)
            {
                bestPath.Add(lastPoint);
                lastPoint = segment.OffsetPoint(lastPoint);
            }

            bestPath.Add(end);
            return bestPath;
        }

        private List<Segment> SegmentLink(DiagramLink link)
        {
            // Curved links have no straight segments to spread.
            if (link.Shape == LinkShape.Spline || link.Shape == LinkShape.Bezier)
                return null;

            var points = link.ControlPoints;

            List<Segment> segments = new List<Segment>();

            for (var i = 0; i < points.Count - 1; i++)
            {
                Segment newSegment = new Segment(segments, i, points[i], points[i + 1]);
                
                segments.Add(newSegment);
            }

            return segments;
        }

        private void MoveSegments(List<List<Segment>> linksSegments, bool horizontal)
        {
            var changableSegments = new List<Segment>();
            foreach (var linkSegments in linksSegments)
            {
                foreach (var segment in linkSegments)
                {
                    if (horizontal)
                    {
                        if (segment.Horizontal)
                            changableSegments.Add(segment);
                    }

                    if (!horizontal && segment.Vertical)
                        changableSegments.Add(segment);
                }
            }

            changableSegments.Sort(new SegmentPositionComparer());

            var groups = new List<Segment>();
            var sorted = changableSegments.Count;

            // The extra pass with i == sorted uses a null segment to flush the last group.
            for (var i = 0; i <= sorted; i++)
            {
                var seg = (i < sorted) ? changableSegments[i] : null;

                var closesGroup = false;

                if (seg == null)
                    closesGroup = true;
                else if (groups.Count > 0)
                {
                    if (laneWidth.HasValue)
                    {
                        // With a lane width, a gap of at least laneWidth from the previous segment
                        // starts a new group. Without one, only segments on exactly the same
                        // coordinate are grouped.
                        if (seg.Position - groups[groups.Count - 1].Position >= laneWidth.Value)
                            closesGroup = true;
                    }
                    else if (seg.Position != groups[groups.Count - 1].Position)
                        closesGroup = true;
                }

                if (closesGroup)
                {
                    if (groups.Count > 1)
                    {
                        // Only segments whose intervals overlap, directly or through a chain,
                        // compete for lanes. Parallel segments that do not overlap stay put.
                        var segmentGroups = FindIntervalArrangement(groups);
                        foreach (var group in segmentGroups)
                        {
                            // A single segment has nothing to spread away from.
                            if (group.Count < 2)
                                continue;

                            var initialCoord = group[0].Position;
                            // Find the best coord

                            group.Sort(new SegmentOrderComparer());

                            var minAvailable = float.MinValue;
                            var maxAvailable = float.MaxValue;
                            var distance = matchDistance;
                            if (laneWidth.HasValue)
                                distance = Math.Max(matchDistance, group.Count * laneWidth.Value);

                            foreach (var fixableSegment in group)
                            {
                                // The allowed range is the intersection of each segment's own
                                // window of ±distance, so no segment moves farther than distance.
                                minAvailable = Math.Max(minAvailable, fixableSegment.Position - distance);
                                maxAvailable =
                                    Math.Min(maxAvailable, fixableSegment.Position + distance);
                            }

                            if (minAvailable < maxAvailable)
                            {
                                var avg = (minAvailable + maxAvailable) / 2;
                                float d = laneWidth != null ? laneWidth.Value : 3 * unit;
                                // Lanes are spaced d apart but may use at most half of the allowed
                                // range. Three segments with d = 3 and a range of 40 give an
                                // actualWidth of 6 and a step of 3.
                                var actualWidth = Math.Min((maxAvailable - minAvailable) / 2, (group.Count - 1) * d);
                                var groupStep = actualWidth / (group.Count - 1);

                                // Centre the lanes on the group's original line when the lowest
                                // lane still fits above the allowed minimum plus one step.
                                // Otherwise centre them on the middle of the allowed range. For
                                // example, with the line at 50, actualWidth 6 and minAvailable 40,
                                // the first lane is at 47.
                                var coord = initialCoord - actualWidth / 2 >=
                                            minAvailable + groupStep
                                    ? initialCoord - actualWidth / 2
                                    : avg - actualWidth / 2;
                                foreach (var fixableSegment in group)
                                {
                                    var delta = coord - fixableSegment.Position;
                                    if (fixableSegment.Position != coord)
                                    {
                                        fixableSegment.Moved = true;
                                        fixableSegment.Position = coord;
                                    }

                                    // Only segments with 0 < Index < Path.Count - 1 are ever added
                                    // to a group, so both neighbours always exist here.
                                    var previousSegment = fixableSegment.Path[fixableSegment.Index - 1];
                                    var nextSegment = fixableSegment.Path[fixableSegment.Index + 1];

                                    // Moving a middle segment by delta lengthens the segment
                                    // before it and shortens the one after by the same amount, so
                                    // the link's endpoints stay where they are.
                                    previousSegment.Offset += delta;
                                    nextSegment.Offset -= delta;

                                    coord += groupStep;
                                }
                            }
                        }
                    }

                    groups.Clear();
                }

                // First and last segments are never grouped, because they end on a link's start or
                // end point, which must not move.
                if (seg != null)
                    if (seg.Index > 0 && seg.Index < seg.Path.Count - 1)
                        groups.Add(seg);
            }
        }

        private void MoveSegments(List<Segment> segments,
            List<List<Segment>> linksSegments, bool horizontal)
        {
            var referenceSegments = new List<Segment>();
            foreach (var linkSegments in linksSegments)
            {
                foreach (var segment in linkSegments)
                {
                    if (horizontal)
                    {
                        if (segment.Horizontal)
                            referenceSegments.Add(segment);
                    }

                    if (!horizontal && segment.Vertical)
                        referenceSegments.Add(segment);
                }
            }
            referenceSegments.Sort(new SegmentPositionComparer());

            // Create the groups
            // Two segments are in the same group if they are on the same line
            // and they are at a distance smaller than 'laneWidth'
            var linksDictionary = new Dictionary<float, List<Segment>>();
            var links = new List<List<Segment>>();
            var group = new List<Segment>();
            var referenceSegmentsNumber = referenceSegments.Count;
            for (var i = 0; i <= referenceSegmentsNumber; i++)
            {

                var segment = (i < referenceSegmentsNumber) ? referenceSegments[i] : null;
                var closesGroup = false;

                if (segment == null)
                    closesGroup = true;
                else if (group.Count > 0)
                {
                    if (laneWidth.HasValue)
                    {
                        if (segment.Position - group[group.Count - 1].Position >=
                            laneWidth.Value)
                            closesGroup = true;
                    }
                    else if (segment.Position != group[group.Count - 1].Position)
                        closesGroup = true;
                }

                if (closesGroup)
                {
                    if (group.Count > 0)
                        links.Add(group);

                    group = new List<Segment>();
                }

                if (segment != null)
                    if (segment.Index > 0 && segment.Index < segment.Path.Count - 1)
                        group.Add(segment);
            }

            foreach (var list in links)
                foreach (var segment in list)
                    linksDictionary[segment.Position] = list;

            // The first and last segments are skipped because they are anchored to the link's
            // endpoints.
            for (var i = 1; i < segments.Count - 1; i++)
            {
                var segment = segments[i];
                if (horizontal && !segment.Horizontal)
                    continue;
                if (!horizontal && !segment.Vertical)
                    continue;
                var initialCoord = segment.Position;
                List<float> available = new List<float>();
                var leftCollection = false;
                var rightCollection = false;
                var laneW = 3 * unit;
                var distance = matchDistance;

                if (laneWidth.HasValue)
                {
                    laneW = laneWidth.Value;

                    // Get the current number of links
                    List<Segment> currentSegments = null;
                    foreach (var key in linksDictionary.Keys)
                        if (Math.Abs(key - initialCoord) < laneWidth.Value - unit1)
                        {
                            currentSegments = linksDictionary[key];
                            break;
                        }

                    var linksNumber = currentSegments != null ? currentSegments.Count : 1;
                    distance = Math.Max(matchDistance, linksNumber * laneWidth.Value);
                }

                foreach (var coord in Possibilities(initialCoord, distance, laneW))
                {
                    // Candidates alternate right and left at growing distances. Once a free
                    // coordinate is found on one side, the later, farther ones on that side are
                    // skipped.
                    if (coord < initialCoord && leftCollection)
                        continue;
                    if (coord >= initialCoord && rightCollection)
                        continue;

                    List<Segment> currentLane = null;
                    if (laneWidth.HasValue)
                    {
                        foreach (var key in linksDictionary.Keys)
                        {
                            if (Math.Abs(key - coord) < laneWidth.Value - unit1)
                            {
                                currentLane = linksDictionary[key];
                                break;
                            }
                        }
                    }
                    else
                        linksDictionary.TryGetValue(coord, out currentLane);

                    // There is no link, so the coordinate is always admitted
                    if (currentLane == null)
                    {
                        available.Add(coord);
                        if (coord >= initialCoord)
                            rightCollection = true;
                        else
                            leftCollection = true;
                    }
                    else
                    {
                        var overlapsOthers = false;
                        // If the segment is into the lane, the coordinate is always admitted
                        currentLane.Add(segment);
                        segment.Position = coord;

                        var groups = FindIntervalArrangement(currentLane);
                        segment.Position = initialCoord;

                        // See if the segment is in the same group of another segment
                        foreach (var g in groups)
                        {
                            if (g.Contains(segment))
                            {
                                // A component of size one is just this segment, so it overlaps no
                                // occupant.
                                if (g.Count <= 1)
                                    break;
                                overlapsOthers = true;
                                break;
                            }
                        }

                        currentLane.Remove(segment);
                        if (!overlapsOthers)
                        {
                            available.Add(coord);
                            if (coord >= initialCoord)
                                rightCollection = true;
                            else
                                leftCollection = true;
                        }
                    }
                }

                // If there are not available coords, let's not move the segment
                if (available.Count > 0)
                {
                    var best = initialCoord;
                    // On a tie, the earlier candidate wins, and the candidates start with the
                    // original coordinate and move outward.
                    var crossings = int.MaxValue;
                    foreach (var coord in available)
                    {
                        // SetPosition also moves the neighbouring segments' endpoints, so each
                        // crossing count reflects the whole path.
                        segment.SetPosition(coord);
                        var current = CountCrossings(segment, linksDictionary, distance);

                        if (current < crossings)
                        {
                            crossings = current;
                            best = coord;
                        }
                    }

                    segment.SetPosition(best);
                    if (best != initialCoord)
                        segment.Moved = true;
                }
                else
                {
                    segment.Position = initialCoord;
                    segment.Moved = false;
                }
            }
        }

        /// <summary>
        /// Yields initialCoord, then initialCoord ± d, ± 2d and so on up to ±max. For example, with
        /// initial 10, max 6 and d 3, it yields 10, 13, 7, 16, 4.
        /// </summary>
        private IEnumerable<float> Possibilities(float initialCoord, float max, float d)
        {
            yield return initialCoord;
            var jump = d;
            while (jump <= max)
            {
                // Right
                yield return initialCoord + jump;

                // Left
                yield return initialCoord - jump;

                jump += d;
            }
        }

        /// <summary>
        /// Builds an overlap graph of the segments' intervals and returns its connected components.
        /// The cost is quadratic in the number of segments.
        /// </summary>
        static List<List<Segment>> FindIntervalArrangement(List<Segment> segments)
        {
            var graph = new Graph();
            var vertices = new List<Vertex>();
            var segmentOfVertex = new Dictionary<Vertex, Segment>();

            foreach (var segment in segments)
            {
                var vertex = new Vertex();
                vertices.Add(vertex);
                graph.Vertices.Add(vertex);
                segmentOfVertex[vertex] = segment;
            }

            for (var i = 0; i < segments.Count - 1; i++)
            {
                for (var j = i + 1; j < segments.Count; j++)
                {
                    var firstInterval = segments[i].Interval;
                    var secondInterval = segments[j].Interval;

                    if (IntervalsOverlap(firstInterval, secondInterval))
                        graph.AddEdge(vertices[i], vertices[j]);
                }
            }

            var components = graph.GetConnectedComponents();

            var sets = new List<List<Segment>>();
            foreach (var component in components)
            {
                var componentSegments = new List<Segment>();
                foreach (var vertex in component.Vertices)
                    componentSegments.Add(segmentOfVertex[vertex]);

                sets.Add(componentSegments);
            }

            return sets;
        }

        /// <summary>
        /// Intervals that only touch at an endpoint do not overlap.
        /// </summary>
        internal static bool IntervalsOverlap(float[] seg1, float[] seg2)
        {
            if (seg1[0] >= seg2[1])
                return false;

            if (seg2[0] >= seg1[1])
                return false;

            return true;
        }

        /// <summary>
        /// Each other segment is counted at most once, even when several lane keys within range
        /// share its list.
        /// </summary>
        private int CountCrossings(Segment segment, Dictionary<float, List<Segment>> lanes, float distance)
        {
            var crossings = 0;
            var segsIntersected = new HashSet<Segment>();

            foreach (var coord in lanes.Keys)
            {
                if (segment.Position - distance <= coord && coord <= segment.Position + distance)
                {
                    foreach (var other in lanes[coord])
                    {
                        if (segsIntersected.Add(other))
                            crossings += CountCrossings(segment, other);
                    }
                }
            }

            return crossings;
        }

        /// <summary>
        /// Counts how many times each segment crosses the turning segments next to the other one.
        /// The first or last segment lacks one neighbour, and that side is skipped.
        /// </summary>
        private int CountCrossings(Segment seg1, Segment seg2)
        {
            var crossings = 0;
            if (IntervalsOverlap(seg1.Interval, seg2.Interval))
            {
                var first_start = seg1.Index == 0;
                var first_end = seg1.Index == seg1.Path.Count - 1;

                var seg1_next = first_start ? null : seg1.Path[seg1.Index + 1];
                var seg1_prev = first_end ? null : seg1.Path[seg1.Index - 1];

                var second_start = seg2.Index == 0;
                var second_end = seg2.Index == seg2.Path.Count - 1;

                var seg2_next = second_start ? null : seg2.Path[seg2.Index + 1];
                var seg2_prev = second_end ? null : seg2.Path[seg2.Index - 1];

                PointF deflection;
                deflection = PointF.Empty;
                if (seg2_prev != null && seg1.Start.SegmentIntersect(seg1.End, seg2_prev.Start, seg2_prev.End,
                        ref deflection))
                    crossings += 1;
                if (seg2_next != null && seg1.Start.SegmentIntersect(seg1.End, seg2_next.Start, seg2_next.End,
                        ref deflection))
                    crossings += 1;
                if (seg1_prev != null && seg2.Start.SegmentIntersect(seg2.End, seg1_prev.Start, seg1_prev.End,
                        ref deflection))
                    crossings += 1;
                if (seg1_next != null && seg2.Start.SegmentIntersect(seg2.End, seg1_next.Start, seg1_next.End,
                        ref deflection))
                    crossings += 1;
            }

            return crossings;
        }

        /// <summary>
        /// One straight piece of a link's polyline. Position is its fixed coordinate, Y for
        /// horizontal and X for vertical. Offset is its signed length along its own axis. Path and
        /// Index tie it back to its siblings.
        /// </summary>
        public class Segment
        {
            internal bool Horizontal;
            internal bool Vertical;
            internal float Position;
            internal float Offset;
            internal float DeltaX;
            internal float DeltaY;
            internal PointF Start;
            internal PointF End;
            internal List<Segment> Path;
            internal int Index;
            internal bool Moved;

            internal Segment(List<Segment> siblings, int order, PointF start, PointF end)
            {
                this.Path = siblings;
                this.Index = order;

                this.Start = start;
                this.End = end;

                // A segment shorter than unit1 in both directions counts as both horizontal and
                // vertical. The vertical assignments then win.
                Horizontal = Math.Abs(start.Y - end.Y) < unit1;
                Vertical = Math.Abs(start.X - end.X) < unit1;

                if (Horizontal)
                {
                    Offset = end.X - start.X;
                    Position = start.Y;
                }

                if (Vertical)
                {
                    Offset = end.Y - start.Y;
                    Position = start.X;
                }

                DeltaX = end.X - start.X;
                DeltaY = end.Y - start.Y;
            }

            internal PointF OffsetPoint(PointF point)
            {
                if (Horizontal)
                {
                    point.X += Offset;
                    return point;
                }

                if (Vertical)
                {
                    point.Y += Offset;
                    return point;
                }

                point.X += DeltaX;
                point.Y += DeltaY;
                return point;
            }

            public PointF RevertPoint(PointF point)
            {
                if (Horizontal)
                {
                    point.X -= Offset;
                    return point;
                }

                if (Vertical)
                {
                    point.Y -= Offset;
                    return point;
                }

                point.X -= DeltaX;
                point.Y -= DeltaY;
                return point;
            }

            public float[] Interval
            {
                get
                {
                    if (Horizontal)
                    {
                        var s = Start.X;
                        var e = End.X;

                        return s < e ? new[] { s, e } : new[] { e, s };
                    }

                    if (Vertical)
                    {
                        var s = Start.Y;
                        var e = End.Y;

                        return s < e ? new[] { s, e } : new[] { e, s };
                    }

                    // A diagonal segment gets [0,0], which never overlaps anything.
                    return new float[2];
                }
            }

            /// <summary>
            /// Unlike assigning Position directly, this also moves the shared corner points and
            /// keeps the neighbours' Offsets consistent.
            /// </summary>
            internal void SetPosition(float coord)
            {
                var diff = coord - Position;
                Position = coord;

                if (Horizontal)
                {
                    Start.Y = Position;
                    End.Y = Position;
                }

                if (Vertical)
                {
                    Start.X = Position;
                    End.X = Position;
                }

                //Update length of previous segment
                if (Index > 0)
                {
                    var prev = Path[Index - 1];
                    prev.Offset += diff;
                    if (prev.Horizontal && Vertical)
                        prev.End.X = Position;
                    if (prev.Vertical && Horizontal)
                        prev.End.Y = Position;
                }

                //Update start of next segment
                if (Index < Path.Count - 1)
                {
                    var next = Path[Index + 1];
                    next.Offset -= diff;
                    if (next.Horizontal && Vertical)
                        next.Start.X = Position;
                    if (next.Vertical && Horizontal)
                        next.Start.Y = Position;
                }
            }
        }

        /// <summary>
        /// Sorts by perpendicular coordinate so that segments on the same or nearby lines become
        /// adjacent.
        /// </summary>
        internal class SegmentPositionComparer : IComparer<Segment>
        {
            public int Compare(Segment x, Segment y)
            {
                if (x.Position < y.Position)
                    return -1;
                if (x.Position > y.Position)
                    return 1;

                return 0;
            }
        }

        internal class SegmentOrderComparer : IComparer<Segment>
        {
            public int Compare(Segment x, Segment y)
            {
                // Reference equality short-circuits so a segment is never ordered against itself.
                if (x == y)
                    return 0;

                var xPriority = LinkPriority(x);
                var yPriority = LinkPriority(y);

                if (xPriority != yPriority)
                    return xPriority.CompareTo(yPriority);

                double xLdrPerpCoord = LdrPerpendicularCoordMin(x);
                double yLdrPerpCoord = LdrPerpendicularCoordMin(y);

                if (xPriority == -1 && xLdrPerpCoord != yLdrPerpCoord)
                    return -xLdrPerpCoord.CompareTo(yLdrPerpCoord);

                if (xPriority == 1 && xLdrPerpCoord != yLdrPerpCoord)
                    return xLdrPerpCoord.CompareTo(yLdrPerpCoord);

                var xLdrOrientation = LdrOrientation(x);
                var yLdrOrientation = LdrOrientation(y);

                if (xLdrOrientation != yLdrOrientation)
                    return xLdrOrientation.CompareTo(yLdrOrientation);

                var xLdrPerpCoordMax = LdrPerpendicularCoordMax(x);

                var result = LdrPerpendicularCoordMax(y).CompareTo(xLdrPerpCoordMax);

                // Multiplying by the orientation flips the order for segments turning the other
                // way, so nested turns do not cross.
                return result * xLdrOrientation;
            }

            /// <summary>
            /// Returns -1 or 1 depending on whether the segment continues in the same direction as
            /// its predecessor or turns back. It returns 0 when the segment has no predecessor or
            /// successor to compare with.
            /// </summary>
            private static int LinkPriority(Segment segment)
            {
                var segments = segment.Path;
                var numSiblings = segments.Count - 1;
                var segmentOrder = segment.Index;

                if (segment.Offset >= 0)
                {
                    if (segmentOrder == 0)
                        return 0;

                    if (segments[segmentOrder - 1].Offset >= 0)
                        return -1;

                    if (segments[segmentOrder - 1].Offset < 0)
                        return 1;
                }

                if (segment.Offset < 0)
                {
                    if (segmentOrder == numSiblings)
                        return 0;

                    if (segments[segmentOrder + 1].Offset < 0)
                        return -1;

                    if (segments[segmentOrder + 1].Offset >= 0)
                        return 1;
                }

                return 0;
            }

            private static double LdrPerpendicularCoordMin(Segment segment)
            {
                var segments = segment.Path;
                var numSiblings = segments.Count - 1;
                var segmentOrder = segment.Index;

                if (segment.Offset >= 0)
                {
                    if (segmentOrder != 0)
                        return segments[segmentOrder - 1].Position;

                    return double.MinValue;
                }

                if (segment.Offset < 0)
                {
                    if (segmentOrder != numSiblings)
                        return segments[segmentOrder + 1].Position;

                    return double.MinValue;
                }

                return 0;
            }

            private static int LdrOrientation(Segment segment)
            {
                var segments = segment.Path;
                var numSiblings = segments.Count - 1;
                var segmentOrder = segment.Index;

                if (segment.Offset < 0)
                {
                    if (segmentOrder == 0)
                        return 0;

                    if (segments[segmentOrder - 1].Offset >= 0)
                        return -1;

                    if (segments[segmentOrder - 1].Offset < 0)
                        return 1;
                }

                if (segment.Offset >= 0)
                {
                    if (segmentOrder == numSiblings)
                        return 0;

                    if (segments[segmentOrder + 1].Offset < 0)
                        return -1;

                    if (segments[segmentOrder + 1].Offset >= 0)
                        return 1;
                }
                return 0;
            }

            private static double LdrPerpendicularCoordMax(Segment segment)
            {
                var segments = segment.Path;
                var numSiblings = segments.Count - 1;
                var segmentOrder = segment.Index;

                if (segment.Offset < 0)
                {
                    if (segmentOrder != 0)
                        return segments[segmentOrder - 1].Position;

                    return double.MaxValue;
                }

                if (segment.Offset >= 0)
                {
                    if (segmentOrder != numSiblings)
                        return segments[segmentOrder + 1].Position;

                    return double.MaxValue;
                }

                return 0;
            }
        }
    }
}
