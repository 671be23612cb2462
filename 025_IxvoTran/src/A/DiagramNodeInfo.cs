/*
 * Wraps either a diagram node or one control point of a diagram link as a layout entry, so that
 * layout code can read and change its bounds and then push the result back to the diagram. An
 * entry is set up through one of the two QWV overloads. Node entries then need JCQ, which collects
 * incoming and outgoing links and group or container relations and ends by calling PQQ. PQQ copies
 * the current bounds into both bounds and oldBounds. After the layout changes Bounds or Center,
 * EQQ applies the difference from oldBounds to the node, either at once or as an animation, and
 * makes the new bounds the baseline. The outer and containersAsOne flags decide whether a node is
 * replaced by its outermost container and whether attached or child nodes are merged into it when
 * links are collected.
 */
extern alias common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections;
using common::IxvoTran.Animations;
using IxvoTran.Diagramming.Wpf;
using System.Windows.Media.Media3D;

namespace A
{
    /// <summary>
    /// When calculating a new layout starts, an instance of this object is created
    /// for each DiagramNode that is subject of the calculation or is attached
    /// to one that is. This allows easy bookkeeping of node positions and states.
    /// </summary>
    class DiagramNodeInfo : LayoutNodeInfo
    {
        /// <summary>
        /// The node this entry stands for. After QWV it may be the node's outermost container
        /// rather than the node passed in. For a control-point entry it stays null.
        /// </summary>
        private DiagramNode node;

        /// <summary>
        /// bounds is the working rectangle that layout code reads and writes. oldBounds is the
        /// rectangle last taken from or applied to the diagram, and EQQ moves the node by the
        /// difference between the two.
        /// </summary>
        private System.Windows.Rect bounds, oldBounds;

        /// <summary>
        /// Set only by the control-point overload of QWV. A non-null link switches every member of
        /// this class to control-point behaviour.
        /// </summary>
        private DiagramLink link;
        /// <summary>
        /// Index into link.ControlPoints of the point this entry stands for. PQQ reads that point
        /// and EQQ writes it.
        /// </summary>
        private int pointIndex;

        /// <summary>
        /// Options copied in by QWV. outer and containersAsOne decide which node stands for a
        /// group, and undirected merges incoming and outgoing links. All five are passed on
        /// whenever related entries are requested from the graph.
        /// </summary>
        private bool outer, undirected, ignoreSelfLoops, containersAsOne, extraOption;

        /// <summary>
        /// allLinks takes every addition to and removal from the other two lists, so the undirected
        /// getters can return it. All three stay null until JCQ or the control-point QWV has run.
        /// </summary>
        private WB inLinks, outLinks, allLinks;

        /// <summary>
        /// master is filled by JCQ, either from the master group's main item or from the container.
        /// subordinates is created on the first AddSubordinate call, so it stays null when there
        /// are none.
        /// </summary>
        private CB master;
        private BB subordinates;

        /// <summary>
        /// Initializes a new instance of the DiagramNodeInfo class.
        /// </summary>
        public DiagramNodeInfo()
        {
            
        }

        /// <summary>
        /// Climbs the MasterItem chain and returns the highest DiagramNode ancestor that is also
        /// listed in items, when items is given. For N inside C1 inside C2, with both containers
        /// listed, the result is C2; with only C1 listed it is C1. It returns null when an ancestor
        /// is not a DiagramNode. It returns the node itself when the node has no master or when the
        /// chain loops back on itself.
        /// </summary>
        private static DiagramNode GetOuterContainer(DiagramNode node, System.Collections.IDictionary items)
        {
            DiagramNode current = node;
            ArrayList visited = new ArrayList();
            visited.Add(current);
            while (current.MasterItem != null)
            {
                DiagramNode parent = current.MasterItem as DiagramNode;
                if (parent == null)
                    return null;

                if (items != null && !items.Contains(parent))
                    break;

                current = parent;

                // Meeting a node a second time means the master chain forms a cycle, and the walk
                // stops here instead of looping forever.
                if (visited.Contains(current))
                {
                    bool hasFrozen = false;
                    foreach (DiagramNode visitedNode in visited)
                    {
                        if (visitedNode.Frozen)
                        {
                            hasFrozen = true;
                            break;
                        }
                    }

                    // A cycle is an error only when one of the nodes walked so far is frozen;
                    // otherwise it is treated as having no container at all.
                    if(hasFrozen)
                      throw new InvalidOperationException(EZQ.K(44280));

                    return node;   //no container
                }

                visited.Add(current);
            }

            return current;
        }

