using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a <see cref="ConnectionPoint"/>, which is not attached to a node.
	/// </summary>
	public class DummyConnectionPoint : ConnectionPoint
	{
		/// <summary>
		/// The base is given the link's dummy node, so this end is bound to a point rather than to
		/// a real node.
		/// </summary>
		public DummyConnectionPoint (DiagramLink link, bool incoming, Point point)
			: base (link.GetDummyNode (), link, incoming)
		{
			pointReference.SetFromPoint (null, point);
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public override void AddLinkToNode ()
		{
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public override void RemoveLinkFromNode ()
		{
		}

		/// <summary>
		/// Returns the endpoint as point.
		/// </summary>
		/// <returns>The endpoint.</returns>
		public override Point GetEndPoint ()
		{
			return pointReference.EndPoint;
		}

		/// <summary>
		/// Gets the diagram node, where this connection point is currently docked.
		/// </summary>
		/// <remarks>
		/// Normally this property is not used by end users of the component.
		/// It contains the node at the outer end of a link, or <b>null</b> 
		/// if the end is anchored to a point.
		/// </remarks>
		override protected internal DiagramNode Node {
			// Always the link's dummy node, never a real one.
			get {
				return Link.GetDummyNode ();
			}
		}

		/// <summary>
		/// A tiny non-empty size, so callers that need a node rectangle get one centred near the
		/// end point instead of an empty rectangle.
		/// </summary>
		private static readonly Size size = new Size (0.001, 0.001);
		/// <summary>
		/// Saves the endpoints coordinates in relation to the node, where it is anchored.
		/// </summary>
		public override void SaveEndRelative ()
		{
			// An incoming end is the link's last control point, an outgoing end its first; the
			// point is stored with no node.
			pointReference.SetFromPoint (
				null,
				Incoming ? 
				Link.ControlPoints [Link.ControlPoints.Count - 1] :
				Link.ControlPoints [0]);
		}

		public override Point GetInitialPoint ()
		{
			return GetEndPoint ();
		}

		public override Rect GetNodeRect (bool rotated)
		{
			return new Rect (GetEndPoint (), size);
		}

		/// <summary>
		/// Returns the end point of this connection point.
		/// </summary>
		/// <param name="anchor">An anchor position.</param>
		/// <param name="rotated">Ignored.</param>
		/// <returns>The end point.</returns>
		internal override Point GetAnchorPoint (AnchorPosition anchor, bool rotated)
		{
			return pointReference.EndPoint;
		}

		/// <summary>
		/// Returns the nearest border point to the specified location.
		/// </summary>
		/// <param name="point">A point in diagram coordinates.</param>
		/// <returns>The closest point on the node's boundary.</returns>
		protected internal override AnchorPointDetails GetNearestBorderPoint(Point point)
		{
			// With no border, the nearest border point is the queried point itself.
			return new AnchorPointDetails { EndPoint = point };
		}
	}
}
