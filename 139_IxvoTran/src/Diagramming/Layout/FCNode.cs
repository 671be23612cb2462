/*
 * Adapts either a diagram node or one control point of a diagram link to a layout graph node with
 * bounds, in- and out-link collections and per-item data. A node made by the node overload of
 * Create is completed by Finalize, which scans the node, and when grouping applies its nested
 * children, and builds layout links through the factory. Layout links attach themselves through
 * AddInLink and AddOutLink when finalized. UpdateFromSource reads positions into _bounds, the
 * layout changes _bounds, and Update writes the result back to the node or the control point.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxvoTran.Layout;
using System.Collections;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// When _link is set the node stands for a control point; otherwise _node is the item laid out,
	/// possibly the top master of a group.
	/// </summary>
	internal class FCNode : AbstractFCNode
	{
		DiagramNode _node;
		Rect _bounds;
		DiagramLink _link;
		/// <summary>
		/// Index into _link.ControlPoints for a control-point node.
		/// </summary>
		int _pointIndex;
		bool _keepGroups;
		bool _ignoreLinkDirection;
		bool _ignoreReflexiveLinks;
		bool _containersAsSingleNodes;
		bool _ignoreRepeatingLinks;
		LinkCollection _inLinks;
		LinkCollection _outLinks;
		/// <summary>
		/// Union of in- and out-links; returned by both OutLinks and InLinks when direction is
		/// ignored.
		/// </summary>
		LinkCollection _allLinks;

		public FCNode() { }

		/// <summary>
		/// Climbs master nodes to the topmost one, stopping before a master not in items when items
		/// is given. On a cycle it returns the starting node, unless a node on the path is frozen,
		/// which throws. Example: A's master is B and B's master is A; the path becomes [A, B], the
		/// next step meets A again, and A is returned.
		/// </summary>
		static DiagramNode GetAbsoluteNodeMaster (DiagramNode node, IDictionary<object, object> items)
		{
			DiagramNode result = node;
			List<object> path = new List<object>();
			path.Add (result);
			while (result.GetMasterNode() != null) 
			{
				DiagramNode master = result.GetMasterNode();
				if ((items != null) && !Utilities.Contains<object, object>(items, (object)master))
					break;
				result = master;
				if (path.Contains(result))
				{
					bool frozen = false;
					foreach (DiagramNode frozenNode in path)
						if (frozenNode.Frozen)
						{
							frozen = true;
							break;
						}

					if (frozen)
						throw new System.InvalidOperationException("Layouts that preserve grouping cannot operate on " +
							"diagrams with cyclic groups which contain or have related to them nodes that are ignored.");
					return node;
				}
				path.Add(result);
			}
			return result;
		}
		
		/// <summary>
		/// When the first walk returned the starting node, walks again and stops at the first
		/// master already in nodes or at the first repeat of a cycle. Example: for A to B to A with
		/// empty nodes, B is added, A repeats and is returned.
		/// </summary>
		public static DiagramNode GetAbsoluteNodeMaster (DiagramNode node, IDictionary<object, object> items, Dictionary<DiagramNode, IxvoTran.Layout.INode> nodes)
		{
			DiagramNode result = GetAbsoluteNodeMaster(node, items);
			List<object> path = new List<object>();
			path.Add (result);
			if (result == node)
			{
				result = node;
				while (result.GetMasterNode() != null)
				{
					DiagramNode master = result.GetMasterNode();
					if ((items != null) && !Utilities.Contains<object, object>(items, (object)master))
						break;
					result = master;
					if (nodes.ContainsKey (result))
						return result;
					if (path.Contains(result))
						return result;
					path.Add(result);
				}
			}
			return result;
		}
		
		public void Create(
			DiagramNode node, 
			bool keepGroups, 
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks,
			IFactory factory)
		{	
			_node = node;
			_keepGroups = keepGroups;
			_ignoreLinkDirection = ignoreLinkDirection;
			_ignoreReflexiveLinks = ignoreReflexiveLinks;
			_containersAsSingleNodes = containersAsSingleNodes;
			_ignoreRepeatingLinks = ignoreRepeatingLinks;
			
			// With groups kept, or when the top master is a container treated as one node, the
			// layout node stands for that master instead.
			DiagramNode master = GetAbsoluteNodeMaster (node, factory.Items);
			if (_keepGroups || ((master is ContainerNode) && containersAsSingleNodes))
			{
				if (master != null)
				_node = master;
			}
			
		}
		
		/// <summary>
		/// Control-point node: its link collections start empty, and Finalize throws if called on
		/// it.
		/// </summary>
		public void Create(DiagramLink link, int pointIndex)
		{
			_link = link;
			_pointIndex = pointIndex;

			_inLinks = new LinkCollection();
			_outLinks = new LinkCollection();
			_allLinks = new LinkCollection();

			UpdateFromSource();
		}
	
		public override void Finalize (IFactory factory)
		{
			if (_link != null)
				throw new InvalidOperationException();

			// Each qualifying diagram link is turned into a layout link by factory.CreateLink.
			_inLinks = this.GetInLinks(factory);
			_outLinks = this.GetOutLinks(factory);

			_allLinks = new LinkCollection();
			// A link can sit in both lists, for example a reflexive one.
			_allLinks.AddRange(_inLinks);
			_allLinks.AddRange(_outLinks);

			UpdateFromSource();
		}

		private Rect GetGroupBounds(DiagramNode node)
		{
			return this.GetGroupBounds(node, new List<DiagramNode>());
		}

		/// <summary>
		/// Children already visited are skipped, so containers that form a cycle end the recursion.
		/// </summary>
		private Rect GetGroupBounds(DiagramNode node, List<DiagramNode> visited)
		{
			visited.Add(node);
			Rect bounds = node.Bounds;
			ContainerNode container = node as ContainerNode;
			if (container == null)
				return bounds;
			foreach (DiagramNode child in container.Children)
				if (!visited.Contains(child))
					bounds.Union(this.GetGroupBounds(child, visited));
			return bounds;
		}

        public override Rect Bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }

		/// <summary>
		/// Writes the layout result back. A node is moved by the offset between the computed and
		/// current top-left corners, so it keeps its size. A control point receives the centre of
		/// its 1x1 box.
		/// </summary>
		public override void Update ()
		{
			if (_link != null)
			{
				_link.ControlPoints[_pointIndex] = Utilities.Center(_bounds);
				_link.UpdateFromPoints();
			}
			else
			{
				Rect nodeBounds = _node.Bounds;
				_node.MoveWith (
					_bounds.Left - nodeBounds.Left,
					_bounds.Top - nodeBounds.Top);
			}
		}

        public override void UpdateFromSource()
        {
            if (_link != null)
            {
                Point pt = _link.ControlPoints[_pointIndex];
                // The point becomes a 1x1 box centred on it, so its top-left sits 0.5 to the left
                // of and above the point. This is why Update writes the centre back rather than
                // the top-left.
                _bounds = new Rect(pt.X - 0.5, pt.Y - 0.5, 1, 1);
            }
            else
            {
                _bounds = _node.Bounds;

                // With grouping, the bounds cover the node and all nested children: a container at
                // (0,0,100,100) with a child at (90,90,30,30) gives (0,0,120,120).
                Rect nodeBounds = _node.Bounds;
                if (_keepGroups ||
                    ((_node is ContainerNode) && _containersAsSingleNodes))
                {
                    _bounds = this.GetGroupBounds(_node);
                }
                else
                    _bounds = nodeBounds;
            }
        }
		
		LinkCollection GetOutLinks (IFactory factory)
		{
			// Collects the node and, with grouping, all nested children; nodes doubles as a
			// breadth-first queue, and the Contains check stops cyclic containment from looping.
			LinkCollection result = new LinkCollection();
			DiagramItemCollection nodes = new DiagramItemCollection();
			nodes.Add (_node);
			if (_keepGroups || ((_node is ContainerNode) && _containersAsSingleNodes))
			{
				int index = 0;
				while (index < nodes.Count)
				{
					ContainerNode cn = nodes[index] as ContainerNode;
					index ++;
					if (cn != null)
					{
						foreach (DiagramNode n in cn.Children)
							if (!nodes.Contains(n))
									nodes.Add(n);
					}
				}
			}

			foreach (DiagramNode node in nodes)
			{
				// Frozen members of the group contribute no links.
				if (node.Frozen)
					continue;

				foreach (DiagramLink arrow in node.OutgoingLinks)
				{
					DiagramLink link = arrow;
					if (link.IgnoreLayout)
						continue;
					if (!link.IsConnected)
						continue;
					// With grouping, the far end is judged by its topmost master; a link whose far
					// end, or that master, is frozen is skipped.
					DiagramNode origin = GetAbsoluteNodeMaster(link.Destination, factory.Items);
					if (_keepGroups || ((origin is ContainerNode) && _containersAsSingleNodes))
					{
						if (origin == null)
							origin = link.Destination;
						if ((origin).Frozen)
							continue;
					}
					else
					{
						if (link.Destination.Frozen)
							continue;
					}

					// Links between members of the same group are dropped, except self-links when
					// reflexive links are kept. Null results from the factory are left out.
					if (!nodes.Contains(link.Destination)
						|| !_ignoreReflexiveLinks && (link.Origin == link.Destination))
					{
						IxvoTran.Layout.ILink conv = factory.CreateLink(link, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
						if (conv != null)
							result.Add(conv);
					}
				}

				// Links attached to table rows are handled like links of the table itself.
				if (node is TableNode)
				{
					TableNode table = node as TableNode;
					foreach (Row r in table.Rows)
					{
						foreach (DiagramLink arrow in r.OutgoingLinks)
						{
							DiagramLink link = arrow;
							if (link.IgnoreLayout)
								continue;
							if (!link.IsConnected)
								continue;
							DiagramNode origin = GetAbsoluteNodeMaster(link.Destination, factory.Items);
							if (_keepGroups || ((origin is ContainerNode) && _containersAsSingleNodes))
							{
								if (origin == null)
									origin = link.Destination;
								if ((origin).Frozen)
									continue;
							}
							else
							{
								if (link.Destination.Frozen)
									continue;
							}

							if (!nodes.Contains(link.Destination)
								|| !_ignoreReflexiveLinks && (link.Origin == link.Destination))
							{
								IxvoTran.Layout.ILink conv = factory.CreateLink(link, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
								if (conv != null)
									result.Add(conv);
							}
						}
					}		
				}
			}

			return result;
		}

		LinkCollection GetInLinks (IFactory factory)
		{
			// Mirror of GetOutLinks over incoming links, judging each link by its origin.
			LinkCollection result = new LinkCollection();
			DiagramItemCollection nodes = new DiagramItemCollection();
			nodes.Add (_node);
			if (_keepGroups || ((_node is ContainerNode) && _containersAsSingleNodes))
			{
				int index = 0;
				while (index < nodes.Count)
				{
					ContainerNode cn = nodes[index] as ContainerNode;
					index ++;
					if (cn != null)
					{
						foreach (DiagramNode n in cn.Children)
							if (!nodes.Contains(n))
									nodes.Add(n);
					}
				}
			}

			foreach (DiagramNode node in nodes)
			{
				if (node.Frozen)
					continue;

				foreach (DiagramLink arrow in node.IncomingLinks)
				{
					DiagramLink link = arrow;
					if (link.IgnoreLayout)
						continue;
					if (!link.IsConnected)
						continue;
					DiagramNode origin = GetAbsoluteNodeMaster(link.Origin, factory.Items);
					if (_keepGroups || ((origin is ContainerNode) && _containersAsSingleNodes))
					{
						if (origin == null)
							origin = link.Origin;
						if ((origin).Frozen)
							continue;
					}
					else
					{
						if (link.Origin.Frozen)
							continue;
					}

					if (!nodes.Contains(link.Origin)
						|| !_ignoreReflexiveLinks && (link.Origin == link.Destination))
					{
						IxvoTran.Layout.ILink conv = factory.CreateLink(link, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
						if (conv != null)
							result.Add(conv);
					}
				}

				if (node is TableNode)
				{
					TableNode table = node as TableNode;
					foreach (Row r in table.Rows)
					{
						foreach (DiagramLink arrow in r.IncomingLinks)
						{
							DiagramLink link = arrow;
							if (link.IgnoreLayout)
								continue;
							if (!link.IsConnected)
								continue;
							DiagramNode origin = GetAbsoluteNodeMaster(link.Origin, factory.Items);
							if (_keepGroups || ((origin is ContainerNode) && _containersAsSingleNodes))
							{
								if (origin == null)
									origin = link.Origin;
								if ((origin).Frozen)
									continue;
							}
							else
							{
								if (link.Origin.Frozen)
									continue;
							}

							if (!nodes.Contains(link.Origin)
								|| !_ignoreReflexiveLinks && (link.Origin == link.Destination))
							{
								IxvoTran.Layout.ILink conv = factory.CreateLink(link, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
								if (conv != null)
									result.Add(conv);
							}
						}
					}		
				}
			}

			return result;
		}

		/// <summary>
		/// Keeps _allLinks in step with _inLinks; layout links call these from their Finalize.
		/// </summary>
		public void AddInLink (ILink link)
		{
			_inLinks.Add (link);
			_allLinks.Add(link);
		}

		public void RemoveInLink (ILink link)
		{
			if (_inLinks.Contains(link))
				_inLinks.Remove (link);
			_allLinks.Remove(link);
		}

		public void AddOutLink (ILink link)
		{
			_outLinks.Add (link);
			_allLinks.Add(link);
		}

		public void RemoveOutLink (ILink link)
		{
			if (_outLinks.Contains(link))
				_outLinks.Remove(link);
			_allLinks.Remove(link);
		}

		public override LinkCollection OutLinks
		{
			get
			{
				// Both properties return the same combined collection when direction is ignored,
				// so callers see every attached link either way.
				if (_ignoreLinkDirection)
					return _allLinks;
				else
					return _outLinks;
			}
		}

		public override LinkCollection InLinks
		{
			get 
			{
				if (_ignoreLinkDirection)
					return _allLinks;
				else
					return _inLinks;
			}
		}

		public override IDictionary<object,object> Traits
		{
			get		{ 
				// Control-point nodes use the link's traits.
				if (_link != null)
					return _link.LayoutTraits; 
				else
					return _node.LayoutTraits;
			}
		}

        public override double Weight
        {
            get { return 1; }
        }
		
		public override object Owner
		{
			get 
			{
				return _node;
			}
		}

		public override bool IsFrozen
		{
			get 
			{
				// Control-point nodes have no _node and never count as frozen.
				return _node != null && _node.Frozen;
			}
		}

		public override bool IgnoreLayout
		{
			get 
			{
				if (_node != null)
					return _node.IgnoreLayout;
				else if (_link != null)
					return _link.IgnoreLayout;
				return false;
			}
		}
		
		public DiagramNode Node
		{
			get { return _node; }
		}

        public override IDictionary<object, object> RuntimeData
        {
            get
            {
                // Same lazy scheme as FCLink.RuntimeData, stored on the link for a control-point
                // node and on the node otherwise.
                DiagramItem item = _node;
                if (_link != null)
                    item = _link;
                IDictionary<object, object> data = item.GetData(RuntimeDataKey.LayoutData) as IDictionary<object,object>;
                if (!(data is Hashtable))
                {
                    data = new Hashtable();
                    item.SetData(RuntimeDataKey.LayoutData, data);
                }
                return data;
            }
        }

        public override Point Center
        {
            get { return Utilities.Center(_bounds); }
            // Keeps the size and moves the box so its centre lands on value: a 10x4 box centred at
            // (50,20) becomes Rect(45,18,10,4).
            set { _bounds = new Rect(value.X - Bounds.Width / 2, value.Y - Bounds.Height / 2, Bounds.Width, Bounds.Height); }
        }
        
		public override string Text
		{
			get
			{
				return "";
			}
			set
			{
			}
		}
	}
}
