/*
 * Adapts a Diagram to the layout engine's IGraph by having an IFactory wrap diagram nodes and
 * links as layout INode and ILink objects. The constructors that take items run Build, which hands
 * all nodes and then any supplied links to the factory with one set of options, calls
 * FinalizeCreation and then adopts the factory's Nodes and Links. Later Add and CreateVirtual
 * calls reuse the stored options. Sync then writes wrapper positions back, shifted by Offset.
 */
extern alias common;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Layout;
using common::IxvoTran.Animations;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	using Animation = common::IxvoTran.Animations.Animation;
	internal class FCGraph : IGraph
	{
		/// <summary>
		/// Made by the virtual CreateFactory; the Nodes, Links and ignored-link data this graph
		/// reports come from it.
		/// </summary>
		IFactory _factory;
		/// <summary>
		/// The option fields are set only by Build and stay false in graphs made by the two short
		/// constructors; Add and the virtual-item methods pass them to the factory.
		/// </summary>
		bool _keepGroups;
		bool _ignoreLinkDirection;
		bool _ignoreReflexiveLinks;
		bool _containersAsSingleNodes;
		bool _ignoreRepeatingLinks;
		bool _replaceRoundedLinks;

		Diagram _diagram;
		NodeCollection _nodes;
		LinkCollection _links;
		/// <summary>
		/// True for diagram-based graphs unless ignoreLinkDirection was passed as true.
		/// </summary>
		bool directed;

		/// <summary>
		/// Wraps nothing yet: both collections start empty and fill only through Add. CreateFactory
		/// is virtual, so an override runs here before any subclass constructor body and must not
		/// rely on subclass state.
		/// </summary>
		public FCGraph(Diagram diagram)
		{
			_diagram = diagram;
			this.directed = true;

			_nodes = new NodeCollection();
			_links = new LinkCollection();

			_factory = CreateFactory(diagram?.Items);
		}

		public FCGraph(bool directed)
		{
			this.directed = directed;

			_nodes = new NodeCollection();
			_links = new LinkCollection();

			_factory = CreateFactory(null);
		}

		/// <summary>
		/// Passes ignoreReflexiveLinks and containersAsSingleNodes as true and the last two options
		/// as false; the longer overloads replace these defaults one at a time.
		/// </summary>
		public FCGraph(Diagram diagram, IEnumerable items, bool keepGroups)
		{
			_diagram = diagram;
			this.directed = true;
			Build(items, keepGroups, false, true, true, false, false);
		}

		public FCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection)
		{
			_diagram = diagram;
			this.directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, true, true, false, false);
		}

		public FCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks)
		{
			_diagram = diagram;
			this.directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, true, false, false);
		}

		public FCGraph(
			Diagram diagram,
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes)
		{
			_diagram = diagram;
			this.directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, false, false);
		}

		public FCGraph(
			Diagram diagram,
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks)
		{
			_diagram = diagram;
			this.directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, false);
		}

		public FCGraph(
			Diagram diagram,
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks,
			bool replaceRoundedLinks)
		{
			_diagram = diagram;
			this.directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, replaceRoundedLinks);
		}

		private void Build(
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks,
			bool replaceRoundedLinks)
		{
			_factory = CreateFactory(items);
			// The options are stored so later Add and virtual-item calls wrap items the same way
			// as this first pass.
			_keepGroups = keepGroups;
			_ignoreLinkDirection = ignoreLinkDirection;
			_ignoreReflexiveLinks = ignoreReflexiveLinks;
			_containersAsSingleNodes = containersAsSingleNodes;
			_ignoreRepeatingLinks = ignoreRepeatingLinks;
			_replaceRoundedLinks = replaceRoundedLinks;

			// Nodes come from the overridable GetNodes, and every one reaches the factory before
			// any link does.
			foreach (object node in GetNodes())
			{
				_factory.CreateNode(
					node,
					keepGroups,
					ignoreLinkDirection,
					ignoreReflexiveLinks,
					containersAsSingleNodes,
					ignoreRepeatingLinks);
			}

			// The base GetLinks returns null, so this loop runs only when a subclass such as
			// VirtualFCGraph supplies links.
			IEnumerable links = GetLinks();
			if (links != null)
			{
				foreach (object link in links)
				{
					_factory.CreateLink(
						link,
						keepGroups,
						ignoreLinkDirection,
						ignoreReflexiveLinks,
						containersAsSingleNodes,
						ignoreRepeatingLinks);
				}
			}

			_factory.FinalizeCreation(replaceRoundedLinks);

			// The collections are read only after FinalizeCreation, so they hold what that step
			// produced.
			_nodes = _factory.Nodes;
			_links = _factory.Links;
		}

		protected virtual IEnumerable GetNodes()
		{
			return _diagram.Nodes;
		}

		protected virtual IEnumerable GetLinks()
		{
			return null;
		}

		/// <summary>
		/// Wraps one node with the stored options and refreshes both collections from the factory;
		/// returns null if the wrapper is not an FCNode.
		/// </summary>
		public FCNode Add(DiagramNode node)
		{
			FCNode result = _factory.CreateNode(
				node,
				_keepGroups,
				_ignoreLinkDirection,
				_ignoreReflexiveLinks,
				_containersAsSingleNodes,
				_ignoreRepeatingLinks) as FCNode;
			_factory.FinalizeCreation(_replaceRoundedLinks);
			_nodes = _factory.Nodes;
			_links = _factory.Links;

			return result;
		}

		public void Add(DiagramLink link)
		{
			_factory.CreateLink(
				link,
				_keepGroups,
				_ignoreLinkDirection,
				_ignoreReflexiveLinks,
				_containersAsSingleNodes,
				_ignoreRepeatingLinks);
			_factory.FinalizeCreation(_replaceRoundedLinks);
			_nodes = _factory.Nodes;
			_links = _factory.Links;
		}

		/// <summary>
		/// Wraps a transparent helper from CreateNode and flags it IsVirtual. FinalizeCreation gets
		/// false whatever replaceRoundedLinks was, and the wrapper is added to the current Nodes
		/// instead of re-reading the factory's.
		/// </summary>
		public INode CreateVirtualNode(Rect bounds)
		{
			object node = CreateNode(bounds);
			INode result = _factory.CreateNode(
				node,
				_keepGroups,
				_ignoreLinkDirection,
				_ignoreReflexiveLinks,
				_containersAsSingleNodes,
				_ignoreRepeatingLinks);
			_factory.FinalizeCreation(false);

			result.IsVirtual = true;
			_nodes.Add(result);

			return result;
		}

		/// <summary>
		/// When the factory keeps an Items map, the new node is registered under itself.
		/// </summary>
		protected virtual object CreateNode(Rect bounds)
		{
			ShapeNode node = _diagram.Factory.CreateShapeNode(bounds);
			node.Transparent = true;
			if (_factory.Items != null)
				_factory.Items.Add(node, node);

			return node;
		}

		public void RemoveVirtualNode(INode node)
		{
			RemoveNode(node);
		}

		/// <summary>
		/// node must be an AbstractFCNode; its diagram node is removed only if the diagram still
		/// holds it, and the wrapper leaves Nodes either way.
		/// </summary>
		protected virtual void RemoveNode(INode node)
		{
			DiagramNode g = (node as AbstractFCNode).Owner as DiagramNode;
			if (g != null && _diagram.Nodes.Contains(g))
			{
				_diagram.Nodes.Remove(g);
			}
			_nodes.Remove(node);
		}

		/// <summary>
		/// Both ends must be FCNode wrappers, since CreateLink joins their underlying diagram
		/// nodes.
		/// </summary>
		public virtual ILink CreateVirtualLink(INode origin, INode destination)
		{
			object link = CreateLink(origin, destination);
			ILink result = _factory.CreateLink(
				link,
				_keepGroups,
				_ignoreLinkDirection,
				_ignoreReflexiveLinks,
				_containersAsSingleNodes,
				_ignoreRepeatingLinks);
			_factory.FinalizeCreation(false);

			result.IsVirtual = true;
			_links.Add(result);

			return result;
		}

		protected virtual object CreateLink(INode origin, INode destination)
		{
			DiagramLink link = _diagram.Factory.CreateDiagramLink(
				(origin as FCNode).Node,
				(destination as FCNode).Node);
			link.Stroke = link.Brush = System.Windows.Media.Brushes.Transparent;
			if (_factory.Items != null)
				_factory.Items.Add(link, link);

			return link;
		}

		public virtual void RemoveVirtualLink(ILink link)
		{
			RemoveLink(link);
		}

		/// <summary>
		/// link must be an AbstractFCLink; its diagram link is removed only if still present, and
		/// the wrapper always leaves Links.
		/// </summary>
		protected virtual void RemoveLink(ILink link)
		{
			DiagramLink l = (link as AbstractFCLink).Owner as DiagramLink;
			if (l != null && _diagram.Links.Contains(l))
			{
				_diagram.Links.Remove(l);
			}
			_links.Remove(link);
		}

		public void Sync()
		{
			Sync(false);
		}

		/// <summary>
		/// Each node and link wrapper gets Offset added to its coordinates; syncNodeSizes is passed
		/// on to each node's Update.
		/// </summary>
		public void Sync(bool syncNodeSizes)
		{
			foreach (AbstractFCNode node in _nodes)
				node.Update(syncNodeSizes, Offset.X, Offset.Y);

			foreach (AbstractFCLink link in _links)
				link.Update(Offset.X, Offset.Y);
		}

		/// <summary>
		/// Only node wrappers are updated in this overload; links are left as they are.
		/// </summary>
		public void Sync(bool syncNodeSizes, AnimationOptions animationOptions, List<Animation> animations)
		{
			foreach (AbstractFCNode node in _nodes)
				node.Update(syncNodeSizes, Offset.X, Offset.Y, animationOptions, animations);
		}

		public virtual NodeCollection Nodes
		{
			get { return _nodes; }
		}

		public virtual LinkCollection Links
		{
			get { return _links; }
		}

		public virtual List<IxvoTran.Layout.ILink> IgnoredLinks
		{
			get { return _factory.IgnoredLinks; }
		}

		public virtual Dictionary<IxvoTran.Layout.ILink, List<IxvoTran.Layout.ILink>> IgnoredLinksMap
		{
			get { return _factory.IgnoredLinksMap; }
		}

		public virtual Rect DocRect
		{
			get
			{
				if (_diagram == null)
					return Rect.Empty;
				return _diagram.Bounds;
			}
		}

		public virtual bool Directed
		{
			get { return directed; }
		}

		/// <summary>
		/// First node in collection order with no incoming links, or null when the graph is empty
		/// or every node has one. In a reversed graph InLinks are the diagram's outgoing links.
		/// </summary>
		public INode Root
		{
			get
			{
				foreach (INode node in _nodes)
				{
					if (node.InLinks.Count == 0)
						return node;
				}

				return null;
			}
		}

		/// <summary>
		/// Every node must be an FCNode and every link an FCLink. Link points count only for links
		/// with a Link that report IsModified, each added as a zero-size rect.
		/// </summary>
		public virtual Rect GetBounds(bool includeLinks)
		{
			Rect bounds = new Rect(0, 0, 0, 0);
			foreach (FCNode node in _nodes)
			{
				bounds = InternalUtils.UnionNonEmptyRects(bounds, node.Bounds);
			}

			if (includeLinks)
			{
				foreach (FCLink link in _links)
				{
					if (link.Link != null && link.IsModified)
					{
						foreach (Point pt in link.Points)
						{
							bounds = InternalUtils.UnionRects(bounds, new Rect(pt, new Size(0, 0)));
						}
					}
				}
			}

			return bounds;
		}

		internal Point Offset { get; set; }

		/// <summary>
		/// Overridden by ReversedFCGraph and VirtualFCGraph; it decides how diagram items become
		/// layout nodes and links.
		/// </summary>
		protected virtual IFactory CreateFactory(IEnumerable items)
		{
			return new StraightFactory(items);
		}

		/// <summary>
		/// Read-only accessors so subclasses can reuse the diagram, factory and stored options.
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
}
