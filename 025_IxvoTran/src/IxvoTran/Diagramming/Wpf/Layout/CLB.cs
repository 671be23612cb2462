/*
 * Defines the node type used by the breadth and hierarchical layouts, plus a concrete node that
 * stands either for a diagram node or for one control point of a link. A diagram-backed node is
 * set up with Init(DiagramNode, ...). Then ResolveMasterSubordinateArcs gathers its in and out
 * arcs and its master and subordinate layout nodes, asking the bundler for them. A control-point
 * node is set up with Init(DiagramLink, int); it starts with empty arc collections and refuses to
 * be resolved. After the layout sets Bounds or Center, AnimateToPosition writes the result back to
 * the diagram, directly or as queued animations. The bounds last written back are kept, so each
 * move is measured from them.
 */
extern alias common;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Windows;
using common::IxvoTran.Animations;
using System.Windows.Media.Media3D;

namespace IxvoTran.Diagramming.Wpf.Layout
{

	/// <summary>
	/// Represents the abstract base for all nodes in the breadth/hieararchical layouts.
	/// </summary>
	/// <remarks>
	/// Nodes do not always correspond to actual diagram
	/// nodes - in the breadth/hierarchical layouts, we often create fake nodes to route links
	/// around.  The <see cref="IsVirtual"/> property indicates if the node in question is
	/// a diagram node or a fake routing node.
	/// </remarks>
    internal abstract class CLBNode : CLNode, ILayoutNode, System.IComparable<CLNode>, IBundledItem
    {
        /// <summary>
        /// Called by the bundler's Finish for every queued item. Finish repeats until no new items
        /// are queued, because resolving can create further nodes and arcs through the bundler.
        /// </summary>
        public abstract void ResolveMasterSubordinateArcs(IEdgeBundler bundler);

        /// <summary>
        /// Gets the position of this node in the x/y coordinate system.
        /// </summary>
        public abstract Rect Bounds { get; set; }

        /// <summary>
        /// In the concrete node, when the layout is undirected, both this and InLinks return the
        /// same combined collection, so every arc counts in both directions.
        /// </summary>
        public abstract CLArcCollection OutLinks { get; }
        public abstract CLArcCollection InLinks { get; }

        #region Provided By Subclasses

        /// <summary>
        /// Gets or sets the center of the node in the layout.
        /// </summary>
        public abstract Point Center { get; set; }
        

        /// <summary>
        /// Gets the master node for this node.
        /// </summary>
        public abstract CLNode Master { get; }
        

        /// <summary>
        /// Gets the subordinate nodes for this node.
        /// </summary>
        public abstract CLNodeCollection Subordinates { get; }

        /// <summary>
        /// Gets the traits/meta-data attached to this node.  Traits are the primary way we control the
        /// layout of nodes and links on the diagram (by setting different combinations of properties)
        /// </summary>
        public abstract IDictionary Traits { get; }

		
		/// <summary>
		/// Gets the relative weight this node has on others in the layout.
		/// </summary>
		public abstract double Weight { get; }


        public abstract IDictionary RuntimeData { get; }

        public abstract object Owner { get; }

        public abstract bool IsFrozen { get; }

        public abstract bool IgnoreLayout { get; }

        /// <summary>
        /// Implements compare to in a subclass as you see fit.  It is used in the 
        /// breadth/hierarchical layout to determine the order
        /// nodes should be stored in hierarchies.
        /// </summary>
        public abstract int CompareTo(CLNode other);

        #endregion

        protected CLBNode()
        { }

        /// <summary>
        /// Passes bundled as false and zero offsets, so the concrete node moves the diagram node by
        /// the change in bounds since they were last written back.
        /// </summary>
        public void AnimateToPosition()
        {
            AnimateToPosition(false, 0, 0);
        }

        /// <summary>
        /// Does nothing here; the concrete node overrides it to write bounds or control points back
        /// to the diagram.
        /// </summary>
        public virtual void AnimateToPosition(bool bundled, double dx, double dy)
        { }

        public virtual void AnimateToPosition(bool bundled, double dx, double dy, AnimationOptions options, List<Animation> animations) 
        { }

        public virtual void UpdateBounds()
        { }

