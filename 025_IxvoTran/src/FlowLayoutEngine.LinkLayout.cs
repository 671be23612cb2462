/*
 * Routes every link of the diagram graph, then fans link ends out along the sides of each
 * collected node; a nested lane arranger pushes overlapping nodes in a lane apart. LayoutLinks
 * looks up layout rules for each end of a link and lets a LinkRouter3 apply them, or routes the
 * link on its own, then reports progress and finally calls OrderLaneLinks. OrderLaneLinks sorts
 * each node's links into in, out, shared and excluded lists. CollectLinksByDirection takes off the
 * links that end on one side, SpreadLinksAroundNode interleaves them, and the PlaceLinksAlong
 * methods straighten the last segment at a computed coordinate and hand the new route back to the
 * router. FlowLaneArranger keeps a NodeAligner of node clusters and offers a repeated
 * overlap-driven spacing pass, a single spacing pass and per-lane grouping of nodes.
 */
using System;
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

internal partial class FlowLayoutEngine
{
    /// <summary>
    /// Each link with a LogicID trait gets an origin-side rule and a destination-side rule from the
    /// options' rule set. If router.TryApplyRules returns false, or the link has no LogicID at all,
    /// the link is routed alone through ApplyLinkRouting as a one-element GroupList. The reroute
    /// flag only reaches ApplyLinkRouting. Endpoint spreading in OrderLaneLinks runs once, after
    /// every link is handled.
    /// </summary>
    private void LayoutLinks(bool reroute)
    {
        // The router is built over the same graph, excluded id and orientation the engine holds,
        // and its node graph is published through TensorGraph.
        LinkRouter3 router = new LinkRouter3(iGraph, excludedLogicId, orientation);
        TensorGraph = router.NodeGraph;
        // The router works from the options' flow rules; one more rule, named by resource string
        // 17637 with the flag false, is added before any link is looked up.
        router.Rules = layoutOptions.FlowLayoutRules;
        router.Rules.AddLayoutRule(ResourceStrings.GetString(17637), false);
        // ruleKey, directionKey and targetKey are reused for both ends of every link and are
        // rebuilt before each lookup, so no key carries over from one link or end to the next.
        object ruleKey;
        object directionKey = null;
        object targetKey = null;
        // The steps not yet used are shared evenly across the links. With progressTotal 100,
        // currentStep 40 and 120 links, step is 0.5, so currentStep moves by one every second
        // link. With no links the quotient is computed but never used, since the loop body does
        // not run.
        int remaining = progressTotal - currentStep;
        int increment = 0;
        double step = (double)remaining / iGraph.Links.Count;
        double progress = 0;
        foreach (IDiagramLink link in iGraph.Links)
        {
            object logicId;
            // The link's own LogicID trait, stored both in the lookupResult field and in logicId,
            // decides whether rules are consulted; links without it skip straight to single-link
            // routing.
            lookupResult = logicId = link.Traits[FlowLayoutTraits.LogicID];
            if (logicId != null)
            {
                // linkId is the second part of every rule key built for either end of this link.
                string linkId = lookupResult.ToString();
                // Both rules go to TryApplyRules even when an end has no LogicID; that end's rule
                // then stays null.
                object originRule = null;
                object destinationRule = null;

                // Origin side: keys grow from origin id plus link id, to that plus an in or out
                // marker, to that plus the destination id. Lookup runs from the most specific key
                // down and stops at the first hit.
                lookupResult = logicId = link.Origin.Traits[FlowLayoutTraits.LogicID];
                if (logicId != null)
                {
                    string originId = lookupResult.ToString();
                    // An empty destinationId marks a destination without a LogicID; targetKey then
                    // stays null and the most specific lookup is skipped.
                    string destinationId = "";
                    if ((lookupResult = link.Destination.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        destinationId = lookupResult.ToString();
                    }

                    ruleKey = layoutOptions.FlowLayoutRules.BuildKey(originId, linkId);
                    // The InLink marker is chosen only when the origin's InLinks list contains
                    // this link; otherwise the OutLink marker is used.
                    if (link.Origin.InLinks.Contains(link))
                    {
                        directionKey = layoutOptions.FlowLayoutRules.BuildKey(ruleKey, FlowLayoutTraits.InLink);
                    }
                    else
                    {
                        directionKey = layoutOptions.FlowLayoutRules.BuildKey(ruleKey, FlowLayoutTraits.OutLink);
                    }

                    // targetKey is cleared first so a key built for an earlier link or the other
                    // end is never reused.
                    targetKey = null;
                    if (destinationId != "")
                    {
                        targetKey = layoutOptions.FlowLayoutRules.BuildKey(directionKey, destinationId);
                    }

                    // The short-circuit keeps GetLayoutRule from being called with a null
                    // targetKey. If no key matches, originRule holds whatever the last
                    // GetLayoutRule call wrote to it.
                    if (targetKey == null || !layoutOptions.FlowLayoutRules.GetLayoutRule(targetKey, out originRule))
                    {
                        if (!layoutOptions.FlowLayoutRules.GetLayoutRule(directionKey, out originRule))
                        {
                            layoutOptions.FlowLayoutRules.GetLayoutRule(ruleKey, out originRule);
                        }
                    }
                }

                // Destination side mirrors the origin side with the roles swapped: keys start from
                // the destination id and link id, the marker comes from the destination's InLinks,
                // and the origin id is the most specific part.
                lookupResult = logicId = link.Destination.Traits[FlowLayoutTraits.LogicID];
                if (logicId != null)
                {
                    string destinationId = lookupResult.ToString();
                    string originId = "";
                    if ((lookupResult = link.Origin.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        originId = lookupResult.ToString();
                    }

                    ruleKey = layoutOptions.FlowLayoutRules.BuildKey(destinationId, linkId);
                    if (link.Destination.InLinks.Contains(link))
                    {
                        directionKey = layoutOptions.FlowLayoutRules.BuildKey(ruleKey, FlowLayoutTraits.InLink);
                    }
                    else
                    {
                        directionKey = layoutOptions.FlowLayoutRules.BuildKey(ruleKey, FlowLayoutTraits.OutLink);
                    }

                    targetKey = null;
                    // An origin without a LogicID leaves originId empty and skips the most
                    // specific destination key.
                    if (originId != "")
                    {
                        targetKey = layoutOptions.FlowLayoutRules.BuildKey(directionKey, originId);
                    }

                    if (targetKey == null || !layoutOptions.FlowLayoutRules.GetLayoutRule(targetKey, out destinationRule))
                    {
                        if (!layoutOptions.FlowLayoutRules.GetLayoutRule(directionKey, out destinationRule))
                        {
                            layoutOptions.FlowLayoutRules.GetLayoutRule(ruleKey, out destinationRule);
                        }
                    }
                }

                // A false result sends the link to ApplyLinkRouting on its own, the same path
                // taken by links without a LogicID.
                if (!router.TryApplyRules(link, originRule, destinationRule))
                {
                    GroupList single = new GroupList();
                    single.Add(link);
                    ApplyLinkRouting(router, reroute, single);
                }
            }
            else
            {
                GroupList single = new GroupList();
                single.Add(link);
                ApplyLinkRouting(router, reroute, single);
            }

            // Progress keeps the fractional remainder. With step 0.4 the running sum goes 0.4,
            // 0.8, 1.2, so the third link adds 1 to currentStep and carries 0.2 forward. The
            // callback fires only while currentStep does not exceed progressTotal.
            progress += step;
            increment = (int)progress;
            progress -= increment;
            currentStep += increment;
            if (progressCallback != null && currentStep <= progressTotal)
            {
                progressCallback(currentStep, progressTotal);
            }
        }

        // Ends are spread only after every link has been routed, so the side tests read the routed
        // end points.
        OrderLaneLinks();
    }

    /// <summary>
    /// Works node by node over collectedNodes with a new LinkRouter3, separate from the one used in
    /// LayoutLinks. Links without a LogicID trait go into none of the four lists, so their ends are
    /// never moved here.
    /// </summary>
    private void OrderLaneLinks()
    {
        LinkRouter3 router = new LinkRouter3(iGraph, excludedLogicId, orientation);
        foreach (LayoutNode node in collectedNodes)
        {
            // Four buckets: shared links carry the id from resource string 17680, excluded links
            // carry excludedLogicId, and any other id goes to in or out by the list it came from.
            // The shared test comes first, so an id matching both goes to shared.
            ArrayList inLinks = new ArrayList();
            ArrayList outLinks = new ArrayList();
            ArrayList sharedLinks = new ArrayList();
            ArrayList excludedLinks = new ArrayList();
            foreach (IDiagramLink link in node.InLinks)
            {
                if (link.Traits.Contains(FlowLayoutTraits.LogicID))
                {
                    string logicId = link.Traits[FlowLayoutTraits.LogicID].ToString();
                    if (logicId == ResourceStrings.GetString(17680))
                    {
                        sharedLinks.Add(link);
                    }
                    else if (logicId == excludedLogicId)
                    {
                        excludedLinks.Add(link);
                    }
                    else
                    {
                        inLinks.Add(link);
                    }
                }
            }

            foreach (IDiagramLink link in node.OutLinks)
            {
                if (link.Traits.Contains(FlowLayoutTraits.LogicID))
                {
                    string logicId = link.Traits[FlowLayoutTraits.LogicID].ToString();
                    if (logicId == ResourceStrings.GetString(17680))
                    {
                        sharedLinks.Add(link);
                    }
                    else if (logicId == excludedLogicId)
                    {
                        excludedLinks.Add(link);
                    }
                    else
                    {
                        outLinks.Add(link);
                    }
                }
            }

            // The four calls share the lists by reference and each removes the links it claims. A
            // link whose end point lies on more than one side segment is therefore taken by the
            // first matching pass, in the order left, right, up, down. Links left over after all
            // four passes are not moved.
            CollectLinksByDirection(router, node, OrderDirection.Leftward, ref inLinks, ref outLinks, ref sharedLinks, ref excludedLinks);
            CollectLinksByDirection(router, node, OrderDirection.Rightward, ref inLinks, ref outLinks, ref sharedLinks, ref excludedLinks);
            CollectLinksByDirection(router, node, OrderDirection.Upward, ref inLinks, ref outLinks, ref sharedLinks, ref excludedLinks);
            CollectLinksByDirection(router, node, OrderDirection.Downward, ref inLinks, ref outLinks, ref sharedLinks, ref excludedLinks);
        }
    }

    /// <summary>
    /// Picks the segment of the node's bounds for the given side: left and right edges run top to
    /// bottom, top and bottom edges run left to right. Any other direction value returns without
    /// touching the lists. In-links are tested at their last point and out-links at their first,
    /// the end attached to this node; shared and excluded links are tested at whichever end belongs
    /// to the node.
    /// </summary>
    private void CollectLinksByDirection(LinkRouter3 router, LayoutNode node, OrderDirection direction, ref ArrayList inLinks, ref ArrayList outLinks, ref ArrayList sharedLinks, ref ArrayList excludedLinks)
    {
        ArrayList sideInLinks = new ArrayList();
        ArrayList sideOutLinks = new ArrayList();
        ArrayList sideSharedLinks = new ArrayList();
        ArrayList sideExcludedLinks = new ArrayList();
        Point start;
        Point end;
        Rect bounds = LayoutExtensions.GetLayoutBounds(node);
        if (direction == OrderDirection.Leftward)
        {
            start = new Point(bounds.Left, bounds.Top);
            end = new Point(bounds.Left, bounds.Bottom);
        }
        else if (direction == OrderDirection.Rightward)
        {
            start = new Point(bounds.Right, bounds.Top);
            end = new Point(bounds.Right, bounds.Bottom);
        }
        else if (direction == OrderDirection.Downward)
        {
            start = new Point(bounds.Left, bounds.Bottom);
            end = new Point(bounds.Right, bounds.Bottom);
        }
        else if (direction == OrderDirection.Upward)
        {
            start = new Point(bounds.Left, bounds.Top);
            end = new Point(bounds.Right, bounds.Top);
        }
        else
        {
            return;
        }

        // Iterating over a clone lets matched links be removed from the caller's list inside the
        // loop; removing from the list being enumerated would make the ArrayList enumerator throw.
        foreach (IDiagramLink link in (ArrayList)inLinks.Clone())
        {
            if (LineIntersection.IsPointWithinSegment(start, end, link.Points[link.Points.Count - 1]))
            {
                sideInLinks.Add(link);
                inLinks.Remove(link);
            }
        }

        foreach (IDiagramLink link in (ArrayList)outLinks.Clone())
        {
            if (LineIntersection.IsPointWithinSegment(start, end, link.Points[0]))
            {
                sideOutLinks.Add(link);
                outLinks.Remove(link);
            }
        }

        foreach (IDiagramLink link in (ArrayList)sharedLinks.Clone())
        {
            // If the node is both origin and destination, a match at either end is enough.
            if ((link.Origin == node && LineIntersection.IsPointWithinSegment(start, end, link.Points[0])) ||
                (link.Destination == node && LineIntersection.IsPointWithinSegment(start, end, link.Points[link.Points.Count - 1])))
            {
                sideSharedLinks.Add(link);
                sharedLinks.Remove(link);
            }
        }

        foreach (IDiagramLink link in (ArrayList)excludedLinks.Clone())
        {
            if ((link.Origin == node && LineIntersection.IsPointWithinSegment(start, end, link.Points[0])) ||
                (link.Destination == node && LineIntersection.IsPointWithinSegment(start, end, link.Points[link.Points.Count - 1])))
            {
                sideExcludedLinks.Add(link);
                excludedLinks.Remove(link);
            }
        }

        // Only the links found on this side are spread, and they have already been removed from
        // the caller's lists.
        SpreadLinksAroundNode(node, router, sideInLinks, sideOutLinks, sideSharedLinks, sideExcludedLinks, direction);
    }

    /// <summary>
    /// The excluded list only chooses the mode; its links are not placed here. Without excluded
    /// links, the out, shared and in lists are interleaved index by index over the whole bounds.
    /// With excluded links, each list is split at Count / 2: the front part, middle included, is
    /// placed within the first half of the bounds and the rest within the second half.
    /// </summary>
    private void SpreadLinksAroundNode(LayoutNode node, LinkRouter3 router, ArrayList inLinks, ArrayList outLinks, ArrayList sharedLinks, ArrayList excludedLinks, OrderDirection direction)
    {
        Rect bounds = LayoutExtensions.GetLayoutBounds(node);
        if (excludedLinks.Count > 0)
        {
            // Integer halving: 5 links give middle 2, so the first pass takes indexes 0 to 2 and
            // the second takes 3 and 4. A single link gives middle 0 and is placed in the first
            // pass only.
            int inMiddle = inLinks.Count / 2;
            int outMiddle = outLinks.Count / 2;
            int sharedMiddle = sharedLinks.Count / 2;
            int count = Math.Max(inMiddle, Math.Max(outMiddle, sharedMiddle));
            ArrayList ordered = new ArrayList();
            Rect area;
            // Interleaving order is out, shared, in. With 3 out links and 1 in link, outMiddle is
            // 1 and inMiddle 0, so this pass yields O0, I0, O1 and the later pass yields O2.
            for (int index = 0; index <= count; index++)
            {
                if (outLinks.Count > 0 && outMiddle >= index)
                {
                    ordered.Add(outLinks[index]);
                }
                if (sharedLinks.Count > 0 && sharedMiddle >= index)
                {
                    ordered.Add(sharedLinks[index]);
                }
                if (inLinks.Count > 0 && inMiddle >= index)
                {
                    ordered.Add(inLinks[index]);
                }
            }

            // Leftward and rightward halve the height and take the top half first; upward and
            // downward halve the width and take the left half first. Leftward uses
            // PlaceLinksAlongTop, rightward PlaceLinksAlongRight, upward PlaceLinksAlongLeft and
            // downward PlaceLinksAlongBottom.
            if (direction == OrderDirection.Leftward)
            {
                area = new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height / 2);
                PlaceLinksAlongTop(ordered, area, node, router);
            }
            else if (direction == OrderDirection.Rightward)
            {
                area = new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height / 2);
                PlaceLinksAlongRight(ordered, area, node, router);
            }
            else if (direction == OrderDirection.Upward)
            {
                area = new Rect(bounds.X, bounds.Y, bounds.Width / 2, bounds.Height);
                PlaceLinksAlongLeft(ordered, area, node, router);
            }
            else if (direction == OrderDirection.Downward)
            {
                area = new Rect(bounds.X, bounds.Y, bounds.Width / 2, bounds.Height);
                PlaceLinksAlongBottom(ordered, area, node, router);
            }

            // The second pass starts one past each middle and runs while any list still has
            // entries beyond it.
            count = Math.Max(inLinks.Count, Math.Max(outLinks.Count, sharedLinks.Count));
            ordered = new ArrayList();
            for (int offset = 1; offset < count; offset++)
            {
                if (outMiddle + offset < outLinks.Count)
                {
                    ordered.Add(outLinks[outMiddle + offset]);
                }
                if (sharedMiddle + offset < sharedLinks.Count)
                {
                    ordered.Add(sharedLinks[sharedMiddle + offset]);
                }
                if (inMiddle + offset < inLinks.Count)
                {
                    ordered.Add(inLinks[inMiddle + offset]);
                }
            }

            // The second area starts at the vertical or horizontal midpoint of the bounds.
            if (direction == OrderDirection.Leftward)
            {
                area = new Rect(bounds.X, bounds.Y + bounds.Height / 2, bounds.Width, bounds.Height / 2);
                PlaceLinksAlongTop(ordered, area, node, router);
            }
            else if (direction == OrderDirection.Rightward)
            {
                area = new Rect(bounds.X, bounds.Y + bounds.Height / 2, bounds.Width, bounds.Height / 2);
                PlaceLinksAlongRight(ordered, area, node, router);
            }
            else if (direction == OrderDirection.Upward)
            {
                area = new Rect(bounds.X + bounds.Width / 2, bounds.Y, bounds.Width / 2, bounds.Height);
                PlaceLinksAlongLeft(ordered, area, node, router);
            }
            else if (direction == OrderDirection.Downward)
            {
                area = new Rect(bounds.X + bounds.Width / 2, bounds.Y, bounds.Width / 2, bounds.Height);
                PlaceLinksAlongBottom(ordered, area, node, router);
            }
        }
        else
        {
            // No excluded links means one round-robin pass. With out O0, O1, no shared and in I0,
            // I1, I2, the order is O0, I0, O1, I1, I2.
            int count = Math.Max(inLinks.Count, Math.Max(outLinks.Count, sharedLinks.Count));
            ArrayList ordered = new ArrayList();
            for (int index = 0; index < count; index++)
            {
                if (index < outLinks.Count)
                {
                    ordered.Add(outLinks[index]);
                }
                if (index < sharedLinks.Count)
                {
                    ordered.Add(sharedLinks[index]);
                }
                if (index < inLinks.Count)
                {
                    ordered.Add(inLinks[index]);
                }
            }

            if (direction == OrderDirection.Leftward)
            {
                PlaceLinksAlongTop(ordered, bounds, node, router);
            }
            else if (direction == OrderDirection.Rightward)
            {
                PlaceLinksAlongRight(ordered, bounds, node, router);
            }
            else if (direction == OrderDirection.Upward)
            {
                PlaceLinksAlongLeft(ordered, bounds, node, router);
            }
            else if (direction == OrderDirection.Downward)
            {
                PlaceLinksAlongBottom(ordered, bounds, node, router);
            }
        }
    }

