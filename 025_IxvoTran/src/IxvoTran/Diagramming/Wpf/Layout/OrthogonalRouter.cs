extern alias common;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	[ComVisible(true)]
	[Description("Implements an orthogonal link routing algorithm.")]
	public class OrthogonalRouter : IxvoTran.Diagramming.Wpf.Layout.Layout
	{
		#region Constructor

		/// <summary>
		/// Initializes new instance of the OrthogonalRouter class.
		/// </summary>
		public OrthogonalRouter()
		{
			// These defaults must match the DefaultValue attributes on the properties.
			this.gridSizeValue = 96;
			this.bendDistanceValue = 0;

			// baseLayoutValue is assigned only here, so ApplyLayout always sees Custom.
			this.baseLayoutValue = IxvoTran.Layout.BaseLayout.Custom;

			this.reorderValue = true;
			this.graphOrientationValue = Orientation.Vertical;
			this.graphDirectionValue = Direction.Straight;
			this.layerDistanceValue = 96;
			this.nodeDistanceValue = 96;
			this.putEndPointsAtNodeBordersValue = false;
			this.startOrientationValue = IxvoTran.Diagramming.Wpf.Orientation.Auto;
			this.endOrientationValue = IxvoTran.Diagramming.Wpf.Orientation.Auto;
		}
		#endregion

		#region LayoutIntegration

		internal override
		LayoutGroup CreateLayoutGraph(
			Diagram diagram, IEnumerable vertices)
		{
			// Data-bound diagrams get the data-bound group type, and other diagrams get a plain
			// LayoutGroup with the same flags.
			DataBoundDiagram db = diagram as DataBoundDiagram;
			if (db != null)
				return new DataBoundLayoutGroup(db, vertices, true, false, false);
			else return new LayoutGroup(diagram, vertices, true, false, false);
		}

		internal override bool ApplyLayout(Diagram diagram, IEnumerable selection,
			double startX, double startY)
		{
			AssertDiagram(diagram);

			// Create routing nodes for the selected objects
			LayoutGroup group = CreateLayoutGraph(diagram, selection);

			// clone to arrange the copy
			bool doReorganize = reorderValue && !(baseLayoutValue == IxvoTran.Layout.BaseLayout.Custom);
			// doReorganize is false while baseLayoutValue is Custom, whatever reorderValue holds.
			IDiagramDocument[] copies = Decompose(group, diagram, doReorganize, false);

			IxvoTran.Layout.OrthogonalRouter router = this.CreateRouter();
			IxvoTran.Layout.OrthogonalRouterInfo settings = this.RouterSettingsPrepare();

			CreateProgressCallback();

			// we need to pass all items to the internal nodes and links
			foreach (LayoutGroup copyGroup in copies)
			{
				AssignItemIds(copyGroup);
				AssignClusterInDegree(copyGroup);
			}

			foreach (LayoutGroup copyGroup in copies)
			{
				// LayoutLinkInfo.AnchorChanges is static state that is set only for Keep. It is
				// cleared at the end of each group, after Sync and label recalculation have
				// already run with it set.
				if (this.Anchoring == Diagramming.Wpf.Anchoring.Keep)
				{
					LayoutLinkInfo.AnchorChanges = true;
					router.Arrange(
						copyGroup, settings, this.baseLayoutValue, null, true);
				}
				else
				{
					router.Arrange(
						copyGroup, settings, this.baseLayoutValue, null, false);

					// Freed links are reset to single-segment polylines after the copy is
					// arranged.
					ResetLinkStyle(copyGroup);
				}

				// Sync writes the arranged copy back before labels are recalculated, so the
				// labels follow the committed positions.
				copyGroup.Sync();
				foreach (IDiagramLink copyLink in copyGroup.Links)
				{
					// adjust the label bounds according to the new link positions
					Layout.RecalculateLabels((AbstractFCLink)copyLink, true, true);
				}
				LayoutLinkInfo.AnchorChanges = false;
			}

			// The group is rebuilt from the selection so that the routing pass sees the positions
			// committed by the copies above.
			group = CreateLayoutGraph(diagram, selection);

			if (this.Anchoring == Diagramming.Wpf.Anchoring.Keep)
			{
				// adjustment of the links should not change the union bounds of the group
				Diagramming.Wpf.Anchoring previousAnchoring = diagram.RoutingOptions.Anchoring;
				diagram.RoutingOptions.Anchoring = Diagramming.Wpf.Anchoring.Ignore;
				router.RouteLinks(group, settings, this.baseLayoutValue, true, diagram.RoutingOptions, Layout.CompareRoutesKeepAnchors);
				// The previous anchoring is restored right after routing, so the diagram's own
				// setting is unchanged once routing returns.
				diagram.RoutingOptions.Anchoring = previousAnchoring;
			}
			else
			{
				router.RouteLinks(group, settings, this.baseLayoutValue, false, diagram.RoutingOptions, Layout.CompareRoutes);
				if (this.PutEndPointsAtNodeBorders)
				{
					// This goes over every link in the diagram, not only the selection, and skips
					// links marked IgnoreLayout.
					foreach (DiagramLink link in diagram.Links)
					{
						if (!link.IgnoreLayout)
							Layout.PlaceEndPointsAtNodeBorders(link);
					}
				}
			}

			group.Sync();
			foreach (IDiagramLink link in group.Links)
			{
				// adjust the label bounds according to the new link positions
				Layout.RecalculateLabels((AbstractFCLink)link, false, true);
			}

			AddRouteOnResumeOfGroups();

			EndLayout(diagram);

			return true;
		}

		/// <summary>
		/// The animation parameters are ignored, and links are arranged at once through
		/// ApplyLayout.
		/// </summary>
		internal override bool ApplyAnimatedLayout(Diagram diagram, IEnumerable selection, int duration, common::IxvoTran.Animations.AnimationType type, common::IxvoTran.Animations.EasingType easing, double startX, double startY)
		{
			return ApplyLayout(diagram, selection, startX, startY);
		}

		/// <summary>
		/// Nothing is awaited, so the whole arrangement runs synchronously on the calling thread
		/// and the returned task is already completed.
		/// </summary>
		async internal override Task<bool> ApplyLayoutAsync(Diagram diagram, IEnumerable selection, double startX = 0, double startY = 0)
		{
			return ApplyLayout(diagram, selection, startX, startY);
		}

		private IxvoTran.Layout.OrthogonalRouter CreateRouter()
		{
			return new IxvoTran.Layout.OrthogonalRouter();
		}

		private IxvoTran.Layout.OrthogonalRouterInfo RouterSettingsPrepare()
		{
			// Direction and Orientation are cast to DirectionKind and Orientation2 by numeric
			// value, so each pair of enums must keep the same underlying values.
			return new IxvoTran.Layout.OrthogonalRouterInfo()
				{
					GridSize = this.GridSize,
					BendDistance = this.BendDistance,
					Margins = this.Margins,
					NodeDistance = this.NodeDistance,
					LayerDistance = this.LayerDistance,
					GraphDirection = (DirectionKind)this.Direction,
					GraphOrientation = (Orientation2)this.Orientation,
					RandomSeed = this.RandomSeed,
					StartOrientation = this.startOrientationValue,
					EndOrientation = this.endOrientationValue
				};
		}

		/// <summary>
		/// Only links owned by a DiagramLink are touched. RebuildGeometry follows the shape and
		/// segment changes so that the drawn path matches them.
		/// </summary>
		void ResetLinkStyle(LayoutGroup group)
		{
			foreach (IDiagramLink l in group.Links)
			{
				// Modify user links only
				var gl = ((AbstractFCLink)l).Owner as DiagramLink;
				if (gl == null)
					continue;

				gl.Shape = LinkShape.Polyline;
				gl.SegmentCount = 1;
				gl.RebuildGeometry();
			}
		}

		#endregion

		
		#region Properties

		/// <summary>
		/// Gets the name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return ResourceStrings.GetString(7617); }
		}

		/// <summary>
		/// Gets the default value for the Margins property.
		/// </summary>
		/// <remarks>
		/// This value is expressed in diagram units.
		/// </remarks>
		protected internal override Size DefaultMarginValue
		{
			get
			{
				return new Size(10, 10); 
			}
		}

		#region Orthogonal Router properties

		/// <summary>
		/// Gets or sets how far from its adjacent node a link should bend.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets how far from its adjacent node a link should bend.")]
		[DefaultValue(typeof(double), "0")]
		public double BendDistance
		{
			get { return this.bendDistanceValue; }
			set { this.bendDistanceValue = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent grid points when BaseLayout is set to Grid.
		/// </summary>
		[Category("Settings")]
		[Description("The distance between adjacent grid points when BaseLayout is set to Grid.")]
		[DefaultValue(96d)]
		public double GridSize
		{
			get { return this.gridSizeValue; }
			set { this.gridSizeValue = value; }
		}

		/// <summary>
		/// Gets or sets the initial random number generator sequence.
		/// </summary>
		/// <value>
		/// The default seed is 0 (use new sequence at each layout calculation).
		/// </value>
		[Browsable(false)]
		[DefaultValue(0)]
		public int RandomSeed
		{
			get { return this.randomSeedValue; }
			set { this.randomSeedValue = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the arranged diagram when BaseLayout is set to Layered.
		/// </summary>
		[Category("Settings")]
		[Description("The orientation of the arranged diagram when BaseLayout is set to Layered.")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get { return this.graphOrientationValue; }
			set { this.graphOrientationValue = value; }
		}

		/// <summary>
		/// Gets or sets the direction of the arranged diagram when BaseLayout is set to Layered.
		/// </summary>
		[Category("Settings")]
		[Description("The direction of the arranged diagram when BaseLayout is set to Layered.")]
		[DefaultValue(typeof(Direction), "Straight")]
		public Direction Direction
		{
			get { return this.graphDirectionValue; }
			set { this.graphDirectionValue = value; }
		}

		/// <summary>
		/// Gets or sets the desired distance between layer axis lines.
		/// </summary>
		[Category("Settings")]
		[Description("The desired distance between layer axis lines.")]
		[DefaultValue(96d)]
		public double LayerDistance
		{
			get { return this.layerDistanceValue; }
			set { this.layerDistanceValue = value; }
		}

		/// <summary>
		/// Gets or sets the desired distance between adjacent nodes in a layer.
		/// </summary>
		[Category("Settings")]
		[Description("The desired distance between adjacent nodes in a layer.")]
		[DefaultValue(96d)]
		public double NodeDistance
		{
			get { return this.nodeDistanceValue; }
			set { this.nodeDistanceValue = value; }
		}

		/// <summary>
		/// Gets or sets whether the end points of a link will be placed at the
		/// outlines of the nodes connected by that link.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the end points of a link should be placed at the outlines of the nodes connected by that link.")]
		[DefaultValue(false)]
		public bool PutEndPointsAtNodeBorders
		{
			get { return this.putEndPointsAtNodeBordersValue; }
			set { this.putEndPointsAtNodeBordersValue = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the first segment in a route.
		/// </summary>
		[Description("Specifies the orientation of the first segment in a route.")]
		[DefaultValue(typeof(IxvoTran.Diagramming.Wpf.Orientation), "Auto")]
		public IxvoTran.Diagramming.Wpf.Orientation StartOrientation
		{
			get { return this.startOrientationValue; }
			set { this.startOrientationValue = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the last segment in a route.
		/// </summary>
		[Description("Specifies the orientation of the last segment in a route.")]
		[DefaultValue(typeof(IxvoTran.Diagramming.Wpf.Orientation), "Auto")]
		public IxvoTran.Diagramming.Wpf.Orientation EndOrientation
		{
			get { return this.endOrientationValue; }
			set { this.endOrientationValue = value; }
		}
		#endregion

		#endregion

		#region Fields

		private double gridSizeValue;
		private double bendDistanceValue;
		private int randomSeedValue;
		private IxvoTran.Layout.BaseLayout baseLayoutValue;
		private bool reorderValue;
		private Orientation graphOrientationValue;
		private Direction graphDirectionValue;
		private double layerDistanceValue;
		private double nodeDistanceValue;
		private bool putEndPointsAtNodeBordersValue;
		private IxvoTran.Diagramming.Wpf.Orientation startOrientationValue;
		private IxvoTran.Diagramming.Wpf.Orientation endOrientationValue;
		#endregion
	}
}