        /// <summary>
        /// Null unless set; the concrete node fills it only when the diagram node has a local value
        /// for the 3D position property.
        /// </summary>
        public Point3D? Position3D { get; set; }

        /// <summary>
        /// Returns the plain layout bounds unless a subclass overrides it.
        /// </summary>
        public virtual Rect GetAnimatedBounds()
        {
            return Bounds;
        }

        /// <summary>
        /// Gets if the node is a virtual node, ie. it does not correspond to a node
        /// on the physical diagram.
        /// </summary>
        /// <remarks>Virtual nodes are used when routing around containers/subcontainers.</remarks>
        public virtual bool IsVirtual
        {
            get;
            set;
        }
    }



    /// <summary>
    /// Works in one of two modes. In node mode the node field is set and link is null. In
    /// control-point mode link and pointIndex are set and node stays null, which is why several
    /// members below check link first.
    /// </summary>
    internal class CLBNode_Node : CLBNode
    {
        /// <summary>
        /// In node mode this can be swapped for the master node during Init, so it is not always
        /// the node passed in.
        /// </summary>
        private DiagramNode node;
        private Rect bounds;
        /// <summary>
        /// Bounds as last measured or written back; move offsets are computed as bounds minus
        /// these.
        /// </summary>
        private Rect oldBounds;
        /// <summary>
        /// Set only for control-point nodes; pointIndex indexes link.ControlPoints, and the bundler
        /// uses indices 1 and 2.
        /// </summary>
        private DiagramLink link;
        private int pointIndex;
        private bool honorGroups;
        private bool undirected;
        private bool ignoreSelfLoops;
        private bool mergeContainers;
        private bool ignoreIgnoreLayout;
        /// <summary>
        /// These stay null in node mode until ResolveMasterSubordinateArcs runs, and the Add and
        /// Remove methods do nothing while they are null. allArcs is kept as the union of the in
        /// and out arcs.
        /// </summary>
        private CLArcCollection inArcs;
        private CLArcCollection outArcs;
        private CLArcCollection allArcs;
        /// <summary>
        /// Filled during resolution. When both a group master and a container exist, the container
        /// is assigned last and wins.
        /// </summary>
        private CLNode master;
        /// <summary>
        /// Created on the first subordinate only, so Subordinates returns null for a node without
        /// any.
        /// </summary>
        private CLNodeCollection subordinates;

		/// <summary>
		/// Initializes a new instance of the <see cref="CLBNode_Node"/> class.
		/// </summary>
        public CLBNode_Node()
        { }
		
		/// <summary>
		/// Walks up the MasterItem chain. It returns null as soon as a master is not a DiagramNode,
		/// and stops before the first master outside layoutItems when that set is given. Example:
		/// A→B→C with C outside the set returns B. In a cycle A→B→A it returns A, unless some
		/// visited node is frozen, in which case it throws. A node with no master returns itself.
		/// </summary>
		private static DiagramNode GetMaster(DiagramNode node, System.Collections.IDictionary layoutItems)
        {
            DiagramNode target = node;
			// Nodes visited so far; ArrayList.Contains is a linear scan, used here only to detect
			// cycles.
			ArrayList idCheck = new ArrayList();
            idCheck.Add (target);
            //handle master
            while (target.MasterItem != null)
            {
                if (!(target.MasterItem is DiagramNode))
                    return null;
                DiagramNode next = (DiagramNode)target.MasterItem;
                if (layoutItems != null && !layoutItems.Contains(next))
                    break;
                target = next;

                if (idCheck.Contains(target))
                {
                    foreach (DiagramNode node2 in idCheck)
                    {
                        if (node2.Frozen)
                            throw new InvalidOperationException(StringResources.GetString(42072));
                    }
                    // On a cycle the starting node is returned, not a node inside the cycle.
                    return node;
                }
                idCheck.Add(target);
            }

            return target;
        }