        /// <summary>
        /// Finds the node that should represent node. When GetOuterContainer returns the node
        /// itself, the chain is walked again. It stops at the first ancestor already present in
        /// infos, at a node met a second time, or at the last ancestor listed in items. A null from
        /// GetOuterContainer passes straight through.
        /// </summary>
        static public DiagramNode SWV(DiagramNode node, System.Collections.IDictionary items, System.Collections.Generic.Dictionary<DiagramNode, CB> infos)
        {
            DiagramNode container = GetOuterContainer(node, items);

            System.Collections.ArrayList list = new ArrayList();
            list.Add(container);

            // visited is the same list object as list, so it already holds the starting node, and
            // a cycle back to that node ends the second walk.
            System.Collections.ArrayList visited = list;
            if(container == node) // the found container is the node itself
            {
                container = node;
                while(container.MasterItem != null)
                {
                    // As in GetOuterContainer, a master that is not a DiagramNode makes the result
                    // null.
                    if(!(container.MasterItem is DiagramNode))
                        return null;

                    DiagramNode parent = container.MasterItem as DiagramNode;
                    if(items != null)
                    {
                        if(!items.Contains(parent))
                            break;
                    }
                
                    container = parent;
                    if(infos.ContainsKey(container))
                        return container;

                    if(visited.Contains(container))
                        return container;

                    visited.Add(container);
                }
            }

            return container;
        }

        /// <summary>
        /// Initializes NodeInfo from DiagramNode.
        /// </summary>
        /// <param name="node">The DiagramNode to convert.</param>
        /// <param name="outer">True if node and subordinate group nodes should
        /// be treated as one during layout calculation, false otherwise.</param>
        public void QWV(DiagramNode node, bool outer, bool undirected, bool ignoreSelfLoops, bool containersAsOne, bool extraOption, AKQ graph)
        {
            this.node = node;

            this.outer = outer;
            this.undirected = undirected;
            this.ignoreSelfLoops = ignoreSelfLoops;
            this.containersAsOne = containersAsOne;
            this.extraOption = extraOption;

            DiagramNode outerContainer = GetOuterContainer(node, graph.Items);
            // The entry is switched to the outermost container when outer is set, or when that
            // container is a ContainerNode and containers are merged. A null container leaves the
            // original node in place.
            if(this.outer || (outerContainer is ContainerNode && this.containersAsOne))
            {
                if(outerContainer != null)
                    this.node = outerContainer;
            }

            // The 3D position is copied only when the node argument has a local value for it.
            // Otherwise Position3D stays null and EQQ does not write it back.
            if(node.ReadLocalValue(DiagramView3D.Position3DProperty) != DependencyProperty.UnsetValue)
                Position3D = DiagramView3D.GetPosition3D(node);
        }

        /// <summary>
        /// Initializes DiagramNodeInfo from a DiagramLink control point.
        /// </summary>
        /// <param name="link">The DiagramLink to convert.</param>
        /// <param name="pointIndex">The index of the control point.</param>
        public void QWV(DiagramLink link, int pointIndex)
        {
            // A control-point entry keeps node null and gets empty link lists so that the add and
            // remove methods work. PQQ then gives it 1x1 bounds.
            this.link = link;
            this.pointIndex = pointIndex;
            
            inLinks = new WB();
            outLinks = new WB();
            allLinks = new WB();

            
            PQQ();
        }

