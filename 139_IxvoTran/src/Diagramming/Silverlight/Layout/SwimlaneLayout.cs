using System.Windows;
using System.ComponentModel;
using IxvoTran.Layout;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Extensions;
using System.Windows.Controls;
using IxvoTran.Diagramming.Silverlight;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Implements an algorithm which arranges nodes in lanes.
	/// </summary>
	[Description("Implements an algorithm which arranges nodes in lanes.")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class SwimlaneLayout : Layout
	{
		/// <summary>
		/// Constructs a SwimlaneLayout object.
		/// </summary>
		public SwimlaneLayout()
		{
			_direction = Diagramming.Silverlight.Layout.Direction.Straight;
			_orientation = Diagramming.Silverlight.Layout.Orientation.Horizontal;
			_laneDistance = 75;
			_nodeDistance = 92;
			_collapseEmptyLanes = false;
			_compactNodes = true;
		}

		/// <summary>
		/// Arranges the items in a diagram.
		/// </summary>
		public override bool Arrange(Diagram diagram, DiagramItemCollection items)
		{
			if (!ValidateSettings())
				return false;

			StartLayout(diagram);

			FCGraph graph = BuildGraph(diagram, items);

			IxvoTran.Layout.SwimlaneLayout layout = new IxvoTran.Layout.SwimlaneLayout();

			IxvoTran.Layout.LayoutProgress progress = CreateProgressDelegate();

			SwimlaneLayoutInfo info = new SwimlaneLayoutInfo();
			info.Orientation = (IxvoTran.Layout.Orientation)this.Orientation;
			info.Direction = (IxvoTran.Layout.Direction)this.Direction;
			// An explicitly set SwimlaneGrid takes precedence; otherwise the diagram's own lane
			// grid is wrapped, so the layout resizes the grid the diagram displays.
			if (SwimlaneGrid != null)
				info.SwimlaneGrid = new SwimlaneGridAdapter(SwimlaneGrid);
			else
				info.SwimlaneGrid = new SwimlaneGridAdapter(new LaneGrid(diagram.LaneGrid));
			info.LaneDistance = LaneDistance;
			info.NodeDistance = NodeDistance;
			info.Margins = Margins;
			info.CollapseEmptyLanes = CollapseEmptyLanes;
            info.CompactNodes = CompactNodes;
			
            foreach (FCNode node in graph.Nodes)
                RegisterNode(node.Node);

            layout.Arrange(
				graph, 
				new FCGraphBuilder(diagram, false), 
				info,
				progress);
			
			// Anchoring is set to Reassign both on the diagram and on each link, so that links
			// pick new anchor points that match the nodes' new positions before all links are
			// rerouted.
			diagram.RoutingOptions.Anchoring = Anchoring.Reassign;
			foreach (DiagramLink link in diagram.Links)
			{
				if (link.IgnoreLayout)
					continue;

				// Links marked IgnoreLayout keep their points here, but RouteAllLinks below runs
				// over every link in the diagram.
				link.ArrangePoints(Anchoring.Reassign, true);
			}
			
            diagram.RouteAllLinks();
            ProcessRegisteredObjects();

            EndLayout(diagram);
            return true;
        }

        /// <summary>
        /// Gets the name of the layout.
        /// </summary>
        public override string Name
        {
            get { return "Swimlane layout"; }
        }

		#region Settings

        Direction _direction;
        /// <summary>
        /// The direction of the layout.
        /// </summary>
        [DefaultValue(typeof(Direction), "Straight")]
        [Category("Settings"),
        Description("The direction of the layout.")]
        public Direction Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

		Orientation _orientation;
		/// <summary>
		/// The orientation of the layout.
		/// </summary>
        [DefaultValue(typeof(Orientation), "Horizontal")]
        [Category("Settings"),
        Description("The orientation of the layout.")]
        public Orientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

		ISwimlaneGrid _swimlaneGrid;
        /// <summary>
        /// Specifies the swimlane grid of the layout.
        /// </summary>
        public ISwimlaneGrid SwimlaneGrid
		{
			get { return _swimlaneGrid; }
			set { _swimlaneGrid = value; }
		}

		double _laneDistance;
        /// <summary>
        /// The spacing between adjacent lanes in the final layout.
        /// </summary>
        [DefaultValue(typeof(double), "75")]
        [Category("Settings"),
        Description("The spacing between adjacent lanes in the final layout.")]
        public double LaneDistance
		{
			get { return _laneDistance; }
			set { _laneDistance = value; }
		}

		double _nodeDistance;
        /// <summary>
        /// The spacing between adjacent nodes within a lane in the final layout.
        /// </summary>
        [DefaultValue(typeof(double), "92")]
        [Category("Settings"),
        Description("The spacing between adjacent nodes within a lane in the final layout.")]
        public double NodeDistance
        {
            get { return _nodeDistance; }
            set { _nodeDistance = value; }
        }

		bool _collapseEmptyLanes;
		/// <summary>
		/// Specifies whether lanes without associated nodes will shrink to zero size.
		/// </summary>
        [DefaultValue(false)]
        [Category("Settings"),
        Description("Specifies whether lanes without associated nodes will shrink to zero size.")]
        public bool CollapseEmptyLanes
		{
			get { return _collapseEmptyLanes; }
			set { _collapseEmptyLanes = value; }
		}

		bool _compactNodes;
		/// <summary>
		/// Specifies whether the nodes within individual lanes are compacted.
		/// </summary>
        [DefaultValue(true)]
        [Category("Settings"),
        Description("Specifies whether the nodes within individual lanes are compacted.")]
        public bool CompactNodes
        {
            get { return _compactNodes; }
            set { _compactNodes = value; }
        }

        protected internal override Size DefaultMarginValue
        {
            get { return new Size(20, 20); }
        }
        #endregion
    }

	/// <summary>
	/// Adapts the native Lanes.Grid class to ISwimlaneGrid interface
	/// </summary>
	public class LaneGrid : ISwimlaneGrid
	{
		Diagramming.Silverlight.Lanes.Grid grid;

		/// <summary>
		/// Constructs an instance of the LaneGrid class.
		/// </summary>
		public LaneGrid(Diagramming.Silverlight.Lanes.Grid grid)
		{
			this.grid = grid;
		}

		/// <summary>
		/// Sets the number of rows in the represented grid.
		/// </summary>
		public void SetRowCount(int value)
		{
			// A null grid makes every setter a no-op instead of throwing.
			if (grid != null)
				grid.RowCount = value;
		}

		/// <summary>
		/// Sets the number of columns in the represented grid.
		/// </summary>
		public void SetColumnCount(int value)
		{
			if (grid != null)
				grid.ColumnCount = value;
		}

		/// <summary>
		/// Sets the height of the specified row.
		/// </summary>
		public void SetRowHeight(int index, double value)
		{
			if (grid != null)
				grid.RowHeaders[index].Height = value;
		}

		/// <summary>
		/// Sets the width of the specified column.
		/// </summary>
		public void SetColumnWidth(int index, double value)
		{
			if (grid != null)
				grid.ColumnHeaders[index].Width = value;
		}

		/// <summary>
		/// Sets the left offset of the represented grid.
		/// </summary>
		public void SetLeftMargin(double value)
		{
			if (grid != null)
				grid.LeftMargin = value - grid.GetRowHeaderBounds().Width;
		}

		/// <summary>
		/// Sets the top offset of the represented grid.
		/// </summary>
		public void SetTopMargin(double value)
		{
			if (grid != null)
				grid.TopMargin = value - grid.GetColumnHeaderBounds().Height;
		}
	}

	/// <summary>
	/// This forwards the engine's grid interface to the diagramming-side ISwimlaneGrid without any
	/// change.
	/// </summary>
	class SwimlaneGridAdapter : IxvoTran.Layout.ISwimlaneGrid
	{
		ISwimlaneGrid fcgrid;

		public SwimlaneGridAdapter(ISwimlaneGrid grid)
		{
			fcgrid = grid;
		}

		/// <summary>
		/// Sets the number of rows in the represented grid.
		/// </summary>
		public void SetRowCount(int value)
		{
			fcgrid.SetRowCount(value);
		}

		/// <summary>
		/// Sets the number of columns in the represented grid.
		/// </summary>
		public void SetColumnCount(int value)
		{
			fcgrid.SetColumnCount(value);
		}

		/// <summary>
		/// Sets the height of the specified row.
		/// </summary>
		public void SetRowHeight(int index, double value)
		{
			fcgrid.SetRowHeight(index, value);
		}

		/// <summary>
		/// Sets the width of the specified column.
		/// </summary>
		public void SetColumnWidth(int index, double value)
		{
			fcgrid.SetColumnWidth(index, value);
		}

		/// <summary>
		/// Sets the left offset of the represented grid.
		/// </summary>
		public void SetLeftMargin(double value)
		{
			fcgrid.SetLeftMargin(value);
		}

		/// <summary>
		/// Sets the top offset of the represented grid.
		/// </summary>
		public void SetTopMargin(double value)
		{
			fcgrid.SetTopMargin(value);
		}
	}
}