    /// <summary>
    /// For each link, the two points at this node's end are chosen: the last two when the node is
    /// the destination, otherwise the first two, so a link with both ends at the node is handled at
    /// its destination end. Both points take the y from router.ComputeLinkY and keep their x, so
    /// the end segment stays horizontal. The edited points are copied into a new list, set as the
    /// link's route and passed to the router. Each link needs at least two points.
    /// </summary>
    private void PlaceLinksAlongTop(ArrayList links, Rect area, LayoutNode node, LinkRouter3 router)
    {
        int endIndex = 0;
        int nextIndex = 1;
        foreach (IDiagramLink link in links)
        {
            if (link.Destination == node)
            {
                endIndex = link.Points.Count - 1;
                nextIndex = link.Points.Count - 2;
            }
            else
            {
                endIndex = 0;
                nextIndex = 1;
            }

            double y = router.ComputeLinkY(link, area, links);
            link.Points[endIndex] = new Point(link.Points[endIndex].X, y);
            link.Points[nextIndex] = new Point(link.Points[nextIndex].X, y);
            ArrayList routePoints = new ArrayList();
            routePoints.AddRange(link.Points);
            link.SetRoutePoints(routePoints);
            router.UpdateLinkRoute(link, routePoints);
        }
    }

    /// <summary>
    /// Same end selection and y alignment as PlaceLinksAlongTop, with ComputeLinkY given the area,
    /// link and whole ordered list.
    /// </summary>
    private void PlaceLinksAlongRight(ArrayList links, Rect area, LayoutNode node, LinkRouter3 router)
    {
        int endIndex = 0;
        int nextIndex = 1;
        foreach (IDiagramLink link in links)
        {
            if (link.Destination == node)
            {
                endIndex = link.Points.Count - 1;
                nextIndex = link.Points.Count - 2;
            }
            else
            {
                endIndex = 0;
                nextIndex = 1;
            }

            double y = router.ComputeLinkY(link, area, links);
            link.Points[endIndex] = new Point(link.Points[endIndex].X, y);
            link.Points[nextIndex] = new Point(link.Points[nextIndex].X, y);
            ArrayList routePoints = new ArrayList();
            routePoints.AddRange(link.Points);
            link.SetRoutePoints(routePoints);
            router.UpdateLinkRoute(link, routePoints);
        }
    }

