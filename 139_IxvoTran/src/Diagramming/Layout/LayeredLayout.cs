using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;

using IxvoTran.Diagramming;
using IxvoTran.Layout;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements a layered graph layout algorithm.
	/// </summary>
	/// <remarks>
	/// 
	/// <para>
	/// A layered layout may be used to create hierarchical structures, when
	/// the Direction property is set to Straight and the links do not form
	/// cycles (isolated cycles are ok, though). However it can also be used
	/// with cyclic graphs, leaf nodes, and in many circumstances with multi-links.
	/// </para>
	/// 
	/// <para>
	/// First, the layout algorithm will find a path through the graph, which
	/// minimizes the link lengths, then it will arrange the nodes in vertical layers
	/// or horizontal columns depending on the Orientation setting.
	/// The layers will be ordered in such a way as to minimize link crossings.
	/// </para>
	/// 
	/// <para>
	/// You can adjust the layout by setting the LayerDistance and NodeDistance
	/// properties. The former specifies the distance between adhacent layers, with
	/// the direction specified by the Orientation property, while the latter specifies
	/// the minimal distance between adjacent nodes on the same layer.
	/// </para>
	/// 
	/// </remarks> 
	[Description("Implements a layered graph layout algorithm.")]
	[ComVisible(true)]
	public class LayeredLayout : Layout
	{
		public LayeredLayout()
		{
			this._orientation = IxvoTran.Diagramming.Layout.Orientation.Vertical;
			this._direction = IxvoTran.Diagramming.Layout.Direction.Straight;
			this._layerDistance = 64;
			this._nodeDistance = 96;
			this._splitLayers = false;
			this._compactFactor = 1;
			this._timeLimit = 10000;
			this._swapPairsIterations = 5;
			this.ignoreNodeSize = true;
			this.linkType = LayeredLayoutLinkType.Straight;
			this.enableCustomLayers = false;
			this._straightenLongLinks = false;
			this.stableSort = false;
		}

		/// <summary>
		/// Every setting other than the arguments matches the parameterless constructor's defaults.
		/// </summary>
		public LayeredLayout(Orientation orientation,
			double layerDistance, double nodeDistance, Size margins)
		{
			this._orientation = orientation;
			this._direction = IxvoTran.Diagramming.Layout.Direction.Straight;
			this._layerDistance = layerDistance;
			this._nodeDistance = nodeDistance;
			this._splitLayers = false;
			this._compactFactor = 1;
			this._timeLimit = 10000;
			this._swapPairsIterations = 5;
			this.ignoreNodeSize = true;
			this.linkType = LayeredLayoutLinkType.Straight;
			this.enableCustomLayers = false;
			this._straightenLongLinks = false;
			this.stableSort = false;
			this.Margins = margins;
		}

		/// <summary>
		/// With EnforceLinkFlow enabled, a specialized graph is built so that links crossing group
		/// boundaries can be handled. Otherwise the base graph is used.
		/// </summary>
		internal override FCGraph BuildGraph(Diagram diagram, IEnumerable items)
		{
			VirtualizingDiagram virtDiagram = diagram as VirtualizingDiagram;

			// use a special graph , because we need to handle links
			// that cross group boundaries in a specific way
			if (enforceLinkFlow)
			{
				// Virtualizing diagrams need the virtual graph type. Both branches pass the same
				// flags.
				if (virtDiagram != null)
					return new VirtualFCGraph(
						virtDiagram, items, KeepGroupLayout,
						false, true, true, true, false);
				else
					return new FCGraph(diagram, items, KeepGroupLayout,
						false, true, true, true, false);
			}
			else
				return base.BuildGraph(diagram, items);
		}

		/// <summary>
		/// Steps run in this order: build the graph, split it into layers, straighten the links,
		/// arrange each layer, gather statistics, move the layers, sync, then anchor and reshape
		/// the links.
		/// </summary>
		internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
		{
			StartLayout(diagram);

			FCGraph graph = BuildGraph(diagram, items);

			// get the root node
			INode rootNode = FindNode(graph, _root);

			// split cells into layers
			IGraph[] layers = Split(graph, diagram, true, false);

			if (rootNode != null)
			{
				// With a root set, the layers are narrowed to those selected by Filter for that
				// root.
				layers = Filter(layers, rootNode);
			}

			// prepare links for custom rendering, by making
			// all segments straight-line and setting the autoroute
			// flag off, so that the layout can be preserved
			foreach (IxvoTran.Layout.IGraph layer in layers)
			{
				FCGraph layerGraph = (FCGraph)layer;

				foreach (AbstractFCLink link in layerGraph.Links)
				{
					DiagramLink diaLink = link.Owner as DiagramLink;
					if (diaLink == null)
						continue;

					// loops are not passed to the layout algorithm at all
					// so we don't want to mess with them here, either.
					if (diaLink.IsReflexive())
						continue;

					// Autorouting is turned off and each link is reduced to a single straight
					// segment, so the routing set by the layout is not recomputed afterwards.
					diaLink.AutoRoute = false;
					diaLink.Shape = LinkShape.Polyline;
					diaLink.SegmentCount = 1;
					link.UpdateFromSource();
				}
			}

			Hashtable layouts = new Hashtable();
			Hashtable layoutInfos = new Hashtable();
			Hashtable rootBounds = new Hashtable();
			foreach (IxvoTran.Layout.IGraph mgraph in layers)
			{
				FCGraph layerGraph = (FCGraph)mgraph;

				var layout = CreateLayout();
				var layoutInfo = CreateLayoutInfo();

				// set to null, otherwise we get expensive deep graph comparisons in LayoutStart for each instance of LayeredLayout
				layoutInfo.StartNode = null;
				layoutInfo.EndNode = null;

				if (this._startNode != null)
					layoutInfo.StartNode = this.FindNode(layerGraph, this._startNode);

				if (this._endNode != null)
					layoutInfo.EndNode = this.FindNode(layerGraph, this._endNode);

				Rect rootRect = Rect.Empty;
				if (rootNode != null)
					rootRect = rootNode.Bounds;
				// The root bounds are recorded before arranging, so the root can later be moved
				// back to its original place when KeepRootPosition is set.
				rootBounds.Add(layerGraph, rootRect);

				layouts.Add(layerGraph, layout);
				layoutInfos.Add(layerGraph, layoutInfo);

				RegisterNodes(layerGraph);
				RegisterLinks(layerGraph);
			}

			IxvoTran.Layout.LayoutProgress progress = CreateProgressDelegate();

			// arrange layers / columns
			foreach (IGraph subgraph in layouts.Keys)
			{
				FCGraph layerGraph = (FCGraph)subgraph;
				var layout = layouts[layerGraph] as IxvoTran.Layout.LayeredLayout;
				var layoutInfo = layoutInfos[layerGraph] as IxvoTran.Layout.LayeredLayoutInfo;

				layout.Arrange(layerGraph, layoutInfo, progress);
			}

			// collect statistics
			this.statistics = new LayeredLayoutStatistics();
			foreach (IxvoTran.Layout.IGraph layer in layouts.Keys)
			{
				FCGraph lGraph = (FCGraph)layer;
				// Statistics from every layer are merged into one object. When layers share an
				// owner, a later layer overwrites the earlier one's entry, and LayerCount keeps
				// the value from the last layer.
				if (layoutInfos.Contains(lGraph))
					this.statistics.Add(((IxvoTran.Layout.LayeredLayoutInfo)layoutInfos[lGraph]).Statistics, lGraph);
			}

			// move each subgraph individually in parent grid
			foreach (IxvoTran.Layout.IGraph subgraph in layouts.Keys)
			{
				FCGraph layerGraph = (FCGraph)subgraph;

				// add origin
				MoveGraph(layerGraph, true);

				// keep root position?
				if ((rootNode != null) && (keepRootPosition) && (rootBounds[layerGraph] != null))
				{
					Rect originalPos = (Rect)rootBounds[layerGraph];
					Rect newPos = rootNode.Bounds;

					// The offset that returns the root node to its pre-layout position is applied
					// to the whole layer, so the layer keeps its relative arrangement.
					double dx = originalPos.Left - newPos.Left;
					double dy = originalPos.Top - newPos.Top;

					MoveGraph(layerGraph, dx, dy);
				}
			}

			// arrange parent grid relative to the origin
			if ((rootNode == null) || (!keepRootPosition))
				ArrangeMinimalArea();

			foreach (IxvoTran.Layout.IGraph sub in layouts.Keys)
			{
				FCGraph layerGraph = (FCGraph)sub;

				// moves all items
				layerGraph.Sync();
			}

			// finish anchoring and routing
			foreach (IxvoTran.Layout.IGraph lay in layouts.Keys)
			{
				FCGraph layerGraph = (FCGraph)lay;
				foreach (IxvoTran.Layout.ILink lnk in layerGraph.Links)
				{
					AbstractFCLink link = (AbstractFCLink)lnk;
					DiagramLink diaLink = link.Owner as DiagramLink;
					if (diaLink == null)
						continue;

					// adjust connector and arrowheads
					UpdateLinkAnchoring(diaLink, true, false);

					// swap cascading link control points around, so that
					// horizontal link segments appear on the correct place
					if (linkType == LayeredLayoutLinkType.Cascading)
					{
						// The straight control points are copied before Shape and SegmentCount
						// change, because the loop reads the old points while it overwrites the
						// link's list.
						List<Point> pts = Utilities.Clone(diaLink.ControlPoints);

						diaLink.Shape = LinkShape.Cascading;
						// Each straight segment becomes three cascading segments, so a link with N
						// points gets (N - 1) * 3 segments; for example, 3 points give 6 segments
						// and 7 control points.
						diaLink.SegmentCount = (short)((pts.Count - 1) * 3);
						for (int i = 0; i < pts.Count - 1; i++)
						{
							Point p1 = pts[i];
							Point p2 = pts[i + 1];
							if (_orientation == IxvoTran.Diagramming.Layout.Orientation.Vertical)
							{
								// Vertical layouts put the horizontal step halfway between the two
								// points' Y values. For example, p1 (10, 0) and p2 (50, 64) give
								// (10, 32) and (50, 32).
								diaLink.ControlPoints[3 * i] = p1;
								diaLink.ControlPoints[3 * i + 1] = new Point(p1.X, (p1.Y + p2.Y) / 2);
								diaLink.ControlPoints[3 * i + 2] = new Point(p2.X, (p1.Y + p2.Y) / 2);
							}
							else
							{
								// Horizontal layouts put the vertical step halfway between the two
								// points' X values, which mirrors the vertical case.
								diaLink.ControlPoints[3 * i] = p1;
								diaLink.ControlPoints[3 * i + 1] = new Point((p1.X + p2.X) / 2, p1.Y);
								diaLink.ControlPoints[3 * i + 2] = new Point((p1.X + p2.X) / 2, p2.Y);
							}
						}
						// The loop writes indices 0 to 3 * (N - 1) - 1, so the final control point
						// is set here from the original end point.
						diaLink.ControlPoints[diaLink.ControlPoints.Count - 1] = pts[pts.Count - 1];
					}

					diaLink.UpdateFromPoints();
				}
			}

			// readjust ignored link routing
			if (enforceLinkFlow)
			{
				// Links set aside while the graph was built with enforced flow are not arranged by
				// the algorithm. They take their route from the main link they were mapped to.
				foreach (AbstractFCLink link in ((FCGraph)graph).IgnoredLinksMap.Keys)
				{
					List<ILink> links = ((FCGraph)graph).IgnoredLinksMap[link];
					DiagramLink mainLink = link.Owner as DiagramLink;
					if (mainLink == null)
						continue;

					foreach (AbstractFCLink linx in links)
					{
						DiagramLink dlink = linx.Owner as DiagramLink;
						if (dlink == null)
							continue;

						// Segment count, shape and cascade start are copied first, so the ignored
						// link has the same number of control points as its main link before the
						// points are copied across.
						dlink.SegmentCount = mainLink.SegmentCount;
						dlink.Shape = mainLink.Shape;
						dlink.CascadeStartHorizontal = mainLink.CascadeStartHorizontal;

						// readjust connector and arrowheads
						UpdateLinkAnchoring(dlink, true, false);

						// apply transformation on control points relative to main link
						Point start1 = mainLink.ControlPoints[0];
						Point end1 = mainLink.ControlPoints[mainLink.ControlPoints.Count - 1];
						Point start2 = dlink.ControlPoints[0];
						Point end2 = dlink.ControlPoints[dlink.ControlPoints.Count - 1];

						// Only inner points are moved, and the main link's point at the same index
						// is used as the template. The shift blends the start offset into the end
						// offset in proportion to i / Count. For example, a start offset of 10, an
						// end offset of 30 and 4 points give a shift of 10 + 20 * 1 / 4 = 15 at i
						// = 1.
						for (int i = 1; i < dlink.ControlPoints.Count - 1; i++)
						{
							Point p = mainLink.ControlPoints[i];
							Point newp = p;
							if (this.Orientation == IxvoTran.Diagramming.Layout.Orientation.Vertical)
								newp.X = newp.X +
									(start2.X - start1.X) +
									((end2.X - end1.X) - (start2.X - start1.X)) * i / dlink.ControlPoints.Count;
							else
								newp.Y = newp.Y +
									(start2.Y - start1.Y) +
									((end2.Y - end1.Y) - (start2.Y - start1.Y)) * i / dlink.ControlPoints.Count;

							dlink.ControlPoints[i] = newp;
						}

						dlink.UpdateFromPoints();
					}
				}
			}

			ProcessRegisteredObjects();
			EndLayout(diagram);
			return true;
		}

		private IxvoTran.Layout.LayeredLayout CreateLayout()
		{
			return new IxvoTran.Layout.LayeredLayout();
		}

		/// <summary>
		/// Copies the current settings into a new info object, so each layer's run uses the values
		/// in effect when ArrangeCore was called.
		/// </summary>
		private IxvoTran.Layout.LayeredLayoutInfo CreateLayoutInfo()
		{
			return new IxvoTran.Layout.LayeredLayoutInfo()
			{
				LinksCompactFactor = this.LinksCompactFactor,
				Direction = (IxvoTran.Layout.Direction)this.Direction,
				LayerDistance = this.LayerDistance,
				NodeDistance = this.NodeDistance,
				Orientation = (IxvoTran.Layout.Orientation)this.Orientation,
				SplitLayers = this.SplitLayers,
				Margins = this.Margins,
				TimeLimit = this.TimeLimit,
				SwapPairsIterations = this.SwapPairsIterations,
				IgnoreNodeSize = this.IgnoreNodeSize,
				EnableCustomLayers = this.EnableCustomLayers,
				EnforceLinkFlow = this.EnforceLinkFlow,
				StraightenLongLinks = this.StraightenLongLinks,
				StableSort = this.StableSort
			};
		}

		/// <summary>
		/// Gets the name of the layout type.
		/// </summary>
		public override string Name
		{
			get { return "Layered layout"; }
		}

		/// <summary>
		/// The default value of the Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		private Orientation _orientation;

		/// <summary>
		/// Gets or sets the orientation of the layout.
		/// </summary>
		/// 
		/// <remarks>
		/// When the Orientation is set to Vertical, the layout will arrange the nodes
		/// in horizontal layers. When set to Horizontal, the nodes will be arranged
		/// in vertical columns.
		/// </remarks>
		[Category("Settings")]
		[Description("The orientation of the layout.")]
		[DefaultValue(IxvoTran.Diagramming.Layout.Orientation.Vertical)]
		public Orientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

		private Direction _direction;

		/// <summary>
		/// Gets or sets the direction of the layout.
		/// </summary>
		[Category("Settings")]
		[Description("The direction of the layout.")]
		[DefaultValue(IxvoTran.Diagramming.Layout.Direction.Straight)]
		public Direction Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		private double _layerDistance;

		/// <summary>
		/// Gets or sets the distance between adjacent layers.
		/// </summary>
		/// 
		/// <remarks>
		/// When the Orientation is set to Vertical, the layout will arrange the nodes
		/// in horizontal layers. When set to Horizontal, the nodes will be arranged
		/// in vertical columns.
		/// </remarks>
		[Category("Settings")]
		[Description("The distance between adjacent layers.")]
		[DefaultValue(64.0)]
		public double LayerDistance
		{
			get { return _layerDistance; }
			set { _layerDistance = value; }
		}

		private double _nodeDistance;

		/// <summary>
		/// Gets or sets the minimal distance between adjacent nodes on the same layer.
		/// </summary>
		[Category("Settings")]
		[Description("The minimal distance between adjacent nodes on the same layer.")]
		[DefaultValue(96.0)]
		public double NodeDistance
		{
			get { return _nodeDistance; }
			set { _nodeDistance = value; }
		}

		private bool _splitLayers;

		/// <summary>
		/// Gets or sets whether to attempt to split cyclic graphs into layers
		///	when the algorithm corresponds the graph as being cyclic.
		/// </summary>
		[DefaultValue(false)]
		public bool SplitLayers
		{
			get { return _splitLayers; }
			set { _splitLayers = value; }
		}

		private double _compactFactor;

		/// <summary>
		/// Gets or sets a value indicating how much to compact the outermost arrows.
		/// </summary>
		[Category("Settings")]
		[Description("A value indicating how much to compact the outermost arrows.")]
		[DefaultValue(1.0)]
		public double LinksCompactFactor
		{
			get { return _compactFactor; }
			set { _compactFactor = value; }
		}

		private long _timeLimit;

		/// <summary>
		/// Gets or sets the amount of time after which to time-out the path-finding
		/// part of the algorithm. The value is measured in milliseconds.
		/// </summary>
		[Category("Settings")]
		[Description("A time-out value for the path-finding part of the layered layout algorithm.")]
		[DefaultValue(10000L)]
		public long TimeLimit
		{
			get { return _timeLimit; }
			set { _timeLimit = value; }
		}

		private object _root;

		private int _swapPairsIterations;

		/// <summary>
		/// Gets or sets how many times to perform pair-swapping iterations on each layer. 
		/// Each pair-swapping itaration is actually two sweeps, one from left to right 
		/// and one from right to left. The two sweeps must not be counted as two different 
		/// iterations. The default value is 5. Setting this value greatly influences the 
		/// running time of the algorithm, but also greatly influences the quality of the 
		/// layout (the number of link crossings). 3 or 4 sweeps are usually enough to 
		/// find a good enough layout according to the evaluation function. In fact the 
		/// function reaches a (local) minima at that point, and then more swapings do not 
		/// help finding better configurations, but just waste extra processing time.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies how many times to perform pair-swapping iterations on each layer.")]
		[DefaultValue(5)]
		public int SwapPairsIterations
		{
			get { return _swapPairsIterations; }
			set 
			{
				// Negative values are clamped to 0. Values above 5 are kept, but a debug warning
				// is written.
				if (value < 0)
					value = 0;

				if (value > 5)
					Debug.WriteLine("WARNING: 3 or 4 pair-swap sweeps are usually enough for LayeredLayout " +
						"to find a good enough layout according to the evaluation function. The function " +
						"reaches a (local) minima at that point, and setting larger SwapPairIterations " +
						"values does not help finding better configurations, but just wastes processing time.");

				_swapPairsIterations = value; 
			}
		}

		/// <summary>
		/// Gets or sets the root node in the graph.
		/// </summary>
		/// 
		/// <remarks>
		/// If the root is non-null, it will be the only node on the first layer.
		/// </remarks>
		[DefaultValue(null)]
		public object Root
		{
			get { return _root; }
			set { _root = value; }
		}

		private bool ignoreNodeSize;

		/// <summary>
		/// Specifies whether the distance between adjacent nodes in the final layout
		/// should be independent of the nodes' size.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the distance between adjacent nodes in the final layout should be independent of the nodes' size.")]
		[DefaultValue(true)]
		public bool IgnoreNodeSize
		{
			get { return ignoreNodeSize; }
			set { ignoreNodeSize = value; }
		}

		private bool enableCustomLayers;

		/// <summary>
		/// Specifies whether to indicating whether the layered layout will
        /// honor the LayeredLayoutTraits.Layer flags.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether to indicating whether the layered layout will honor the LayeredLayoutTraits.Layer flags.")]
		[DefaultValue(false)]
		public bool EnableCustomLayers
		{
			get { return enableCustomLayers; }
			set { enableCustomLayers = value; }
		}

		private LayeredLayoutLinkType linkType;

		/// <summary>
		/// The desired appearance of links in the final layout.
		/// </summary>
		[Category("Settings")]
		[Description("The appearance of the links in the final layout.")]
		[DefaultValue(LayeredLayoutLinkType.Straight)]
		public LayeredLayoutLinkType LinkType
		{
			get { return linkType; }
			set { linkType = value; }
		}

		private LayeredLayoutStatistics statistics;

		/// <summary>
		/// Provides access to statistical info about the last run of the algorithm.
		/// </summary>
		public LayeredLayoutStatistics Statistics
		{
			get { return statistics; }
		}

		private bool keepRootPosition;

		/// <summary>
		/// Specifies whether to preserve the position of the root node.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether to preserve the position of the root node.")]
		[DefaultValue(false)]
		public bool KeepRootPosition
		{
			get { return keepRootPosition; }
			set { keepRootPosition = value; }
		}

		private bool enforceLinkFlow;

		/// <summary>
		/// Specifies whether to attempt to force all links to go in the same direction.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether to attempt to force all links to go in the same direction.")]
		[DefaultValue(false)]
		public bool EnforceLinkFlow
		{
			get { return enforceLinkFlow; }
			set { enforceLinkFlow = value; }
		}

		private bool _straightenLongLinks;

		/// <summary>
		/// Gets or sets whether the layout algorithm should strive to straighten
		/// links that cross more than one layer of the graph.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the layout algorithm should strive to straighten links that cross more than one layer of the graph.")]
		[DefaultValue(false)]
		public bool StraightenLongLinks
		{
			get { return _straightenLongLinks; }
			set { _straightenLongLinks = value; }
		}

		private bool stableSort;

		/// <summary>
		/// Gets or sets whether to apply stable sorting during the layout algorithm.
		/// Stable sorting sometimes produces more readable results.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether to apply stable sorting during the layout algorithm. " +
			"Stable sorting sometimes produces more readable results.")]
		[DefaultValue(false)]
		public bool StableSort
		{
			get { return stableSort; }
			set { stableSort = value; }
		}

		object _startNode;
		/// <summary>
		/// Gets or sets the node which should be on the start of the path.
		/// </summary>
		public object StartNode
		{
			get { return _startNode; }
			set { _startNode = value; }
		}

		object _endNode;
		/// <summary>
		/// Gets or sets the node which should be on the end of the path.
		/// </summary>
		public object EndNode
		{
			get { return _endNode; }
			set { _endNode = value; }
		}
	}

	/// <summary>
	/// Implements a container for statistical info, collected during the last run of LayeredLayout.
	/// </summary>
	public sealed class LayeredLayoutStatistics
	{
		internal LayeredLayoutStatistics()
		{
			this.nodeLayerIndices = new Dictionary<object, int>();
			this.nodeGridPositions = new Dictionary<object, double>();
			this.linkLayerCount = new Dictionary<object, int>();
		}

		/// <summary>
		/// Keys are translated from layout nodes and links to their diagram owners, so callers can
		/// look entries up by diagram item.
		/// </summary>
		internal void Add(IxvoTran.Layout.LayeredLayoutStatistics original, FCGraph graph)
		{
			foreach (AbstractFCNode node in graph.Nodes)
			{
				if (original.NodeLayerIndices.ContainsKey(node))
					this.nodeLayerIndices[node.Owner] = original.NodeLayerIndices[node];
				if (original.NodeGridPositions.ContainsKey(node))
					this.nodeGridPositions[node.Owner] = original.NodeGridPositions[node];
			}

			foreach (AbstractFCLink link in graph.Links)
			{
				if (original.LinkLayerCount.ContainsKey(link))
					this.linkLayerCount[link.Owner] = original.LinkLayerCount[link];
			}

			this.layerCount = original.LayerCount;
		}

		private Dictionary<object, int> nodeLayerIndices;
		/// <summary>
		/// The index of the layer, which each node belongs to.
		/// </summary>
		public Dictionary<object, int> NodeLayerIndices
		{
			get { return nodeLayerIndices; }
		}

		private Dictionary<object, double> nodeGridPositions;
		/// <summary>
		/// The grid position of the nodes within their layers.
		/// </summary>
		public Dictionary<object, double> NodeGridPositions
		{
			get { return nodeGridPositions; }
		}

		private Dictionary<object, int> linkLayerCount;
		/// <summary>
		/// The number of layers each link crosses.
		/// </summary>
		public Dictionary<object, int> LinkLayerCount
		{
			get { return linkLayerCount; }
		}

		private int layerCount;
		/// <summary>
		/// The number of layers in the output graph.
		/// </summary>
		public int LayerCount
		{
			get { return layerCount; }
		}
	}
}
