using System.Windows;

using Point = System.Windows.Point;
using Size  = System.Windows.Size;
using Rect  = System.Windows.Rect;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a point in a link control path.
	/// </summary>
	public class DummyConnectionPoint : ConnectionPoint
	{
		/// <summary>
		/// A rectangle this tiny gives the free point a non-empty box for intersection tests.
		/// </summary>
		static readonly Size SmallSize = new Size(0.001, 0.001);

		/// <summary>
		/// Initializes a new instance of the DummyConnectionPoint class.
		/// </summary>
		/// <param name="link">The owner link.</param>
		/// <param name="incoming">Indicates a link segment end.</param>
		/// <param name="point">The location of the point in diagram coordinates.</param>
		public DummyConnectionPoint(DiagramLink link, bool incoming, Point point)
			: base(link.GetDummyNode(), link, incoming)
		{
			// The location is stored in absolute diagram coordinates with no node, because this
			// point is not attached to a real node.
			AnchorPointDetails.SetDiagramLocation(null, point);
		}

		/// <summary>
		/// A dummy node keeps no link lists, so adding and removing are no-ops.
		/// </summary>
		public override void AddLinkToNode()
		{

		}

		public override void RemoveLinkFromNode()
		{

		}

		/// <summary>
		/// Always returns the stored absolute location, without rotation or percentage mapping.
		/// </summary>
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
			// The location is refreshed from the link's own first or last control point. This
			// requires at least one control point.
			AnchorPointDetails.SetDiagramLocation(null, Incoming ?
				Link.ControlPoints[Link.ControlPoints.Count - 1] : Link.ControlPoints[0]);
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

		/// <summary>
		/// With no border, the nearest border point is the query point itself.
		/// </summary>
		protected internal override AnchorPointDetails GetNearestBorderPoint(Point point)
		{
			return new AnchorPointDetails
			{
				DiagramLocation = point
			};
		}
	}
}
