/*
 * Builds layout wrappers for OR nodes and LR links with the same item filter, caching and pending
 * queue as DiagramElementFactory, but with no node resolution, no frozen or IgnoreLayout checks
 * and no bezier splitting. SQ and QQ return a cached wrapper or create, register and queue a new
 * one; VQ then drains the queue by calling JCQ.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
namespace A
{
    using IxvoTran.Diagramming.Wpf;

    internal class GraphItemElementFactory : AKQ
    {
        /// <summary>
        /// A null items accepts everything; a repeated or null item makes Dictionary.Add throw.
        /// </summary>
        public GraphItemElementFactory(IEnumerable items)
        {
            if (items != null)
            {
                this.items = new Dictionary<object, object>();
                foreach (object item in items)
                {
                    this.items.Add(item, item);
                }
            }

            nodeMap = new Dictionary<OR, CB>();
            nodes = new BB();
            linkMap = new Dictionary<LR, TB>();
            links = new WB();
            pending = new List<IKQ>();
            ignoredLinks = new List<TB>();
            ignoredLinksMap = new Dictionary<TB, List<TB>>();
        }

        public virtual CB SQ(object item, bool flag1, bool flag2, bool flag3, bool flag4, bool flag5)
        {
            var graphNode = item as OR;
            if (graphNode == null)
            {
                return null;
            }

            // With a filter, unlisted nodes get no wrapper and null is returned.
            if (items != null && !items.ContainsKey(graphNode))
            {
                return null;
            }

            if (nodeMap.ContainsKey(graphNode))
            {
                return nodeMap[graphNode];
            }

            var layoutNode = SQ();
            // QWV runs before the wrapper is stored in nodeMap, so a request for the same node
            // made during QWV does not find it and builds a second wrapper.
            layoutNode.QWV(graphNode, flag1, flag2, flag3, flag4, flag5, this);

            nodes.Add(layoutNode);

            nodeMap[graphNode] = layoutNode;
            pending.Add(layoutNode);
            return layoutNode;
        }

        public TB QQ(object item, bool flag1, bool flag2, bool flag3, bool flag4, bool flag5)
        {
            var graphLink = item as LR;
            if (graphLink == null)
            {
                return null;
            }

            // A link is wrapped only if it and both its endpoints are listed.
            if (items != null)
            {
                if (!items.ContainsKey(graphLink))
                {
                    return null;
                }

                if (!items.ContainsKey(graphLink.Origin))
                {
                    return null;
                }

                if (!items.ContainsKey(graphLink.Destination))
                {
                    return null;
                }
            }

            // Repeat requests return the cached wrapper; flags of later calls are ignored.
            if (linkMap.ContainsKey(graphLink))
            {
                return linkMap[graphLink];
            }

            var layoutLink = QQ();
            // As with nodes, the link is mapped only after QWV returns.
            layoutLink.QWV(graphLink, flag1, flag2, flag3, flag4, flag5, this);

            links.Add(layoutLink);
            linkMap[graphLink] = layoutLink;
            pending.Add(layoutLink);
            return layoutLink;
        }

        public void VQ(bool splitBezierLinks)
        {
            // Each batch is copied and pending cleared first, so wrappers queued by JCQ are
            // handled in a later pass until none remain.
            while (pending.Count > 0)
            {
                var batch = pending.ToArray();
                pending.Clear();
                for (var i = 0; i < batch.Length; i++)
                {
                    batch[i].JCQ(this);
                }
            }
        }

        /// <summary>
        /// ReversedGraphItemElementFactory overrides these to create TCQ and DCQ instead.
        /// </summary>
        protected virtual VCQ SQ()
        {
            return new VCQ();
        }

        protected virtual KCQ QQ()
        {
            return new KCQ();
        }

        public BB Nodes => nodes;
        public WB Links => links;
        public IDictionary Items => items;
        public List<TB> IgnoredLinks => ignoredLinks;
        public Dictionary<TB, List<TB>> IgnoredLinksMap => ignoredLinksMap;

        private Dictionary<object, object> items;
        private Dictionary<OR, CB> nodeMap;
        private BB nodes;
        private Dictionary<LR, TB> linkMap;
        private WB links;
        private List<IKQ> pending;
        private List<TB> ignoredLinks;
        private Dictionary<TB, List<TB>> ignoredLinksMap;
    }
}
