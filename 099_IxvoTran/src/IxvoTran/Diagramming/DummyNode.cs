using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a transparent node.
	/// </summary>
	public class DummyNode : DiagramNode
	{
		/// <summary>
		/// Creates new instance of the class.
		/// </summary>
		public DummyNode(Diagram parent)
			: base(parent)
		{
		}

		/// <summary>
		/// The point GetIntersection returns: the node has no border to intersect.
		/// </summary>
		private static readonly PointF emptyPoint = PointF.Empty;

		/// <summary>
		/// The node is never saved (each diagram creates its own), so it takes the class id of
		/// the base node kind it stands for.
		/// </summary>
		internal override int GetClassId()
		{
			return 1;
		}

		#region Drawing

		/// <summary>
		/// Not implemented.
		/// </summary>
		public override void Draw(IGraphics graphics, RenderOptions options)
		{
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public override void DrawHandles(IGraphics graphics, HandlesVisualStyle style, RenderOptions options)
		{
		}
		#endregion

		/// <summary>
		/// Does the dummy node show handles?
		/// </summary>
		internal override bool ShowsHandles()
		{
			// The node is invisible and cannot be selected by hand, so no handles are shown.
			return false;
		}

		/// <summary>
		/// Overides DiagramNode::ContainsPoint()
		/// </summary>
		/// <returns>Always returns false.</returns>
		public override bool ContainsPoint(PointF point)
		{
			// Returning false keeps clicks from ever hitting this node.
			return false;
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public override AdjustmentHandle HitTestHandle(PointF point, float distance)
		{
			return null;
		}

		/// <summary>
		/// Every link attached to this node ends at a fixed point instead of a point on the node
		/// border.
		/// </summary>
		public override ConnectionPoint CreateConnectionPoint(
			DiagramLink link, PointF pt, bool incoming)
		{
			return new FixedConnectionPoint(link, incoming, pt);
		}

		public override PointF GetIntersection(PointF segmentStart, PointF segmentEnd)
		{
			// There is no border to intersect, so a shared empty point is returned.
			return emptyPoint;
		}

		public override PointF GetNearestBorderPoint(PointF point)
		{
			// The given point is treated as already lying on the border.
			return point;
		}
	}
}