    /// <summary>
    /// Vertical counterpart: both end points take the x from router.ComputeLinkX, computed from the
    /// node and the ordered list, and keep their y, so the end segment stays vertical. The route is
    /// then copied, set on the link and passed to the router as in the y-aligning methods.
    /// </summary>
    private void PlaceLinksAlongLeft(ArrayList links, Rect area, LayoutNode node, LinkRouter3 router)
    {
        int endIndex = 0;
        int nextIndex = 1;
        foreach (IDiagramLink link in links)
        {
            if (link.Destination == node)
            {
                endIndex = link.Points.Count - 1;
                nextIndex = link.Points.Count - 2;
            }
            else
            {
                endIndex = 0;
                nextIndex = 1;
            }

            double x = router.ComputeLinkX(link, node, links);
            link.Points[endIndex] = new Point(x, link.Points[endIndex].Y);
            link.Points[nextIndex] = new Point(x, link.Points[nextIndex].Y);
            ArrayList routePoints = new ArrayList();
            routePoints.AddRange(link.Points);
            link.SetRoutePoints(routePoints);
            router.UpdateLinkRoute(link, routePoints);
        }
    }

    /// <summary>
    /// Same end selection and x alignment as PlaceLinksAlongLeft.
    /// </summary>
    private void PlaceLinksAlongBottom(ArrayList links, Rect area, LayoutNode node, LinkRouter3 router)
    {
        int endIndex = 0;
        int nextIndex = 1;
        foreach (IDiagramLink link in links)
        {
            if (link.Destination == node)
            {
                endIndex = link.Points.Count - 1;
                nextIndex = link.Points.Count - 2;
            }
            else
            {
                endIndex = 0;
                nextIndex = 1;
            }

            double x = router.ComputeLinkX(link, node, links);
            link.Points[endIndex] = new Point(x, link.Points[endIndex].Y);
            link.Points[nextIndex] = new Point(x, link.Points[nextIndex].Y);
            ArrayList routePoints = new ArrayList();
            routePoints.AddRange(link.Points);
            link.SetRoutePoints(routePoints);
            router.UpdateLinkRoute(link, routePoints);
        }
    }

