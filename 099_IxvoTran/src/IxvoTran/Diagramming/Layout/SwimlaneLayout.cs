using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/SwimlaneLayout.cs (the MAUI copy)
	// onto this platform's engine SwimlaneLayout2 / SwimlaneLayoutOptions and DeferredSwimlaneGrid
	// (root of 099).
	/// <summary>
	/// Arranges the nodes in lanes: each node in the lane its layout traits name
	/// (SwimlaneLayoutTraits.Lane), ordered along the lanes so that links point forward.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(SwimlaneLayout), "Layout.SwimlaneLayout")]
	[Description("Arranges the nodes of a diagram in swimlanes.")]
	public class SwimlaneLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the SwimlaneLayout class.
		/// </summary>
		public SwimlaneLayout()
		{
			direction = Direction.Straight;
			orientation = Orientation.Horizontal;
			laneDistance = 20;
			nodeDistance = 25;
			compactNodes = true;
		}

		/// <summary>
		/// The whole graph is arranged at once (independent graphs share the lanes). Changes to
		/// the SwimlaneGrid are kept back until the layout is applied when it runs asynchronously.
		/// </summary>
		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			mergePathSegments(graph);
			mergePathSegmentsToSuccessor(graph);

			pendingGrid = swimlaneGrid != null ? new DeferredSwimlaneGrid(swimlaneGrid, useData) : null;

			SwimlaneLayoutOptions options = new SwimlaneLayoutOptions();
			options.Orientation = (RouteMode)orientation;
			options.Direction = (global::LinkStyle)direction;
			options.SwimlaneGrid = pendingGrid;
			options.Margins = Margins;
			options.LaneDistance = laneDistance;
			options.NodeDistance = nodeDistance;
			options.CollapseEmptyLanes = collapseEmptyLanes;
			options.CompactNodes = compactNodes;
			options.KeepLaneSizes = keepLaneSizes;
			options.CustomSortOrder = customSortOrder;
			new SwimlaneLayout2().ArrangeWithProgress(graph, new DiagramGraphFactory(diagram, false), options,
				getProgressCallback());

			return new IGraph[] { graph };
		}

		/// <summary>
		/// The nodes move to their lanes; the links are laid between them (keeping their ends)
		/// and routed by the diagram's router.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			if (pendingGrid != null)
				pendingGrid.RunPending();

			OffsetComponents(components, dx, dy);

			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null)
					{
						adjustLinkEnds(link, true, true);
						link.UpdateFromPoints();
						link.Route();
					}
				}
			}

			emptyProviders();
			UpdateLinks(diagram);
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Swimlane"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets whether the nodes follow each other in the links' direction or against it.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(Direction), "Straight")]
		public Direction Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Gets or sets whether the lanes are horizontal (rows) or vertical (columns).
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(Orientation), "Horizontal")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets the grid the lanes' count and sizes are read from and written to.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public ISwimlaneGrid SwimlaneGrid
		{
			get { return swimlaneGrid; }
			set { swimlaneGrid = value; }
		}

		/// <summary>
		/// Gets or sets the distance between nodes and their lane's borders.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(20f)]
		public float LaneDistance
		{
			get { return laneDistance; }
			set { laneDistance = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent nodes of a lane.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(25f)]
		public float NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets whether lanes without nodes get no space.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool CollapseEmptyLanes
		{
			get { return collapseEmptyLanes; }
			set { collapseEmptyLanes = value; }
		}

		/// <summary>
		/// Gets or sets whether the nodes are moved close together along the lanes.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool CompactNodes
		{
			get { return compactNodes; }
			set { compactNodes = value; }
		}

		/// <summary>
		/// Gets or sets whether the lanes keep the sizes the SwimlaneGrid gives them.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool KeepLaneSizes
		{
			get { return keepLaneSizes; }
			set { keepLaneSizes = value; }
		}

		/// <summary>
		/// Gets or sets whether the nodes of a lane are ordered by their layout traits
		/// (SwimlaneLayoutTraits.SortOrder).
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool CustomSortOrder
		{
			get { return customSortOrder; }
			set { customSortOrder = value; }
		}

		private Direction direction;
		private Orientation orientation;
		private ISwimlaneGrid swimlaneGrid;
		private float laneDistance;
		private float nodeDistance;
		private bool collapseEmptyLanes;
		private bool compactNodes;
		private bool keepLaneSizes;
		private bool customSortOrder;
		private DeferredSwimlaneGrid pendingGrid;
	}
}