        /// <summary>
        /// Collects the links, group and container relations of the node.
        /// </summary>
        /// <param name="graph">The layout graph.</param>
        public override void JCQ(AKQ graph)
        {
            // JCQ applies only to node entries, so control-point entries are rejected here.
            if (link != null)
                throw new System.InvalidOperationException();

            inLinks = CollectIncomingLinks(graph);
            outLinks = CollectOutgoingLinks(graph);
            allLinks = new WB();
            allLinks.AddRange(inLinks);
            allLinks.AddRange(outLinks);

            // Group relations are recorded only when the node is not merged with its group. With
            // outer set, attached nodes are instead folded into link collection.
            if (!outer)
            {
                if (node.MasterGroup != null)
                {
                    if (node.MasterGroup.MainItem is DiagramNode)
                        master = graph.SQ((DiagramNode)node.MasterGroup.MainItem, outer, undirected, ignoreSelfLoops, containersAsOne, extraOption);
                }

                if (node.SubordinateGroup != null)
                {
                    foreach (DiagramNode attached in node.SubordinateGroup.AttachedNodes)
                    {
                        CB info = graph.SQ(attached, outer, undirected, ignoreSelfLoops, containersAsOne, extraOption);
                        if (info != null)
                            AddSubordinate(info);
                    }
                }
            }

            // Container relations follow the same rule for containersAsOne. When a node has both a
            // master group and a container, the container result written here replaces the group
            // master.
            if (!containersAsOne)
            {
                if (node.Container != null)
                    master = graph.SQ(node.Container, outer, undirected, ignoreSelfLoops, containersAsOne, extraOption);

                ContainerNode container = node as ContainerNode;
                if (container != null)
                {
                    foreach (DiagramNode child in container.Children)
                    {
                        CB info = graph.SQ(child, outer, undirected, ignoreSelfLoops, containersAsOne, extraOption);
                        if (info != null)
                            AddSubordinate(info);
                    }
                }
            }
            
            // Bounds are read last. This call also resets oldBounds, so the difference from the
            // baseline starts at zero.
            PQQ();
        }

        /// <summary>
        /// Updates current layout-related node's attributes.
        /// </summary>
        public override void PQQ()
        {
            // A control point becomes a 1x1 rectangle centred on it: a point at (10, 20) gives
            // (9.5, 19.5, 1, 1). EQQ later turns the centre back into the point.
            if (link != null)
            {
                System.Windows.Point point = link.ControlPoints[pointIndex];
                bounds = new System.Windows.Rect(point.X - 0.5, point.Y - 0.5, 1, 1);
            }
            else
            {
                // retrieve and apply the actual node bounds
                bounds = node.GetBounds();
                // The unrotated bounds from GetBounds are used only on the outer path, where both
                // rectangles go into VVQ and the result is read back from RotatedBounds. The other
                // paths keep the rotated bounds.
                System.Windows.Rect rotated = node.GetRotatedBounds();

                if (node is ContainerNode && containersAsOne)
                {
                    bounds = rotated;
                }
                else
                    if (outer)
                    {
                        VVQ rotation = new VVQ(bounds, rotated);
                        node.QSV(rotation);
                        bounds = rotation.RotatedBounds;
                    }
                    else bounds = rotated;

                if (node.ReadLocalValue(DiagramView3D.Position3DProperty) != DependencyProperty.UnsetValue)
                    Position3D = DiagramView3D.GetPosition3D(node);
            }

            // oldBounds becomes the baseline that EQQ measures moves against.
            oldBounds = bounds;
        }

        /// <summary>
        /// Retrieves the actual bounds of the node.
        /// </summary>
        public override System.Windows.Rect Bounds
        {
            // Setting this changes only the working rectangle; nothing reaches the diagram until
            // EQQ runs.
            set
            {
                bounds = value;
            }
            get
            {
                return bounds;
            }
        }

