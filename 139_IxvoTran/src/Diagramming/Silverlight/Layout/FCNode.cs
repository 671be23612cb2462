using System.Collections.Generic;
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Implementation of INode for orthogonal factory
	/// </summary>
	internal class FCNode : INode, IFactoryObject
	{
		/// <summary>
		///  For easy access to our small model
		/// </summary>
		DiagramNode _node;
		/// <summary>
		/// Link that this node represents
		/// </summary>
		DiagramLink _link;
		/// <summary>
		/// If this node actually represents a point index
		/// </summary>
		int _pointIndex;

		bool _keepGroups;
		bool _ignoreLinkDirection;
		bool _ignoreReflexiveLinks;
		bool _containersAsSingleNodes;
		bool _ignoreRepeatingLinks;

		/// <summary>
		/// InLinks of the node
		/// </summary>
		LinkCollection _inLinks;
		/// <summary>
		///  OutLinks of the node
		/// </summary>
		LinkCollection _outLinks;
		/// <summary>
		///  AllLinks
		/// </summary>
		LinkCollection _allLinks;

        /// <summary>
        /// Default ctor
        /// </summary>
        public FCNode() 
		{
		}

		/// <summary>
		/// Walks up the Container chain to the outermost container that is still inside items (or
		/// the outermost at all when items is null); if the chain loops back, the original node is
		/// returned unless a frozen node was met, in which case grouping cannot be kept and an
		/// exception is thrown.
		/// </summary>
		static DiagramNode GetAbsoluteNodeMaster(DiagramNode node, DiagramItemCollection items)
		{
			DiagramNode current = node;
			// Holds every node visited so far, so a cyclic container chain is detected instead of
			// looping forever.
			List<object> coll = new List<object>();
			coll.Add(current);
			while(current.Container != null) {
				ContainerNode master = current.Container;

				// A container outside the laid-out items ends the climb, so nodes are never merged
				// into an item the layout does not own.
				if (items != null && !items.Contains(master))
					break;

				current = master;

				if (coll.Contains(current))
				{
					bool hasFrozenNode = false;
					foreach (DiagramNode item in coll)
					{
						if (item.Frozen)
							hasFrozenNode = true;
					}
					if (hasFrozenNode == true)
						throw new System.InvalidOperationException("Layouts that preserve grouping cannot " + 
							"operate on diagrams with cyclic groups which contain or have related to them nodes that are ignored.");

					else
						return node;
				}
				coll.Add(current);
			}
			return current;
		}

        /// <summary>
        /// Overload used when only some containers have layout nodes: if the plain lookup fell back
        /// to the node itself (a cycle), the climb is repeated and stops at the first container
        /// already present in nodes.
        /// </summary>
        public static DiagramNode GetAbsoluteNodeMaster(DiagramNode node, DiagramItemCollection items, Dictionary<DiagramNode, INode> nodes)
        {
            DiagramNode current = GetAbsoluteNodeMaster(node, items);
            List<object> coll = new List<object>();
            coll.Add(current);
            // Only the cyclic fallback case is refined; a real outermost master is returned
            // unchanged.
            if (current == node) {
                current = node;
                while (current.Container != null) {
                    ContainerNode master = current.Container;

                    if (items != null && !items.Contains(master))
                        break;

                    current = master;

                    if (nodes.ContainsKey(current))
                        return current;

                    // Error
                    if (coll.Contains(current))
                        return current;
                    coll.Add(current);
                }
            }
            return current;
        }

		#region Interface Implementations

        /// <summary>
        /// Setup a node from a diagram node.
        /// </summary>
        /// <param name="node">The diagram node.</param>
        /// <param name="keepGroups">True to keep grouping constraints.</param>
        /// <param name="ignoreLinkDirection">True to ignore link directions when computing layout.</param>
        /// <param name="ignoreReflexiveLinks">True to ignore reflective links when computing layout.</param>
        /// <param name="containersAsSingleNodes">True to keep virtual nodes slighlty further apart.</param>
        /// <param name="ignoreRepeatingLinks">True to prevent double links in undirected graphs.</param>
        /// <param name="factory">The factory that is creating this node.</param>
        public void Create(DiagramNode node, bool keepGroups, 
			bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks,
            IFactory factory) 
		{
			_node = node;

			_keepGroups = keepGroups;
			_ignoreLinkDirection = ignoreLinkDirection;
			_ignoreReflexiveLinks = ignoreReflexiveLinks;
			_containersAsSingleNodes = containersAsSingleNodes;
			_ignoreRepeatingLinks = ignoreRepeatingLinks;

			// Arrange absolute master
			DiagramNode master = GetAbsoluteNodeMaster(node, factory.Items);
			// With grouping kept, or when the outermost master is a container treated as one node,
			// this layout node stands for that master, so all children share one position.
			if(_keepGroups || 
				(master is ContainerNode && containersAsSingleNodes)) 
			{
				if(master != null)
					_node = master;
			}
		}

        /// <summary>
        /// Setup a node from a diagram link.
        /// </summary>
        /// <param name="link">The diagram link.</param>
        /// <param name="pointIndex">The control point index.</param>
        public void Create(DiagramLink link, int pointIndex) 
		{
			_link = link;
			_pointIndex = pointIndex;

			_inLinks = new LinkCollection();
			_outLinks = new LinkCollection();
			_allLinks = new LinkCollection();
		}
		
		/// <summary>
		/// When the layout engine finished with node creation lets build
		/// the link collections for oriented graphs
		/// </summary>
		public void Finalize(IFactory factory)
		{
			// Only nodes built from diagram nodes gather links; nodes built for link control
			// points get empty collections in Create and must not call this.
			if(_link != null)
				throw new System.InvalidOperationException();

			_inLinks = GetInLinks(factory);
			_outLinks = GetOutLinks(factory);

			// The all-links list is rebuilt from both directions so OutLinks and InLinks can
			// return it when direction is ignored.
			_allLinks = new LinkCollection();
			_allLinks.AddRange(_inLinks);
			_allLinks.AddRange(_outLinks);
		}

		/// <summary>
        /// Get bounds of virtual node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The bounding rectangle.</returns>
		Rect GetGroupBounds(DiagramNode node) 
		{
			return GetGroupBounds(node, new List<DiagramNode>());
		}

		/// <summary>
		/// Get bounds of virtual node, skipping children already visited in cyclic groups.
		/// </summary>
		Rect GetGroupBounds(DiagramNode node, List<DiagramNode> visited) 
		{
			visited.Add(node);
			Rect rect = node.Bounds;
			ContainerNode cn = node as ContainerNode;
			if(cn == null)
				return rect;

			foreach(DiagramNode child in cn.Children) {
				if(!visited.Contains(child))
					rect.Union(GetGroupBounds(child, visited));
			}
			return rect;
		}

		/// <summary>
		/// Gets or sets a rect which describes node dimensions and position
		/// </summary>
		public virtual Rect Bounds
		{
			get
			{
				if(_link != null) 
				{
					// A control-point node is a 1x1 box at that point, e.g. point (10,20) gives
					// Rect(10,20,1,1).
					return new Rect(_link.ControlPoints[_pointIndex], new Size(1,1));
				} 

				Rect node = _node.Bounds;
                Rect bounds = _node.Bounds;
				if(_keepGroups || (_node is ContainerNode && _containersAsSingleNodes))
				{
					node = GetGroupBounds(_node);
				}
                else {
                    node = bounds;
                }
				return node;
			}
			set
			{
				if(_link != null) 
				{
					_link.ControlPoints[_pointIndex] = Utilities.TopLeft(value);
					_link.UpdateFromPoints();
				} 
				else 
				{
					// Moves by the offset from the current bounds rather than setting bounds, so
					// group children move together and sizes stay unchanged.
					Rect old = Bounds;
					_node.MoveWith(value.Left - old.Left, value.Top - old.Top);
				}
			}
		}

		/// <summary>
		/// Collects layout links for links leaving this node, or leaving any node nested in it when
		/// it stands for a group.
		/// </summary>
		LinkCollection GetOutLinks(IFactory factory) 
		{
			// this is circumventing slightly diagram's model but 
			// I think it is acceptable enough
			LinkCollection links = new LinkCollection();
			DiagramItemCollection nodes = new DiagramItemCollection();

			// lets gather all virtual nodes neccessary
			nodes.Add(_node);

            // Breadth-first gathering of all nested children; the Contains check prevents
            // revisiting a child in cyclic groups.
            if (_keepGroups || (_node is ContainerNode && _containersAsSingleNodes)) {
                int i = 0;
                while (i < nodes.Count) {
                    ContainerNode cn = nodes[i] as ContainerNode;
                    i++;
                    if (cn != null) {
                        foreach (DiagramNode n in cn.Children) {
                            if (!nodes.Contains(n))
                                nodes.Add(n);
                        }
                    }
                }
            }

			foreach(DiagramNode node in nodes)
			{
				// Frozen nodes keep their position, so links starting at them are not part of the
				// layout graph.
				if(node.Frozen)
					continue;

				foreach(DiagramLink l in node.OutgoingLinks)
				{
					DiagramLink outgoing = l;

					if(outgoing.IgnoreLayout)
						continue;

					if(!outgoing.IsConnected)
						continue;

					// The far end is resolved to its master so the frozen test uses the node that
					// actually represents it in the layout.
					DiagramNode outgoingNode = GetAbsoluteNodeMaster(outgoing.Destination, factory.Items);
 
					if(_keepGroups || (outgoingNode is ContainerNode && _containersAsSingleNodes))
					{
						// A null master falls back to the real destination so the frozen test
						// below can run.
						if (outgoingNode == null) outgoingNode = outgoing.Destination;

						if(outgoingNode.Frozen)
							continue;
					}
					else 
					{
						if(outgoing.Destination.Frozen)
							continue;
					}

					// Links whose both ends lie inside this group are internal and skipped, except
					// self-loops when reflexive links are kept.
					if(!nodes.Contains(outgoing.Destination) || 
						(!_ignoreReflexiveLinks && outgoing.Origin == outgoing.Destination))
					{
						ILink newLink = factory.CreateLink(outgoing, _keepGroups, _ignoreLinkDirection, 
							_ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
						if(newLink != null)
							links.Add(newLink);
					}
				}

				// links of table rows
				if (node is TableNode)
				{
                    TableNode tn = node as TableNode;
					foreach (Row row in tn.Rows)
					{
						foreach (DiagramLink l in row.OutgoingLinks)
						{
							DiagramLink outgoing = l;

							if(outgoing.IgnoreLayout)
								continue;

							if(!outgoing.IsConnected)
								continue;

							DiagramNode outgoingNode = GetAbsoluteNodeMaster(outgoing.Destination, factory.Items);
 
							if(_keepGroups || (outgoingNode is ContainerNode && _containersAsSingleNodes))
							{
								if (outgoingNode == null) outgoingNode = outgoing.Destination;

								if(outgoingNode.Frozen)
									continue;
							}
							else 
							{
								if(outgoing.Destination.Frozen)
									continue;
							}

							if(!nodes.Contains(outgoing.Destination) || 
								(!_ignoreReflexiveLinks && outgoing.Origin == outgoing.Destination))
							{
								ILink newLink = factory.CreateLink(outgoing, _keepGroups, _ignoreLinkDirection, 
									_ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
								if(newLink != null)
									links.Add(newLink);
							}
						}
					}
				}
			}
			return links;
		}

		/// <summary>
		/// Mirror of GetOutLinks for links arriving at this node or its nested children, judging
		/// the origin instead of the destination.
		/// </summary>
		LinkCollection GetInLinks(IFactory factory) 
		{
			// this is circumventing slightly diagram's model but 
			// I think it is acceptable enough
			LinkCollection links = new LinkCollection();
			DiagramItemCollection nodes = new DiagramItemCollection();

			// lets gather all virtual nodes neccessary
			nodes.Add(_node);

            if (_keepGroups || (_node is ContainerNode && _containersAsSingleNodes)) {
                int i = 0;
                while (i < nodes.Count) {
                    ContainerNode cn = nodes[i] as ContainerNode;
                    i++;
                    if (cn != null) {
                        foreach (DiagramNode n in cn.Children) {
                            if (!nodes.Contains(n))	
                                nodes.Add(n);
                        }
                    }
                }
            }

			foreach(DiagramNode node in nodes) 
			{
				if(node.Frozen)
					continue;

				foreach(DiagramLink l in node.IncomingLinks) 
				{
					DiagramLink incoming = l;

					if(incoming.IgnoreLayout)
						continue;

					if(!incoming.IsConnected)
						continue;

					DiagramNode incomingNode = GetAbsoluteNodeMaster(incoming.Origin, factory.Items);
 
					if(_keepGroups || (incomingNode is ContainerNode && _containersAsSingleNodes))
					{
						if (incomingNode == null) incomingNode = incoming.Origin;

						if(incomingNode.Frozen)
							continue;
					}
					else 
					{
						if(incoming.Origin.Frozen)
							continue;
					}

					// Group-internal links are skipped here as in GetOutLinks, so a link between
					// two children never appears on the group node.
					if(!nodes.Contains(incoming.Origin) ||
						(!_ignoreReflexiveLinks && incoming.Origin == incoming.Destination))
					{
						ILink newLink = factory.CreateLink(incoming, _keepGroups, _ignoreLinkDirection, 
							_ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
						if(newLink != null)
							links.Add(newLink);
					}
				}

				// links of table rows
				if (node is TableNode)
				{
                    TableNode tn = node as TableNode;
					foreach (Row row in tn.Rows)
					{
						foreach (DiagramLink l in row.IncomingLinks)
						{
							DiagramLink incoming = l;

							if(incoming.IgnoreLayout)
								continue;

							if(!incoming.IsConnected)
								continue;

							DiagramNode incomingNode = GetAbsoluteNodeMaster(incoming.Origin, factory.Items);
 
							if(_keepGroups || (incomingNode is ContainerNode && _containersAsSingleNodes))
							{
								if (incomingNode == null) incomingNode = incoming.Origin;

								if(incomingNode.Frozen)
									continue;
							}
							else 
							{
								if(incoming.Origin.Frozen)
									continue;
							}

							if(!nodes.Contains(incoming.Origin) ||
								(!_ignoreReflexiveLinks && incoming.Origin == incoming.Destination))
							{
								ILink newLink = factory.CreateLink(incoming, _keepGroups, _ignoreLinkDirection, 
									_ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
								if(newLink != null)
									links.Add(newLink);
							}
						}
					}
				}
			}
			return links;
		}

		public void AddInLink(ILink link) 
		{
			_inLinks.Add(link);
			_allLinks.Add(link);
		}

		public void RemoveInLink(ILink link)
		{
			// The all-links list is updated even if the link was not in the in-links list, keeping
			// both lists in step.
			if(_inLinks.Contains(link))
				_inLinks.Remove(link);
			_allLinks.Remove(link);
		}

		public void AddOutLink(ILink link) 
		{
			_outLinks.Add(link);
			_allLinks.Add(link);
		}

		public void RemoveOutLink(ILink link) 
		{
			if(_outLinks.Contains(link))
				_outLinks.Remove(link);
			_allLinks.Remove(link);
		}

		/// <summary>
		/// Gets a list which describes outgoing links, array could be in the size of zero
		/// </summary>
		public virtual LinkCollection OutLinks 
		{
			get 
			{
				// In undirected mode both directions see the same combined list, so an algorithm
				// finds every neighbor either way.
				if(_ignoreLinkDirection)
					return _allLinks;
				return _outLinks;
			}
		}

		/// <summary>
		/// Gets a list which describes ingoing links, array could be in the size of zero
		/// </summary>
		public virtual LinkCollection InLinks 
		{
			get 
			{
				if(_ignoreLinkDirection)
					return _allLinks;
				return _inLinks;
			}
		}

		public System.Collections.Generic.IDictionary<object, object> Traits 
		{
			get 
			{
				if(_link != null)
					return _link.LayoutTraits;
				return _node.LayoutTraits;
			}
		}

		public virtual double Weight 
		{
			get 
			{
				return 1.0;
			}
		}

		public DiagramNode Node
		{
			get
			{
				return _node;
			}
		}

		public System.Collections.Generic.IDictionary<object, object> RuntimeData 
		{
			get 
			{
				DiagramItem run = _node;
				if(_link != null)
					run = _link;

				// Layout scratch data is stored on the diagram item; anything that is not a
				// Hashtable is replaced with a new, empty one.
				System.Collections.Generic.IDictionary<object, object> inst = run.GetData(RuntimeDataKey.LayoutData) 
					as System.Collections.Generic.IDictionary<object, object>;
				if(!(inst is Hashtable)) 
				{
					inst = new Hashtable();
					run.SetData(RuntimeDataKey.LayoutData, inst);
				}
				return inst;
			}
		}

        /// <summary>
        /// Gets or sets node center.
        /// </summary>
		public virtual Point Center 
		{
			get 
			{
				if(_link != null) 
				{
					return _link.ControlPoints[_pointIndex];
				} 
				else 
				{
					return new Point(_node.Bounds.Left + _node.Bounds.Width/2, 
						_node.Bounds.Top + _node.Bounds.Height/2);
				}
			}
			set 
			{
				if(_link != null) 
				{
					_link.ControlPoints[_pointIndex] = value;
					_link.UpdateFromPoints();
				} 
				else 
				{
					// Moves by the center offset, e.g. center (50,50) set to (80,40) moves the
					// node by (30,-10).
					Point old = Center;
					_node.MoveWith(value.X - old.X, value.Y - old.Y);
				}
			}
		}
		#endregion
    }
}
