/*
 * Arranges a diagram's connected components on a grid, then fixes up their links. SplitGraphs
 * sorts the items into component graphs and gives each its own GridLayoutRouter in the components
 * table. Components of three or more nodes are routed and smaller ones are set in a line, after
 * which all are aligned and packed. ApplyArrangement or ApplyAnimatedArrangement then moves the
 * nodes to the requested origin and calls RouteLinks, which reads the routers' results back from
 * the same table, so SplitGraphs must run first on the same instance.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using IxvoTran.Animations;
using System.Collections;
using System.Linq;
using IxvoTran.Layout;
using IxvoTran.Diagramming;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Diagramming.Layout
{
	public class CascadeLayout : Layout
	{
		/// <summary>
		/// Maps each component graph object to the GridLayoutRouter that laid it out; RouteLinks
		/// looks routers up here to reach their Result.
		/// </summary>
		private Hashtable components;
		private Orientation orientation;
		private double padding;

		/// <summary>
		/// These defaults match the DefaultValue attributes on Orientation and Padding, which
		/// designers and serializers compare against.
		/// </summary>
		public CascadeLayout()
		{
			orientation = IxvoTran.Diagramming.Layout.Orientation.Vertical;
			padding = 15;
		}

		/// <summary>
		/// Gets the name of this layouter.
		/// </summary>
		public override string Name
		{
			get
			{
				return "Cascade layout";
			}
		}

		internal override DiagramLayout CreateGraphContext(Diagram diagram, DiagramItemCollection nodes)
		{
			return new DiagramLayout(diagram, nodes, KeepGroupLayout, true, true, true, true);
		}

		internal override IDiagramModel[] SplitGraphs(Diagram diagram, DiagramLayout context, bool hasData)
		{
			var graphs = SortGraphs(context, diagram, true, false);
			foreach (DiagramLayout layoutGraph in graphs)
			{
				CollectNodes(layoutGraph);
				CollectLinks(layoutGraph);
			}

			// A new table is built on each call, so routers from an earlier arrangement are
			// dropped.
			components = new Hashtable();
			foreach (DiagramLayout graph in graphs)
			{
				components.Add(graph, CreateComponentLayouter());
			}

			if (EnableParallelism && graphs.Length > 1)
			{
				try
				{
					Parallel.ForEach(
						components.Keys.Cast<DiagramLayout>(),
						new ParallelOptions { MaxDegreeOfParallelism = MaxDegreeOfParallelism },
						(graph) =>
						{
							GridLayoutRouter layouter = components[graph] as GridLayoutRouter;
							// Each parallel worker builds its own GridOptions; the serial branch
							// below shares one instance and is the only one that reports progress.
							GridOptions graphLayouter = CreateComponentLayouter(diagram);
							// Components with fewer than three nodes are placed in a row by
							// ArrangeInLine, using the routing direction and Padding as spacing,
							// and their router never runs.
							if (graph.nodes.Count >= 3)
								layouter.Route(graph, graphLayouter);
							else
								ArrangeInLine(graph, graphLayouter.RoutingDirection, graphLayouter.CellSize);
						});
				}
				catch (AggregateException)
				{
					throw;
				}
			}
			else
			{
				var graphLayouter = CreateComponentLayouter(diagram);
				ProgressCallback progress = CreateProgressCallback();
				foreach (DiagramLayout graph in graphs)
				{
					GridLayoutRouter layouter = components[graph] as GridLayoutRouter;
					if (graph.nodes.Count >= 3)
						layouter.RouteWithCallback(graph, graphLayouter, progress);
					else
						ArrangeInLine(graph, graphLayouter.RoutingDirection, graphLayouter.CellSize);
				}
			}

			// Alignment starts only once every component has been laid out;
			// ApplyMinimalAreaPlacement then runs once over all of them.
			foreach (DiagramLayout graph in graphs)
			{
				AlignGraph(graph, true);
			}

			ApplyMinimalAreaPlacement();

			return graphs;
		}

		internal override void ApplyArrangement(Diagram diagram, DiagramLayout context, IDiagramModel[] graphs, double x, double y)
		{
			// Every link in the diagram, not only those in the arranged components, is reset to a
			// single-segment non-dynamic Bezier before nodes move.
			foreach (IxvoTran.Diagramming.DiagramLink link in diagram.Links)
			{
				link.Shape = LinkShape.Bezier;
				link.SegmentCount = 1;
				link.Dynamic = false;
			}

			foreach (IDiagramModel cg in graphs)
			{
				DiagramLayout graph = (DiagramLayout)cg;
				// All components get the same origin (x, y) before RefreshPositions writes their
				// positions to the diagram items.
				graph.AnchorPoint = new Point(x, y);
				graph.RefreshPositions();
			}

			RouteLinks(diagram, context, graphs);
		}

		private void RouteLinks(Diagram diagram, DiagramLayout context, IDiagramModel[] graphs)
		{
			foreach (DiagramLayout graph in graphs)
			{
				GridLayoutRouter layouter = components[graph] as GridLayoutRouter;
				// Result is null-checked because components placed by ArrangeInLine never ran
				// their router.
				if (layouter.Result != null)
				{
					List<IxvoTran.Diagramming.DiagramLink> links = new List<IxvoTran.Diagramming.DiagramLink>();
					foreach (LayoutItemBase edge in layouter.Result.Items)
					{
						if (LinkIntersectsExcludedNodes(graph, edge))
							links.Add(edge.Item as IxvoTran.Diagramming.DiagramLink);
					}

					if (links.Count > 0)
					{
						// The diagram's router is swapped for a GridRouter only while the
						// collected links are rerouted with automatic routing suspended, then
						// restored.
						IxvoTran.Diagramming.ILinkRouter oldRouter = diagram.LinkRouter;
						diagram.LinkRouter = new IxvoTran.Diagramming.GridRouter();
						diagram.SuspendLinkRouter();
						foreach (IxvoTran.Diagramming.DiagramLink link in links)
						{
							link.Route();
						}

						diagram.ResumeLinkRouter(true);
						diagram.LinkRouter = oldRouter;
					}
				}

				foreach (LayoutItemBase edge in graph.layers)
				{
					IxvoTran.Diagramming.DiagramLink link = edge.Item as IxvoTran.Diagramming.DiagramLink;
					if (link != null)
					{
						// A path of more than two points becomes a Cascading link; its points are
						// cloned first and put back after the shape change so the routed path is
						// kept, while shorter links are re-anchored ignoring anchor points.
						if (link.ControlPoints.Count > 2)
						{
							PointCollection path = link.ControlPoints.Clone();
							link.Shape = LinkShape.Cascading;
							link.ControlPoints.Clear();
							link.ControlPoints.AddRange(path);
						}
						else
							link.AdjustLink(Anchoring.Ignore);

						link.UpdateFromPoints();
					}
				}
			}

			// Every link in the whole context is then re-anchored with the layout's Anchoring
			// setting.
			foreach (IConnectorLink edge in context.LayoutLinks)
			{
				IxvoTran.Diagramming.DiagramLink link = ((LayoutItemBase)edge).Item as IxvoTran.Diagramming.DiagramLink;

				if (link != null)
				{
					link.AdjustLink(Anchoring);
				}
			}

			ReportItemLayouts();
			EndArrange3(diagram);
		}

		internal override void ApplyAnimatedArrangement(Diagram diagram, DiagramLayout context, IDiagramModel[] graphs, AnimationOptions options, double x, double y)
		{
			foreach (IxvoTran.Diagramming.DiagramLink link in diagram.Links)
			{
				link.Shape = LinkShape.Bezier;
				link.SegmentCount = 1;
				link.Dynamic = false;
			}

			// Counts components, not nodes; each component decrements it once after all its
			// animations finish, and the last one triggers RouteLinks.
			int nodesToMove = graphs.Length;
			foreach (IDiagramModel cg in graphs)
			{
				DiagramLayout graph = (DiagramLayout)cg;
				List<Animation> pointAnimations = new List<Animation>();
				graph.AnchorPoint = new Point(x, y);
				graph.AnimatePositions(false, options, pointAnimations);

				int animationsToComplete = pointAnimations.Count;
				foreach (Animation animation in pointAnimations)
				{
					animation.AnimationComplete += (sender, e) =>
					{
						// After a component's final animation its items are shifted by (x, y)
						// before the component counter is decremented.
						if (--animationsToComplete == 0)
						{
							foreach (LayoutItemBase item in graph.layers)
								item.MoveBy(x, y);
							if (--nodesToMove == 0)
								RouteLinks(diagram, context, graphs);
						}
					};
					animation.Start();
				}
			}
		}

		private GridLayoutRouter CreateComponentLayouter()
		{
			return new GridLayoutRouter();
		}

		/// <summary>
		/// The Orientation-to-FlowDirection cast maps by underlying enum value.
		/// </summary>
		private GridOptions CreateComponentLayouter(Diagram diagram)
		{
			return new GridOptions
			{
				RoutingDirection = (FlowDirection)Orientation,
				CellSize = this.Padding,
				RouteSpacing = millimeterScale
			};
		}

		/// <summary>
		/// Returns false when the item is not a link; a node that is not a diagram node is skipped.
		/// </summary>
		private bool LinkIntersectsExcludedNodes(DiagramLayout graph, LayoutItemBase edge)
		{
			// The item's points are read again from its link, so the path is tested where the
			// link now lies in the diagram (the layout's points lack the arrange offset).
			edge.Refresh();
			foreach (LayoutElement node in graph.nodes)
			{
				if (node != edge.Origin && node != edge.Destination)
				{
					IxvoTran.Diagramming.DiagramLink dl = edge.Item as IxvoTran.Diagramming.DiagramLink;
					IxvoTran.Diagramming.DiagramNode dn = node.SourceItem as IxvoTran.Diagramming.DiagramNode;
					if (dl == null)
						return false;
					if (dn == null)
						continue;

					// The refreshed path is tested against the node's rotated bounds, and the
					// first hit ends the search.
					if (edge.IntersectsBounds(dn.GetRotatedBounds()))
						return true;
				}
			}

			return false;
		}

		protected internal override Size DefaultMarginValue
		{
			get
			{
				return new Size(5, 5);
			}
		}

		[Category("Settings")]
		[Description("The orientation of the arranged graph.")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				orientation = value;
			}
		}

		[Category("Settings")]
		[Description("The spacing between nodes in adjacent layers.")]
		[DefaultValue(15d)]
		public double Padding
		{
			get
			{
				return padding;
			}
			set
			{
				padding = value;
			}
		}
	}
}
