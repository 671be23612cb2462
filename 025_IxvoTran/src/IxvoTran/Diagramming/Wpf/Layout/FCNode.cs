/*
 * Wraps either a diagram node or one control point of a link as a layout node, copying its bounds
 * in and writing layout results back. A factory calls Create first and Finalize later, once other
 * nodes can be requested, because Finalize asks the factory for links, masters and subordinates.
 * UpdateFromSource copies the current bounds into both _bounds and _originalBounds. After the
 * layout changes _bounds, Update moves or resizes the diagram node by the difference from
 * _originalBounds plus an offset, either at once or through queued animations, and then resets the
 * snapshot.
 */
extern alias common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using common::IxvoTran.Animations;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Visitors;
using IxvoTran.Layout;

using Point3D = System.Windows.Media.Media3D.Point3D;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	using Animation = common::IxvoTran.Animations.Animation;

	internal class FCNode : AbstractFCNode
	{
		public FCNode()
		{
		}

		/// <summary>
		/// Climbs MasterItem links from node to the topmost DiagramNode master; with a non-null
		/// items it stops before the first master not in items. It returns null if a master is not
		/// a DiagramNode. On a cycle it returns the starting node, unless any node on the path is
		/// frozen, in which case it throws. For example, A mastered by B and B mastered by A,
		/// neither frozen, returns A.
		/// </summary>
		private static DiagramNode GetAbsoluteNodeMaster(DiagramNode node, IDictionary items)
		{
			DiagramNode master = node;
			ArrayList visitedNodes = new ArrayList();
			visitedNodes.Add(master);

			while (master.MasterItem != null)
			{
				if (!(master.MasterItem is DiagramNode))
					return null;

				DiagramNode g = (DiagramNode)master.MasterItem;
				if (items != null)
					if (!items.Contains(g))
						break;

				master = g;
				if (visitedNodes.Contains(master))
				{
					bool hasFrozenGroup = false;
					foreach (DiagramNode n in visitedNodes)
					{
						if (n.Frozen)
						{
							hasFrozenGroup = true;
							break;
						}
					}
					if (hasFrozenGroup)
						throw new InvalidOperationException("Layouts that preserve grouping cannot operate on diagrams with cyclic groups which contain or have related to them nodes that are ignored.");
					else
						return node;	// no significance if the absolute master is returned or not
				}
				visitedNodes.Add(master);
			}

			return master;
		}

		/// <summary>
		/// When the climb above gives back the node itself (no master, a cycle, or a first master
		/// outside items), it climbs again, stopping at the first master already wrapped in nodes
		/// or at the first repeated node, and returns that. Any other result, including null, is
		/// returned unchanged. Exceptions from the first climb pass through.
		/// </summary>
		public static DiagramNode GetAbsoluteNodeMaster(DiagramNode node, IDictionary items, Dictionary<DiagramNode, INode> nodes)
		{
			DiagramNode result = GetAbsoluteNodeMaster(node, items);

			ArrayList visitedNodes = new ArrayList(); visitedNodes.Add(result);
			if (result == node)
			{
				result = node;
				while (result.MasterItem != null)
				{
					if (!(result.MasterItem is DiagramNode))
						return null;

					DiagramNode g = result.MasterItem as DiagramNode;
					if (items != null)
						if (!items.Contains(g))
							break;

					result = g;
					if (nodes.ContainsKey(result))
						return result;

					if (visitedNodes.Contains(result))
						return result;	// no significance if the absolute master is returned or not

					visitedNodes.Add(result);
				}
			}

			return result;
		}

		/// <summary>
		/// Stores the build options and picks the diagram node this wrapper stands for. That is the
		/// absolute master when groups are kept, or when that master is a container and containers
		/// count as single nodes. Position3D is copied only when set locally. Bounds and links are
		/// filled in later by Finalize.
		/// </summary>
		public void Create(DiagramNode node, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, IFactory factory)
		{
			_node = node;
			_keepGroups = keepGroups;
			_ignoreLinkDirection = ignoreLinkDirection;
			_ignoreReflexiveLinks = ignoreReflexiveLinks;
			_containersAsSingleNodes = containersAsSingleNodes;
			_ignoreRepeatingLinks = ignoreRepeatingLinks;

			DiagramNode master = GetAbsoluteNodeMaster(node, factory.Items);
			if ((keepGroups || (master is ContainerNode & containersAsSingleNodes)) && master != null)
				_node = master;

			if (node.ReadLocalValue(DiagramView3D.Position3DProperty) != DependencyProperty.UnsetValue)
			{
				Position3D = DiagramView3D.GetPosition3D(node);
			}
		}

		/// <summary>
		/// Makes a node for one control point of a link, used when curved links are split. Its link
		/// collections start empty, its bounds become a 1x1 box around the point, and Finalize
		/// refuses to run on it.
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

		/// <summary>
		/// Gathers links first, then asks the factory for master and subordinate nodes; the factory
		/// may create new nodes here and queues them for their own Finalize. Group relations are
		/// used only when groups are not kept, and container relations only when containers are not
		/// single nodes. If both apply, the container master replaces the group master. A null
		/// result from the factory leaves _master null or skips that subordinate.
		/// </summary>
		public override void Finalize(IFactory factory)
		{
			if (_link != null)
				throw new InvalidOperationException();

			_inLinks = GetInLinks(factory);
			_outLinks = GetOutLinks(factory);
			_allLinks = new LinkCollection();
			_allLinks.AddRange(_inLinks);
			_allLinks.AddRange(_outLinks);

			if (!_keepGroups)
			{
				if (_node.MasterGroup != null && _node.MasterGroup.MainItem is DiagramNode)
					_master = factory.CreateNode(_node.MasterGroup.MainItem as DiagramNode, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);

				if (_node.SubordinateGroup != null)
				{
					foreach (DiagramNode n in _node.SubordinateGroup.AttachedNodes)
					{
						INode sub = factory.CreateNode(n, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
						if (sub != null)
							AddSubordinate(sub);
					}
				}
			}

			if (!_containersAsSingleNodes)
			{
				if (_node.Container != null)
					_master = factory.CreateNode(_node.Container, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);

				ContainerNode container = _node as ContainerNode;
				if (container != null)
				{
					foreach (DiagramNode n in container.Children)
					{
						INode sub = factory.CreateNode(n, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
						if (sub != null)
							AddSubordinate(sub);
					}
				}
			}
			UpdateFromSource();
		}

		public override Rect Bounds
		{
			get { return _bounds; } 
			set { _bounds = value; }
		}

		/// <summary>
		/// For a link point, the control point gets the box centre plus the offset. For a node,
		/// updateSize sets the bounds outright, shifted by dx and dy. Otherwise the node moves by
		/// how far the layout moved the box: an original Left of 10, a new Left of 40 and a dx of 5
		/// move it by 35. Resetting the snapshot afterwards means a second call moves it only by dx
		/// and dy.
		/// </summary>
		public override void Update(bool updateSize, double dx, double dy)
		{
			if (_link != null)
			{
				// Writes the centre of its 1x1 box back into the link's control point.
				_link.ControlPoints[_pointIndex] = new Point(Center.X + dx, Center.Y + dy);
				_link.UpdateFromPoints();
			}
			else
			{
				if (updateSize)
					_node.SetBounds(new Rect(_bounds.X + dx, _bounds.Y + dy, _bounds.Width, _bounds.Height));
				else
					_node.MoveWith(_bounds.Left - _originalBounds.Left + dx, _bounds.Top - _originalBounds.Top + dy);
				
				_originalBounds = _bounds;

				if (this.Position3D.HasValue)
				{
					DiagramView3D.SetPosition3D(_node, Position3D.Value);
				}
			}
		}

		/// <summary>
		/// Same outcome as the plain overload, but node changes are added as animations to the list
		/// rather than applied; link points are still set at once. dWidth and dHeight hold the
		/// change in left and top plus the offset, not sizes. Nothing is queued when neither
		/// position nor size would change.
		/// </summary>
		public override void Update(bool updateSize, double dx, double dy, AnimationOptions animationOptions, List<Animation> animations)
		{
			if (_link != null)
			{
				_link.ControlPoints[_pointIndex] = new Point(Center.X + dx, Center.Y + dy);
				_link.UpdateFromPoints();
				return;
			}
			else
			{
				if (updateSize)
				{
					double dWidth = _bounds.Left - _originalBounds.Left + dx;
					double dHeight = _bounds.Top - _originalBounds.Top + dy;

					AnimationOptions boundsOptions = new AnimationOptions();
					boundsOptions.Duration = animationOptions.Duration;
					boundsOptions.AnimationType = animationOptions.AnimationType;
					boundsOptions.EasingType = animationOptions.EasingType;
					boundsOptions.FromValue = new Point(_originalBounds.X, _originalBounds.Y);
					boundsOptions.ToValue = new Point(_originalBounds.X + dWidth, _originalBounds.Y + dHeight);

					double fromWidth = _originalBounds.Width;
					double toWidth = _bounds.Width;
					double fromHeight = _originalBounds.Height;
					double toHeight = _bounds.Height;

					// The closure interpolates position and size linearly by progress, so X going
					// from 0 to 100 at progress 0.25 gives 25.
					if (boundsOptions.FromValue != boundsOptions.ToValue || _originalBounds.Width != _bounds.Width || _originalBounds.Height != _bounds.Height)
						animations.Add(new Animation(_node, boundsOptions, delegate(Animation a, double progress)
						{
							Point from = (Point)a.Options.FromValue;
							Point to = (Point)a.Options.ToValue;
							Rect actualBounds = new Rect(
								from.X + (to.X - from.X) * progress,
								from.Y + (to.Y - from.Y) * progress,
								fromWidth + (toWidth - fromWidth) * progress,
								fromHeight + (toHeight - fromHeight) * progress);

							_node.SetBounds(actualBounds);
						}));
				}
				else
				{
					double dWidth = _bounds.Left - _originalBounds.Left + dx;
					double dHeight = _bounds.Top - _originalBounds.Top + dy;

					AnimationOptions moveOptions = new AnimationOptions();
					moveOptions.Duration = animationOptions.Duration;
					moveOptions.AnimationType = animationOptions.AnimationType;
					moveOptions.EasingType = animationOptions.EasingType;
					moveOptions.FromValue = new Point(_originalBounds.X, _originalBounds.Y);
					moveOptions.ToValue = new Point(_originalBounds.X + dWidth, _originalBounds.Y + dHeight);

					// Each frame moves by the gap between the interpolated point and the node's
					// current position, so the node lands on the absolute interpolated point
					// whatever earlier frames did.
					if (moveOptions.FromValue != moveOptions.ToValue)
						animations.Add(new Animation(_node, moveOptions, delegate(Animation a, double progress)
						{
							Point from = (Point)a.Options.FromValue;
							Point to = (Point)a.Options.ToValue;

							_node.MoveWith(
								from.X + (to.X - from.X) * progress - _node.GetBounds().X,
								from.Y + (to.Y - from.Y) * progress - _node.GetBounds().Y);
						}));
				}
			}

			// The snapshot is reset when the animations are queued, before any of them runs.
			_originalBounds = _bounds;
		}

		/// <summary>
		/// For a link point, builds a 1x1 box centred on the control point. For a node, the rotated
		/// bounds are used. The container-as-single-node case takes precedence over kept groups,
		/// which instead take the RotatedBounds of a GroupBoundsVisitor run over the node's
		/// hierarchy, seeded with the plain and rotated bounds. Position3D is refreshed only when
		/// set locally.
		/// </summary>
		public override void UpdateFromSource()
		{
			if (_link != null)
			{
				Point c = _link.ControlPoints[_pointIndex];
				_bounds = new Rect(c.X - 0.5, c.Y - 0.5, 1, 1);
			}
			else
			{
				_bounds = _node.GetBounds();
				Rect rotated = _node.GetRotatedBounds();
				if (_node is ContainerNode && _containersAsSingleNodes)
				{
					_bounds = rotated;
				}
				else if (_keepGroups)
				{
					GroupBoundsVisitor visitor = new GroupBoundsVisitor(_bounds, rotated);
					_node.VisitHierarchy(visitor);
					_bounds = visitor.RotatedBounds;
				}
				else
				{
					_bounds = rotated;
				}

				if (_node.ReadLocalValue(DiagramView3D.Position3DProperty) != DependencyProperty.UnsetValue)
				{
					Position3D = DiagramView3D.GetPosition3D(_node);
				}
			}

			_originalBounds = _bounds;
		}

		/// <summary>
		/// Collects the node plus, transitively, subordinate-group members (when groups are kept)
		/// and container children (when containers are single nodes), walking the growing list by
		/// index as a breadth-first queue. For each non-frozen member it keeps connected outgoing
		/// links that the layout does not ignore and whose destination, or that destination's
		/// absolute master when the destination is folded into it, is not frozen. Links that stay
		/// inside the collected set are dropped, unless reflexive links are kept and the link loops
		/// on one node.
		/// </summary>
		private LinkCollection GetOutLinks(IFactory factory)
		{
			LinkCollection result = new LinkCollection();

			DiagramNodeCollection relatedNodes = new DiagramNodeCollection();
			relatedNodes.Add(_node);

			// add linked group structure or container nodes too
			int i = 0;
			while (i < relatedNodes.Count)
			{
				DiagramNode node = relatedNodes[i]; i++;
				if (_keepGroups)
				{
					if (node.SubordinateGroup != null)
						foreach (DiagramNode n in node.SubordinateGroup.AttachedNodes)
							if (!relatedNodes.Contains(n))
								relatedNodes.Add(n);
				}
				
				ContainerNode container = node as ContainerNode;
				if (container != null && _containersAsSingleNodes)
					foreach (DiagramNode n in container.Children)
						if (!relatedNodes.Contains(n))
							relatedNodes.Add(n);
			}

			foreach (DiagramNode node in relatedNodes)
			{
				if (!node.Frozen)
					foreach (DiagramLink outLink in node.GetAllOutgoingLinks())
					{
						if (!outLink.IgnoreLayout && outLink.IsConnected)
						{
							DiagramNode destMaster = GetAbsoluteNodeMaster(outLink.Destination, factory.Items);
							if (_keepGroups || (destMaster is ContainerNode && _containersAsSingleNodes))
							{
								// A null master, from a master item that is not a DiagramNode,
								// falls back to the destination itself.
								if (destMaster == null)
									destMaster = outLink.Destination;

								if (destMaster.Frozen)
									continue;
							}
							else
							{
								if (outLink.Destination.Frozen)
									continue;
							}

							if (!relatedNodes.Contains(outLink.Destination) || (!_ignoreReflexiveLinks && outLink.Origin == outLink.Destination))
							{
								ILink l = factory.CreateLink(outLink, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
								if (l != null)
									result.Add(l);
							}
						}
					}
			}

			return result;
		}
		
		
		/// <summary>
		/// Mirror of GetOutLinks over incoming links, testing the origin side for frozenness and
		/// membership.
		/// </summary>
		private LinkCollection GetInLinks(IFactory factory)
		{
			LinkCollection result = new LinkCollection();

			DiagramNodeCollection relatedNodes = new DiagramNodeCollection();
			relatedNodes.Add(_node);

			// add linked group structure or container nodes too
			int i = 0;
			while (i < relatedNodes.Count)
			{
				DiagramNode node = relatedNodes[i]; i++;
				if (_keepGroups)
				{
					if (node.SubordinateGroup != null)
						foreach (DiagramNode n in node.SubordinateGroup.AttachedNodes)
							if (!relatedNodes.Contains(n))
								relatedNodes.Add(n);
				}

				ContainerNode container = node as ContainerNode;
				if (container != null && _containersAsSingleNodes)
					foreach (DiagramNode n in container.Children)
						if (!relatedNodes.Contains(n))
							relatedNodes.Add(n);
			}

			foreach (DiagramNode node in relatedNodes)
			{
				if (!node.Frozen)
					foreach (DiagramLink inLink in node.GetAllIncomingLinks())
					{
						if (!inLink.IgnoreLayout && inLink.IsConnected)
						{
							DiagramNode originMaster = GetAbsoluteNodeMaster(inLink.Origin, factory.Items);
							if (_keepGroups || (originMaster is ContainerNode && _containersAsSingleNodes))
							{
								if (originMaster == null)
									originMaster = inLink.Origin;

								if (originMaster.Frozen)
									continue;
							}
							else
							{
								if (inLink.Origin.Frozen)
									continue;
							}
							
							if (!relatedNodes.Contains(inLink.Origin) || (!_ignoreReflexiveLinks && inLink.Origin == inLink.Destination))
							{
								ILink l = factory.CreateLink(inLink, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks);
								if (l != null)
									result.Add(l);
							}
						}
					}
			}

			return result;
		}

		/// <summary>
		/// Does nothing before the link collections exist or when the link is already present;
		/// otherwise it keeps _allLinks in step with _inLinks, as do the three methods below for
		/// their own collections.
		/// </summary>
		public void AddInLink(ILink link)
		{
			if (_inLinks == null)
				return;

			if (_inLinks.Contains(link))
				return;

			_inLinks.Add(link);
			_allLinks.Add(link);
		}

		public void RemoveInLink(ILink link)
		{
			if (_inLinks == null)
				return;

			if (!_inLinks.Contains(link))
				return;

			_inLinks.Remove(link);
			_allLinks.Remove(link);
		}


		public void AddOutLink(ILink link)
		{
			if (_outLinks == null)
				return;

			if (_outLinks.Contains(link))
				return;

			_outLinks.Add(link);
			_allLinks.Add(link);
		}

		public void RemoveOutLink(ILink link)
		{
			if (_outLinks == null)
				return;

			if (!_outLinks.Contains(link))
				return;

			_outLinks.Remove(link);
			_allLinks.Remove(link);
		}

		/// <summary>
		/// With link direction ignored, OutLinks and InLinks both return the same combined
		/// collection.
		/// </summary>
		public override LinkCollection OutLinks
		{
			get
			{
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

		/// <summary>
		/// Link-point nodes use the link's traits and a weight of 0.
		/// </summary>
		public override IDictionary Traits
		{
			get
			{
				return (_link != null) ? _link.LayoutTraits : _node.LayoutTraits;
			}
		}

		public override double Weight
		{
			get
			{
				return (_link != null) ? 0 : _node.Weight;
			}
		}

		public override object Owner
		{
			get
			{
				return _node;
			}
		}

		public DiagramNode Node
		{
			get
			{
				return _node;
			}
		}

		/// <summary>
		/// Data is stored on the link for link-point nodes and on the node otherwise. A Hashtable
		/// is created and attached when the stored value is missing or of another type, so repeated
		/// reads return the same dictionary.
		/// </summary>
		public override IDictionary RuntimeData
		{
			get
			{
				DiagramItem owner = _node;
				if (_link != null)
					owner = _link;

				IDictionary result = owner.GetData(RuntimeDataKey.LayoutData) as IDictionary;
				if (!(result is Hashtable))
				{
					result = new Hashtable();
					owner.SetData(RuntimeDataKey.LayoutData, result);
				}
				return result;
			}
		}

		public override Point Center
		{
			get
			{
				return Utilities.Center(_bounds);
			}
			set
			{
				// Keeps the size and recentres the box: a 20x10 box centred at (50,50) gets Left
				// 40 and Top 45.
				_bounds = new Rect(value.X - Bounds.Width / 2, value.Y - Bounds.Height / 2, Bounds.Width, Bounds.Height);
			}
		}

		public override INode Master
		{
			get
			{
				return _master;
			}
		}

		public override NodeCollection Subordinates
		{
			get
			{
				return _subordinates;
			}
		}

		/// <summary>
		/// Subordinates stays null until the first one is added, so readers must allow null.
		/// </summary>
		private void AddSubordinate(INode node)
		{
			if (_subordinates == null)
				_subordinates = new NodeCollection();

			_subordinates.Add(node);
		}

		public override bool IsFrozen
		{
			get
			{
				// Link-point nodes have no _node, so they are never frozen and their Owner is
				// null.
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

		/// <summary>
		/// Orders by the diagram node's RuntimeIndex; any comparison involving a link-point node
		/// counts as equal. The cast throws if other is a different INode type.
		/// </summary>
		public override int CompareTo(INode other)
		{
			FCNode fc = (FCNode)other;
			if (_node == null || fc._node == null)
				return 0;

			return _node.RuntimeIndex.CompareTo(fc._node.RuntimeIndex);
		}
		
		/// <summary>
		/// Holds the represented node, possibly a master, and is null for link-point nodes; a
		/// non-null _link is what selects link-point behaviour throughout the class.
		/// </summary>
		private DiagramNode _node;
		
		private Rect _bounds;
		/// <summary>
		/// Snapshot taken by UpdateFromSource and Update; Update moves the diagram node by _bounds
		/// minus this.
		/// </summary>
		private Rect _originalBounds;
		
		private DiagramLink _link;
		private int _pointIndex;

		private bool _keepGroups;
		private bool _ignoreLinkDirection;
		private bool _ignoreReflexiveLinks;
		private bool _containersAsSingleNodes;
		private bool _ignoreRepeatingLinks;

		private LinkCollection _inLinks;
		private LinkCollection _outLinks;
		/// <summary>
		/// In-links and out-links together; a reflexive link is added once from each side.
		/// </summary>
		private LinkCollection _allLinks;
		private INode _master;
		private NodeCollection _subordinates;
	}
}