        /// <summary>
        /// Assigns a new position to the node within its container.
        /// </summary>
        /// <param name="resize">True to apply the whole new bounds, false to only move the node.</param>
        /// <param name="dx">The offset of the new location over the old one in horizontal direction.</param>
        /// <param name="dy">The offset of the new location over the old one in vertical direction.</param>
        public override void EQQ(bool resize, double dx, double dy)
        {
            // For example, if the layout moved the bounds to (29.5, 19.5, 1, 1) and dx = 5, dy =
            // 0, the control point is placed at (35, 20).
            if (link != null)
            {
                // A control point is placed at its bounds' centre plus the offset, the same
                // centre that PQQ used.
                link.ControlPoints[pointIndex] = new System.Windows.Point(bounds.Location.X + bounds.Width / 2 + dx, bounds.Location.Y + bounds.Height / 2 + dy);
                link.UpdateFromPoints();
                return;
            }
            else
            {
                // With resize, OHV receives the whole working rectangle shifted by dx and dy.
                // Otherwise YHV receives only the change in position since the baseline. With
                // oldBounds.Left = 100, bounds.Left = 140 and dx = 5, the horizontal value is 45.
                if (resize)
                    node.OHV(new System.Windows.Rect(bounds.X + dx, bounds.Y + dy, bounds.Width, bounds.Height));
                else
                    node.YHV(bounds.Left - oldBounds.Left + dx,
                    bounds.Top - oldBounds.Top + dy);
            }

            // The applied bounds become the new baseline, so a repeated move-only call with no new
            // change passes just dx and dy.
            oldBounds = bounds;

            // Written back only for nodes that had a local 3D position when the entry was set up
            // or refreshed.
            if (Position3D != null)
            {
                DiagramView3D.SetPosition3D(node, Position3D.Value);
            }
        }

