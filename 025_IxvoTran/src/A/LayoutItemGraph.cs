/*
 * Adapts a WPF diagram into the graph that layout code works on, and writes the results back
 * afterwards. The constructors that take items pass them to the factory from MF. Through Build,
 * they turn each node from GetNodes and each link from GetLinks into vertex and edge objects, all
 * created with one set of option flags; VF then finishes the factory's state, and the graph takes
 * its Nodes and Links. Add and the CreateVirtual methods extend the graph later, the RemoveVirtual
 * methods undo them, and Sync copies positions from the items back onto the diagram, passing
 * Offset along.
 */
extern alias common;
using System;
using System.Collections.Generic;
using IxvoTran.Diagramming.Wpf;
using System.Windows;
using System.Collections;
using common::IxvoTran.Animations;

namespace A {

	internal class LayoutItemGraph : MI {

		private Point offset;
		private MEF factory;
		private bool keepGroups;
		private bool ignoreLinkDirection;
		private bool ignoreReflexiveLinks;
		private bool containersAsSingleNodes;
		private bool ignoreRepeatingLinks;
		private bool completionFlag;
		private IxvoTran.Diagramming.Wpf.Diagram diagram;
		private YI nodes;
		private BI links;
		private bool directed;

		/// <summary>
		/// Creates an empty graph with every option flag false, so later Add calls run with none of
		/// the filters on.
		/// </summary>
		public LayoutItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram) {
			this.diagram = diagram;
			directed = true;
			nodes = new YI();
			links = new BI();
			// Without items, nodes and links stay empty until items are added through Add.
			factory = MF(diagram == null ? null : diagram.Items);
		}

		/// <summary>
		/// Graph without a diagram: MF gets null items and DocRect returns Rect.Empty. The default
		/// CreateNode and CreateLink read the diagram's factory, so a subclass must override them
		/// before virtual items can be made here.
		/// </summary>
		public LayoutItemGraph(bool directed) {
			this.directed = directed;
			nodes = new YI();
			links = new BI();
			factory = MF(null);
		}

