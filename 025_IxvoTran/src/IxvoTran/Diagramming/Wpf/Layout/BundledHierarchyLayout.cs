using System.Collections.Generic;
using System.Collections;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Builds the layout graph from diagram items on demand: nodes and arcs are created once per
	/// diagram item, cached, and queued so that their connections are resolved later in Finish.
	/// </summary>
	internal class BreadthEdgeBundler : IEdgeBundler
	{
		/// <summary>
		/// Null when no item set was given, meaning every node and link is eligible; otherwise only
		/// keys in this map take part in the layout.
		/// </summary>
		private Dictionary<object, object> incl;
		/// <summary>
		/// Items created but not yet resolved; Finish drains it, and resolving can push more items
		/// onto it.
		/// </summary>
		private List<IBundledItem> pending;
		private Dictionary<DiagramNode,CLNode> nodeMap;
        private CLNodeCollection nodes;
        private Dictionary<DiagramLink, CLArc> arcMap;
        private CLArcCollection arcs;
        private List<CLArc> ignoredArcs;
        private Dictionary<CLArc, List<CLArc>> ignoredArcsMap;
		
		public BreadthEdgeBundler(IEnumerable items)
		{
			if (items != null)
			{
				// Add throws on a duplicate key, so the item sequence must not contain the same
				// object twice.
				incl = new Dictionary<object,object>();
				foreach (object item in items)
					incl.Add(item, item);
			}

			nodeMap = new Dictionary<DiagramNode,CLNode>();
			nodes = new CLNodeCollection();
            arcMap = new Dictionary<DiagramLink, CLArc>();
            arcs = new CLArcCollection();
            ignoredArcs = new List<CLArc>();
            ignoredArcsMap = new Dictionary<CLArc, List<CLArc>>();
			pending = new List<IBundledItem>();
		}

		public virtual CLNode GetNode(object item, bool honorGroups, 
			bool undirected, bool ignoreSelfLoops, bool mergeContainers, bool ignoreIgnoreLayout)
		{
			DiagramNode node = item as DiagramNode;
			if (node == null)
				return null;

            // handle groups
            DiagramNode master = CLBNode_Node.GetMaster(node, incl, nodeMap);
            // With groups honored any master replaces the node; without that, only a ContainerNode
            // master does, and only when containers are merged. The null check covers a master
            // chain that hits a non-node.
            if (honorGroups || master is ContainerNode && mergeContainers)
                if (master != null)
                    node = master;

            // The frozen check runs on the substituted master, so a node whose master is frozen is
            // left out too.
            if (node.Frozen)
                return null;

            // if it's at all in the user-specified 
            // node set for this layout, then it's valid
            if (incl != null)
                if (!incl.ContainsKey(node))
                    return null;

            // Returning the cached wrapper keeps one graph node per diagram node, even when
            // several subordinates collapse onto the same master.
            if (nodeMap.ContainsKey(node))
				return nodeMap[node];

            CLBNode_Node clNode = CreateNode();
            nodes.Add(clNode);
            // The map entry is set before Init and before resolving, so lookups reached
            // recursively from this node find it rather than creating a duplicate.
            nodeMap[node] = clNode;
            clNode.Init(node, honorGroups, undirected, ignoreSelfLoops, mergeContainers, ignoreIgnoreLayout, this);
            pending.Add(clNode);
            return clNode;
		}

		public virtual CLArc GetArc(object item, bool honorGroups, 
			bool undirected, bool ignoreSelfLoops, bool mergeContainers, bool ignoreIgnoreLayout)
		{
			DiagramLink link = item as DiagramLink;
			if (link == null)
				return null;
			
			// Checked before the item set, so a link flagged IgnoreLayout is left out unless
			// ignoreIgnoreLayout is set.
			if (link.IgnoreLayout && !ignoreIgnoreLayout)
				return null;

            if (incl != null)
            {
                if (!incl.ContainsKey(link))
                    return null;

                // Both endpoints must be in the item set as well; a link to an excluded node gets
                // no arc.
                if (!incl.ContainsKey(link.Origin))
                    return null;

                if (!incl.ContainsKey(link.Destination))
                    return null;
            }

            if (arcMap.ContainsKey(link))
                return arcMap[link];

            CLBArc arc = CreateArc();
            arcs.Add(arc);
            // Cached before Init so that each diagram link maps to exactly one arc, even when both
            // endpoint nodes ask for it.
            arcMap[link] = arc;
            arc.Init(link, honorGroups, undirected, ignoreSelfLoops, mergeContainers, ignoreIgnoreLayout, this);
            pending.Add(arc);
            return arc;
		}

		 /// <summary>
		 /// Creates a new instance of the <see cref="CLBNode_Node"/> class.
		 /// </summary>
		 protected virtual CLBNode_Node CreateNode()
		 {
			return new CLBNode_Node();
		 }

		 /// <summary>
		 /// Creates a new instance of the <see cref="CLBArc"/> class.
		 /// </summary>
		 protected virtual CLBArc CreateArc()
		 {
			return new CLBArc();
		 }
		
		 /// <summary>
		/// Resolves all pending nodes and arcs. If updateLayout is set, each polyline
		/// link is split into three arcs joined by two virtual nodes.
		/// </summary>
		public void Finish(bool updateLayout)
		{
			// resolving may introduce new items, so keep processing until none are left
            while (pending.Count > 0)
            {
                // Snapshot and clear first, because ResolveMasterSubordinateArcs calls GetNode and
                // GetArc, which append to pending while this batch is running.
                IBundledItem[] toProcess = pending.ToArray();
                pending.Clear();
                for (int i = 0; i < toProcess.Length; i++)
                {
                    toProcess[i].ResolveMasterSubordinateArcs(this);
                }
            }

			if (updateLayout)
			{
				// The loop below only reads arcMap, but it is copied first so the map cannot
				// change under the enumeration.
				List<DiagramLink> links = new List<DiagramLink>(arcMap.Keys); // need to avoid iterating over the collection being changed
				foreach (DiagramLink link in links)
				{
					// Only polylines are split. Control point indices 1 and 2 become virtual
					// nodes, so the link is expected to have at least three control points.
					if (link.Shape == LinkShape.Polyline) // Bezier not supported
					{
						CLArc oldArc = arcMap[link];

						CLBNode_Node n1 = CreateNode();
						n1.Init(link, 1);
						CLBNode_Node n2 = CreateNode();
						n2.Init(link, 2);

						CLBArc l1 = CreateArc();
						// The original weight is shared out evenly: a weight of 3 becomes 1 on
						// each of the three segments.
						l1.Init(link, 0, oldArc.Weight / 3, oldArc.Origin as CLBNode_Node, n1);
						CLBArc l2 = CreateArc();
						l2.Init(link, 1, oldArc.Weight / 3, n1, n2);
						CLBArc l3 = CreateArc();
						l3.Init(link, 2, oldArc.Weight / 3, n2, oldArc.Destination as CLBNode_Node);
							
						nodes.Add(n1);
						nodes.Add(n2);
						
						arcs.Add(l1);
						arcs.Add(l2);
						arcs.Add(l3);

						// The old arc is removed from the collection and from its end nodes, but
						// arcMap still maps the link to it.
						arcs.Remove(oldArc);
						(oldArc.Origin as CLBNode_Node).RemoveOutArc(oldArc);
						(oldArc.Destination as CLBNode_Node).RemoveInArc(oldArc);
					}
				}
			}
		}

        public virtual CLNodeCollection Nodes
        {
            get { return nodes; }
        }

        public virtual CLArcCollection Links
        {
            get { return arcs; }
        }

        public IDictionary Items
        {
            get { return incl; }
        }

        public List<CLArc> IgnoredLinks
        {
            get { return ignoredArcs; }
        }

        public Dictionary<CLArc, List<CLArc>> IgnoredLinksMap
        {
            get { return ignoredArcsMap; }
        }
	}

	/// <summary>
	/// Provides a bundler that creates hierarchical nodes and arcs.
	/// </summary>
	internal class HierarchicalEdgeBundler : BreadthEdgeBundler
	{
		/// <summary>
		/// Creates a new instance of the <see cref="HierarchicalEdgeBundler"/> class.
		/// </summary>
		/// <param name="items"></param>
		public HierarchicalEdgeBundler(IEnumerable items) : base(items)
		{}

		 /// <summary>
		 /// Creates a new instance of the <see cref="HierNode"/> class.
		 /// </summary>
		protected override CLBNode_Node CreateNode()
		{
			return new HierNode();
		}

		 /// <summary>
		 /// Creates a new instance of the <see cref="HierArc"/> class.
		 /// </summary>
		protected override CLBArc CreateArc()
		{
			return new HierArc();
		}
	}

	/// <summary>
	/// Provides a layer bundler that creates hierarchical nodes and arcs.
	/// </summary>
	internal class HierarchicalLayerEdgeBundler : LayerEdgeBundler
	{
		/// <summary>
		/// Layer variant that swaps in the hierarchical node and arc types through the factory
		/// overrides.
		/// </summary>
		public HierarchicalLayerEdgeBundler(IEnumerable items) : base(items)
		{}

		protected override LayerNode CreateNode()
		{
			return new HierLayerNode();
		}

		protected override LayerArc CreateArc()
		{
			return new HierLayerArc();
		}
	}
}
