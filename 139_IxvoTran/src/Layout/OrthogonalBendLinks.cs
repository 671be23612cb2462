/*
 * Routes orthogonal links through empty regions stored in each node's runtime data, keyed by side
 * name ("Top", "Down", "Left", "Right") or "AllSpaces". IsBended and IsBendedSecondary try
 * candidate pairs of origin and destination sides in a fixed order. IsBendedSimple looks up the
 * region lists for one pair, picks regions through ArrayListOperations, and hands them to
 * BendSimple, which builds a key with LayoutRules and calls BendOperations.FivePointsBend. Unless
 * end points are fixed, the regions used by a bend are removed from the node lists, so this
 * runtime data is mutable state shared between successive links. PathFind and the path-bend
 * methods instead join several regions into a multi-segment route and set the link points
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming;
using IxvoTran.Graphs.Silverlight;

namespace IxvoTran.Layout
{
    internal class OrthogonalBendLinks
    {
        /// <summary>
        /// Tries IsBendedSecondary once. If no side pair yields a bend, it resets both end nodes'
        /// region lists from their saved "Initial" entries, tries once more, and returns that
        /// second result.
        /// </summary>
        public static bool IsBended(bool fixStartpts, Orientation startOrientation, Orientation endOrientation, ILink outLink)
        {
            if (IsBendedSecondary(fixStartpts, startOrientation, endOrientation, outLink))
                return true;

            INode orgn = outLink.Origin;
            INode dstn = outLink.Destination;
            // The loop walks a Hashtable copy of the runtime data because the live table is
            // written inside it: each key K that has a companion entry "Initial"+K is given a
            // clone of that saved list. Entries without a companion keep their current, possibly
            // consumed, lists.
            Hashtable property = new Hashtable(orgn.RuntimeData);
            foreach (KeyValuePair<object, object> O in property)
            {
                if (orgn.RuntimeData.Contains("Initial" + O.Key.ToString()))
                {
                    List<object> o = (List<object>)orgn.RuntimeData["Initial" + O.Key.ToString()];
                    orgn.RuntimeData[O.Key] = Utilities.Clone(o);
                }
            }
            property = new Hashtable(dstn.RuntimeData);
            foreach (KeyValuePair<object, object> R in property)
            {
                if (dstn.RuntimeData.Contains("Initial" + R.Key.ToString()))
                {
                    List<object> o = (List<object>)dstn.RuntimeData["Initial" + R.Key.ToString()];
                    dstn.RuntimeData[R.Key] = Utilities.Clone(o);
                }
            }
            return IsBendedSecondary(fixStartpts, startOrientation, endOrientation, outLink);
        }

        /// <summary>
        /// Used when end points must stay put or the link loops on one node. Both ends are
        /// classified by GetFixedSide and, only if both succeed, that exact side pair is tried with
        /// fixStartpts true, so no regions are removed.
        /// </summary>
        public static bool IsBendedFixedSecondary(ILink outL)
        {
            object KeyOrgn, KeyDstn;
            if (GetFixedSide(outL, true, out KeyOrgn) && GetFixedSide(outL, false, out KeyDstn))
                return IsBendedSimple(true, false, KeyOrgn.ToString(), KeyDstn.ToString(), outL);
            return false;
        }

        /// <summary>
        /// Classifies the side of its node's bounds on which the link's first point (for the
        /// origin) or last point (for the destination) lies, either within the tolerance
        /// Constants.E of that side or outside the bounds.
        /// </summary>
        private static bool GetFixedSide(ILink outL, bool orgnFlag, out object Key)
        {
            Key = null;
            Point p;
            Rect nodeB;
            // if startP for origin
            if (orgnFlag)
            {
                p = outL.Points[0];
                nodeB = outL.Origin.Bounds;
            }
            else
            {
                p = outL.Points[outL.Points.Count - 1];
                nodeB = outL.Destination.Bounds;
            }
            #region orgn adjustment
            // Checks run bottom, top, left, right, so a corner point reports its vertical side
            // first; e.g. with bounds (0,0,100,50), point (0,50) gives "Down" and (100,20) gives
            // "Right".
            if (Math.Abs(p.Y - nodeB.Bottom) <= Constants.E || p.Y >= nodeB.Bottom)
            {
                Key = "Down";
                return true;
            }
            else
                if (Math.Abs(p.Y - nodeB.Top) <= Constants.E || p.Y <= nodeB.Top)
                {
                    Key = "Top";
                    return true;
                }
                else
                    if (Math.Abs(p.X - nodeB.Left) <= Constants.E || p.X <= nodeB.Left)
                    {
                        Key = "Left";
                        return true;
                    }
                    else
                        if (Math.Abs(p.X - nodeB.Right) <= Constants.E || p.X >= nodeB.Right)
                        {
                            Key = "Right";
                            return true;
                        }
            #endregion

            // Reached only when the point is more than E inside the bounds on both axes; Key then
            // stays null.
            return false;
        }

        /// <summary>
        /// Chooses which side pairs to try and in what order, and returns true at the first pair
        /// that IsBendedSimple manages to bend.
        /// </summary>
        public static bool IsBendedSecondary(bool fixStartpts, Orientation startOrientation, Orientation endOrientation, ILink outL)
        {
            // Fixed end points and self-loops skip the search and use the sides the ends already
            // touch.
            if (fixStartpts || outL.Origin == outL.Destination)
                return IsBendedFixedSecondary(outL);

            object KeyOrgn, KeyDstn;

            if (outL.Origin != outL.Destination)
            {
                #region StraightLine
                // With both orientations Auto, the pair implied by the nodes' relative placement
                // goes first, then the four facing pairs, then both nodes' AllSpaces lists. None
                // of these passes intersect, so a named side pair bends only through a region
                // shared by both lists.
                if (startOrientation == Orientation.Auto && endOrientation == Orientation.Auto)
                {
                    if (TakeStraightKeys(outL.Origin, outL.Destination, out KeyOrgn, out KeyDstn))
                        if (IsBendedSimple(false, false, KeyOrgn.ToString(), KeyDstn.ToString(), outL)) return true;
                    if (IsBendedSimple(false, false, "Down", "Top", outL)) return true;
                    if (IsBendedSimple(false, false, "Top", "Down", outL)) return true;
                    if (IsBendedSimple(false, false, "Left", "Right", outL)) return true;
                    if (IsBendedSimple(false, false, "Right", "Left", outL)) return true;
                    if (IsBendedSimple(false, false, "AllSpaces", "AllSpaces", outL)) return true;
                }
                #endregion
                else
                {
                    #region A,H,V - A,H,V
                    // The return values are ignored; a key left null keeps the matching s1 or s2
                    // at "Auto".
                    GetFixedSide(outL, true, out KeyOrgn);
                    GetFixedSide(outL, false, out KeyDstn);
                    string s1 = "Auto";
                    string s2 = "Auto";

                    // s1 becomes the side opposite the origin's current side, but only when that
                    // side fits the requested start orientation; e.g. a "Right" end with
                    // Horizontal gives "Left", while a "Top" end with Horizontal leaves "Auto".
                    if (KeyOrgn != null)
                    {
                        if (startOrientation == Orientation.Horizontal)
                        {
                            if (KeyOrgn.ToString() == "Right")
                                s1 = "Left";
                            else
                                if (KeyOrgn.ToString() == "Left")
                                    s1 = "Right";

                        }
                        else
                            if (startOrientation == Orientation.Vertical)
                            {
                                if (KeyOrgn.ToString() == "Down")
                                    s1 = "Top";
                                else
                                    if (KeyOrgn.ToString() == "Top")
                                        s1 = "Down";
                            }
                    }
                    // Same rule for the destination, giving s2.
                    if (KeyDstn != null)
                    {
                        if (endOrientation == Orientation.Horizontal)
                        {
                            if (KeyDstn.ToString() == "Right")
                                s2 = "Left";
                            else
                                if (KeyDstn.ToString() == "Left")
                                    s2 = "Right";

                        }
                        else
                            if (endOrientation == Orientation.Vertical)
                            {
                                if (KeyDstn.ToString() == "Down")
                                    s2 = "Top";
                                else
                                    if (KeyDstn.ToString() == "Top")
                                        s2 = "Down";
                            }
                    }

                    // When both opposites are known, the current sides and their opposites are
                    // tried in four combinations, current pair first, and the search ends here
                    // either way.
                    if (s1 != "Auto" && s2 != "Auto")
                    {
                        if (IsBendedSimple(false, true, KeyOrgn.ToString(), KeyDstn.ToString(), outL)) return true;
                        if (IsBendedSimple(false, true, KeyOrgn.ToString(), s2, outL)) return true;
                        if (IsBendedSimple(false, true, s1, KeyDstn.ToString(), outL)) return true;
                        if (IsBendedSimple(false, true, s1, s2, outL)) return true;
                        return false;
                    }
                    #endregion
                    // Otherwise a fixed list is tried for each orientation pair, always with
                    // intersect true: a Horizontal end tries "Right" and "Left", a Vertical end
                    // tries "Top" and "Down", and an Auto end uses "AllSpaces".
                    if (startOrientation == Orientation.Horizontal && endOrientation == Orientation.Horizontal)
                    {
                        if (IsBendedSimple(false, true, "Right", "Left", outL)) return true;
                        if (IsBendedSimple(false, true, "Left", "Right", outL)) return true;
                        if (IsBendedSimple(false, true, "Right", "Right", outL)) return true;
                        if (IsBendedSimple(false, true, "Left", "Left", outL)) return true;
                        return false;
                    }
                    else
                        if (startOrientation == Orientation.Horizontal && endOrientation == Orientation.Vertical)
                        {
                            if (IsBendedSimple(false, true, "Right", "Top", outL)) return true;
                            if (IsBendedSimple(false, true, "Left", "Top", outL)) return true;
                            if (IsBendedSimple(false, true, "Right", "Down", outL)) return true;
                            if (IsBendedSimple(false, true, "Left", "Down", outL)) return true;
                            return false;
                        }
                        else
                            if (startOrientation == Orientation.Vertical && endOrientation == Orientation.Horizontal)
                            {
                                if (IsBendedSimple(false, true, "Top", "Right", outL)) return true;
                                if (IsBendedSimple(false, true, "Top", "Left", outL)) return true;
                                if (IsBendedSimple(false, true, "Down", "Right", outL)) return true;
                                if (IsBendedSimple(false, true, "Down", "Left", outL)) return true;
                                return false;
                            }
                            else
                                if (startOrientation == Orientation.Vertical && endOrientation == Orientation.Vertical)
                                {
                                    if (IsBendedSimple(false, true, "Top", "Down", outL)) return true;
                                    if (IsBendedSimple(false, true, "Down", "Top", outL)) return true;
                                    if (IsBendedSimple(false, true, "Top", "Top", outL)) return true;
                                    if (IsBendedSimple(false, true, "Down", "Down", outL)) return true;
                                    return false;
                                }
                                else
                                    if (startOrientation == Orientation.Horizontal && endOrientation == Orientation.Auto)
                                    {
                                        if (IsBendedSimple(false, true, "Left", "AllSpaces", outL)) return true;
                                        if (IsBendedSimple(false, true, "Right", "AllSpaces", outL)) return true;
                                        return false;

                                    }
                                    else
                                        if (startOrientation == Orientation.Vertical && endOrientation == Orientation.Auto)
                                        {
                                            if (IsBendedSimple(false, true, "Top", "AllSpaces", outL)) return true;
                                            if (IsBendedSimple(false, true, "Down", "AllSpaces", outL)) return true;
                                            return false;

                                        }
                                        else
                                            if (startOrientation == Orientation.Auto && endOrientation == Orientation.Horizontal)
                                            {
                                                if (IsBendedSimple(false, true, "AllSpaces", "Left", outL)) return true;
                                                if (IsBendedSimple(false, true, "AllSpaces", "Right", outL)) return true;
                                                return false;
                                            }
                                            else
                                                if (startOrientation == Orientation.Auto && endOrientation == Orientation.Vertical)
                                                {
                                                    if (IsBendedSimple(false, true, "AllSpaces", "Top", outL)) return true;
                                                    if (IsBendedSimple(false, true, "AllSpaces", "Down", outL)) return true;
                                                    return false;
                                                }
                    return false;
                }
            }//if orig != destn 
            else
            {
                if (IsBendedSimple(false, false, "Down", "Right", outL)) return true;
                if (IsBendedSimple(false, false, "Top", "Right", outL)) return true;
                if (IsBendedSimple(false, false, "Down", "Right", outL)) return true;
                if (IsBendedSimple(false, false, "Top", "Left", outL)) return true;
            }
            return false;
        }

        /// <summary>
        /// Bends the link through empty regions stored under one origin key and one destination
        /// key. Returns false if either list is missing or empty, or if no usable region pair is
        /// found.
        /// </summary>
        private static bool IsBendedSimple(bool fixStartpts, bool intersect, object KeyOrgn, object KeyDstn, ILink outL)
        {
            object oboOrgn;
            object dboDstn;
            object aboOrgn;
            object aboDstn;

            IxvoTran.Graphs.Silverlight.INode orgn = outL.Origin;
            IxvoTran.Graphs.Silverlight.INode dstn = outL.Destination;

            List<object> score = new List<object>();

            Rect rO = Rect.Empty;
            Rect rD = Rect.Empty;

            if (DataOperations.Get(orgn, KeyOrgn, out oboOrgn) && DataOperations.Get(dstn, KeyDstn, out dboDstn))
            {
                List<object> oListOrgn = (List<object>)oboOrgn;
                List<object> oListDstn = (List<object>)dboDstn;

                if (oListOrgn.Count > 0 && oListDstn.Count > 0)
                {
                    // A region present in both lists is preferred: the candidates are sorted in
                    // MaxBoundsComparer's DescendingSurface order, and the first one is used at
                    // both ends.
                    if (ArrayListOperations.Intersection(oListDstn, oListOrgn, out score))
                    {
                        score.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingSurface));
                        rO = (Rect)score[0];
                        rD = (Rect)score[0];

                        // A shared region whose width or height is 2 or less is rejected outright,
                        // without trying the separate-regions branch.
                        if (InfinitySmallRegion(rO, 2) ||
                            InfinitySmallRegion(rD, 2))
                            return false;
                    }
                    else
                        if ((KeyOrgn.ToString() == "AllSpaces" ||
                            KeyDstn.ToString() == "AllSpaces" ||
                            outL.Origin == outL.Destination ||
                            intersect) &&
                            ArrayListOperations.RectangleElementIntersection(oListOrgn, oListDstn, out score))
                    {
                        // Two different regions, score[0] for the origin and score[1] for the
                        // destination, are allowed only for an AllSpaces key, a self-loop, or when
                        // the caller passes intersect.
                        rO = (Rect)score[0];
                        rD = (Rect)score[1];
                    }
                }
                if (score.Count > 0)
                {
                    // The side keys are recomputed from the chosen regions by
                    // BendOperations.TakeCurrentKeySpaces; if either comes back null, BendSimple
                    // is not called.
                    KeyOrgn = BendOperations.TakeCurrentKeySpaces(outL.Origin, rO, KeyOrgn);
                    KeyDstn = BendOperations.TakeCurrentKeySpaces(outL.Destination, rD, KeyDstn);
                    if (KeyDstn == null || KeyOrgn == null)
                        return false;
                    BendSimple(fixStartpts, outL, KeyDstn, KeyOrgn, rO, rD);
                    // Unless end points are fixed, the used regions are removed from the side
                    // lists and from each node's AllSpaces list, so later searches on these nodes
                    // no longer find them; IsBended can restore them from the "Initial" copies.
                    if (!fixStartpts)
                    {
                        oListDstn.Remove(rD);
                        oListOrgn.Remove(rO);
                        if (DataOperations.Get(outL.Origin, "AllSpaces", out aboOrgn))
                        {
                            List<object> aListOrgn = (List<object>)aboOrgn;
                            aListOrgn.Remove(rO);
                        }

                        if (DataOperations.Get(outL.Destination, "AllSpaces", out aboDstn))
                        {
                            List<object> aListDstn = (List<object>)aboDstn;
                            aListDstn.Remove(rD);
                        }
                    }

                    return true;
                }
                return false;
            }//if data

            return false;
        }

        /// <summary>
        /// Builds the layout-rule key from the origin and destination keys, in that order, casts it
        /// to Pair, and passes it with the two regions to BendOperations.FivePointsBend; the result
        /// is always true.
        /// </summary>
        private static bool BendSimple(bool fixStartpts, ILink link, object KeyDstn, object KeyOrgn, Rect emptySpaceOrgn, Rect emptySpaceDstn)
        {
            LayoutRules lr = new LayoutRules();
            object pair = lr.BuildKey(KeyOrgn, KeyDstn);
            BendOperations.FivePointsBend(fixStartpts, (Pair)pair, link, emptySpaceOrgn, emptySpaceDstn);

            return true;
        }


        /// <summary>
        /// Finds facing sides when one node lies wholly beyond the other on one axis and their
        /// spans overlap on the other axis. It returns true only if both nodes have non-empty
        /// region lists for those sides.
        /// </summary>
        public static bool TakeStraightKeys(INode o, INode d, out object KeyOrgn, out object KeyDstn)
        {
            Rect nodeO = o.Bounds;
            Rect nodeD = d.Bounds;
            KeyDstn = null;
            KeyOrgn = null;

            // Origin below destination: an edge of the origin must lie strictly inside the
            // destination's horizontal span, or the origin must span it. Example: origin
            // (0,100,50,20) and destination (10,0,50,40): 100 > 40 and right edge 50 lies in
            // (10,60), so origin "Top" and destination "Down".
            if (nodeO.Y > nodeD.Bottom &&
                ((nodeO.Right < nodeD.Right && nodeO.Right > nodeD.Left) ||
                (nodeO.Left > nodeD.Left && nodeO.Left < nodeD.Right) ||
                (nodeO.Left < nodeD.Left && nodeO.Right > nodeD.Right)))
            {
                KeyDstn = "Down";
                KeyOrgn = "Top";
                object orgListObj, dstnListObj;
                if (DataOperations.Get(o, KeyOrgn, out orgListObj) && DataOperations.Get(d, KeyDstn, out dstnListObj))
                {
                    List<object> oListOrgn = (List<object>)orgListObj;
                    List<object> oListDstn = (List<object>)dstnListObj;

                    if (oListOrgn.Count > 0 && oListDstn.Count > 0)
                        return true;
                }
            }
            // Destination below origin, giving origin "Down" and destination "Top".
            if (nodeD.Y > nodeO.Bottom &&
                ((nodeD.Right < nodeO.Right && nodeD.Right > nodeO.Left) ||
                (nodeD.Left > nodeO.Left && nodeD.Left < nodeO.Right) ||
                (nodeD.Left < nodeO.Left && nodeD.Right > nodeO.Right)))
            {
                KeyDstn = "Top";
                KeyOrgn = "Down";
                object orgListObj, dstnListObj;

                if (DataOperations.Get(o, KeyOrgn, out orgListObj) && DataOperations.Get(d, KeyDstn, out dstnListObj))
                {
                    List<object> oListOrgn = (List<object>)orgListObj;
                    List<object> oListDstn = (List<object>)dstnListObj;

                    if (oListOrgn.Count > 0 && oListDstn.Count > 0)
                        return true;
                }
            }

            //  Destination Right to the origin
            if (nodeD.X > nodeO.Right &&
                ((nodeD.Y < nodeO.Bottom && nodeD.Y > nodeO.Top) ||
                (nodeD.Bottom > nodeO.Top && nodeD.Bottom < nodeO.Bottom) ||
                (nodeD.Y < nodeO.Top && nodeD.Bottom > nodeO.Bottom)))
            {
                KeyDstn = "Left";
                KeyOrgn = "Right";
                object orgListObj, dstnListObj;

                if (DataOperations.Get(o, KeyOrgn, out orgListObj) && DataOperations.Get(d, KeyDstn, out dstnListObj))
                {
                    List<object> oListOrgn = (List<object>)orgListObj;
                    List<object> oListDstn = (List<object>)dstnListObj;

                    if (oListOrgn.Count > 0 && oListDstn.Count > 0)
                        return true;
                }
            }
            if (nodeO.X > nodeD.Right &&
                ((nodeO.Y < nodeD.Bottom && nodeO.Y > nodeD.Top) ||
                (nodeO.Bottom > nodeD.Top && nodeO.Bottom < nodeD.Bottom) ||
                (nodeO.Y < nodeD.Top && nodeO.Bottom > nodeD.Bottom)))
            {
                KeyDstn = "Right";
                KeyOrgn = "Left";
                object orgListObj, dstnListObj;

                if (DataOperations.Get(o, KeyOrgn, out orgListObj) && DataOperations.Get(d, KeyDstn, out dstnListObj))
                {
                    List<object> oListOrgn = (List<object>)orgListObj;
                    List<object> oListDstn = (List<object>)dstnListObj;

                    if (oListOrgn.Count > 0 && oListDstn.Count > 0)
                        return true;
                }


            }

            // When a placement matches but its lists are empty, checking continues; a false result
            // can therefore still leave the keys of the last matching placement set.
            return false;
        }

        /// <summary>
        /// Routes a link through a chain of four regions: one of the origin's AllSpaces regions,
        /// two regions matched from allEmptySpaces, and one of the destination's AllSpaces regions,
        /// chosen through ArrayListOperations' rectangle intersection helpers.
        /// </summary>
        public static bool PathFind(bool fixEndPts, ILink link, List<object> allEmptySpaces, out List<object> path)
        {
            path = new List<object>();

            object oboOrgn, dboDstn;

            if (DataOperations.Get(link.Origin, "AllSpaces", out oboOrgn) && DataOperations.Get(link.Destination, "AllSpaces", out dboDstn))
            {
                List<object> oListOrgn = (List<object>)oboOrgn;
                List<object> oListDstn = (List<object>)dboDstn;

                List<object> emptiesOrgn;
                // The origin's and destination's regions are each matched against allEmptySpaces;
                // only the final match between the two results decides success.
                ArrayListOperations.RectangleElementIntersectionAll(oListOrgn, allEmptySpaces, out emptiesOrgn);

                List<object> emptiesDstn;
                ArrayListOperations.RectangleElementIntersectionAll(oListDstn, allEmptySpaces, out emptiesDstn);

                List<object> intersect;
                // intersect[0] and intersect[1] become the middle regions; each end then takes the
                // first result of matching its own regions against its middle region.
                if (ArrayListOperations.RectangleElementIntersectionAll(emptiesOrgn, emptiesDstn, out intersect))
                {
                    List<object> middleOrigin = new List<object>();
                    middleOrigin.Add(intersect[0]);
                    List<object> listOrign;
                    ArrayListOperations.RectangleElementIntersection(oListOrgn, middleOrigin, out listOrign);

                    List<object> middleDestination = new List<object>();
                    middleDestination.Add(intersect[1]);
                    List<object> listDestin;
                    ArrayListOperations.RectangleElementIntersection(oListDstn, middleDestination, out listDestin);

                    // Path order is origin region, origin-side middle, destination-side middle,
                    // destination region.
                    path.Add(listOrign[0]);
                    path.Add(middleOrigin[0]);
                    path.Add(middleDestination[0]);
                    path.Add(listDestin[0]);
                    BendLinkPath(fixEndPts, link, path);
                    return true;

                }
                return false;

            }
            return false;

        }

        /// <summary>
        /// The path is passed through ArrayListOperations.Unique before the six-point bend; if that
        /// leaves two or fewer entries, SixPointBendLinkPath falls back to BendSimple.
        /// </summary>
        public static void BendLinkPath(bool fixEndPts, ILink link, List<object> path)
        {
            List<object> uniquePath = ArrayListOperations.Unique(path);
            SixPointBendLinkPath(fixEndPts, link, uniquePath);

        }

        /// <summary>
        /// Sets five link points at the centers of these overlaps: origin bounds with path[0],
        /// path[0] with path[1], path[1] with path[2], path[2] with the last region, and the last
        /// region with the destination bounds.
        /// </summary>
        public static void FivePointBendLinkPath(bool fixEndPts, ILink link, List<object> path)
        {
            if (path.Count == 0)
                return;
            // With one or two regions, the end sides are derived from the first and last regions,
            // starting from a null key, and the bend goes through BendSimple; a null key leaves
            // the link as it was.
            if (path.Count <= 2)
            {

                object keyOrgn = null;
                //not dynamic connections for Keys in my model,assume they r null
                keyOrgn = BendOperations.TakeCurrentKeySpaces(link.Origin, (Rect)path[0], keyOrgn);
                object keyDstn = null;
                //not dynamic connections for Keys in my model,assume they r null
                keyDstn = BendOperations.TakeCurrentKeySpaces(link.Destination, (Rect)path[path.Count - 1], keyDstn);
                if (keyDstn == null || keyOrgn == null)
                    return;
                BendSimple(fixEndPts, link, keyDstn, keyOrgn, (Rect)path[0], (Rect)path[path.Count - 1]);

                return;

            }

            // Rect.Intersect counts touching edges, so a region that only borders the node gives a
            // zero-height or zero-width strip whose center lies on the node's edge.
            Rect rectIntr = link.Origin.Bounds;
            rectIntr.Intersect((Rect)path[0]);
            Point pStart = new Point(rectIntr.X + rectIntr.Width / 2, rectIntr.Y + rectIntr.Height / 2);


            rectIntr = (Rect)path[0];
            rectIntr.Intersect((Rect)path[1]);
            Point p1 = new Point(rectIntr.X + rectIntr.Width / 2, rectIntr.Y + rectIntr.Height / 2);

            rectIntr = (Rect)path[1];
            rectIntr.Intersect((Rect)path[2]);
            Point p2 = new Point(rectIntr.X + rectIntr.Width / 2, rectIntr.Y + rectIntr.Height / 2);

            // With exactly three regions, path[2] is also the last region, so p3 is simply that
            // region's center.
            rectIntr = (Rect)path[2];
            rectIntr.Intersect((Rect)path[path.Count - 1]);
            Point p3 = new Point(rectIntr.X + rectIntr.Width / 2, rectIntr.Y + rectIntr.Height / 2);

            rectIntr = link.Destination.Bounds;
            rectIntr.Intersect((Rect)path[path.Count - 1]);
            Point pEnd = new Point(rectIntr.X + rectIntr.Width / 2, rectIntr.Y + rectIntr.Height / 2);
            List<Point> points = new List<Point>();
            points.Add(pStart);
            points.Add(p1);
            points.Add(p2);
            points.Add(p3);
            points.Add(pEnd);
            link.SetPoints(points);

        }

        /// <summary>
        /// Like the five-point version, but keeps the route orthogonal at both ends: each end point
        /// on a node is followed by a corner point that lines it up with the first or last inner
        /// point.
        /// </summary>
        public static void SixPointBendLinkPath(bool fixEndPts, ILink link, List<object> path)
        {
            if (path.Count == 0)
                return;
            if (path.Count <= 2)
            {

                object keyOrgn = null;
                //not dynamic connections for Keys in my model,assume they r null
                keyOrgn = BendOperations.TakeCurrentKeySpaces(link.Origin, (Rect)path[0], keyOrgn);
                object keyDstn = null;
                //not dynamic connections for Keys in my model,assume they r null
                keyDstn = BendOperations.TakeCurrentKeySpaces(link.Destination, (Rect)path[path.Count - 1], keyDstn);
                if (keyDstn == null || keyOrgn == null)
                    return;
                BendSimple(fixEndPts, link, keyDstn, keyOrgn, (Rect)path[0], (Rect)path[path.Count - 1]);

                return;

            }

            Rect rectIntr = Rect.Empty;

            rectIntr = (Rect)path[0];
            rectIntr.Intersect((Rect)path[1]);
            // p1 joins path[0] and path[1], and p2 joins path[1] and path[2]; with four regions,
            // path[3] is used only for the destination end point.
            Point p1 = new Point(rectIntr.X + rectIntr.Width / 2, rectIntr.Y + rectIntr.Height / 2);



            rectIntr = link.Origin.Bounds;
            rectIntr.Intersect((Rect)path[0]);
            Point pStart;
            Point pS = new Point(rectIntr.X + rectIntr.Width / 2, rectIntr.Y + rectIntr.Height / 2);
            // A flat overlap (height within E) means the region borders the top or bottom of the
            // node, so the corner keeps pS.X and takes p1.Y, giving a vertical first leg. Example:
            // origin (0,0,100,50) and path[0] (0,50,100,30) overlap in (0,50,100,0), so pS is
            // (50,50); with p1 at (70,80), the corner is (50,80).
            if (rectIntr.Height <= Constants.E)
                pStart = new Point(pS.X, p1.Y);
            else
                pStart = new Point(p1.X, pS.Y);


            rectIntr = (Rect)path[1];
            rectIntr.Intersect((Rect)path[2]);
            Point p2 = new Point(rectIntr.X + rectIntr.Width / 2, rectIntr.Y + rectIntr.Height / 2);



            rectIntr = link.Destination.Bounds;
            rectIntr.Intersect((Rect)path[path.Count - 1]);
            Point pEnd;
            Point pE = new Point(rectIntr.X + rectIntr.Width / 2, rectIntr.Y + rectIntr.Height / 2);
            // Same rule at the destination, lining pEnd up with p2.
            if (rectIntr.Height <= Constants.E)
                pEnd = new Point(pE.X, p2.Y);
            else
                pEnd = new Point(p2.X, pE.Y);

            // Point order is origin edge point, its corner, the two inner points, the destination
            // corner, and the destination edge point.
            List<Point> pc = new List<Point>();
            pc.Add(pS);
            pc.Add(pStart);
            pc.Add(p1);
            pc.Add(p2);
            pc.Add(pEnd);
            pc.Add(pE);
            link.SetPoints(pc);

        }

        /// <summary>
        /// True when either side is at most compareTo; IsBendedSimple uses 2, so a 100 by 2 region
        /// is too small. Rect.Empty has negative-infinite size and also counts as too small.
        /// </summary>
        public static bool InfinitySmallRegion(Rect rect, double compareTo)
        {
            if (rect.Width <= compareTo || rect.Height <= compareTo)
                return true;

            return false;
        }
    }
}
