extern alias common;
using common::IxvoTran.Animations;
using IxvoTran.Diagramming.Wpf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace A
{
    /// <summary>
    /// Wraps a diagram's nodes and links as layout graph vertices and edges built by a factory, and
    /// writes layout results back to the diagram.
    /// </summary>
    internal class UNQ : PT
    {
        private Point offset;
        private MJQ factory;
        private bool keepGroups;
        private bool ignoreLinkDirection;
        private bool ignoreReflexiveLinks;
        private bool containersAsSingleNodes;
        private bool ignoreRepeatingLinks;
        private bool factoryOption;
        private Diagram diagram;
        private IT nodes;
        private VT links;
        private bool directed;

        public UNQ(Diagram diagram)
        {
            this.diagram = diagram;
            this.directed = true;
            this.nodes = new IT();
            this.links = new VT();
            // A null diagram gives the factory no item collection, so helper items created later
            // are not registered with it.
            this.factory = this.FQ(diagram == null ? null : diagram.Items);
        }

        /// <summary>
        /// Builds an empty graph with no diagram; members that reach the diagram (UQ, TQ, YQ, KQ,
        /// PQ) need one, and DocRect returns Rect.Empty.
        /// </summary>
        public UNQ(bool directed)
        {
            this.directed = directed;
            this.nodes = new IT();
            this.links = new VT();
            this.factory = this.FQ(null);
        }

        /// <summary>
        /// Shorter overloads default to honoring link direction, skipping reflexive links and
        /// treating containers as single nodes.
        /// </summary>
        public UNQ(Diagram diagram, IEnumerable items, bool keepGroups)
        {
            this.diagram = diagram;
            this.directed = true;
            this.Build(items, keepGroups, false, true, true, false, false);
        }

        public UNQ(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection)
        {
            this.diagram = diagram;
            // Ignoring link direction makes the graph undirected, so Directed is always the
            // inverse of that flag in these overloads.
            this.directed = !ignoreLinkDirection;
            this.Build(items, keepGroups, ignoreLinkDirection, true, true, false, false);
        }

        public UNQ(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks)
        {
            this.diagram = diagram;
            this.directed = !ignoreLinkDirection;
            this.Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, true, false, false);
        }

        public UNQ(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes)
        {
            this.diagram = diagram;
            this.directed = !ignoreLinkDirection;
            this.Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, false, false);
        }

        public UNQ(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
        {
            this.diagram = diagram;
            this.directed = !ignoreLinkDirection;
            this.Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, false);
        }

        public UNQ(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool factoryOption)
        {
            this.diagram = diagram;
            this.directed = !ignoreLinkDirection;
            this.Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, factoryOption);
        }

        /// <summary>
        /// Nodes must be built before links because each link looks up its end vertices through the
        /// factory.
        /// </summary>
        private void Build(IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool factoryOption)
        {
            // The factory is created before any field is set, so an override of FQ cannot rely on
            // the stored options.
            this.factory = this.FQ(items);
            this.keepGroups = keepGroups;
            this.ignoreLinkDirection = ignoreLinkDirection;
            this.ignoreReflexiveLinks = ignoreReflexiveLinks;
            this.containersAsSingleNodes = containersAsSingleNodes;
            this.ignoreRepeatingLinks = ignoreRepeatingLinks;
            this.factoryOption = factoryOption;
            foreach (object node in this.UQ())
            {
                this.factory.BQ(node, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
            }
            // The base DQ returns null, so only subclasses that supply a link source feed links
            // here; a null result is skipped.
            IEnumerable linkItems = this.DQ();
            if (linkItems != null)
            {
                foreach (object link in linkItems)
                {
                    this.factory.QQ(link, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
                }
            }
            // Finalizes the factory, after which the node and link collections are read back from
            // it.
            this.factory.RQ(factoryOption);
            this.nodes = this.factory.Nodes;
            this.links = this.factory.Links;
        }

        protected virtual IEnumerable UQ()
        {
            return this.diagram.Nodes;
        }

        protected virtual IEnumerable DQ()
        {
            return null;
        }

        /// <summary>
        /// Adds one diagram node after construction; the factory is finalized again and both
        /// collections are re-read, so any earlier Nodes or Links reference may be stale.
        /// </summary>
        public JNQ VQ(DiagramNode node)
        {
            JNQ result = this.factory.BQ(node, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks) as JNQ;
            this.factory.RQ(this.factoryOption);
            this.nodes = this.factory.Nodes;
            this.links = this.factory.Links;
            return result;
        }

        public void VQ(DiagramLink link)
        {
            this.factory.QQ(link, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks);
            this.factory.RQ(this.factoryOption);
            this.nodes = this.factory.Nodes;
            this.links = this.factory.Links;
        }

        /// <summary>
        /// Adds a helper node for layout use; it is flagged virtual and appended directly, in
        /// addition to whatever the factory recorded.
        /// </summary>
        public TT NQ(Rect bounds)
        {
            object item = this.TQ(bounds);
            TT node = this.factory.BQ(item, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks);
            // Helper items finalize the factory with false, whatever factoryOption was given at
            // construction.
            this.factory.RQ(false);
            node.IsVirtual = true;
            this.nodes.Add(node);
            return node;
        }

        protected virtual object TQ(Rect bounds)
        {
            ShapeNode shapeNode = this.diagram.Factory.CreateShapeNode(bounds);
            // The helper shape is transparent so it stays invisible while it is in the diagram.
            shapeNode.Transparent = true;
            if (this.factory.Items != null)
            {
                this.factory.Items.Add(shapeNode, shapeNode);
            }
            return shapeNode;
        }

        public void LQ(TT node)
        {
            this.KQ(node);
        }

        /// <summary>
        /// Removes the backing diagram node only if the diagram still contains it, so removing
        /// twice leaves the diagram unchanged.
        /// </summary>
        protected virtual void KQ(TT node)
        {
            DiagramNode diagramNode = ((RNQ)node).Owner as DiagramNode;
            if (diagramNode != null && this.diagram.Nodes.Contains(diagramNode))
            {
                this.diagram.Nodes.Remove(diagramNode);
            }
            this.nodes.Remove(node);
        }

        /// <summary>
        /// Adds a helper link between two vertices; it is flagged virtual, like NQ, and appended to
        /// the link list.
        /// </summary>
        public virtual YT XQ(TT origin, TT destination)
        {
            object item = this.YQ(origin, destination);
            YT link = this.factory.QQ(item, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks);
            this.factory.RQ(false);
            link.IsVirtual = true;
            this.links.Add(link);
            return link;
        }

        protected virtual object YQ(TT origin, TT destination)
        {
            // The casts assume both vertices are JNQ wrappers of diagram nodes; other vertex types
            // throw.
            DiagramLink DiagramLink = this.diagram.Factory.CreateDiagramLink(((JNQ)origin).Node, ((JNQ)destination).Node);
            // Brush and stroke are transparent so the helper link does not render.
            DiagramLink.Brush = Brushes.Transparent;
            DiagramLink.Stroke = Brushes.Transparent;
            if (this.factory.Items != null)
            {
                this.factory.Items.Add(DiagramLink, DiagramLink);
            }
            return DiagramLink;
        }

        public virtual void GQ(YT link)
        {
            this.PQ(link);
        }

        protected virtual void PQ(YT link)
        {
            DiagramLink DiagramLink = ((LNQ)link).Owner as DiagramLink;
            if (DiagramLink != null)
            {
                if (this.diagram.Links.Contains(DiagramLink))
                {
                    this.diagram.Links.Remove(DiagramLink);
                }
            }
            this.links.Remove(link);
        }

        public void ZQ()
        {
            this.ZQ(false);
        }

        /// <summary>
        /// Writes computed positions back, shifted by Offset; nodes are applied before links.
        /// </summary>
        public void ZQ(bool option)
        {
            foreach (RNQ node in this.nodes)
            {
                node.ACQ(option, this.Offset.X, this.Offset.Y);
            }
            foreach (LNQ link in this.links)
            {
                link.ACQ(this.Offset.X, this.Offset.Y);
            }
        }

        /// <summary>
        /// The animated variant moves only nodes; links are not updated here.
        /// </summary>
        public void ZQ(bool option, AnimationOptions animationOptions, System.Collections.Generic.List<Animation> animations)
        {
            foreach (RNQ node in this.nodes)
            {
                node.ACQ(option, this.Offset.X, this.Offset.Y, animationOptions, animations);
            }
        }

        public virtual IT Nodes
        {
            get
            {
                return this.nodes;
            }
        }

        public virtual VT Links
        {
            get
            {
                return this.links;
            }
        }

        public virtual System.Collections.Generic.List<YT> IgnoredLinks
        {
            get
            {
                return this.factory.IgnoredLinks;
            }
        }

        public virtual System.Collections.Generic.Dictionary<YT, System.Collections.Generic.List<YT>> IgnoredLinksMap
        {
            get
            {
                return this.factory.IgnoredLinksMap;
            }
        }

        public virtual System.Windows.Rect DocRect
        {
            get
            {
                if (this.diagram == null)
                {
                    return System.Windows.Rect.Empty;
                }
                return this.diagram.Bounds;
            }
        }

        public virtual bool Directed
        {
            get
            {
                return this.directed;
            }
        }

        /// <summary>
        /// Returns the first vertex with no incoming links in list order, or null when every vertex
        /// has one, as in a cycle.
        /// </summary>
        public TT Root
        {
            get
            {
                foreach (TT node in this.nodes)
                {
                    if (node.InLinks.Count == 0)
                    {
                        return node;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Starts from a zero rect at the origin, so the result always includes (0,0); for example,
        /// one node at (10,10,5,5) gives (0,0,15,15).
        /// </summary>
        public virtual System.Windows.Rect JQ(bool includeLinks)
        {
            Rect result = new Rect(0.0, 0.0, 0.0, 0.0);
            foreach (JNQ jnq in this.nodes)
            {
                result = InternalUtils.UnionNonEmptyRects(result, jnq.Bounds);
            }
            if (includeLinks)
            {
                foreach (XNQ xnq in this.links)
                {
                    if (xnq.Link != null)
                    {
                        // Only rerouted links add their points; unmodified links are assumed to
                        // lie within node bounds.
                        if (xnq.IsModified)
                        {
                            foreach (Point pt in xnq.Points)
                            {
                                result = InternalUtils.UnionRects(result, new Rect(pt, new Size(0, 0)));
                            }
                        }
                    }
                }
            }
            return result;
        }

        internal Point Offset
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }

        /// <summary>
        /// Subclasses override this to choose the vertex and edge types the graph is built from.
        /// </summary>
        protected virtual MJQ FQ(System.Collections.IEnumerable items)
        {
            return new AJQ(items);
        }

        protected Diagram Diagram
        {
            get
            {
                return this.diagram;
            }
        }

        protected MJQ Factory
        {
            get
            {
                return this.factory;
            }
        }

        protected bool KeepGroups
        {
            get
            {
                return this.keepGroups;
            }
        }

        protected bool IgnoreLinkDirection
        {
            get
            {
                return this.ignoreLinkDirection;
            }
        }

        protected bool IgnoreReflexiveLinks
        {
            get
            {
                return this.ignoreReflexiveLinks;
            }
        }

        protected bool ContainersAsSingleNodes
        {
            get
            {
                return this.containersAsSingleNodes;
            }
        }

        protected bool IgnoreRepeatingLinks
        {
            get
            {
                return this.ignoreRepeatingLinks;
            }
        }
    }

    /// <summary>
    /// The same graph built with the BNQ factory.
    /// </summary>
    internal class PNQ : UNQ
    {
        public PNQ(Diagram diagram) : base(diagram)
        {
        }

        public PNQ(Diagram diagram, IEnumerable items, bool keepGroups) : base(diagram, items, keepGroups)
        {
        }

        public PNQ(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection) : base(diagram, items, keepGroups, ignoreLinkDirection)
        {
        }

        public PNQ(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
        {
        }

        public PNQ(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
        {
        }

        public PNQ(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
        {
        }

        public PNQ(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool factoryOption) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, factoryOption)
        {
        }

        protected override MJQ FQ(IEnumerable items)
        {
            return new BNQ(items);
        }
    }

}
