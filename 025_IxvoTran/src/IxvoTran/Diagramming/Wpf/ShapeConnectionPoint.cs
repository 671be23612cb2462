using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming;
using IxvoTran.Geometry2D;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents a point on the link endpoint which can be changed by the user.
	/// </summary>
	class ShapeConnectionPoint: ConnectionPoint
	{
        /// <summary>
        /// Instantiates a nrew instance of the ShapeConnectionPoint class.
        /// </summary>
		public ShapeConnectionPoint(ShapeNode node, DiagramLink link, bool incoming)
			: base(node, link, incoming)
		{
		}

        /// <summary>
        /// Leaves Node and Link unset; they must be assigned before GetInitialPoint or ShapeNode is
        /// used.
        /// </summary>
        public ShapeConnectionPoint()
        {
        }

        public override Point GetInitialPoint()
		{
			// Use the center of the hiding container or a point inside the node's shape
			ContainerNode container = ContainerNode.GetHidingContainer(Node, Link);

			if (container != null)
				return container.GetCenter();
			else
			{
				Point p = Node.GetCenter();

				// The center of a concave shape can lie outside it; when that happens an internal
				// point of its outline polygon is used.
				if (!ShapeNode.ContainsPoint(p))
				{
					List<Point> points = ShapeNode.GetPolygon();

					// At least three points are needed to form a polygon; otherwise the center is
					// kept even though it lies outside the shape.
					if (points != null && points.Count > 2)
					{
						Polygon pg = new Polygon(points);
						return pg.GetInternalPoint();
					}
				}

				return p;
			}
		}

        /// <summary>
        /// Gets the parent node of the point represented as ShapeNode.
        /// </summary>
		public ShapeNode ShapeNode
		{
			// Null when the node is not a ShapeNode, and GetInitialPoint then throws.
			get { return Node as ShapeNode; }
		}
	}
}
