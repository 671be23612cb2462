/*
 * A diagram node whose overrides do minimal work: it creates dummy connection points, reports no
 * segment intersection and skips visual updates.
 */
using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// DummyNode is used for HitTest without unnecessary opieration such as loading the theme.
	/// </summary>
	public class DummyNode : DiagramNode
	{   
		public DummyNode(Diagram parent)
			: base(parent)
		{
		}

		#region DiagramNode internal abstract

		protected internal override ConnectionPoint CreateConnectionPoint(
			DiagramLink link, System.Windows.Point point, bool incoming)
		{
			return new DummyConnectionPoint(link, incoming, point);
		}

		internal override bool IntersectsLineSegment(System.Windows.Point p1, System.Windows.Point p2, bool diagramCoordinates, ref System.Windows.Point intersection)
		{
			// Always false, so the caller's intersection point is left unchanged.
			return false;
		}

		public override Point GetIntersection(Point segmentStart, Point segmentEnd)
		{
			// Returns the segment's start point as is, not a point on the node's outline.
			return segmentStart;
		}
		#endregion

		#region Initialization

		protected internal override void UpdateVisuals(bool updateEffects)
		{
            // do nothing
		}
		#endregion
	}
}