    public partial class FlowLaneArranger
    {
        /// <summary>
        /// Scratch holder for values read by TryGetRuntimeData; each lookup overwrites it, so it
        /// must be read before the next lookup.
        /// </summary>
        private object lookupResult;

        /// <summary>
        /// Holds the X and Y node clusters the spacing methods walk. It is exposed through
        /// TensorGraph, so replacing it from outside changes what later calls see.
        /// </summary>
        private NodeAligner layoutGraph;

        private string laneKey;

        private SimpleOrientation laneOrientation;

        /// <summary>
        /// Nodes of the lane; the list-taking constructor keeps the caller's list itself, already
        /// sorted.
        /// </summary>
        private ArrayList laneNodes;

        /// <summary>
        /// Starts with an empty aligner and node list; clusters are built later by the arranging
        /// methods.
        /// </summary>
        public FlowLaneArranger(string key, SimpleOrientation orientation)
        {
            layoutGraph = new NodeAligner();
            laneKey = key;
            laneOrientation = orientation;
            laneNodes = new ArrayList();
        }

        /// <summary>
        /// Sorts the caller's list in place with MixedBoundsComparer and arranges it into clusters
        /// right away.
        /// </summary>
        public FlowLaneArranger(ArrayList nodes, string key, SimpleOrientation orientation)
        {
            layoutGraph = new NodeAligner();
            nodes.Sort(new MixedBoundsComparer());
            laneNodes = nodes;
            ArrangeNodes(nodes);
            laneKey = key;
            laneOrientation = orientation;
        }

