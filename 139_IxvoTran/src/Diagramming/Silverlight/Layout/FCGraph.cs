using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Silverlight;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Implementation of IGraph for orthogonal layout
	/// </summary>
	internal class FCGraph : IGraph
	{
		/// <summary>
		///  For easier access
		/// </summary>
		IFactory _factory;

		bool _keepGroups;
		bool _ignoreLinkDirection;
		bool _ignoreReflexiveLinks;
		bool _containersAsSingleNodes;
		bool _ignoreRepeatingLinks;
		bool _replaceRoundedLinks;

		/// <summary>
		///  This is my small model instance
		/// </summary>
		Diagram _diagram;
		/// <summary>
		/// List of nodes
		/// </summary>
		NodeCollection _nodes;
		/// <summary>
		/// List of links
		/// </summary>
		LinkCollection _links;

		bool directed;

        /// <summary>
        /// Default ctor
        /// </summary>
        /// <param name="diagram">The diagram for which this layout is created.</param>
        public FCGraph(Diagram diagram) 
		{
			_diagram = diagram;
			// Directed by default; the ignoreLinkDirection overloads make the graph undirected
			// instead.
			directed = true;
			_nodes = new NodeCollection();
			_links = new LinkCollection();
		}

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="diagram">The diagram for which this layout is created.</param>
        /// <param name="items">List of items to layout</param>
        /// <param name="keepGroups">Flag if child nodes of groupped node should not stay out</param>
        public FCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups)
		{
			_diagram = diagram;
			directed = true;
			// Defaults for this overload: reflexive links ignored, containers as single nodes,
			// repeats kept, rounded links not replaced.
			Build(items, keepGroups, false, true, true, false, false);
		}

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="diagram">The diagram for which this layout is created.</param>
        /// <param name="items">List of items to layout</param>
        /// <param name="keepGroups">Flag if child nodes of groupped node should not stay out</param>
        /// <param name="ignoreLinkDirection">True to ignore link directions when computing layout.</param>
        public FCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups, 
			bool ignoreLinkDirection) 
		{
			_diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, true, true, false, false);
		}

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="diagram">The diagram for which this layout is created.</param>
        /// <param name="items">List of items to layout</param>
        /// <param name="keepGroups">Flag if child nodes of groupped node should not stay out</param>
        /// <param name="ignoreLinkDirection">True to ignore link directions when computing layout.</param>
        /// <param name="ignoreReflexiveLinks">True to ignore reflective links when computing layout.</param>
		public FCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups, 
			bool ignoreLinkDirection, bool ignoreReflexiveLinks) 
		{
			_diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, true, false, false);
		}

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="diagram">The diagram for which this layout is created.</param>
        /// <param name="items">List of items to layout</param>
        /// <param name="keepGroups">Flag if child nodes of groupped node should not stay out</param>
        /// <param name="ignoreLinkDirection">True to ignore link directions when computing layout.</param>
        /// <param name="ignoreReflexiveLinks">True to ignore reflective links when computing layout.</param>
        /// <param name="containersAsSingleNodes">True to keep virtual nodes slighlty further apart.</param>
		public FCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups, 
			bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes) 
		{
			_diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, 
				containersAsSingleNodes, false, false);
		}

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="diagram">The diagram for which this layout is created.</param>
        /// <param name="items">List of items to layout</param>
        /// <param name="keepGroups">Flag if child nodes of groupped node should not stay out</param>
        /// <param name="ignoreLinkDirection">True to ignore link directions when computing layout.</param>
        /// <param name="ignoreReflexiveLinks">True to ignore reflective links when computing layout.</param>
        /// <param name="containersAsSingleNodes">True to keep virtual nodes slighlty further apart.</param>
        /// <param name="ignoreRepeatingLinks">True to prevent double links in undirected graphs.</param>
		public FCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups, 
			bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes,
			bool ignoreRepeatingLinks) 
		{
			_diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks,
				containersAsSingleNodes, ignoreRepeatingLinks, false);
		}

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="diagram">The diagram for which this layout is created.</param>
        /// <param name="items">List of items to layout</param>
        /// <param name="keepGroups">Flag if child nodes of groupped node should not stay out</param>
        /// <param name="ignoreLinkDirection">True to ignore link directions when computing layout.</param>
        /// <param name="ignoreReflexiveLinks">True to ignore reflective links when computing layout.</param>
        /// <param name="containersAsSingleNodes">True to keep virtual nodes slighlty further apart.</param>
        /// <param name="ignoreRepeatingLinks">True to prevent double links in undirected graphs.</param>
        /// <param name="replaceRoundedLinks">True to replace "rounded" links with actual link nodes.</param>
		public FCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups, 
			bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes,
			bool ignoreRepeatingLinks, bool replaceRoundedLinks) 
		{
			_diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks,
				containersAsSingleNodes, ignoreRepeatingLinks, replaceRoundedLinks);
		}

		/// <summary>
		///  A helper
		/// </summary>
		private void Build(DiagramItemCollection items, bool keepGroups, bool ignoreLinkDirection,
			bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool replaceRoundedLinks) 
		{
			// this helps us to create nodes and links
			_factory = CreateFactory(items);

			_keepGroups = keepGroups;
			_ignoreLinkDirection = ignoreLinkDirection;
			_ignoreReflexiveLinks = ignoreReflexiveLinks;
			_containersAsSingleNodes = containersAsSingleNodes;
			_ignoreRepeatingLinks = ignoreRepeatingLinks;
			_replaceRoundedLinks = replaceRoundedLinks;

			// yeah, this does all the ugly part
			foreach(DiagramNode node in _diagram.Nodes)
			{
				_factory.CreateNode(node, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, 
										containersAsSingleNodes, ignoreRepeatingLinks);
			}

			// Links are connected and repeats removed only once all nodes exist, so repeat checks
			// see the complete graph.
			_factory.FinalizeCreation(replaceRoundedLinks);
			_nodes = _factory.Nodes;
			_links = _factory.Links;
		}

        /// <summary>
        /// Adds a node to the graph.
        /// </summary>
        /// <param name="node">The node to add.</param>
        /// <returns>The layout node corresponding to the diagram node.</returns>
		public FCNode Add(DiagramNode node) 
		{
			FCNode fnode = _factory.CreateNode(node, _keepGroups, _ignoreLinkDirection, 
				_ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks) 
				as FCNode;
			// Finalization runs again after each single addition, and the node and link lists are
			// refreshed from the factory.
			_factory.FinalizeCreation(_replaceRoundedLinks);
			_nodes = _factory.Nodes;
			_links = _factory.Links;

			return fnode;
		}


        /// <summary>
        /// Adds a link to the graph.
        /// </summary>
        /// <param name="link">The link to add.</param>
		public void Add(DiagramLink link) 
		{
			_factory.CreateLink(link, _keepGroups, _ignoreLinkDirection, 
				_ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
			_factory.FinalizeCreation(_replaceRoundedLinks);
			_nodes = _factory.Nodes;
			_links = _factory.Links;
		}

		#region IGraph Interface Implementation

        /// <summary>
        /// Gets the list of nodes.
        /// </summary>
		public virtual NodeCollection Nodes 
		{
			get 
			{
				return _nodes;
			}
		}

        /// <summary>
        /// Gets the list of links.
        /// </summary>
		public virtual LinkCollection Links 
		{
			get 
			{
				return _links;
			}
		}

        /// <summary>
        /// Gets a list of links which were ignored.
        /// </summary>
		public virtual List<ILink> IgnoredLinks 
		{
			get 
			{
				return _factory.IgnoredLinks;
			}
		}

        /// <summary>
        /// Gets a map of redundant links.
        /// </summary>
		public virtual Dictionary<ILink, List<ILink>> IgnoredLinksMap
		{
			get 
			{
				return _factory.IgnoredLinksMap;
			}
		}

        /// <summary>
        /// Gets the page rectangle.
        /// </summary>
		public virtual Rect DocRect 
		{
			get 
			{
				// a fixed page area
				return new Rect(0, 0, 2000, 2000);
			}
		}

        /// <summary>
        /// Gets whether edges should be oriented.
        /// </summary>
		public virtual bool Directed
		{
			get 
			{
				return directed;
			}
		}

        /// <summary>
        /// Gets the root node.
        /// </summary>
		public INode Root
		{
			get 
			{
				// The first node with no incoming links; in undirected mode InLinks holds every
				// link, so only isolated nodes qualify. Null if none.
				foreach(INode node in _nodes)
					if(node.InLinks.Count == 0)
						return node;
				return null;
			}
		}

        /// <summary>
        /// Computes the graph bounding rectangle.
        /// </summary>
        /// <param name="includeLinks">Wehther to include link in calculating boundaries.</param>
        /// <returns>The bounding rectangle.</returns>
		public Rect GetBounds(bool includeLinks)
		{
			Rect bounds = Rect.Empty;
			foreach(FCNode fn in _nodes) {
				// Empty node bounds are skipped, so a zero-sized node does not pull the union
				// toward the origin.
				bounds = Utilities.UnionNonEmptyRects(bounds, fn.Bounds);
			}

			if(includeLinks) {
				foreach(FCLink fl in _links) {
					foreach(Point p in fl.Link.ControlPoints) {
						// Each control point counts as a tiny 0.01 square so single points can be
						// unioned as rectangles.
						bounds = Utilities.UnionRects(bounds, new Rect(p, new Size(0.01, 0.01)));
					}
				}
			}

			return bounds;
		}

		#endregion

        /// <summary>
        /// Creates an nodes/link factory. Can be overriden by child classes.
        /// </summary>
        /// <param name="items">Diagram items to reflect.</param>
        /// <returns>The factory.</returns>
		protected virtual IFactory CreateFactory(DiagramItemCollection items) 
		{
			// Subclasses override this to supply another factory, as the reversed graph does.
			return new StraightFactory(items);
		}
	}
}
