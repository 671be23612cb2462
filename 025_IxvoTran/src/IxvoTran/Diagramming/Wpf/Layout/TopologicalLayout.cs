/*
 * Adapts a topological ordering engine from IxvoTran.Layout to WPF diagrams. CreateLayoutGraph
 * wraps the nodes in a layout group. RunLayout splits that group into subgraphs when SplitGraph is
 * set and arranges each one with a new engine configured from this object's settings, either
 * sequentially or in parallel. The apply methods write positions back and draw links as
 * single-segment Bezier curves. The animated variant defers link reshaping and the final
 * AddRouteOnResumeOfGroups and EndLayout calls until the groups' animations complete.
 */
extern alias common;
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using common::IxvoTran.Animations;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	using Animation = common::IxvoTran.Animations.Animation;
	/// <summary>
	/// Implements a topological ordering.
	/// </summary>
	[ComVisibleAttribute(true)]
	[DescriptionAttribute("Implements a topological ordering.")]
	public class TopologicalLayout : Layout
	{
		#region Topological Layout - instance construction
		///  <include file='doc.xml' path='doc/methods[@name="ctor"]/*' />
		public TopologicalLayout()
		{
			// Separate graphs are placed vertically by default here; the redeclared property below
			// carries the matching DefaultValue.
			MultipleGraphsPlacement = MultipleGraphsPlacement.Vertical;
		}
		#endregion

		#region Topological Layout - methods overriding IxvoTran.Diagramming.Wpf.Layout
		/// <summary>
		/// Built the same way as in the flowchart layout, except that the last argument is always
		/// true here rather than taken from a setting.
		/// </summary>
		internal override LayoutGroup CreateLayoutGraph(Diagram diagram, System.Collections.IEnumerable nodes)
		{
			DataBoundDiagram dataDiagram = diagram as DataBoundDiagram;
			if (dataDiagram != null)
				return new DataBoundLayoutGroup(dataDiagram, nodes, KeepGroupLayout, false, true, true, true);
			else
				return new LayoutGroup(diagram, nodes, KeepGroupLayout, false, true, true, true);
		}

		internal override IDiagramDocument[] RunLayout(Diagram diagram, LayoutGroup node, bool countOnly)
		{
			// Ids and cluster in-degrees are assigned to every piece before arranging starts.
			IDiagramDocument[] graphs = Decompose(node, diagram, splitGraph, false);

			foreach (LayoutGroup g in graphs)
			{
				AssignItemIds(g);
				AssignClusterInDegree(g);
			}

			// Each parallel worker builds its own engine and settings, while the sequential branch
			// reuses one pair for all graphs. Worker exceptions reach the caller as an
			// AggregateException.
			if (EnableParallelism && graphs.Length > 1)
			{
				try
				{
					Parallel.ForEach(
						graphs.Cast<LayoutGroup>(),
						new ParallelOptions()
						{
							MaxDegreeOfParallelism = MaxDegreeOfParallelism
						},
						(g) =>
						{
							IxvoTran.Layout.TopologicalLayout gl = CreateGraphLayout();
							TopologicalLayoutInfo arr = CreateArrangement();
							gl.Arrange(g, arr);
						});
				}
				catch (AggregateException)
				{
					throw;
				}
			}
			else
			{
				IxvoTran.Layout.TopologicalLayout gl = CreateGraphLayout();
				TopologicalLayoutInfo arr = CreateArrangement();
				foreach (LayoutGroup g in graphs)
					gl.Arrange(g, arr);
			}

			// Groups are organized, and item layout data cleared, only after every graph is
			// arranged.
			foreach (LayoutGroup g in graphs)
				OrganizeGroup(g, true);

			ClearItemLayouts();

			return graphs;
		}

		internal override void ApplyLayout(Diagram diagram, LayoutGroup graph, IDiagramDocument[] graphs, double offsetX, double offsetY)
		{
			// Iterates all links of the diagram, not only those in the laid-out groups. Any link
			// without IgnoreLayout becomes a single-segment Bezier with auto-routing off before
			// the groups are synced.
			foreach (DiagramLink link in diagram.Links)
				if (!link.IgnoreLayout)
				{
					link.AutoRoute = false;
					link.Shape = LinkShape.Bezier;
					link.SegmentCount = 1;
				}

			foreach (LayoutGroup g in graphs)
			{
				g.Offset = new Point(offsetX, offsetY);
				g.Sync();
			}

			AddRouteOnResumeOfGroups();
			EndLayout(diagram);
		}
		#endregion

		#region Topological Layout - private methods
		private IxvoTran.Layout.TopologicalLayout CreateGraphLayout()
		{
			return new IxvoTran.Layout.TopologicalLayout();
		}

		/// <summary>
		/// Casts Orientation and Direction to the engine's Orientation2 and DirectionKind by
		/// numeric value, so those enums must stay aligned.
		/// </summary>
		private TopologicalLayoutInfo CreateArrangement()
		{
			return new TopologicalLayoutInfo()
			{
				Orientation = (Orientation2)this.Orientation,
				Direction = (DirectionKind)this.Direction,
				Margins = this.Margins,
				NodeDistance = this.NodeDistance,
				BendAdjacentLinks = this.BendAdjacentLinks
			};
		}
		#endregion

		#region Topological Layout - public features
		#region Topological Layout - Topological Layout - MultipleGraphsPlacement

		/// <summary>
		/// Gets or sets the MultipleGraphsPlacement.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Indicates how multiple independent graphs in the diagram should be positioned relatively to each other.")]
		[DefaultValueAttribute(typeof(MultipleGraphsPlacement), "Vertical")]
		public new MultipleGraphsPlacement MultipleGraphsPlacement
		{
			// Redeclared with new so it can carry a Vertical default attribute; the value is still
			// stored in the base property.
			get { return base.MultipleGraphsPlacement; }
			set { base.MultipleGraphsPlacement = value; }
		}
		#endregion 

		#region Topological Layout - Topological Layout - Name
		/// <summary>
		/// Gets the Name.
		/// </summary>
		public override string Name
		{
			get { return ResourceStrings.GetString(8851); }
		}
		#endregion 

		#region Topological Layout - Topological Layout - DefaultMarginValue
		/// <summary>
		/// Gets the DefaultMarginValue.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}
		#endregion 

		#region Topological Layout - Topological Layout - SplitGraph
		/// <summary>
		/// Specifies whether distinct graphs should be laid out independently from each other.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Specifies whether unconnected subgraphs should be laid out independently from each other.")]
		[DefaultValueAttribute(true)]
		public bool SplitGraph
		{
			get { return splitGraph; }
			set { splitGraph = value; }
		}
		#endregion 

		#region Topological Layout - Topological Layout - Orientation
		/// <summary>
		/// Determintes the orientation of the layout.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The orientation of the layout.")]
		[DefaultValueAttribute(typeof(Orientation), "Horizontal")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}
		#endregion 

		#region Topological Layout - Topological Layout - Direction
		/// <summary>
		/// Determintes the direction of the layout.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The direction of the layout.")]
		[DefaultValueAttribute(typeof(Direction), "Straight")]
		public Direction Direction
		{
			get { return direction; }
			set { direction = value; }
		}
		#endregion 

		#region Topological Layout - Topological Layout - NodeDistance
		/// <summary>
		/// Determintes the distance between adjacent nodes in the diagram.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The distance between adjacent nodes in the diagram.")]
		[DefaultValueAttribute(75.0)]
		public double NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}
		#endregion 

		/// <summary>
		/// Determines whether to bend the links connecting adjacent grid entries.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Whether to bend links connecting adjacent nodes or draw them as straight lines.")]
		[DefaultValueAttribute(false)]
		public bool BendAdjacentLinks
		{
			get { return bendAdjacentLinks; }
			set { bendAdjacentLinks = value; }
		}
		#endregion

		#region Topological Layout - fields
		/// <summary>
		/// Holds the enum's default value until it is set.
		/// </summary>
		private Direction direction;
		private bool bendAdjacentLinks;
		private bool splitGraph = true;
		private Orientation orientation = Orientation.Horizontal;
		private double nodeDistance = 75;
		#endregion

		#region Topological Layout - animation
		/// <summary>
		/// State shared by the completion handlers: the diagram, the offsets and the number of
		/// groups still animating.
		/// </summary>
		private class TopologicalLayoutState
		{
			public Diagram diagram;
			public double offsetX;
			public double offsetY;
			public int pendingCount;
			public TopologicalLayout layout;
		}

		/// <summary>
		/// Unlike ApplyLayout, this changes link shapes only after a group's animations finish, and
		/// each finishing group reshapes every link in the diagram again. The layout is ended when
		/// the last group finishes.
		/// </summary>
		internal override void ApplyLayoutWithAnimation(Diagram diagram, LayoutGroup graph, IDiagramDocument[] graphs, AnimationOptions options, double offsetX, double offsetY)
		{
			TopologicalLayoutState animator = new TopologicalLayoutState();
			animator.diagram = diagram;
			animator.offsetX = offsetX;
			animator.offsetY = offsetY;
			animator.layout = this;
			animator.pendingCount = graphs.Length;

			foreach (LayoutGroup g in graphs)
			{
				EventHandler OnComplete = null;

				List<Animation> animations =
					new List<Animation>();

				g.Offset = new Point(offsetX, offsetY);
				g.Sync(false, options, animations);

				// count is captured per group, so only the handler that sees the group's final
				// completion reshapes links and updates that group's links.
				int count = animations.Count;
				foreach (Animation anim in animations)
				{
					OnComplete = (s, ev) =>
					{
						if (--count == 0)
						{
							foreach (DiagramLink link in diagram.Links)
							{
								if (link.IgnoreLayout)
									continue;

								link.AutoRoute = false;
								link.Shape = LinkShape.Bezier;
								link.SegmentCount = 1;
							}

							foreach (IDiagramLink l in g.Links)
							{
								AbstractFCLink bl = l as AbstractFCLink;
								bl.Update(offsetX, offsetY);
							}

							if (--animator.pendingCount == 0)
							{
								this.AddRouteOnResumeOfGroups();
								this.EndLayout(diagram);
							}
						}
					};

					anim.AnimationComplete += OnComplete;
					anim.Start();
				}
			}
		}
		#endregion
	}
}
