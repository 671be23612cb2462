/*
 * Holds a selection state as plain settable references to an item collection, a node collection
 * and a link collection, plus an active item. It also declares a connection point for shape nodes.
 * That point starts at the center of a containing node when there is one, otherwise at the node's
 * center, and it moves to an interior point of the shape's outline when that center lies outside
 * the shape.
 */
using System.Collections.Generic;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    /// <summary>
    /// Provides a "snapshot" of the selected Diagram items
    /// </summary>
    internal class SelectionSnapshot
    {
        public DiagramItemCollection SelectedItems
        {
            get { return selectedItems; }
            set { selectedItems = value; }
        }

        public DiagramNodeCollection SelectedNodes
        {
            get { return selectedNodes; }
            set { selectedNodes = value; }
        }

        public DiagramLinkCollection SelectedLinks
        {
            get { return selectedLinks; }
            set { selectedLinks = value; }
        }

        public DiagramItem ActiveItem
        {
            get { return activeItem; }
            set { activeItem = value; }
        }

        private DiagramItemCollection selectedItems;
        private DiagramNodeCollection selectedNodes;
        private DiagramLinkCollection selectedLinks;
        private DiagramItem activeItem;
    }

    internal class ShapeConnectionPoint : ConnectionPoint
    {
        public ShapeConnectionPoint(ShapeNode node, DiagramLink link, bool head)
            : base(node, link, head)
        {
        }

        public ShapeConnectionPoint()
        {
        }

        public override System.Windows.Point GetInitialPoint()
        {
            // When MLQ yields a container for this node and link, that container's center is used
            // in place of the node's own.
            ContainerNode parent = ContainerNode.MLQ(Node, Link);
            if (parent != null)
            {
                return parent.GetCenter();
            }

            System.Windows.Point result = Node.GetCenter();
            // A center outside the shape is replaced by an interior point of the polygon built
            // from XZV. A null list or fewer than three points cannot form a polygon, so in that
            // case the center is kept.
            if (!ShapeNode.ContainsPoint(result))
            {
                System.Collections.Generic.List<System.Windows.Point> points = ShapeNode.XZV();
                if (points != null && points.Count > 2)
                {
                    IxvoTran.Geometry2D.Polygon polygon = new IxvoTran.Geometry2D.Polygon(points);
                    return polygon.GetInternalPoint();
                }
            }

            return result;
        }

        public ShapeNode ShapeNode
        {
            // This is null when Node is not a ShapeNode, and GetInitialPoint reaches ContainsPoint
            // on it whenever no container is found.
            get { return this.Node as ShapeNode; }
        }
    }
}
