/*
 * Chooses which sides of a link's origin and destination nodes to join, and builds the route from
 * rectangular areas stored per side in each node's RuntimeData. TryRoute is the entry point. It
 * sends anchored and self-looping links to TryRouteAnchored; otherwise it tries side pairs in a
 * fixed order of preference set by the two orientations, stopping at the first pair
 * TryConnectSides accepts. TryConnectSides looks up the area lists for both sides, picks a common
 * or intersecting rectangle, resolves owner keys through LinkRouter4 and routes through
 * ConnectLink. Unanchored connections then remove the used rectangles, which RouteWithCopiedData
 * can refill before one retry. TryBuildRoute, SetCenterPath and SetOrthogonalPath turn a chain of
 * rectangles into route points.
 */
using System.Collections;
using System.Windows;
using IxvoTran.Diagramming.Wpf;

internal class EdgeRouter
{
    /// <summary>
    /// Returns true as soon as the first TryRoute succeeds. Only after a failure does it rewrite
    /// the working area lists of both end nodes and run TryRoute a second time, returning that
    /// result as is.
    /// </summary>
    public static bool RouteWithCopiedData(bool anchored, IxvoTran.Diagramming.Wpf.Orientation originOrientation,
        IxvoTran.Diagramming.Wpf.Orientation destinationOrientation, IDiagramLink link)
    {
        if (TryRoute(anchored, originOrientation, destinationOrientation, link))
            return true;

        LayoutNode origin = link.Origin;
        LayoutNode destination = link.Destination;

        // Enumerating a Hashtable copy lets the loop assign into RuntimeData without altering the
        // collection being walked. For each key K, an entry stored under the prefix string
        // followed by K's text supplies the list to use. Keys without such an entry keep their
        // current value.
        foreach (DictionaryEntry dictionary in new Hashtable(origin.RuntimeData))
        {
            if (origin.RuntimeData.Contains(ResourceStrings.GetString(14622) + dictionary.Key.ToString()))
            {
                ArrayList al = (ArrayList)origin.RuntimeData[ResourceStrings.GetString(14622) + dictionary.Key.ToString()];
                // Clone gives a new ArrayList over the same elements, so later Remove calls on the
                // working list leave the prefixed list intact for another refresh.
                origin.RuntimeData[dictionary.Key] = al.Clone();
            }
        }

        // Same refresh for the destination node's RuntimeData.
        foreach (DictionaryEntry dictionary in new Hashtable(destination.RuntimeData))
        {
            if (destination.RuntimeData.Contains(ResourceStrings.GetString(14622) + dictionary.Key.ToString()))
            {
                ArrayList al = (ArrayList)destination.RuntimeData[ResourceStrings.GetString(14622) + dictionary.Key.ToString()];
                destination.RuntimeData[dictionary.Key] = al.Clone();
            }
        }

        return TryRoute(anchored, originOrientation, destinationOrientation, link);
    }

    /// <summary>
    /// Every branch passes anchored as true to TryConnectSides, even when the caller's anchored is
    /// false, so no area rectangles are removed afterwards. Each end counts as anchored only when
    /// both the argument and the link's own flag are set.
    /// </summary>
    public static bool TryRouteAnchored(IDiagramLink link, bool anchored)
    {
        bool originAnchored = anchored && link.OriginAnchored;
        bool destinationAnchored = anchored && link.DestinationAnchored;
        object start;
        object end;
        // Keeps the link's current end sides when it is unanchored (for example a self-loop from
        // TryRoute) or both ends are anchored, provided each end point lies on or beyond an edge
        // of its node.
        if ((!anchored || originAnchored && destinationAnchored) && TryGetAttachSide(link, true, out start) && TryGetAttachSide(link, false, out end))
            return TryConnectSides(true, false, start.ToString(), end.ToString(), link);
        object facingStart;
        object facingEnd;
        // Reached when only one end is anchored, or both are but an end point lies inside its
        // node. Facing sides are used only if an anchored end already sits on its facing side.
        if ((originAnchored || destinationAnchored) && TryGetFacingSides(link.Origin, link.Destination, out facingStart, out facingEnd))
        {
            object originSide;
            if (originAnchored && TryGetAttachSide(link, true, out originSide) && originSide.Equals(facingStart))
                return TryConnectSides(true, false, facingStart.ToString(), facingEnd.ToString(), link);
            object destinationSide;
            if (destinationAnchored && TryGetAttachSide(link, false, out destinationSide) && destinationSide.Equals(facingEnd))
                return TryConnectSides(true, false, facingStart.ToString(), facingEnd.ToString(), link);
        }
        return false;
    }

