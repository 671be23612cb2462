/*
 * Builds the layout graph for a diagram, mapping each DiagramNode and DiagramLink to one layout
 * object and keeping both a lookup map and an insertion-ordered list. Items may be limited to a
 * given set, and null means no limit. CreateNode and CreateLink only call Create and queue the new
 * object. FinalizeCreation then finalizes queued objects in rounds until none are left, because
 * finalizing can create more. Subclasses swap in other node and link classes by overriding the
 * protected factory methods.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	internal class StraightFactory : IFactory
	{
		/// <summary>
		/// Items become dictionary keys for fast membership tests; Dictionary.Add throws if an item
		/// appears twice.
		/// </summary>
		public StraightFactory(IEnumerable items)
		{
			if (items != null)
			{
				_objects = new Dictionary<object, object>();
				foreach (object obj in items)
				{
					_objects.Add(obj, obj);
				}
			}

			_nodes = new Dictionary<DiagramNode, INode>();
			_orderedNodes = new NodeCollection();

			_links = new Dictionary<DiagramLink, ILink>();
			_orderedLinks = new LinkCollection();

			_ignoredLinks = new List<ILink>();
			_ignoredLinksMap = new Dictionary<ILink, List<ILink>>();

			_pendingCreation = new List<IFactoryObject>();
		}

		/// <summary>
		/// Returns null for non-DiagramNode input, frozen nodes and nodes outside the item set.
		/// When groups are kept, or the master is a container taken whole, the request is
		/// redirected to the master, so group members share one layout node. An existing wrapper is
		/// returned instead of a new one.
		/// </summary>
		public virtual INode CreateNode(object node, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
		{
			DiagramNode dItem = node as DiagramNode;
			if (dItem == null)
				return null;

			DiagramNode master = FCNode.GetAbsoluteNodeMaster(dItem, _objects, _nodes);
			if ((keepGroups || (master is ContainerNode && containersAsSingleNodes)) && master != null)
				dItem = master;

			if (dItem.Frozen)
				return null;

			if (_objects != null && !_objects.ContainsKey(dItem))
				return null;

			if (_nodes.ContainsKey(dItem))
				return _nodes[dItem];

			FCNode fcNode = CreateNode();
			_orderedNodes.Add(fcNode);
			_nodes[dItem] = fcNode;
			fcNode.Create(dItem, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, this);
			_pendingCreation.Add(fcNode);
			return fcNode;
		}

		/// <summary>
		/// Skips links the layout ignores, or whose link or either end lies outside the item set;
		/// each diagram link gets at most one wrapper.
		/// </summary>
		public virtual ILink CreateLink(object link, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
		{
			DiagramLink dLink = link as DiagramLink;
			if (dLink == null)
				return null;

			if (dLink.IgnoreLayout)
				return null;

			if (_objects != null)
			{
				if (!_objects.ContainsKey(dLink))
					return null;
				if (!_objects.ContainsKey(dLink.Origin))
					return null;
				if (!_objects.ContainsKey(dLink.Destination))
					return null;
			}
			
			if (_links.ContainsKey(dLink))
				return _links[dLink];

			FCLink fcLink = CreateLink();
			_orderedLinks.Add(fcLink);
			_links[dLink] = fcLink;
			fcLink.Create(dLink, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, this);
			_pendingCreation.Add(fcLink);
			return fcLink;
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
		/// The queue is copied and cleared before each round, so objects queued during Finalize are
		/// handled in the next round; the loop ends when a round queues nothing.
		/// </summary>
		public void FinalizeCreation(bool replaceRoundedLinks)
		{
			while (_pendingCreation.Count > 0)
			{
				IFactoryObject[] pending = _pendingCreation.ToArray();

				_pendingCreation.Clear();
				for (int i = 0; i < pending.Length; i++)
				{
					pending[i].Finalize(this);
				}
			}

			// Each Bezier link is replaced in the ordered lists by a chain of three links through
			// two link-point nodes at control points 1 and 2, each carrying a third of the weight
			// (3 becomes 1). The original link is detached from its end nodes but stays in the
			// lookup map.
			if (replaceRoundedLinks)
			{
				List<DiagramLink> linksCopy = new List<DiagramLink>(_links.Keys); // to avoid modifying the collection

				foreach (DiagramLink dLink in linksCopy)
				{
					if (dLink.Shape == LinkShape.Bezier)
					{
						Point mid = MiddlePoint(dLink);
						ILink link = _links[dLink];
						FCNode node1 = CreateNode();
						node1.Create(dLink, 1);
						FCNode node2 = CreateNode();
						node2.Create(dLink, 2);

						FCLink link1 = CreateLink();
						link1.Create(dLink, 0, link.Weight / 3, link.Origin as FCNode, node1);

						FCLink link2 = CreateLink();
						link2.Create(dLink, 1, link.Weight / 3, node1, node2);

						FCLink link3 = CreateLink();
						link3.Create(dLink, 2, link.Weight / 3, node2, link.Destination as FCNode);

						_orderedNodes.Add(node1);
						_orderedNodes.Add(node2);
						
						_orderedLinks.Add(link1);
						_orderedLinks.Add(link2);
						_orderedLinks.Add(link3);
						_orderedLinks.Remove(link);

						(link.Origin as FCNode).RemoveOutLink(link);
						(link.Destination as FCNode).RemoveInLink(link);
					}
				}
			}
		}

		/// <summary>
		/// Midpoint of the first and last control points; (0,0) and (10,4) give (5,2).
		/// </summary>
		private static Point MiddlePoint(DiagramLink link)
		{
			PointCollection points = link.ControlPoints;
			return new Point((points[0].X + points[points.Count - 1].X) / 2, (points[0].Y + points[points.Count - 1].Y) / 2);
		}

		public virtual NodeCollection Nodes
		{
			get
			{
				return _orderedNodes;
			}
		}

		public virtual LinkCollection Links
		{
			get
			{
				return _orderedLinks;
			}
		}

		/// <summary>
		/// Null when the factory was built without an item set.
		/// </summary>
		public IDictionary Items
		{
			get
			{
				return _objects;
			}
		}

		public List<ILink> IgnoredLinks
		{
			get
			{
				return _ignoredLinks;
			}
		}

		public Dictionary<ILink, List<ILink>> IgnoredLinksMap
		{
			get
			{
				return _ignoredLinksMap;
			}
		}

		private Dictionary<object, object> _objects;
		private List<IFactoryObject> _pendingCreation;

		private Dictionary<DiagramNode, INode> _nodes;
		private NodeCollection _orderedNodes;
		
		private Dictionary<DiagramLink, ILink> _links;
		private LinkCollection _orderedLinks;
		
		private List<ILink> _ignoredLinks;
		private Dictionary<ILink, List<ILink>> _ignoredLinksMap;
		
	}
}
