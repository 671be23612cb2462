/*
 * Specialises the force-controlled graph for a VirtualizingDiagram. VirtualFCGraph forwards each
 * constructor to FCGraph and overrides the hooks for enumerating nodes and links, choosing the
 * item factory, computing bounds, and creating or removing auxiliary nodes and links, so these
 * operate on the diagram's Nodes and Links collections of VirtualNode and VirtualLink objects.
 * Auxiliary items go into the diagram and, when present, into m_sortedItems.Items keyed by
 * themselves. ReversedVirtualFCGraph inherits all of this and only swaps in
 * ReversedVirtualFactory.
 */
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
    /// <summary>
    /// Represents a virtual version of the force-controlled graph structure.
    /// </summary>
    internal class VirtualFCGraph : FCGraph
    {
        /// <summary>
        /// Each constructor passes its arguments unchanged to the matching FCGraph constructor; the
        /// VirtualizingDiagram parameter type is what ties the graph to a virtual diagram.
        /// </summary>
        public VirtualFCGraph(VirtualizingDiagram diagram)
            : base(diagram)
        {
        }

        public VirtualFCGraph(
            VirtualizingDiagram diagram, 
            IEnumerable al, bool reversed)
            : base(diagram, al, reversed)
        {
        }

        public VirtualFCGraph(
            VirtualizingDiagram diagram,
            IEnumerable al, bool reversed, bool addNodes)
            : base(diagram, al, reversed, addNodes)
        {
        }

        public VirtualFCGraph(
            VirtualizingDiagram diagram, 
            IEnumerable al, bool reversed, bool addNodes, bool addlinks)
            : base(diagram, al, reversed, addNodes, addlinks)
        {
        }

        public VirtualFCGraph(
            VirtualizingDiagram diagram, 
            IEnumerable al, bool reversed,
            bool addNodes, bool addlinks, bool shortestPath)
            : base(diagram, al, reversed, addNodes, addlinks, shortestPath)
        {
        }

        public VirtualFCGraph(
            VirtualizingDiagram diagram, 
            IEnumerable al, bool reversed, 
            bool addNodes, bool addlinks, bool shortestPath, bool directed)
            : base(diagram, al, reversed, addNodes, addlinks, shortestPath, directed)
        {
        }

        public VirtualFCGraph(
            VirtualizingDiagram diagram, 
            IEnumerable al, bool reversed,
            bool addNodes, bool addlinks, bool shortestPath, bool directed, bool considerCap)
            : base(diagram, al, reversed, addNodes, addlinks, shortestPath, directed, considerCap)
        {
        }

        /// <summary>
        /// Makes the base graph use a VirtualFactory over the given collection instead of its own
        /// factory.
        /// </summary>
        protected override IFactory CreateFactory(IEnumerable collection)
        {
            return new VirtualFactory(collection);
        }

        /// <summary>
        /// Returns the virtual diagram's Nodes when m_diagram is a VirtualizingDiagram and
        /// otherwise falls back to the base enumeration; TheLinks below does the same for links.
        /// </summary>
        protected override IEnumerable TheNodes()
        {
            VirtualizingDiagram virtualDiagram = m_diagram as VirtualizingDiagram;

            if (virtualDiagram != null) // virtual diagram
            {
                return virtualDiagram.Nodes;
            }
            else
                return base.TheNodes();
        }

        protected override IEnumerable TheLinks()
        {
            VirtualizingDiagram virtualDiagram = m_diagram as VirtualizingDiagram;

            if (virtualDiagram != null) // virtual diagram
            {
                return virtualDiagram.Links;
            }
            else
                return base.TheLinks();
        }

        /// <summary>
        /// Unions the bounds of every node and, when incomingLinks is true, of every link, starting
        /// from Rect.Empty through Utilities.UnionNonEmptyRects; with nothing to visit the result
        /// is Rect.Empty.
        /// </summary>
        public override Windows.Foundation.Rect ComputeBounds(bool incomingLinks)
        {
            Windows.Foundation.Rect bounds = Windows.Foundation.Rect.Empty;

            foreach (AbstractFCNode node in m_nodes)
            {
                Windows.Foundation.Rect rect = node.GetBounds();
                bounds = Utilities.UnionNonEmptyRects(bounds, rect);
            }

            if (incomingLinks)
                foreach (AbstractFCLink link in m_links)
                {
                    Windows.Foundation.Rect rect = link.GetBounds();
                    bounds = Utilities.UnionNonEmptyRects(bounds, rect);
                }

            return bounds;
        }

        /// <summary>
        /// Creates a VirtualNode occupying rect, registers it with the sorted items and with the
        /// diagram, and returns it.
        /// </summary>
        protected override object CreateAuxNode(Windows.Foundation.Rect rect)
        {
            VirtualNode n = new();
            n.m_rect = rect;
            IDictionary<object, object> sortedItems = m_sortedItems.Items;
            // The sorted-items dictionary is optional; when it exists the node is stored as both
            // key and value, and a freshly created object cannot collide with an existing key in
            // Add.
            if (sortedItems != null)
                m_sortedItems.Items.Add(n, n);
            ((m_diagram as VirtualizingDiagram).Nodes).Add(n);
            return n;
        }

        /// <summary>
        /// Counterpart of CreateAuxNode: unwraps the VirtualFCNode to its underlying VirtualNode
        /// and removes that from the diagram's Nodes.
        /// </summary>
        protected override void RemoveNodeFromDiagram(INode node)
        {
            (m_diagram as VirtualizingDiagram).Nodes.Remove((node as VirtualFCNode).m_Node as VirtualNode);
        }

        /// <summary>
        /// Builds a VirtualLink whose ends are the VirtualNodes wrapped by the two graph nodes, so
        /// the link connects diagram items rather than graph wrappers.
        /// </summary>
        protected override object CreateAuxLink(INode node1, INode node2)
        {
            VirtualLink l = new();
            l.m_origin = (node1 as VirtualFCNode).m_Node as VirtualNode;
            l.m_destination = (node2 as VirtualFCNode).m_Node as VirtualNode;

            // Registration mirrors CreateAuxNode: an optional sorted-items entry keyed by the link
            // itself, then the diagram's Links collection.
            IDictionary<object, object> sortedItems = m_sortedItems.Items;
            if (sortedItems != null)
                m_sortedItems.Items.Add(l, l);
            (m_diagram as VirtualizingDiagram).Links.Add(l);
            return l;
        }

        /// <summary>
        /// Undoes CreateAuxLink by removing the VirtualLink wrapped by the VirtualFCLink from the
        /// diagram's Links.
        /// </summary>
        protected override void RemoveLinkFromDiagram(ILink lnk)
        {
            (m_diagram as VirtualizingDiagram).Links.Remove((lnk as VirtualFCLink).m_Link as VirtualLink);
        }
    }

    /// <summary>
    /// Represents a reversed version of the VirtualFCGraph class.
    /// </summary>
    internal class ReversedVirtualFCGraph : VirtualFCGraph
    {
        /// <summary>
        /// Constructors forward unchanged to VirtualFCGraph.
        /// </summary>
        public ReversedVirtualFCGraph(VirtualizingDiagram diagram)
            : base(diagram)
        {
        }

        public ReversedVirtualFCGraph(
            VirtualizingDiagram diagram, 
            IEnumerable al, bool reversed)
            : base(diagram, al, reversed)
        {
        }

        public ReversedVirtualFCGraph(
            VirtualizingDiagram diagram,
            IEnumerable al, bool reversed, bool addNodes)
            : base(diagram, al, reversed, addNodes)
        {
        }

        public ReversedVirtualFCGraph(
            VirtualizingDiagram diagram, 
            IEnumerable al, bool reversed, bool addNodes, bool addlinks)
            : base(diagram, al, reversed, addNodes, addlinks)
        {
        }

        public ReversedVirtualFCGraph(
            VirtualizingDiagram diagram, 
            IEnumerable al, bool reversed,
            bool addNodes, bool addlinks, bool shortestPath)
            : base(diagram, al, reversed, addNodes, addlinks, shortestPath)
        {
        }

        public ReversedVirtualFCGraph(
            VirtualizingDiagram diagram, 
            IEnumerable al, bool reversed, 
            bool addNodes, bool addlinks, bool shortestPath, bool directed)
            : base(diagram, al, reversed, addNodes, addlinks, shortestPath, directed)
        {
        }

        public ReversedVirtualFCGraph(VirtualizingDiagram diagram, 
            IEnumerable al, bool reversed,
            bool addNodes, bool addlinks, bool shortestPath, bool directed, bool considerCap)
            : base(diagram, al, reversed, addNodes, addlinks, shortestPath, directed, considerCap)
        {
        }

        /// <summary>
        /// The factory is the only behaviour this class overrides.
        /// </summary>
        protected override IFactory CreateFactory(IEnumerable collection)
        {
            return new ReversedVirtualFactory(collection);
        }
    }
}