        /// <summary>
        /// Assigns a new position to the node within its container.
        /// </summary>
        /// <param name="resize">True to apply the whole new bounds, false to only move the node.</param>
        /// <param name="dx">The offset of the new location over the old one in horizontal direction.</param>
        /// <param name="dy">The offset of the new location over the old one in vertical direction.</param>
        /// <param name="options">Parameters controling the movement taking place.</param>
        /// <param name="animations">Specifies an animation list to which an animation representing the 
        /// node movement can be added.</param>
        public override void EQQ(bool resize, double dx, double dy, AnimationOptions options, System.Collections.Generic.List<Animation> animations)
        {
            // Control points are placed at once, as in the other overload, without any animation.
            if (link != null)
            {
                link.ControlPoints[pointIndex] = new System.Windows.Point(bounds.Location.X + bounds.Width / 2 + dx, bounds.Location.Y + bounds.Height / 2 + dy);
                link.UpdateFromPoints();
                return;
            }
            else
            {
                if (resize)
                {
                    // The target location is the old position plus the same difference the other
                    // overload applies at once, which equals the working location shifted by dx
                    // and dy.
                    double offsetX = bounds.Left - oldBounds.Left + dx;
                    double offsetY = bounds.Top - oldBounds.Top + dy;

                    // Widths and heights are captured here so the delegate can interpolate the
                    // size, while the two positions travel in FromValue and ToValue.
                    var size = new
                    {
                        OldWidth = oldBounds.Width,
                        NewWidth = bounds.Width,
                        OldHeight = oldBounds.Height,
                        NewHeight = bounds.Height
                    };

                    AnimationOptions resizeOptions = new AnimationOptions
                    {
                        Duration = options.Duration,
                        AnimationType = options.AnimationType,
                        EasingType = options.EasingType,
                        FromValue = new System.Windows.Point(oldBounds.X, oldBounds.Y), 
                        ToValue = new System.Windows.Point(oldBounds.X + offsetX, oldBounds.Y + offsetY)
                    };

                    // An animation is queued only when the position or the size actually changes.
                    if (resizeOptions.FromValue != resizeOptions.ToValue || oldBounds.Width != bounds.Width || oldBounds.Height != bounds.Height)
                    {
                        animations.Add(new common::IxvoTran.Animations.Animation(node, resizeOptions,
                        delegate(Animation animation, double progress)
                        {
                            System.Windows.Point from = (System.Windows.Point)animation.Options.FromValue;
                            System.Windows.Point to = (System.Windows.Point)animation.Options.ToValue;

                            // Each step interpolates linearly. At progress 0.5, moving from (100,
                            // 50) to (140, 60), the rectangle passed to XHV has location (120, 55)
                            // and a size halfway between the old and new sizes.
                            node.XHV(new System.Windows.Rect(
                                from.X + (to.X - from.X) * progress,
                                from.Y + (to.Y - from.Y) * progress,
                                size.OldWidth + (size.NewWidth - size.OldWidth) * progress,
                                size.OldHeight + (size.NewHeight - size.OldHeight) * progress));
                        }));
                    }
                }
                else
                {
                    double offsetX = bounds.Left - oldBounds.Left + dx;
                    double offsetY = bounds.Top - oldBounds.Top + dy;

                    // Without resize only the location is animated, and a move of zero adds no
                    // animation.
                    AnimationOptions moveOptions = new AnimationOptions
                    {
                        Duration = options.Duration,
                        AnimationType = options.AnimationType,
                        EasingType = options.EasingType,
                    };
                    moveOptions.FromValue = new System.Windows.Point(oldBounds.X, oldBounds.Y);
                    moveOptions.ToValue = new System.Windows.Point(oldBounds.X + offsetX, oldBounds.Y + offsetY);

                    if (moveOptions.FromValue != moveOptions.ToValue)
                    {
                        animations.Add(new Animation(node, moveOptions,
                            delegate(common::IxvoTran.Animations.Animation animation, double progress)
                            {
                                System.Windows.Point from = (System.Windows.Point)animation.Options.FromValue;
                                System.Windows.Point to = (System.Windows.Point)animation.Options.ToValue;
                                node.IHV(from.X + (to.X - from.X) * progress, from.Y + (to.Y - from.Y) * progress);
                            }
                        ));
                    }
                }
            }

            // The baseline moves forward right away, even though the node reaches its place only
            // as the animation runs.
            oldBounds = bounds;
        }

