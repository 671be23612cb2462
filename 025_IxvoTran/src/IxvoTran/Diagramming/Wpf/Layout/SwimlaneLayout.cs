extern alias common;
using System.Collections.Generic ;
using System.Windows ;
using System.ComponentModel ;
using System.Runtime.InteropServices ;
using common::IxvoTran.Animations ;
using IxvoTran.Diagramming.Wpf.Lanes;


namespace IxvoTran.Diagramming.Wpf.Layout
{
	using Animation = common::IxvoTran.Animations.Animation;
	/// <summary>
	/// Implements an algorithm which arranges nodes in lanes.
	/// </summary>
	[ComVisible ( true )]
	[Description("Implements an algorithm which arranges nodes in lanes.")]
	public class SwimlaneLayout : Layout
	{
		#region Fields
		private DeferredSwimlaneGrid laneGrid ;
		private Direction direction ;
		private Orientation orientation ;
		private ISwimlaneGrid swimlaneGrid ;
		private double laneDistance ;
		private double nodeDistance ;
		private bool collapseEmptyLanes ;
		private bool compactNodes ;
		private bool keepLaneSizes ;
		private bool customSortOrder ;
		#endregion

		/// <summary>
		/// Class constructor.
		/// </summary>
		public SwimlaneLayout ( )
		{
			direction = Direction.Straight ;
			orientation = Orientation.Horizontal ;
			laneDistance = 75 ;
			nodeDistance = 92 ;
			collapseEmptyLanes = false ;
			compactNodes = true ;
			keepLaneSizes = false ;
			customSortOrder = false ;
		}

		/// <summary>
		/// Arranges the whole group in a single pass. It always returns null, so ApplyLayout and
		/// ApplyLayoutWithAnimation work on the group and never on subgroups.
		/// </summary>
		internal override IDiagramDocument[] RunLayout ( Diagram diagram , LayoutGroup group , 
			bool forceIncremental )
		{
			var lagme = CreateAlgorithm ( ) ;
			var algorithmParameters = CreateAlgorithmParameters ( 
				diagram , forceIncremental ) ;
			var context = new FCGraphBuilder ( diagram, false ) ;
			var args = this.CreateProgressCallback ( ) ;

			// Both preparation steps run before Arrange, so the engine works on the group as they
			// leave it.
			this.AssignItemIds( group ) ;
			this.AssignClusterInDegree( group ) ;

			lagme.Arrange ( group , context , algorithmParameters , args ) ;

			return null ;
		}

		internal override void ApplyLayout ( Diagram diagram , LayoutGroup group , 
			IDiagramDocument[] subgroups , 
			double groupOffsetX , double groupOffsetY )
		{
			// The offset is assigned before ApplyLayout so that ApplyLayout can use it when
			// positioning the group.
			group.Offset = new Point ( 
				groupOffsetX, 
				groupOffsetY );

			group.Sync ( );

			PostProcessLayout ( diagram , group);
		}

		/// <summary>
		/// Runs after the positions are applied. Links whose owner is not a DiagramLink are
		/// skipped. The steps run in this order: anchor points, full rerouting, vertex offsets,
		/// then restoring state.
		/// </summary>
		private void PostProcessLayout ( Diagram diagram , LayoutGroup group)
		{
			foreach ( AbstractFCLink link in group.Links )
			{
				var diagramLink = link.Owner as DiagramLink;
				if (diagramLink == null)
					continue;

				this.CheckForLinkAnchors ( diagramLink, true, true ) ;
				diagramLink.UpdateFromPoints ( ) ;
			}

			// The diagram's anchoring is swapped only for this routing pass and is then put back.
			// Later routing therefore uses the diagram's own setting again.
			var cachedAnchoring = diagram.RoutingOptions.Anchoring;
			diagram.RoutingOptions.Anchoring = this.Anchoring;
			diagram.RouteAllLinks();
			diagram.RoutingOptions.Anchoring = cachedAnchoring;

			this.AddRouteOnResumeOfGroups();
			this.EndLayout(diagram);
		}

