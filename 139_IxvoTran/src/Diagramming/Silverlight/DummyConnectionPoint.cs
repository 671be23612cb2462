/*
 * Stands in for a link end that has no real node yet. It borrows the link's dummy node and keeps a
 * fixed diagram-space location in AnchorPointDetails, and position queries read that location
 * instead of working from node bounds and rotation. Adding or removing the link from a node does
 * nothing, and SaveEndRelative re-reads the location from the link's end control point.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <devdoc>
	/// Represents the not-yet-determined end point of a partially created link.
	/// </devdoc>
	public class DummyConnectionPoint: ConnectionPoint
	{
        /// <summary>
        /// Keeps GetNodeRect a near-zero-size rectangle, so overlap tests treat this end as a
        /// single point.
        /// </summary>
        static readonly Size SmallSize = new Size(0.001, 0.001);

		public DummyConnectionPoint(DiagramLink link, bool incoming, Point point)
            : base(link.GetDummyNode(), link, incoming)
		{
            AnchorPointDetails.SetDiagramLocation(null, point);
		}


        public override void AddLinkToNode()
        {
        }

        public override void RemoveLinkFromNode()
        {
        }

        public override Point GetEndPoint()
        {
            return AnchorPointDetails.DiagramLocation;
        }

        protected internal override DiagramNode Node
        {
            get
            {
                return Link.GetDummyNode();
            }
        }

        public override void SaveEndRelative()
        {
            // Incoming ends take the last control point and outgoing ends take the first.
            AnchorPointDetails.SetDiagramLocation(null, 
                Incoming ? Link.ControlPoints[Link.ControlPoints.Count - 1] : Link.ControlPoints[0]);
        }

        public override Point GetInitialPoint()
        {
            return GetEndPoint();
        }

        public override Rect GetNodeRect(bool rotated)
        {
            return new Rect(GetEndPoint(), SmallSize);
        }

        internal override Point GetAnchoredPoint(AnchorPosition anchor, bool useRotation)
        {
            return AnchorPointDetails.DiagramLocation;
        }

        protected internal override AnchorPointDetails GetNearestBorderPoint(Point point)
        {
            return new AnchorPointDetails { DiagramLocation = point };
        }

	}
}
