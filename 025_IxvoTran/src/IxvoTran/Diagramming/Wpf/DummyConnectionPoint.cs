using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a temporary connection point of a link.
    /// </summary>
    internal class DummyConnectionPoint : ConnectionPoint
    {
        /// <summary>
        /// Gives the point a near-zero but non-empty rect.
        /// </summary>
        private static readonly Size SmallSize = new Size(0.001, 0.001);

        // Where the link end is; the file uses it without declaring it.
        private Point absolutePosition;

        /// <summary>
        /// Initializes the ConnectionPoint object.
        /// </summary>
        public DummyConnectionPoint(DiagramLink link, bool incoming, Point point) : base(null, link, incoming)
        {
            absolutePosition = point;
        }
        
        /// <summary>
        /// Never treated as the same node as another end, even another dummy.
        /// </summary>
        public override bool SameNode(ConnectionPoint otherConnectionPoint)
        {
            return false;
        }

        /// <summary>
        /// Dummy connections will always result in a changed link layout.
        /// </summary>
        public override bool LinkChanges(DiagramItem item, Point point)
        {
            return true;
        }

        /// <summary>
        /// The end point is the point itself, so no intersection with an outline is needed.
        /// </summary>
        public override Point GetIntersection(Point pt1, Point pt2)
        {
            // this routine should always return pt1
            return pt1;
        }

        public override Rect GetNodeRect(bool rotated)
        {
            return new Rect(absolutePosition, SmallSize);
        }

        public override void AddLinkToNode()
        {
        }

        public override void RemoveLinkFromNode()
        {
        }

        /// <summary>
        /// Keep the end of the link when the link is moved.
        /// </summary>
        public override void SaveEndRelative()
        {
            // Incoming ends are the last control point, outgoing ends the first.
            if (Incoming)
                absolutePosition = Link.ControlPoints[Link.ControlPoints.Count - 1];
            else
                absolutePosition = Link.ControlPoints[0];
        }

        /// <summary>
        /// Determines the position of the point.
        /// </summary>
        public override Point GetEndPoint()
        {
            return absolutePosition;
        }

        /// <summary>
        /// Determines the position of the point.
        /// </summary>
        public override Point GetInitialPoint()
        {
            return absolutePosition;
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public override bool CanMoveLink(Point point)
        {
            return true;
        }

        /// <summary>
        /// Does nothing, since the end always coincides with the initial point.
        /// </summary>
        public override bool CalculateIntersections()
        {
            // false means no intersections were computed.
            return false;
        }

        /// <summary>
        /// Returns the position of the point.
        /// </summary>
        internal Point GetAnchoredPoint(AnchorPosition anchor, bool useRotation)
        {
            return absolutePosition;	//dummy's have no biases to apply
        }

        /// <summary>
        /// Returns the specified point unchanged.
        /// </summary>
        internal Point ChooseBestPosition(Point p, bool alignToBorder, bool alignToAnchorPoint)
        {
            return p;
        }

        /// <summary>
        /// Enumerates the position of the point.
        /// </summary>
        internal IEnumerable<Point> EnumSidePoints()
        {
            yield return absolutePosition;
        }

        /// <summary>
        /// Gets the dummy node that is used to visualize this point.
        /// </summary>
        public override DiagramNode Node => Link.GetDummyNode();
    }
}