    /// <summary>
    /// Classifies the first point (origin) or last point (destination) of link.Points against that
    /// node's Bounds. It tests bottom, top, left and right in that order; a point within
    /// Tolerance.Epsilon of an edge, or beyond it, matches. A point strictly inside returns false
    /// with side null. link.Points must hold at least one point.
    /// </summary>
    public static bool TryGetAttachSide(IDiagramLink link, bool atOrigin, out object side)
    {
        side = null;
        Point point;
        Rect rect;
        if (atOrigin)
        {
            point = link.Points[0];
            rect = link.Origin.Bounds;
        }
        else
        {
            point = link.Points[link.Points.Count - 1];
            rect = link.Destination.Bounds;
        }

        // The order settles corners: with bounds (0,0,100,50), the point (0,50) matches the bottom
        // before the left. Being beyond an edge is checked on one axis only, so any point below
        // the bottom matches here whatever its X.
        if (System.Math.Abs(point.Y - rect.Bottom) <= Tolerance.Epsilon || point.Y >= rect.Bottom)
        {
            side = ResourceStrings.GetString(14644);
            return true;
        }

        if (System.Math.Abs(point.Y - rect.Top) <= Tolerance.Epsilon || point.Y <= rect.Top)
        {
            side = ResourceStrings.GetString(14624);
            return true;
        }

        if (System.Math.Abs(point.X - rect.Left) <= Tolerance.Epsilon || point.X <= rect.Left)
        {
            side = ResourceStrings.GetString(14628);
            return true;
        }

        if (System.Math.Abs(point.X - rect.Right) <= Tolerance.Epsilon || point.X >= rect.Right)
        {
            side = ResourceStrings.GetString(14639);
            return true;
        }

        return false;
    }