        /// <summary>
        /// Used by the bundler before it creates a layout node. When the plain walk returns the
        /// node itself, the chain is walked again, this time stopping at the first master already
        /// in clMap. Example: in a cycle A↔B where B is already mapped, the plain walk returns A,
        /// and this walk returns B, so A collapses onto B's layout node. A null result from the
        /// plain walk is returned as is.
        /// </summary>
        public static DiagramNode GetMaster(DiagramNode node, System.Collections.IDictionary layoutItems, Dictionary<DiagramNode, CLNode> clMap)
        {
            DiagramNode target = GetMaster(node, layoutItems);

            ArrayList idCheck = new ArrayList();
            idCheck.Add(target);

            // this is to handle pathological cases
            // where part of a subordinate relationship doesn't get represented around, specifically
            // where we take part of a cycle and represent it as its master
			if (target == node)
			{
				target = node;
				
				// handle master
				while (target.MasterItem != null)
				{
					if (!(target.MasterItem is DiagramNode))
						return null;
					DiagramNode next = target.MasterItem as DiagramNode;
					if (layoutItems != null && !layoutItems.Contains(next))
						break;
					target = next;
					// Stopping at a master that already has a layout node reuses it instead of
					// creating a second node for the same chain.
					if (clMap.ContainsKey (target))
						return target;
					// Stops at a revisited node so a cycle whose nodes are all unmapped still
					// ends.
					if (idCheck.Contains (target))
						return target;
					idCheck.Add (target);
				}
			}
            return target;
		}

        /// <summary>
        /// Stores the option flags, then repeats the master lookup on the node it receives, without
        /// the clMap step. Arc collections are not created here; ResolveMasterSubordinateArcs
        /// builds them.
        /// </summary>
        public void Init(DiagramNode node, bool honorGroups, 
			bool undirected, bool ignoreSelfLoops, bool mergeContainers, bool ignoreIgnoreLayout, IEdgeBundler wrapper)
        {
            this.node = node;
            this.honorGroups = honorGroups;
            this.undirected = undirected;
            this.ignoreSelfLoops = ignoreSelfLoops;
            this.mergeContainers = mergeContainers;
            this.ignoreIgnoreLayout = ignoreIgnoreLayout;

            DiagramNode masterNode = GetMaster(node, wrapper.Items);
            // The node is replaced by its master when groups are honored, or when the master is a
            // container and containers are merged.
            if (this.honorGroups || masterNode is ContainerNode && mergeContainers)
                if (masterNode != null)
                    this.node = masterNode;

            // The 3D position is read from the node passed in, which can differ from this.node
            // after the substitution above.
            if (node.ReadLocalValue(DiagramView3D.Position3DProperty) != DependencyProperty.UnsetValue)
                Position3D = DiagramView3D.GetPosition3D(node);
        }

        /// <summary>
        /// Creates the empty arc collections so the bundler can attach and detach arcs on this
        /// node, which is never resolved.
        /// </summary>
        public void Init(DiagramLink link, int index)
        {
            this.link = link;
            pointIndex = index;
            inArcs = new CLArcCollection();
            outArcs = new CLArcCollection();
            allArcs = new CLArcCollection();
            // The link branch gives a 1x1 box centred on the control point; point (10,20) gives
            // the rectangle (9.5,19.5,1,1).
            UpdateBounds();
        }

        public override void ResolveMasterSubordinateArcs(IEdgeBundler wrapper)
        {
            // Control-point nodes must not be resolved; the bundler creates them only after its
            // resolve loop and never queues them.
            if (link != null)
                throw new InvalidOperationException();

            // In-arcs are collected before out-arcs, and allArcs keeps that order. With the shown
            // bundler, which caches one arc per link, a kept self loop sits in both lists and
            // twice in allArcs.
            inArcs = GetInArcs(wrapper);
            outArcs = GetOutArcs(wrapper);
            allArcs = new CLArcCollection();
            allArcs.AddRange(inArcs);
            allArcs.AddRange(outArcs);

            // When groups are not honored, the group becomes master and subordinate links between
            // separate layout nodes. GetNode may queue new nodes, which the bundler's loop then
            // resolves.
            if (!honorGroups)
            {
	            if (node.MasterGroup != null)
					if (node.MasterGroup.MainItem is DiagramNode)
						master = wrapper.GetNode(node.MasterGroup.MainItem, 
							honorGroups, undirected, ignoreSelfLoops, mergeContainers, ignoreIgnoreLayout);

                if (node.SubordinateGroup != null)
                    foreach (DiagramNode n in node.SubordinateGroup.AttachedNodes)
					{
						CLNode nn = wrapper.GetNode(n, honorGroups, undirected, 
							ignoreSelfLoops, mergeContainers, ignoreIgnoreLayout);
						if (nn != null)
							AddSubordinate(nn);
					}
            }
            // When containers are not merged, the container and its children are linked as master
            // and subordinates. A container master here overwrites a group master set above.
            if (!mergeContainers)
            {
                if (node.Container != null)
					master = wrapper.GetNode(node.Container, 
						honorGroups, undirected, ignoreSelfLoops, mergeContainers, ignoreIgnoreLayout);

                ContainerNode container = node as ContainerNode;
                if (container != null)
                    foreach (DiagramNode n in container.Children)
                    {
                        CLNode nn = wrapper.GetNode(n, honorGroups, undirected, 
							ignoreSelfLoops, mergeContainers, ignoreIgnoreLayout);
                        if (nn != null)
                            AddSubordinate(nn);
                    }
            }

            // Bounds are taken again after resolution, which also resets oldBounds.
            UpdateBounds();
        }

