using IxvoTran.Diagramming.Wpf;
using System.Windows;
using System.Collections;

namespace A
{
    /// <summary>
    /// Graph over a VirtualizingDiagram, which reads virtual nodes and links instead of realized
    /// ones.
    /// </summary>
    internal class FNQ : UNQ
    {
        public FNQ(VirtualizingDiagram diagram) : base(diagram)
        {
        }

        public FNQ(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups) : base(diagram, items, keepGroups)
        {
        }

        public FNQ(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection) : base(diagram, items, keepGroups, ignoreLinkDirection)
        {
        }

        public FNQ(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
        {
        }

        public FNQ(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
        {
        }

        public FNQ(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
        {
        }

        public FNQ(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool factoryOption) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, factoryOption)
        {
        }

        protected override MJQ FQ(IEnumerable items)
        {
            return new EJQ(items);
        }

        protected override IEnumerable UQ()
        {
            VirtualizingDiagram VirtualizingDiagram = this.Diagram as VirtualizingDiagram;
            if (VirtualizingDiagram == null)
            {
                return base.UQ();
            }
            return VirtualizingDiagram.VirtualNodes;
        }

        protected override IEnumerable DQ()
        {
            VirtualizingDiagram VirtualizingDiagram = this.Diagram as VirtualizingDiagram;
            if (VirtualizingDiagram == null)
            {
                return base.DQ();
            }
            return VirtualizingDiagram.VirtualLinks;
        }

        /// <summary>
        /// Starts from Rect.Empty, so an empty graph gives Rect.Empty rather than a rect at the
        /// origin.
        /// </summary>
        public override Rect JQ(bool includeLinks)
        {
            Rect result = Rect.Empty;
            foreach (RNQ RNQ in this.Nodes)
            {
                result = InternalUtils.UnionNonEmptyRects(result, RNQ.ECQ());
            }
            if (includeLinks)
            {
                foreach (LNQ LNQ in this.Links)
                {
                    result = InternalUtils.UnionNonEmptyRects(result, LNQ.ECQ());
                }
            }
            return result;
        }

        /// <summary>
        /// Helper nodes are added to the diagram's virtual node list so they take part like real
        /// items until removed.
        /// </summary>
        protected override object TQ(Rect bounds)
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
        protected override void KQ(TT node)
        {
            bool flag = ((VirtualizingDiagram)this.Diagram).VirtualNodes.Remove((((NNQ)node).Owner as XS));
        }

        /// <summary>
        /// Both vertices must wrap XS items; otherwise the link ends are null.
        /// </summary>
        protected override object YQ(TT origin, TT destination)
        {
            GS GS = new GS();
            GS.Origin = (((NNQ)origin).Owner as XS);
            GS.Destination = (((NNQ)destination).Owner as XS);
            if (this.Factory.Items != null)
            {
                this.Factory.Items.Add(GS, GS);
            }
            ((VirtualizingDiagram)this.Diagram).VirtualLinks.Add(GS);
            return GS;
        }

        protected override void PQ(YT link)
        {
            bool flag = ((VirtualizingDiagram)this.Diagram).VirtualLinks.Remove((((GNQ)link).Owner as GS));
        }
    }

}