        internal NodeAligner TensorGraph
        {
            get
            {
                return layoutGraph;
            }

            set
            {
                layoutGraph = value;
            }
        }

        /// <summary>
        /// Runs up to ten passes. Each pass sums, per cluster across the lane, the widths where
        /// consecutive nodes overlap, picks the cluster with the largest sum, and stops as soon as
        /// every sum is zero. The nodes actually moved come from runtime data lists stored on the
        /// nodes of a cluster one step from the worst cluster toward the given node's cluster. In
        /// mode "loops" those lists form one group, otherwise one group per node, and moved nodes
        /// are placed spacing beyond the trailing edge of the one before.
        /// </summary>
        internal void ArrangeLaneNodes(string mode, LayoutNode node, object attached, ArrayList nodes, double spacing)
        {
            ArrangeNodes(nodes);
            // overlaps holds one total per cluster, indexed like the cluster list; it has length
            // one until a cluster list is found non-empty.
            double[] overlaps = new double[1];
            LayoutNode previous;
            LayoutNode current;
            Rect overlap;
            double maxOverlap = 0;
            double totalOverlap = 0;
            NodeCluster cluster = new NodeCluster();
            NodeCluster nodeCluster = new NodeCluster();
            // nodeIndex stays -1 when the node is in no cluster. Every cluster index is then above
            // it, so the step is always toward lower indexes, or none at index 0.
            int nodeIndex = -1;
            if ((laneOrientation == SimpleOrientation.LeftToRight || laneOrientation == SimpleOrientation.RightToLeft) && layoutGraph.YNodeTensor.Count > 0)
            {
                overlaps = new double[layoutGraph.YNodeTensor.Count];
                if (layoutGraph.TryFindYGroup(node, out nodeCluster))
                {
                    nodeIndex = layoutGraph.YNodeTensor.IndexOf(nodeCluster);
                }
            }
            else if (layoutGraph.XNodeTensor.Count > 0)
            {
                overlaps = new double[layoutGraph.XNodeTensor.Count];
                if (layoutGraph.TryFindXGroup(node, out nodeCluster))
                {
                    nodeIndex = layoutGraph.XNodeTensor.IndexOf(nodeCluster);
                }
            }
            int iteration = 0;
            ArrayList clusters;
            // Horizontal lanes walk the Y clusters, vertical lanes the X clusters.
            if (laneOrientation == SimpleOrientation.LeftToRight || laneOrientation == SimpleOrientation.RightToLeft)
            {
                clusters = layoutGraph.YNodeTensor;
            }
            else
            {
                clusters = layoutGraph.XNodeTensor;
            }
            while (iteration < 10)
            {
                iteration++;
                int maxIndex;
                int direction;
                ArrayList linked;
                ArrayList groups;
                ArrayList collected;
                ArrayList group;
                double edge;
                for (int clusterIndex = 0; clusterIndex < clusters.Count; clusterIndex++)
                {
                    cluster = (NodeCluster)clusters[clusterIndex];
                    totalOverlap = 0;
                    if (laneOrientation == SimpleOrientation.LeftToRight)
                    {
                        // The sort follows the lane direction so consecutive pairs are neighbours
                        // along the flow.
                        cluster.NodeArray.Sort(new NodeAxisComparer2());
                    }
                    else if (laneOrientation == SimpleOrientation.TopToBottom)
                    {
                        cluster.NodeArray.Sort(new MixedBoundsComparer());
                    }
                    else if (laneOrientation == SimpleOrientation.RightToLeft)
                    {
                        cluster.NodeArray.Sort(new NodeAxisComparer2(NodeAxisComparer2.AxisDirection.Reverse));
                    }
                    else if (laneOrientation == SimpleOrientation.BottomToTop)
                    {
                        cluster.NodeArray.Sort(new MixedBoundsComparer(MixedBoundsComparer.ScanDirection.Reverse));
                    }
                    for (int position = 1; position < cluster.NodeArray.Count; position++)
                    {
                        previous = (LayoutNode)cluster.NodeArray[position - 1];
                        current = (LayoutNode)cluster.NodeArray[position];
                        // overlap starts as a copy of the previous node's bounds, and Intersect
                        // changes it in place. Rectangles that only touch give a zero-width result
                        // and add nothing; disjoint ones give Rect.Empty and are skipped.
                        overlap = new Rect(LayoutExtensions.GetLayoutBounds(previous).X, LayoutExtensions.GetLayoutBounds(previous).Y, LayoutExtensions.GetLayoutBounds(previous).Width, LayoutExtensions.GetLayoutBounds(previous).Height);
                        // The reference test skips a node listed twice in a row.
                        if ((previous != current))
                        {
                            overlap.Intersect(LayoutExtensions.GetLayoutBounds(current));
                            if ((overlap != Rect.Empty))
                            {
                                totalOverlap += overlap.Width;
                            }
                        }
                    }

                    overlaps[clusterIndex] = totalOverlap;
                }

                // Strictly greater keeps the first of equal totals: totals 0, 12, 30, 30 give
                // maxIndex 2.
                maxIndex = 0;
                maxOverlap = 0;
                for (int overlapIndex = 0; overlapIndex < overlaps.Length; overlapIndex++)
                {
                    if ((overlaps[overlapIndex] > maxOverlap))
                    {
                        maxIndex = overlapIndex;
                        maxOverlap = overlaps[overlapIndex];
                    }
                }

                // No overlap anywhere ends the passes early.
                if ((maxOverlap == 0))
                {
                    break;
                }

                direction = 0;

                // With nodeIndex 1 and maxIndex 2, the cluster at index 1 is used with direction
                // -1. When maxIndex equals nodeIndex, or is 0 while nodeIndex is -1, the worst
                // cluster itself is used with direction 0.
                if ((maxIndex < nodeIndex))
                {
                    cluster = (NodeCluster)clusters[(maxIndex + 1)];
                    direction = 1;
                }
                else if ((maxIndex > nodeIndex) && (maxIndex > 0))
                {
                    cluster = (NodeCluster)clusters[(maxIndex - 1)];
                    direction = -1;
                }
                else
                {
                    cluster = (NodeCluster)clusters[maxIndex];
                }

                // Sorting first makes the collected groups follow lane order.
                cluster.NodeArray.Sort(new FlowLayoutEngine.OrientationComparer2(laneOrientation));
                linked = new ArrayList();
                groups = new ArrayList();
                collected = new ArrayList();
                for (int nodePosition = 0; nodePosition < cluster.NodeArray.Count; nodePosition++)
                {
                    previous = (LayoutNode)cluster.NodeArray[nodePosition];
                    linked = new ArrayList();
                    // Shared data wins over the directional lists. Shared lists are used as
                    // stored, not copied, so the sorts below reorder the stored list. Forward and
                    // backward data start from a copy, so adding the out list leaves the stored in
                    // list unchanged. Direction 0 with no shared data yields nothing.
                    if (NodeDataHelper.TryGetRuntimeData(previous, DisplayMode.Shared, out lookupResult))
                    {
                        linked = (lookupResult as ArrayList);
                    }
                    else if ((direction == 1))
                    {
                        if (NodeDataHelper.TryGetRuntimeData(previous, DisplayMode.ForwardIn, out lookupResult))
                        {
                            linked = new ArrayList((lookupResult as ArrayList));
                        }

                        if (NodeDataHelper.TryGetRuntimeData(previous, DisplayMode.ForwardOut, out lookupResult))
                        {
                            linked.AddRange((lookupResult as ArrayList));
                        }
                    }
                    else if ((direction == -1))
                    {
                        if (NodeDataHelper.TryGetRuntimeData(previous, DisplayMode.BackwardIn, out lookupResult))
                        {
                            linked = new ArrayList((lookupResult as ArrayList));
                        }

                        if (NodeDataHelper.TryGetRuntimeData(previous, DisplayMode.BackwardOut, out lookupResult))
                        {
                            linked.AddRange((lookupResult as ArrayList));
                        }
                    }
                    else
                    {
                        linked = new ArrayList();
                    }

                    if ((linked.Count > 0))
                    {
                        // Outside loops mode each node's list becomes a separate group; in loops
                        // mode all lists are merged into one.
                        if (mode != "loops")
                        {
                            collected.Add(linked);
                        }
                        else
                        {
                            collected.AddRange(linked);
                        }
                    }
                }

                if ((collected.Count > 0))
                {
                    if (mode != "loops")
                    {
                        groups = collected;
                    }
                    else
                    {
                        groups.Add(collected);
                    }
                }

                group = new ArrayList();
                edge = 0;
                // With several groups the first only supplies the starting edge: it is sorted,
                // edge becomes the oriented edge of its last node, and placement starts at group
                // 1.
                if ((groups.Count > 1))
                {
                    group = (groups[0] as ArrayList);
                    group.Sort(new FlowLayoutEngine.OrientationComparer2(laneOrientation));
                    edge = GetOrientedEdge(LayoutExtensions.GetLayoutBounds((group[(group.Count - 1)] as LayoutNode)));
                }

                // A single group is spaced node by node, starting after its first node.
                if ((groups.Count == 1))
                {
                    group = (groups[0] as ArrayList);
                    // When the attached node belongs to the group, ReorderAttachedNodes sets the
                    // order and is passed the opposite direction.
                    if (attached is LayoutNode && group.Contains((LayoutNode)attached))
                    {
                        group = ReorderAttachedNodes(node, (LayoutNode)attached, -direction, group);
                    }

                    edge = GetOrientedEdge(LayoutExtensions.GetLayoutBounds((group[0] as LayoutNode)));
                    for (int groupPosition = 1; groupPosition < group.Count; groupPosition++)
                    {
                        // Horizontal lanes test X and vertical lanes test Y against edge +
                        // spacing, for both directions of each axis.
                        if (((LayoutExtensions.GetLayoutBounds((group[groupPosition] as LayoutNode)).X < (edge + spacing)) && (SimpleOrientation.LeftToRight == laneOrientation || SimpleOrientation.RightToLeft == laneOrientation)) || ((LayoutExtensions.GetLayoutBounds((group[groupPosition] as LayoutNode)).Y < (edge + spacing)) && (SimpleOrientation.TopToBottom == laneOrientation || SimpleOrientation.BottomToTop == laneOrientation)))
                        {
                            Rect bounds = LayoutExtensions.GetLayoutBounds((group[groupPosition] as LayoutNode));
                            if ((SimpleOrientation.LeftToRight == laneOrientation))
                            {
                                // edge becomes the offset that puts X exactly at old edge +
                                // spacing. Example: edge 100, spacing 20, X 110 gives edge 10, and
                                // the node moves to 120.
                                edge += (spacing - LayoutExtensions.GetLayoutBounds((group[groupPosition] as LayoutNode)).X);
                                bounds.Offset(edge, 0);
                            }
                            else if (SimpleOrientation.TopToBottom == laneOrientation)
                            {
                                edge += (spacing - LayoutExtensions.GetLayoutBounds((group[groupPosition] as LayoutNode)).Y);
                                bounds.Offset(0, edge);
                            }

                            if ((SimpleOrientation.RightToLeft == laneOrientation))
                            {
                                // Here the offset puts the node's Right, or Bottom below, at old
                                // edge minus spacing.
                                edge -= (spacing + LayoutExtensions.GetLayoutBounds((group[groupPosition] as LayoutNode)).Right);
                                bounds.Offset(edge, 0);
                            }
                            else if ((SimpleOrientation.BottomToTop == laneOrientation))
                            {
                                edge -= (spacing + LayoutExtensions.GetLayoutBounds((group[groupPosition] as LayoutNode)).Bottom);
                                bounds.Offset(0, edge);
                            }

                            LayoutExtensions.SetLayoutBounds((group[groupPosition] as LayoutNode), bounds);
                            // Attachments follow the moved node by the same offset, in the
                            // opposite direction. After each move, the first group node's
                            // attachment, if any, is centred outside loops mode or placed in loops
                            // mode.
                            ShiftAttachments((group[groupPosition] as LayoutNode), edge, -direction);
                            if (mode != "loops")
                            {
                                if (NodeDataHelper.TryGetRuntimeData((group[0] as LayoutNode), DisplayMode.Attachment, out lookupResult))
                                {
                                    CenterAttachment("forward_edge", (lookupResult as LayoutNode), direction);
                                }
                            }
                            else if (NodeDataHelper.TryGetRuntimeData((group[0] as LayoutNode), DisplayMode.Attachment, out lookupResult))
                            {
                                PlaceAttachments((lookupResult as LayoutNode), direction);
                            }
                        }

                        // edge is re-read from the node as it now stands, moved or not, so the
                        // next node is compared against it.
                        edge = GetOrientedEdge(LayoutExtensions.GetLayoutBounds((group[groupPosition] as LayoutNode)));
                    }
                }
                else
                {
                    // Later groups are shifted as whole blocks, so spacing inside a group is kept.
                    // After sorting, the attached node, if present, is moved to the end of its
                    // group.
                    for (int groupIndex = 1; groupIndex < groups.Count; groupIndex++)
                    {
                        group = (groups[groupIndex] as ArrayList);
                        group.Sort(new FlowLayoutEngine.OrientationComparer2(laneOrientation));
                        if (attached is LayoutNode && group.Contains((LayoutNode)attached))
                        {
                            group.Remove((LayoutNode)attached);
                            group.Add((LayoutNode)attached);
                        }

                        // Only left-to-right and top-to-bottom lanes trigger this shift. Example:
                        // edge 200, spacing 30, first node X 210 gives offset 20, so every node of
                        // the group moves 20 and the first lands at 230.
                        if (((LayoutExtensions.GetLayoutBounds((group[0] as LayoutNode)).X < (edge + spacing)) && (SimpleOrientation.LeftToRight == laneOrientation) || ((LayoutExtensions.GetLayoutBounds((group[0] as LayoutNode)).Y < (edge + spacing)) && (SimpleOrientation.TopToBottom == laneOrientation))))
                        {
                            if ((SimpleOrientation.LeftToRight == laneOrientation))
                            {
                                edge += (spacing - LayoutExtensions.GetLayoutBounds((group[0] as LayoutNode)).X);
                            }
                            else if (SimpleOrientation.TopToBottom == laneOrientation)
                            {
                                edge += (spacing - LayoutExtensions.GetLayoutBounds((group[0] as LayoutNode)).Y);
                            }

                            if ((SimpleOrientation.RightToLeft == laneOrientation))
                            {
                                edge -= (spacing - LayoutExtensions.GetLayoutBounds((group[0] as LayoutNode)).X);
                            }
                            else if ((SimpleOrientation.BottomToTop == laneOrientation))
                            {
                                edge -= (spacing - LayoutExtensions.GetLayoutBounds((group[0] as LayoutNode)).Y);
                            }

                            foreach (LayoutNode groupNode in group)
                            {
                                Rect nodeBounds = LayoutExtensions.GetLayoutBounds(groupNode);
                                if ((SimpleOrientation.LeftToRight == laneOrientation))
                                {
                                    nodeBounds.Offset(edge, 0);
                                }
                                else if (SimpleOrientation.TopToBottom == laneOrientation)
                                {
                                    nodeBounds.Offset(0, edge);
                                }

                                LayoutExtensions.SetLayoutBounds(groupNode, nodeBounds);
                                ShiftAttachments(groupNode, edge, -direction);
                            }

                            // Only the attachment of the group's first node is placed, once per
                            // shifted group.
                            if (NodeDataHelper.TryGetRuntimeData((group[0] as LayoutNode), DisplayMode.Attachment, out lookupResult))
                            {
                                PlaceAttachments((lookupResult as LayoutNode), direction);
                            }
                        }

                        // edge moves to the trailing edge of the group's last node, which is the
                        // attached node when it was moved to the end.
                        edge = GetOrientedEdge(LayoutExtensions.GetLayoutBounds((group[(group.Count - 1)] as LayoutNode)));
                    }
                }
            }
        }