        public override Rect Bounds
        {
            get
            {
                return bounds;
            }
            set
            {
                bounds = value;
            }
        }

        /// <summary>
        /// Control-point nodes write their centre back into the link. In bundled mode the bounds
        /// plus the offset are set directly; otherwise the node moves by the change since
        /// oldBounds. Example: old left 100, new left 140, dx 5 moves it by 45.
        /// </summary>
        public override void AnimateToPosition(bool bundled, double dx, double dy)
        {
            if (link != null)
            {
                // A virtual node writes the centre of its 1x1 box back into its link control point.
                link.ControlPoints[pointIndex] = new Point(Center.X + dx, Center.Y + dy);
                link.UpdateFromPoints();
                return;
            }

            if (bundled)
                node.SetLayoutBounds(new Rect(bounds.X + dx, bounds.Y + dy, bounds.Width, bounds.Height));
            else
                node.MoveBy(bounds.Left - oldBounds.Left + dx, bounds.Top - oldBounds.Top + dy);

            // Resetting oldBounds means a second call with no new layout moves the node only by dx
            // and dy.
            oldBounds = bounds;
            if (Position3D.HasValue)
                DiagramView3D.SetPosition3D(node, Position3D.Value);
        }

        /// <summary>
        /// Same choices as the overload above, but movement is queued as Animation objects in the
        /// list instead of being applied at once. The 3D position is not written here.
        /// </summary>
        public override void AnimateToPosition(bool bundled, double dx, double dy, AnimationOptions options, List<Animation> animations)
        {
            if (link != null)
            {
                link.ControlPoints[pointIndex] = new Point(Center.X + dx, Center.Y + dy);
                link.UpdateFromPoints();
                return;
            }

            if (bundled)
            {
                // Example: old X 100, new X 140, dx 5 gives offsetX 45, so the animation goes from
                // X 100 to X 145.
                double offsetX = bounds.Left - oldBounds.Left + dx;
                double offsetY = bounds.Top - oldBounds.Top + dy;
                AnimationOptions moveOptions = new AnimationOptions
                {
                    Duration = options.Duration,
                    AnimationType = options.AnimationType,
                    EasingType = options.EasingType,
                    FromValue = new Point(oldBounds.X, oldBounds.Y),
                    ToValue = new Point(oldBounds.X + offsetX, oldBounds.Y + offsetY)
                };
                // Sizes are captured for the closure and interpolated linearly with progress; at
                // 0.5, a width going from 100 to 200 gives 150.
                double oldWidth = oldBounds.Width;
                double newWidth = bounds.Width;
                double oldHeight = oldBounds.Height;
                double newHeight = bounds.Height;
                // No animation is added when neither the position nor the size changes;
                // object.Equals compares the two boxed Point values.
                if (!object.Equals(moveOptions.FromValue, moveOptions.ToValue) ||
                    oldBounds.Width != bounds.Width || oldBounds.Height != bounds.Height)
                {
                    animations.Add(new Animation(node, moveOptions, (animation, progress) =>
                    {
                        Point from = (Point)animation.Options.FromValue;
                        Point to = (Point)animation.Options.ToValue;
                        Rect r = new Rect(
                            from.X + (to.X - from.X) * progress,
                            from.Y + (to.Y - from.Y) * progress,
                            oldWidth + (newWidth - oldWidth) * progress,
                            oldHeight + (newHeight - oldHeight) * progress);
                        node.SetAnimatedBounds(r);
                    }));
                }
            }
            else
            {
                // Outside bundled mode only the position is animated, through OnMoveAnimation; the
                // size is not animated.
                double offsetX = bounds.Left - oldBounds.Left + dx;
                double offsetY = bounds.Top - oldBounds.Top + dy;
                AnimationOptions moveOptions = new AnimationOptions
                {
                    Duration = options.Duration,
                    AnimationType = options.AnimationType,
                    EasingType = options.EasingType
                };
                moveOptions.FromValue = new Point(oldBounds.X, oldBounds.Y);
                moveOptions.ToValue = new Point(oldBounds.X + offsetX, oldBounds.Y + offsetY);
                if (!object.Equals(moveOptions.FromValue, moveOptions.ToValue))
                    animations.Add(new Animation(node, moveOptions, OnMoveAnimation));
            }

            // Updated at once, before any queued animation runs, so later offsets are measured
            // from the target bounds.
            oldBounds = bounds;
        }

