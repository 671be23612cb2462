/*
 * Chooses where a link attached to a shape node starts: the center of a folded container when one
 * applies, otherwise the node's center, or a point inside the outline polygon when the center
 * falls outside the shape.
 */
using System.Windows;
using System.Collections.Generic;

using IxvoTran.Geometry2D;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a point on a shape node where links can terminate.
    /// </summary>
    internal class ShapeCenterConnectionPoint : ConnectionPoint
    {
        public ShapeCenterConnectionPoint(ShapeNode owner, DiagramLink link, bool head)
          : base(owner, link, head)
        {
        }

        public ShapeCenterConnectionPoint()
        {
        }

        public override Point GetInitialPoint()
        {
            // A non-null container from GetFoldedContainer takes the link's end instead of the
            // node itself.
            ContainerNode container = ContainerNode.GetFoldedContainer(Node, Link);
            if (container != null)
                return container.GetCenter();

            Point center = Node.GetCenter();
            // The center can fall outside a non-convex outline, such as an L-shaped one.
            if (!ShapeNode.ContainsPoint(center))
            {
                List<Point> outline = ShapeNode.GetOutlinePoints();
                // At least three outline points are needed to build a polygon; otherwise the
                // center is returned.
                if (outline != null && outline.Count > 2)
                {
                    Polygon polygon = new Polygon(outline);
                    return polygon.GetInternalPoint();
                }
            }

            return center;
        }

        /// <summary>
        /// Gets the shape node that owns this connection point.
        /// </summary>
        public ShapeNode ShapeNode { get { return Node as ShapeNode; } }
    }
}
