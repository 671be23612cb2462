using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Graphs;
using Point = System.Windows.Point;

namespace IxvoTran.Diagramming.Wpf
{
	/// <exclude/>
	/// <summary>
	/// Evens out the distances between link segments that are parallel and close to each other.
	/// </summary>
	internal class LinkRouter
	{
        /// <summary>
        /// Initializes the router for the given diagram, maximal distance and optional minimal gap.
        /// </summary>
        internal LinkRouter(Diagram diag, double maxDist, double? gapDist = null)
        {
            // Only links whose control points make up horizontal or vertical segments are changed;
            // splines and beziers are skipped when the segments are built.
            diagram = diag;
            maxDistance = maxDist;
            minGap = gapDist;
            GraphicsUnit unit = diag.MeasureUnit;
            // The size of one millimeter in the diagram's measure unit; it sets the default 3 mm
            // gap between lanes and the compare tolerance.
            millimeter = GraphicsUnit.Millimeter.Convert(1d, unit);
            // Coordinates closer than a ten-thousandth of a millimeter count as equal, so that
            // float noise does not split a lane or turn a straight segment into a slanted one.
            tolerance = millimeter / 10000d;
        }

        /// <summary>
        /// Adjust all links in the diagram.
        /// </summary>
		internal void RerouteAll()
		{
            // A null collection makes the batch method take every diagram link.
            RerouteLinkBatch(null);
        }

        /// <summary>
        /// Adjust a collection of links. If collection parameter is null then adjust all diagram links.
        /// </summary>
        internal void RerouteLinkBatch(DiagramLinkCollection links)
        {
            // Holds the selected links plus every link whose bounds touch their joint bounding
            // box, so that neighbours are spread along with them.
            Set<DiagramLink> linkSet;
            if (links != null)
            {
                // First we want to identify the bounding box of all links - bbox.
                // Next we want to find every diagram link, which intersects bbox - linkSet.
                Rect selectedLinksBbox = Rect.Empty;
                foreach (DiagramLink link in links)
				{
                    // UnionNonEmptyRects is used because a union with Rect.Empty must not reset
                    // the box; an empty selection leaves it empty, and nothing then intersects it.
                    selectedLinksBbox = InternalUtils.UnionNonEmptyRects(selectedLinksBbox, link.GetBounds());
                }
                linkSet = new Set<DiagramLink>();
                foreach (DiagramLink existingLink in diagram.Links)
                {
                    if (selectedLinksBbox.IntersectsWith(existingLink.GetBounds()))
                    {
                        linkSet.Add(existingLink);
                    }
                }
                // The selected links are added again in case their own bounds do not touch the
                // joint box; Set ignores the links that are already there.
                foreach (DiagramLink selectLink in links)
                {
                    linkSet.Add(selectLink);
                }
            }
            else
            {
                linkSet = new Set<DiagramLink>(diagram.Links);
            }

            List<List<LinkSegment>> primLinks = new List<List<LinkSegment>>();
            // When the collection is empty, adjustLinks is null and every link found is written
            // back, just as with a null collection.
            Set<DiagramLink> adjustLinks = links != null && links.Count > 0 ? new Set<DiagramLink>(links) : null;
            Dictionary<DiagramLink, List<LinkSegment>> adjustedLinkSegments = new Dictionary<DiagramLink, List<LinkSegment>>();
            foreach (DiagramLink link in linkSet)
            {
                var linkSegments = CreateSegments(link);
                if (linkSegments != null)
                {
                    primLinks.Add(linkSegments);

                    // links is never null here when adjustLinks is non-null, so only the selected
                    // links receive new control points; neighbours are moved in the model alone.
                    if (adjustLinks == null || links.Contains(link))
                    {
                        adjustedLinkSegments[link] = linkSegments;
                    }
                }
            }
            // Horizontal segments are spread first, then vertical ones; the vertical pass sees the
            // Offsets that the first pass changed.
            SpreadParallelSegments(primLinks, true);
            SpreadParallelSegments(primLinks, false);

            foreach (KeyValuePair<DiagramLink, List<LinkSegment>> item in adjustedLinkSegments)
            {
                DiagramLink link = item.Key;
                List<LinkSegment> lineSegments = item.Value;
                // Links with no moved segment keep their control points, so untouched links are
                // not rebuilt.
                if (HasMovedSegments(lineSegments))
                {
                    // If we are here, then some link has been adjusted.
                    PointCollection points = BuildPoints(link.StartPoint, link.EndPoint, lineSegments);
                    ApplyControlPoints(link, points);
                }
            }
        }