        /// <summary>
        /// Control-point nodes use a 1x1 box around their point. Diagram nodes use rotated bounds,
        /// widened by the whole group when groups are honored and containers are not being merged.
        /// </summary>
        public override void UpdateBounds()
        {
            if (link != null)
            {
                Point point = link.ControlPoints[pointIndex];
                bounds = new Rect(point.X - 0.5, point.Y - 0.5, 1, 1);
            }
            else
            {
                bounds = node.GetBounds();
                Rect rotatedBounds = node.GetRotatedBounds();
                if (node is ContainerNode && mergeContainers)
                {
                    bounds = rotatedBounds;
                }
                else if (honorGroups)
                {
                    GroupBoundsInfo info = new GroupBoundsInfo(bounds, rotatedBounds);
                    // CollectGroupBounds grows the rectangles in info to cover the group; only the
                    // rotated result is kept.
                    node.CollectGroupBounds(info);
                    bounds = info.RotatedBounds;
                }
                else
                {
                    bounds = rotatedBounds;
                }

                if (node.ReadLocalValue(DiagramView3D.Position3DProperty) != DependencyProperty.UnsetValue)
                    Position3D = DiagramView3D.GetPosition3D(node);
            }

            // Resetting oldBounds makes the next AnimateToPosition measure movement from the
            // current diagram position.
            oldBounds = bounds;
        }

        /// <summary>
        /// First gathers every diagram node this layout node stands for: subordinate group members
        /// when groups are honored, and container children when containers are merged. The
        /// index-based loop expands newly added nodes too, and the Contains checks stop repeats and
        /// cycles. It then asks the bundler for an arc for each qualifying outgoing link.
        /// </summary>
        private CLArcCollection GetOutArcs(IEdgeBundler wrapper)
        {
            CLArcCollection arcList = new CLArcCollection();

            // collect the nodes represented by this one
            DiagramNodeCollection nodes = new DiagramNodeCollection();
            nodes.Add(node);

            int idx = 0;
            while (idx < nodes.Count)
            {
                DiagramNode next = nodes[idx++];
                //handle subordinates
                if (honorGroups && next.SubordinateGroup != null)
                    foreach (DiagramNode n in next.SubordinateGroup.AttachedNodes)
                        if (!nodes.Contains(n))
                            nodes.Add(n);
                // add container children
                ContainerNode container = next as ContainerNode;
                if (container != null && mergeContainers)
                    foreach (DiagramNode n in container.Children)
                        if (!nodes.Contains(n))
                            nodes.Add(n);
            }

            foreach (DiagramNode current in nodes)
            {
                // skip frozen nodes!
                if (current.Frozen)
                    continue;
                // Links flagged IgnoreLayout are skipped unless ignoreIgnoreLayout is set, and
                // links not connected at both ends are skipped.
                foreach (DiagramLink diagramLink in current.GetAllOutgoingLinks())
                {
                    if (diagramLink.IgnoreLayout && !ignoreIgnoreLayout)
                        continue;
                    if (!diagramLink.IsConnected)
                        continue;

                    // When grouping or merging applies to the destination, the frozen check is
                    // made on its master, falling back to the destination itself when the lookup
                    // returns null; otherwise the destination is checked directly.
                    DiagramNode linkTo = GetMaster(diagramLink.Destination, wrapper.Items);
                    if (honorGroups || linkTo is ContainerNode && mergeContainers)
                    {
                        if (linkTo == null)
                            linkTo = diagramLink.Destination;
                        if (linkTo.Frozen)
                            continue;
                    }
                    else
                    {
                        if (diagramLink.Destination.Frozen)
                            continue;
                    }

                    // this only adds a link if the other node is not being represented in this set
                    // of links
                    if (!nodes.Contains(diagramLink.Destination) || (!ignoreSelfLoops && (diagramLink.Origin == diagramLink.Destination)))
                    {
                        // Reached only for links that leave the gathered set, or for true self
                        // loops when they are not ignored. With container C merged and child X,
                        // X→Y with Y outside is kept and X→C is dropped. GetArc may still return
                        // null when the bundler filters the link out.
                        CLArc add = wrapper.GetArc(diagramLink, honorGroups, undirected, ignoreSelfLoops,
                            mergeContainers, ignoreIgnoreLayout);
                        if (add != null)
                            arcList.Add(add);
                    }
                }
            }

            return arcList;
        }

