/*
 * Lays out a diagram by splitting its graph into parts and running a different layout on each kind
 * of part. ArrangeCore wraps the items in a DiagramLayout, splits it with SortGraphs and hands
 * each part to a PartitionLayoutEngine. The engine is driven by settings whose stage delegates
 * call back into the Apply* helpers, which run the master, tree, fractal, general or custom layout
 * on the diagram items of a piece. The parts are then aligned, placed, anchored at the requested
 * origin, and their link ends are rearranged. The helpers read the diagram field that an arrange
 * call sets first. ArrangeAnimatedCore runs ArrangeCore, rewinds the nodes and links, and animates
 * them to their final places, while ArrangeCoreAsync repeats ArrangeCore but awaits the engine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Maui.Graphics;
using System.Linq;
using IxvoTran.Animations;
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using System.Threading.Tasks;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Arranges a graph by applying different layout algorithms to its subgraphs.
	/// </summary>
	public class CompositeLayout : Layout
	{
		/// <summary>
		/// Set at the start of every arrange call and read by the stage callbacks when they run
		/// nested layouts, so it must be assigned before the engine is invoked.
		/// </summary>
		Diagram diagram;
		PartitionMethod partitionMethod;
		int desiredSubgraphSize;
		double tolerance;
		bool emphasizeTrees;
		Layout masterLayout;
		Layout subtreeLayout;
		FractalLayout fractalLayout;
		Layout subgraphLayout;
		LayoutSubgraph customLayout;
		bool rotateSubgraphs;
		bool useAdditionalPartitioning;
		/// <summary>
		/// When animateLayout is true and animationOptions is non-null, every stage callback uses
		/// ArrangeAnimatedCore with these options and animationPosition as the origin; otherwise it
		/// uses plain ArrangeCore.
		/// </summary>
		bool animateLayout;
		AnimationOptions animationOptions;
		Point animationPosition;

		/// <summary>
		/// Builds the layout wrapper over the given items, honouring KeepGroupLayout. It is used
		/// for the real layout pass and for the before and after snapshots taken in
		/// ArrangeAnimatedCore.
		/// </summary>
		internal override DiagramLayout CreateGraphContext(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramLayout(diagram, items, KeepGroupLayout, true, true, true, true);
		}

		public CompositeLayout()
			: base()
		{
			// Master layout: annealing with link-crossing cost 0 and exact link lengths.
			var annealLayout = new AnnealLayout();
			annealLayout.ApproximateLinkLength = false;
			annealLayout.CrossingLinksCost = 0;

			// Tree parts get a radial tree that ignores link direction.
			var treeLayout = new TreeLayout();
			treeLayout.Type = TreeLayoutType.Radial;
			treeLayout.IgnoreLinkDirection = true;

			var fractalLayout = new FractalLayout();

			// General parts get a single circle (SplitGraph off, Radius 0).
			var circularLayout = new CircularLayout();
			circularLayout.SplitGraph = false;
			circularLayout.Radius = 0;

			partitionMethod = PartitionMethod.BiconnectedComponents;
			desiredSubgraphSize = 32;
			tolerance = 0.2;
			emphasizeTrees = true;
			masterLayout = annealLayout;
			subtreeLayout = treeLayout;
			this.fractalLayout = fractalLayout;
			subgraphLayout = circularLayout;
			// With no custom delegate, the Fallback stage returns false.
			customLayout = null;
			rotateSubgraphs = true;
			useAdditionalPartitioning = false;
			animateLayout = false;
			animationOptions = null;
		}

		/// <summary>
		/// Gets the name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return "Composite layout"; }
		}

		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		/// <summary>
		/// Gets or sets the method to use when finding partition within the source graph.
		/// </summary>
		[Category("Settings")]
		[Description("The method to use when finding partition within the source graph.")]
		[DefaultValue(typeof(PartitionMethod), "BiconnectedComponents")]
		public PartitionMethod PartitionMethod
		{
			get { return partitionMethod; }
			set { partitionMethod = value; }
		}

		bool bendLinks;

		/// <summary>
		/// Gets or sets whether the links in the trees from the additional partitioning pass
		/// will bend to avoid crossing leaves in the same tree.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the links in the trees from the additional partitioning pass will bend to avoid crossing leaves in the same tree.")]
		[DefaultValue(false)]
		public bool BendLinks
		{
			get { return bendLinks; }
			set { bendLinks = value; }
		}

		/// <summary>
		/// Gets or sets the preferred number of vertices in the partitions allocated by the layout.
		/// </summary>
		[Category("Settings")]
		[Description("The preferred number of vertices in the partitions allocated by the layout.")]
		[DefaultValue(32)]
		public int DesiredSubgraphSize
		{
			// Forwarded to the engine as PartitionSize on every arrange.
			get { return desiredSubgraphSize; }
			set { desiredSubgraphSize = value; }
		}

		/// <summary>
		/// Gets or sets a multiplier to be applied to the DesiredGraphSize.
		/// </summary>
		[Category("Settings")]
		[Description("A multiplier to be applied to the DesiredGraphSize.")]
		[DefaultValue(typeof(double), "0.2")]
		public double Tolerance
		{
			// Forwarded unchanged as the engine's Tolerance; defaults are a size of 32 and a
			// tolerance of 0.2.
			get { return tolerance; }
			set { tolerance = value; }
		}

		/// <summary>
		/// Gets or sets whether the cut-vertices of tree subgraphs are included
		/// to the corresponding trees.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the cut-vertices of tree subgraphs are included to the corresponding trees.")]
		[DefaultValue(true)]
		public bool EmphasizeTrees
		{
			// Forwarded to the engine as the settings' Enabled flag.
			get { return emphasizeTrees; }
			set { emphasizeTrees = value; }
		}

		/// <summary>
		/// Gets or sets the layout that should be applied globally to the graph.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Settings")]
		[Description("A layout that should be applied globally to the graph.")]
		public Layout MasterLayout
		{
			// Runs in the FirstStage callback; null makes that stage report false.
			get { return masterLayout; }
			set { masterLayout = value; }
		}

		/// <summary>
		/// Gets or sets the layout that should be applied to
		/// subgraphs representing trees.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Settings")]
		[Description("A layout that should be applied to subgraphs representing trees.")]
		public Layout SubtreeLayout
		{
			get { return subtreeLayout; }
			set { subtreeLayout = value; }
		}

		/// <summary>
		/// Gets or sets the layout that should be applied to
		/// general subgraphs.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Settings")]
		[Description("A layout that should be applied to general subgraphs.")]
		public Layout SubgraphLayout
		{
			get { return subgraphLayout; }
			set { subgraphLayout = value; }
		}

		/// <summary>
		/// Gets or sets a custom layout that should be applied to subgraphs.
		/// </summary>
		/// <value>A custom layout algorithm.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Settings")]
		[Description("A custom layout that should be applied to subgraphs.")]
		public LayoutSubgraph CustomLayout
		{
			get { return customLayout; }
			set { customLayout = value; }
		}

		/// <summary>
		/// Gets or sets whether subgraphs are rotated to minimize intersections with
		/// cross-partition links.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether subgraphs are rotated to minimize intersections with cross-partition links.")]
		[DefaultValue(true)]
		public bool RotateSubgraphs
		{
			// Forwarded to the engine as UseCompaction.
			get { return rotateSubgraphs; }
			set { rotateSubgraphs = value; }
		}

		List<DiagramNodeCollection> customPartition;

		/// <summary>
		/// Gets or sets the custom partition to use when PartitionMethod is set to
		/// Custom.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Settings")]
		[Description("The custom partition to use when PartitionMethod is set to Custom.")]
		public List<DiagramNodeCollection> CustomPartition
		{
			// Consulted only when PartitionMethod is Custom; a null value makes the engine
			// partition as usual.
			get { return customPartition; }
			set { customPartition = value; }
		}

		/// <summary>
		/// Gets or sets whether to use an additional partitioning pass on the result
		/// of the initial partitioning.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether to use an additional partitioning pass on the result of the initial partitioning.")]
		[DefaultValue(false)]
		public bool UseAdditionalPartitioning
		{
			// Forwarded to the engine as ShowProgress.
			get { return useAdditionalPartitioning; }
			set { useAdditionalPartitioning = value; }
		}

		internal override bool ArrangeCore(Diagram diagram,
			DiagramItemCollection items, double x, double y)
		{
			this.diagram = diagram;

			// Paired with EndArrange3 at the end of the method.
			BeginArrange2(diagram);

			DiagramLayout topGraph = CreateGraphContext(diagram, items);

			// Splits the complete graph into separately laid-out parts, each handled as a
			// DiagramLayout below.
			IDiagramModel[] partition = SortGraphs(
				topGraph/*the complete graph*/,
				diagram,
				true,
				false);

			// All parts gather their nodes and links before any of them is laid out.
			foreach (DiagramLayout subgraph in partition)
			{
				CollectNodes(subgraph);
				CollectLinks(subgraph);
			}

			var layoutApplier = CreateLayoutApplier();
			var profile = CreateProgressCallback();
			var settings = PartitioningSettings(diagram);

			// Evaluated once here; the async variant re-reads PartitionMethod on each part.
			var customLayout = PartitionMethod == PartitionMethod.Custom;

			foreach (DiagramLayout subgraph in partition)
			{
				if (customLayout &&
					CustomPartition != null)
				{
					// convert partition node collections
					// into internal layout node collections

					var collMap = new Dictionary<DiagramNode, LayoutElement>();
					foreach (LayoutElement collNode in subgraph.nodes)
						collMap.Add(collNode.SourceItem as DiagramNode, collNode);

					var internalPartition = new List<NodeCollection>();
					// One internal collection per custom collection, in the same order, holding
					// only nodes of this part. For example, with CustomPartition {A,B},{C}, a part
					// holding A and C gives [{A},{C}] and a part holding only B gives [{B},{}].
					foreach (var coll in CustomPartition)
					{
						var internalColl = new NodeCollection();
						foreach (DiagramNode node in coll)
						{
							LayoutElement collNode;
							if (collMap.TryGetValue(node, out collNode))
								internalColl.Append(collNode);
						}

						internalPartition.Add(internalColl);
					}

					// Lays out the part with the caller's partition instead of one computed from
					// the settings.
					layoutApplier.LayoutCore(
						subgraph, settings, internalPartition, profile);
				}
				else
				{
					// Lets the engine partition the part according to the settings.
					layoutApplier.Layout(subgraph, settings, profile);
				}
			}

			// Alignment runs only after every part has been laid out.
			foreach (DiagramLayout subgraph in partition)
				AlignGraph(subgraph, true);

			// Runs once over all parts, after alignment and before anchoring.
			ApplyMinimalAreaPlacement();

			foreach (DiagramLayout subgraph in partition)
			{
				// Every part gets the same requested origin before its positions are refreshed.
				subgraph.AnchorPoint = new Point(x, y);
				subgraph.RefreshPositions();
			}

			// Do some post-layout transformations on the control points of the links.
			// Also updates the geometry of the links which are controlled by the graph
			foreach (DiagramLayout subgraph in partition)
			{
				foreach (LayoutItemBase link in subgraph.layers)
				{
					// Flagged items keep their geometry.
					if (link.isFlagged)
						continue;

					DiagramLink dl = link.Item as DiagramLink;
					if (dl != null)
					{
						// Only items backed by a DiagramLink get their ends rearranged, and their
						// geometry is then rebuilt from the points.
						ArrangeLinkEnds(dl, true, false);
						dl.UpdateFromPoints();
					}
				}
			}

			ReportItemLayouts();

			EndArrange3(diagram);

			// Returns true in every case that does not throw.
			return true;
		}

		internal override bool ArrangeAnimatedCore(Diagram diagram,
			DiagramItemCollection items, int duration,
		   AnimationType type, EasingType easing, double x, double y)
		{
			Diagram target = diagram;
			// Keyed by diagram node so each node's start and end states can be paired.
			Dictionary<DiagramNode, NodeLayoutItem2> nodesBefore = new Dictionary<DiagramNode, NodeLayoutItem2>();
			Dictionary<DiagramNode, NodeLayoutItem2> nodesAfter = new Dictionary<DiagramNode, NodeLayoutItem2>();

			// Save starting positions
			DiagramLayout settingsBefore = CreateGraphContext(target, items);

			foreach (NodeLayoutItem2 node in settingsBefore.nodes)
				nodesBefore.Add(node.Node, node);
			// The flag is on only while ArrangeCore runs; completion is reported instead from
			// onComplete once the animations end.
			SuppressCompleteEvent = true;
			bool result = ArrangeCore(target, items, x, y);
			SuppressCompleteEvent = false;
			// A failed layout skips the rewind and animation and returns false.
			if (result)
			{
				// Save final positions
				DiagramLayout settingsAfter = CreateGraphContext(target, items);
				foreach (NodeLayoutItem2 node in settingsAfter.nodes)
					nodesAfter.Add(node.Node, node);

				// Move nodes back to their starting positions
				foreach (NodeLayoutItem2 internalNode in settingsBefore.nodes)
				{
					internalNode.Node.Bounds =
						new Rect(
							internalNode.Bounds.X, internalNode.Bounds.Y,
							internalNode.Bounds.Width, internalNode.Bounds.Height);
				}

				// Restore the starting link geometry.
				foreach (LinkLayoutItem2 link in settingsBefore.layers)
				{
					link.Link.ControlPoints.Clear();
					foreach (Point pt in link.Points)
						link.Link.ControlPoints.Add(new Point(pt.X, pt.Y));
					link.Link.UpdateFromPoints();
				}

				target.Invalidate();

				// Prepare animation parameters
				List<Animation> anims = new List<Animation>();
				foreach (NodeLayoutItem2 node in settingsAfter.nodes)
				{
					// The indexer throws if a node is present after layout but not before.
					NodeLayoutItem2 initial = nodesBefore[node.Node];
					NodeLayoutItem2 final = nodesAfter[node.Node];

					AnimationOptions options = new AnimationOptions();
					options.Duration = duration;
					options.AnimationType = type;
					options.EasingType = easing;
					options.FromValue = new Point(initial.Bounds.X, initial.Bounds.Y);
					options.ToValue = new Point(final.Bounds.X, final.Bounds.Y);

					// Only nodes whose top-left corner moved are animated; size is not
					// interpolated.
					if (options.FromValue != options.ToValue)
						anims.Add(new Animation(
						   (IAnimationItem)node.Node, options,
						   delegate(Animation anim, double progress)
						   {
							   Point start = (Point)anim.Options.FromValue;
							   Point end = (Point)anim.Options.ToValue;

							   // Linear interpolation of the top-left corner; for example, from
							   // (0,0) to (100,50) at progress 0.5 gives (50,25). Width and height
							   // are kept from the current bounds.
							   node.Node.Bounds = new Rect(
								   start.X + (end.X - start.X) * progress,
								   start.Y + (end.Y - start.Y) * progress,
								   node.Node.Bounds.Width, node.Node.Bounds.Height);
						   }));
				}

				// Counts the animations still running; the final link geometry is applied and
				// OnLayoutComplete is raised only when the last one finishes. If no node moved,
				// both steps run at once below.
				int endOfLayoutAnimation = anims.Count;
				EventHandler onComplete = delegate(object s, EventArgs args)
				{
					endOfLayoutAnimation--;
					if (endOfLayoutAnimation == 0)
					{
						foreach (LinkLayoutItem2 link in settingsAfter.layers)
						{
							link.Link.ControlPoints.Clear();
							foreach (Point pt in link.Points)
								link.Link.ControlPoints.Add(new Point(pt.X, pt.Y));
							link.Link.UpdateFromPoints();
						}

						target.Invalidate();
						OnLayoutComplete(EventArgs.Empty);
					}
				};
				foreach (Animation anim in anims)
				{
					anim.AnimationComplete += onComplete;
					anim.Start();
				}

				// With no animations the counter is set to 1, so the single direct call drops it
				// to 0 and runs the completion branch.
				if (anims.Count == 0)
				{
					endOfLayoutAnimation = 1;
					onComplete(null, EventArgs.Empty);
				}

				// Returns as soon as the animations start, not when they finish.
				return true;
			}

			return false;
		}

		/// <summary>
		/// Same steps as ArrangeCore, but each part's engine call is awaited, and the origin
		/// defaults to (0,0).
		/// </summary>
		internal override async Task<bool> ArrangeCoreAsync(Diagram diagram,
			DiagramItemCollection items, double x = 0, double y = 0)
		{
			this.diagram = diagram;

			BeginArrange2(diagram);

			DiagramLayout topGraph = CreateGraphContext(diagram, items);

			IDiagramModel[] partition = SortGraphs(
				topGraph/*the complete graph*/,
				diagram,
				true,
				false);

			foreach (DiagramLayout subgraph in partition)
			{
				CollectNodes(subgraph);
				CollectLinks(subgraph);
			}

			var layoutApplier = CreateLayoutApplier();
			var settings = PartitioningSettings(diagram);
			var profile = CreateProgressCallback();

			foreach (DiagramLayout subgraph in partition)
			{
				// Checked on each part rather than once before the loop.
				if (PartitionMethod == PartitionMethod.Custom &&
					CustomPartition != null)
				{
					// convert partition node collections
					// into internal layout node collections

					var collMap = new Dictionary<DiagramNode, LayoutElement>();
					// Add throws if a source item appears twice in the part or casts to null.
					foreach (LayoutElement collNode in subgraph.nodes)
						collMap.Add(collNode.SourceItem as DiagramNode, collNode);

					var internalPartition = new List<NodeCollection>();
					// Keeps one entry per custom collection, in order, even when none of its nodes
					// belong to this part.
					foreach (var coll in CustomPartition)
					{
						var internalColl = new NodeCollection();
						foreach (DiagramNode node in coll)
						{
							LayoutElement collNode;
							if (collMap.TryGetValue(node, out collNode))
								internalColl.Append(collNode);
						}

						internalPartition.Add(internalColl);
					}

					await layoutApplier.LayoutPartitionsAsync(
						subgraph, settings, internalPartition, profile);
				}
				else
				{
					await layoutApplier.LayoutAsync(
						subgraph, settings, profile);
				}
			}

			foreach (DiagramLayout subgraph in partition)
				AlignGraph(subgraph, true);

			ApplyMinimalAreaPlacement();

			foreach (DiagramLayout subgraph in partition)
			{
				subgraph.AnchorPoint = new Point(x, y);
				subgraph.RefreshPositions();
			}

			// Do some post-layout transformations on the control points of the links.
			// Also updates the geometry of the links which are controlled by the graph
			foreach (DiagramLayout subgraph in partition)
			{
				foreach (LayoutItemBase link in subgraph.layers)
				{
					if (link.isFlagged)
						continue;

					DiagramLink dl = link.Item as DiagramLink;
					if (dl != null)
					{
						ArrangeLinkEnds(dl, true, false);
						dl.UpdateFromPoints();
					}
				}
			}

			// Runs only after every awaited part layout and the link pass have finished.
			ReportItemLayouts();

			EndArrange3(diagram);

			return true;
		}

		#region Helpers

		/// <summary>
		/// A fresh engine for each arrange call.
		/// </summary>
		PartitionLayoutEngine CreateLayoutApplier()
		{
			return new PartitionLayoutEngine();
		}

		/// <summary>
		/// Built anew on each call, so property changes take effect on the next arrange. The stage
		/// delegates are bound to this instance's helpers, and Scale comes from the diagram's
		/// measure unit.
		/// </summary>
		PartitionLayoutSettings PartitioningSettings(Diagram diagram)
		{
			return new PartitionLayoutSettings
			{
				PartitionMethod = PartitionMethod,
				PartitionSize = DesiredSubgraphSize,
				Tolerance = Tolerance,
				Enabled = EmphasizeTrees,
				FirstStage = new LayoutPredicate(ApplyMasterLayout),
				SecondStage = new LayoutPredicate(ApplyTreeLayout),
				ThirdStage = new LayoutPredicate(ApplyFractalLayout),
				FinalStage = new LayoutPredicate(ApplySubgraphLayout),
				Strategy = new AsyncLayoutPredicate(ApplySubgraphLayoutAsync),
				Fallback = new LayoutPredicate(ApplyCustomLayout),
				UseCompaction = RotateSubgraphs,
				ShowProgress = UseAdditionalPartitioning,
				Scale = Constants.GetPixel(diagram.MeasureUnit)
			};
		}

		/// <summary>
		/// Converts layout elements back to diagram items: a node element contributes its source
		/// item and a link element its item. Anything else adds nothing.
		/// </summary>
		private DiagramItemCollection LayoutGraphToDCollection(ItemCollection graph)
		{
			DiagramItemCollection itemColl = new DiagramItemCollection();
			foreach (IAnnotatedElement elem in graph)
			{
				LayoutElement node = elem as LayoutElement;
				if (node != null)
					itemColl.Add(node.SourceItem as DiagramItem);
				else
				{
					LayoutItemBase link = elem as LayoutItemBase;
					if (link != null)
						itemColl.Add(link.Item as DiagramItem);
				}
			}

			return itemColl;
		}

		/// <summary>
		/// Builds a layout wrapper for the diagram from a flat collection: tree-map nodes go into
		/// nodes and connector links into layers.
		/// </summary>
		private DiagramLayout GListToLayoutGraph(ItemCollection gLayout)
		{
			DiagramLayout sgraph = new DiagramLayout(diagram);

			foreach (IAnnotatedElement gEl in gLayout)
			{
				ITreeMapNode gNode = gEl as ITreeMapNode;
				if (gNode != null)
					sgraph.nodes.Append(gNode);
				else
				{
					IConnectorLink gLink = gEl as IConnectorLink;
					if (gLink != null)
						sgraph.layers.Append(gLink);
				}
			}

			return sgraph;
		}

		/// <summary>
		/// Each stage callback ignores graph and runs its layout over the diagram items behind
		/// gLayout; false means the stage did not apply.
		/// </summary>
		private bool ApplyMasterLayout(IDiagramModel graph, ItemCollection gLayout)
		{
			if (MasterLayout == null)
				return false;

			if (animateLayout && animationOptions != null)
				return MasterLayout.ArrangeAnimatedCore(diagram, LayoutGraphToDCollection(gLayout),
				   animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
				   animationPosition.X, animationPosition.Y);
			else
				return MasterLayout.ArrangeCore(diagram, LayoutGraphToDCollection(gLayout));
		}

		private bool ApplyTreeLayout(IDiagramModel graph, ItemCollection gLayout)
		{
			if (SubtreeLayout == null)
				return false;

			if (animateLayout && animationOptions != null)
				return SubtreeLayout.ArrangeAnimatedCore(diagram, LayoutGraphToDCollection(gLayout),
				   animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
				   animationPosition.X, animationPosition.Y);
			else
				return SubtreeLayout.ArrangeCore(diagram, LayoutGraphToDCollection(gLayout));
		}

		/// <summary>
		/// Uses the fractal layout created in the constructor.
		/// </summary>
		private bool ApplyFractalLayout(IDiagramModel graph, ItemCollection gLayout)
		{
			if (fractalLayout == null)
				return false;

			if (animateLayout && animationOptions != null)
				return fractalLayout.ArrangeAnimatedCore(diagram, LayoutGraphToDCollection(gLayout),
				   animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
				   animationPosition.X, animationPosition.Y);
			else
				return fractalLayout.ArrangeCore(diagram, LayoutGraphToDCollection(gLayout));
		}

		private bool ApplySubgraphLayout(IDiagramModel graph, ItemCollection gLayout)
		{
			if (SubgraphLayout == null)
				return false;

			if (animateLayout && animationOptions != null)
				return SubgraphLayout.ArrangeAnimatedCore(diagram, LayoutGraphToDCollection(gLayout),
				   animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
				   animationPosition.X, animationPosition.Y);
			else
				return SubgraphLayout.ArrangeCore(diagram, LayoutGraphToDCollection(gLayout));
		}

		/// <summary>
		/// The Strategy callback, which has no animated branch and awaits the layout.
		/// </summary>
		private async Task<bool> ApplySubgraphLayoutAsync(IDiagramModel graph, ItemCollection gLayout)
		{
			if (SubgraphLayout == null)
				return false;

			return await SubgraphLayout.ArrangeCoreAsync(diagram, LayoutGraphToDCollection(gLayout));
		}

		/// <summary>
		/// The custom delegate receives the diagram and the part's items, and its result becomes
		/// the Fallback stage's result.
		/// </summary>
		private bool ApplyCustomLayout(IDiagramModel graph, ItemCollection gLayout)
		{
			if (CustomLayout == null)
				return false;

			return CustomLayout(diagram, LayoutGraphToDCollection(gLayout));
		}

		#endregion
	}
}