        /// <summary>
        /// Add a newly created link to the layout.
        /// </summary>
        internal void RerouteSingleLink(DiagramLink link)
		{
			// We want link segments so that we can set other link's control points precisely.
			// We only want to layout polyline or cascading links.
			List<LinkSegment> lineSegments = CreateSegments(link);

            // A spline or bezier link gives no segments and is left as it is.
            if (lineSegments == null)
            {
                return;
            }

            // Create link's bounds as rectangle.
            Rect linkRect = link.GetBounds();
            // Only links whose bounds intersect the new link's bounds are treated as its
            // neighbours; the new link is left out of its own set.
            Set<DiagramLink> intersectLinkSet = new Set<DiagramLink>();

            // Next we want to find every other diagram link,
            // which intersects linkRect.
            foreach (DiagramLink existingLink in diagram.Links)
            {
                if (existingLink != link && linkRect.IntersectsWith(existingLink.GetBounds()))
                {
                    intersectLinkSet.Add(existingLink);
                }
            }

            // When nothing overlaps the new link's bounds there are no lanes to avoid.
            if (intersectLinkSet.Count == 0)
            {
                // No other link intersects link's bounds, so we have nothing to do.
                return;
            }

            // Collect the segments of the intersecting links; the new link's segments are placed among them.
            List<List<LinkSegment>> otherLinks = new List<List<LinkSegment>>();
            foreach (DiagramLink intersectLink in intersectLinkSet)
            {
                var otherLinkSegments = CreateSegments(intersectLink);
                if (otherLinkSegments != null)
                {
                    otherLinks.Add(otherLinkSegments);
                }
            }
            // All the neighbours were splines or beziers, so there is nothing to place the link
            // among.
            if (otherLinks.Count == 0)
			{
                // We have no link to layout.
                return;
            }

            // Only the new link's segments are moved; the other links' segments are read and never
            // written back.
            RerouteSegments(lineSegments, otherLinks, true);
            RerouteSegments(lineSegments, otherLinks, false);

            // Now we have link's adjusted segments.
            // Modify link's control points properly and return.
            if (HasMovedSegments(lineSegments))
            {
                // If we are here, then some link has been adjusted.
                PointCollection points = BuildPoints(link.StartPoint, link.EndPoint, lineSegments);
                ApplyControlPoints(link, points);
            }
        }

        /// <summary>
        /// Set new link's control points.
        /// </summary>
        private static void ApplyControlPoints(DiagramLink link, PointCollection points)
        {
            // The copy is changed and handed over, so the caller's collection is left untouched.
            PointCollection newPoints = points.Clone();
            if (link.Shape == LinkShape.Cascading)
            {
                // A two-point cascading route gets its end point twice, which gives it the three
                // points the shape set below is handed.
                if (points.Count == 2)
                {
                    newPoints.Add(newPoints[newPoints.Count - 1]);
                }
            }
            if (link.Shape == LinkShape.Bezier)
            {
                // Bezier points are passed through EnsureBezierPoints before they are applied.
                newPoints = InternalUtils.EnsureBezierPoints(newPoints);
            }
            link.ReplaceShapeAndPoints(link.Shape, newPoints);
        }