        /// <summary>
        /// Mirrors GetOutArcs for incoming links, checking the origin's frozen state instead of the
        /// destination's.
        /// </summary>
        private CLArcCollection GetInArcs(IEdgeBundler wrapper)
        {
            CLArcCollection arcList = new CLArcCollection();

            // collect the nodes represented by this one
            DiagramNodeCollection nodes = new DiagramNodeCollection();
            nodes.Add(node);

            int idx = 0;
            while (idx < nodes.Count)
            {
                DiagramNode next = nodes[idx++];
                //handle subordinates
                if (honorGroups)
                if (next.SubordinateGroup != null)
                    foreach (DiagramNode n in next.SubordinateGroup.AttachedNodes)
                        if (!nodes.Contains(n))
                            nodes.Add(n);
                // add container children
                ContainerNode container = next as ContainerNode;
                if (container != null && mergeContainers)
                    foreach (DiagramNode n in container.Children)
                        if (!nodes.Contains(n))
                            nodes.Add(n);
            }

            foreach (DiagramNode current in nodes)
            {
                // skip frozen nodes!
                if (current.Frozen)
                    continue;
                foreach (DiagramLink diagramLink in current.GetAllIncomingLinks())
                {
                    if (diagramLink.IgnoreLayout && !ignoreIgnoreLayout)
                        continue;
                    if (!diagramLink.IsConnected)
                        continue;

                    DiagramNode linkFrom = GetMaster(diagramLink.Origin, wrapper.Items);
                    if (honorGroups || linkFrom is ContainerNode && mergeContainers)
                    {
                        if (linkFrom == null)
                            linkFrom = diagramLink.Origin;
                        if (linkFrom.Frozen)
                            continue;
                    }
                    else
                    {
                        if (diagramLink.Origin.Frozen)
                            continue;
                    }

                    // this only adds a link if the other node is not being represented in this set
                    // of links, except for self loops
                    if (nodes.Contains(diagramLink.Origin))
                    {
                        // A link whose origin lies inside the gathered set is kept only as a self
                        // loop, and only when self loops are not ignored.
                        if (ignoreSelfLoops)
                            continue;
                        if (diagramLink.Origin != diagramLink.Destination)
                            continue;
                    }
                    CLArc add = wrapper.GetArc(diagramLink, honorGroups, undirected, ignoreSelfLoops,
                        mergeContainers, ignoreIgnoreLayout);
                    if (add != null)
                        arcList.Add(add);
                }
            }

            return arcList;
        }

        /// <summary>
        /// Does nothing before the collections exist or when the arc is already present, so
        /// duplicates are not added.
        /// </summary>
        public void AddInArc(CLArc arc)
        {
            if (inArcs == null || inArcs.Contains(arc))
                return;
            inArcs.Add(arc);
            allArcs.Add(arc);
        }

        /// <summary>
        /// The bundler calls this and RemoveOutArc when it replaces a polyline link's arc with
        /// three shorter arcs; both are no-ops for arcs not present.
        /// </summary>
        public void RemoveInArc(CLArc arc)
        {
            if (inArcs == null || !inArcs.Contains(arc))
                return;
            inArcs.Remove(arc);
            allArcs.Remove(arc);
        }

