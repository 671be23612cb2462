using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using IxvoTran.Animations;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/LayeredLayout.cs (the MAUI copy)
	// onto this platform's engine LayeredLayoutSolver / HierarchicalLayoutSettings (root of 099).
	/// <summary>
	/// Arranges the nodes of a diagram in layers, so that links point in one direction (down, or
	/// right for a horizontal orientation) and cross as little as possible.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(LayeredLayout), "Layout.LayeredLayout")]
	[Description("Arranges the nodes of a diagram in layers.")]
	public class LayeredLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the LayeredLayout class.
		/// </summary>
		public LayeredLayout()
		{
			orientation = Orientation.Vertical;
			direction = Direction.Straight;
			layerDistance = 25;
			nodeDistance = 20;
			linksCompactFactor = 1;
			timeLimit = 10000;
			swapPairsIterations = 5;
			ignoreNodeSize = true;
			linkType = LayeredLayoutLinkType.Straight;
		}

		/// <summary>
		/// Initializes a new instance of the LayeredLayout class with the specified orientation,
		/// distances and margins.
		/// </summary>
		public LayeredLayout(Orientation orientation, float layerDistance, float nodeDistance, SizeF margins)
			: this()
		{
			this.orientation = orientation;
			this.layerDistance = layerDistance;
			this.nodeDistance = nodeDistance;
			Margins = margins;
		}

		/// <summary>
		/// With KeepLinkShapes set, the shapes of the links are recorded before the layout changes
		/// them.
		/// </summary>
		internal override void PrepareDiagramForRouting(Diagram diagram)
		{
			base.PrepareDiagramForRouting(diagram);

			if (keepLinkShapes)
			{
				shapes = new Dictionary<DiagramLink, LinkShape>();
				foreach (DiagramLink link in diagram.Links)
					shapes[link] = link.Shape;
			}
		}

		/// <summary>
		/// EnforceLinkFlow merges repeated links, so each pair of nodes is joined once in the graph.
		/// </summary>
		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			if (enforceLinkFlow)
				return new DiagramGraph(diagram, items, KeepGroupLayout, false, true, true, true, false);
			return base.CreateLayoutGraph(diagram, items);
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph layoutGraph, bool useData)
		{
			ILayoutNode rootNode = FindNode(layoutGraph, root);
			RectangleF rootBounds = rootNode != null ? rootNode.Bounds : RectangleF.Empty;

			IGraph[] graphs = filterSingleNodeComponents(layoutGraph, diagram, true, false);
			if (rootNode != null)
				graphs = FilterGraphs(graphs, rootNode);

			Dictionary<IGraph, HierarchicalLayoutSettings> settings = new Dictionary<IGraph, HierarchicalLayoutSettings>();
			foreach (IGraph graph in graphs)
			{
				HierarchicalLayoutSettings options = CreateSettings();
				options.StartNode = startNode != null ? FindNode(graph, startNode) : null;
				options.EndNode = endNode != null ? FindNode(graph, endNode) : null;
				settings.Add(graph, options);

				mergePathSegments(graph);
				mergePathSegmentsToSuccessor(graph);
			}

			if (EnableParallelism && graphs.Length > 1)
			{
				ParallelOptions parallelOptions = new ParallelOptions();
				parallelOptions.MaxDegreeOfParallelism = MaxDegreeOfParallelism;
				// Each graph has its own solver and settings, so the bodies share no state.
				Parallel.ForEach(graphs, parallelOptions,
					graph => new LayeredLayoutSolver().Layout(graph, settings[graph]));
			}
			else
			{
				ProgressCallback progress = getProgressCallback();
				foreach (IGraph graph in graphs)
					new LayeredLayoutSolver().RunLayout(graph, settings[graph], progress);
			}

			statistics = new LayeredLayoutStatistics();
			foreach (IGraph graph in graphs)
				statistics.CollectFrom(settings[graph].Statistics, (DiagramGraph)graph);

			foreach (IGraph graph in graphs)
			{
				// The graph is placed first; the shift that returns the root to its old place
				// comes after, so the placement does not undo it.
				restoreMergedSegments(graph, true);
				if (rootNode != null && keepRootPosition)
				{
					RectangleF r = rootNode.Bounds;
					OffsetGraph(graph, rootBounds.Left - r.Left, rootBounds.Top - r.Top);
				}
			}

			if (rootNode == null || !keepRootPosition)
				endLayout();

			return graphs;
		}

		internal override void ApplyLayout(Diagram diagram, DiagramGraph layoutGraph, IGraph[] components,
			float dx, float dy)
		{
			ResetLinkShapes(components, LinkShape.Polyline);
			OffsetComponents(components, dx, dy);
			TransformLinks(diagram, layoutGraph, components);
		}

		/// <summary>
		/// Places the link ends at the nodes, makes the links cascading when LinkType says so,
		/// lays merged links beside their peers and spreads several links that leave or enter a
		/// node side by side (LinkPadding).
		/// </summary>
		private void TransformLinks(Diagram diagram, DiagramGraph layoutGraph, IGraph[] components)
		{
			foreach (IGraph graph in components)
			{
				foreach (ILinkOwner graphLink in graph.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link == null)
						continue;

					adjustLinkEnds(link, true, false);

					if (linkType == LayeredLayoutLinkType.Cascading)
					{
						// Each segment becomes three at right angles, bent halfway along the layer
						// axis: for (10,0)-(50,40) vertically the bends are (10,20) and (50,20).
						PointCollection cp = link.ControlPoints.Clone();
						PointCollection route = new PointCollection(0);
						for (int i = 0; i < cp.Count - 1; ++i)
						{
							PointF p1 = cp[i];
							PointF p2 = cp[i + 1];
							route.Add(p1);
							if (orientation == Orientation.Vertical)
							{
								route.Add(new PointF(p1.X, (p1.Y + p2.Y) / 2));
								route.Add(new PointF(p2.X, (p1.Y + p2.Y) / 2));
							}
							else
							{
								route.Add(new PointF((p1.X + p2.X) / 2, p1.Y));
								route.Add(new PointF((p1.X + p2.X) / 2, p2.Y));
							}
						}
						route.Add(cp[cp.Count - 1]);
						link.SilentSetShape(LinkShape.Cascading, route);
						link.CascadeStartHorizontal = orientation == Orientation.Horizontal;
					}

					link.UpdateFromPoints();
				}
			}

			if (enforceLinkFlow)
			{
				foreach (KeyValuePair<ILayoutLink, List<ILayoutLink>> entry in layoutGraph.IgnoredLinksMap)
				{
					DiagramLink link = ((ILinkOwner)entry.Key).Owner as DiagramLink;
					if (link == null)
						continue;

					foreach (ILayoutLink pathLink in entry.Value)
					{
						DiagramLink sub = ((ILinkOwner)pathLink).Owner as DiagramLink;
						if (sub == null)
							continue;

						// The merged link copies the route of its peer; its inner points are
						// shifted by an offset that blends from the difference of the start points
						// to that of the end points.
						PointCollection route = link.ControlPoints.Clone();
						if (sub.Origin != link.Origin)
							route = route.Reverse();
						PointCollection path = route.Clone();
						sub.SilentSetShape(link.Shape, route);
						sub.CascadeStartHorizontal = link.CascadeStartHorizontal;
						adjustLinkEnds(sub, true, false);

						PointF sc1 = path[0];
						PointF sc2 = path[path.Count - 1];
						PointF sc1e = sub.ControlPoints[0];
						PointF sc2e = sub.ControlPoints[sub.ControlPoints.Count - 1];
						int count = sub.ControlPoints.Count;
						for (int i = 1; i < count - 1; ++i)
						{
							PointF sp = path[i];
							if (orientation == Orientation.Vertical)
								sp.X += (sc1e.X - sc1.X) + (sc2e.X - sc2.X - (sc1e.X - sc1.X)) * i / count;
							else
								sp.Y += (sc1e.Y - sc1.Y) + (sc2e.Y - sc2.Y - (sc1e.Y - sc1.Y)) * i / count;
							sub.ControlPoints[i] = sp;
						}
						sub.UpdateFromPoints();
					}
				}
			}

			if (linkType == LayeredLayoutLinkType.Cascading && linkPadding > 0)
			{
				foreach (IGraph graph in components)
				{
					foreach (INodeOwner graphNode in graph.Nodes)
					{
						DiagramNode node = graphNode.Owner as DiagramNode;
						if (node != null)
						{
							SpreadLinkEnds(node, true);
							SpreadLinkEnds(node, false);
						}
					}
				}
			}

			if (keepLinkShapes && linkType == LayeredLayoutLinkType.Cascading && shapes != null)
			{
				foreach (DiagramLink link in diagram.Links)
				{
					LinkShape shape;
					if (!shapes.TryGetValue(link, out shape) || link.Shape == shape)
						continue;

					// A polyline keeps the cascading route; other shapes are laid out again.
					if (shape == LinkShape.Polyline)
						link.SilentSetShape(shape, link.ControlPoints.Clone());
					else
						link.Shape = shape;
					link.UpdateFromPoints();
				}
			}

			emptyProviders();
			UpdateLinks(diagram);
		}

		/// <summary>
		/// Spreads the ends of the cascading links that leave (or enter) a node along the layer
		/// direction side by side, at most LinkPadding apart and within the node's side; their
		/// bends are staggered so the cross runs do not overlap.
		/// </summary>
		private void SpreadLinkEnds(DiagramNode node, bool outgoing)
		{
			bool vertical = orientation == Orientation.Vertical;
			List<DiagramLink> links = (outgoing ? node.OutgoingLinks : node.IncomingLinks).Cast<DiagramLink>()
				.Where(link => link.Shape == LinkShape.Cascading && link.ControlPoints.Count > 3 &&
					(vertical ? link.StartPoint.Y < link.EndPoint.Y : link.StartPoint.X < link.EndPoint.X))
				.ToList();
			if (links.Count < 2)
				return;

			if (vertical)
				links.Sort((a, b) => (outgoing ? a.EndPoint.X : a.StartPoint.X).CompareTo(outgoing ? b.EndPoint.X : b.StartPoint.X));
			else
				links.Sort((a, b) => (outgoing ? a.EndPoint.Y : a.StartPoint.Y).CompareTo(outgoing ? b.EndPoint.Y : b.StartPoint.Y));

			RectangleF bounds = node.Bounds;
			float pad = Math.Min(linkPadding, (vertical ? bounds.Width : bounds.Height) / (links.Count + 1));
			PointF center = node.GetCenter();
			float pos = (vertical ? center.X : center.Y) - pad * (links.Count - 1) / 2;

			int index = 0;
			foreach (DiagramLink link in links)
			{
				PointCollection points = link.ControlPoints;
				int end = outgoing ? 0 : points.Count - 1;
				int next = outgoing ? 1 : points.Count - 2;
				int bend = outgoing ? 2 : points.Count - 3;
				float stagger = (Math.Abs(index - links.Count / 2) * linkPadding) - ((links.Count / 4) * linkPadding);
				if (!outgoing)
					stagger = -stagger;

				if (vertical)
				{
					points[end] = new PointF(pos, outgoing ? bounds.Bottom : bounds.Top);
					points[next] = new PointF(pos, points[next].Y - stagger);
					points[bend] = new PointF(points[bend].X, points[bend].Y - stagger);
				}
				else
				{
					points[end] = new PointF(outgoing ? bounds.Right : bounds.Left, pos);
					points[next] = new PointF(points[next].X - stagger, pos);
					points[bend] = new PointF(points[bend].X - stagger, points[bend].Y);
				}
				link.UpdateFromPoints();
				pos += pad;
				index++;
			}
		}

		private HierarchicalLayoutSettings CreateSettings()
		{
			HierarchicalLayoutSettings settings = new HierarchicalLayoutSettings(
				(RouteMode)orientation, layerDistance, nodeDistance, Margins);
			settings.Direction = (global::LinkStyle)direction;
			settings.SplitLayers = splitLayers;
			settings.LinksCompactFactor = linksCompactFactor;
			settings.TimeLimit = timeLimit;
			settings.SwapPairsIterations = swapPairsIterations;
			settings.IgnoreNodeSize = ignoreNodeSize;
			settings.EnableCustomLayers = enableCustomLayers;
			settings.EnforceLinkFlow = enforceLinkFlow;
			settings.StraightenLongLinks = straightenLongLinks;
			settings.StableSort = stableSort;
			return settings;
		}

		#region Properties

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Layered"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets the orientation of the layers: vertical puts them one below another.
		/// </summary>
		[Category("Settings")]
		[Description("The orientation of the layout.")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets whether links point down (right) or up (left).
		/// </summary>
		[Category("Settings")]
		[Description("The direction of the layout.")]
		[DefaultValue(typeof(Direction), "Straight")]
		public Direction Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent layers.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(25f)]
		public float LayerDistance
		{
			get { return layerDistance; }
			set { layerDistance = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent nodes of a layer.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(20f)]
		public float NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets whether long layers are split in two.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool SplitLayers
		{
			get { return splitLayers; }
			set { splitLayers = value; }
		}

		/// <summary>
		/// Gets or sets how much the links are pulled together (1: not at all).
		/// </summary>
		[Category("Settings")]
		[DefaultValue(1f)]
		public float LinksCompactFactor
		{
			get { return linksCompactFactor; }
			set { linksCompactFactor = value; }
		}

		/// <summary>
		/// Gets or sets the time, in milliseconds, the layout may spend reducing link crossings.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(10000L)]
		public long TimeLimit
		{
			get { return timeLimit; }
			set { timeLimit = value; }
		}

		/// <summary>
		/// Gets or sets how many pair-swap sweeps reduce link crossings.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(5)]
		public int SwapPairsIterations
		{
			get { return swapPairsIterations; }
			set { swapPairsIterations = value; }
		}

		/// <summary>
		/// Gets or sets the node that must be in the arranged graph; the other graphs are left
		/// alone.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode Root
		{
			get { return root; }
			set { root = value; }
		}

		/// <summary>
		/// Gets or sets whether the nodes' sizes are ignored in computing the layers' sizes.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool IgnoreNodeSize
		{
			get { return ignoreNodeSize; }
			set { ignoreNodeSize = value; }
		}

		/// <summary>
		/// Gets or sets whether nodes are placed in the layers their LayoutTraits
		/// (LayeredLayoutTraits.Layer) name.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool EnableCustomLayers
		{
			get { return enableCustomLayers; }
			set { enableCustomLayers = value; }
		}

		/// <summary>
		/// Gets or sets the shape the links get.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(LayeredLayoutLinkType), "Straight")]
		public LayeredLayoutLinkType LinkType
		{
			get { return linkType; }
			set { linkType = value; }
		}

		/// <summary>
		/// Gets or sets the distance between cascading links that leave or enter a node side by
		/// side (0: they share one point).
		/// </summary>
		[Category("Settings")]
		[DefaultValue(0f)]
		public float LinkPadding
		{
			get { return linkPadding; }
			set { linkPadding = value; }
		}

		/// <summary>
		/// Gets or sets whether the Root keeps its place; the rest of its graph is moved around it.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool KeepRootPosition
		{
			get { return keepRootPosition; }
			set { keepRootPosition = value; }
		}

		/// <summary>
		/// Gets or sets whether all links point in the layout's direction, links closing cycles
		/// included.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool EnforceLinkFlow
		{
			get { return enforceLinkFlow; }
			set { enforceLinkFlow = value; }
		}

		/// <summary>
		/// Gets or sets whether links that span several layers are kept straight.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool StraightenLongLinks
		{
			get { return straightenLongLinks; }
			set { straightenLongLinks = value; }
		}

		/// <summary>
		/// Gets or sets whether nodes of equal rank keep their order.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool StableSort
		{
			get { return stableSort; }
			set { stableSort = value; }
		}

		/// <summary>
		/// Gets or sets the node placed in the first layer.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode StartNode
		{
			get { return startNode; }
			set { startNode = value; }
		}

		/// <summary>
		/// Gets or sets the node placed in the last layer.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode EndNode
		{
			get { return endNode; }
			set { endNode = value; }
		}

		/// <summary>
		/// Gets or sets whether the links keep their shapes after a cascading layout.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool KeepLinkShapes
		{
			get { return keepLinkShapes; }
			set { keepLinkShapes = value; }
		}

		/// <summary>
		/// Gets the layers and positions the last arrangement gave the nodes.
		/// </summary>
		[Browsable(false)]
		public LayeredLayoutStatistics Statistics
		{
			get { return statistics; }
		}

		#endregion

		private Orientation orientation;
		private Direction direction;
		private float layerDistance;
		private float nodeDistance;
		private bool splitLayers;
		private float linksCompactFactor;
		private long timeLimit;
		private int swapPairsIterations;
		private DiagramNode root;
		private bool ignoreNodeSize;
		private bool enableCustomLayers;
		private LayeredLayoutLinkType linkType;
		private float linkPadding;
		private bool keepRootPosition;
		private bool enforceLinkFlow;
		private bool straightenLongLinks;
		private bool stableSort;
		private DiagramNode startNode;
		private DiagramNode endNode;
		private bool keepLinkShapes;
		private LayeredLayoutStatistics statistics;
		private Dictionary<DiagramLink, LinkShape> shapes;
	}
}
