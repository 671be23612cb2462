/*
 * Builds a layout graph from diagram items and keeps it in step with the diagram. FCGraph gives
 * nodes and then links to a factory, finalizes once, and reads back the node and link collections
 * that layout code uses through IGraph. Layouts can add temporary virtual nodes and links, which
 * also become real diagram items (or VirtualNode/VirtualLink objects), and remove them later; Sync
 * pushes results back by updating every wrapped node and then every link. The Reversed classes
 * swap in/out links and origin/destination, the Virtual classes read a VirtualizingDiagram's
 * VirtualNodes and VirtualLinks, and FCGraphBuilder picks one of four graph classes for a given
 * diagram.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
    internal class FCGraph : IGraph
    {
        /// <summary>
        /// Builds and wraps every node and link; each constructor creates it through the virtual
        /// CreateFactory, so subclasses choose the concrete factory.
        /// </summary>
        private IFactory _factory;
        /// <summary>
        /// The six flags below are stored only by Build and reused by Add and the virtual-item
        /// methods. Graphs made by the Diagram or bool constructors never call Build, so all six
        /// stay false there, even though the Build overloads default ignoreReflexiveLinks and
        /// containersAsSingleNodes to true.
        /// </summary>
        private bool _keepGroups;
        private bool _ignoreLinkDirection;
        private bool _ignoreReflexiveLinks;
        private bool _containersAsSingleNodes;
        private bool _ignoreRepeatingLinks;
        private bool _replaceRoundedLinks;

        private Diagram _diagram;
        /// <summary>
        /// Replaced with the factory's collections after each Build or Add; CreateVirtualNode and
        /// CreateVirtualLink add to them directly instead.
        /// </summary>
        private NodeCollection _nodes;
        private LinkCollection _links;
        /// <summary>
        /// False when link direction is ignored; read through Directed.
        /// </summary>
        private bool directed;

        /// <summary>
        /// Starts an empty directed graph and passes the diagram's Items (or null with no diagram)
        /// to the factory; no nodes are wrapped until Add is called.
        /// </summary>
        public FCGraph(Diagram diagram)
        {
            _diagram = diagram;
            directed = true;
            _nodes = new NodeCollection();
            _links = new LinkCollection();

            _factory = CreateFactory(diagram != null ? diagram.Items : null);
        }

        /// <summary>
        /// Leaves _diagram null, so any path that reads Diagram members is not usable on this
        /// graph.
        /// </summary>
        public FCGraph(bool directed)
        {
            this.directed = directed;
            _nodes = new NodeCollection();
            _links = new LinkCollection();

            _factory = CreateFactory(null);
        }

        /// <summary>
        /// The overloads below fill each omitted flag with a default: reflexive links ignored,
        /// containers as single nodes, repeating links kept, rounded links not replaced. The graph
        /// is undirected exactly when ignoreLinkDirection is true.
        /// </summary>
        public FCGraph(Diagram diagram, IEnumerable items, bool keepGroups)
        {
            _diagram = diagram;
            directed = true;

            Build(items, keepGroups, false, true, true, false, false);
        }

        public FCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection)
        {
            _diagram = diagram;
            directed = !ignoreLinkDirection;

            Build(items, keepGroups, ignoreLinkDirection, true, true, false, false);
        }

        public FCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks)
        {
            _diagram = diagram;
            directed = !ignoreLinkDirection;

            Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, true, false, false);
        }

        public FCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes)
        {
            _diagram = diagram;
            directed = !ignoreLinkDirection;

            Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, false, false);
        }

        public FCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
        {
            _diagram = diagram;
            directed = !ignoreLinkDirection;

            Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, false);
        }

        public FCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool replaceRoundedLinks)
        {
            _diagram = diagram;
            directed = !ignoreLinkDirection;

            Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, replaceRoundedLinks);
        }

        /// <summary>
        /// The flags are stored first so later Add calls wrap items the same way as the initial
        /// build.
        /// </summary>
        private void Build(IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool replaceRoundedLinks)
        {
            _factory = CreateFactory(items);

            _keepGroups = keepGroups;
            _ignoreLinkDirection = ignoreLinkDirection;
            _ignoreReflexiveLinks = ignoreReflexiveLinks;
            _containersAsSingleNodes = containersAsSingleNodes;
            _ignoreRepeatingLinks = ignoreRepeatingLinks;
            _replaceRoundedLinks = replaceRoundedLinks;

            // Every node goes to the factory before any link.
            foreach (object node in GetNodes())
            {
                _factory.CreateNode(node, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
            }

            // GetLinks returns null in this base class, which skips the link pass entirely;
            // VirtualFCGraph supplies the diagram's virtual links here.
            IEnumerable links = GetLinks();
            if (links != null)
                foreach (object link in links)
                {
                    _factory.CreateLink(link, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
                }

            // Finalizing runs once, after all nodes and links, and only then are the resulting
            // collections read back.
            _factory.FinalizeCreation(replaceRoundedLinks);

            _nodes = _factory.Nodes;
            _links = _factory.Links;
        }

        /// <summary>
        /// Override point: the base reads the diagram's Nodes, so _diagram must be set before Build
        /// runs.
        /// </summary>
        protected virtual IEnumerable GetNodes()
        {
            return _diagram.Nodes;
        }

        protected virtual IEnumerable GetLinks()
        {
            return null;
        }

        #region Changes

        /// <summary>
        /// Wraps one more diagram node with the stored flags, finalizes again and re-reads both
        /// collections. Returns null when the factory's result is not an FCNode.
        /// </summary>
        public FCNode Add(DiagramNode node)
        {
            FCNode fcNode = _factory.CreateNode(node, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks) as FCNode;

            _factory.FinalizeCreation(_replaceRoundedLinks);

            _nodes = _factory.Nodes;
            _links = _factory.Links;

            return fcNode;
        }

        /// <summary>
        /// Same steps as the node overload, without returning the wrapper.
        /// </summary>
        public void Add(DiagramLink link)
        {
            _factory.CreateLink(link, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);

            _factory.FinalizeCreation(_replaceRoundedLinks);

            _nodes = _factory.Nodes;
            _links = _factory.Links;
        }

        #endregion

        #region IGraph Members

        /// <summary>
        /// Creates a backing item through CreateNode, wraps it, marks it virtual and adds it to
        /// Nodes. FinalizeCreation gets false here, so the stored replaceRoundedLinks flag is not
        /// applied to virtual items.
        /// </summary>
        public INode CreateVirtualNode(Rect bounds)
        {
            object newNode = CreateNode(bounds);
            INode fcNode = _factory.CreateNode(newNode, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);

            _factory.FinalizeCreation(false);

            fcNode.IsVirtual = true;
            _nodes.Add(fcNode);

            return fcNode;
        }

        /// <summary>
        /// Makes a real ShapeNode through the diagram's item factory. When the factory keeps an
        /// Items map, the node is registered with itself as both key and value.
        /// </summary>
        protected virtual object CreateNode(Rect bounds)
        {
            ShapeNode node = _diagram.Factory.CreateShapeNode(bounds);
            if (_factory.Items != null) _factory.Items.Add(node, node);
            return node;
        }

        public void RemoveVirtualNode(INode node)
        {
            RemoveNode(node);
        }

        /// <summary>
        /// Expects an AbstractFCNode. The backing item is taken out of the diagram only if it is a
        /// DiagramNode still in the diagram's Nodes, but the wrapper is always removed from the
        /// graph.
        /// </summary>
        protected virtual void RemoveNode(INode node)
        {
            DiagramNode item = (node as AbstractFCNode).Owner as DiagramNode;
            if (item != null && _diagram.Nodes.Contains(item)) _diagram.Nodes.Remove(item);
            _nodes.Remove(node);
        }

        /// <summary>
        /// Mirrors CreateVirtualNode for links: builds the backing link, wraps it, finalizes
        /// without rounded-link replacement, marks it virtual and appends it to Links.
        /// </summary>
        public virtual ILink CreateVirtualLink(INode origin, INode destination)
        {
            object newLink = CreateLink(origin, destination);
            ILink fcLink = _factory.CreateLink(newLink, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);

            _factory.FinalizeCreation(false);

            fcLink.IsVirtual = true;
            _links.Add(fcLink);

            return fcLink;
        }

        /// <summary>
        /// Both endpoints must be FCNode instances; their wrapped diagram nodes become the new
        /// link's origin and destination.
        /// </summary>
        protected virtual object CreateLink(INode origin, INode destination)
        {
            DiagramLink item = _diagram.Factory.CreateDiagramLink((origin as FCNode).Node, (destination as FCNode).Node);
            if (_factory.Items != null) _factory.Items.Add(item, item);
            return item;
        }

        public virtual void RemoveVirtualLink(ILink link)
        {
            RemoveLink(link);
        }

        /// <summary>
        /// Expects an AbstractFCLink; the diagram's Links lose the item only if it is a DiagramLink
        /// they still contain.
        /// </summary>
        protected virtual void RemoveLink(ILink link)
        {
            DiagramLink item = (link as AbstractFCLink).Owner as DiagramLink;
            if (item != null && _diagram.Links.Contains(item)) _diagram.Links.Remove(item);
            _links.Remove(link);
        }

        /// <summary>
        /// Writes layout results back: all node wrappers update before any link wrapper.
        /// </summary>
        public void Sync()
        {
            foreach (AbstractFCNode node in _nodes)
                node.Update();

            foreach (AbstractFCLink link in _links)
                link.Update();
        }

        public virtual NodeCollection Nodes
        {
            get { return _nodes; }
        }

        public virtual LinkCollection Links
        {
            get { return _links; }
        }

        public virtual List<ILink> IgnoredLinks
        {
            get { return _factory.IgnoredLinks; }
        }

        public virtual Dictionary<ILink, List<ILink>> IgnoredLinksMap
        {
            get { return _factory.IgnoredLinksMap; }
        }

        /// <summary>
        /// Fixed 2000 by 2000 area starting at the origin, whatever the items' real extent.
        /// </summary>
        public virtual Rect DocRect
        {
            get { return new Rect(0, 0, 2000, 2000); }
        }

        public virtual bool Directed
        {
            get { return directed; }
        }

        /// <summary>
        /// Returns the first node, in collection order, with no incoming links, or null when every
        /// node has one. For the Reversed wrappers below InLinks returns the base OutLinks, so with
        /// those the root is a node with no outgoing links in the diagram's own direction.
        /// </summary>
        public INode Root
        {
            get
            {
                foreach (INode n in _nodes)
                    if (n.InLinks.Count == 0)
                        return n;

                return null;
            }
        }

        /// <summary>
        /// Starts from a zero-size rectangle at (0,0) and merges every node's Bounds. With
        /// includeLinks, only links that wrap a diagram link and report IsModified add their
        /// points, each as a 0.01 by 0.01 rectangle: a point at (300, 50) adds Rect(300, 50, 0.01,
        /// 0.01).
        /// </summary>
        public virtual Rect GetBounds(bool includeLinks)
        {
            Rect result = new Rect(0, 0, 0, 0);

            foreach (FCNode node in _nodes)
                result = Utilities.UnionNonEmptyRects(result, node.Bounds);

            if (includeLinks)
                foreach (FCLink link in _links)
                {
                    if (link.Link == null)
                        continue;

                    if (!link.IsModified)
                        continue;

                    foreach (System.Windows.Point point in link.Points)
                    {
                        result = Utilities.UnionRects(result, new Rect(point, new Size(0.01, 0.01)));
                    }
                }

            return result;
        }

        #endregion

        /// <summary>
        /// Called from every constructor; overrides pick the reversed or virtual factory.
        /// </summary>
        protected virtual IFactory CreateFactory(IEnumerable items)
        {
            return new StraightFactory(items);
        }

        /// <summary>
        /// Read-only views of the graph's state for subclasses.
        /// </summary>
        protected Diagram Diagram
        {
            get { return _diagram; }
        }

        protected IFactory Factory
        {
            get { return _factory; }
        }

        protected bool KeepGroups
        {
            get { return _keepGroups; }
        }

        protected bool IgnoreLinkDirection
        {
            get { return _ignoreLinkDirection; }
        }

        protected bool IgnoreReflexiveLinks
        {
            get { return _ignoreReflexiveLinks; }
        }

        protected bool ContainersAsSingleNodes
        {
            get { return _containersAsSingleNodes; }
        }

        protected bool IgnoreRepeatingLinks
        {
            get { return _ignoreRepeatingLinks; }
        }
    }

    /// <summary>
    /// Swaps in and out links so layouts walk the diagram's links backwards.
    /// </summary>
    internal class ReversedFCNode : FCNode
    {
        public ReversedFCNode()
        {
        }

        public override LinkCollection OutLinks
        {
            get { return base.InLinks; }
        }

        public override LinkCollection InLinks
        {
            get { return base.OutLinks; }
        }
    }

    /// <summary>
    /// Same swap as ReversedFCNode, on the virtual node wrapper.
    /// </summary>
    internal class ReversedVirtualFCNode : VirtualFCNode
    {
        public ReversedVirtualFCNode()
        {
        }

        public override LinkCollection OutLinks
        {
            get { return base.InLinks; }
        }

        public override LinkCollection InLinks
        {
            get { return base.OutLinks; }
        }
    }

    /// <summary>
    /// Swaps endpoints so origin reports the diagram link's destination and destination its origin.
    /// </summary>
    internal class ReversedFCLink : FCLink
    {
        public ReversedFCLink()
        {
        }

        public override INode Origin
        {
            get { return base.Destination; }
        }

        public override INode Destination
        {
            get { return base.Origin; }
        }
    }

    /// <summary>
    /// Same endpoint swap as ReversedFCLink, on the virtual link wrapper.
    /// </summary>
    internal class ReversedVirtualFCLink : VirtualFCLink
    {
        public ReversedVirtualFCLink()
        {
        }

        public override INode Origin
        {
            get { return base.Destination; }
        }

        public override INode Destination
        {
            get { return base.Origin; }
        }
    }

    /// <summary>
    /// Differs from FCGraph only in the factory it creates; its constructors map one to one onto
    /// the base overloads.
    /// </summary>
    internal class ReversedFCGraph : FCGraph
    {
        public ReversedFCGraph(Diagram diagram)
            : base(diagram)
        {
        }

        public ReversedFCGraph(Diagram diagram, IEnumerable items, bool keepGroups)
            : base(diagram, items, keepGroups)
        {
        }

        public ReversedFCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection)
            : base(diagram, items, keepGroups, ignoreLinkDirection)
        {
        }

        public ReversedFCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
        {
        }

        public ReversedFCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
        {
        }

        public ReversedFCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
        {
        }

        public ReversedFCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool replaceRoundedLinks)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, replaceRoundedLinks)
        {
        }

        protected override IFactory CreateFactory(IEnumerable items)
        {
            return new ReversedFactory(items);
        }
    }

    /// <summary>
    /// Works on a VirtualizingDiagram; items are VirtualNode and VirtualLink objects from its
    /// collections, not UI elements.
    /// </summary>
    internal class VirtualFCGraph : FCGraph
    {
        public VirtualFCGraph(VirtualizingDiagram diagram)
            : base(diagram)
        {
        }

        public VirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups)
            : base(diagram, items, keepGroups)
        {
        }

        public VirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection)
            : base(diagram, items, keepGroups, ignoreLinkDirection)
        {
        }

        public VirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
        {
        }

        public VirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
        {
        }

        public VirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
        {
        }

        public VirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool replaceRoundedLinks)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, replaceRoundedLinks)
        {
        }

        protected override IFactory CreateFactory(IEnumerable items)
        {
            return new VirtualFactory(items);
        }

        /// <summary>
        /// Falls back to the diagram's Nodes when the diagram is not a VirtualizingDiagram.
        /// </summary>
        protected override IEnumerable GetNodes()
        {
            VirtualizingDiagram vd = this.Diagram as VirtualizingDiagram;
            if (vd == null)
                return base.GetNodes();
            else
                return vd.VirtualNodes;
        }

        /// <summary>
        /// Unlike the base, supplies a link list, so Build also wraps the diagram's virtual links.
        /// </summary>
        protected override IEnumerable GetLinks()
        {
            VirtualizingDiagram vd = this.Diagram as VirtualizingDiagram;
            if (vd == null)
                return base.GetLinks();
            else
                return vd.VirtualLinks;
        }

        /// <summary>
        /// Starts from Rect.Empty rather than (0,0,0,0) and uses each wrapper's GetBounds. With
        /// includeLinks it merges every link, with no IsModified filter.
        /// </summary>
        public override Rect GetBounds(bool includeLinks)
        {
            Rect result = Rect.Empty;

            foreach (AbstractFCNode node in this.Nodes)
                result = Utilities.UnionNonEmptyRects(result, node.GetBounds());

            if (includeLinks)
                foreach (AbstractFCLink link in this.Links)
                    result = Utilities.UnionNonEmptyRects(result, link.GetBounds());

            return result;
        }

        /// <summary>
        /// Registers the new VirtualNode in the factory's Items map when there is one, and also
        /// adds it to the diagram's VirtualNodes so it is part of the diagram.
        /// </summary>
        protected override object CreateNode(Rect bounds)
        {
            VirtualNode node = new VirtualNode { Bounds = bounds };
            if (this.Factory.Items != null) this.Factory.Items.Add(node, node);

            (this.Diagram as VirtualizingDiagram).VirtualNodes.Add(node);
            return node;
        }

        /// <summary>
        /// Removes the backing virtual node and the node's entry in the graph's node collection.
        /// </summary>
        protected override void RemoveNode(INode node)
        {
            (this.Diagram as VirtualizingDiagram).VirtualNodes.Remove((node as VirtualFCNode).Owner as VirtualNode);
            this.Nodes.Remove(node);
        }

        /// <summary>
        /// Both endpoints must be VirtualFCNode wrappers; their owning VirtualNode objects become
        /// the new link's ends, and the link joins the diagram's VirtualLinks.
        /// </summary>
        protected override object CreateLink(INode origin, INode destination)
        {
            VirtualLink link = new VirtualLink { Origin = (origin as VirtualFCNode).Owner as VirtualNode, Destination = (destination as VirtualFCNode).Owner as VirtualNode };
            if (this.Factory.Items != null) this.Factory.Items.Add(link, link);

            (this.Diagram as VirtualizingDiagram).VirtualLinks.Add(link);
            return link;
        }

        /// <summary>
        /// Removes only the owning VirtualLink from the diagram's VirtualLinks; the graph's Links
        /// collection is not touched here.
        /// </summary>
        protected override void RemoveLink(ILink link)
        {
            (this.Diagram as VirtualizingDiagram).VirtualLinks.Remove((link as VirtualFCLink).Owner as VirtualLink);
        }
    }

    /// <summary>
    /// Virtual graph whose factory is ReversedVirtualFactory; constructors forward unchanged.
    /// </summary>
    internal class ReversedVirtualFCGraph : VirtualFCGraph
    {
        public ReversedVirtualFCGraph(VirtualizingDiagram diagram)
            : base(diagram)
        {
        }

        public ReversedVirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups)
            : base(diagram, items, keepGroups)
        {
        }

        public ReversedVirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection)
            : base(diagram, items, keepGroups, ignoreLinkDirection)
        {
        }

        public ReversedVirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
        {
        }

        public ReversedVirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
        {
        }

        public ReversedVirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
        {
        }

        public ReversedVirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool replaceRoundedLinks)
            : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, replaceRoundedLinks)
        {
        }

        protected override IFactory CreateFactory(IEnumerable items)
        {
            return new ReversedVirtualFactory(items);
        }
    }

    /// <summary>
    /// Supplies empty graphs for a diagram; reversedLinks chooses a reversed class.
    /// </summary>
    internal class FCGraphBuilder : IGraphBuilder
    {
        private Diagram _diagram;
        private bool _reversedLinks;

        public FCGraphBuilder(Diagram diagram, bool reversedLinks)
        {
            _diagram = diagram;
            _reversedLinks = reversedLinks;
        }

        #region IGraphBuilder Members

        /// <summary>
        /// A VirtualizingDiagram gets one of the virtual graphs, any other diagram a plain one. All
        /// four use the one-argument constructor, so nothing is wrapped until nodes are added.
        /// </summary>
        public IGraph Create()
        {
            VirtualizingDiagram vd = _diagram as VirtualizingDiagram;
            if (vd != null)
            {
                if (_reversedLinks)
                    return new ReversedVirtualFCGraph(vd);
                else
                    return new VirtualFCGraph(vd);
            }
            else
            {
                if (_reversedLinks)
                    return new ReversedFCGraph(_diagram);
                else
                    return new FCGraph(_diagram);
            }
        }

        #endregion
    }
}
