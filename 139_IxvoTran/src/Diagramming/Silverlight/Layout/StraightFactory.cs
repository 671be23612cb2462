using System.Collections.Generic;
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// This class produces graph from the diagram objects that is passed to the layout algorithm.
	/// </summary>
	internal class StraightFactory : IFactory
	{
		private DiagramItemCollection _objects;
		private List<IFactoryObject> _pendingCreation;
		private Dictionary<DiagramNode, INode> _nodes;
		private NodeCollection _orderedNodes;
		private Dictionary<DiagramLink, ILink> _links;
		private LinkCollection _orderedLinks;
		private List<ILink> _ignoredLinks;
		private Dictionary<ILink, List<ILink>> _ignoredLinksMap;


		public StraightFactory(DiagramItemCollection items)
		{
			_objects = items;
			_nodes = new Dictionary<DiagramNode, INode>();
			_orderedNodes = new NodeCollection();
			_links = new Dictionary<DiagramLink, ILink>();
			_orderedLinks = new LinkCollection();
			_ignoredLinks = new List<ILink>();
			_ignoredLinksMap = new Dictionary<ILink, List<ILink>>();
			_pendingCreation = new List<IFactoryObject>();
		}


		/// <summary>
		/// Creates new graph node from diagram object.
		/// </summary>
		/// <param name="node">Diagram object which will be reflected to method.</param>
		/// <param name="keepGroups">Parameter that indicates if hierarchy is kept.</param>
		/// <param name="ignoreLinkDirection">Parameter that indicates if link direction is ignored during graph creation.</param>
		/// <param name="ignoreReflexiveLinks">Parameter that indicates if reflexive links are ignored during graph creation.</param>
		/// <param name="containersAsSingleNodes">Parameter that indicates if container node is created as single graph node.</param>
		/// <param name="ignoreRepeatingLinks">Parameter that indicates if layout algorithms ignores repeating links while creating the graph.</param>
		/// <returns>Resulted graph node from diagram object.</returns>
		public virtual INode CreateNode(DiagramNode node, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
		{
			// get container of child node if any and replace child with container
			DiagramNode container = FCNode.GetAbsoluteNodeMaster(node, _objects, _nodes);
			// A child is replaced by its top-level master when keepGroups is set, or when that
			// master is a container and containers count as single nodes. A null master leaves the
			// node unchanged.
			if (keepGroups || (container is ContainerNode && containersAsSingleNodes))
			{
				if (container != null)
					node = container;
			}

			// ignore the node if it is frozen
			if (node.Frozen)
				return null;

			// if list of objects is specified ignore nodes that are not in that list
			if (_objects != null)
			{
				if (!_objects.Contains(node))
					return null;
			}

			// Each diagram node maps to exactly one graph node, and repeated calls return that
			// same instance.
			if (_nodes.ContainsKey(node))
				return _nodes[node];

			// create graph node 
			FCNode gn = CreateNode();
			// The node is registered in both collections before Create runs, so any factory call
			// made while filling it finds this node instead of creating a second one.
			_orderedNodes.Add(gn);
			_nodes[node] = gn;
			// fill graph node with diagram object properties
			gn.Create(node, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, this);
			// Finalize is deferred until FinalizeCreation, when all reachable graph objects exist.
			_pendingCreation.Add(gn);

			return gn;
		}

		/// <summary>
		/// Creates new graph link from diagram object.
		/// </summary>
		/// <param name="link">Diagram object which will be reflected to method.</param>
		/// <param name="keepGroups">Parameter that indicates if hierarchy is kept.</param>
		/// <param name="ignoreLinkDirection">Parameter that indicates if link direction is ignored during graph creation.</param>
		/// <param name="ignoreReflexiveLinks">Parameter that indicates if reflexive links are ignored during graph creation.</param>
		/// <param name="containersAsSingleNodes">Parameter that indicates if container node is created as single graph node.</param>
		/// <param name="ignoreRepeatingLinks">Parameter that indicates if layout algorithms ignores repeating links while creating the graph.</param>
		/// <returns>Resulted graph link from diagram object.</returns>
		public virtual ILink CreateLink(DiagramLink link, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
		{
			// ignore the link if its IgnoreLayout property is set to true
			if (link.IgnoreLayout)
				return null;

			// if list of objects is specified ignore links and nodes that are not in that list
			if (_objects != null)
			{
				// A link is used only when the link itself and both of its end nodes are in the
				// item list.
				if (!_objects.Contains(link))
					return null;

				if (!_objects.Contains(link.Origin))
					return null;

				if (!_objects.Contains(link.Destination))
					return null;
			}

			if (_links.ContainsKey(link))
				return _links[link];

			// create graph link
			FCLink gl = CreateLink();
			// Like nodes, a link is registered before Create so that calls re-entering the factory
			// reuse it.
			_orderedLinks.Add(gl);
			_links[link] = gl;

			// fill graph link with diagram object properties
			gl.Create(link, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, this);
			_pendingCreation.Add(gl);

			return gl;
		}

		protected virtual FCNode CreateNode()
		{
			return new FCNode();
		}

		protected virtual FCLink CreateLink()
		{
			return new FCLink();
		}

		/// <summary>
		/// Automatic first and second load procedure.
		/// </summary>
		/// <param name="replaceRoundedLinks">Paramter that indicates if rounded links will be replaced by two line links.</param>
		public void FinalizeCreation(bool replaceRoundedLinks)
		{
			// Finalize may create more objects, which are added to _pendingCreation again, so the
			// loop repeats until a pass adds none. Taking a snapshot first keeps the list from
			// changing while it is iterated.
			while (_pendingCreation.Count > 0)
			{
				IFactoryObject[] pending = _pendingCreation.ToArray();
				_pendingCreation.Clear();

				// call Finalize
				for (int i = 0; i < pending.Length; i++)
					pending[i].Finalize(this);
			}

			if (replaceRoundedLinks)
			{
				List<DiagramLink> links = new List<DiagramLink>(_links.Keys);

				foreach (DiagramLink link in links)
				{
					// Each Bezier link is replaced by the chain origin, new node 1, new node 2,
					// destination, made of three links that each take a third of the original
					// weight. For example, a weight of 3 gives 1 per segment.
					if (link.Shape == LinkStyle.Bezier)
					{
						Point middlePoint = MiddlePoint(link);

						ILink gl1 = _links[link];

						FCNode createdNode1 = CreateNode();
						createdNode1.Create(link, 1);

						FCNode createdNode2 = CreateNode();
						createdNode2.Create(link, 2);

						FCLink createdLink1 = CreateLink();
						createdLink1.Create(link, 0, gl1.Weight / 3, gl1.Origin as FCNode, createdNode1);

						FCLink createdLink2 = CreateLink();
						createdLink2.Create(link, 1, gl1.Weight / 3, createdNode1, createdNode2);

						FCLink createdLink3 = CreateLink();
						createdLink3.Create(link, 2, gl1.Weight / 3, createdNode2, gl1.Destination as FCNode);

						// The inserted nodes go only into the ordered list, not into _nodes,
						// because they stand for no diagram node.
						_orderedNodes.Add(createdNode1);
						_orderedNodes.Add(createdNode2);

						_orderedLinks.Add(createdLink1);
						_orderedLinks.Add(createdLink2);
						_orderedLinks.Add(createdLink3);

						// The original link leaves the ordered list and its end nodes but stays in
						// _links, keyed by its diagram link.
						_orderedLinks.Remove(gl1);

						(gl1.Origin as FCNode).RemoveOutLink(gl1);
						(gl1.Destination as FCNode).RemoveInLink(gl1);
					}
				}
			}
		}

		/// <summary>
		/// This is the midpoint of the first and last control points, not of the curve; for
		/// example, (0,0) and (10,4) give (5,2). An empty ControlPoints list throws on the index.
		/// </summary>
		static Point MiddlePoint(DiagramLink link)
		{
			List<Point> positions = link.ControlPoints;
			return new Point((positions[0].X + positions[positions.Count - 1].X) / 2,
				(positions[0].Y + positions[positions.Count - 1].Y) / 2);
		}

		/// <summary>
		/// Gets an ordered list of the nodes drom the last CreateGraph method call.
		///Nodes are added to this list in the same order as they were created.
		/// The property is used by automatic layout algorithms to keep a list of the nodes in the same order as in the adapted diagram.
		/// </summary>
		public virtual NodeCollection Nodes
		{
			// The same collection instance is returned on every read, so later additions,
			// including replacement nodes, show through.
			get {return _orderedNodes; }
		}

		/// <summary>
		/// Gets an ordered list of the links drom the last CreateGraph method call.
		/// Links are added to this list in the same order as they were created.
		/// The property is used by automatic layout algorithms to keep a list of the links in the same order as in the adapted diagram.
		/// </summary>
		public virtual LinkCollection Links
		{
			get { return _orderedLinks; }
		}

		/// <summary>
		/// Gets the list of diagram objects on which the layout algorithm will be applied.
		/// </summary>
		public DiagramItemCollection Items
		{
			get { return _objects; }
		}

		/// <summary>
		/// Gets the list of ignored graph links.
		/// </summary>
		public List<ILink> IgnoredLinks
		{
			get { return _ignoredLinks; }
		}

		/// <summary>
		/// Gets map of replaced links to list of the created replacing links.
		/// </summary>
		public Dictionary<ILink, List<ILink>> IgnoredLinksMap
		{
			get { return _ignoredLinksMap; }
		}
	}
}
