/*
 * Lays out a diagram and then tidies its link routes. One P overload runs a cascading, grid or
 * graph arrangement. The other clears and rebuilds per-node bound lists in RuntimeData, routes
 * each link, and stretches the layout cells held by the MI object when the diagram outgrew the
 * current area. It then fills linksToRoute with JI entries for the links meeting each cell, spaces
 * those links evenly in shared cells, and swaps crossing links in a few bounded rounds. The
 * routing P must run first on an instance, since it creates the MI object that every other routing
 * pass reads through AddtnlLayoutProperty. The table must also be refilled whenever link points
 * move, so counts and swaps see the current geometry.
 */
using System;
using System.Collections;
using System.Windows;
using IxvoTran.Layout;
using Diag = IxvoTran.Diagramming.Wpf;

namespace A
{
    /// <summary>
    /// Most routing members share linksToRoute and AddtnlLayoutProperty, so running the private
    /// passes in an order other than the routing P uses would let them read a table built for other
    /// point positions.
    /// </summary>
    class EMM
    {
        /// <summary>
        /// When true, the routing P skips the per-link callback and route calculation, and only
        /// filters bounds and reworks the points the links already have.
        /// </summary>
        private bool splitOnly;
        private Random random;
        private MI layoutProperty;
        /// <summary>
        /// Receives each diagram node during the routing P and is passed to the MI constructor.
        /// </summary>
        private EE nodes;
        /// <summary>
        /// Maps a layout cell Rect to an ArrayList of JI entries, one per link with a segment
        /// meeting that cell. Rect is a value type with value-based Equals and GetHashCode, so a
        /// cell taken again from the tensor finds its entry as long as its coordinates have not
        /// changed since the table was filled.
        /// </summary>
        private Hashtable linksToRoute = new Hashtable();

        /// <summary>
        /// Starts with an empty node collection and splitOnly off; layoutProperty stays null until
        /// the routing P runs.
        /// </summary>
        public EMM()
        {
            random = new Random();
            nodes = new EE();
            splitOnly = false;
        }

        // applies the selected layout to the diagram
        public bool P(AE diagram, FMM settings, BaseLayout layout, WW extra, bool flag)
        {
            // Each branch has its own if, but one BaseLayout value matches at most one of them, so
            // zero or one arrangement runs per call.
            if (layout == BaseLayout.Cascading)
            {
                ZV cascadingLayout = new ZV();
                OV cascadingSettings = new OV();
                cascadingSettings.LevelDistance = settings.LayerDistance;
                cascadingSettings.NodeDistance = settings.NodeDistance;

                // The cascading arrangement starts from the first node of the collection; an empty
                // diagram skips it, though its objects are still built.
                if (diagram.Nodes.Count > 0)
                {
                    // Only this root is handed to IM, with the level and node distances copied
                    // from settings.
                    QE root = diagram.Nodes[0];

                    cascadingLayout.IM(root, cascadingSettings);
                }
            }

            if (layout == BaseLayout.Grid)
            {
                RZ gridLayout = new RZ();
                // The grid settings take the grid size and margins from settings, and the random
                // seed is copied so the same FMM passes the same seed to RZ.
                OZ gridSettings = new OZ(1, settings.GridSize, settings.Margins);
                gridSettings.RandomSeed = settings.RandomSeed;

                bool valid = gridLayout.YM(diagram, gridSettings);
            }
            if (layout == BaseLayout.Graph)
            {
                IV graphLayout = new IV();
                // Orientation, layer and node distances and margins go through the NV constructor,
                // while the direction is set afterward as a property.
                NV graphSettings = new NV(settings.GraphOrientation, settings.LayerDistance, settings.NodeDistance, settings.Margins);
                graphSettings.Direction = settings.GraphDirection;
                graphLayout.DM(diagram, graphSettings);
            }

            // Returns true for every layout value, including when no branch ran or the diagram had
            // no nodes.
            return true;
        }