		/// <summary>
		/// Defaults used by the shorter overloads: direction kept, reflexive links ignored,
		/// containers treated as single nodes, repeating links kept, and the completion flag off.
		/// </summary>
		public LayoutItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, IEnumerable items, bool keepGroups) {
			this.diagram = diagram;
			directed = true;
			Build(items, keepGroups, false, true, true, false, false);
		}

		/// <summary>
		/// In this overload and the longer ones, Directed is the inverse of ignoreLinkDirection.
		/// </summary>
		public LayoutItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection) {
			this.diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, true, true, false, false);
		}

		public LayoutItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks) {
			this.diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, true, false, false);
		}

		public LayoutItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes) {
			this.diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, false, false);
		}

		public LayoutItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks) {
			this.diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, false);
		}

		public LayoutItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool completionFlag) {
			this.diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, completionFlag);
		}

		/// <summary>
		/// Every node goes through PF before any link goes through FF, and VF runs once, after both
		/// passes. The graph then takes the factory's Nodes and Links rather than the values PF
		/// returned.
		/// </summary>
		private void Build(IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool completionFlag) {
			factory = MF(items);
			this.keepGroups = keepGroups;
			this.ignoreLinkDirection = ignoreLinkDirection;
			this.ignoreReflexiveLinks = ignoreReflexiveLinks;
			this.containersAsSingleNodes = containersAsSingleNodes;
			this.ignoreRepeatingLinks = ignoreRepeatingLinks;
			this.completionFlag = completionFlag;
			
			foreach (object i in GetNodes()) {
				var node = factory.PF(i, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
			}

			// GetLinks returns null in this class, so unless a subclass overrides it, no link
			// passes through FF here.
			IEnumerable enumerable = GetLinks();
			if (enumerable != null) {
				foreach (object i in enumerable) {
					factory.FF(i, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
				}
			}

			factory.VF(completionFlag);
			nodes = factory.Nodes;
			links = factory.Links;
		}

		/// <summary>
		/// Nodes come from the diagram, not from the items given to MF, so a null diagram fails
		/// here.
		/// </summary>
		protected virtual IEnumerable GetNodes() {
			return diagram.Nodes;
		}

		protected virtual IEnumerable GetLinks() {
			return null;
		}

		/// <summary>
		/// Adds one node after construction using the stored flags, reruns VF with the stored
		/// completion flag, and re-reads Nodes and Links from the factory. Returns null when PF's
		/// result is not a DEF.
		/// </summary>
		public DEF Add(DiagramNode node) {
			DEF def = factory.PF(node, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks) as DEF;
			factory.VF(completionFlag);
			nodes = factory.Nodes;
			links = factory.Links;
			return def;
		}

		public void Add(DiagramLink link) {
			factory.FF(link, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
			factory.VF(completionFlag);
			nodes = factory.Nodes;
			links = factory.Links;
		}

		/// <summary>
		/// Makes a helper node that is not a real diagram item. CreateNode builds it and PF wraps
		/// it; VF then runs with false whatever the stored completion flag is. The result is
		/// flagged IsVirtual and appended straight to the graph's node list.
		/// </summary>
		public WI CreateVirtualNode(Rect bounds) {
			object item = CreateNode(bounds);
			WI i = factory.PF(item, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
			factory.VF(false);
			i.IsVirtual = true;
			nodes.Add(i);
			return i;
		}

		/// <summary>
		/// Default helper node: a transparent shape node with the given bounds, made by the
		/// diagram's factory. It is registered in the factory's item map, keyed by itself, when
		/// that map exists.
		/// </summary>
		protected virtual object CreateNode(Rect bounds) {
			var shapeNode = diagram.Factory.CreateShapeNode(bounds);
			shapeNode.Transparent = true;
			if (factory.Items != null) {
				factory.Items.Add(shapeNode, shapeNode);
			}
			return shapeNode;
		}

		public void RemoveVirtualNode(WI node) {
			RemoveNode(node);
		}

		/// <summary>
		/// The node must be an NEF, since its Owner is read through that cast. Its DiagramNode is
		/// removed from the diagram only if the diagram still holds it, and the vertex is always
		/// dropped from the graph.
		/// </summary>
		protected virtual void RemoveNode(WI node) {
			DiagramNode diagramNode = (node as NEF).Owner as DiagramNode;
			if (diagramNode != null) {
				if (diagram.Nodes.Contains(diagramNode)) {
					diagram.Nodes.Remove(diagramNode);
				}
			}
			nodes.Remove(node);
		}

		public virtual UI CreateVirtualLink(WI origin, WI destination) {
			object o = CreateLink(origin, destination);
			UI i = factory.FF(o, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
			factory.VF(false);
			i.IsVirtual = true;
			links.Add(i);
			return i;
		}

		/// <summary>
		/// Both ends must be DEF vertices, because the link is built between their Node values. A
		/// transparent stroke and brush make it invisible.
		/// </summary>
		protected virtual object CreateLink(WI origin, WI destination) {
			DiagramLink diagramLink = diagram.Factory.CreateDiagramLink((origin as DEF).Node, (destination as DEF).Node);
			diagramLink.Stroke = diagramLink.Brush = System.Windows.Media.Brushes.Transparent;
			if (factory.Items != null) {
				factory.Items.Add(diagramLink, diagramLink);
			}
			return diagramLink;
		}

		public virtual void RemoveVirtualLink(UI link) {
			RemoveLink(link);
		}

		/// <summary>
		/// Counterpart of RemoveNode for links; the edge must be a LayoutItemEdgeBase.
		/// </summary>
		protected virtual void RemoveLink(UI link) {
			DiagramLink diagramLink = (link as LayoutItemEdgeBase).Owner as DiagramLink;
			if (diagramLink != null) {
				if (diagram.Links.Contains(diagramLink)) {
					bool d = diagram.Links.Remove(diagramLink);
				}
			}
			links.Remove(link);
		}
        
		public void Sync() {
			Sync(false);
		}

		/// <summary>
		/// Writes the layout back to the diagram, passing Offset to every item. Every node must be
		/// an NEF and every link a LayoutItemEdgeBase, or the casts throw.
		/// </summary>
		public void Sync(bool flag) {
			foreach (WI i in nodes) {
				((NEF)i).AVF(flag, Offset.X, Offset.Y);
			}
			foreach (UI i in links) {
				((LayoutItemEdgeBase)i).AVF(Offset.X, Offset.Y);
			}
		}

		/// <summary>
		/// Animated variant: only nodes receive the options and the animation list, and links are
		/// not updated by this overload.
		/// </summary>
		public void Sync(bool flag, AnimationOptions options, List<Animation> animations) {
			foreach (WI i in nodes) {
				((NEF)i).AVF(flag, Offset.X, Offset.Y, options, animations);
			}
		}

		public virtual YI Nodes {
			get {
				return nodes;
			}
		}

		public virtual BI Links {
			get {
				return links;
			}
		}

		public virtual List<UI> IgnoredLinks {
			get {
				return factory.IgnoredLinks;
			}
		}

		public virtual Dictionary<UI, List<UI>> IgnoredLinksMap {
			get {
				return factory.IgnoredLinksMap;
			}
		}

		public virtual Rect DocRect {
			get {
				if (diagram == null)
					return Rect.Empty;
				return diagram.Bounds;
			}
		}

		public virtual bool Directed {
			get {
				return directed;
			}
		}

		/// <summary>
		/// Returns the first vertex, in node-list order, that has no incoming links. It returns
		/// null when the graph is empty or every vertex has an in-link, as in a pure cycle. For a
		/// VirtualItemVertex that ignores direction, InLinks holds all its links, so only an
		/// isolated vertex qualifies.
		/// </summary>
		public WI Root {
			get {
				foreach (WI i in nodes) {
					if (i.InLinks.Count == 0) {
						return i;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Starts from a zero-size rectangle at the origin, not Rect.Empty, and merges in each
		/// vertex's bounds, so every vertex must be a DEF. With includeLinks, every link must be a
		/// LinkItemEdge. Only modified links that still have a DiagramLink add their points, each
		/// as a zero-size rectangle; unmodified links add nothing.
		/// </summary>
		public virtual Rect GetBounds(bool includeLinks) {
			Rect r = new Rect(0, 0, 0, 0);
			foreach (WI i in nodes) {
				DEF def = (DEF)i;
				r = InternalUtils.UnionNonEmptyRects(r, def.Bounds);
			}
			if (includeLinks) {
				foreach (UI i in links) {
					LinkItemEdge item = (LinkItemEdge)i;
					if (item.Link != null) {
						if (item.IsModified) {
							foreach (Point j in item.Points) {
								r = InternalUtils.UnionRects(r, new Rect(j, new Size(0, 0)));
							}
						}
					}
				}
			}
			return r;
		}

		internal Point Offset {
			get {
				return offset;
			}
			set {
				offset = value;
			}
		}

		/// <summary>
		/// Override point for the factory that turns items into vertices and edges; the default is
		/// a BEF over the given items.
		/// </summary>
		virtual protected MEF MF(IEnumerable items) {
			return new BEF(items);
		}

		/// <summary>
		/// Read-only access for subclasses that override GetNodes, GetLinks, CreateNode and the
		/// other hooks.
		/// </summary>
		protected IxvoTran.Diagramming.Wpf.Diagram Diagram {
			get {
				return diagram;
			}
		}

		protected MEF Factory {
			get {
				return factory;
			}
		}

		protected bool KeepGroups {
			get {
				return keepGroups;
			}
		}

		protected bool IgnoreLinkDirection {
			get {
				return ignoreLinkDirection;
			}
		}

		protected bool IgnoreReflexiveLinks {
			get {
				return ignoreReflexiveLinks;
			}
		}

		protected bool ContainersAsSingleNodes {
			get {
				return containersAsSingleNodes;
			}
		}

		protected bool IgnoreRepeatingLinks {
			get {
				return ignoreRepeatingLinks;
			}
		}

	}

}