        /// <summary>
        /// Return true if some line has been adjusted in the provided collection.
        /// </summary>
        private bool HasMovedSegments(List<LinkSegment> linkSegments)
        {
            foreach (LinkSegment linkSegment in linkSegments)
            {
                if (linkSegment.IsMoved)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Return points, forming link with given start and end points and line segments.
        /// </summary>
        private PointCollection BuildPoints(Point startPoint, Point endPoint, List<LinkSegment> segments)
        {
            // One point per segment start, plus the end point, so n segments give n + 1 points.
            PointCollection result = new PointCollection(0);
            Point currentPoint = startPoint;
            foreach (LinkSegment segment in segments)
            {
                result.Add(currentPoint);
                // Each point comes from the one before it plus the segment's Offset; a changed
                // Offset of a neighbour therefore carries the shift on to the later points.
                currentPoint = segment.AddTo(currentPoint);
            }
            // The real end point is used rather than the sum of the segments, so the link stays
            // attached even if the Offsets drift.
            result.Add(endPoint);

            return result;
        }

		/// <summary>
		/// Constructs list of all line segments from link's polyline or cascading lines. Does not accept bezier and spline lines.
		/// </summary>
        private List<LinkSegment> CreateSegments(DiagramLink link)
        {
            // Curved shapes have no axis-parallel segments to shift, and null tells every caller
            // to skip the link.
            if (link.Shape == LinkShape.Spline || link.Shape == LinkShape.Bezier)
            {
                return null;
            }
            PointCollection points = link.ControlPoints;
            List<LinkSegment> linkSegments = new List<LinkSegment>();
            // n control points give n - 1 segments; a link with fewer than two points gives an
            // empty list and no segments.
            for (int i = 0; i < points.Count - 1; i++)
            {
                // Each segment keeps the list it belongs to and its index, so that moving it can
                // change its neighbours.
                LinkSegment segment = new LinkSegment(linkSegments, i, points[i], points[i + 1]);
                linkSegments.Add(segment);
            }
            return linkSegments;
        }

        /// <summary>
        /// Ensure all segments have positive distance between each other. Performs just one pass through the list.
        /// </summary>
        private void SpreadParallelSegments(List<List<LinkSegment>> linkSegmentsList, bool horizontal)
        {
			// Construct list of all line segments.
			List<LinkSegment> list = new List<LinkSegment>();

            // Segments that are neither horizontal nor vertical join neither pass.
            foreach (List<LinkSegment> linkSegments in linkSegmentsList)
			{
                foreach (LinkSegment linkSegment in linkSegments)
                {
                    // Take only those segments, which are in the provided direction.
                    if (horizontal)
                    {
                        if (linkSegment.IsHorizontal)
                        {
                            list.Add(linkSegment);
                        }
                    }
                    if (!horizontal && linkSegment.IsVertical)
                    {
                        list.Add(linkSegment);
                    }
                }
			}
			// Sort the list so that all horizontal (vertical) segments
			// are encountered in increasing order by y-coordinate (x-coordinate).
			list.Sort(new PositionComparer());
			// Proceed to check every segment.
			List<LinkSegment> properDistLines = new List<LinkSegment>();

            // A group is a run of sorted segments whose positions are closer than minGap, or equal
            // when minGap is not set; each segment is compared with the last one in the group, so
            // a group can chain past minGap in total.
            int count = list.Count;
            for (int i = 0; i <= count; i++)
			{
                // Iterating up to 'i = count' allows a final pass over the last group.
                var segmentItem = i < count ? list[i] : null;

                // Check if we have a new distance group.
                bool newGroup = false;
                // The null item sent after the last segment closes the final group.
                if (segmentItem == null)
                {
                    newGroup = true;
				}
                else if (properDistLines.Count > 0)
                {
                    // If minimal distance between segments is specified, then check if new
                    // segment is outside of the min gap range.
                    if (this.minGap.HasValue)
                    {
                        // Example: with minGap 2, positions 10, 11 and 12.5 form one group; 14.5
                        // opens a new one.
                        if (segmentItem.Position - properDistLines[properDistLines.Count - 1].Position >= minGap.Value)
                        {
                            newGroup = true;
                        }
                    }
                    else
                    {   // Else we have distance of 0, and we compare distances simply by value. 
                        if (segmentItem.Position != properDistLines[properDistLines.Count - 1].Position)
                        {
                            newGroup = true;
                        }
                    }
                }

                if (newGroup)
				{
                    // A single segment in a group has nothing to be spread from.
                    if (properDistLines.Count > 1)
					{
                        // Segments in the same lane only clash if their extents along the axis
                        // overlap, so each overlapping component is spread on its own.
                        var overlapLists = GroupOverlapping(properDistLines);
                        foreach (var overlapList in overlapLists)
                        {
                            if (overlapList.Count >= 2)
                            {
								// Compute what should be distance between segments.
                                double firstDist = overlapList[0].Position;
                                // The sort order depends on which way the segment runs and where
                                // its neighbours turn, so routes that turn the same way are kept
                                // from crossing.
                                overlapList.Sort(new SegmentOrderComparer());
                                double minDist = double.MinValue;
                                double maxDist = double.MaxValue;
                                // With minGap set, the window grows to hold every segment, for
                                // example 4 segments with a gap of 3 give max(10, 12) = 12.
                                double gapDist = this.maxDistance;
                                if (this.minGap.HasValue)
                                {
                                    gapDist = Math.Max(this.maxDistance, overlapList.Count * this.minGap.Value);
                                }

                                // The window is where every segment in the group can move by at
                                // most gapDist: from the highest Position - gapDist to the lowest
                                // Position + gapDist.
                                foreach (var segment in overlapList)
                                {
                                    minDist = Math.Max(minDist, segment.Position - gapDist);
                                    maxDist = Math.Min(maxDist, segment.Position + gapDist);
                                }

                                // Horizontal and vertical segment cannot be both present
                                // in the overlap list. Thus we should be ok here.
                                if (minDist < maxDist)
                                {
                                    double midDist = (minDist + maxDist) / 2;
                                    double minimalGap = this.minGap.HasValue ? this.minGap.Value : (3 * millimeter);
                                    // The total spread is capped by half the window, so the lanes
                                    // can shrink below minimalGap. Example: a window of 8 with 3
                                    // segments and a gap of 3 mm gives min(4, 6 mm).
                                    double placeCount = Math.Min((maxDist - minDist) / 2, (overlapList.Count - 1) * minimalGap);
                                    // Count is at least 2 here, so this never divides by zero.
                                    double gap = placeCount / (overlapList.Count - 1);

                                    // Distance for the first added segment is firstDist if enough space is available.
                                    // Otherwise we use midpoint between minDist and maxDist.
                                    double placeDist = firstDist - placeCount / 2 >= minDist + gap ? firstDist - placeCount / 2 : midDist - placeCount / 2;
                                    foreach (var segment in overlapList)
                                    {
                                        // The shift is worked out before Position changes; the
                                        // segments before and after absorb it so the link stays
                                        // connected.
                                        double shiftDistance = placeDist - segment.Position;
                                        if (segment.Position != placeDist)
                                        {
                                            segment.IsMoved = true;
                                            segment.Position = placeDist;
                                        }
                                        // Only inner segments enter groups (see below), so Index -
                                        // 1 and Index + 1 always exist.
                                        LinkSegment linkSegmentBefore = segment.OwningPath[segment.Index - 1];
                                        LinkSegment linkSegmentAfter = segment.OwningPath[segment.Index + 1];

                                        linkSegmentBefore.Offset += shiftDistance;
                                        linkSegmentAfter.Offset -= shiftDistance;
                                        placeDist += gap;
                                    }
                                }
                            }
                        }
                    }
                    // Cleared only after the group has been handled; the segment that began the
                    // new group is added below.
                    properDistLines.Clear();
				}
				// If we have a new segment from the list, then add it to properDistLines if it is not first or last.
                if (segmentItem != null && segmentItem.Index > 0 && segmentItem.Index < segmentItem.OwningPath.Count - 1)
                {
                    properDistLines.Add(segmentItem);
                }
            }
        }

        /// <summary>
        /// Make possible minimal gaps between all horizontal (vertical) segments, such that they don't overlap with other links' vertical (horizontal) segments.
        /// </summary>
        private void RerouteSegments(List<LinkSegment> segments, List<List<LinkSegment>> allLinkSegments, bool horizontal)
        {
            // Calculate sorted list of all segments in the provided direction.
            List<LinkSegment> vertSegments = new List<LinkSegment>();
            foreach (List<LinkSegment> linkSegments in allLinkSegments)
            {
                foreach (LinkSegment linkSegment in linkSegments)
                {
                    // Take only those segments, which are in the provided direction.
                    if (horizontal)
                    {
                        if (linkSegment.IsHorizontal)
                        {
                            vertSegments.Add(linkSegment);
                        }
                    }
                    if (!horizontal && linkSegment.IsVertical)
                    {
                        vertSegments.Add(linkSegment);
                    }
                }
            }
            // Sort the list so that all horizontal (vertical) segments
            // are encountered in increasing order by y-coordinate (x-coordinate).
            vertSegments.Sort(new PositionComparer());
            // Construct list of lists such that each sublist holds segments
            // lying at about the same position.
            List<LinkSegment> overlapList = new List<LinkSegment>();
            // Maps each lane position to the group of segments lying near it; all segments of a
            // group share one list.
            Dictionary<double, List<LinkSegment>> locationToSegmentMap = new Dictionary<double, List<LinkSegment>>();

            List<List<LinkSegment>> overlapLists = new List<List<LinkSegment>>();

            int count = vertSegments.Count;
            for (int i = 0; i <= count; i++)
            {
                // Iterating up to 'i = count' allows a final pass over the last group.
                var vertSegment = i < count ? vertSegments[i] : null;

                // Check if we have a group of overlapping segments.
                bool newGroup = false;
                // The null item sent after the last segment closes the final group.
                if (vertSegment == null)
                {
                    newGroup = true;
				}
                else if (overlapList.Count > 0)
                {
                    // If minimal distance between segments is specified, then check if new
                    // segment is outside of the min gap range.
                    if (this.minGap.HasValue)
                    {
                        if (vertSegment.Position - overlapList[overlapList.Count - 1].Position >= minGap.Value)
                        {
                            newGroup = true;
                        }
                    }
                    else
                    {   // Else we have distance of 0, and we compare distances simply by value. 
                        if (vertSegment.Position != overlapList[overlapList.Count - 1].Position)
                        {
                            newGroup = true;
                        }
                    }
                }

                if (newGroup)
                {
                    if (overlapList.Count > 0)
                    {
                        overlapLists.Add(overlapList);
                    }
                    overlapList = new List<LinkSegment>();
                }
                // If we have a new segment from the list, then add it to overlapList if it is not first or last
                if (vertSegment != null && vertSegment.Index > 0 && vertSegment.Index < vertSegment.OwningPath.Count - 1)
                {
                    overlapList.Add(vertSegment);
                }
            }
            // Put overlapLists data into the map.
            foreach (List<LinkSegment> item in overlapLists)
            {
                foreach (LinkSegment seg in item)
                {
                    // Equal positions overwrite one another, but they always belong to the same
                    // group, so the value stays the same.
                    locationToSegmentMap[seg.Position] = item;
                }
            }

            // Try to move each inner segment of the link to a position where it does not overlap other segments.
            for (int s = 1; s < segments.Count - 1; s++)
            {
                // Take vertical (horizontal) segment. Offset by one is used to skip first segment from the list.
                LinkSegment vertSegment = segments[s];
                // Ensure we have vertical (horizontal) segment.
                if (horizontal && !vertSegment.IsHorizontal || !horizontal && !vertSegment.IsVertical)
                {
                    continue;
                }
                // Save old distance value.
                double initKoord = vertSegment.Position;

                // Construct list of possible horizontal (vertical) distances for the segment.
                List<double> possibleDistances = new List<double>();
                bool addedRight = false; // A free position has been found at or after the original one.
                bool addedLeft = false;  // A free position has been found before the original one.
                // Gap between parallel segments.
                double epsilon = 3 * millimeter;
                double gapDist = this.maxDistance;
                if (this.minGap.HasValue)
                {
                    epsilon = this.minGap.Value;

                    List<LinkSegment> intersectionList = null;
                    // The search range grows with the size of the lane the segment already sits
                    // in; a free spot counts as a lane of one.
                    foreach (double newDist in locationToSegmentMap.Keys)
                    {
                        if (Math.Abs(newDist - initKoord) < this.minGap.Value - tolerance)
                        {
                            intersectionList = locationToSegmentMap[newDist];
                            break;
                        }
                    }
                    int intersectionListSegmentCount = intersectionList != null ? intersectionList.Count : 1;
                    gapDist = Math.Max(this.maxDistance, intersectionListSegmentCount * this.minGap.Value);
                }

                // Candidates come nearest first, one on each side; once a free spot is found on a
                // side, the farther ones on that side are skipped.
                foreach (double newDist in GetCandidatePositions(initKoord, gapDist, epsilon))
                {
                    if (newDist < initKoord && addedLeft || newDist >= initKoord && addedRight)
                    {
                        continue;
                    }
                    List<LinkSegment> intersectionList = null;
                    
                    // If we provide minimum gap, we have to check all distances in epsilon range to see if
                    // we encounter a segment along the way.
                    if (this.minGap.HasValue)
                    {
                        foreach (double intersectionDist in locationToSegmentMap.Keys)
                        {
                            if (Math.Abs(intersectionDist - newDist) < this.minGap.Value - tolerance)
                            {
                                intersectionList = locationToSegmentMap[intersectionDist];
                                break;
                            }
                        }
                    }
                    else
                    {
                        // With no minGap only an exact position match counts as an occupied lane.
                        locationToSegmentMap.TryGetValue(newDist, out intersectionList);
                    }

                    if (intersectionList == null)
                    {
                        possibleDistances.Add(newDist);
                        if (newDist >= initKoord)
                        {
                            addedRight = true;
                        }
                        if (newDist < initKoord)
                        {
                            addedLeft = true;
                        }
                        continue;
                    }
                    // If possible horizontal (vertical) distance falls at already occupied segment,
                    // then check if the occupying segment intersects with the original one.
                    // If yes, then this distance is not taken into account since link will
                    // still overlap.
                    bool segmentIntersects = false;
                    // A trial move places the segment into the lane to see whether it would
                    // overlap any segment there along the axis; Position is put back right after.
                    intersectionList.Add(vertSegment);
                    vertSegment.Position = newDist;
                    // GroupOverlapping only reads Interval, which comes from the points, so the
                    // trial Position has no effect on the grouping and the test uses the segment's
                    // current extent.
                    List<List<LinkSegment>> segLists = GroupOverlapping(intersectionList);
                    vertSegment.Position = initKoord;
                    foreach (List<LinkSegment> slist in segLists)
                    {
                        if (slist.Contains(vertSegment))
                        {
                            // Alone in its component means no overlap, so the lane can be shared.
                            if (slist.Count <= 1)
                            {
                                break;
                            }
                            segmentIntersects = true;
                            break;
                        }
                    }
                    // The lane list is shared through the map, so the trial segment has to be
                    // taken out again.
                    intersectionList.Remove(vertSegment);

                    if (!segmentIntersects)
                    {
                        possibleDistances.Add(newDist);
                        if (newDist >= initKoord)
                        {
                            addedRight = true;
                        }
                        if (newDist < initKoord)
                        {
                            addedLeft = true;
                        }
                    }
                }

                // Add horizontal (vertical) distance with minimal number of intersections if at least one
                // such vertical (horizontal) distance has been found.
                if (possibleDistances.Count > 0)
                {
                    double minInitKoord = initKoord;
                    int minIntersections = int.MaxValue;
                    foreach (double newDist in possibleDistances)
                    {
                        vertSegment.SetPosition(newDist);
                        int intersections = CountIntersections(vertSegment, locationToSegmentMap, gapDist);
                        if (intersections < minIntersections)
                        {
                            minIntersections = intersections;
                            minInitKoord = newDist;
                        }
                    }
                    vertSegment.SetPosition(minInitKoord);
                    if (minInitKoord != initKoord)
                    {
                        vertSegment.IsMoved = true;
                    }
                }
                else
                {
                    // With no candidate the segment keeps its position and is not marked as moved.
                    vertSegment.Position = initKoord;
                    vertSegment.IsMoved = false;
                }
            }
        }

        /// <summary>
        /// Constructs list of numbers, describing possible distances for the given segment in horizontal (vertical) direction.
        /// </summary>
        private IEnumerable<double> GetCandidatePositions(double center, double maxDist, double epsilon)
        {
            // The current position comes first, so staying put is always tried first.
            yield return center;
            // Example: center 10, epsilon 3, maxDist 10 yields 10, 13, 7, 16, 4, 19, 1. A
            // non-positive epsilon would never end this loop.
            for (double distFromCenter = epsilon; distFromCenter <= maxDist; distFromCenter += epsilon)
            {
                yield return center + distFromCenter;
                yield return center - distFromCenter;
            }
        }

        /// <summary>
        /// Group overlapping segments into separated lists - one per group.
        /// </summary>
        private static List<List<LinkSegment>> GroupOverlapping(List<LinkSegment> intersectionList)
        {
            // Now we want to split our list into groups of segments such that each group intersects itself,
            // but no element from one group intersects element from another group.

            // Build list of linked vertices
            Graph graph = new Graph();
            List<Vertex> vertexList = new List<Vertex>();
            Dictionary<Vertex, LinkSegment> vertD2VertLine = new Dictionary<Vertex, LinkSegment>();

            foreach (LinkSegment segment in intersectionList)
            {
                Vertex vertex = new Vertex();
                vertexList.Add(vertex);
                graph.Vertices.Add(vertex);

                // Build map from vertices to their corresponding lines.
                vertD2VertLine[vertex] = segment;
            }
            // Every pair is tested, which is quadratic in the group size.
            for (int i = 0; i < intersectionList.Count - 1; i++)
            {
                for (int j = i + 1; j < intersectionList.Count; j++)
                {
                    double[] interval1 = intersectionList[i].Interval;
                    double[] interval2 = intersectionList[j].Interval;
                    if (IntervalsOverlap(interval1, interval2))
                    {
                        graph.AddEdge(vertexList[i], vertexList[j]);
                    }
                }
            }

            // Linking works through chains: A and C land in one group when both overlap B, even if
            // they do not overlap each other.
            Graph[] graphList = graph.GetConnectedComponents();
            List<List<LinkSegment>> result = new List<List<LinkSegment>>();
            foreach (Graph graph1 in graphList)
            {
                List<LinkSegment> oneLevelIntersectionList = new List<LinkSegment>();
                foreach (Vertex vertex1 in graph1.Vertices)
                {
                    oneLevelIntersectionList.Add(vertD2VertLine[vertex1]);
                }
                result.Add(oneLevelIntersectionList);
            }
            return result;
        }

        /// <summary>
        /// Return true, if the intervals are non-disjoint.
        /// </summary>
        internal static bool IntervalsOverlap(double[] int1, double[] int2)
		{
			// Intervals are disjoint, iff the left end of one interval
			// is at or behind the right end of the other one.
            if (int1[0] >= int2[1])
            {
                return false;
            }
            if (int2[0] >= int1[1])
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method calculates number of additional intersections along segment line.
        /// </summary>
        private int CountIntersections(LinkSegment segment, Dictionary<double, List<LinkSegment>> map, double maxDist)
        {
            // A segment is counted once even when it shows up under several keys that share the
            // same list.
            int result = 0;
            HashSet<LinkSegment> checkedLines = new HashSet<LinkSegment>();
            foreach (double key in map.Keys)
            {
                // Only lanes within maxDist of the segment's position are checked for crossings.
                if (segment.Position - maxDist <= key && key <= segment.Position + maxDist)
                {
                    foreach (LinkSegment line in map[key])
                    {
                        if (checkedLines.Add(line))
                        {
                            result += CountSegmentIntersections(segment, line);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts how often one segment's neighbours cross the other segment, 0 to 4, and only when
        /// the two overlap along the axis.
        /// </summary>
        private int CountSegmentIntersections(LinkSegment segment1, LinkSegment segment2)
        {
            int intersections = 0;
            if (IntervalsOverlap(segment1.Interval, segment2.Interval))
            {
                // Now we know that lines intersect each other.
                // Next we count how many neighbouring segments of one
                // line cross the other line.
                // A prefix '1' means that this object describes
                // parameters of segment1 or its neighbours.
                bool segment1_isFirst = segment1.Index == 0;
                bool segment1_isLast = segment1.Index == segment1.OwningPath.Count - 1;
                LinkSegment segment1_next = segment1_isFirst ? null : segment1.OwningPath[segment1.Index + 1];
                LinkSegment segment1_prev = segment1_isLast ? null : segment1.OwningPath[segment1.Index - 1];

                // Another prefix, now '2', means the same but for segment2.
                bool segment2_isFirst = segment2.Index == 0;
                bool segment2_isLast = segment2.Index == segment2.OwningPath.Count - 1;
                LinkSegment segment2_next = segment2_isFirst ? null : segment2.OwningPath[segment2.Index + 1];
                LinkSegment segment2_prev = segment2_isLast ? null : segment2.OwningPath[segment2.Index - 1];

                // Intersect returns intersection point, but we don't really need it in this case.
                Point tuple = default(Point);

                // There can be at most 4 intersections.
                if (segment2_prev != null && IxvoTran.Utilities.SegmentIntersect(segment1.StartPoint, segment1.EndPoint, segment2_prev.StartPoint, segment2_prev.EndPoint, ref tuple))
                {
                    intersections++;
                }
                if (segment2_next != null && IxvoTran.Utilities.SegmentIntersect(segment1.StartPoint, segment1.EndPoint, segment2_next.StartPoint, segment2_next.EndPoint, ref tuple))
                {
                    intersections++;
                }
                if (segment1_prev != null && IxvoTran.Utilities.SegmentIntersect(segment2.StartPoint, segment2.EndPoint, segment1_prev.StartPoint, segment1_prev.EndPoint, ref tuple))
                {
                    intersections++;
                }
                if (segment1_next != null && IxvoTran.Utilities.SegmentIntersect(segment2.StartPoint, segment2.EndPoint, segment1_next.StartPoint, segment1_next.EndPoint, ref tuple))
                {
                    intersections++;
                }
            }
            return intersections;
        }

		/// <summary>
		/// Represents segment of diagram link.
		/// </summary>
        public class LinkSegment
        {
            /// <summary>
            /// Both flags are set for a zero-length segment; in that case the vertical values are
            /// written last.
            /// </summary>
            internal bool IsHorizontal;
            internal bool IsVertical;

            /// <summary>
            /// Defines the distance along the X or the Y axis depending on orientation.
            /// </summary>
            internal double Position;
            /// <summary>
            /// Stores the length of the segment along its axis.
            /// </summary>
            internal double Offset;
            internal double DeltaX;
            internal double DeltaY;
            internal Point StartPoint;
            internal Point EndPoint;
            internal List<LinkSegment> OwningPath;
            internal int Index;
            internal bool IsMoved;

            internal LinkSegment(List<LinkSegment> lineSegments, int segmentIndex, Point startPoint, Point endPoint)
            {
                OwningPath = lineSegments;
                Index = segmentIndex;
                StartPoint = startPoint;
                EndPoint = endPoint;

                // A segment that is neither horizontal nor vertical keeps Position and Offset at 0
                // and only uses DeltaX and DeltaY.
                IsHorizontal = Math.Abs(startPoint.Y - endPoint.Y) < tolerance;
                IsVertical = Math.Abs(startPoint.X - endPoint.X) < tolerance;

                if (IsHorizontal)
                {
                    Offset = endPoint.X - startPoint.X;
                    Position = startPoint.Y;
                }
                if (IsVertical)
                {
                    Offset = endPoint.Y - startPoint.Y;
                    Position = startPoint.X;
                }
                DeltaX = endPoint.X - startPoint.X;
                DeltaY = endPoint.Y - startPoint.Y;
            }

            /// <summary>
            /// Return add result. Do not modify this segment.
            /// </summary>
            internal Point AddTo(Point state)
            {
                if (IsHorizontal)
                {
                    state.X += Offset;
                    return state;
                }
                if (IsVertical)
                {
                    state.Y += Offset;
                    return state;
                }
                state.X += DeltaX;
                state.Y += DeltaY;
                return state;
            }

            /// <summary>
            /// Return subtract result. Do not modify this segment.
            /// </summary>
            public Point RetractPoint(Point state)
            {
                if (IsHorizontal)
                {
                    state.X -= Offset;
                    return state;
                }
                if (IsVertical)
                {
                    state.Y -= Offset;
                    return state;
                }
                state.X -= DeltaX;
                state.Y -= DeltaY;
                return state;
            }

            /// <summary>
            /// Returns horizontal (vertical) interval that is covered by segment.
            /// </summary>
            public double[] Interval
            {
                get
                {
                    if (IsHorizontal)
                    {
                        double fixedPoint = this.StartPoint.X;
                        double freePoint = this.EndPoint.X;
                        // The ends are ordered so that index 0 is always the lower end, whichever
                        // way the segment runs.
                        if (!(fixedPoint < freePoint))
                        {
                            return new double[] { freePoint, fixedPoint };
                        }
                        return new double[] { fixedPoint, freePoint };
                    }
                    if (this.IsVertical)
                    {
                        double fixedPoint = this.StartPoint.Y;
                        double freePoint = this.EndPoint.Y;
                        if (!(fixedPoint < freePoint))
                        {
                            return new double[] { freePoint, fixedPoint };
                        }
                        return new double[] { fixedPoint, freePoint };
                    }
                    // A slanted segment gets [0, 0], which overlaps nothing under the strict test.
                    return new double[2];
                }
            }

            /// <summary>
            /// Moves the segment across its own axis and stretches its neighbours so the path stays
            /// connected.
            /// </summary>
            internal void SetPosition(double fixedCoordinate)
            {
                // The shift is taken before Position changes.
                double distShift = fixedCoordinate - this.Position;
                this.Position = fixedCoordinate;
                if (this.IsHorizontal)
                {
                    this.StartPoint.Y = this.Position;
                    this.EndPoint.Y = this.Position;
                }
                if (this.IsVertical)
                {
                    this.StartPoint.X = this.Position;
                    this.EndPoint.X = this.Position;
                }
                // We have to modify sizes and points of all adjacent segments.

                // Modify segment before (prev).
                if (this.Index > 0)
                {
                    var prevSegment = this.OwningPath[this.Index - 1];
                    // The segment before gets longer by the shift and the one after gets shorter,
                    // so every later point keeps its place.
                    prevSegment.Offset += distShift;
                    if (prevSegment.IsHorizontal && this.IsVertical)
                    {
                        prevSegment.EndPoint.X = this.Position;
                    }
                    if (prevSegment.IsVertical && this.IsHorizontal)
                    {
                        prevSegment.EndPoint.Y = this.Position;
                    }
                }
                // Modify segment after (next).
                if (this.Index < this.OwningPath.Count - 1)
                {
                    var nextSegment = this.OwningPath[this.Index + 1];
                    nextSegment.Offset -= distShift;
                    if (nextSegment.IsHorizontal && this.IsVertical)
                    {
                        nextSegment.StartPoint.X = this.Position;
                    }
                    if (nextSegment.IsVertical && this.IsHorizontal)
                    {
                        nextSegment.StartPoint.Y = this.Position;
                    }
                }
            }
        }

        /// <summary>
        /// The diagram whose links are adjusted.
        /// </summary>
        internal Diagram diagram;

        /// <summary>
        /// Minimal gap between parallel segments; null when not specified.
        /// </summary>
        private double? minGap;

        /// <summary>
        /// Defines the distance within which parallel segments are spread.
        /// </summary>
        private double maxDistance = 10.0;

        /// <summary>
        /// Static, so every router writes it; it holds the unit of the router built last.
        /// </summary>
        private static double millimeter = 1d;

        /// <summary>
        /// Used in the LinkSegment constructor, which has no access to a router, and so it is
        /// shared as a static.
        /// </summary>
        private static double tolerance = 0.0001f;

        internal class PositionComparer : IComparer<LinkSegment>
        {
            /// <summary>
            /// Compare along the X or the Y axes depending on orientation.
            /// </summary>
            public int Compare(LinkSegment x, LinkSegment y)
            {
                if (x.Position < y.Position)
                {
                    return -1;
                }
                if (x.Position > y.Position)
                {
                    return 1;
                }
                return 0;
            }
        }

        internal class SegmentOrderComparer : IComparer<LinkSegment>
        {
            /// <summary>
            /// Compare along the X or the Y axes depending on orientation.
            /// </summary>
            public int Compare(LinkSegment seg1, LinkSegment seg2)
            {
                // Equal references compare equal, which List.Sort may need when it compares an
                // item with itself.
                if (seg1 == seg2)
                {
                    return 0;
                }
                int dir1 = Direction(seg1);
                int dir2 = Direction(seg2);

                if (dir1 != dir2)
                {
                    return dir1.CompareTo(dir2);
                }
                double dist1 = Distance(seg1);
                double dist2 = Distance(seg2);

                // Segments that run toward lower coordinates are ordered by their turn position in
                // reverse, so nested routes do not cross.
                if (dir1 == -1 && dist1 != dist2)
                {
                    // Reverse the comparison in this case (neg direction)
                    return -dist1.CompareTo(dist2);
                }
                else if (dir1 == 1 && dist1 != dist2)
                {
                    return dist1.CompareTo(dist2);
                }
                int type1 = Type(seg1);
                int type2 = Type(seg2);

                if (type1 != type2)
                {
                    return type1.CompareTo(type2);
                }
                double old1 = OldCoord(seg1);
                double old2 = OldCoord(seg2);

                // type1 can be 0, which makes every tie equal here.
                return old2.CompareTo(old1) * type1;
            }

            private static int Direction(LinkSegment seg1)
            {
                List<LinkSegment> list = seg1.OwningPath;
                int lastIndex = list.Count - 1;
                int segmentIndex = seg1.Index;
                // Direction reports whether the segment keeps the sign of the segment before it
                // (-1), reverses it (1), or has nothing before it (0).
                if (seg1.Offset >= 0)
                {
                    // POS
                    if (segmentIndex == 0)
                    {
                        return 0;
                    }
                    else if (list[segmentIndex - 1].Offset >= 0)
                    {
                        return -1;
                    }
                    else if (list[segmentIndex - 1].Offset < 0)
                    {
                        return 1;
                    }
                }
                if (seg1.Offset < 0)
                {
                    // NEG
                    if (segmentIndex == lastIndex)
                    {
                        return 0;
                    }
                    else if (list[segmentIndex + 1].Offset < 0)
                    {
                        return -1;
                    }
                    else if (list[segmentIndex + 1].Offset >= 0)
                    {
                        return 1;
                    }
                }
                return 0;
            }

            private static double Distance(LinkSegment line)
            {
                List<LinkSegment> list = line.OwningPath;
                int lastIndex = list.Count - 1;
                int segmentIndex = line.Index;
                if (line.Offset >= 0)
                {
                    // POS
                    if (segmentIndex == 0)
                    {
                        // Segments at the ends of their path sort before all others.
                        return double.MinValue;
                    }
                    else
                    {
                        return list[segmentIndex - 1].Position;
                    }
                }
                else if (line.Offset < 0)
                {
                    // NEG
                    if (segmentIndex == lastIndex)
                    {
                        return double.MinValue;
                    }
                    else
                    {
                        return list[segmentIndex + 1].Position;
                    }
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Like Direction, but it looks at the segment after this one instead of the one
            /// before.
            /// </summary>
            private static int Type(LinkSegment line)
            {
                List<LinkSegment> list = line.OwningPath;
                int lastIndex = list.Count - 1;
                int segmentIndex = line.Index;
                if (line.Offset < 0)
                {
                    // NEG
                    if (segmentIndex == 0)
                    {
                        return 0;
                    }
                    else if (list[segmentIndex - 1].Offset >= 0)
                    {
                        return -1;
                    }
                    else if (list[segmentIndex - 1].Offset < 0)
                    {
                        return 1;
                    }
                }
                if (line.Offset >= 0)
                {
                    // POS
                    if (segmentIndex == lastIndex)
                    {
                        return 0;
                    }
                    else if (list[segmentIndex + 1].Offset < 0)
                    {
                        return -1;
                    }
                    else if (list[segmentIndex + 1].Offset >= 0)
                    {
                        return 1;
                    }
                }
                return 0;
            }

            private static double OldCoord(LinkSegment line)
            {
                List<LinkSegment> list = line.OwningPath;
                int lastIndex = list.Count - 1;
                int segmentIndex = line.Index;
                if (line.Offset < 0)
                {
                    // NEG
                    if (segmentIndex == 0)
                    {
                        // End segments sort last when their old coordinates are compared.
                        return double.MaxValue;
                    }
                    else
                    {
                        return list[segmentIndex - 1].Position;
                    }
                }
                if (line.Offset >= 0)
                {
                    // POS
                    if (segmentIndex == lastIndex)
                    {
                        return double.MaxValue;
                    }
                    else
                    {
                        return list[segmentIndex + 1].Position;
                    }
                }
                return 0;
            }
        }
    }
}
