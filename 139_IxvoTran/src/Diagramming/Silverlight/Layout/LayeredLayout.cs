/*
 * Arranges a diagram in layers by handing it to the general layered layout engine and writing the
 * engine's results back to the diagram's nodes and links. Arrange builds a graph of the items and
 * splits it into components. It then resets link shapes and runs the engine on each component, or
 * only on the one that holds Root, and shifts the result into place. After that it rebuilds each
 * link's control points, optionally as cascading bends, and registers the moved items. The
 * settings live in plain fields that are copied into a fresh LayeredLayoutInfo on every call.
 * LayeredLayoutStatistics maps the engine's per-node and per-link figures back onto DiagramNode
 * and DiagramLink keys.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Diagnostics;
using IxvoTran.Layout;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Extensions;
using System.Windows.Controls;
using System.Windows.Shapes;
using IxvoTran.Diagramming.Silverlight;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Implements a layered graph layout algorithm.
	/// </summary>
	[Description("Implements a layered graph layout algorithm.")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class LayeredLayout : Layout
	{
		/// <summary>
		/// Constructs a LayeredLayout object.
		/// </summary>
		public LayeredLayout()
		{
			// These defaults mirror the DefaultValue attributes on the matching properties, so
			// change both together; Root, KeepRootPosition and EnforceLinkFlow stay at their field
			// defaults of null and false.
			_orientation = Diagramming.Silverlight.Layout.Orientation.Vertical;
			_direction = Diagramming.Silverlight.Layout.Direction.Straight;
			_layerDistance = 64;
			_nodeDistance = 96;
			_splitLayers = false;
            _compactFactor = 1;
            _timeLimit = 10000;
            _swapPairsIterations = 5;
            ignoreNodeSize = true;
            linkType = LayeredLayoutLinkType.Straight;
            enableCustomLayers = false;
            _straightenLongLinks = false;
		}

		/// <summary>
		/// Constructs a LayeredLayout object specifying the layout parameters.
		/// </summary>
        public LayeredLayout(
            Diagramming.Silverlight.Layout.Orientation orientation, 
            double layerDistance, 
            double nodeDistance,
            Size margins)
        {
			// Apart from the three passed values, the defaults match the parameterless
			// constructor, so both constructors must be kept in step.
			_orientation = orientation;
			_direction = Diagramming.Silverlight.Layout.Direction.Straight;
			_layerDistance = layerDistance;
			_nodeDistance = nodeDistance;
			_splitLayers = false;
            _compactFactor = 1;
            _timeLimit = 10000;
            _swapPairsIterations = 5;
            ignoreNodeSize = true;
            linkType = LayeredLayoutLinkType.Straight;
            enableCustomLayers = false;
            _straightenLongLinks = false;

			// Margins is assigned through its property rather than a field, after all other
			// settings.
			Margins = margins;
        }

        internal override FCGraph BuildGraph(Diagram diagram, DiagramItemCollection items)
        {
            // Only with EnforceLinkFlow does the graph get this distinct flag set; Arrange later
            // reads that graph's IgnoredLinksMap to shape the links listed there.
            if (enforceLinkFlow)
                return new FCGraph(diagram, items, KeepGroupLayout, false, true, true, true, false);
            else
                return base.BuildGraph(diagram, items);
        }

        /// <summary>
        /// Arranges the items in a diagram.
        /// </summary>
        public override bool Arrange(Diagram diagram, DiagramItemCollection items)
        {
            // Returning here leaves the diagram untouched and skips StartLayout, so StartLayout
            // and EndLayout are only ever called as a pair.
            if (!ValidateSettings())
                return false;

            StartLayout(diagram);

            FCGraph graph = BuildGraph(diagram, items);

            // A null result makes the rest of the method treat every component alike; a non-null
            // root limits the work to the component that contains it.
            INode root = FindNode(graph, _root);


			// Each component returned here is laid out independently by the loop below.
			IGraph[] graphs = Split(graph, diagram, true, false);

			// Every non-reflexive link in the affected components is reset to a one-segment
			// polyline with AutoRoute off, so the engine starts from straight links; self loops
			// keep their current shape.
			if (root == null)
			{
				foreach (FCGraph g in graphs)
				{
					foreach (FCLink link in g.Links)
					{
						DiagramLink fcLink = link.Link;
						if (fcLink.IsReflexive())
						{
							// self loops are left unchanged
						}
						else
						{
							fcLink.AutoRoute = false;
							fcLink.Shape = LinkStyle.Polyline;
							fcLink.SegmentCount = 1;
						}
					}
				}
			}
			else
			{
				foreach (IGraph subGraph in graphs) 
				{
					FCGraph g = (FCGraph)subGraph;

					if (g.Nodes.Contains(root))
					{
						foreach (FCLink link in g.Links)
						{
							DiagramLink fcLink = link.Link;
					
							if (fcLink.IsReflexive())
							{
								// self loops are left unchanged
							}
							else
							{
								fcLink.AutoRoute = false;
								fcLink.Shape = LinkStyle.Polyline;
								fcLink.SegmentCount = 1;
							}
						}

						// Once the root's component has been reset the search stops, since the
						// other components are skipped later anyway.
						break;
					}
				}
			}
		
            // One engine instance, one info object and one progress delegate are shared by all
            // components laid out in this call.
            IxvoTran.Layout.LayeredLayout layout = new IxvoTran.Layout.LayeredLayout();

            LayoutProgress progress = CreateProgressDelegate();

            // The enum values are cast by number, so the members of the Silverlight and engine
            // Orientation and Direction enums must line up.
            LayeredLayoutInfo info = new LayeredLayoutInfo();
            info.LinksCompactFactor = LinksCompactFactor;
            info.Direction = (IxvoTran.Layout.Direction)this.Direction;
            info.LayerDistance = LayerDistance;
            info.NodeDistance = NodeDistance;
            info.Orientation = (IxvoTran.Layout.Orientation)this.Orientation;
            info.SplitLayers = SplitLayers;
            info.Margins = Margins;
            info.TimeLimit = TimeLimit;
            info.SwapPairsIterations = SwapPairsIterations;
            info.IgnoreNodeSize = ignoreNodeSize;
            info.EnableCustomLayers = enableCustomLayers;
            info.EnforceLinkFlow = enforceLinkFlow;
            info.StraightenLongLinks = _straightenLongLinks;

            // Statistics are replaced on every call and gather entries only from the components
            // actually laid out.
            statistics = new LayeredLayoutStatistics();

			foreach (FCGraph g in graphs)
			{
				// With a root set, components that do not contain it are neither moved nor
				// registered.
				if (root != null && !g.Nodes.Contains(root))
				{
					continue;
				}

                foreach (FCNode node in g.Nodes)
                    RegisterNode(node.Node);

                // The root's bounds are saved before the engine moves it, so that KeepRootPosition
                // can shift the component back afterwards.
                Rect rRoot = Rect.Empty;
                if (root != null)
                    rRoot = root.Bounds;

				// The engine fills info.Statistics for this component; Add copies those figures at
				// once, before the next component overwrites them.
				layout.Arrange(g, info, progress);
                statistics.Add(info.Statistics, g);
					
                double dx = 0;
                double dy = 0;
                // MoveGraph reports the offset it applied through dx and dy, and the same offset
                // is passed to MoveInnerLinkPoints for every link of the component.
                MoveGraph(g, out dx, out dy);

                foreach (FCLink link in g.Links)
                {
                    MoveInnerLinkPoints(link, dx, dy);
                }

                foreach (FCLink link in g.Links)
                {
                    DiagramLink fcLink = link.Link;
                    // Links flagged IgnoreLayout are neither reshaped nor registered.
                    if (fcLink.IgnoreLayout)
                        continue;

					// Anchoring is reapplied before the cascading conversion, which copies the
					// link's first and last points as they stand.
					UpdateLinkAnchoring(fcLink, true, false);

                    // Each straight segment a to b becomes three orthogonal segments that bend
                    // halfway between a and b; a link of n points becomes 3(n-1) segments. For
                    // example, a vertical link (0,0),(40,100) yields (0,0),(0,50),(40,50) and then
                    // the end point (40,100).
                    if (linkType == LayeredLayoutLinkType.Cascading)
                    {
                        // The points are cloned because the loop overwrites ControlPoints in place
                        // while still reading the original points.
                        List<Point> points = Utilities.Clone(fcLink.ControlPoints);
                        fcLink.Shape = LinkStyle.Cascading;
                        fcLink.SegmentCount = (short)((points.Count - 1) * 3);
                        for (int i = 0; i < points.Count - 1; i++)
                        {
                            Point a = points[i];
                            Point b = points[i + 1];

                            // In vertical layouts the bend runs at the mid Y between layers; in
                            // horizontal layouts it runs at the mid X.
                            if (_orientation == Diagramming.Silverlight.Layout.Orientation.Vertical)
                            {
                                fcLink.ControlPoints[3 * i] = a;
                                fcLink.ControlPoints[3 * i + 1] = new Point(a.X, (a.Y + b.Y) / 2f);
                                fcLink.ControlPoints[3 * i + 2] = new Point(b.X, (a.Y + b.Y) / 2f);
                            }
                            else
                            {
                                fcLink.ControlPoints[3 * i] = a;
                                fcLink.ControlPoints[3 * i + 1] = new Point((a.X + b.X) / 2f, a.Y);
                                fcLink.ControlPoints[3 * i + 2] = new Point((a.X + b.X) / 2f, b.Y);
                            }
                        }
                        // The loop writes indexes 0 to 3(n-1)-1, so the final index still needs
                        // the original end point.
                        fcLink.ControlPoints[fcLink.ControlPoints.Count - 1] = points[points.Count - 1];
                    }

                    // The link is refreshed from its new points before it is registered, so the
                    // registered state includes the new geometry.
                    fcLink.UpdateFromPoints();
                    RegisterLink(fcLink);
                }

                // The component is shifted back by the root's displacement. For example, a root
                // that moved from (100,50) to (5,5) gives a shift of (95,45), which returns it to
                // its old spot.
                if (root != null && keepRootPosition)
                {
                    Rect r = root.Bounds;
                    double dwx = rRoot.Left - r.Left;
                    double dwy = rRoot.Top - r.Top;
                    MoveGraph(g, dwx, dwy);
                }
			}
			
            // Components are packed into a minimal area only when the root is not held in place,
            // because packing would move the root again.
            if (root == null || !keepRootPosition)
                ArrangeMinimalArea();

            // Each link in IgnoredLinksMap was laid out in place of the links mapped to it. Those
            // links copy its shape, segment count and cascade flag, then take its inner points
            // shifted by an offset that blends the start and end differences.
            if (enforceLinkFlow)
            {
                foreach (FCLink link in graph.IgnoredLinksMap.Keys)
                {
                    // The map is read from the full graph, not from the components, so it covers
                    // links of every component.
                    List<ILink> ignoredLinks = graph.IgnoredLinksMap[link];
                    DiagramLink fcLink = link.Link;
                    foreach (FCLink ignoredLink in ignoredLinks)
                    {
                        DiagramLink dLink = ignoredLink.Link;
                        if (dLink.IgnoreLayout)
                            continue;

                        dLink.SegmentCount = fcLink.SegmentCount;
                        dLink.Shape = fcLink.Shape;
                        dLink.CascadeStartHorizontal = fcLink.CascadeStartHorizontal;
						UpdateLinkAnchoring(dLink, true, false);

                        Point originStart = fcLink.ControlPoints[0];
                        Point originEnd = fcLink.ControlPoints[fcLink.ControlPoints.Count-1];
                        Point destStart = dLink.ControlPoints[0];
                        Point destEnd = dLink.ControlPoints[dLink.ControlPoints.Count - 1];

                        // Point i is moved by startDiff + (endDiff - startDiff) * i / Count. For
                        // example, with 4 points, a start difference of 10 and an end difference
                        // of 30, point 1 moves by 15 and point 2 by 20. The matching index into
                        // fcLink relies on the segment count copied above.
                        for (int i = 1; i < dLink.ControlPoints.Count - 1; i++)
                        {
                            Point controlPoint = fcLink.ControlPoints[i];
                            Point adjusted = controlPoint;
                            if (Orientation == Diagramming.Silverlight.Layout.Orientation.Vertical)
                                adjusted.X = adjusted.X + (destStart.X - originStart.X) + 
                                    (destEnd.X - originEnd.X - (destStart.X - originStart.X)) * i / dLink.ControlPoints.Count;
                            else
                                adjusted.Y = adjusted.Y + (destStart.Y - originStart.Y) +
                                    (destEnd.Y - originEnd.Y - (destStart.Y - originStart.Y)) * i / dLink.ControlPoints.Count;
                            dLink.ControlPoints[i] = adjusted;
                        }
                        dLink.UpdateFromPoints();
                    }
                }
            }

            // Registered objects are processed only after every move and link rewrite is complete.
            ProcessRegisteredObjects();

            EndLayout(diagram);
            return true;
        }

        /// <summary>
        /// Gets the name of the layout.
        /// </summary>
        public override string Name
        {
            get { return "Layered layout"; }
        }

        #region Settings

        /// <summary>
        /// Like the other settings fields, this one is read only when Arrange copies it into
        /// LayeredLayoutInfo, so a change takes effect on the next call.
        /// </summary>
        Diagramming.Silverlight.Layout.Orientation _orientation;
        /// <summary>
        /// The orientation of the layout.
        /// </summary>
        [DefaultValue(typeof(Diagramming.Silverlight.Layout.Orientation), "Vertical")]
        [Category("Settings"),
        Description("The orientation of the layout.")]
        public Diagramming.Silverlight.Layout.Orientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

        Diagramming.Silverlight.Layout.Direction _direction;
        /// <summary>
        /// The direction of the layout.
        /// </summary>
        [DefaultValue(typeof(Diagramming.Silverlight.Layout.Direction), "Straight")]
        [Category("Settings"),
        Description("The direction of the layout.")]
        public Diagramming.Silverlight.Layout.Direction Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        double _layerDistance;
        /// <summary>
        /// The distance between adjacent layers.
        /// </summary>
        [DefaultValue(typeof(double), "64")]
        [Category("Settings"),
        Description("The distance between adjacent layers.")]
        public double LayerDistance
        {
            get { return _layerDistance; }
            set { _layerDistance = value; }
        }

        double _nodeDistance;
        /// <summary>
        /// The minimal distance between adjacent nodes within the same layer.
        /// </summary>
        [DefaultValue(typeof(double), "96")]
        [Category("Settings"),
        Description("The minimal distance between adjacent nodes on the same layer.")]
        public double NodeDistance
        {
            get { return _nodeDistance; }
            set { _nodeDistance = value; }
        }

        bool _splitLayers;
        /// <summary>
        /// A value specifying whether to position nodes at level 0 near target nodes.
        /// </summary>
        [DefaultValue(false)]
        public bool SplitLayers
        {
            get { return _splitLayers; }
            set { _splitLayers = value; }
        }

        double _compactFactor;
        /// <summary>
        /// A value indicating how much to compact the outermost arrows.
        /// </summary>
        [DefaultValue(typeof(double), "1")]
        [Category("Settings"),
        Description("A value indicating how much to compact the outermost arrows.")]
        public double LinksCompactFactor
        {
            get { return _compactFactor; }
            set { _compactFactor = value; }
        }

        long _timeLimit;
        /// <summary>
        /// A time-out value for the path finding algorithm.
        /// </summary>
        [DefaultValue(10000L)]
        [Category("Settings"),
        Description("A time-out value for the path-finding part of the layered layout algorithm.")]
        public long TimeLimit
        {
            get { return _timeLimit; }
            set { _timeLimit = value; }
        }
		
        int _swapPairsIterations;
        /// <summary>
        /// Specifies how many pair swapping iterations to perform on each layer.
        /// </summary>
        [DefaultValue(5)]
        [Category("Settings"),
        Description("Specifies how many times to perform pair-swapping iterations on each layer.")]
        public int SwapPairsIterations
        {
            get { return _swapPairsIterations; }
            set 
            {
				// Negative values are clamped to 0; values above 5 are kept and only produce a
				// debug warning.
				if (value < 0) value = 0;
				if (value > 5)
					Debug.WriteLine("WARNING: 3 or 4 pair-swap sweeps are usually enough for LayeredLayout to find a " +
						"good enough layout according to the evaluation function. The function reaches a (local) minima at that " +
						"point, and setting larger SwapPairIterations values does not help finding better configurations, " +
						"but just wastes processing time.");
				_swapPairsIterations = value;
			}
        }

        /// <summary>
        /// When set, only the component that contains this node is laid out and reset; the other
        /// components are left where they are.
        /// </summary>
        DiagramNode _root;
        /// <summary>
        /// Gets a diagram node which is the root of the layout.
        /// </summary>
        [DefaultValue(null)]
        public DiagramNode Root
        {
            get { return _root; }
            set { _root = value; }
        }

        bool ignoreNodeSize;
        /// <summary>
        /// Specifies whether the distance between adjacent nodes in the final layout 
        /// should be independent of the nodes' size.
        /// </summary>
        [DefaultValue(true)]
        [Category("Settings"),
        Description("Specifies whether the distance between adjacent nodes in the final layout should be independent of the nodes' size.")]
        public bool IgnoreNodeSize
        {
            get { return ignoreNodeSize; }
            set { ignoreNodeSize = value; }
        }

        LayeredLayoutLinkType linkType;
        /// <summary>
        /// Specifies the appearance of the links in the final layout.
        /// </summary>
        [DefaultValue(typeof(LayeredLayoutLinkType), "Straight")]
        [Category("Settings"),
        Description("The appearance of the links in the final layout.")]
        public LayeredLayoutLinkType LinkType
        {
            get { return linkType; }
            set { linkType = value; }
        }

        bool enableCustomLayers;
        /// <summary>
        /// Specifies whether to indicating whether the layered layout 
        /// will honor the LayeredLayoutTraits.Layer flags.
        /// </summary>
        [DefaultValue(false)]
        [Category("Settings"),
        Description("Specifies whether to indicating whether the layered layout will honor the LayeredLayoutTraits.Layer flags.")]
        public bool EnableCustomLayers
        {
            get { return enableCustomLayers; }
            set { enableCustomLayers = value; }
        }

        /// <summary>
        /// This stays null until an Arrange call gets past ValidateSettings.
        /// </summary>
        LayeredLayoutStatistics statistics;
        /// <summary>
        /// The statistics report of the last layered layout
        /// </summary>
        public LayeredLayoutStatistics Statistics
        {
            get { return statistics; }
        }

		/// <summary>
		/// This has an effect only while Root is set; with no root, components are always packed by
		/// ArrangeMinimalArea.
		/// </summary>
		bool keepRootPosition;
		/// <summary>
		/// Keeps the root position.
		/// </summary>
        [DefaultValue(false)]
        [Category("Settings"),
        Description("Specifies whether to preserve the position of the root node.")]
        public bool KeepRootPosition
		{
			get { return keepRootPosition; }
			set { keepRootPosition = value; }
		}

        /// <summary>
        /// This changes both how BuildGraph builds the graph and whether the ignored-links pass
        /// runs at the end of Arrange.
        /// </summary>
        bool enforceLinkFlow;
        /// <summary>
        /// Specifies whether to attempt to force all links 
        /// to go in the same direction.
        /// </summary>
        [DefaultValue(false)]
        [Category("Settings"),
        Description("Specifies whether to attempt to force all links to go in the same direction.")]
        public bool EnforceLinkFlow
        {
            get { return enforceLinkFlow; }
            set { enforceLinkFlow = value; }
        }

        /// <summary>
        /// This is passed to the engine unchanged and is not read anywhere else in this class.
        /// </summary>
        bool _straightenLongLinks;
        /// <summary>
        /// Specifies whether the layout algorithm should strive 
        /// to straigten links that cross more than one layer of the graph.
        /// </summary>
        [DefaultValue(false)]
        [Category("Settings"),
        Description("Specifies whether the layout algorithm should strive to straigten links that cross more than one layer of the graph.")]
        public bool StraightenLongLinks
        {
            get { return _straightenLongLinks; }
            set { _straightenLongLinks = value; }
        }

        protected internal override Size DefaultMarginValue
        {
            // This margin of 5 by 5 is used as the margin default for this layout.
            get { return new Size(5, 5); }
        }
        #endregion
    }

    /// <summary>
    /// Represents a statistics report of a layered layout.
    /// </summary>
    public sealed class LayeredLayoutStatistics
    {
        /// <summary>
        /// These dictionaries are keyed by diagram items, translated from the engine's FCNode and
        /// FCLink keys in Add.
        /// </summary>
        Dictionary<DiagramNode, int> nodeLayerIndices;
        Dictionary<DiagramNode, double> nodeGridPositions;
        Dictionary<DiagramLink, int> linkLayerCount;
        int layerCount;

        /// <summary>
        /// Constructs a LayoutStatistics object.
        /// </summary>
        internal LayeredLayoutStatistics()
        {
            nodeLayerIndices = new Dictionary<DiagramNode, int>();
            nodeGridPositions = new Dictionary<DiagramNode, double>();
            linkLayerCount = new Dictionary<DiagramLink, int>();
        }

        /// <summary>
        /// Adds statistics from a subgraph of the layout.
        /// </summary>
        internal void Add(IxvoTran.Layout.LayeredLayoutStatistics original, FCGraph graph)
        {
            // Only entries the engine reported are copied, so nodes or links it skipped have no
            // key. A later component overwrites any key that is repeated.
            foreach (FCNode node in graph.Nodes)
            {
                if (original.NodeLayerIndices.ContainsKey(node))
                    nodeLayerIndices[node.Node] = original.NodeLayerIndices[node];

                if (original.NodeGridPositions.ContainsKey(node))
                    nodeGridPositions[node.Node] = original.NodeGridPositions[node];
            }

            foreach (FCLink link in graph.Links)
            {
                if (original.LinkLayerCount.ContainsKey(link))
                    linkLayerCount[link.Link] = original.LinkLayerCount[link];
            }

            // layerCount is overwritten with each component's count, so after several components
            // it holds the last one's value.
            layerCount = original.LayerCount;
        }

        /// <summary>
        /// A set of node locations logical to layer indices 
        /// at which the respective node was placed.  
        /// </summary>
        public Dictionary<DiagramNode, int> NodeLayerIndices
        {
            // The live dictionary is returned, so callers can alter the stored statistics.
            get { return nodeLayerIndices; }
        }

        /// <summary>
        /// A set of node locations logical to horizontal grid positions 
        /// at which the respective node was placed. Not all grid 
        /// positions are used; empty positions are removed in the end 
        /// of the layout.
        /// </summary>
        public Dictionary<DiagramNode, double> NodeGridPositions
        {
            get { return nodeGridPositions; }
        }

        /// <summary>
        /// A set of links locations logical to number of dummy nodes that 
        /// the layered layout inserted along the respective link.
        /// </summary>
        public Dictionary<DiagramLink, int> LinkLayerCount
        {
            get { return linkLayerCount; }
        }

        /// <summary>
        /// Number of layers created by the layout algorithm, excluding layer 0.
        /// </summary>
        public int LayerCount
        {
            get { return layerCount; }
        }
    }
}
