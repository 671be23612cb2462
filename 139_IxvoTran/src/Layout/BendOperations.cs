/*
 * Computes the anchor and bend points that route a link between nodes through rectangular free
 * spaces around them. TakeStriktPoint and both TakeSidePoint overloads place a point on one side
 * of a node's bounds, picked by a side string where "Right", "Left" and "Down" are matched and any
 * other value means the top. FivePointsBend calls TakeSidePoint for the end points unless it keeps
 * the link's current ones, then builds a five-point path whose consecutive points share an X or a
 * Y and writes it onto the link. TakeCurrentKeySpaces finds which runtime-data key of a node holds
 * a given free space, and FillHash groups values into per-key lists in a Hashtable.
 */
namespace IxvoTran.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using IxvoTran.Diagramming;
    using System.Windows;

    /// <summary>
    /// General class for the all Bend related operations that are used in the Algorithms.
    /// </summary>
    internal class BendOperations
    {
        /// <summary>
        /// Takes a Point on a Node Bound.
        /// X or Y coord are inherited from emptySpaceBounds depending on the position.
        /// Other is taken from the nodeBounds (on the edge).
        /// </summary>
        /// <param name="position">Determines the edge where the point will be found.</param>
        public static Point TakeStriktPoint(string position, Rect nodeBounds, Rect emptySpaceBounds)
        {
            // The point lies on the chosen node edge, and its position along that edge is the
            // centre of the free space, even if that centre is beyond the node's extent.
            if (position == "Right")
                return new Point(nodeBounds.Right, emptySpaceBounds.Y + emptySpaceBounds.Height / 2);
            else if (position == "Left")
                return new Point(nodeBounds.Left, emptySpaceBounds.Y + emptySpaceBounds.Height / 2);
            else if (position == "Down")
                return new Point(emptySpaceBounds.X + emptySpaceBounds.Width / 2, nodeBounds.Bottom);
            else
                return new Point(emptySpaceBounds.X + emptySpaceBounds.Width / 2, nodeBounds.Top);
        }

        /// <summary>
        /// Places the point at the middle of the overlap between the free space and the node,
        /// measured along the chosen edge. Example: node (0,0,100,50) and space (100,20,40,60) with
        /// "Right" overlap in X=100, Y 20..50, so the result is (100,35).
        /// </summary>
        public static Point TakeSidePoint(string position, Rect nodeBounds, Rect emptySpaceBounds)
        {
            var mergedBounds = emptySpaceBounds;
            mergedBounds.Intersect(nodeBounds);

            // A zero-by-zero overlap, where the rectangles only touch at a corner, is treated like
            // no overlap, and the centre of the whole node edge is used instead.
            if (mergedBounds.IsEmpty || (mergedBounds.Height == 0 && mergedBounds.Width == 0))
                mergedBounds = nodeBounds;

            if (position == "Right")
                return new Point(nodeBounds.Right, mergedBounds.Y + mergedBounds.Height / 2);
            else if (position == "Left")
                return new Point(nodeBounds.Left, mergedBounds.Y + mergedBounds.Height / 2);
            else if (position == "Down")
                return new Point(mergedBounds.X + mergedBounds.Width / 2, nodeBounds.Bottom);
            else
                return new Point(mergedBounds.X + mergedBounds.Width / 2, nodeBounds.Top);
        }

        /// <summary>
        /// Spreads count points evenly along an edge, and index picks one of them. Example: count 3
        /// over a height of 100 gives offsets 25, 50 and 75 for indices 0, 1 and 2, so no point
        /// sits on a corner.
        /// </summary>
        public static Point TakeSidePoint(string position, Rect nodeBounds, Rect emptySpaceBounds, int index, int count)
        {
            Rect mergedBounds;
      
            // The narrower of the free space and the node is used along the edge direction: height
            // for Left/Right and width otherwise.
            if (position == "Right" || position == "Left")
            {
                if (emptySpaceBounds.Height < nodeBounds.Height)
                    mergedBounds = emptySpaceBounds;
                else
                    mergedBounds = nodeBounds;

            }
            else
            {
                if (emptySpaceBounds.Width < nodeBounds.Width)
                    mergedBounds = emptySpaceBounds;
                else
                    mergedBounds = nodeBounds;
            }



            if (position == "Right")
                return new Point(nodeBounds.Right, mergedBounds.Y + ((index + 1) * mergedBounds.Height) / (count + 1));
            else if (position == "Left")
                return new Point(nodeBounds.Left, mergedBounds.Y + ((index + 1) * mergedBounds.Height) / (count + 1));
            else if (position == "Down")
                return new Point(mergedBounds.X + ((index + 1) * mergedBounds.Width) / (count + 1), nodeBounds.Bottom);
            else
                return new Point(mergedBounds.X + ((index + 1) * mergedBounds.Width) / (count + 1), nodeBounds.Top);
        }

        /// <summary>
        /// The function gets emptySpace and iterates throgh the inserted node Hash and
        /// checks if any of the spaces stored matches the provided emptySpace.
        /// </summary>
        /// <param name="node">Node whose runtime data entries are iterated.</param>
        /// <param name="emptySpace">The space to look for.</param>
        /// <returns>The "Key" for the space.</returns>
        public static object TakeCurrentKeySpaces(INode node, Rect emptySpace, object KeyIn)
        {
            // A key that is already set and is not "AllSpaces" is returned unchanged without
            // searching.
            if(KeyIn != null && KeyIn.ToString() != "AllSpaces")
                return KeyIn;
            
            object KeyOut = null;
            foreach (var item in node.RuntimeData)
            {
                // Only entries whose value is a List<object> can hold spaces, so other entries are
                // skipped.
                if (!(item.Value is List<object>))
                {
                    continue;
                }
                else
                {
                    var spaces = (List<object>)item.Value;
                    // The reserved aggregate keys are excluded, so the result names a specific
                    // space group. List.Contains compares the boxed Rect by value.
                    if ((item.Key.ToString() != "AllSpaces" &&
                        item.Key.ToString() != "InitialAllSpaces" &&
                        item.Key.ToString() != "InitialDown" &&
                        item.Key.ToString() != "InitialLeft" &&
                        item.Key.ToString() != "InitialRight" &&
                        item.Key.ToString() != "InitialTop")
                        && spaces.Contains(emptySpace))
                    {
                        KeyOut = item.Key;
                        break;
                    }
                }
            }
            // Null when no qualifying entry contains the space. If several entries do, the first
            // one in enumeration order is returned.
            return KeyOut;
        }

        /// <summary>
        /// Appends Value to the list stored under key, creating the list on first use, and returns
        /// the same Hashtable. An existing value under key must be a List&lt;object&gt;, or the
        /// cast throws.
        /// </summary>
        public static Hashtable FillHash(Hashtable linksContainer, object key, object Value)
        {
            var linkList = new List<object>();
            if (linksContainer.Contains(key))
            {
                linkList = (List<object>)linksContainer[key];
                linkList.Add(Value);
                linksContainer[key] = linkList;
            }
            else
            {
                linkList.Add(Value);
                linksContainer.Add(key, linkList);
            }
            return linksContainer;
        }

        /// <summary>
        /// The key's two objects give the origin and destination side names. The method returns
        /// false, leaving the link's points unchanged, when either name is not one of the four
        /// sides.
        /// </summary>
        public static bool FivePointsBend(
            bool fixStartpts,
            Pair key,
            ILink l,
            Rect emptySpaceOrg,
            Rect emptySpaceDstntn)
        {
            var org = key.FirstObject.ToString();
            var dstn = key.SecondObject.ToString();

            Point first, second;

            Point startpt, endpt;

            // With fixStartpts the link's current first and last points are kept. Otherwise they
            // are recomputed on the node sides facing each free space.
            if (fixStartpts)
                startpt = l.Points[0];
            else
                startpt = BendOperations.TakeSidePoint(org, l.Origin.Bounds, emptySpaceOrg);

            if (fixStartpts)
                endpt = l.Points[l.Points.Count - 1];
            else
                endpt = BendOperations.TakeSidePoint(dstn, l.Destination.Bounds, emptySpaceDstntn);

            // Rect is a value type, so the intersection below changes this copy and not
            // emptySpaceOrg.
            var intSpaces = emptySpaceOrg;

            // Intersection of the two spaces.
            intSpaces.Intersect(emptySpaceDstntn);

            Rect diagonalSegment = Rect.Empty;

            // A segment between the end points is tried only when both ends use the same free
            // space. A result whose width or height equals Constants.E is discarded, and the
            // intersection's midline is used instead.
            if (emptySpaceOrg == emptySpaceDstntn)
            {
                diagonalSegment = RectangleOperations.RoundedSegment(startpt, endpt, Constants.E);

                if (diagonalSegment.Width == Constants.E ||
                    diagonalSegment.Height == Constants.E)
                    diagonalSegment = Rect.Empty;
            }


            Point firstOrg, firstOrgTry, secOrg, secOrgTry;
            // Each leg stays straight: top/bottom exits keep startpt.X and vary Y, side exits keep
            // startpt.Y. firstOrg sits at the origin space's midline, and firstOrgTry sits at the
            // midline of the shared area or segment.
            if (org == "Top" || org == "Down")
            {
                firstOrg = new Point(startpt.X, emptySpaceOrg.Y + emptySpaceOrg.Height / 2);
                if (diagonalSegment.IsEmpty)
                    firstOrgTry = new Point(startpt.X, intSpaces.Y + intSpaces.Height / 2);
                else
                    firstOrgTry = new Point(startpt.X, diagonalSegment.Y + diagonalSegment.Height / 2);
            }
            else if (org == "Left" || org == "Right")
            {
                firstOrg = new Point(emptySpaceOrg.X + emptySpaceOrg.Width / 2, startpt.Y);
                if (diagonalSegment.IsEmpty)
                    firstOrgTry = new Point(intSpaces.X + intSpaces.Width / 2, startpt.Y);
                else
                    firstOrgTry = new Point(diagonalSegment.X + diagonalSegment.Width / 2, startpt.Y);
            }
            else
                return false;

            if (dstn == "Top" || dstn == "Down")
            {
                secOrg = new Point(endpt.X, emptySpaceDstntn.Y + emptySpaceDstntn.Height / 2);
                if (diagonalSegment.IsEmpty)
                    secOrgTry = new Point(endpt.X, intSpaces.Y + intSpaces.Height / 2);
                else
                    secOrgTry = new Point(endpt.X, diagonalSegment.Y + diagonalSegment.Height / 2);
            }
            else if (dstn == "Left" || dstn == "Right")
            {
                secOrg = new Point(emptySpaceDstntn.X + emptySpaceDstntn.Width / 2, endpt.Y);
                if (diagonalSegment.IsEmpty)
                    secOrgTry = new Point(intSpaces.X + intSpaces.Width / 2, endpt.Y);
                else
                    secOrgTry = new Point(diagonalSegment.X + diagonalSegment.Width / 2, endpt.Y);
            }
            else
                return false;

            Rect orgLineBounds, orgLineBoundsTry, secLineBounds, secLineBoundsTry;

            // For a link from a node to itself, firstOrg is used unless it coincides with startpt,
            // which would give a zero-length first leg.
            if (l.Origin == l.Destination)
            {
                if (firstOrg == startpt)
                    first = firstOrgTry;
                else
                    first = firstOrg;
            }
            else
            {
                orgLineBounds = RectangleOperations.Segment(startpt, firstOrg);
                orgLineBoundsTry = RectangleOperations.Segment(startpt, firstOrgTry);

                // Otherwise the candidate with the smaller bounding surface from startpt wins, and
                // a tie goes to firstOrgTry.
                if (RectangleOperations.Surface(orgLineBounds) < RectangleOperations.Surface(orgLineBoundsTry))
                    first = firstOrg;
                else
                    first = firstOrgTry;
            }


            // The destination leg is chosen by the same rules, measured toward endpt.
            if (l.Origin == l.Destination)
            {
                if (secOrg == endpt)
                    second = secOrgTry;
                else
                    second = secOrg;
            }
            else
            {
                secLineBounds = RectangleOperations.Segment(secOrg, endpt);
                secLineBoundsTry = RectangleOperations.Segment(secOrgTry, endpt);

                if (RectangleOperations.Surface(secLineBounds) < RectangleOperations.Surface(secLineBoundsTry))
                    second = secOrg;
                else
                    second = secOrgTry;
            }


            // The corner joining the two legs is placed inside the shared space if possible.
            // Otherwise the opposite corner is used without any containment check.
            var third = new Point(first.X, second.Y);
            if (!intSpaces.Contains(third))
               third = new Point(second.X, first.Y);

            // The order start, first, corner, second, end makes each consecutive pair share an X
            // or a Y coordinate.
            var seqPoints = new List<Point> { startpt, first, third, second, endpt };

            l.SetPoints(seqPoints);

            return true;
        }
    }
}