        /// <summary>
        /// One pass per cluster, moving only along X. Where two neighbours overlap with positive
        /// area, the later node is pushed by overlap width plus spacing. It moves alone if that
        /// clears the node after it; otherwise it and every later node in the cluster move
        /// together.
        /// </summary>
        internal void ApplyLaneSpacing(ArrayList nodes, double spacing)
        {
            // Clusters are rebuilt from the given nodes before spacing.
            BuildTensorsFromNodes(nodes);
            LayoutNode previous;
            LayoutNode current;
            Rect overlap;
            double shift = 0;
            NodeCluster cluster = new NodeCluster();
            ArrayList clusters;
            if (laneOrientation == SimpleOrientation.LeftToRight || laneOrientation == SimpleOrientation.RightToLeft)
            {
                clusters = layoutGraph.YNodeTensor;
            }
            else
            {
                clusters = layoutGraph.XNodeTensor;
            }

            bool shifted = false;
            for (int clusterIndex = 0; clusterIndex < clusters.Count; clusterIndex++)
            {
                shifted = false;
                cluster = (NodeCluster)clusters[clusterIndex];
                shift = 0;
                if (laneOrientation == SimpleOrientation.LeftToRight)
                {
                    cluster.NodeArray.Sort(new NodeAxisComparer2());
                }
                else if (SimpleOrientation.TopToBottom == laneOrientation)
                {
                    cluster.NodeArray.Sort(new MixedBoundsComparer());
                }
                else if (SimpleOrientation.RightToLeft == laneOrientation)
                {
                    cluster.NodeArray.Sort(new NodeAxisComparer2(NodeAxisComparer2.AxisDirection.Reverse));
                }
                else if (SimpleOrientation.BottomToTop == laneOrientation)
                {
                    cluster.NodeArray.Sort(new MixedBoundsComparer(MixedBoundsComparer.ScanDirection.Reverse));
                }

                // This last sort sets the order the pair loop below walks.
                cluster.NodeArray.Sort(new NodeAxisComparer2());
                for (int position = 1; position < cluster.NodeArray.Count; position++)
                {
                    previous = (LayoutNode)cluster.NodeArray[position - 1];
                    current = (LayoutNode)cluster.NodeArray[position];
                    overlap = new Rect(LayoutExtensions.GetLayoutBounds(previous).X, LayoutExtensions.GetLayoutBounds(previous).Y, LayoutExtensions.GetLayoutBounds(previous).Width, LayoutExtensions.GetLayoutBounds(previous).Height);
                    if ((previous != current))
                    {
                        overlap.Intersect(LayoutExtensions.GetLayoutBounds(current));
                        // Only a real overlap counts; touching edges give zero width or height and
                        // are ignored.
                        if (overlap != Rect.Empty && overlap.Width > 0 && overlap.Height > 0)
                        {
                            // Example: previous at X 0 with width 100, current at X 80 with width
                            // 100, spacing 10. The overlap width is 20, shift is 30, and current
                            // goes to X 110.
                            shift = overlap.Width + spacing;
                            Rect shiftedBounds = new Rect(LayoutExtensions.GetLayoutBounds(current).X + shift, LayoutExtensions.GetLayoutBounds(current).Y, LayoutExtensions.GetLayoutBounds(current).Width, LayoutExtensions.GetLayoutBounds(current).Height);

                            // If the shifted current node would not meet the next node, with
                            // touching counted as clear, the current node alone is moved and the
                            // flag set. The flip below then clears it, so no follower shift
                            // happens.
                            if ((position + 1) < cluster.NodeArray.Count)
                            {
                                LayoutNode next = (LayoutNode)cluster.NodeArray[position + 1];
                                Rect nextBounds = new Rect(LayoutExtensions.GetLayoutBounds(next).X, LayoutExtensions.GetLayoutBounds(next).Y, LayoutExtensions.GetLayoutBounds(next).Width, LayoutExtensions.GetLayoutBounds(next).Height);
                                nextBounds.Intersect(shiftedBounds);
                                if (nextBounds == Rect.Empty || nextBounds.Width == 0 || nextBounds.Height == 0)
                                {
                                    LayoutExtensions.SetLayoutBounds(current, new Rect(LayoutExtensions.GetLayoutBounds(current).X + shift, LayoutExtensions.GetLayoutBounds(current).Y, LayoutExtensions.GetLayoutBounds(current).Width, LayoutExtensions.GetLayoutBounds(current).Height));
                                    shifted = true;
                                }
                            }

                            // After the flip, the flag is true when the current node was not moved
                            // alone: either it is the last node, or the next one would be hit.
                            shifted = !shifted;
                        }

                        if (shifted)
                        {
                            // Starts at position, so the current node and all later nodes move by
                            // shift; when the current node is last, only it moves.
                            for (int followerIndex = position; followerIndex < cluster.NodeArray.Count; followerIndex++)
                            {
                                LayoutNode follower = (LayoutNode)cluster.NodeArray[followerIndex];
                                LayoutExtensions.SetLayoutBounds(follower, new Rect(LayoutExtensions.GetLayoutBounds(follower).X + shift, LayoutExtensions.GetLayoutBounds(follower).Y, LayoutExtensions.GetLayoutBounds(follower).Width, LayoutExtensions.GetLayoutBounds(follower).Height));
                            }

                            shifted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the owner group of the node at the other end of each vertical link to that node.
        /// A later neighbour in the same group replaces an earlier one.
        /// </summary>
        private Dictionary<NodeCluster, LayoutNode> BuildNeighborMap(LayoutNode node)
        {
            Dictionary<NodeCluster, LayoutNode> neighbors = new Dictionary<NodeCluster, LayoutNode>();
            foreach (IDiagramLink inLink in node.InLinks)
            {
                if (LayoutExtensions.IsVerticalLink(inLink))
                {
                    neighbors[LayoutExtensions.GetOwnerGroup(inLink.Origin)] = inLink.Origin;
                }
            }

            // Out-links are read after in-links, so for a group reached both ways the out-link's
            // destination is kept.
            foreach (IDiagramLink outLink in node.OutLinks)
            {
                if (LayoutExtensions.IsVerticalLink(outLink))
                {
                    neighbors[LayoutExtensions.GetOwnerGroup(outLink.Destination)] = outLink.Destination;
                }
            }

            return neighbors;
        }

        /// <summary>
        /// Moves along X, by offset, each neighbour found through vertical links and every node
        /// after it in its owner group's order. Members marked as traversed pass the same offset on
        /// to their own neighbours by recursion.
        /// </summary>
        private void ShiftDownstreamNodes(LayoutNode node, double offset)
        {
            Dictionary<NodeCluster, LayoutNode> neighbors = BuildNeighborMap(node);
            foreach (NodeCluster group in neighbors.Keys)
            {
                LayoutNode neighbor = neighbors[group];
                // The neighbour itself is the first node moved.
                int start = group.NodeArray.IndexOf(neighbor);
                for (int index = start; index < group.NodeArray.Count; index++)
                {
                    LayoutNode member = (LayoutNode)group.NodeArray[index];
                    LayoutExtensions.SetLayoutBounds(member, new Rect(LayoutExtensions.GetLayoutBounds(member).X + offset, LayoutExtensions.GetLayoutBounds(member).Y, LayoutExtensions.GetLayoutBounds(member).Width, LayoutExtensions.GetLayoutBounds(member).Height));
                    if (LayoutExtensions.IsTraversed(member))
                    {
                        ShiftDownstreamNodes(member, offset);
                    }
                }
            }
        }

        /// <summary>
        /// Strips end nodes from each group and sorts the groups by lane orientation. For each lane
        /// with nodes, it takes from every group the nodes it shares with the lane; their bounding
        /// rectangle keys the matched list, and the matched nodes are removed from the group so
        /// later lanes cannot match them again. Columns are then shifted using a tensor built over
        /// the collected rectangles.
        /// </summary>
        internal void ArrangeLanes(ArrayList groups, ArrayList lanes, ArrayList endNodes, double spacing)
        {
            foreach (NodeGroup group in groups)
            {
                NodesExcludingEndGroup(group, endNodes);
            }

            groups.Sort(new FlowLayoutEngine.OrientationComparer(laneOrientation));
            // boundsNodes and boundsList live outside the lane loop, so each lane's tensor is
            // built from this lane's rectangles and all earlier ones. Two matched sets with equal
            // bounds share one dictionary entry, the later one winning, while boundsList keeps
            // both.
            Dictionary<Rect, ArrayList> boundsNodes = new Dictionary<Rect, ArrayList>();
            List<Rect> boundsList = new List<Rect>();
            for (int laneIndex = 0; laneIndex < lanes.Count; laneIndex++)
            {
                ArrayList matched = new ArrayList();
                Lane2 lane = (Lane2)lanes[laneIndex];
                if (lane.LaneNodes.Count != 0)
                {
                    foreach (NodeGroup group in groups)
                    {
                        if (CollectionUtilities.ContainsAnyMatch(lane.LaneNodes, group.Nodes, out matched))
                        {
                            Rect groupBounds = GroupBoundsHelper.GetBounds(matched);
                            boundsNodes[groupBounds] = matched;
                            boundsList.Add(groupBounds);
                            foreach (LayoutNode matchedNode in matched)
                            {
                                group.Nodes.Remove(matchedNode);
                            }
                        }
                    }

                    // The tensor is rebuilt for every non-empty lane before its columns are
                    // shifted.
                    NodeAligner aligner = BuildNodeTensor(boundsList);
                    ShiftColumnsHorizontally(aligner, boundsNodes, spacing);
                }
            }
        }
    }
}
