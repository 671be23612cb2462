using System.Collections;
using System.Windows;

using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Lanes;
using IxvoTran.Layout;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements an algorithm which arranges nodes in lanes.
	/// </summary>
	/// 
	/// <remarks>
	/// 
	/// <para>
	/// The algorithm corresponds each node in the diagram to a lane in which it fits.
	/// If multiple nodes fit in a lane or no node fits into a lane, the lane is ommited.
	/// </para>
	/// 
	/// <para>
	/// The Direction property determines whether to flip the layout horizontally or
	/// vertically.
	/// </para>
	/// 
	/// <para>
	/// The Orientation property determines the orientation of the nodes in each lane.
	/// </para>
	/// 
	/// <para>
	/// Use the LaneDistance property to adjust the distance between the lanes horizontally,
	/// and use the NodeDistance property to adjust the distance between the nodes
	/// in a lane vertically.
	/// </para>
	/// 
	/// <para>
	/// To help the algorithm do its work, you can implement a custom swimlane layout grid, 
	/// using the LaneGrid component. 
	/// </para>
	/// 
	/// </remarks> 
	/// 
	/// <seealso cref="IxvoTran.Diagramming.Lanes.LaneGrid"/>
	[Description("Implements an algorithm which arranges nodes in lanes.")]
	[ComVisible(true)]
	public class SwimlaneLayout : Layout
	{
		public SwimlaneLayout()
		{
			this._direction = IxvoTran.Diagramming.Layout.Direction.Straight;
			this._orientation = IxvoTran.Diagramming.Layout.Orientation.Horizontal;
			this._laneDistance = 75;
			this._nodeDistance = 92;
			this._collapseEmptyLanes = false;
			this._compactNodes = true;
			this._keepLaneSizes = false;
			this._customSortOrder = false;
		}

		internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
		{
			StartLayout(diagram);

			FCGraph graph = BuildGraph(diagram, items);

			IxvoTran.Layout.SwimlaneLayout layout = CreateLayout();

			SwimlaneLayoutInfo info = CreateLayoutInfo(diagram);

			IxvoTran.Layout.LayoutProgress progress = CreateProgressDelegate();

			RegisterNodes(graph);
			RegisterLinks(graph);
			// The graph builder is passed with false; this file gives no meaning for that flag.
			layout.Arrange(graph, new FCGraphBuilder(diagram, false), info, progress);

			// Sync must run before links are rearranged, because link anchoring reads the node
			// positions that the layout has just moved.
			graph.Sync();

			// Anchors are reassigned after the nodes move, so links attach at their new positions
			// before every link is routed again.
			diagram.RoutingOptions.Anchoring = Anchoring.Reassign;

			foreach (DiagramLink link in diagram.Links)
			{
				// Links flagged with IgnoreLayout keep their points, but RouteAllLinks below still
				// routes them.
				if (link.IgnoreLayout)
					continue;

				link.ArrangePoints(Anchoring.Reassign, true);
			}

			diagram.RouteAllLinks();

			ProcessRegisteredObjects();
			EndLayout(diagram);
			return true;
		}

		private IxvoTran.Layout.SwimlaneLayout CreateLayout()
		{
			return new IxvoTran.Layout.SwimlaneLayout();
		}

		private SwimlaneLayoutInfo CreateLayoutInfo(Diagram diagram)
		{
			var result = new IxvoTran.Layout.SwimlaneLayoutInfo();

			result.Orientation = (IxvoTran.Layout.Orientation)this.Orientation;
			result.Direction = (IxvoTran.Layout.Direction)this.Direction;

			// Without a user-supplied grid, the diagram's own lane grid is wrapped, so the layout
			// resizes that grid directly.
			if (this.SwimlaneGrid != null)
				result.SwimlaneGrid = new SwimlaneGridAdapter(this.SwimlaneGrid);
			else
				result.SwimlaneGrid = new SwimlaneGridAdapter(new LaneGrid(diagram.LaneGrid));

			result.LaneDistance = this.LaneDistance;
			result.NodeDistance = this.NodeDistance;
			result.Margins = this.Margins;
			result.CollapseEmptyLanes = this.CollapseEmptyLanes;
			result.CompactNodes = this.CompactNodes;
			result.KeepLaneSizes = this.KeepLaneSizes;
			result.CustomSortOrder = this.CustomSortOrder;

			return result;
		}

		/// <summary>
		/// Gets the name of the layout type.
		/// </summary>
		public override string Name
		{
			get { return "Swimlane layout"; }
		}

		/// <summary>
		/// The default value of the Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(20, 20); }
		}

		private Direction _direction;

		/// <summary>
		/// Gets or sets the direction of the layout.
		/// </summary>
		/// <see cref="LayeredLayout.Direction"/>
		[Category("Settings")]
		[Description("The direction of the layout.")]
		[DefaultValue(IxvoTran.Diagramming.Layout.Direction.Straight)]
		public Direction Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		private Orientation _orientation;

		/// <summary>
		/// Gets or sets the orientation of the nodes in each lane.
		/// </summary>
		[Category("Settings")]
		[Description("The orientation of the layout.")]
		[DefaultValue(IxvoTran.Diagramming.Layout.Orientation.Horizontal)]
		public Orientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

		ISwimlaneGrid _swimlaneGrid;
		/// <summary>
		/// Gets or sets a swimlane grid object, which makes configuration of
		/// the layout easier, and helps ensure a better result.
		/// </summary>
		public ISwimlaneGrid SwimlaneGrid
		{
			get { return _swimlaneGrid; }
			set { _swimlaneGrid = value; }
		}

		private double _laneDistance;

		/// <summary>
		/// Gets or sets the horizontal distance between adjacent lanes.
		/// </summary>
		[Category("Settings")]
		[Description("The spacing between adjacent lanes in the final layout.")]
		[DefaultValue(75.0)]
		public double LaneDistance
		{
			get { return _laneDistance; }
			set { _laneDistance = value; }
		}

		private double _nodeDistance;

		/// <summary>
		/// Gets or sets the vertical distance between adjacent nodes in each lane.
		/// </summary>
		[Category("Settings")]
		[Description("The spacing between adjacent nodes within a lane in the final layout.")]
		[DefaultValue(92.0)]
		public double NodeDistance
		{
			get { return _nodeDistance; }
			set { _nodeDistance = value; }
		}

		private bool _collapseEmptyLanes;

		/// <summary>
		/// Gets or sets whether to collapse completely the lanes which do not
		/// contain a node.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether lanes without associated nodes will shrink to zero size.")]
		[DefaultValue(false)]
		public bool CollapseEmptyLanes
		{
			get { return _collapseEmptyLanes; }
			set { _collapseEmptyLanes = value; }
		}

		private bool _compactNodes;

		/// <summary>
		/// Gets or sets whether to compact the nodes within individual lanes.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the nodes within individual lanes are compacted.")]
		[DefaultValue(true)]
		public bool CompactNodes
		{
			get { return _compactNodes; }
			set { _compactNodes = value; }
		}

		private bool _keepLaneSizes;

		/// <summary>
		/// Gets or sets whether to attempt to preserve the original sizes of the
		/// lanes in the supplied grid.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the layout will attempt to preserve the original sizes of the lanes in the supplied grid.")]
		[DefaultValue(false)]
		public bool KeepLaneSizes
		{
			get { return _keepLaneSizes; }
			set { _keepLaneSizes = value; }
		}

		private bool _customSortOrder;

		public bool CustomSortOrder
		{
			get { return _customSortOrder; }
			set { _customSortOrder = value; }
		}
	}


	/// <summary>
	/// Adapts a lanes Grid to ISwimlaneGrid. With a null grid, setters do nothing and getters
	/// return 0.
	/// </summary>
	public class LaneGrid : ISwimlaneGrid
	{
		private IxvoTran.Diagramming.Lanes.Grid grid;

		public LaneGrid(IxvoTran.Diagramming.Lanes.Grid grid)
		{
			this.grid = grid;
		}

		public void SetRowCount(int value)
		{
			if (this.grid != null)
				this.grid.RowCount = value;
		}

		public void SetColumnCount(int value)
		{
			if (this.grid != null)
				this.grid.ColumnCount = value;
		}

		public int GetRowCount()
		{
			if (this.grid != null)
				return grid.RowCount;
			else
				return 0;
		}

		public int GetColumnCount()
		{
			if (this.grid != null)
				return grid.ColumnCount;
			else 
				return 0;
		}

		/// <summary>
		/// Index must be a valid row header index, because no bounds check is made here.
		/// </summary>
		public void SetRowHeight(int index, double value)
		{
			if (this.grid != null)
				this.grid.RowHeaders[index].Height = value;
		}

		public void SetColumnWidth(int index, double value)
		{
			if (this.grid != null)
				this.grid.ColumnHeaders[index].Width = value;
		}

		public double GetRowHeight(int index)
		{
			if (this.grid != null)
				return this.grid.RowHeaders[index].Height;
			else 
				return 0;
		}

		public double GetColumnWidth(int index)
		{
			if (this.grid != null)
				return this.grid.ColumnHeaders[index].Width;
			else
				return 0;
		}

		/// <summary>
		/// The value passed in includes the row header, so the header's width is subtracted before
		/// it is stored as LeftMargin. For example, 100 with a 30-wide header stores 70.
		/// </summary>
		public void SetLeftMargin(double value)
		{
			if (this.grid != null)
				this.grid.LeftMargin = value - this.grid.GetRowHeaderBounds().Width;
		}

		/// <summary>
		/// The column header's height is subtracted in the same way before the value is stored as
		/// TopMargin.
		/// </summary>
		public void SetTopMargin(double value)
		{
			if (this.grid != null)
				this.grid.TopMargin = value - this.grid.GetColumnHeaderBounds().Height;
		}
	}


	/// <summary>
	/// Forwards every call to the wrapped diagram-side grid, so the layout engine can work with it
	/// through its own interface.
	/// </summary>
	class SwimlaneGridAdapter : IxvoTran.Layout.ISwimlaneGrid
	{

		ISwimlaneGrid fcgrid;

		public SwimlaneGridAdapter(ISwimlaneGrid grid)
		{
			this.fcgrid = grid;
		}

		public void SetRowCount(int value)
		{
			this.fcgrid.SetRowCount(value);
		}

		public void SetColumnCount(int value)
		{
			this.fcgrid.SetColumnCount(value);
		}

		public int GetRowCount()
		{
			return this.fcgrid.GetRowCount();
		}

		public int GetColumnCount()
		{
			return this.fcgrid.GetColumnCount();
		}

		public void SetRowHeight(int index, double value)
		{
			this.fcgrid.SetRowHeight(index, value);
		}

		public void SetColumnWidth(int index, double value)
		{
			this.fcgrid.SetColumnWidth(index, value);
		}

		public double GetRowHeight(int index)
		{
			return this.fcgrid.GetRowHeight(index);
		}

		public double GetColumnWidth(int index)
		{
			return this.fcgrid.GetColumnWidth(index);
		}

		public void SetLeftMargin(double value)
		{
			this.fcgrid.SetLeftMargin(value);
		}

		public void SetTopMargin(double value)
		{
			this.fcgrid.SetTopMargin(value);
		}

	}

}