    /// <summary>
    /// Anchored links and self-loops (the same node at both ends) go to TryRouteAnchored and never
    /// reach the orientation logic. Otherwise the first side pair that TryConnectSides accepts
    /// wins; false means no tried pair had usable areas.
    /// </summary>
    public static bool TryRoute(bool anchored, IxvoTran.Diagramming.Wpf.Orientation originOrientation,
        IxvoTran.Diagramming.Wpf.Orientation destinationOrientation, IDiagramLink link)
    {
        if (anchored || link.Origin == link.Destination)
            return TryRouteAnchored(link, anchored);

        object originSide;
        object destinationSide;
        // With no orientation constraint, facing sides come first, then four fixed pairs, then one
        // key on both ends as a last resort. These calls pass allowPairs false, so the
        // intersecting-pair search runs only when a side key equals the one TryConnectSides
        // compares against.
        if (originOrientation == Orientation.Any && destinationOrientation == Orientation.Any)
        {
            if (TryGetFacingSides(link.Origin, link.Destination, out originSide, out destinationSide) && TryConnectSides(false, false, originSide.ToString(), destinationSide.ToString(), link))
                return true;

            if (TryConnectSides(false, false, ResourceStrings.GetString(14665), ResourceStrings.GetString(14714), link))
                return true;

            if (TryConnectSides(false, false, ResourceStrings.GetString(14714), ResourceStrings.GetString(14665), link))
                return true;

            if (TryConnectSides(false, false, ResourceStrings.GetString(14718), ResourceStrings.GetString(14689), link))
                return true;

            if (TryConnectSides(false, false, ResourceStrings.GetString(14689), ResourceStrings.GetString(14718), link))
                return true;

            return TryConnectSides(false, false, ResourceStrings.GetString(14699), ResourceStrings.GetString(14699), link);
        }

        // Current sides come from where the link's end points already lie. Either stays null when
        // its end point is strictly inside its node.
        object currentOriginSide = null;
        object currentDestinationSide = null;
        if (TryGetAttachSide(link, true, out originSide))
            currentOriginSide = originSide;
        if (TryGetAttachSide(link, false, out destinationSide))
            currentDestinationSide = destinationSide;

        // The string fetched here serves as a no-opposite marker for the check below. An opposite
        // is set only when the current side is one of the two keys that belong to that end's
        // orientation.
        string oppositeOriginSide = ResourceStrings.GetString(14778);
        string oppositeDestinationSide = ResourceStrings.GetString(14778);
        if (currentOriginSide != null)
        {
            if (originOrientation == Orientation.Horizontal)
            {
                if (currentOriginSide.ToString() == ResourceStrings.GetString(14689))
                    oppositeOriginSide = ResourceStrings.GetString(14718);
                else if (currentOriginSide.ToString() == ResourceStrings.GetString(14718))
                    oppositeOriginSide = ResourceStrings.GetString(14689);
            }
            else if (originOrientation == Orientation.Vertical)
            {
                if (currentOriginSide.ToString() == ResourceStrings.GetString(14665))
                    oppositeOriginSide = ResourceStrings.GetString(14714);
                else if (currentOriginSide.ToString() == ResourceStrings.GetString(14714))
                    oppositeOriginSide = ResourceStrings.GetString(14665);
            }
        }

        if (currentDestinationSide != null)
        {
            if (destinationOrientation == Orientation.Horizontal)
            {
                if (currentDestinationSide.ToString() == ResourceStrings.GetString(14689))
                    oppositeDestinationSide = ResourceStrings.GetString(14718);
                else if (currentDestinationSide.ToString() == ResourceStrings.GetString(14718))
                    oppositeDestinationSide = ResourceStrings.GetString(14689);
            }
            else if (destinationOrientation == Orientation.Vertical)
            {
                if (currentDestinationSide.ToString() == ResourceStrings.GetString(14665))
                    oppositeDestinationSide = ResourceStrings.GetString(14714);
                else if (currentDestinationSide.ToString() == ResourceStrings.GetString(14714))
                    oppositeDestinationSide = ResourceStrings.GetString(14665);
            }
        }

        // Only when both ends found an opposite are four combinations tried, current before
        // opposite on each end: current/current, current/opposite, opposite/current,
        // opposite/opposite. If all four fail, the fixed lists below are skipped because they are
        // in the same else chain, and false is returned.
        if (oppositeOriginSide != ResourceStrings.GetString(14778) && oppositeDestinationSide != ResourceStrings.GetString(14778))
        {
            // Both current sides are non-null here, because an opposite is only derived from a
            // non-null current side.
            if (TryConnectSides(false, true, currentOriginSide.ToString(), currentDestinationSide.ToString(), link))
                return true;

            if (TryConnectSides(false, true, currentOriginSide.ToString(), oppositeDestinationSide, link))
                return true;

            if (TryConnectSides(false, true, oppositeOriginSide, currentDestinationSide.ToString(), link))
                return true;

            if (TryConnectSides(false, true, oppositeOriginSide, oppositeDestinationSide, link))
                return true;
        }
        else if (originOrientation == Orientation.Horizontal && destinationOrientation == Orientation.Horizontal)
        {
            // Fallback when an end has no opposite: each orientation combination has its own fixed
            // list, passed with allowPairs true so intersecting rectangles, not just shared ones,
            // may connect.
            if (TryConnectSides(false, true, ResourceStrings.GetString(14689), ResourceStrings.GetString(14718), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14718), ResourceStrings.GetString(14689), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14689), ResourceStrings.GetString(14689), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14718), ResourceStrings.GetString(14718), link))
                return true;
        }
        else if (originOrientation == Orientation.Horizontal && destinationOrientation == Orientation.Vertical)
        {
            // Mixed orientations try both keys of the horizontal end against one key of the
            // vertical end before switching to the other vertical key.
            if (TryConnectSides(false, true, ResourceStrings.GetString(14689), ResourceStrings.GetString(14714), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14718), ResourceStrings.GetString(14714), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14689), ResourceStrings.GetString(14665), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14718), ResourceStrings.GetString(14665), link))
                return true;
        }
        else if (originOrientation == Orientation.Vertical && destinationOrientation == Orientation.Horizontal)
        {
            if (TryConnectSides(false, true, ResourceStrings.GetString(14714), ResourceStrings.GetString(14689), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14714), ResourceStrings.GetString(14718), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14665), ResourceStrings.GetString(14689), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14665), ResourceStrings.GetString(14718), link))
                return true;
        }
        else if (originOrientation == Orientation.Vertical && destinationOrientation == Orientation.Vertical)
        {
            if (TryConnectSides(false, true, ResourceStrings.GetString(14714), ResourceStrings.GetString(14665), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14665), ResourceStrings.GetString(14714), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14714), ResourceStrings.GetString(14714), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14665), ResourceStrings.GetString(14665), link))
                return true;
        }
        else if (originOrientation == Orientation.Horizontal && destinationOrientation == Orientation.Any)
        {
            // With one end Any, that end uses a single key while the constrained end tries its two
            // keys in turn.
            if (TryConnectSides(false, true, ResourceStrings.GetString(14718), ResourceStrings.GetString(14699), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14689), ResourceStrings.GetString(14699), link))
                return true;
        }
        else if (originOrientation == Orientation.Vertical && destinationOrientation == Orientation.Any)
        {
            if (TryConnectSides(false, true, ResourceStrings.GetString(14714), ResourceStrings.GetString(14699), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14665), ResourceStrings.GetString(14699), link))
                return true;
        }
        else if (originOrientation == Orientation.Any && destinationOrientation == Orientation.Horizontal)
        {
            if (TryConnectSides(false, true, ResourceStrings.GetString(14699), ResourceStrings.GetString(14718), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14699), ResourceStrings.GetString(14689), link))
                return true;
        }
        else if (originOrientation == Orientation.Any && destinationOrientation == Orientation.Vertical)
        {
            if (TryConnectSides(false, true, ResourceStrings.GetString(14699), ResourceStrings.GetString(14714), link))
                return true;

            if (TryConnectSides(false, true, ResourceStrings.GetString(14699), ResourceStrings.GetString(14665), link))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Joins one origin side to one destination side if both have non-empty area lists in
    /// RuntimeData. A rectangle present in both lists wins. Otherwise the first intersecting pair
    /// is used when pairs are allowed, a side is the compared key, or the link is a self-loop.
    /// Returns false when nothing matches, the shared rectangle is too small or no owner key is
    /// found.
    /// </summary>
    private static bool TryConnectSides(bool anchored, bool allowPairs, object originSide, object destinationSide, IDiagramLink link)
    {
        LayoutNode origin = link.Origin;
        object originData;
        object destinationData;
        object originShared;
        object destinationShared;
        LayoutNode destination = link.Destination;
        // matches starts empty, so if neither search runs, the Count check below fails and false
        // is returned.
        ArrayList matches = new ArrayList();
        Rect originRect = Rect.Empty;
        Rect destinationRect = Rect.Empty;
        if (NodeDataHelper.TryGetRuntimeData(origin, originSide, out originData) && NodeDataHelper.TryGetRuntimeData(destination, destinationSide, out destinationData))
        {
            ArrayList originAreas = (ArrayList)originData;
            ArrayList destinationAreas = (ArrayList)destinationData;
            if (originAreas.Count > 0 && destinationAreas.Count > 0)
            {
                if (CollectionUtilities.ContainsAnyMatch(destinationAreas, originAreas, out matches))
                {
                    // Actually, an exact match (we are having a 0-line) does not count.
                    matches.Sort(new RectComparer(RectComparer.ComparerMode.Area));
                    // Sorting by area decides which common rectangle is used, and that same
                    // rectangle then serves both ends.
                    originRect = (Rect)matches[0];
                    destinationRect = (Rect)matches[0];
                    // A common rectangle of 2 units or less in either dimension, such as 40 by
                    // 1.5, is rejected outright; no intersecting-pair search follows.
                    if (IsTooSmall(originRect, 2.0) || IsTooSmall(destinationRect, 2.0))
                        return false;
                }
                else if ((originSide.ToString() == ResourceStrings.GetString(16276) || destinationSide.ToString() == ResourceStrings.GetString(16276) || link.Origin == link.Destination) | allowPairs && CollectionUtilities.FindFirstIntersectingPair(originAreas, destinationAreas, out matches))
                {
                    // Because | binds tighter than &&, the pair search runs only when one of the
                    // three conditions or allowPairs is true. The code takes matches[0] for the
                    // origin and matches[1] for the destination.
                    originRect = (Rect)matches[0];
                    destinationRect = (Rect)matches[1];
                }
            }
            if (matches.Count > 0)
            {
                // FindOwnerKey receives the current side as its third argument. A null result from
                // either end aborts before anything is routed or removed.
                originSide = LinkRouter4.FindOwnerKey(link.Origin, originRect, originSide);
                destinationSide = LinkRouter4.FindOwnerKey(link.Destination, destinationRect, destinationSide);
                if (destinationSide == null || originSide == null)
                    return false;
                // ConnectLink takes the destination side before the origin side.
                ConnectLink(anchored, link, destinationSide, originSide, originRect, destinationRect);

                // Anchored routing leaves the lists untouched. Otherwise the used rectangles are
                // removed from both side lists and from each node's list under the compared key,
                // so later links routed on the same RuntimeData cannot pick them again.
                if (!anchored)
                {
                    destinationAreas.Remove(destinationRect);
                    originAreas.Remove(originRect);
                    if (NodeDataHelper.TryGetRuntimeData(link.Origin, ResourceStrings.GetString(16276), out originShared))
                        ((ArrayList)originShared).Remove(originRect);
                    if (NodeDataHelper.TryGetRuntimeData(link.Destination, ResourceStrings.GetString(16276), out destinationShared))
                        ((ArrayList)destinationShared).Remove(destinationRect);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a Pair key from the origin side, then the destination side, through a new LayoutRules
    /// instance, and passes it to LinkRouter4.RouteLink with both rectangles. Always returns true.
    /// </summary>
    private static bool ConnectLink(bool anchored, IDiagramLink link, object destinationSide, object originSide, Rect originRect, Rect destinationRect)
    {
        IxvoTran.Layout.LayoutRules layoutRules = new IxvoTran.Layout.LayoutRules();
        IxvoTran.Layout.Pair key = (IxvoTran.Layout.Pair)layoutRules.BuildKey(originSide, destinationSide);
        LinkRouter4.RouteLink(anchored, key, link, originRect, destinationRect);
        return true;
    }

    /// <summary>
    /// Tests four placements in order: first below second, second below first, second right of
    /// first, first right of second. A placement counts only when an edge of one node lies strictly
    /// inside the other's span on the cross axis and both nodes have non-empty area lists for the
    /// chosen keys. The out values keep the last keys assigned even when false is returned, so
    /// callers read them only on true.
    /// </summary>
    public static bool TryGetFacingSides(LayoutNode first, LayoutNode second, out object firstSide, out object secondSide)
    {
        Rect bounds1 = first.Bounds;
        Rect bounds2 = second.Bounds;
        secondSide = null;
        firstSide = null;
        // Example: first at x 0..100, y 200..250 and second at x 50..150, y 0..100. first.Y 200
        // exceeds second.Bottom 100 and first.Right 100 lies inside 50..150, so this case matches.
        // If first spanned past both of second's edges, or an edge only touched one, neither
        // strict test would hold.
        if ((bounds1.Y > bounds2.Bottom) && ((bounds1.Right < bounds2.Right && bounds1.Right > bounds2.Left) || (bounds1.Left > bounds2.Left && bounds1.Left < bounds2.Right)))
        {
            secondSide = ResourceStrings.GetString(16322);
            firstSide = ResourceStrings.GetString(15390);
            object firstData;
            object secondData;
            if (NodeDataHelper.TryGetRuntimeData(first, firstSide, out firstData) && NodeDataHelper.TryGetRuntimeData(second, secondSide, out secondData))
            {
                ArrayList firstAreas = (ArrayList)firstData;
                ArrayList secondAreas = (ArrayList)secondData;
                if (firstAreas.Count > 0 && secondAreas.Count > 0)
                    return true;
            }
        }
        // Mirror of the case above with the nodes swapped, so the two keys swap as well.
        if ((bounds2.Y > bounds1.Bottom) && ((bounds2.Right < bounds1.Right && bounds2.Right > bounds1.Left) || (bounds2.Left > bounds1.Left && bounds2.Left < bounds1.Right)))
        {
            secondSide = ResourceStrings.GetString(15390);
            firstSide = ResourceStrings.GetString(16322);
            object firstData;
            object secondData;
            if (NodeDataHelper.TryGetRuntimeData(first, firstSide, out firstData) && NodeDataHelper.TryGetRuntimeData(second, secondSide, out secondData))
            {
                ArrayList firstAreas = (ArrayList)firstData;
                ArrayList secondAreas = (ArrayList)secondData;
                if (firstAreas.Count > 0 && secondAreas.Count > 0)
                    return true;
            }
        }
        // Side-by-side placement: second starts right of first, and second's top or bottom lies
        // strictly inside first's vertical span.
        if ((bounds2.X > bounds1.Right) && ((bounds2.Y < bounds1.Bottom && bounds2.Y > bounds1.Top) || (bounds2.Bottom > bounds1.Top && bounds2.Bottom < bounds1.Bottom)))
        {
            secondSide = ResourceStrings.GetString(15362);
            firstSide = ResourceStrings.GetString(15373);
            object firstData;
            object secondData;
            if (NodeDataHelper.TryGetRuntimeData(first, firstSide, out firstData) && NodeDataHelper.TryGetRuntimeData(second, secondSide, out secondData))
            {
                ArrayList firstAreas = (ArrayList)firstData;
                ArrayList secondAreas = (ArrayList)secondData;
                if (firstAreas.Count > 0 && secondAreas.Count > 0)
                    return true;
            }
        }
        // Mirror of the previous case, with first to the right of second.
        if ((bounds1.X > bounds2.Right) && ((bounds1.Y < bounds2.Bottom && bounds1.Y > bounds2.Top) || (bounds1.Bottom > bounds2.Top && bounds1.Bottom < bounds2.Bottom)))
        {
            secondSide = ResourceStrings.GetString(15373);
            firstSide = ResourceStrings.GetString(15362);
            object firstData;
            object secondData;
            if (NodeDataHelper.TryGetRuntimeData(first, firstSide, out firstData) && NodeDataHelper.TryGetRuntimeData(second, secondSide, out secondData))
            {
                ArrayList firstAreas = (ArrayList)firstData;
                ArrayList secondAreas = (ArrayList)secondData;
                if (firstAreas.Count > 0 && secondAreas.Count > 0)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Links two nodes through two intermediate candidate rectangles. It reads both nodes' area
    /// lists under one key, keeps the candidates touching each node's areas, and finds a touching
    /// pair between those two sets. The route then runs origin area, middle pair, destination area.
    /// route is a fresh list on every call and stays empty when false is returned, which includes a
    /// node lacking the key.
    /// </summary>
    public static bool TryBuildRoute(bool anchored, IDiagramLink link, ArrayList candidates, out ArrayList route)
    {
        route = new ArrayList();
        object originData;
        if (NodeDataHelper.TryGetRuntimeData(link.Origin, ResourceStrings.GetString(15401), out originData))
        {
            object destinationData;
            if (NodeDataHelper.TryGetRuntimeData(link.Destination, ResourceStrings.GetString(15401), out destinationData))
            {
                ArrayList originAreas = (ArrayList)originData;
                ArrayList destinationAreas = (ArrayList)destinationData;
                ArrayList originCandidates;
                // The results of these two searches are not checked; only the third search
                // decides.
                CollectionUtilities.FindAllIntersectingPairs(originAreas, candidates, out originCandidates);
                ArrayList destinationCandidates;
                CollectionUtilities.FindAllIntersectingPairs(destinationAreas, candidates, out destinationCandidates);
                ArrayList middlePair;
                if (CollectionUtilities.FindAllIntersectingPairs(originCandidates, destinationCandidates, out middlePair))
                {
                    // Wrapping each middle rectangle in a one-item list lets
                    // FindFirstIntersectingPair pick the node area that touches it.
                    ArrayList originMiddle = new ArrayList();
                    originMiddle.Add(middlePair[0]);
                    ArrayList originPair;
                    CollectionUtilities.FindFirstIntersectingPair(originAreas, originMiddle, out originPair);
                    ArrayList destinationMiddle = new ArrayList();
                    destinationMiddle.Add(middlePair[1]);
                    ArrayList destinationPair;
                    CollectionUtilities.FindFirstIntersectingPair(destinationAreas, destinationMiddle, out destinationPair);
                    // The four rectangles are added in path order, and ApplyReducedRoute drops any
                    // repeats, so fewer may remain.
                    route.Add(originPair[0]);
                    route.Add(originMiddle[0]);
                    route.Add(destinationMiddle[0]);
                    route.Add(destinationPair[0]);
                    ApplyReducedRoute(anchored, link, route);
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes repeated rectangles before SetOrthogonalPath, whose point count depends on how many
    /// rectangles remain.
    /// </summary>
    public static void ApplyReducedRoute(bool anchored, IDiagramLink link, ArrayList route)
    {
        ArrayList points = CollectionUtilities.RemoveDuplicates(route);
        SetOrthogonalPath(anchored, link, points);
    }

    /// <summary>
    /// Draws a route through overlap centers without axis-aligned bends. One or two rectangles
    /// route by side keys instead of points; three or more always yield exactly five points. An
    /// empty route does nothing.
    /// </summary>
    public static void SetCenterPath(bool anchored, IDiagramLink link, ArrayList route)
    {
        if (route.Count == 0)
            return;

        if (route.Count <= 2)
        {
            object start = null;
            // Owner keys are looked up with a null fallback. If either end has no owner for its
            // rectangle, the link is left unchanged. With one rectangle, the same one serves both
            // ends.
            start = LinkRouter4.FindOwnerKey(link.Origin, (Rect)route[0], start);
            object end = null;
            end = LinkRouter4.FindOwnerKey(link.Destination, (Rect)route[route.Count - 1], end);
            if (end == null || start == null)
                return;
            ConnectLink(anchored, link, end, start, (Rect)route[0], (Rect)route[route.Count - 1]);
        }
        else
        {
            // Each point is the center of an overlap: origin bounds with the first rectangle,
            // consecutive rectangles, then the last rectangle with destination bounds. Only
            // route[0], route[1], route[2] and the last rectangle are read. With three rectangles,
            // route[2] meets itself, so the fourth point is route[2]'s center.
            Rect rectangle = link.Origin.Bounds;
            rectangle.Intersect((Rect)route[0]);
            Point originPoint = new Point(rectangle.X + rectangle.Width / 2.0, rectangle.Y + rectangle.Height / 2.0);
            rectangle = (Rect)route[0];
            rectangle.Intersect((Rect)route[1]);
            Point firstJoint = new Point(rectangle.X + rectangle.Width / 2.0, rectangle.Y + rectangle.Height / 2.0);
            rectangle = (Rect)route[1];
            rectangle.Intersect((Rect)route[2]);
            Point secondJoint = new Point(rectangle.X + rectangle.Width / 2.0, rectangle.Y + rectangle.Height / 2.0);
            rectangle = (Rect)route[2];
            rectangle.Intersect((Rect)route[route.Count - 1]);
            Point thirdJoint = new Point(rectangle.X + rectangle.Width / 2.0, rectangle.Y + rectangle.Height / 2.0);
            rectangle = link.Destination.Bounds;
            rectangle.Intersect((Rect)route[route.Count - 1]);
            Point destinationPoint = new Point(rectangle.X + rectangle.Width / 2.0, rectangle.Y + rectangle.Height / 2.0);
            ArrayList points = new ArrayList();
            points.Add(originPoint);
            points.Add(firstJoint);
            points.Add(secondJoint);
            points.Add(thirdJoint);
            points.Add(destinationPoint);
            link.SetRoutePoints(points);
        }
    }

    /// <summary>
    /// Works like SetCenterPath but adds a bend next to each node, so the segments leaving the
    /// nodes run along the axes. Three rectangles give six points and four or more give seven; one
    /// or two route by side keys, and an empty route does nothing.
    /// </summary>
    public static void SetOrthogonalPath(bool anchored, IDiagramLink link, ArrayList route)
    {
        if (route.Count == 0)
            return;

        if (route.Count <= 2)
        {
            object start = null;
            start = LinkRouter4.FindOwnerKey(link.Origin, (Rect)route[0], start);
            object end = null;
            end = LinkRouter4.FindOwnerKey(link.Destination, (Rect)route[route.Count - 1], end);
            if (end == null || start == null)
                return;
            ConnectLink(anchored, link, end, start, (Rect)route[0], (Rect)route[route.Count - 1]);
        }
        else
        {
            Rect rect = Rect.Empty;
            rect = (Rect)route[0];
            rect.Intersect((Rect)route[1]);
            Point firstJoint = new Point(rect.X + rect.Width / 2.0, rect.Y + rect.Height / 2.0);
            rect = link.Origin.Bounds;
            rect.Intersect((Rect)route[0]);
            Point originPoint = new Point(rect.X + rect.Width / 2.0, rect.Y + rect.Height / 2.0);
            Point originBend;
            // A contact area of near-zero height means the rectangle meets the node along a
            // horizontal line, so the bend keeps originPoint.X and takes the first joint's Y.
            // Example: originPoint (50,100) and firstJoint (80,140) give bend (50,140), a vertical
            // step to y 140 followed by a horizontal one to x 80.
            if (rect.Height <= Tolerance.Epsilon)
                originBend = new Point(originPoint.X, firstJoint.Y);
            else
                originBend = new Point(firstJoint.X, originPoint.Y);
            rect = (Rect)route[1];
            rect.Intersect((Rect)route[2]);
            Point secondJoint = new Point(rect.X + rect.Width / 2.0, rect.Y + rect.Height / 2.0);
            // With three rectangles, route[2] is the last one, so the third joint equals the
            // second and is not added twice.
            Point thirdJoint = secondJoint;
            if (route.Count > 3)
            {
                rect = (Rect)route[2];
                rect.Intersect((Rect)route[route.Count - 1]);
                thirdJoint = new Point(rect.X + rect.Width / 2.0, rect.Y + rect.Height / 2.0);
            }
            rect = link.Destination.Bounds;
            rect.Intersect((Rect)route[route.Count - 1]);
            Point destinationPoint = new Point(rect.X + rect.Width / 2.0, rect.Y + rect.Height / 2.0);
            Point destinationBend;
            // Same bend rule at the destination end, measured from the third joint.
            if (rect.Height <= Tolerance.Epsilon)
                destinationBend = new Point(destinationPoint.X, thirdJoint.Y);
            else
                destinationBend = new Point(thirdJoint.X, destinationPoint.Y);
            ArrayList points = new ArrayList();
            points.Add(originPoint);
            points.Add(originBend);
            points.Add(firstJoint);
            points.Add(secondJoint);
            if (route.Count > 3)
                points.Add(thirdJoint);
            points.Add(destinationBend);
            points.Add(destinationPoint);
            link.SetRoutePoints(points);
        }
    }

    /// <summary>
    /// True when either dimension is at most size, inclusive: with size 2.0, a 10 by 2 rectangle
    /// counts as too small.
    /// </summary>
    public static bool IsTooSmall(Rect rect, double size)
    {
        return rect.Width <= size || rect.Height <= size;
    }
}
