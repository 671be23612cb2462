using IxvoTran.Diagramming.Wpf;
using System.Windows;
using System.Collections;

namespace A
{
    /// <summary>
    /// Graph over a VirtualizingDiagram, which reads virtual nodes and links instead of realized
    /// ones.
    /// </summary>
    internal class VirtualDiagramLayoutGraph : DiagramLayoutGraph
    {
        public VirtualDiagramLayoutGraph(VirtualizingDiagram diagram) : base(diagram)
        {
        }

        public VirtualDiagramLayoutGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups) : base(diagram, items, keepGroups)
        {
        }

        public VirtualDiagramLayoutGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection) : base(diagram, items, keepGroups, ignoreLinkDirection)
        {
        }

        public VirtualDiagramLayoutGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
        {
        }

        public VirtualDiagramLayoutGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
        {
        }

        public VirtualDiagramLayoutGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
        {
        }

        public VirtualDiagramLayoutGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool factoryOption) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, factoryOption)
        {
        }

        protected override MJQ CreateFactory(IEnumerable items)
        {
            return new EJQ(items);
        }

        protected override IEnumerable GetNodes()
        {
            VirtualizingDiagram VirtualizingDiagram = this.Diagram as VirtualizingDiagram;
            if (VirtualizingDiagram == null)
            {
                return base.GetNodes();
            }
            return VirtualizingDiagram.VirtualNodes;
        }

        protected override IEnumerable GetLinks()
        {
            VirtualizingDiagram VirtualizingDiagram = this.Diagram as VirtualizingDiagram;
            if (VirtualizingDiagram == null)
            {
                return base.GetLinks();
            }
            return VirtualizingDiagram.VirtualLinks;
        }

        /// <summary>
        /// Starts from Rect.Empty, so an empty graph gives Rect.Empty rather than a rect at the
        /// origin.
        /// </summary>
        public override Rect GetBounds(bool includeLinks)
        {
            Rect result = Rect.Empty;
            foreach (LayoutVertexBase LayoutVertexBase in this.Nodes)
            {
                result = InternalUtils.UnionNonEmptyRects(result, LayoutVertexBase.ECQ());
            }
            if (includeLinks)
            {
                foreach (LayoutEdgeBase LayoutEdgeBase in this.Links)
                {
                    result = InternalUtils.UnionNonEmptyRects(result, LayoutEdgeBase.ECQ());
                }
            }
            return result;
        }

        /// <summary>
        /// Helper nodes are added to the diagram's virtual node list so they take part like real
        /// items until removed.
        /// </summary>
        protected override object CreateNode(Rect bounds)
        {
            XS XS = new XS();
            XS.Bounds = bounds;
            if (this.Factory.Items != null)
            {
                this.Factory.Items.Add(XS, XS);
            }
            ((VirtualizingDiagram)this.Diagram).VirtualNodes.Add(XS);
            return XS;
        }

        /// <summary>
        /// The removal result is not used; removing a node that is not present does nothing.
        /// </summary>
        protected override void RemoveNode(TT node)
        {
            bool flag = ((VirtualizingDiagram)this.Diagram).VirtualNodes.Remove((((VirtualNodeVertex)node).Owner as XS));
        }

        /// <summary>
        /// Both vertices must wrap XS items; otherwise the link ends are null.
        /// </summary>
        protected override object CreateLink(TT origin, TT destination)
        {
            GS GS = new GS();
            GS.Origin = (((VirtualNodeVertex)origin).Owner as XS);
            GS.Destination = (((VirtualNodeVertex)destination).Owner as XS);
            if (this.Factory.Items != null)
            {
                this.Factory.Items.Add(GS, GS);
            }
            ((VirtualizingDiagram)this.Diagram).VirtualLinks.Add(GS);
            return GS;
        }

        protected override void RemoveLink(YT link)
        {
            bool flag = ((VirtualizingDiagram)this.Diagram).VirtualLinks.Remove((((VirtualLinkEdge)link).Owner as GS));
        }
    }

}
