using Microsoft.Maui.Graphics;
using IxvoTran.Diagramming;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using IxvoTran.Animations;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Performs layered layout of a diagram.
	/// </summary>
	public class LayeredLayout : IxvoTran.Diagramming.Layout.Layout
	{
		/// <summary>
		/// Initializes a new instance of LayeredLayout class.
		/// </summary>
		public LayeredLayout()
		{
			orientation = Orientation.Vertical;
			direction = Direction.Straight;

			layerDistance = 25;
			nodeDistance = 20;

			splitLayers = false;
			linksCompactFactor = 1;
			timeLimit = 10000;
			swapPairsIterations = 5;
			ignoreNodeSize = true;

			useLayerTraits = false;

			linkType = LayeredLayoutLinkType.Straight;
			keepLinkShapes = false;

			keepRootPosition = false;
			enforceLinkFlow = false;
			straightenLongLinks = false;
			stableSort = false;
		}

		/// <summary>
		/// Initializes a new instance of LayeredLayout class. 
		/// </summary>
		/// <param name="orientation">Orientation of the graph.</param>
		/// <param name="nodeDistance">Distance between adjacent nodes on the same layer.</param>
		/// <param name="layerDistance">Distance between adjacent layers.</param>
		/// <param name="margins">Margins for the layout graph.</param>
		public LayeredLayout(Orientation orientation, double layerDistance, double nodeDistance, Microsoft.Maui.Graphics.Size margins)
		{
			this.orientation = orientation;
			direction = Direction.Straight;

			this.layerDistance = layerDistance;
			this.nodeDistance = nodeDistance;

			splitLayers = false;
			linksCompactFactor = 1;
			timeLimit = 10000;
			swapPairsIterations = 5;
			ignoreNodeSize = true;

			useLayerTraits = false;

			linkType = LayeredLayoutLinkType.Straight;
			keepLinkShapes = false;

			keepRootPosition = false;
			enforceLinkFlow = false;
			straightenLongLinks = false;
			stableSort = false;

			Margins = margins;
		}

		#region Properties

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name //Publicly visible.
		{
			get
			{
				return "Layered layout";
			}
		}

		/// <summary>
		/// Gets the default margin value based on the layout type.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get
			{
				return new Size(5, 5);
			}
		}

		/// <summary>
		/// Gets or sets the orientation of the layout.
		/// </summary>
		[DefaultValue(typeof(Orientation), "Vertical")]
		[Category("Settings")]
		[Description("The orientation of the layout.")]
		public IxvoTran.Diagramming.Layout.Orientation Orientation
		{
			get { return orientation; }
			set
			{
				orientation = value;
			}
		}

		/// <summary>
		/// Gets or sets the direction of the layout.
		/// </summary>
		[DefaultValue(typeof(Direction), "Straight")]
		[Category("Settings")]
		[Description("The direction of the layout.")]
		public IxvoTran.Diagramming.Layout.Direction Direction
		{
			get { return direction; }
			set
			{
				direction = value;
			}
		}

		/// <summary>
		/// Gets or sets the distance between adjacent layers.
		/// </summary>
		[DefaultValue(25f)]
		[Category("Settings")]
		[Description("The distance between adjacent layers.")]
		public double LayerDistance
		{
			get { return layerDistance; }
			set
			{
				layerDistance = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimal distance between adjacent nodes on the same layer.
		/// </summary>
		[DefaultValue(20f)]
		[Category("Settings")]
		[Description("The minimal distance between adjacent nodes on the same layer.")]
		public double NodeDistance
		{
			get { return nodeDistance; }
			set
			{
				nodeDistance = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to split adjacent layers into layers
		/// with a minimal differences in the number of nodes.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false)]
		public bool SplitLayers
		{
			get { return splitLayers; }
			set
			{
				splitLayers = value;
			}
		}

		/// <summary>
		/// Gets or sets the distance between parallel links.
		/// </summary>
		[DefaultValue(0.0)]
		[Category("Settings")]
		[Description("The distance between parallel cascading links.")]
		public double LinkPadding
		{
			get { return linkPadding; }
			set { linkPadding = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating how much to compact the outermost arrows.
		/// </summary>
		[DefaultValue(typeof(double), "1")]
		[Category("Settings")]
		[Description("A value indicating how much to compact the outermost arrows.")]
		public double LinksCompactFactor
		{
			get { return linksCompactFactor; }
			set
			{
				linksCompactFactor = value;
			}
		}

		/// <summary>
		/// Gets or sets the time limit value for the layout algorithm.
		/// </summary>
		[DefaultValue(10000L)]
		[Category("Settings")]
		[Description("A time-out value for the path-finding part of the layered layout algorithm.")]
		public long TimeLimit
		{
			get { return timeLimit; }
			set
			{				
				timeLimit = value;
			}
		}

		/// <summary>
		/// Specifies how many times to perform pair-swapping iterations on each layer.
		/// </summary>
		[DefaultValue(5)]
		[Category("Settings")]
		[Description("Specifies how many times to perform pair-swapping iterations on each layer.")]
		public int SwapPairsIterations
		{
			get { return swapPairsIterations; }
			set
			{
				// Negative values are clamped to zero, which turns off pair swapping.
				if (value < 0) 
					value = 0;
				swapPairsIterations = value;
			}
		}
		   
		/// <summary>
		/// Gets or sets the root of the layout graph.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode Root
		{
			get { return root; }
			set
			{
				root = value;
			}
		}

		/// <summary>
		/// Specifies whether the distance between adjacent nodes in the final 
		/// layout should be independent of the nodes' size.
		/// </summary>
		[DefaultValue(true)]
		[Category("Settings")]
		[Description("Specifies whether the distance between adjacent nodes in the final layout should be independent of the nodes' size.")]
		public bool IgnoreNodeSize
		{
			get { return ignoreNodeSize; }
			set { ignoreNodeSize = value; }
		}

		/// <summary>
		/// Specifies whether to indicating whether the layered layout 
		/// will honor the LayeredLayoutTraits.Layer flags.
		/// </summary>
		[DefaultValue(false)]
		[Category("Settings")]
		[Description("Specifies whether to indicating whether the layered layout will honor the LayeredLayoutTraits.Layer flags.")]
		public bool EnableCustomLayers
		{
			get { return useLayerTraits; }
			set { useLayerTraits = value; }
		}

		/// <summary>
		/// Gets or sets the appearance of the links in the final layout.
		/// </summary>
		[DefaultValue(typeof(LayeredLayoutLinkType), "Straight")]
		[Category("Settings")]
		[Description("The appearance of the links in the final layout.")]
		public LayeredLayoutLinkType LinkType
		{
			get { return linkType; }
			set { linkType = value; }
		}

		/// <summary>
		/// Specifies whether to preserve initial Shape value of links when LinkType is set 
		/// to LayeredLayoutLinkType.Cascading.
		/// </summary>
		[DefaultValue(false)]
		[Category("Settings")]
		[Description("Specifies whether to preserve initial Shape value of links when LinkType is set to LayeredLayoutLinkType.Cascading.")]
		public bool KeepLinkShapes
		{
			get { return keepLinkShapes; }
			set { keepLinkShapes = value; }
		}

		/// <summary>
		/// Gets an object summarizing the performance of the last open layout.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LayeredLayoutStatistics Statistics
		{
			get { return stats; }
		}


		/// <summary>
		/// Specifies whether to preserve the position of the root node.
		/// </summary>
		[DefaultValue(false)]
		[Category("Settings")]
		[Description("Specifies whether to preserve the position of the root node.")]
		public bool KeepRootPosition
		{
			get { return keepRootPosition; }
			set { keepRootPosition = value; }
		}

		/// <summary>
		/// Specifies whether to attempt to force all links to go in the same direction.
		/// </summary>
		[DefaultValue(false)]
		[Category("Settings")]
		[Description("Specifies whether to attempt to force all links to go in the same direction.")]
		public bool EnforceLinkFlow
		{
			get { return enforceLinkFlow; }
			set { enforceLinkFlow = value; }
		}

		/// <summary>
		/// Specifies whether the layout algorithm should strive to straighten links 
		/// that cross more than one layer of the graph.
		/// </summary>
		[DefaultValue(false)]
		[Category("Settings")]
		[Description("Specifies whether the layout algorithm should strive to straighten links that cross more than one layer of the graph.")]
		public bool StraightenLongLinks
		{
			get { return straightenLongLinks; }
			set { straightenLongLinks = value; }
		}


		/// <summary>
		/// Specifies whether to apply stable sorting during the layout algorithm. Stable 
		/// sorting sometimes produces more readable results.
		/// </summary>
		[DefaultValue(false)]
		[Category("Settings")]
		[Description("Specifies whether to apply stable sorting during the layout algorithm. Stable sorting sometimes produces more readable results.")]
		public bool StableSort
		{
			get { return stableSort; }
			set { stableSort = value; }
		}

		/// <summary>
		/// Gets or sets the start node of the layout.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public DiagramNode StartNode
		{
			get { return startNode; }
			set { startNode = value; }
		}

		/// <summary>
		/// Gets or sets the end node of the layout.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public DiagramNode EndNode
		{
			get { return endNode; }
			set { endNode = value; }
		}

		#endregion

		#region internal Methods

		/// <summary>
		/// When KeepLinkShapes is set, this records each link's shape before the layout overwrites
		/// it with Bezier or Cascading. TransformLinks then restores the recorded shapes.
		/// </summary>
		internal override void BeginArrange2(Diagram d)
		{
			base.BeginArrange2(d);

			if (KeepLinkShapes)
			{
				shapes = new Dictionary<DiagramLink, LinkShape>();
				foreach (DiagramLink link in d.Links)
				{
					shapes[link] = link.Shape;
				}
			}
		}

		internal override DiagramLayout CreateGraphContext(Diagram d, DiagramItemCollection items)
		{
			if (enforceLinkFlow)
				return new DiagramLayout(d, items, KeepGroupLayout, false, true, true, true, false);
			else
				return base.CreateGraphContext(d, items);
		}

		internal override IDiagramModel[] SplitGraphs(Diagram d, DiagramLayout layoutGraph, bool takeZLevel)
		{
			const bool reflexiveAsRegular = true;
			const bool ignoreDisabledLinks = false;

			// Create reference to the root graph node.
			ITreeMapNode rootNode = FindNodeEntry(layoutGraph, root);

			// Decompose the layout graph.
			IDiagramModel[] graphs = SortGraphs(layoutGraph, d, reflexiveAsRegular, ignoreDisabledLinks);

			if (rootNode != null)
			{
				graphs = FilterGraphsBy(graphs, rootNode);
			}

			Hashtable layoutEngines = new Hashtable(graphs.Length);
			Hashtable layoutInfos = new Hashtable(graphs.Length);
			Hashtable rect = new Hashtable(graphs.Length);

			foreach (DiagramLayout graph in graphs)
			{
				LayeredLayoutSolver engine = CreateLayoutEngine();
				EdgeRoutingSettings info = CreateLayoutInformation();

				info.SourceNode = null;
				info.TargetNode = null;
				if (this.startNode != null)
					info.SourceNode = FindNodeEntry(graph, startNode);

				if (this.endNode != null)
					info.TargetNode = FindNodeEntry(graph, endNode);

				// Empty.Rect is stored when there is no root, so every graph has an entry in rect.
				// The offset step below is guarded by the root check rather than by this value.
				Rect r = Empty.Rect;
				if (rootNode != null)
					r = rootNode.Bounds;

				rect.Add(graph, r);
				layoutEngines.Add(graph, engine);
				layoutInfos.Add(graph, info);

				CollectNodes(graph);
				CollectLinks(graph);
			}

			// Calculate the layout of the graphs.
			if (EnableParallelism && graphs.Length > 1)
			{
				// use parallel execution if enabled
				try
				{
					// Each component has its own solver and settings instance, so the parallel
					// bodies share no mutable state. The Hashtables are only read inside the loop.
					Parallel.ForEach(layoutEngines.Keys.Cast<DiagramLayout>(),
						new ParallelOptions { MaxDegreeOfParallelism = MaxDegreeOfParallelism },
						(graph) =>
						{
							LayeredLayoutSolver eng = layoutEngines[graph] as LayeredLayoutSolver;
							EdgeRoutingSettings info = layoutInfos[graph] as EdgeRoutingSettings;
							eng.Arrange(graph, info);
						}
					);
				}
				catch (AggregateException)
				{
					// Rethrowing keeps the AggregateException intact, so callers unwrap
					// InnerExceptions to get the solver's original error.
					throw; // throw AggregateException now, the inner exception will be the original one
				}
			}
			else
			{
				// use normal execution if parallel execution is not enabled
				var ee = CreateProgressCallback();

				foreach (DiagramLayout graph in graphs)
				{
					var eng = layoutEngines[graph] as LayeredLayoutSolver;
					var info = layoutInfos[graph] as EdgeRoutingSettings;
					eng.ArrangeWithProgress(graph, info, ee);
				}
			}

			stats = new LayeredLayoutStatistics();

			foreach (DiagramLayout graph in graphs)
			{

				if(layoutInfos.Contains(graph))
					stats.Collect(((EdgeRoutingSettings)layoutInfos[graph]).Obstacles, graph);
			}

			// Update graph coordinates
			foreach (DiagramLayout graph in graphs)
			{
				// The graph is aligned first, and the shift that returns the root to its recorded
				// bounds is applied afterwards. Reversing the order would let the alignment undo
				// the shift.
				AlignGraph(graph, true);
				if (rootNode != null && keepRootPosition && rect[graph] != null)
				{
					Rect r = (Rect)rect[graph];
					Rect r1 = rootNode.Bounds;
					double dx = r.Left - r1.Left;
					double dy = r.Top - r1.Top;
					OffsetGraph(graph, dx, dy);
				}
			}

			// Components are packed into a minimal area only when the root's position is not being
			// preserved, since packing would move the root again.
			if (rootNode == null || !keepRootPosition)
				ApplyMinimalAreaPlacement();

			return graphs;
		}

		internal override void ApplyArrangement(Diagram d, DiagramLayout layoutGraph, IDiagramModel[] comps, double shiftX, double shiftY)
		{
			foreach (IDiagramModel gr in comps)
			{
				foreach (LayoutItemBase grl in ((DiagramLayout)gr).layers)
				{
					DiagramLink link = grl.Item as DiagramLink;
					if (link != null)
					{
						// Reflexive links are skipped so they keep their own routing. Every other
						// link is reset to a single-segment Bezier before positions are refreshed,
						// and TransformLinks then builds the final shape.
						if (!link.IsReflexive)
						{
							link.AutoRoute = false;
							link.Shape = LinkShape.Bezier;
							link.SegmentCount = 1;
						}
					}
				}
			}

			foreach (IDiagramModel gr in comps)
			{
				DiagramLayout graph = (DiagramLayout)gr;
				graph.AnchorPoint = new Point(shiftX, shiftY);
				graph.RefreshPositions();
			}

			TransformLinks(d, layoutGraph, comps);
		}

		internal override void ApplyAnimatedArrangement(Diagram d, DiagramLayout layoutGraph, IDiagramModel[] comps, AnimationOptions opts, double shiftX, double shiftY)
		{
			LayeredLayout layout = this;
			double sx = shiftX;
			double sy = shiftY;
			int count = comps.Length;
			IDiagramModel[] gs = comps;
			for (var i = 0; i < gs.Length; i++)
			{
				var g = gs[i];
				{
					DiagramLayout comp = (DiagramLayout)g;
					List<Animation> anims = new List<Animation>();
					comp.AnchorPoint = new Point(sx, sy);
					comp.AnimatePositions(false, opts, anims);

					int animatinoCount = Math.Max(anims.Count, 1);

					// The completion handler is stored in a variable first so that the lambda can
					// count down the component's animations. Links are reset and TransformLinks
					// runs only after every animation of every component has finished. If a
					// component has no animations, its handler is invoked directly, so count
					// still reaches zero.
					EventHandler handler = null;
					handler = (sender, e) =>
					{
						--animatinoCount;
						if (animatinoCount != 0)
							return;

						foreach (LayoutItemBase gl in comp.layers)
						{
							var link = gl.Item as DiagramLink;
							if (link != null)
							{
								if (!link.IsReflexive)
								{
									link.AutoRoute = false;
									link.Shape = LinkShape.Bezier;
									link.SegmentCount = 1;
								}
							}
							// The items are moved by the shift only after the animation ends,
							// which matches the AnchorPoint offset used in the immediate path.
							gl.MoveBy(sx, sy);
						}
						--count;
						if (count == 0)
						{
							layout.TransformLinks(d, layoutGraph, comps);
						}
					};

					foreach (Animation a in anims)
					{
						a.AnimationComplete += handler;
						a.Start();
					}

					if (anims.Count == 0)
						handler(null, EventArgs.Empty);

				}
			}

		}

		#endregion

		#region Implementations

		void TransformLinks(Diagram d, DiagramLayout layoutGraph, IDiagramModel[] comps)
		{
			foreach (DiagramLayout gr in comps)
			{
				foreach (LayoutItemBase grl in gr.layers)
				{
					var link = grl.Item as DiagramLink;
					if (link != null)
					{
						ArrangeLinkEnds(link, true, false);

						if (linkType == LayeredLayoutLinkType.Cascading)
						{
							// Try to make all cascaded links at 90 degrees
							PointCollection cp = link.ControlPoints.Clone();

							link.Shape = LinkShape.Cascading;
							// Each original segment becomes three cascading segments, so a path
							// with 4 control points (3 segments) gets SegmentCount 9 and 10
							// control points.
							link.SegmentCount = (short)((cp.Count - 1) * 3);
							for (int i = 0; i < cp.Count - 1; ++i)
							{
								var p1 = cp[i];
								var p2 = cp[i + 1];

								if (orientation == Orientation.Vertical)
								{
									// Each segment is split at its midpoint on the layer axis: in
									// vertical orientation the link leaves p1 straight down to the
									// midpoint Y, crosses to p2.X, then continues down, giving
									// right angles. For p1 (10,0) and p2 (50,40) the inserted
									// points are (10,20) and (50,20).
									link.ControlPoints[3 * i] = p1;
									link.ControlPoints[3 * i + 1] = new Point(p1.X, (p1.Y + p2.Y) / 2);
									link.ControlPoints[3 * i + 2] = new Point(p2.X, (p1.Y + p2.Y) / 2);
								}
								else
								{
									link.ControlPoints[3 * i] = p1;
									link.ControlPoints[3 * i + 1] = new Point((p1.X + p2.X) / 2, p1.Y);
									link.ControlPoints[3 * i + 2] = new Point((p1.X + p2.X) / 2, p2.Y);
								}
							}
							// The loop writes only indices up to 3 * (cp.Count - 2) + 2, so the
							// final end point has to be copied from the saved clone separately.
							link.ControlPoints[link.ControlPoints.Count - 1] = cp[cp.Count - 1];
						}

						link.UpdateFromPoints();
					}
				}
			}

			if (enforceLinkFlow)
			{
				foreach (LayoutItemBase gl in layoutGraph.LinkGroups.Keys)
				{
					List<IConnectorLink> path = layoutGraph.LinkGroups[(IConnectorLink)gl];
					var link = gl.Item as DiagramLink;
					if (link != null)
					{
						foreach (IConnectorLink pathLink in path)
						{
							DiagramLink sub = ((LayoutItemBase)pathLink).Item as DiagramLink;
							if (sub == null)
								continue;

							sub.SegmentCount = link.SegmentCount;
							sub.Shape = link.Shape;
							sub.CascadeStartHorizontal = link.CascadeStartHorizontal;
							ArrangeLinkEnds(sub, true, false);

							Point sc1 = link.ControlPoints[0];
							Point sc2 = link.ControlPoints[link.ControlPoints.Count - 1];
							Point sc1e = sub.ControlPoints[0];
							Point sc2e = sub.ControlPoints[sub.ControlPoints.Count - 1];
							// The loop reads link.ControlPoints[i] by the sub-link's index, which
							// relies on SegmentCount having just been copied so both links have
							// the same number of points.
							for (int i = 1; i < sub.ControlPoints.Count - 1; ++i)
							{
								Point sp = link.ControlPoints[i];
								if (orientation == Orientation.Vertical)
								{
									// The sub-link's interior points are copied from the parent
									// link and shifted by an offset that blends linearly from the
									// start-point difference to the end-point difference, so the
									// copied path bends to meet the sub-link's own ends. With a
									// start offset of 10, an end offset of 30 and 5 control
									// points, point 2 moves by 10 + 20 * 2 / 5 = 18.
									sp.X += (sc1e.X - sc1.X) + (sc2e.X - sc2.X - (sc1e.X - sc1.X)) * i / sub.ControlPoints.Count;
								}
								else
								{
									sp.Y += (sc1e.Y - sc1.Y) + (sc2e.Y - sc2.Y - (sc1e.Y - sc1.Y)) * i / sub.ControlPoints.Count;
								}
								sub.ControlPoints[i] = sp;
							}
							sub.UpdateFromPoints();
						}
					}
				}
			}

			if (linkType == LayeredLayoutLinkType.Cascading && linkPadding > 0)
			{
				double padding = linkPadding;
				foreach (DiagramLayout comp in comps)
				{
					if (orientation == Orientation.Vertical)
					{
						foreach (LayoutElement gn in comp.nodes)
						{
							DiagramNode dn = gn.SourceItem as DiagramNode;
							if (dn != null)
							{
								// Only links that actually run downward are fanned out, so back
								// links and links within the same layer keep their ends.
								List<DiagramLink> outLinks = dn.OutgoingLinks.Where(link => link.StartPoint.Y < link.EndPoint.Y).ToList();
								if (outLinks.Count >= 2)
								{
									outLinks.Sort((a, b) => a.EndPoint.X.CompareTo(b.EndPoint.X));

									// The spacing is capped so that all links fit within the
									// node's width: with 3 links on a node 40 wide and padding 20,
									// pad = min(20, 40 / 4) = 10, and the ends sit at center - 10,
									// center, center + 10.
									var pad = Math.Min(padding, dn.Bounds.Width / (outLinks.Count + 1));
									Point c = dn.GetCenter();
									double left = c.X - pad * (outLinks.Count - 1) / 2;

									int p2 = 0;
									foreach (DiagramLink link in outLinks)
									{
										link.StartPoint = new Point(left, dn.Bounds.Bottom);
										link.ControlPoints[1] = new Point(left, link.ControlPoints[1].Y);
										if (link.SegmentCount > 1)
										{
											// The cascade bend of each fanned link is raised or
											// lowered by its distance from the middle link, so the
											// horizontal runs are staggered and do not overlap.
											// With 4 links and padding 10, p2 = 0..3 gives offsets
											// 10, 0, -10, 0, because the integer divisions give
											// Count / 2 = 2 and Count / 4 = 1.
											var p = (Math.Abs(p2 - outLinks.Count / 2) * padding) - ((outLinks.Count / 4) * padding);
											link.ControlPoints[1] = new Point(link.ControlPoints[1].X, link.ControlPoints[1].Y - p);
											link.ControlPoints[2] = new Point(link.ControlPoints[2].X, link.ControlPoints[2].Y - p);
											link.UpdateFromPoints();
										}
										left += pad;
										p2++;
									}
								}
							}
						}

						foreach (LayoutElement gn in comp.nodes)
						{
							DiagramNode dn = gn.SourceItem as DiagramNode;
							if (dn != null)
							{
								// Incoming links are handled the same way at the top edge, using
								// the second-to-last and third-to-last control points instead of
								// the first ones, because these are the points next to the end.
								List<DiagramLink> inLinks = dn.IncomingLinks.Where(link => link.EndPoint.Y > link.StartPoint.Y).ToList();
								if (inLinks.Count >= 2)
								{
									inLinks.Sort((a, b) => a.StartPoint.X.CompareTo(b.StartPoint.X));

									var pad = Math.Min(padding, dn.Bounds.Width / (inLinks.Count + 1));
									Point c = dn.GetCenter();
									double left = c.X - pad * (inLinks.Count - 1) / 2;

									int p2 = 0;
									foreach (DiagramLink link in inLinks)
									{
										int lpcCount = link.ControlPoints.Count;
										link.EndPoint = new Point(left, dn.Bounds.Top);
										link.ControlPoints[lpcCount - 2] = new Point(left, link.ControlPoints[lpcCount - 2].Y);

										if (link.SegmentCount > 1)
										{
											var p = (Math.Abs(p2 - inLinks.Count / 2) * padding) - ((inLinks.Count / 4) * padding);
											link.ControlPoints[lpcCount - 2] = new Point(link.ControlPoints[lpcCount - 2].X, link.ControlPoints[lpcCount - 2].Y + p);
											link.ControlPoints[lpcCount - 3] = new Point(link.ControlPoints[lpcCount - 3].X, link.ControlPoints[lpcCount - 3].Y + p);
											link.UpdateFromPoints();
										}
										left += pad;
										p2++;
									}
								}
							}
						}
					}

					if (orientation == Orientation.Horizontal)
					{
						foreach (LayoutElement gn in comp.nodes)
						{
							DiagramNode dn = gn.SourceItem as DiagramNode;
							if (dn != null)
							{
								List<DiagramLink> outLinks = dn.OutgoingLinks.Where(link => link.StartPoint.X < link.EndPoint.X).ToList();
								if (outLinks.Count >= 2)
								{
									outLinks.Sort((a, b) => a.EndPoint.Y.CompareTo(b.EndPoint.Y));

									var pad = Math.Min(padding, dn.Bounds.Height / (outLinks.Count + 1));
									Point c = dn.GetCenter();
									double top = c.Y - pad * (outLinks.Count - 1) / 2;

									int p2 = 0;
									foreach (DiagramLink link in outLinks)
									{
										link.StartPoint = new Point(dn.Bounds.Right, top);
										link.ControlPoints[1] = new Point(link.ControlPoints[1].X, top);

										if (link.SegmentCount > 1)
										{
											var p = (Math.Abs(p2 - outLinks.Count / 2) * padding) - ((outLinks.Count / 4) * padding);
											link.ControlPoints[1] = new Point(link.ControlPoints[1].X - p, link.ControlPoints[1].Y);
											link.ControlPoints[2] = new Point(link.ControlPoints[2].X - p, link.ControlPoints[2].Y);
											link.UpdateFromPoints();
										}
										top += pad;
										p2++;
									}
								}
							}
						}

						foreach (LayoutElement gn in comp.nodes)
						{
							DiagramNode dn = gn.SourceItem as DiagramNode;
							if (dn != null)
							{
								List<DiagramLink> inLinks = dn.IncomingLinks.Where(link => link.EndPoint.X > link.StartPoint.X).ToList();
								if (inLinks.Count >= 2)
								{
									inLinks.Sort((a, b) => a.StartPoint.Y.CompareTo(b.StartPoint.Y));

									var pad = Math.Min(padding, dn.Bounds.Height / (inLinks.Count + 1));
									Point c = dn.GetCenter();
									double top = c.Y - pad * (inLinks.Count - 1) / 2;

									int p2 = 0;
									foreach (DiagramLink link in inLinks)
									{
										int lpcCount = link.ControlPoints.Count;
										link.EndPoint = new Point(dn.Bounds.Left, top);
										link.ControlPoints[lpcCount - 2] = new Point(link.ControlPoints[lpcCount - 2].X, top);

										if (link.SegmentCount > 1)
										{
											var p = (Math.Abs(p2 - inLinks.Count / 2) * padding) - ((inLinks.Count / 4) * padding);
											link.ControlPoints[lpcCount - 2] = new Point(link.ControlPoints[lpcCount - 2].X - p, link.ControlPoints[lpcCount - 2].Y);
											link.ControlPoints[lpcCount - 3] = new Point(link.ControlPoints[lpcCount - 3].X - p, link.ControlPoints[lpcCount - 3].Y);
											link.UpdateFromPoints();
										}
										top += pad;
										p2++;
									}
								}
							}
						}
					}
				}
			}

			// keep link shapes
			if (KeepLinkShapes && LinkType == LayeredLayoutLinkType.Cascading)
			{
				foreach (DiagramLink link in d.Links)
				{
					// The shapes dictionary is filled in BeginArrange2 only when KeepLinkShapes is
					// set, so this lookup relies on that flag not changing between the two calls
					// and on no links being added in between.
					LinkShape sh = shapes[link];
					if (link.Shape != sh)
					{
						// The cascading path is saved before the shape is switched back, so that
						// SilentSetShape can lay the restored shape along the same
						// route.
						PointCollection cps = link.ControlPoints.Clone();
						link.Shape = sh;
						link.SilentSetShape(sh, cps);
						link.UpdateFromPoints();
					}
				}
			}

			// Item layouts are reported before the arrange finishes, so EndArrange3 sees the final
			// link geometry.
			ReportItemLayouts();
			EndArrange3(d);
		}

		EdgeRoutingSettings CreateLayoutInformation()
		{
			// The public settings are passed on to solver fields whose names differ from the
			// properties. For example, NodeSpacing receives LayerDistance and LevelSpacing
			// receives NodeDistance, so any change here has to keep this pairing.
			return new EdgeRoutingSettings
			{
				Weight = LinksCompactFactor,
				Style = (OnOffState)Direction,
				NodeSpacing = LayerDistance,
				LevelSpacing = NodeDistance,
				Direction = (FlowDirection)Orientation,
				AllowOverlap = SplitLayers,
				Margin = Margins,
				TimeLimit = TimeLimit,
				MaxPasses = SwapPairsIterations,
				SmoothRouting = IgnoreNodeSize,
				AllowBackEdges = EnableCustomLayers,
				Compact = EnforceLinkFlow,
				PreferStraight = StraightenLongLinks,
				Animate = StableSort
			};
		}

		LayeredLayoutSolver CreateLayoutEngine()
		{
			return new LayeredLayoutSolver();
		}

		#endregion

		#region Fields
		private double linkPadding;
		bool keepLinkShapes;
		private Orientation orientation;
		private Direction direction;
		private double layerDistance;
		private double nodeDistance;
		private bool splitLayers;
		private double linksCompactFactor;
		private bool useLayerTraits;
		private long timeLimit;
		private int swapPairsIterations;
		private DiagramNode root;
		private bool ignoreNodeSize;
		private LayeredLayoutLinkType linkType;
		private bool keepRootPosition;
		LayeredLayoutStatistics stats;
		bool enforceLinkFlow;
		bool straightenLongLinks;
		bool stableSort;
		private DiagramNode startNode;
		private DiagramNode endNode;
		private Dictionary<DiagramLink, LinkShape> shapes;
		#endregion
	}
}