        // applies multiple link routing
        public bool P(AE diagram, FMM settings, BaseLayout layout, bool multiRouted, RoutingOptions routingOptions, UO linkCallback)
        {
            // Keys of the per-node RuntimeData entries this pass handles. Every key in
            // enterExitLayoutData below also appears in this list, so the clearing loop removes
            // them all from each diagram node before they are read again.
            string[] layoutData = { HCM.K(4194), HCM.K(4227), HCM.K(4236), HCM.K(4259), HCM.K(4270), HCM.K(4279), HCM.K(4286), HCM.K(4305), HCM.K(4326), HCM.K(4351) };

            string[] enterExitLayoutData = { HCM.K(4286), HCM.K(4227), HCM.K(4259), HCM.K(4270), HCM.K(4279) };

            // Clearing happens before MI is constructed, so the MI constructor receives nodes
            // without these entries.
            foreach (QE node in diagram.Nodes)
            {
                nodes.Add(node);

                // removes the data left from a previous layout
                for (int i = 0; i < layoutData.Length; i++)
                {
                    node.RuntimeData.Remove(layoutData[i]);
                }
            }

            // The new MI replaces any earlier one. Later helpers read the layout tensor, current
            // area, empty spaces and minimum node distance through AddtnlLayoutProperty, so this
            // assignment must come before them.
            layoutProperty = new MI(nodes, settings.Margins);

            foreach (QE node in nodes)
            {
                // Union of the bound rectangles kept for this node across all keys, without
                // duplicates.
                ArrayList intersectingBoundsOfNode = new ArrayList();

                for (int i = 0; i < enterExitLayoutData.Length; i++)
                {
                    // Only keys present on the node are processed. The stored value is cast to an
                    // ArrayList of Rect and copied, so the edits below work on a separate list.
                    if (node.RuntimeData.Contains(enterExitLayoutData[i]))
                    {
                        ArrayList intersectingBoundsOfScheme = new ArrayList();
                        intersectingBoundsOfScheme.AddRange((ArrayList)node.RuntimeData[enterExitLayoutData[i]]);

                        // Without multi-routing, the stored list is used as it is, and nothing is
                        // filtered or written back under this key.
                        if (multiRouted)
                        {
                            // removes the bounds that no link end lies in
                            bool hadntLinksWithValues = false;
                            // Two lists: end points of links between different nodes, and end
                            // points of self-loops.
                            ArrayList inlinksList = new ArrayList();
                            ArrayList pointsOfInlinksList = new ArrayList();

                            // For incoming links the destination end is measured (false), for
                            // outgoing links the origin end (true). A link without an anchor at
                            // either end is skipped, but it sets hadntLinksWithValues, which later
                            // stops any bound from being removed for this key.
                            foreach (PE link in node.InLinks)
                            {
                                if (!link.OriginAnchored || !link.DestinationAnchored)
                                {
                                    hadntLinksWithValues = true;
                                    continue;
                                }

                                // The point comes from the walk along the link's points in
                                // CalcPointOfLinkEndOnNodeSmaller, which may also rewrite a
                                // two-point link.
                                Point currentPoint = CalcPointOfLinkEndOnNodeSmaller(link, false);

                                if (link.Origin != link.Destination)
                                    inlinksList.Add(currentPoint);
                                else
                                    pointsOfInlinksList.Add(currentPoint);
                            }

                            foreach (PE outLink in node.OutLinks)
                            {
                                if (!outLink.OriginAnchored || !outLink.DestinationAnchored)
                                {
                                    hadntLinksWithValues = true;
                                    continue;
                                }

                                Point currentPoint = CalcPointOfLinkEndOnNodeSmaller(outLink, true);

                                if (outLink.Origin != outLink.Destination)
                                    inlinksList.Add(currentPoint);
                                else
                                    pointsOfInlinksList.Add(currentPoint);
                            }

                            bool existsIntersection = false;
                            bool worked = false;

                            // Removals go to a clone, because an ArrayList cannot be changed while
                            // the foreach below enumerates it.
                            ArrayList newIntersectingBoundsOfScheme = (ArrayList)intersectingBoundsOfScheme.Clone();

                            // When there are only self-loops, their points stand in for the
                            // missing ordinary ones, so bounds are kept where the loops end.
                            if (inlinksList.Count == 0)
                            {
                                // worked marks that the loop points are already being tested as
                                // the main list, so the separate loop-point test is skipped.
                                inlinksList = pointsOfInlinksList;
                                worked = true;
                            }

                            // A bound is kept if FD.J holds for it and any ordinary end point, or,
                            // while worked is false, any loop end point. The loop-point test sits
                            // inside the ordinary-point loop, so it runs only when there is at
                            // least one ordinary point; the swap above covers the case with none.
                            foreach (Rect schemeRect in intersectingBoundsOfScheme)
                            {
                                existsIntersection = false;

                                foreach (Point inlinkPoint in inlinksList)
                                {
                                    if (FD.J(schemeRect, inlinkPoint))
                                    {
                                        existsIntersection = true;
                                        break;
                                    }

                                    if (!worked)
                                    {
                                        foreach (Point loopPoint in pointsOfInlinksList)
                                        {
                                            if (FD.J(schemeRect, loopPoint))
                                            {
                                                existsIntersection = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Bounds are dropped only when every link of the node had both
                                // anchors. Example: a node with no links has two empty point lists
                                // and hadntLinksWithValues false, so every bound fails the test,
                                // all are removed, and the key is deleted from RuntimeData.
                                if (!existsIntersection && !hadntLinksWithValues)
                                    newIntersectingBoundsOfScheme.Remove(schemeRect);
                            }

                            if (newIntersectingBoundsOfScheme.Count == 0)
                            {
                                // An empty result deletes the key instead of storing an empty
                                // list, and the empty local list means nothing is added to the
                                // node union below.
                                node.RuntimeData.Remove(enterExitLayoutData[i]);
                                intersectingBoundsOfScheme = new ArrayList();
                            }
                            else
                            {
                                intersectingBoundsOfScheme = newIntersectingBoundsOfScheme;

                                // A non-empty filtered list is passed to ED.J under the same key.
                                bool removed = ED.J(node, enterExitLayoutData[i], intersectingBoundsOfScheme);
                            }
                        }

                        // When bounds remain, a second ED.J call uses the key formed by putting
                        // HCM.K(4390) in front of the scheme key.
                        if (intersectingBoundsOfScheme.Count > 0)
                            ED.J(node, HCM.K(4390) + enterExitLayoutData[i], intersectingBoundsOfScheme);

                        // ArrayList.Contains compares Rect values, so equal rectangles coming from
                        // several keys appear once in the union.
                        foreach (Rect boundsOfScheme in intersectingBoundsOfScheme)
                        {
                            if (!intersectingBoundsOfNode.Contains(boundsOfScheme))
                                intersectingBoundsOfNode.Add(boundsOfScheme);
                        }
                    }
                }
                // The union goes to ED.J under two keys, and the second call gets a clone, so the
                // two entries do not share one list object.
                if (intersectingBoundsOfNode.Count > 0)
                {
                    bool removed = ED.J(node, HCM.K(4286), intersectingBoundsOfNode);
                    removed = ED.J(node, HCM.K(4194), intersectingBoundsOfNode.Clone());
                }
            }

            // Route calculation runs per link in diagram order, with the callback first, so the
            // callback sees each link before its points are recomputed.
            if (!splitOnly)
            {
                foreach (PE link in diagram.Links)
                {
                    if (linkCallback != null)
                        linkCallback(link);

                    CalculateAvoidingLineRoute(multiRouted, settings.StartOrientation, settings.EndOrientation, routingOptions, link, AddtnlLayoutProperty.AllEmptySpaces);
                }
            }

            // Grows the area to cover both the diagram extent from SM and the current layout area.
            // Example: a current area of (0,0)-(100,100) and an SM rectangle of (-20,0)-(80,120)
            // give (-20,0)-(100,120).
            Rect diagramMods = diagram.SM(true);

            Point minBounds = new Point(
                Math.Min(diagramMods.X, AddtnlLayoutProperty.CurrentArea.X),
                Math.Min(diagramMods.Y, AddtnlLayoutProperty.CurrentArea.Y)
                );

            Point maxBounds = new Point(
                Math.Max(diagramMods.Right, AddtnlLayoutProperty.CurrentArea.Right),
                Math.Max(diagramMods.Bottom, AddtnlLayoutProperty.CurrentArea.Bottom)
                );

            Rect newBounds = FD.U(minBounds, maxBounds);
            // Cells are remapped only when the area changed and still holds the old one. This must
            // come before linksToRoute is filled, because that table is keyed by the cells' Rect
            // values.
            if (newBounds != AddtnlLayoutProperty.CurrentArea && newBounds.Contains(AddtnlLayoutProperty.CurrentArea))
                GroupedCrossingUnificationLayout(newBounds, AddtnlLayoutProperty.CurrentArea);

            // The table is filled from scratch, horizontal cells first and vertical cells second,
            // from the link points as they are after routing.
            linksToRoute = new Hashtable();

            // Both calls add to the same table, so an entry list can be reached from an X cell and
            // from a Y cell.
            ConstructBeforeLayoutHorizontalSpansData(multiRouted, diagram);
            ConstructBeforeLayoutVerticallSpansData(multiRouted, diagram);

            // links distribution according to the layout cells
            TryDistributeHorizontalOnBoundsOnLowCenter(diagram);
            TryDistributeVerticalOnBoundsOnLowCenter(diagram);

            // Distribution moved points, so the table is filled again; the crossing counts and
            // swaps below need to know which links meet each cell after the move.
            linksToRoute = new Hashtable();

            ConstructBeforeLayoutHorizontalSpansData(multiRouted, diagram);
            ConstructBeforeLayoutVerticallSpansData(multiRouted, diagram);

            int knotsNumberVertical;
            int knotsNumberHorizontal;

            CountVerticalCrossings(diagram, out knotsNumberVertical);
            CountHorizontalCrossings(diagram, out knotsNumberHorizontal);

            // Sum of the crossings in both directions before any swap; this is the baseline the
            // loop compares against.
            int springsNumberForResolveKnots = knotsNumberVertical + knotsNumberHorizontal;

            // One round of swaps always runs, even when the baseline is zero and the loop below is
            // skipped.
            ParralelToXAxesUnification(diagram);
            ParralelToYAxesUnification(diagram);

            int iterations = 0;
            // Each round recounts and compares the total with the previous one. A drop triggers
            // another round of swaps, Y then X on odd rounds and X then Y on even ones. An
            // unchanged total triggers one last X-then-Y round and stops, and a rise stops at
            // once. Example: baseline 6 and a recount of 3 swap in Y-X order; a second recount of
            // 3 runs a final X-Y round and exits.
            while (springsNumberForResolveKnots > 0)
            {
                iterations++;

                // The recount uses the table built before the swaps; the swaps move points but do
                // not change which entries are in it.
                CountVerticalCrossings(diagram, out knotsNumberVertical);
                CountHorizontalCrossings(diagram, out knotsNumberHorizontal);

                int linksNumberPreviousIteration = springsNumberForResolveKnots;
                springsNumberForResolveKnots = knotsNumberVertical + knotsNumberHorizontal;

                if (springsNumberForResolveKnots < linksNumberPreviousIteration)
                {
                    if (iterations % 2 != 0)
                    {
                        ParralelToYAxesUnification(diagram);
                        ParralelToXAxesUnification(diagram);
                    }
                    else
                    {
                        ParralelToXAxesUnification(diagram);
                        ParralelToYAxesUnification(diagram);
                    }
                }
                else
                {
                    if (linksNumberPreviousIteration == springsNumberForResolveKnots)
                    {
                        ParralelToXAxesUnification(diagram);
                        ParralelToYAxesUnification(diagram);
                    }
                    break;
                }

                // iterations is raised at the top of the loop, so this cap allows five rounds at
                // most. A recount of zero still gets that round's swaps before the while test ends
                // the loop.
                if (iterations > 4)
                    break;
            }

            // Returns true however many crossings remain.
            return true;
        }

        // finds the first point of the link that lies outside its origin or destination node
        private Point CalcPointOfLinkEndOnNodeSmaller(PE link, bool SmallOut)
        {
            // SmallOut picks the end: true means the origin node and a forward walk from the first
            // point, false means the destination node and a backward walk from the last point.
            QE node;

            if (SmallOut)
                node = link.Origin;
            else
                node = link.Destination;

            BE points = link.Points;

            // A two-point list goes through RD.W and is assigned back to link.Points before the
            // walk, so this lookup can change the link itself.
            if (points.Count == 2)
            {
                RD.W(points);
                link.Points = points;
            }

            if (SmallOut)
            {
                // For each segment, a test point is derived from its start with RD.J, RD.I and
                // RD.K. If the start is inside the node and the test point is outside, the test
                // point is returned; if the start itself is outside, the start is returned. A
                // segment whose start and test point are both inside is passed over.
                for (int i = 0; i < points.Count - 1; i++)
                {
                    Point p0 = points[i];
                    Point p2 = points[i + 1];
                    Point unit = RD.J(p0, p2);

                    double distance = RD.I(p0, unit);

                    Point testPoint = RD.K(p0, p2, distance, SmallOut);

                    if (node.Bounds.Contains(p0) && !node.Bounds.Contains(testPoint))
                    {
                        return testPoint;
                    }

                    if (!node.Bounds.Contains(p0))
                    {
                        return p0;
                    }
                }
            }

            if (!SmallOut)
            {
                // For destination ends the walk goes backward down to the segment from points[1]
                // to points[0]. points[0] is the fallback when nothing matches.
                for (int i = points.Count - 1; i > 0; i--)
                {
                    // Here p0 is the later point of the segment and p2 the earlier one, so the
                    // same tests run from the destination side.
                    Point p0 = points[i];
                    Point p2 = points[i - 1];
                    Point unit = RD.J(p0, p2);

                    double distance = RD.I(p0, unit);
                    Point testPoint = RD.K(p0, p2, distance, SmallOut);

                    if (node.Bounds.Contains(p0) && !node.Bounds.Contains(testPoint))
                    {
                        return testPoint;
                    }

                    if (!node.Bounds.Contains(p0))
                    {
                        return p0;
                    }
                }
            }

            // Reached when no segment qualifies; both ends fall back to the first point.
            return points[0];
        }

        // remaps the layout cells after the bounds have been extended
        private void GroupedCrossingUnificationLayout(Rect newCurrentBoundss, Rect oldCurrentBoundss)
        {
            // Both tensors are updated in place: each Rect in every InfoArrayList is replaced by
            // its remapped value, so later passes and the linksToRoute keys use the stretched
            // cells.
            foreach (ZD info in AddtnlLayoutProperty.LayoutTensor.XInfoTensor)
            {
                for (int i = 0; i < info.InfoArrayList.Count; i++)
                    info.InfoArrayList[i] = RemapInCurrentboundss((Rect)info.InfoArrayList[i], newCurrentBoundss, oldCurrentBoundss);
            }
            foreach (ZD info in AddtnlLayoutProperty.LayoutTensor.YInfoTensor)
            {
                for (int i = 0; i < info.InfoArrayList.Count; i++)
                    info.InfoArrayList[i] = RemapInCurrentboundss((Rect)info.InfoArrayList[i], newCurrentBoundss, oldCurrentBoundss);
            }
        }

        /// <summary>
        /// Stretches a cell whose edge lies within 2 * PD.E of an edge of the old area out to the
        /// matching edge of the new area; edges away from the border stay put. Top is handled
        /// before bottom and left before right, so a cell touching both opposite edges spans the
        /// whole new extent. Example: old (0,0)-(100,100), new (-20,-10)-(120,100), cell X 0, Y 30,
        /// width 10, height 40: the left edge matches, so X becomes -20 and width 10 - (-20) = 30,
        /// while Y and height stay 30 and 40.
        /// </summary>
        private Rect RemapInCurrentboundss(Rect boundss, Rect newCurrentBoundss, Rect oldCurrentBoundss)
        {
            Point minboundss = new Point(boundss.X, boundss.Y);
            Size size = new Size(boundss.Width, boundss.Height);

            if (System.Math.Abs(boundss.Y - oldCurrentBoundss.Y) <= 2 * PD.E)
            {
                minboundss.Y = newCurrentBoundss.Y;
                size.Height = boundss.Bottom - minboundss.Y;
            }
            if (System.Math.Abs(boundss.Bottom - oldCurrentBoundss.Bottom) <= 2 * PD.E)
                size.Height = newCurrentBoundss.Bottom - minboundss.Y;

            if (System.Math.Abs(boundss.X - oldCurrentBoundss.X) <= 2 * PD.E)
            {
                minboundss.X = newCurrentBoundss.X;
                size.Width = boundss.Right - minboundss.X;
            }
            if (System.Math.Abs(boundss.Right - oldCurrentBoundss.Right) <= 2 * PD.E)
                size.Width = newCurrentBoundss.Right - minboundss.X;

            return new Rect(minboundss, size);
        }

        /// <summary>
        /// Calls BI.J for the link with Auto at both ends and keeps the result only in a local.
        /// </summary>
        private void ConfirgureMultiplelinksRoutingSeparation(bool multiRouted, PE link)
        {
            bool multiRouteChanged = BI.J(multiRouted, Diag.Orientation.Auto, Diag.Orientation.Auto, link);
        }

        /// <summary>
        /// Routes one link, either through the BI.J path or through Layout.UU, and leaves
        /// options.GridSize as it found it.
        /// </summary>
        private void CalculateAvoidingLineRoute(bool multiRouted, Diag.Orientation startOrientation, Diag.Orientation endOrientation,
            RoutingOptions options, PE link, ArrayList emptyCells)
        {
            double initialIncrement = options.GridSize;
            // The grid shrinks to MinNodeDistance when that is smaller. Example: grid 20 with
            // minimum 8 routes at 8, and grid 5 with minimum 8 stays at 5. The last step puts the
            // original value back.
            double increment = System.Math.Min((double)AddtnlLayoutProperty.MinNodeDistance, initialIncrement);
            options.GridSize = increment;

            if (!BI.J(multiRouted, startOrientation, endOrientation, link))
            {
                // End snapping applies only without multi-routing. Horizontal moves an end to the
                // middle of the left or right side, Vertical to the middle of the top or bottom,
                // and Auto leaves the end alone.
                if (!multiRouted)
                {
                    if (startOrientation == Diag.Orientation.Horizontal)
                        AdjustLinkEndToNodeSide(link, true, true);
                    if (startOrientation == Diag.Orientation.Vertical)
                        AdjustLinkEndToNodeSide(link, false, true);

                    if (endOrientation == Diag.Orientation.Horizontal)
                        AdjustLinkEndToNodeSide(link, true, false);
                    if (endOrientation == Diag.Orientation.Vertical)
                        AdjustLinkEndToNodeSide(link, false, false);
                }

                ArrayList points = new ArrayList();
                points.AddRange(link.Points);
                // Lists of two points or fewer go through RD.W before XSM stores them on the link.
                if (points.Count <= 2)
                    RD.W(points);
                link.XSM(points);

                BE resultPoints = CU.J(link);
                // A null from CU.J calls BI.V with the empty cells as the fallback; otherwise
                // CU.J's points replace the link's points through XSM.
                if (resultPoints == null)
                {
                    ArrayList resultAL = new ArrayList();

                    BI.V(multiRouted, link, emptyCells, out resultAL);
                }
                else
                {
                    ArrayList resultList = new ArrayList();
                    resultList.AddRange(resultPoints);
                    link.XSM(resultList);
                }
            }
            else
                Diag.Layout.Layout.UU(link, true);

            options.GridSize = initialIncrement;
        }

        // spreads the links sharing a horizontal layout cell
        private bool TryDistributeHorizontalOnBoundsOnLowCenter(AE diagram)
        {
            // Half-width of the band a self-loop is squeezed into, as a fraction of the slot step.
            // A band 0.9 step wide leaves a gap of 0.1 step between neighbouring loops.
            const float loopSpread = 0.45f;

            for (int k = 0; k < AddtnlLayoutProperty.LayoutTensor.XInfoTensor.Count; k++)
            {
                // Each element of XInfoTensor is taken as a ZD, and every Rect in its
                // InfoArrayList is looked up in linksToRoute.
                ZD info = AddtnlLayoutProperty.LayoutTensor.XInfoTensor[k] as ZD;

                foreach (Rect infoRect in info.InfoArrayList)
                {
                    ArrayList localList = new ArrayList();

                    if (linksToRoute.Contains(infoRect))
                    {
                        localList = (ArrayList)linksToRoute[infoRect];

                        // Cells with one link are left as they are. With n links, the cell width
                        // is cut into n+1 equal steps and entry j takes the line at X +
                        // (j+1)*step, so the links are evenly spaced with one step of margin at
                        // each side. Example: width 90 and two links give step 30 and lines at
                        // X+30 and X+60.
                        if (localList.Count > 1)
                        {
                            double step = infoRect.Width / (localList.Count + 1);

                            for (int j = 0; j < localList.Count; j++)
                            {
                                JI currentInfo = localList[j] as JI;
                                PE link = currentInfo.J;

                                int startIndex = currentInfo.I;
                                int endIndex = currentInfo.W;

                                // Self-loops flagged O whose V matches one of two keys are scaled
                                // as a whole into the band around their slot, keeping their shape.
                                // A loop with every point at one X is skipped, since scaling would
                                // divide by zero. Example: step 30, j = 0 and loop X from 10 to 50
                                // map to X+16.5 and X+43.5.
                                if (link.Origin == link.Destination && currentInfo.O &&
                                    (currentInfo.V == HCM.K(4279) || currentInfo.V == HCM.K(4377)))
                                {
                                    double minX = double.MaxValue;
                                    double maxX = double.MinValue;

                                    foreach (Point point in link.Points)
                                    {
                                        minX = Math.Min(point.X, minX);
                                        maxX = Math.Max(point.X, maxX);
                                    }
                                    if (minX == maxX)
                                        continue;

                                    double low = infoRect.X + (j + 1) * step - step * loopSpread;
                                    double high = infoRect.X + (j + 1) * step + step * loopSpread;

                                    for (int i = 0; i < link.Points.Count; i++)
                                    {
                                        Point p = link.Points[i];
                                        p.X = low + (high - low) * (p.X - minX) / (maxX - minX);
                                        link.Points[i] = p;
                                    }
                                    // A scaled loop skips the range code below, and every one of
                                    // its points moves, not only those inside the cell.
                                    continue;
                                }

                                if (currentInfo.K == HCM.K(4259))
                                {
                                    for (int i = startIndex; i < endIndex; i++)
                                    {
                                        Point p = link.Points[i];

                                        if (FD.J(infoRect, p))
                                        {
                                            p.X = infoRect.X + (j + 1) * step;
                                            currentInfo.J.Points[i] = p;
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = endIndex - 1; i >= startIndex; i--)
                                    {
                                        Point p = link.Points[i];

                                        if (FD.J(infoRect, p))
                                        {
                                            p.X = infoRect.X + (j + 1) * step;
                                            currentInfo.J.Points[i] = p;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        // spreads the links sharing a vertical layout cell
        private bool TryDistributeVerticalOnBoundsOnLowCenter(AE diagram)
        {
            // Mirrors the horizontal pass on Y, with U and P as the index range, a different pair
            // of V keys for self-loops, and steps cut from the cell height.
            const float loopSpread = 0.45f;

            for (int k = 0; k < AddtnlLayoutProperty.LayoutTensor.YInfoTensor.Count; k++)
            {
                ZD info = AddtnlLayoutProperty.LayoutTensor.YInfoTensor[k] as ZD;

                foreach (Rect infoRect in info.InfoArrayList)
                {
                    ArrayList localList = new ArrayList();

                    if (linksToRoute.Contains(infoRect))
                    {
                        localList = (ArrayList)linksToRoute[infoRect];

                        if (localList.Count > 1)
                        {
                            // Example: height 60 with three links gives step 15 and lines at Y+15,
                            // Y+30 and Y+45.
                            double step = infoRect.Height / (localList.Count + 1);

                            for (int j = 0; j < localList.Count; j++)
                            {
                                JI currentInfo = localList[j] as JI;
                                PE link = currentInfo.J;

                                int startIndex = currentInfo.U;
                                int endIndex = currentInfo.P;

                                // The loop band works as in the horizontal pass, scaled on Y
                                // around the slot at Y + (j+1)*step.
                                if (link.Origin == link.Destination && currentInfo.O &&
                                    (currentInfo.V == HCM.K(4270) || currentInfo.V == HCM.K(4259)))
                                {
                                    double minY = double.MaxValue;
                                    double maxY = double.MinValue;

                                    foreach (Point point in link.Points)
                                    {
                                        minY = Math.Min(point.Y, minY);
                                        maxY = Math.Max(point.Y, maxY);
                                    }
                                    if (minY == maxY)
                                        continue;

                                    double low = infoRect.Y + (j + 1) * step - step * loopSpread;
                                    double high = infoRect.Y + (j + 1) * step + step * loopSpread;

                                    for (int i = 0; i < link.Points.Count; i++)
                                    {
                                        Point p = link.Points[i];
                                        p.Y = low + (high - low) * (p.Y - minY) / (maxY - minY);
                                        link.Points[i] = p;
                                    }
                                    continue;
                                }

                                if (currentInfo.K == HCM.K(4259))
                                {
                                    for (int i = startIndex; i < endIndex; i++)
                                    {
                                        Point p = link.Points[i];

                                        if (FD.J(infoRect, p))
                                        {
                                            p.Y = infoRect.Y + (j + 1) * step;
                                            currentInfo.J.Points[i] = p;
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = endIndex - 1; i >= startIndex; i--)
                                    {
                                        Point p = link.Points[i];

                                        if (FD.J(infoRect, p))
                                        {
                                            p.Y = infoRect.Y + (j + 1) * step;
                                            currentInfo.J.Points[i] = p;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        // counts the crossings of links sharing a horizontal layout cell
        private void CountHorizontalCrossings(AE diagram, out int numberOfCrossings)
        {
            numberOfCrossings = 0;

            // Counts, per horizontal cell, how many entries are dropped before no remaining entry
            // meets another link's segment, one per drop. Cells are counted apart, so a pair of
            // links meeting in two cells adds two.
            for (int h = 0; h < AddtnlLayoutProperty.LayoutTensor.XInfoTensor.Count; h++)
            {
                ZD info = AddtnlLayoutProperty.LayoutTensor.XInfoTensor[h] as ZD;

                foreach (Rect infoRect in info.InfoArrayList)
                {
                    ArrayList localList = new ArrayList();

                    if (linksToRoute.Contains(infoRect))
                    {
                        // Entries are copied into a local list, so removals here leave
                        // linksToRoute unchanged.
                        localList.AddRange((ArrayList)linksToRoute[infoRect]);

                        if (localList.Count > 1)
                        {
                            int i = 0;
                            while (i < localList.Count)
                            {
                                JI currentInfo = localList[i] as JI;
                                PE link = currentInfo.J;

                                for (int j = 0; j < localList.Count; j++)
                                {
                                    JI currentInfo2 = localList[j] as JI;
                                    PE link2 = currentInfo2.J;

                                    // link2 != link also passes over other entries for the same
                                    // link, so a link is never tested against itself.
                                    if (j != i && link2 != link)
                                    {
                                        for (int k = 0; k < link2.Points.Count - 1; k++)
                                        {
                                            Point p0 = link2.Points[k];
                                            Point p1 = link2.Points[k + 1];

                                            // Each segment of the other link becomes a rectangle
                                            // whose sides are at least PD.E, so an axis-parallel
                                            // segment still gives a rectangle with nonzero width
                                            // and height.
                                            Rect r = new Rect(Math.Min(p0.X, p1.X), Math.Min(p0.Y, p1.Y),
                                                Math.Max(Math.Abs(p1.X - p0.X), PD.E), Math.Max(Math.Abs(p1.Y - p0.Y), PD.E));

                                            // Because both sides are floored at PD.E, this skips
                                            // only segments whose two extents are both within
                                            // PD.E, that is, near-zero-length ones.
                                            if (r.Height > PD.E || r.Width > PD.E)
                                            {
                                                // On a hit the current entry is counted and dropped;
                                                // i becomes -1 so the scan restarts at 0 after the
                                                // increment, and j is set past the end so the for
                                                // loop ends after the break. Example: with A, B and
                                                // C where only A meets B, A is dropped for a count
                                                // of 1, and the restart adds more only if B and C
                                                // meet.
                                                if (link.QYM(r))
                                                {
                                                    numberOfCrossings++;
                                                    localList.Remove(currentInfo);
                                                    i = -1;
                                                    j = localList.Count;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                i++;
                            }
                        }
                    }
                }
            }
        }

        // counts the crossings of links sharing a vertical layout cell
        private void CountVerticalCrossings(AE diagram, out int numberOfCrossings)
        {
            // Same counting over the vertical cells; on a hit the steps come in a different order
            // but have the same effect.
            numberOfCrossings = 0;

            for (int h = 0; h < AddtnlLayoutProperty.LayoutTensor.YInfoTensor.Count; h++)
            {
                ZD info = AddtnlLayoutProperty.LayoutTensor.YInfoTensor[h] as ZD;

                foreach (Rect infoRect in info.InfoArrayList)
                {
                    ArrayList localList = new ArrayList();

                    if (linksToRoute.Contains(infoRect))
                    {
                        localList.AddRange((ArrayList)linksToRoute[infoRect]);

                        if (localList.Count > 1)
                        {
                            int i = 0;
                            while (i < localList.Count)
                            {
                                JI currentInfo = localList[i] as JI;
                                PE link = currentInfo.J;

                                for (int j = 0; j < localList.Count; j++)
                                {
                                    JI currentInfo2 = localList[j] as JI;
                                    PE link2 = currentInfo2.J;

                                    if (j != i && link2 != link)
                                    {
                                        for (int k = 0; k < link2.Points.Count - 1; k++)
                                        {
                                            Point p0 = link2.Points[k];
                                            Point p1 = link2.Points[k + 1];

                                            Rect r = new Rect(Math.Min(p0.X, p1.X), Math.Min(p0.Y, p1.Y),
                                                Math.Max(Math.Abs(p1.X - p0.X), PD.E), Math.Max(Math.Abs(p1.Y - p0.Y), PD.E));

                                            if (r.Width > PD.E || r.Height > PD.E)
                                            {
                                                if (link.QYM(r))
                                                {
                                                    localList.Remove(currentInfo);
                                                    i = -1;
                                                    numberOfCrossings++;
                                                    j = localList.Count;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                i++;
                            }
                        }
                    }
                }
            }
        }

        // swaps the positions of crossing links in the horizontal layout cells
        private void ParralelToXAxesUnification(AE diagram)
        {
            for (int h = 0; h < AddtnlLayoutProperty.LayoutTensor.XInfoTensor.Count; h++)
            {
                ZD info = AddtnlLayoutProperty.LayoutTensor.XInfoTensor[h] as ZD;

                foreach (Rect infoRect in info.InfoArrayList)
                {
                    ArrayList localList = new ArrayList();

                    if (linksToRoute.Contains(infoRect))
                    {
                        localList.AddRange((ArrayList)linksToRoute[infoRect]);

                        if (localList.Count > 1)
                        {
                            // distance holds the current entry's YM value for the cell and is
                            // updated after each swap, so when the entry meets several others,
                            // each later swap hands out the value it received last.
                            double distance = 0;
                            double distance2 = 0;
                            bool split = false;

                            int i = 0;
                            while (i < localList.Count)
                            {
                                JI currentInfo = localList[i] as JI;
                                PE link = currentInfo.J;

                                distance = currentInfo.YM(infoRect, HCM.K(4374));
                                split = false;

                                for (int j = 0; j < localList.Count; j++)
                                {
                                    JI currentInfo2 = localList[j] as JI;
                                    PE link2 = currentInfo2.J;

                                    if (j != i && link2 != link)
                                    {
                                        for (int k = 0; k < link2.Points.Count - 1; k++)
                                        {
                                            Point p0 = link2.Points[k];
                                            Point p1 = link2.Points[k + 1];

                                            // Unlike the counting passes, segments go through FD.U
                                            // here, and the PD.E test below is applied to that
                                            // result.
                                            Rect r = FD.U(p0, p1);

                                            if (r.Height > PD.E || r.Width > PD.E)
                                            {
                                                if (link.QYM(r))
                                                {
                                                    distance2 = currentInfo2.YM(infoRect, HCM.K(4374));

                                                    // Swaps only when the two values differ by at least
                                                    // 1. HorizontalSplit moves the current entry to the
                                                    // other's value and the other to the current one;
                                                    // example: values 30 and 60 become 60 and 30.
                                                    if (distance2 != distance && System.Math.Abs(distance2 - distance) >= 1)
                                                    {
                                                        HorizontalSplit(infoRect, currentInfo, distance2);
                                                        HorizontalSplit(infoRect, currentInfo2, distance);
                                                        distance = distance2;
                                                        split = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // An entry that swapped is removed from the local copy and the
                                // scan restarts. Each restart removes one entry, so the number of
                                // restarts is bounded by the number of entries.
                                if (split)
                                {
                                    localList.Remove(currentInfo);
                                    i = -1;
                                }
                                i++;
                            }
                        }
                    }
                }
            }
        }

        // swaps the positions of crossing links in the vertical layout cells
        private void ParralelToYAxesUnification(AE diagram)
        {
            for (int h = 0; h < AddtnlLayoutProperty.LayoutTensor.YInfoTensor.Count; h++)
            {
                ZD info = AddtnlLayoutProperty.LayoutTensor.YInfoTensor[h] as ZD;

                foreach (Rect infoRect in info.InfoArrayList)
                {
                    ArrayList localList = new ArrayList();

                    if (linksToRoute.Contains(infoRect))
                    {
                        localList.AddRange((ArrayList)linksToRoute[infoRect]);

                        if (localList.Count > 1)
                        {
                            double distance = 0;
                            double distance2 = 0;
                            bool split = false;

                            int i = 0;
                            while (i < localList.Count)
                            {
                                JI currentInfo = localList[i] as JI;
                                PE link = currentInfo.J;

                                // Same swapping on the vertical cells, using YM with a different
                                // key and VerticalSplit.
                                distance = currentInfo.YM(infoRect, HCM.K(11193));
                                split = false;

                                for (int j = 0; j < localList.Count; j++)
                                {
                                    JI currentInfo2 = localList[j] as JI;
                                    PE link2 = currentInfo2.J;

                                    if (j != i && link2 != link)
                                    {
                                        for (int k = 0; k < link2.Points.Count - 1; k++)
                                        {
                                            Point p0 = link2.Points[k];
                                            Point p1 = link2.Points[k + 1];

                                            Rect r = FD.U(p0, p1);

                                            if (r.Height > PD.E || r.Width > PD.E)
                                            {
                                                if (link.QYM(r))
                                                {
                                                    distance2 = currentInfo2.YM(infoRect, HCM.K(11193));

                                                    // Here any difference in the two values causes a
                                                    // swap.
                                                    if (distance2 != distance)
                                                    {
                                                        VerticalSplit(infoRect, currentInfo, distance2);
                                                        VerticalSplit(infoRect, currentInfo2, distance);
                                                        distance = distance2;
                                                        split = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                if (split)
                                {
                                    localList.Remove(currentInfo);
                                    i = -1;
                                }
                                i++;
                            }
                        }
                    }
                }
            }
        }

        // moves the link points inside the bounds to the specified X coordinate
        private bool HorizontalSplit(Rect currentboundss, JI info, double distance)
        {
            // Entries with O set are left alone and report false.
            if (info.O)
                return false;

            int startIndex = info.I;
            int endIndex = info.W;
            bool changed = false;

            // The key in K chooses the walk: forward from I, or backward from W - 1.
            if (info.K == HCM.K(4259))
            {
                for (int i = startIndex; i < endIndex; i++)
                {
                    Point point = info.J.Points[i];
                    double x = point.X;

                    if (FD.J(currentboundss, point))
                    {
                        // The later points of the run that have the same X as the first matched
                        // point are moved as well. This keeps a straight vertical run straight
                        // after it is moved.
                        for (int j = i; j < endIndex; j++)
                        {
                            point = info.J.Points[j];
                            if (x == point.X)
                            {
                                point.X = distance;
                                info.J.Points[j] = point;
                                changed = true;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // The backward walk runs the other way: from the matched point toward I, it moves
                // the run of points sharing the matched X and stops at the first one that differs.
                // Example: X values 25, 10, 10 with the last point in the cell and distance 40
                // become 25, 40, 40.
                for (int i = endIndex - 1; i >= startIndex; i--)
                {
                    Point point = info.J.Points[i];
                    double x = point.X;

                    if (FD.J(currentboundss, point))
                    {
                        for (int j = i; j >= startIndex; j--)
                        {
                            point = info.J.Points[j];
                            if (x == point.X)
                            {
                                point.X = distance;
                                info.J.Points[j] = point;
                                changed = true;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // True when at least one point was set.
            return changed;
        }

        // moves the link points inside the bounds to the specified Y coordinate
        private bool VerticalSplit(Rect currentbounds, JI info, double distance)
        {
            // Same entry rules as HorizontalSplit, but on Y with U and P as the range.
            if (info.O)
                return false;

            int startIndex = info.U;
            int endIndex = info.P;
            bool changed = false;

            if (info.K == HCM.K(4259))
            {
                for (int i = startIndex; i < endIndex; i++)
                {
                    Point point = info.J.Points[i];
                    double y = point.Y;

                    if (FD.J(currentbounds, point))
                    {
                        // Points from the match to the end of the range whose Y equals the matched
                        // Y are set to distance.
                        for (int j = i; j < endIndex; j++)
                        {
                            point = info.J.Points[j];
                            if (y == point.Y)
                            {
                                point.Y = distance;
                                info.J.Points[j] = point;
                                changed = true;
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = endIndex - 1; i >= startIndex; i--)
                {
                    Point point = info.J.Points[i];
                    double y = point.Y;

                    if (FD.J(currentbounds, point))
                    {
                        for (int j = i; j >= startIndex; j--)
                        {
                            point = info.J.Points[j];
                            if (y == point.Y)
                            {
                                point.Y = distance;
                                info.J.Points[j] = point;
                                changed = true;
                            }
                        }
                    }
                }
            }

            return changed;
        }

        // collects the links passing through each horizontal layout cell
        private void ConstructBeforeLayoutHorizontalSpansData(bool multiRouted, AE diagram)
        {
            foreach (ZD info in AddtnlLayoutProperty.LayoutTensor.XInfoTensor)
            {
                foreach (Rect infoRect in info.InfoArrayList)
                {
                    foreach (PE link in diagram.Links)
                    {
                        // With multi-routing, the first and last segments are left out. Example:
                        // five points give segments 0-1 to 3-4 normally, but only 1-2 and 2-3 when
                        // multi-routed.
                        int startIndex = 0;
                        int endIndex = link.Points.Count - 1;
                        if (multiRouted)
                        {
                            startIndex++;
                            endIndex--;
                        }

                        for (int i = startIndex; i < endIndex; i++)
                        {
                            Point p0 = link.Points[i];
                            Point p1 = link.Points[i + 1];
                            Rect r = FD.U(p0, p1);

                            // Segments of near-zero length in both directions are ignored.
                            if (r.Width <= PD.E && r.Height <= PD.E)
                                continue;

                            // Only the first segment meeting the cell counts, because of the break
                            // below, so each link gets at most one entry per cell from this pass.
                            if (FD.I(infoRect, r))
                            {
                                string direction;
                                // The key depends on the Y order of the segment's two points;
                                // equal Y falls with p0.Y < p1.Y.
                                if (p0.Y <= p1.Y)
                                    direction = HCM.K(4259);
                                else
                                    direction = HCM.K(41372);

                                JI linkInfo = new JI(link, direction);
                                if (multiRouted)
                                {
                                    int count = link.Points.Count;
                                    if (link.Points[0].Y != link.Points[1].Y && count > 2)
                                        linkInfo.I = 2;
                                    if (link.Points[count - 1].Y != link.Points[count - 2].Y && count > 2)
                                        linkInfo.W = count - 2;
                                }

                                // The entry goes to QI.U with the cell Rect and linksToRoute; the
                                // other passes read the table back as an ArrayList of JI per cell.
                                QI.U(linksToRoute, infoRect, linkInfo);
                                break;
                            }
                        }
                    }
                }
            }
        }

        // collects the links passing through each vertical layout cell
        private void ConstructBeforeLayoutVerticallSpansData(bool multiRouted, AE diagram)
        {
            foreach (ZD info in AddtnlLayoutProperty.LayoutTensor.YInfoTensor)
            {
                foreach (Rect infoRect in info.InfoArrayList)
                {
                    foreach (PE link in diagram.Links)
                    {
                        int startIndex = 0;
                        int endIndex = link.Points.Count - 1;
                        if (multiRouted)
                        {
                            startIndex++;
                            endIndex--;
                        }

                        for (int i = startIndex; i < endIndex; i++)
                        {
                            Point p0 = link.Points[i];
                            Point p1 = link.Points[i + 1];
                            Rect r = FD.U(p0, p1);

                            if (r.Width <= PD.E && r.Height <= PD.E)
                                continue;

                            if (FD.I(infoRect, r))
                            {
                                string direction;
                                if (p0.X <= p1.X)
                                    direction = HCM.K(4259);
                                else
                                    direction = HCM.K(41372);

                                JI linkInfo = new JI(link, direction);
                                if (multiRouted)
                                {
                                    int count = link.Points.Count;
                                    if (link.Points[0].X != link.Points[1].X && count > 2)
                                        linkInfo.U = 2;
                                    if (link.Points[count - 1].X != link.Points[count - 2].X && count > 2)
                                        linkInfo.P = count - 2;
                                }

                                QI.U(linksToRoute, infoRect, linkInfo);
                                break;
                            }
                        }
                    }
                }
            }
        }

        // moves the link end to the nearer side of its node
        private void AdjustLinkEndToNodeSide(PE link, bool horizontal, bool atStart)
        {
            QE node;
            Point otherEnd;

            // The opposite end of the link is the reference point: the last point when adjusting
            // the start, the first when adjusting the end.
            if (atStart)
            {
                node = link.Origin;
                otherEnd = link.Points[link.Points.Count - 1];
            }
            else
            {
                node = link.Destination;
                otherEnd = link.Points[0];
            }

            Point side1;
            Point side2;

            // The candidates are the middles of two opposite sides: left and right for horizontal,
            // bottom and top for vertical.
            if (horizontal)
            {
                side1 = new Point(node.Bounds.Left, node.Center.Y);
                side2 = new Point(node.Bounds.Right, node.Center.Y);
            }
            else
            {
                side1 = new Point(node.Center.X, node.Bounds.Bottom);
                side2 = new Point(node.Center.X, node.Bounds.Top);
            }

            // The side with the smaller RD.I value against the reference point wins; a tie goes to
            // side2, the right or top side.
            if (RD.I(otherEnd, side1) < RD.I(otherEnd, side2))
            {
                SetLinkEnd(side1, link, atStart);
                return;
            }

            SetLinkEnd(side2, link, atStart);
        }

        /// <summary>
        /// Replaces the first point for the start or the last point for the end. Other points stay
        /// where they are, so the segment next to the moved end may no longer be axis-parallel.
        /// </summary>
        private void SetLinkEnd(Point point, PE link, bool atStart)
        {
            if (atStart)
            {
                link.Points[0] = point;
                return;
            }

            link.Points[link.Points.Count - 1] = point;
        }

        /// <summary>
        /// Gives the other passes the MI built by the routing P. It is null until that P has run,
        /// and a value set from outside is replaced by the next routing call.
        /// </summary>
        internal MI AddtnlLayoutProperty
        {
            get { return layoutProperty; }
            set { layoutProperty = value; }
        }

        /// <summary>
        /// Read by the routing P to decide whether the callback and route calculation for each link
        /// are skipped.
        /// </summary>
        internal bool SplitOnly
        {
            get { return splitOnly; }
            set { splitOnly = value; }
        }
    }
}