        public void AddOutArc(CLArc arc)
        {
            if (outArcs == null || outArcs.Contains(arc))
                return;
            outArcs.Add(arc);
            allArcs.Add(arc);
        }

        public void RemoveOutArc(CLArc arc)
        {
            if (outArcs == null || !outArcs.Contains(arc))
                return;
            outArcs.Remove(arc);
            allArcs.Remove(arc);
        }

        public override CLArcCollection OutLinks
        {
            get
            {
                if (undirected)
                    return allArcs;
                return outArcs;
            }
        }

        public override CLArcCollection InLinks
        {
            get
            {
                if (undirected)
                    return allArcs;
                return inArcs;
            }
        }

        public override IDictionary Traits
        {
            get
            {
                // Control-point nodes use the link's traits and have zero weight.
                if (link != null)
                    return link.LayoutTraits;
                return node.LayoutTraits;
            }
        }

        public override double Weight
        {
            get
            {
                if (link != null)
                    return 0;
                return node.Weight;
            }
        }

        /// <summary>
        /// Null for control-point nodes.
        /// </summary>
        public override object Owner
        {
            get
            {
                return node;
            }
        }

        public override bool IsFrozen
        {
            get
            {
                // A virtual link node has no node and is never frozen.
                return node != null && node.Frozen;
            }
        }

        public override bool IgnoreLayout
        {
            get
            {
				// The node's flag takes priority; a control-point node reports its link's flag.
				if (node != null)
					return node.IgnoreLayout;
				if (link != null)
					return link.IgnoreLayout;
				return false;
            }
        }

        public DiagramNode Node
        {
            get
            {
                return node;
            }
        }

        /// <summary>
        /// Creates a Hashtable when the stored value is missing or is not a Hashtable, and stores
        /// it on the item, so later calls return the same table.
        /// </summary>
        public override IDictionary RuntimeData
        {
            get
            {
                DiagramItem item = node;
                if (link != null)
                    item = link;
                IDictionary ret = item.GetLayoutData(LayoutDataKey.RuntimeData) as IDictionary;
                if (!(ret is Hashtable))
                {
                    ret = new System.Collections.Hashtable();
                    item.SetLayoutData(LayoutDataKey.RuntimeData, ret);
                }
                return ret;
            }
        }

        public override Point Center
        {
            get
            {
                return Utilities.GetCenter(bounds);
            }
            set
            {
                // Keeps the size and shifts the box: width 40, height 20 and centre (100,50) give
                // (80,40,40,20).
                bounds = new Rect(value.X - Bounds.Width / 2, value.Y - Bounds.Height / 2, Bounds.Width, Bounds.Height);
            }
        }

        public override CLNode Master
        {
            get
            {
                return master;
            }
        }

        public override CLNodeCollection Subordinates
        {
            get
            {
                return subordinates;
            }
        }

        /// <summary>
        /// Does not check for duplicates; the same layout node can be added more than once.
        /// </summary>
        private void AddSubordinate(CLNode subordinate)
        {
            if (subordinates == null)
                subordinates = new CLNodeCollection();
            subordinates.Add(subordinate);
        }

        #region Comparison
        /// <summary>
        /// other must be a CLBNode_Node, or the cast throws. Nodes are ordered by the diagram
        /// node's RuntimeIndex, and a control-point node compares equal to any node.
        /// </summary>
        public override int CompareTo(CLNode other)
        {
			// cannot compare non-node objects as we're comparing linked nodes here
            CLBNode_Node otherNode = (CLBNode_Node)other;
            if (node == null || otherNode.node == null)
                return 0;

            int r = node.RuntimeIndex;
            return r.CompareTo (otherNode.node.RuntimeIndex);
        }
        #endregion

        /// <summary>
        /// Moves the node along a straight line, from FromValue at progress 0 to ToValue at
        /// progress 1.
        /// </summary>
        private void OnMoveAnimation(Animation animation, double progress)
        {
            Point from = (Point)animation.Options.FromValue;
            Point to = (Point)animation.Options.ToValue;
            node.MoveToPosition(from.X + (to.X - from.X) * progress, from.Y + (to.Y - from.Y) * progress);
        }
    }
}
