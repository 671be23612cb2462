using System;
using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>Represents a layout algorithm that arranges the nodes
	/// of a graph in horizontal or vertical lanes.</summary>
	public class SwimlaneLayout : IxvoTran.Diagramming.Layout.Layout
	{
		/// <summary>
		/// Initializes a new instance of the SwimlaneLayout class.
		/// </summary>
		public SwimlaneLayout()
		{
			this.direction = IxvoTran.Diagramming.Layout.Direction.Straight;
			this.orientation = IxvoTran.Diagramming.Layout.Orientation.Horizontal;
			this.laneDistance = 20;
			this.nodeDistance = 25;
			this.collapseEmptyLanes = false;
			this.compactNodes = true;
			this.keepLaneSizes = false;
			this.customSortOrder = false;
		}

		// Data members
		GridCallback lgc;
		IxvoTran.Diagramming.Layout.Direction direction;
		IxvoTran.Diagramming.Layout.Orientation orientation;
		IxvoTran.Diagramming.Layout.ISwimlaneGrid swimlaneGrid;
		double laneDistance;

		double nodeDistance;
		bool collapseEmptyLanes;
		bool compactNodes;
		bool keepLaneSizes;
		bool customSortOrder;

		//==================================================================
		// Layout methods
		//==================================================================

		internal override IDiagramModel[] SplitGraphs(
			Diagram diagram,
			DiagramLayout graph,
			bool undoable)
		{
			// The arrangement is done here in one pass over the whole graph; the null return means
			// there are no child graphs for the apply step.
			SwimlaneLayout2 qla = CreateAlgorithm();
			LayeredLayoutOptions layoutOptions = CreateLayoutOptions(diagram, undoable);
			ProgressCallback progress = CreateProgressCallback();

			// Nodes and links are collected before the layout runs so their positions can be
			// reported afterwards by ReportItemLayouts.
			CollectNodes(graph);
			CollectLinks(graph);

			qla.LayoutWithProgress(graph, new LayoutFactory(diagram, false), layoutOptions, progress);
			return null;
		}

		internal override void ApplyArrangement(Diagram diagram, DiagramLayout mainGraph, IDiagramModel[] childGraphs,
			double dx, double dy)
		{
			// Setting the anchor before RefreshPositions makes the refreshed positions offset by
			// dx and dy.
			mainGraph.AnchorPoint = new Microsoft.Maui.Graphics.Point(dx, dy);
			mainGraph.RefreshPositions();

			ArrangeLinks(diagram, mainGraph);
		}

		private void ArrangeLinks(Diagram diagram, DiagramLayout mainGraph)
		{
			foreach (LayoutItemBase item in mainGraph.layers)
			{
				DiagramLink link = item.Item as DiagramLink;
				if (link != null)
				{
					// Link ends are placed and the points committed before routing, so
					// RouteAllLinks starts from the new node positions.
					ArrangeLinkEnds(link, true, true);
					link.UpdateFromPoints();
				}
			}

			// The diagram's own anchoring is swapped for this layout's only while routing, then
			// restored, so the diagram setting is unchanged afterwards.
			IxvoTran.Diagramming.Anchoring anchoring = diagram.RoutingOptions.Anchoring;
			diagram.RoutingOptions.Anchoring = Anchoring;
			diagram.RouteAllLinks();
			diagram.RoutingOptions.Anchoring = anchoring;

			ReportItemLayouts();

			// Runs last, after routing and reporting.
			EndArrange3(diagram);
		}

		internal override void ApplyAnimatedArrangement(Diagram diagram, DiagramLayout mainGraph, IDiagramModel[] childGraphs,
			IxvoTran.Animations.AnimationOptions opt, double dx, double dy)
		{
			// Counts down finished animations; links are arranged only when the last one
			// completes, so they follow final node positions.
			int count = 0;
			List<IxvoTran.Animations.Animation> animations = new List<IxvoTran.Animations.Animation>();

			mainGraph.AnchorPoint = new Microsoft.Maui.Graphics.Point(dx, dy);
			mainGraph.AnimatePositions(false, opt, animations);
			count = animations.Count;

			EventHandler onComplete = delegate(object sender, EventArgs e)
			{
				// The handler relies on AnimationComplete being raised once per animation;
				// with zero animations it runs once, at once.
				count--;
				
				if (count == 0)
				{
					// Items are relocated by the offset once movement is done, before links
					// are rerouted.
					foreach (LayoutItemBase item in mainGraph.layers)
						item.MoveBy(dx, dy);

					ArrangeLinks(diagram, mainGraph);
				}
			};

			foreach (IxvoTran.Animations.Animation animation in animations)
			{
				animation.AnimationComplete += onComplete;
				animation.Start();
			}
			if (animations.Count == 0)
			{
				count = 1;
				onComplete(null, EventArgs.Empty);
			}
		}

		private SwimlaneLayout2 CreateAlgorithm()
		{
			return new SwimlaneLayout2();
		}

		private LayeredLayoutOptions CreateLayoutOptions(
		   Diagram diagram, bool undoable)
		{
			LayeredLayoutOptions layout =
					new LayeredLayoutOptions();

			// Orientation and Direction are cast straight to the option enums, so their numeric
			// values must line up with FlowDirection and OnOffState.
			layout.Orientation = (FlowDirection)Orientation;
			layout.Ordering = (OnOffState)Direction;

			if (SwimlaneGrid != null)
			{
				// The callback is kept in a field so queued grid changes can be applied later when
				// the layout is undoable.
				lgc = new GridCallback(SwimlaneGrid, undoable);
			}
			else
			{
				// Without a custom grid, the diagram's lane grid is wrapped in the default
				// LaneGrid adapter.
				GridCallback lanes = new GridCallback(new LaneGrid(diagram.LaneGrid), undoable);
				lgc = lanes;
			}

			layout.Grid = lgc;

			// LaneDistance goes to NodeSpacing and NodeDistance to LayerSpacing; the swap is
			// deliberate in the mapping as written, so keep it if either side is renamed.
			layout.NodeSpacing = LaneDistance;
			layout.LayerSpacing = NodeDistance;

			layout.Margin = Margins;
			layout.CompactEmptyLanes = CollapseEmptyLanes;
			layout.ReduceCrossings = CompactNodes;
			layout.UseGridSizes = KeepLaneSizes;
			layout.UseSimpleLayering = CustomSortOrder;

			return layout;
		}

		// Properties
		/// <summary>
		/// The name of the layout, used for display purposes only.
		/// </summary>
		public override string Name
		{
			get
			{
				return "Swimlane layout";
			}
		}

		protected internal override Microsoft.Maui.Graphics.Size DefaultMarginValue
		{
			get
			{
				return new Microsoft.Maui.Graphics.Size(20.0, 20.0);
			}
		}

		/// <summary>
		/// Specifies the direction of the layout.
		/// </summary>
		[Category("Settings"),
		 Description("The direction of the layout."),
		 DefaultValue(typeof(IxvoTran.Diagramming.Layout.Direction), "Straight")]
		public IxvoTran.Diagramming.Layout.Direction Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Gets or sets a value determining whether the layout
		/// is vertical or horizontal.
		/// </summary>
		[Category("Settings"),
		 Description("The orientation of the layout."),
		 DefaultValue(typeof(IxvoTran.Diagramming.Layout.Orientation), "Horizontal")]
		public IxvoTran.Diagramming.Layout.Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets a user-defined implementation of the ISwimlaneGrid
		/// interface, where the source lane structure is read from and the 
		/// final one is stored to.
		/// </summary>
		[Browsable(false)]
		public ISwimlaneGrid SwimlaneGrid
		{
			get { return swimlaneGrid; }
			set { swimlaneGrid = value; }
		}

		/// <summary>
		/// Gets or sets the spacing between adjacent lanes in the final layout.
		/// </summary>
		[Category("Settings"),
		 Description("The spacing between adjacent lanes in the final layout."),
		 DefaultValue(20.0)]
		public double LaneDistance
		{
			get { return laneDistance; }
			set { laneDistance = value; }
		}

		/// <summary>
		/// Gets or sets the spacing between adjacent nodes within a lane in the final layout.
		/// </summary>
		[Category("Settings"),
		 Description("The spacing between adjacent nodes within a lane in the final layout."),
		 DefaultValue(25.0)]
		public double NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets whether lanes without associated nodes will shrink to zero size.
		/// </summary>
		[Category("Settings"),
		 Description("Specifies whether lanes without associated nodes will shrink to zero size."),
		 DefaultValue(false)]
		public bool CollapseEmptyLanes
		{
			get { return collapseEmptyLanes; }
			set { collapseEmptyLanes = value; }
		}

		/// <summary>
		/// Gets or sets whether the nodes within individual lanes are compacted.
		/// </summary>
		[Category("Settings"),
		 Description("Specifies whether the nodes within individual lanes are compacted."),
		 DefaultValue(true)]
		public bool CompactNodes
		{
			get { return compactNodes; }
			set { compactNodes = value; }
		}

		/// <summary>
		/// Gets or sets whether the layout will attempt to preserve the 
		/// original sizes of the lanes in the supplied grid.
		/// </summary>
		[Category("Settings"),
		 Description("Specifies whether the layout will attempt to preserve the original sizes of the lanes in the supplied grid."),
		 DefaultValue(false)]
		public bool KeepLaneSizes
		{
			get { return keepLaneSizes; }
			set { keepLaneSizes = value; }
		}

		/// <summary>
		/// Passed to the layout as UseSimpleLayering.
		/// </summary>
		public bool CustomSortOrder
		{
			get { return customSortOrder; }
			set { customSortOrder = value; }
		}
	}
}
