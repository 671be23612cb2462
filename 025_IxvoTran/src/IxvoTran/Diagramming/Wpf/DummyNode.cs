using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The placeholder node the unconnected ends of links are attached to: it has no size, is
	/// never drawn or hit, and keeps each link end where it was put (through
	/// DummyConnectionPoint). Each diagram has one (Diagram.Dummy). Written from its callers (the
	/// link controllers, the diagram's copy code, the JSON reader, DiagramLink).
	/// </summary>
	public class DummyNode : DiagramNode
	{
		/// <summary>
		/// Initializes a new instance of the DummyNode class.
		/// </summary>
		public DummyNode()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a new placeholder node of a diagram.
		/// </summary>
		public DummyNode(Diagram parent)
			: base(parent)
		{
			AllowIncomingLinks = true;
			AllowOutgoingLinks = true;
		}

		/// <summary>
		/// Creates a connection that keeps the link end at the specified point.
		/// </summary>
		public override ConnectionPoint CreateConnectionPoint(DiagramLink link, Point point, bool incoming)
		{
			return new DummyConnectionPoint(link, incoming, point);
		}

		/// <summary>
		/// Returns false: the placeholder is never hit.
		/// </summary>
		public override bool ContainsPoint(Point point)
		{
			return false;
		}

		/// <summary>
		/// Returns the point itself: the placeholder has no outline.
		/// </summary>
		public override Point GetIntersection(Point segmentStart, Point segmentEnd)
		{
			return segmentStart;
		}

		/// <summary>
		/// Returns the point itself: the placeholder has no outline.
		/// </summary>
		public override Point GetNearestBorderPoint(Point point)
		{
			return point;
		}

		/// <summary>
		/// Returns the point itself and no anchor.
		/// </summary>
		internal override Point GetNearestAnchorPoint(Point point, bool borderIfNone, DiagramLink link, bool incoming, ref int index)
		{
			index = -1;
			return point;
		}

		/// <summary>
		/// Does nothing: the placeholder does not list the links attached to it.
		/// </summary>
		internal override void AddIncomingLink(DiagramLink link)
		{
		}

		/// <summary>
		/// Does nothing: the placeholder does not list the links attached to it.
		/// </summary>
		internal override void AddOutgoingLink(DiagramLink link)
		{
		}

		/// <summary>
		/// Draws nothing.
		/// </summary>
		public override void Draw(System.Windows.Media.DrawingContext graphics, RenderOptions options)
		{
		}
	}
}
