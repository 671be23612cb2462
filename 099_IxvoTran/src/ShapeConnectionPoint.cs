using IxvoTran.Diagramming;
using System.Drawing;
#if !MAUI
using IxvoTran.Geometry.Geometry2D;
#endif

class ShapeConnectionPoint : ConnectionPoint
{
	public ShapeConnectionPoint(ShapeNode node, DiagramLink link, bool byOrigin)
		:base(node, link, byOrigin)
	{ }

	public ShapeConnectionPoint()
		:base()
	{ }

	protected internal override int GetClassId() { return 6; }

	/// <summary>
	/// Gets the center point of the parent shape node or of its effective container.
	/// </summary>
	public override PointF GetInitialPoint()
	{
		// shapenode connection points may belong to a container
		ContainerNode cnt = ContainerNode.GetEffectiveContainer(Node, Link);
		// When an effective container exists, its center is used and the node's own outline is
		// ignored.
		if (cnt != null)
			return cnt.GetCenter();

		PointF center = ShapeNode.GetCenter();
		// If the center falls outside the outline, a point inside the central polyline is used
		// instead. This needs at least three points, otherwise the outside center is returned.
		if (!ShapeNode.ContainsPoint(center))
		{
#if !MAUI
			// The MAUI flavour has no Polygon (IxvoTran.Geometry.Geometry2D is GDI+ Common's).
			var centralPolyline = ShapeNode.GetCentralPolyline();
			if (centralPolyline != null && centralPolyline.Count > 2)
			{
				Polygon polygon = new Polygon(centralPolyline);
				return polygon.GetInternalPoint();
			}
#endif
		}

		return center;
	}

	public ShapeNode ShapeNode
	{
		get { return Node as ShapeNode; }
	}
}
