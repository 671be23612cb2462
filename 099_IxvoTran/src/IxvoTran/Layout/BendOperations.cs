/*
 * Computes anchor and bend points for links between node rectangles, and keeps key-to-list tables
 * of attach points. BendLocation, HitTestOnNode and segment_coordinates each take an edge constant
 * and two rectangles and return one point on a side of the link bounds. Router uses HitTestOnNode
 * for the two endpoints, picks an elbow point on each side and a corner between them, then writes
 * a five-point route back to the link through SetPoints. AddValues builds the key-to-list tables,
 * and GetRect searches a node's AttachPoints for the key whose list holds given bounds.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Layout
{
    internal class BendOperations
    {
        /// <summary>
        /// One coordinate comes from a side of linkBounds and the other from the center of
        /// nodeBounds. With nodeBounds (0,0,100,60) and linkBounds (200,10,40,20), BottomV gives
        /// (240,30). Any edge that does not match falls through to the top-side case, here (50,10).
        /// </summary>
        public static Windows.Foundation.Point BendLocation(string edge, Rect linkBounds, Rect nodeBounds)
        {
            bool c2 = edge == Constants.BottomV;
            if (c2)
                return new Windows.Foundation.Point(linkBounds.Right, nodeBounds.Y + nodeBounds.Height / 2);

            bool c4 = edge == Constants.LeftV;
            if (c4)
                return new Windows.Foundation.Point(linkBounds.Left, nodeBounds.Y + nodeBounds.Height / 2);

            bool c5 = edge == Constants.RightV;
            if (c5)
                return new Windows.Foundation.Point(nodeBounds.X + nodeBounds.Width / 2, linkBounds.Bottom);

            return new Windows.Foundation.Point(nodeBounds.X + nodeBounds.Width / 2, linkBounds.Top);
        }

        /// <summary>
        /// Works like BendLocation, but the centered coordinate comes from the overlap of the two
        /// rectangles instead of from nodeBounds. With node (0,0,100,100) and link (50,20,100,40),
        /// the overlap is (50,20,50,40). Top then gives (150,40), and an unmatched edge gives
        /// (75,20).
        /// </summary>
        public static Windows.Foundation.Point HitTestOnNode(string edge, Rect linkBounds, Rect nodeBounds)
        {
            Rect visible = nodeBounds;
            visible.Intersect(linkBounds);
            // With no overlap, or an overlap that shrinks to a single point, the link bounds are
            // used alone, so the result is the midpoint of a side of linkBounds.
            if (visible.IsEmpty || (visible.Height == 0 && visible.Width == 0))
                visible = linkBounds;
            if (edge == Constants.Top)
                return new Windows.Foundation.Point(linkBounds.Right, visible.Y + visible.Height / 2);
            else if (edge == Constants.Left)
                return new Windows.Foundation.Point(linkBounds.Left, visible.Y + visible.Height / 2);
            else if (edge == Constants.Right)
                return new Windows.Foundation.Point(visible.X + visible.Width / 2, linkBounds.Bottom);
            
            return new Windows.Foundation.Point(visible.X + visible.Width / 2, linkBounds.Top);
        }

        /// <summary>
        /// Spreads several points along one side. Index ind out of segments gets the fraction
        /// (ind+1)/(segments+1) of the chosen rectangle's extent, so ind 0 to segments-1 gives
        /// evenly spaced interior points. For a height of 100 starting at Y 0 with segments 3, ind
        /// 0, 1 and 2 give y 25, 50 and 75.
        /// </summary>
        public static Point segment_coordinates(string edge, Rect linkBounds, Rect nodeBounds, int ind, int segments)
        {
            Rect rectCondition;
            // LeftH and LeftV spread along y and so use the shorter of the two heights; every
            // other edge spreads along x and uses the narrower width. When the two are equal,
            // linkBounds is chosen.
            bool condition = edge == Constants.LeftH || edge == Constants.LeftV;
            if (condition)
            {
                if (nodeBounds.Height < linkBounds.Height)
                    rectCondition = nodeBounds;
                else
                    rectCondition = linkBounds;
            }
            else
            {
                if (nodeBounds.Width < linkBounds.Width)
                    rectCondition = nodeBounds;
                else
                    rectCondition = linkBounds;
            }

            // The spread coordinate comes from rectCondition and the fixed one from a side of
            // linkBounds. Edges other than LeftH, LeftV and DownV fall through to the top side.
            if (edge == Constants.LeftH)
                return new Windows.Foundation.Point(linkBounds.Right, rectCondition.Y + (ind + 1) * rectCondition.Height / (segments + 1));
            else if (edge == Constants.LeftV)
                return new Windows.Foundation.Point(linkBounds.Left, rectCondition.Y + (ind + 1) * rectCondition.Height / (segments + 1));
            else if (edge == Constants.DownV)
                return new Windows.Foundation.Point(rectCondition.X + (ind + 1) * rectCondition.Width / (segments + 1), linkBounds.Bottom);

            return new Windows.Foundation.Point(rectCondition.X + (ind + 1) * rectCondition.Width / (segments + 1), linkBounds.Top);
        }

        /// <summary>
        /// Returns defObj unchanged unless it is null or its text equals Constants.Top. Only then
        /// does it search the node's attach points, returning the key of the first list found in
        /// enumeration order that contains startBounds, or null if no list does.
        /// </summary>
        public static object GetRect(INode node, Rect startBounds, object defObj)
        {
            if (defObj != null && defObj.ToString() != Constants.Top)
                return defObj;

            object key = null;

            foreach (KeyValuePair<object, object> entry in node.AttachPoints)
            {
                if (entry.Value is List<object>)
                {
                    List<object> value = (List<object>)entry.Value;
                    // Keys whose text matches any of these six edge constants are skipped, so only
                    // other keys can be returned.
                    if (entry.Key.ToString() != Constants.Top && entry.Key.ToString() != Constants.BottomV && entry.Key.ToString() != Constants.LeftV
                        && entry.Key.ToString() != Constants.RightV && entry.Key.ToString() != Constants.DownV && entry.Key.ToString() != Constants.LeftH)
                    {
                        if (value.Contains(startBounds))
                        {
                            key = entry.Key;
                            break;
                        }
                    }
                }
            }
            return key;
        }

        /// <summary>
        /// Appends value to the list stored under firstObject, or creates a one-item list when the
        /// key is absent, and returns the same table it was given. An existing entry must hold a
        /// List&lt;object&gt; because it is cast. Adding the same value twice stores it twice.
        /// </summary>
        public static IxvoTran.Diagramming.Hashtable AddValues(IxvoTran.Diagramming.Hashtable attachList, object firstObject, object value)
        {
            List<object> valueList = new List<object>();
            bool contained = attachList.ContainsKey(firstObject);

            if (contained)
            {
                List<object> getValue = (List<object>)attachList[firstObject];
                valueList = getValue;
                valueList.Add(value);
                attachList[firstObject] = valueList;
            }
            else
            {
                valueList.Add(value);
                attachList.Add(firstObject, valueList);
            }
            return attachList;
        }

        /// <summary>
        /// Builds a route of axis-aligned segments and returns true. If either location is not Top,
        /// Down, LeftV or RightV, it returns false and leaves the link's points untouched.
        /// </summary>
        public static bool Router(bool reversed, Pair edge, ILink attachPointedge, Rect start, Rect target)
        {

            String startLocation = edge.FirstObject.ToString();
            String endLocation = edge.SecondObject.ToString();

            // When reversed, the link's existing first and last points stay as the endpoints, so
            // Points must already hold at least one point. Otherwise each endpoint comes from
            // HitTestOnNode, with the attached node's bounds as the link bounds and start or
            // target as the node bounds.
            Windows.Foundation.Point reference;
            if (reversed)
                reference = attachPointedge.Points[0];
            else
                reference = HitTestOnNode(startLocation, attachPointedge.FromNode.Bounds, start);

            Windows.Foundation.Point reference1;
            if (reversed)
                reference1 = attachPointedge.Points[attachPointedge.Points.Count - 1];
            else
                reference1 = HitTestOnNode(endLocation, attachPointedge.ToNode.Bounds, target);

            // The overlap of start and target supplies the middle coordinate unless visible is set
            // below.
            Rect intersectBounds = start;
            intersectBounds.Intersect(target);
            Rect visible = Windows.Foundation.Rect.Empty;

            // visible is built from the two endpoints only when both rectangles are equal. It is
            // emptied again when either of its sides equals Constants.NoOverlayEH, and the overlap
            // is then used instead.
            if (start == target)
            {
                visible = RectangleOperations.RectFromPoints(reference, reference1, Constants.NoOverlayEH);
                if (visible.Width == Constants.NoOverlayEH || visible.Height == Constants.NoOverlayEH)
                    visible = Windows.Foundation.Rect.Empty;
            }

            Windows.Foundation.Point baseCoord, middleCoord;
            Windows.Foundation.Point endBaseCoord, endMiddleCoord;

            // For Top or Down the elbow candidates keep the endpoint's x: baseCoord lies on the
            // horizontal center line of start, and middleCoord on the center line of visible or
            // the overlap. LeftV and RightV do the same with x and y swapped.
            if (startLocation == Constants.Top || startLocation == Constants.Down)
            {
                baseCoord = new Windows.Foundation.Point(reference.X, start.Y + start.Height / 2);
                if (visible.IsEmpty == true)
                    middleCoord = new Windows.Foundation.Point(reference.X, intersectBounds.Y + intersectBounds.Height / 2);
                else
                    middleCoord = new Windows.Foundation.Point(reference.X, visible.Y + visible.Height / 2);
            }
            else if (startLocation == Constants.LeftV || startLocation == Constants.RightV)
            {
                baseCoord = new Windows.Foundation.Point(start.X + start.Width / 2, reference.Y);
                if (visible.IsEmpty)
                    middleCoord = new Windows.Foundation.Point(intersectBounds.X + intersectBounds.Width / 2, reference.Y);
                else
                    middleCoord = new Windows.Foundation.Point(visible.X + visible.Width / 2, reference.Y);
            }
            else
                return false;

            if (endLocation == Constants.Top || endLocation == Constants.Down)
            {
                endBaseCoord = new Windows.Foundation.Point(reference1.X, target.Y + target.Height / 2);
                if (visible.IsEmpty)
                    endMiddleCoord = new Windows.Foundation.Point(reference1.X, intersectBounds.Y + intersectBounds.Height / 2);
                else
                    endMiddleCoord = new Windows.Foundation.Point(reference1.X, visible.Y + visible.Height / 2);
            }
            else if (endLocation == Constants.LeftV || endLocation == Constants.RightV)
            {
                endBaseCoord = new Windows.Foundation.Point(target.X + target.Width / 2, reference1.Y);
                if (visible.IsEmpty)
                    endMiddleCoord = new Windows.Foundation.Point(intersectBounds.X + intersectBounds.Width / 2, reference1.Y);
                else
                    endMiddleCoord = new Windows.Foundation.Point(visible.X + visible.Width / 2, reference1.Y);
            }
            else
                return false;

            Windows.Foundation.Point middle;
            Windows.Foundation.Point start_middle;
            // For a link from a node back to itself, the base point is used unless it equals the
            // endpoint; in that case the middle point keeps the elbow off the endpoint.
            if (attachPointedge.FromNode == attachPointedge.ToNode)
            {
                if (baseCoord == reference)
                    middle = middleCoord;
                else
                    middle = baseCoord;
            }
            else
            {
                Rect startLinkRect = RectangleOperations.RectFromPoints(reference, baseCoord);
                Rect middleLinkRect = RectangleOperations.RectFromPoints(reference, middleCoord);

                // Otherwise the candidate whose span from the endpoint has the smaller RectArea is
                // used, and a tie goes to middleCoord.
                if (RectangleOperations.RectArea(startLinkRect) < RectangleOperations.RectArea(middleLinkRect))
                    middle = baseCoord;
                else middle = middleCoord;
            }

            // The end side makes the same choice with endBaseCoord, endMiddleCoord and reference1.
            if (attachPointedge.FromNode == attachPointedge.ToNode)
            {
                if (endBaseCoord == reference1)
                    start_middle = endMiddleCoord;
                else
                    start_middle = endBaseCoord;
            }
            else
            {
                Rect endLinkRect = RectangleOperations.RectFromPoints(endBaseCoord, reference1);
                Rect endMiddleLinkRect = RectangleOperations.RectFromPoints(endMiddleCoord, reference1);

                if (RectangleOperations.RectArea(endLinkRect) < RectangleOperations.RectArea(endMiddleLinkRect))
                    start_middle = endBaseCoord;
                else
                    start_middle = endMiddleCoord;
            }

            // middle2 joins the two elbows with one horizontal and one vertical segment. The
            // corner that takes its x from middle is preferred, and the other corner is used when
            // the first lies outside the overlap of start and target.
            Windows.Foundation.Point middle2 = new Windows.Foundation.Point(middle.X, start_middle.Y);
            if (!intersectBounds.Contains(middle2))
                middle2 = new Windows.Foundation.Point(start_middle.X, middle.Y);

            // The route runs start endpoint, start elbow, corner, end elbow, end endpoint, and
            // SetPoints replaces the link's points with it.
            List<Point> temp = new List<Point>();
            temp.Add(reference);
            temp.Add(middle);
            temp.Add(middle2);
            temp.Add(start_middle);
            temp.Add(reference1);
            attachPointedge.SetPoints(temp);

            return true;
        }
    }
}
