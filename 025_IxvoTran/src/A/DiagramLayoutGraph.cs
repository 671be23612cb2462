/*
 * Adapts a Diagram into the vertex and edge lists that layout code walks, and writes layout
 * results back to it. On the Build path a factory comes from the virtual CreateFactory. Every item
 * from GetNodes is fed through its BQ and every item from GetLinks through QQ, then RQ runs once
 * and the graph adopts the factory's Nodes and Links. The option flags given to a constructor are
 * kept and reused by Add, CreateVirtualNode and CreateVirtualLink. Sync later pushes positions
 * back through each vertex's and edge's ACQ, shifted by Offset, and ReversedDiagramLayoutGraph
 * builds its factory as BNQ instead.
 */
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
    internal class DiagramLayoutGraph : PT
    {
        /// <summary>
        /// Added to every X and Y handed to ACQ during Sync; it stays (0,0) unless Offset is set.
        /// </summary>
        private Point offset;
        private MJQ factory;
        /// <summary>
        /// The option flags below are set only by Build; graphs made by the two non-Build
        /// constructors leave them all false, so later Add and CreateVirtual calls pass false for
        /// each.
        /// </summary>
        private bool keepGroups;
        private bool ignoreLinkDirection;
        private bool ignoreReflexiveLinks;
        private bool containersAsSingleNodes;
        private bool ignoreRepeatingLinks;
        private bool factoryOption;
        private Diagram diagram;
        private IT nodes;
        private VT links;
        /// <summary>
        /// Reported by Directed; on the Build path it is the inverse of ignoreLinkDirection, and on
        /// its own it does not change what the factory builds.
        /// </summary>
        private bool directed;

        public DiagramLayoutGraph(Diagram diagram)
        {
            this.diagram = diagram;
            this.directed = true;
            // Unlike the Build path, the lists start empty, are not taken from the factory, and
            // the diagram's nodes are not loaded; Add later replaces both lists with the
            // factory's.
            this.nodes = new IT();
            this.links = new VT();
            // Passes the diagram's Items to the factory, or null when there is no diagram.
            this.factory = this.CreateFactory(diagram == null ? null : diagram.Items);
        }

        /// <summary>
        /// Builds an empty graph with no diagram; members that reach the diagram (GetNodes,
        /// CreateNode, CreateLink, RemoveNode, RemoveLink) need one, and DocRect returns Rect.Empty.
        /// </summary>
        public DiagramLayoutGraph(bool directed)
        {
            this.directed = directed;
            this.nodes = new IT();
            this.links = new VT();
            this.factory = this.CreateFactory(null);
        }

        /// <summary>
        /// Keeps link direction, so directed stays true, and uses the chain's defaults: reflexive
        /// links ignored, containers as single nodes, repeating links kept, factory option false.
        /// </summary>
        public DiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups)
        {
            this.diagram = diagram;
            this.directed = true;
            this.Build(items, keepGroups, false, true, true, false, false);
        }

        /// <summary>
        /// Each longer overload adds one more flag and leaves the rest at those defaults, with
        /// Directed set to the inverse of ignoreLinkDirection.
        /// </summary>
        public DiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection)
        {
            this.diagram = diagram;
            this.directed = !ignoreLinkDirection;
            this.Build(items, keepGroups, ignoreLinkDirection, true, true, false, false);
        }

        public DiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks)
        {
            this.diagram = diagram;
            this.directed = !ignoreLinkDirection;
            this.Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, true, false, false);
        }

        public DiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes)
        {
            this.diagram = diagram;
            this.directed = !ignoreLinkDirection;
            this.Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, false, false);
        }

        public DiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
        {
            this.diagram = diagram;
            this.directed = !ignoreLinkDirection;
            this.Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, false);
        }

        public DiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool factoryOption)
        {
            this.diagram = diagram;
            this.directed = !ignoreLinkDirection;
            this.Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, factoryOption);
        }

        private void Build(IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool factoryOption)
        {
            // The factory is created before any field is set, so an override of CreateFactory
            // cannot rely on the stored options.
            this.factory = this.CreateFactory(items);
            this.keepGroups = keepGroups;
            this.ignoreLinkDirection = ignoreLinkDirection;
            this.ignoreReflexiveLinks = ignoreReflexiveLinks;
            this.containersAsSingleNodes = containersAsSingleNodes;
            this.ignoreRepeatingLinks = ignoreRepeatingLinks;
            this.factoryOption = factoryOption;
            // The items argument only reaches the factory; the vertices come from GetNodes, which
            // by default reads diagram.Nodes and so needs a diagram unless a subclass overrides
            // it.
            foreach (object node in this.GetNodes())
            {
                this.factory.BQ(node, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
            }
            // The base GetLinks returns null, so only subclasses that supply a link source feed links
            // here; a null result is skipped.
            IEnumerable linkItems = this.GetLinks();
            if (linkItems != null)
            {
                foreach (object link in linkItems)
                {
                    this.factory.QQ(link, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
                }
            }
            // RQ runs once, after all nodes and links have been fed in, with the stored
            // factoryOption; the lists are read from the factory only after that.
            this.factory.RQ(factoryOption);
            this.nodes = this.factory.Nodes;
            this.links = this.factory.Links;
        }

        protected virtual IEnumerable GetNodes()
        {
            return this.diagram.Nodes;
        }

        protected virtual IEnumerable GetLinks()
        {
            return null;
        }

        /// <summary>
        /// Feeds one node through BQ with the stored flags, runs RQ and re-reads both lists from
        /// the factory; returns null when the vertex from BQ is not a DiagramNodeVertex.
        /// </summary>
        public DiagramNodeVertex Add(DiagramNode node)
        {
            DiagramNodeVertex result = this.factory.BQ(node, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks) as DiagramNodeVertex;
            this.factory.RQ(this.factoryOption);
            this.nodes = this.factory.Nodes;
            this.links = this.factory.Links;
            return result;
        }

        /// <summary>
        /// Same sequence for a single link through QQ; nothing is returned.
        /// </summary>
        public void Add(DiagramLink link)
        {
            this.factory.QQ(link, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks);
            this.factory.RQ(this.factoryOption);
            this.nodes = this.factory.Nodes;
            this.links = this.factory.Links;
        }

        /// <summary>
        /// Creates a helper item via CreateNode, wraps it through BQ, runs RQ with false rather
        /// than the stored factoryOption, flags the vertex virtual and appends it to Nodes.
        /// </summary>
        public TT CreateVirtualNode(Rect bounds)
        {
            object item = this.CreateNode(bounds);
            TT node = this.factory.BQ(item, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks);
            this.factory.RQ(false);
            node.IsVirtual = true;
            this.nodes.Add(node);
            return node;
        }

        protected virtual object CreateNode(Rect bounds)
        {
            // The helper is a transparent shape with the requested bounds, made by the diagram's
            // own factory, so a diagram is required.
            ShapeNode shapeNode = this.diagram.Factory.CreateShapeNode(bounds);
            shapeNode.Transparent = true;
            if (this.factory.Items != null)
            {
                // Registered in the factory's Items with itself as both key and value, but only
                // when the factory has an Items collection.
                this.factory.Items.Add(shapeNode, shapeNode);
            }
            return shapeNode;
        }

        public void RemoveVirtualNode(TT node)
        {
            this.RemoveNode(node);
        }

        protected virtual void RemoveNode(TT node)
        {
            // The cast requires a LayoutVertexBase; the owning DiagramNode leaves the diagram only
            // if it is still there, while the vertex leaves Nodes either way.
            DiagramNode diagramNode = ((LayoutVertexBase)node).Owner as DiagramNode;
            if (diagramNode != null && this.diagram.Nodes.Contains(diagramNode))
            {
                this.diagram.Nodes.Remove(diagramNode);
            }
            this.nodes.Remove(node);
        }

        /// <summary>
        /// Adds a helper link between two vertices; it is flagged virtual, like CreateVirtualNode, and
        /// appended to the link list.
        /// </summary>
        public virtual YT CreateVirtualLink(TT origin, TT destination)
        {
            object item = this.CreateLink(origin, destination);
            // Reuses the stored flags, and RQ runs with false as in CreateVirtualNode.
            YT link = this.factory.QQ(item, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks);
            this.factory.RQ(false);
            link.IsVirtual = true;
            this.links.Add(link);
            return link;
        }

        protected virtual object CreateLink(TT origin, TT destination)
        {
            // The casts assume both vertices are DiagramNodeVertex wrappers of diagram nodes; other vertex types
            // throw.
            DiagramLink DiagramLink = this.diagram.Factory.CreateDiagramLink(((DiagramNodeVertex)origin).Node, ((DiagramNodeVertex)destination).Node);
            // Brush and stroke are both transparent, matching the transparent helper node from
            // CreateNode.
            DiagramLink.Brush = Brushes.Transparent;
            DiagramLink.Stroke = Brushes.Transparent;
            if (this.factory.Items != null)
            {
                this.factory.Items.Add(DiagramLink, DiagramLink);
            }
            return DiagramLink;
        }

        public virtual void RemoveVirtualLink(YT link)
        {
            this.RemoveLink(link);
        }

        protected virtual void RemoveLink(YT link)
        {
            // Mirrors RemoveNode: the cast requires a LayoutEdgeBase, the owning DiagramLink
            // leaves the diagram only if present, and the edge leaves Links regardless.
            DiagramLink DiagramLink = ((LayoutEdgeBase)link).Owner as DiagramLink;
            if (DiagramLink != null)
            {
                if (this.diagram.Links.Contains(DiagramLink))
                {
                    this.diagram.Links.Remove(DiagramLink);
                }
            }
            this.links.Remove(link);
        }

        public void Sync()
        {
            this.Sync(false);
        }

        public void Sync(bool option)
        {
            // All vertices are pushed first, then all edges, each with the same offset; option
            // goes to the vertices only.
            foreach (LayoutVertexBase node in this.nodes)
            {
                node.ACQ(option, this.Offset.X, this.Offset.Y);
            }
            foreach (LayoutEdgeBase link in this.links)
            {
                link.ACQ(this.Offset.X, this.Offset.Y);
            }
        }

        /// <summary>
        /// The animated overload pushes vertices only, handing animationOptions and the shared
        /// animations list to each vertex's ACQ; edges are not synced here.
        /// </summary>
        public void Sync(bool option, AnimationOptions animationOptions, System.Collections.Generic.List<Animation> animations)
        {
            foreach (LayoutVertexBase node in this.nodes)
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

        /// <summary>
        /// Filled as edges are set up: an edge dropped as a repeat is added here, and
        /// IgnoredLinksMap lists dropped edges under the edge they repeat.
        /// </summary>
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

        public TT Root
        {
            get
            {
                // Returns the first vertex in list order that has no incoming links; null for an
                // empty graph or when every vertex has one, as in a cycle. Example: for A→B→C the
                // result is A.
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

        public virtual System.Windows.Rect GetBounds(bool includeLinks)
        {
            // Starts from a zero-size rect at the origin and folds in each vertex's bounds, then,
            // when includeLinks is set, every point of each modified edge that has a link.
            Rect result = new Rect(0.0, 0.0, 0.0, 0.0);
            // The foreach casts every vertex to DiagramNodeVertex and, below, every edge to
            // DiagramLinkEdge, so a graph holding other vertex or edge types throws here.
            foreach (DiagramNodeVertex jnq in this.nodes)
            {
                result = InternalUtils.UnionNonEmptyRects(result, jnq.Bounds);
            }
            if (includeLinks)
            {
                foreach (DiagramLinkEdge xnq in this.links)
                {
                    if (xnq.Link != null)
                    {
                        // Unmodified edges add nothing, so their stored points do not widen the
                        // result.
                        if (xnq.IsModified)
                        {
                            foreach (Point pt in xnq.Points)
                            {
                                // Each route point is merged as a zero-size rect at that point.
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
        /// Called from the base constructors before any subclass constructor body runs, so an
        /// override must not depend on subclass fields.
        /// </summary>
        protected virtual MJQ CreateFactory(System.Collections.IEnumerable items)
        {
            return new AJQ(items);
        }

        /// <summary>
        /// Protected read-only accessors let subclasses reach the diagram, the factory and the
        /// stored flags.
        /// </summary>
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
    /// Offers the base constructors except the one taking only a directed flag, so Directed and the
    /// stored flags follow the same rules; only the factory differs.
    /// </summary>
    internal class ReversedDiagramLayoutGraph : DiagramLayoutGraph
    {
        public ReversedDiagramLayoutGraph(Diagram diagram) : base(diagram)
        {
        }

        public ReversedDiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups) : base(diagram, items, keepGroups)
        {
        }

        public ReversedDiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection) : base(diagram, items, keepGroups, ignoreLinkDirection)
        {
        }

        public ReversedDiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
        {
        }

        public ReversedDiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
        {
        }

        public ReversedDiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
        {
        }

        public ReversedDiagramLayoutGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool factoryOption) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, factoryOption)
        {
        }

        /// <summary>
        /// Runs from the base constructor, so every graph of this type, including one made from a
        /// diagram alone, uses BNQ.
        /// </summary>
        protected override MJQ CreateFactory(IEnumerable items)
        {
            return new BNQ(items);
        }
    }

}