		/// <summary>
		/// Post-processing runs once, from the completion handler of whichever animation finishes
		/// last. If Sync adds no animations, no handler is attached and that step
		/// does not run here.
		/// </summary>
		internal override void ApplyLayoutWithAnimation ( Diagram diagram , LayoutGroup group , 
			IDiagramDocument[] subgroups , 
			AnimationOptions animationOptions , 
			double groupOffsetX , 
			double groupOffsetY )
		{
			group.Offset = new Point (  
				groupOffsetX, 
				groupOffsetY );

			List<Animation> animations = 
				new List < Animation > ( );

			group.Sync ( false , animationOptions , animations ) ;
			// The closure captures this counter. Each completion decrements it, and only the
			// handler that brings it to zero applies the link points and post-processes.
			int pendingAnimations = animations.Count;
			System.EventHandler onComplete = delegate
			{
				if ( --pendingAnimations == 0 )
				{
					foreach ( AbstractFCLink link in group.Links )
						link.Update ( 
							groupOffsetX , 
							groupOffsetY ) ;
					this.PostProcessLayout(diagram, group);
				}
			} ;

			foreach ( Animation a in animations )
			{
				a.AnimationComplete += onComplete ;
				// Each animation starts only after its handler is attached, so no completion can
				// go unnoticed.
				a .Start ( ) ;
			}

			if ( animations.Count == 0 )
			{
				pendingAnimations = 1 ;
				onComplete ( null , System.EventArgs.Empty ) ;
			}
		}

		private IxvoTran.Layout.SwimlaneLayout CreateAlgorithm ( )
		{
			return new IxvoTran.Layout.SwimlaneLayout ( ) ;
		}

		/// <summary>
		/// The lane grid is always wrapped in a DeferredSwimlaneGrid together with
		/// forceIncremental. When no SwimlaneGrid is assigned, the diagram's LaneGrid is adapted
		/// through LaneGrid. Each call replaces the laneGrid field.
		/// </summary>
		private IxvoTran.Layout.SwimlaneLayoutInfo CreateAlgorithmParameters ( Diagram diagram, bool forceIncremental )
		{
			// These are casts by numeric value, so Orientation and Orientation2, and Direction and
			// DirectionKind, must keep matching member values.
			var swimlaneGrid = new IxvoTran.Layout.SwimlaneLayoutInfo()
			{
				Orientation = (Orientation2)this.Orientation,
				Direction = (DirectionKind)this.Direction
			};

			if (SwimlaneGrid != null)
			{
				laneGrid = new DeferredSwimlaneGrid(SwimlaneGrid, forceIncremental );
				swimlaneGrid.SwimlaneGrid = laneGrid;
			}
			else
			{
				laneGrid = new DeferredSwimlaneGrid(new LaneGrid(diagram.LaneGrid), forceIncremental);
				swimlaneGrid.SwimlaneGrid = laneGrid;
			}
			swimlaneGrid.LaneDistance = LaneDistance;
			swimlaneGrid.NodeDistance = NodeDistance;
			swimlaneGrid.Margins = Margins;
			swimlaneGrid.CollapseEmptyLanes = CollapseEmptyLanes;
			swimlaneGrid.CompactNodes = CompactNodes;
			swimlaneGrid.KeepLaneSizes = KeepLaneSizes;
			swimlaneGrid.CustomSortOrder = CustomSortOrder;

			return swimlaneGrid;
		}

