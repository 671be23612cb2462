/*
 * Builds layout wrappers for diagram nodes and links, keeping one wrapper per source object and
 * optionally accepting only the items given at construction. SQ and QQ either return the cached
 * wrapper or create one, register it and queue it in pending. VQ then runs JCQ on the queue until
 * it stays empty, and can replace each bezier link with two extra nodes and three segments. The
 * reversed subclasses change only which wrapper types the two protected factory methods create.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
namespace A
{
    using IxvoTran.Diagramming.Wpf;
    using IxvoTran.Diagramming.Wpf.Layout;

    /// <summary>
    /// Cluster that contains nodes and links.
    /// </summary>
    internal class DiagramElementFactory : AKQ
    {
        /// <summary>
        /// When items is null no filter is kept and every node and link passes the item checks;
        /// otherwise each item is keyed by itself, so a repeated or null item makes Dictionary.Add
        /// throw.
        /// </summary>
        public DiagramElementFactory(IEnumerable items)
        {
            if (items != null)
            {
                this.items = new Dictionary<object, object>();
                foreach (var item in items)
                {
                    this.items.Add(item, item);
                }
            }

            nodeMap = new Dictionary<DiagramNode, CB>();
            nodes = new BB();
            linkMap = new Dictionary<DiagramLink, TB>();
            links = new WB();
            ignoredLinks = new List<TB>();
            ignoredLinksMap = new Dictionary<TB, List<TB>>();
            pending = new List<IKQ>();
        }

        public virtual CB SQ(object item, bool flag1, bool flag2, bool flag3, bool flag4, bool flag5)
        {
            var diagramNode = item as DiagramNode;
            if (diagramNode == null)
            {
                return null;
            }

            // QCQ.SWV gets the node, the filter and the wrapper map; its result replaces the node
            // only when flag1 is set, or when it is a ContainerNode and flag4 is set, and a null
            // result never replaces it.
            var resolvedNode = QCQ.SWV(diagramNode, items, nodeMap);
            if (flag1 || (resolvedNode is ContainerNode && flag4))
            {
                if (resolvedNode != null)
                {
                    diagramNode = resolvedNode;
                }
            }

            // The checks below run on the possibly replaced node, so a frozen or unlisted
            // replacement yields null even if the requested node would pass.
            if (diagramNode.Frozen)
            {
                return null;
            }

            if (items != null)
            {
                if (!items.ContainsKey(diagramNode))
                {
                    return null;
                }
            }

            // A repeat request returns the cached wrapper and ignores the new flags.
            if (nodeMap.ContainsKey(diagramNode))
            {
                return nodeMap[diagramNode];
            }

            var layoutNode = SQ();
            // Unlike GraphItemElementFactory, the node is registered before QWV runs. Re-entrant requests for the same
            // node during initialisation therefore get this wrapper back instead of creating a
            // duplicate.
            nodes.Add(layoutNode);
            nodeMap[diagramNode] = layoutNode;
            layoutNode.QWV(diagramNode, flag1, flag2, flag3, flag4, flag5, this);
            pending.Add(layoutNode);
            return layoutNode;
        }

        public virtual TB QQ(object item, bool flag1, bool flag2, bool flag3, bool flag4, bool flag5)
        {
            var diagramLink = item as DiagramLink;
            if (diagramLink == null)
            {
                return null;
            }

            if (diagramLink.IgnoreLayout)
            {
                return null;
            }

            if (items != null)
            {
                if (!items.ContainsKey(diagramLink))
                {
                    return null;
                }

                // With a filter, the link and both endpoints must be listed; a listed link whose
                // Destination is absent returns null.
                if (!items.ContainsKey(diagramLink.Origin))
                {
                    return null;
                }
                if (!items.ContainsKey(diagramLink.Destination))
                {
                    return null;
                }
            }

            if (linkMap.ContainsKey(diagramLink))
            {
                return linkMap[diagramLink];
            }

            var layoutLink = QQ();
            links.Add(layoutLink);
            linkMap[diagramLink] = layoutLink;
            layoutLink.QWV(diagramLink, flag1, flag2, flag3, flag4, flag5, this);
            pending.Add(layoutLink);
            return layoutLink;
        }

        /// <summary>
        /// Every node and segment this class creates, including those from the bezier split, comes
        /// from these two hooks.
        /// </summary>
        protected virtual QCQ SQ()
        {
            return new QCQ();
        }

        protected virtual HCQ QQ()
        {
            return new HCQ();
        }

        public void VQ(bool splitBezierLinks)
        {
            // Each pass snapshots pending and clears it before calling JCQ, so wrappers queued
            // during a pass are handled in the next one; the loop ends only after a pass that
            // queues nothing.
            while (pending.Count > 0)
            {
                var batch = pending.ToArray();
                pending.Clear();
                for (var i = 0; i < batch.Length; i++)
                {
                    batch[i].JCQ(this);
                }
            }

            if (splitBezierLinks)
            {
                var diagramLinks = new List<DiagramLink>(linkMap.Keys);
                foreach (var diagramLink in diagramLinks)
                {
                    if (diagramLink.Shape == LinkShape.Bezier)
                    {
                        var midpoint = GetMidpoint(diagramLink);

                        // we have a bezier link
                        var layoutLink = linkMap[diagramLink];
                        var firstNode = SQ();
                        firstNode.QWV(diagramLink, 1);
                        var secondNode = SQ();
                        secondNode.QWV(diagramLink, 2);

                        var firstSegment = QQ();
                        // The chain runs origin, firstNode, secondNode, destination, and each
                        // segment gets a third of the weight, e.g. weight 6 gives 2 each.
                        firstSegment.QWV(diagramLink, 0, layoutLink.Weight / 3, layoutLink.Origin as QCQ, firstNode);
                        var middleSegment = QQ();
                        middleSegment.QWV(diagramLink, 1, layoutLink.Weight / 3, firstNode, secondNode);
                        var lastSegment = QQ();
                        lastSegment.QWV(diagramLink, 2, layoutLink.Weight / 3, secondNode, layoutLink.Destination as QCQ);

                        // The new nodes and segments go into nodes and links only, not into the
                        // maps or pending, so JCQ is not run on them.
                        nodes.Add(firstNode);
                        nodes.Add(secondNode);

                        links.Add(firstSegment);
                        links.Add(middleSegment);
                        links.Add(lastSegment);

                        // The original link leaves links but stays in linkMap; ZWV and KWV are
                        // then called on its origin and destination with it.
                        var removed = links.Remove(layoutLink);
                        (layoutLink.Origin as QCQ).ZWV(layoutLink);
                        (layoutLink.Destination as QCQ).KWV(layoutLink);
                    }
                }
            }
        }

        private static Point GetMidpoint(DiagramLink link)
        {
            var points = link.ControlPoints;
            // Averages the first and last control points, e.g. (0,0) and (10,4) give (5,2); points
            // in between are not used.
            return new Point((points[0].X + points[points.Count - 1].X) / 2, (points[0].Y + points[points.Count - 1].Y) / 2);
        }

        public virtual BB Nodes => nodes;
        public virtual WB Links => links;
        public IDictionary Items => items;
        public List<TB> IgnoredLinks => ignoredLinks;
        public Dictionary<TB, List<TB>> IgnoredLinksMap => ignoredLinksMap;

        private Dictionary<object, object> items;
        private List<IKQ> pending;
        private Dictionary<DiagramNode, CB> nodeMap;
        private BB nodes;
        private Dictionary<DiagramLink, TB> linkMap;
        private WB links;
        private List<TB> ignoredLinks;
        private Dictionary<TB, List<TB>> ignoredLinksMap;
    }

    /// <summary>
    /// ZCQ and JCQ must derive from QCQ and HCQ to satisfy the overrides.
    /// </summary>
    internal class ReversedDiagramElementFactory : DiagramElementFactory
    {
        public ReversedDiagramElementFactory(IEnumerable items) : base(items)
        {
        }

        protected override QCQ SQ()
        {
            return new ZCQ();
        }

        protected override HCQ QQ()
        {
            return new JCQ();
        }
    }

    internal class ReversedGraphItemElementFactory : GraphItemElementFactory
    {
        public ReversedGraphItemElementFactory(IEnumerable items) : base(items)
        {
        }

        protected override VCQ SQ()
        {
            return new TCQ();
        }

        protected override KCQ QQ()
        {
            return new DCQ();
        }
    }
}