        /// <summary>
        /// Gathers the node together with every node merged into it, then returns entries for the
        /// outgoing links that leave that set.
        /// </summary>
        private WB CollectOutgoingLinks(AKQ graph)
        {
            WB result = new WB();

            DiagramNodeCollection nodes = new DiagramNodeCollection();
            nodes.Add(node);

            int index = 0;

            // nodes grows while it is read by index, which gives a breadth-first walk. The
            // Contains checks keep each node only once, so the walk ends even when attachments
            // repeat.
            while (index < nodes.Count)
            {
                DiagramNode current = nodes[index++];

                if (outer)
                {
                    // With outer set, nodes attached through subordinate groups join the set, and
                    // so do their own attachments in turn.
                    if (current.SubordinateGroup != null)
                    {
                        foreach (DiagramNode attached in current.SubordinateGroup.AttachedNodes)
                        {
                            if (!nodes.Contains(attached))
                                nodes.Add(attached);
                        }
                    }
                }

                ContainerNode container = current as ContainerNode;
                // With containersAsOne, the children of containers join the set as well, including
                // those of nested containers.
                if (container != null && containersAsOne)
                {
                    foreach (DiagramNode child in container.Children)
                    {
                        if (!nodes.Contains(child))
                            nodes.Add(child);
                    }
                }
            }   // while

            foreach (DiagramNode member in nodes)
            {
                // Frozen members contribute no links.
                if (!member.Frozen)
                {
                    foreach (DiagramLink outgoing in member.GetAllOutgoingLinks())
                    {
                        if (!outgoing.IgnoreLayout)
                        {
                            if (outgoing.IsConnected)
                            {
                                DiagramNode target = GetOuterContainer(outgoing.Destination, graph.Items);
                                if (outer || (target is ContainerNode && containersAsOne))
                                {
                                    if (target == null)
                                        target = outgoing.Destination;

                                    if (target.Frozen)
                                        continue;
                                }
                                else
                                {
                                    if (outgoing.Destination.Frozen)
                                        continue;
                                }

                                // Links inside the merged set are dropped, except self-loops when
                                // they are not ignored. With outer set and B attached to A, A→B is
                                // dropped, A→C is kept, and A→A is kept only when ignoreSelfLoops
                                // is false.
                                if (!nodes.Contains(outgoing.Destination) || (!ignoreSelfLoops && outgoing.Origin == outgoing.Destination))
                                {
                                    // Only non-null results from graph.QQ are kept.
                                    TB info = graph.QQ(outgoing, outer, undirected, ignoreSelfLoops, containersAsOne, extraOption);
                                    if (info != null)
                                        result.Add(info);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors CollectOutgoingLinks for incoming links, testing the origin wherever that method
        /// tests the destination.
        /// </summary>
        private WB CollectIncomingLinks(AKQ graph)
        {
            WB result = new WB();

            DiagramNodeCollection nodes = new DiagramNodeCollection();
            nodes.Add(node);

            int index = 0;

            while (index < nodes.Count)
            {
                DiagramNode current = nodes[index++];

                if (outer)
                {
                    if (current.SubordinateGroup != null)
                    {
                        foreach (DiagramNode attached in current.SubordinateGroup.AttachedNodes)
                        {
                            if (!nodes.Contains(attached))
                                nodes.Add(attached);
                        }
                    }
                }

                ContainerNode container = current as ContainerNode;
                if (container != null && containersAsOne)
                {
                    foreach (DiagramNode child in container.Children)
                    {
                        if (!nodes.Contains(child))
                            nodes.Add(child);
                    }
                }
            }   // while

            foreach (DiagramNode member in nodes)
            {
                if (!member.Frozen)
                {
                    foreach (DiagramLink incoming in member.GetAllIncomingLinks())
                    {
                        if (!incoming.IgnoreLayout)
                        {
                            if (incoming.IsConnected)
                            {
                                DiagramNode source = GetOuterContainer(incoming.Origin, graph.Items);
                                if (outer || (source is ContainerNode && containersAsOne))
                                {
                                    if (source == null)
                                        source = incoming.Origin;

                                    if (source.Frozen)
                                        continue;
                                }
                                else
                                {
                                    if (incoming.Origin.Frozen)
                                        continue;
                                }

                                // A self-loop passes this test as well, so when self-loops are
                                // kept, graph.QQ is asked for the same link by both collecting
                                // methods.
                                if (!nodes.Contains(incoming.Origin) || (!ignoreSelfLoops && incoming.Origin == incoming.Destination))
                                {
                                    TB info = graph.QQ(incoming, outer, undirected, ignoreSelfLoops, containersAsOne, extraOption);
                                    if (info != null)
                                        result.Add(info);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds a reference to an incoming link.
        /// </summary>
        public void HWV(TB linkInfo)
        {
            // Returns without change when the lists do not exist yet or the entry is already
            // listed. Otherwise allLinks is updated too, so undirected views see the addition.
            if (inLinks == null || inLinks.Contains(linkInfo))
                return;

            inLinks.Add(linkInfo);
            allLinks.Add(linkInfo);
        }

        /// <summary>
        /// Removes a reference to an incoming link.
        /// </summary>
        public void KWV(TB linkInfo)
        {
            // Removal mirrors HWV and keeps allLinks in step with inLinks.
            if (inLinks == null || !inLinks.Contains(linkInfo))
                return;

            inLinks.Remove(linkInfo);
            allLinks.Remove(linkInfo);
        }

        /// <summary>
        /// Adds a reference to an outgoing link.
        /// </summary>
        public void CWV(TB linkInfo)
        {
            if (outLinks == null || outLinks.Contains(linkInfo))
                return;

            outLinks.Add(linkInfo);
            allLinks.Add(linkInfo);
        }

        /// <summary>
        /// Removes a reference to an outgoing link.
        /// </summary>
        public void ZWV(TB linkInfo)
        {
            if (outLinks == null || !outLinks.Contains(linkInfo))
                return;

            outLinks.Remove(linkInfo);
            allLinks.Remove(linkInfo);
        }

        /// <summary>
        /// Gets the collection of outgoing links.
        /// </summary>
        public override WB OutLinks
        {
            get
            {
                // In undirected mode both getters return the same allLinks collection, so each
                // link counts as both incoming and outgoing.
                if (undirected)
                    return allLinks;

                return outLinks;
            }
        }

        /// <summary>
        /// Gets the collection of incoming links.
        /// </summary>
        public override WB InLinks
        {
            get
            {
                if (undirected)
                    return allLinks;

                return inLinks;
            }
        }

        public override System.Collections.IDictionary Traits
        {
            get
            {
                // Control-point entries use the traits of their link.
                if (link != null)
                    return link.LayoutTraits;
                else return node.LayoutTraits;
            }
        }

        public override double Weight
        {
            get
            {
                // A control point carries no weight.
                if (link != null)
                    return 0;
                else
                    return node.Weight;
            }
        }

        public override object Owner
        {
            // Null for a control-point entry.
            get { return node; }
        }

        public override bool IsFrozen
        {
            get
            {
                // A control-point entry has no node and is never frozen.
                return node != null && node.Frozen;
            }
        }

        public override bool IgnoreLayout
        {
            get
            {
                // The node takes precedence when present; the link is consulted only for
                // control-point entries.
                if (node != null)
                    return node.IgnoreLayout;
                else if (link != null)
                    return link.IgnoreLayout;

                return false;
            }
        }

        /// <summary>
        /// The original DiagramNode.
        /// </summary>
        public DiagramNode Node
        {
            get { return node; }
        }

        public override System.Collections.IDictionary RuntimeData
        {
            get
            {
                DiagramItem item = node;
                if (link != null) item = link;
                // The value read through WSV with key PP.K is reused when it is a Hashtable.
                // Otherwise a new Hashtable is created and passed to BSV under the same key.
                System.Collections.IDictionary ht = item.WSV(PP.K) as System.Collections.IDictionary;
                if(!(ht is System.Collections.Hashtable))
                {
                    ht = new System.Collections.Hashtable();
                    item.BSV(PP.K, ht);
                }
                return ht;
            }
        }

        public override Point Center
        {
            get { return IxvoTran.Utilities.DN(bounds); }

            set
            {
                // Keeps the size and moves the centre: a value of (50, 50) with a 20x10 size gives
                // (40, 45, 20, 10).
                bounds = new Rect(value.X - Bounds.Width / 2, value.Y - Bounds.Height / 2, Bounds.Width, Bounds.Height);
            }
        }

        public override CB Master
        {
            get { return master; }
        }

        public override BB Subordinates
        {
            get { return subordinates; }
        }

        private void AddSubordinate(CB info)
        {
            if (subordinates == null)
                subordinates = new BB();
            subordinates.Add(info);
        }

        public override int CompareTo(CB other)
        {
            DiagramNodeInfo info = (DiagramNodeInfo)other;
            // other must be a DiagramNodeInfo, or the cast throws. Control-point entries compare
            // equal to everything, and node entries are ordered by RuntimeIndex.
            if (node == null || info.node == null) return 0;
            return node.RuntimeIndex.CompareTo(info.node.RuntimeIndex);
        }

        /// <summary>
        /// Set only when the node had a local Position3D value. EQQ copies it back after a move.
        /// </summary>
        public System.Nullable<Point3D> Position3D;
    }
}