		#region Properties

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return ResourceStrings.GetString ( 7740 ) ; }
		}

		/// <summary>
		/// Gets the value of the Margins property, used if none is assigned by the user.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size ( 20 , 20 ) ; }
		}

		/// <summary>
		/// The direction of the layout.
		/// </summary>
		[Category ( "Settings" )]
		[Description ( "The direction of the layout." )]
		[DefaultValue ( typeof ( Direction ) , "Straight" )]
		public Direction Direction
		{
			get { return direction ; }
			set { direction = value ; }
		}

		/// <summary>
		/// The orientation of the layout.
		/// </summary>
		[Category ( "Settings" )]
		[Description ( "The orientation of the layout." )]
		[DefaultValue ( typeof ( Orientation ) , "Horizontal" )]
		public Orientation Orientation
		{
			get { return orientation ; }
			set { orientation = value ; }
		}

		/// <summary>
		/// The swimlane arrangement in the supplied layout.
		/// </summary>
		[Browsable ( false )]
		public ISwimlaneGrid SwimlaneGrid
		{
			get { return swimlaneGrid ; }
			set { swimlaneGrid = value ; }
		}

		/// <summary>
		/// The spacing between adjacent lanes in the final layout.
		/// </summary>
		[Category ( "Settings" )]
		[Description ( "The spacing between adjacent lanes in the final layout." )]
		[DefaultValue ( 75.0 )]
		public double LaneDistance
		{
			get { return laneDistance ; }
			set { laneDistance = value ; }
		}

		/// <summary>
		/// The spacing between adjacent nodes within a lane in the final layout.
		/// </summary>
		[Category ( "Settings" )]
		[Description ( "The spacing between adjacent nodes within a lane in the final layout." )]
		[DefaultValue ( 92.0 )]
		public double NodeDistance
		{
			get { return nodeDistance ; }
			set { nodeDistance = value ; }
		}

		/// <summary>
		/// Specifies whether lanes without associated nodes will shrink to zero size.
		/// </summary>
		[Category ( "Settings" )]
		[Description ( "Specifies whether lanes without associated nodes will shrink to zero size." )]
		[DefaultValue ( false )]
		public bool CollapseEmptyLanes
		{
			get { return collapseEmptyLanes ; }
			set { collapseEmptyLanes = value ; }
		}

		/// <summary>
		/// Specifies whether the nodes within individual lanes are compacted.
		/// </summary>
		[Category ( "Settings" )]
		[Description ( "Specifies whether the nodes within individual lanes are compacted." )] 
		[DefaultValue ( true )]
		public bool CompactNodes
		{
			get { return compactNodes ; }
			set { compactNodes = value ; }
		}

        /// <summary>
        /// Specifies whether the layout will attempt to preserve the original sizes of the
        /// lanes in the supplied grid.
        /// </summary>
		[Category("Settings")]
		[Description("Specifies whether the layout will attempt to preserve the original sizes of the lanes in the supplied grid.")] 
		[DefaultValue(false)]
        public bool KeepLaneSizes
        {
            get { return keepLaneSizes; }
            set { keepLaneSizes = value; }
        }

		/// <summary>
		/// Specifies whether the layout will rearrange the lanes order according to the user specified order of nodes.
		/// </summary>
		public bool CustomSortOrder
		{
		  get { return customSortOrder; }
		  set { customSortOrder = value; }
		}

		#endregion       
	}

	/// <summary>
	/// Adapts a Grid to ISwimlaneGrid. Every member tolerates a null grid: setters do nothing,
	/// counts return 0, and sizes return 0.0.
	/// </summary>
	public class LaneGrid: ISwimlaneGrid 
    {

		private Grid grid;

		public LaneGrid(Grid grid)
		{
			this.grid = grid;
		}

		public void SetRowCount(int value)
		{
			if(grid != null) grid.RowCount = value;
		}

		public void SetColumnCount(int value)
		{
			if (grid != null) grid.ColumnCount = value;
		}

		public int GetRowCount()
		{
			if (grid != null) return grid.RowCount;
            return 0;
		}

		public int GetColumnCount()
		{
            if (grid != null) return grid.ColumnCount;
            return 0;
		}

		/// <summary>
		/// The index is not checked here; it goes straight to the header collection, so it must lie
		/// within the current row count.
		/// </summary>
		public void SetRowHeight(int index, double value)
		{
			if (grid != null) 
				grid.RowHeaders[index].Height = value;
		}

		public void SetColumnWidth(int index, double value)
		{
			if (grid != null) grid.ColumnHeaders[index].Width =value;
		}

		public double GetRowHeight(int index)
		{
			if (grid != null) return grid.RowHeaders[index].Height;
			return default;
		}

		public double GetColumnWidth(int index)
		{
			if (grid != null) return grid.ColumnHeaders[index].Width;
			return default;
		}

		/// <summary>
		/// The value given includes the row header width, and the grid's margin excludes it. For
		/// example, a value of 50 with a header 30 wide gives LeftMargin 20.
		/// </summary>
		public void SetLeftMargin(double value)
		{
			if (grid != null)
				grid.TopLeft = new Point(value - grid.RowHeadersWidth, grid.TopLeft.Y);
		}

		/// <summary>
		/// This mirrors SetLeftMargin, but subtracts the column header height from the top margin.
		/// </summary>
		public void SetTopMargin(double value)
        {
            if (grid != null)
				grid.TopLeft = new Point(grid.TopLeft.X, value - grid.ColumnHeadersHeight);
        }
    }
}
