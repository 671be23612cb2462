extern alias common;
namespace IxvoTran.Diagramming.Wpf.Layout
{
	[System.ComponentModel.Description(
		"Implements a composite layout.")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class CompositeLayout : Layout
	{
		/// <summary>
		/// Sets up the inner layouts and default settings: an anneal layout as master, a radial
		/// tree for tree parts, a solar layout for the middle pass, and a circular layout for
		/// general subgraphs.
		/// </summary>
		public CompositeLayout()
		{
			AnnealLayout annealLayout = new AnnealLayout();
			annealLayout.ApproximateLinkLength = false;
			// A crossing cost of zero gives link crossings no weight in the anneal layout's cost.
			annealLayout.CrossingLinksCost = 0.0;

			TreeLayout treeLayout = new TreeLayout();
			treeLayout.Type = TreeLayoutType.Radial;
			treeLayout.IgnoreLinkDirection = true;

			SolarLayout solarLayout = new SolarLayout();
			solarLayout.HonorInitialNodeDisposition = true;
			solarLayout.BendLinks = false;
			solarLayout.IgnoreLinkDirection = true;

			CircularLayout circularLayout = new CircularLayout();
			circularLayout.SplitGraph = false;
			circularLayout.Radius = 0;

			// These values match the DefaultValue attributes on the matching properties; designers
			// compare against those attributes when deciding what to serialize, so change both
			// together.
			partitionMethod = IxvoTran.Layout.PartitionMethod.BiconnectedComponents;
			desiredSubgraphSize = 32;
			tolerance = 0.2;
            emphasizeTrees = true;

			masterLayout = annealLayout;
			subtreeLayout = treeLayout;
			// The this. prefix is required because the local variable has the same name as the
			// field.
			this.solarLayout = solarLayout;
			subgraphLayout = circularLayout;

			// With customLayout null, CustomLayoutProc returns false for every partition it is
			// asked about.
			customLayout = null;
			rotateSubgraphs = true;

            useAdditionalPartitioning = false;
            allowSubgraphAnimation = false;
            animationOptions = null;
		}

		/// <summary>
		/// A data-bound diagram gets a DataBoundLayoutGroup; any other diagram gets a plain
		/// LayoutGroup. Both receive KeepGroupLayout and the same four flags.
		/// </summary>
		internal override LayoutGroup CreateLayoutGraph(
			Diagram diagram,
			System.Collections.IEnumerable items)
		{
			DataBoundDiagram dbDiagram = diagram as DataBoundDiagram;
			if (dbDiagram != null)
				return new DataBoundLayoutGroup(
					dbDiagram, items, KeepGroupLayout, true, true, true, true);

			return new LayoutGroup(diagram,
				items, KeepGroupLayout, true, true, true, true);
		}

		/// <summary>
		/// Runs the whole partitioned layout synchronously and writes the results back into the
		/// diagram's links. It returns true on every path through this method.
		/// </summary>
		internal override bool ApplyLayout(
			Diagram diagram,
			System.Collections.IEnumerable items,
			double x, double y)
		{
			// The field must be set before arranging, because the layout callbacks and
			// ConvertPartitionToLayoutGraph read it.
			this.diagram = diagram;
			InitLayuotManager(diagram);
			
			LayoutGroup layoutGraph = CreateLayoutGraph(diagram, items);

			// Every element of the result is treated as a LayoutGroup by the loops below; an
			// element of another type would fail their casts.
			IDiagramDocument[] subgraphs = PartitionGraph(layoutGraph, diagram, true, false);

			// determine ports of cross-partition links
			foreach (LayoutGroup subgraph in subgraphs)
			{
                // Ports of cross-partition links are found before any subgraph is arranged. A
                // second pass after arranging sets them.
                PrecalculateForLayout(subgraph);
                DetermineCrossPartitionLinks(subgraph);
			}

			// These three objects are built once and shared by every subgraph.
			PartitionLayout layoutMethod = CreatePartitionLayout();
			TreeLayoutOptions partitioningParams = PartitionParams(diagram);
			ProgressCallback placeSubgraphProc = PlaceSubgraph();

			foreach (LayoutGroup subgraph in subgraphs)
			{
				// A user-supplied partition is used only when the method is Custom and
				// CustomPartition is not null. Otherwise ArrangeWithFilter lets PartitionLayout
				// find the partitions itself.
				if (partitionMethod == IxvoTran.Layout.PartitionMethod.Custom && customPartition != null)
				{
					// Maps each diagram item to its layout node so that user items can be looked
					// up. Dictionary.Add throws if two nodes share the same Owner.
					System.Collections.Generic.Dictionary<object, AbstractFCNode> nodeMap =
						new System.Collections.Generic.Dictionary<object, AbstractFCNode>();

					foreach (AbstractFCNode node in subgraph.Nodes)
						nodeMap.Add(node.Owner, node);

					System.Collections.Generic.List<NodeList> partition =
						new System.Collections.Generic.List<NodeList>();

					// Items not in this subgraph are dropped, and parts left empty are skipped.
					// For example, with parts {A,B}, {C}, {X} and a subgraph holding A, B and C,
					// the result is [A,B], [C]. An item listed in two parts is added to both.
					foreach (System.Collections.IEnumerable part in customPartition)
					{
						NodeList subgraphNodes =
							new NodeList();

						foreach (object item in part)
						{
							AbstractFCNode node;
							if (nodeMap.TryGetValue(item, out node))
								subgraphNodes.Add(node);
						}

						if (subgraphNodes.Count > 0)
							partition.Add(subgraphNodes);
					}

					layoutMethod.ArrangeCore(subgraph, partitioningParams, partition, placeSubgraphProc);
				}
				else
					layoutMethod.ArrangeWithFilter(subgraph, partitioningParams, placeSubgraphProc);
			}

			// set ports of cross-partition links
			foreach (LayoutGroup subgraph in subgraphs)
				DetermineCrossPartitionLinks(subgraph, true);

			// Runs once for all subgraphs, after every port has been set.
			PlaceCrossPartitionLinks();

			// adjust offset of subgraphs
			foreach (IDiagramDocument subgraph in subgraphs)
			{
				LayoutGroup layoutSubgraph = subgraph as LayoutGroup;
				// Every subgraph gets the same offset (x, y) before Sync is called.
				layoutSubgraph.Offset = new System.Windows.Point(x, y);
				layoutSubgraph.Sync();
			}

			// output layout results
			foreach (IDiagramDocument subgraph in subgraphs)
			{
				foreach (AbstractFCLink link in ((LayoutGroup)subgraph).Links)
				{
					// Virtual links and links whose Owner is not a DiagramLink produce no output.
					if (!link.IsVirtual)
					{
						DiagramLink originalLink =
							link.Owner as DiagramLink;

						if (originalLink != null)
						{
							PlaceLinkPoints(originalLink, true, false);
							originalLink.UpdateFromPoints();
						}
					}
				}
			}

			// Pairs with InitLayuotManager at the start of the method.
			CleanUpLayout();
			InvalidateLayuotManager(diagram);

			return true;
		}

		/// <summary>
		/// Animates from the current positions to the computed layout. It snapshots node bounds and
		/// link points, runs ApplyLayout, and puts the snapshot back on the diagram. It then moves
		/// each node with an animation, applying the final link points and raising completion once
		/// the last animation ends.
		/// </summary>
		internal override bool ApplyAnimatedLayout(
			Diagram diagram,
			System.Collections.IEnumerable items,
			int duration, common::IxvoTran.Animations.AnimationType type,
			common::IxvoTran.Animations.EasingType easing,
			double x, double y)
		{
			Diagram graph = diagram;

            System.Collections.Generic.Dictionary<DiagramNode, LayoutItem>
				nodeDictSource = new System.Collections.Generic.Dictionary<DiagramNode, LayoutItem>();
            System.Collections.Generic.Dictionary<DiagramNode, LayoutItem>
				nodeDictResult = new System.Collections.Generic.Dictionary<DiagramNode, LayoutItem>();

			// Taken before the layout runs, this snapshot holds the start positions.
			// Dictionary.Add throws if one diagram node appears twice.
			LayoutGroup lgbase = CreateLayoutGraph(graph, items);
			foreach (LayoutItem lggnode in lgbase.Nodes)
				nodeDictSource.Add(lggnode.Node, lggnode);

			// The flag is raised only while ApplyLayout runs. Completion is reported explicitly
			// through OnLayoutComplete in onComplete below.
			SuppressCompleteEvent = true;
			bool result = ApplyLayout(graph, items, x, y);
			SuppressCompleteEvent = false;

			if (result)
			{
				// Taken after the layout, this snapshot holds the target positions and final link
				// points.
				LayoutGroup lggoal = CreateLayoutGraph(graph, items);
				foreach (LayoutItem lggnode in lggoal.Nodes)
					nodeDictResult.Add(lggnode.Node, lggnode);

				// Puts nodes and links back where they were, so the animations start from the old
				// picture.
				foreach (LayoutItem lggnode in lgbase.Nodes)
				{
					lggnode.Node.RestoreBounds(new System.Windows.Rect(lggnode.Bounds.X, lggnode.Bounds.Y,
						lggnode.Bounds.Width, lggnode.Bounds.Height));
				}

				foreach (LayoutLinkInfo lggLink in lgbase.Links)
				{
					((DiagramLink)lggLink.Link).ControlPoints.Clear();
					foreach (System.Windows.Point p in lggLink.Points)
						lggLink.Link.ControlPoints.Add(new System.Windows.Point(p.X, p.Y));

					((DiagramLink)lggLink.Link).UpdateFromPoints();
				}

				graph.RefreshItems();

				System.Collections.Generic.List<common::IxvoTran.Animations.Animation> animations =
					new System.Collections.Generic.List<common::IxvoTran.Animations.Animation>();

				// One animation per node, from its pre-layout bounds to its laid-out bounds, both
				// taken from the top-left corner.
				foreach (LayoutItem goal in lggoal.Nodes)
				{
					LayoutItem source = nodeDictSource[goal.Node];
					LayoutItem current = nodeDictResult[goal.Node];

					// Linear interpolation between the stored points. With src (0,0), dst (100,40)
					// and amount 0.5, the node moves to (50,20).
					common::IxvoTran.Animations.UpdateCallback r = (a, amount) =>
					{
						System.Windows.Point src = (System.Windows.Point)a.Options.FromValue;
						System.Windows.Point dst = (System.Windows.Point)a.Options.ToValue;

						goal.Node.Move(
							src.X + (dst.X - src.X) * amount,
							src.Y + (dst.Y - src.Y) * amount);
					};

					common::IxvoTran.Animations.AnimationOptions options =
						new common::IxvoTran.Animations.AnimationOptions
						{
							Duration = duration,
							AnimationType = type,
							EasingType = easing
						};

					options.FromValue = new System.Windows.Point(source.Bounds.X, source.Bounds.Y);
					options.ToValue = new System.Windows.Point(current.Bounds.X, current.Bounds.Y);

					if (options.FromValue != options.ToValue)
						animations.Add(new common::IxvoTran.Animations.Animation(
							goal.Node, options, new common::IxvoTran.Animations.UpdateCallback(r)));
				}

				// Counts the animations still running. The handler below decrements it once per
				// completed animation.
				int animationCount = animations.Count;

				// Only the call that brings the count to zero applies the final link points,
				// refreshes the diagram and raises completion. Until then, links keep their
				// pre-layout points.
				System.EventHandler onComplete = (sender, args) =>
				{
					animationCount--;
					if (animationCount == 0)
					{
						foreach (LayoutLinkInfo lggLink in lggoal.Links)
						{
							lggLink.Link.ControlPoints.Clear();
							foreach (System.Windows.Point p in lggLink.Points)
								lggLink.Link.ControlPoints.Add(new System.Windows.Point(p.X, p.Y));

							lggLink.Link.UpdateFromPoints();
						}

						graph.RefreshItems();
						OnLayoutComplete(System.EventArgs.Empty);
					}
				};

				foreach (common::IxvoTran.Animations.Animation anim in animations)
				{
					anim.AnimationComplete += onComplete;
					anim.Start();
				}

				// With nothing to animate, the count is set to one and the handler is invoked
				// directly, so final link points and completion are still applied.
				if (animations.Count == 0)
				{
					animationCount = 1;
					onComplete(null, System.EventArgs.Empty);
				}

				// Returns true as soon as the animations are started, not when they finish.
				return true;
			}

			return false;
		}

		/// <summary>
		/// Same steps as ApplyLayout, but awaits the arrangement of each subgraph. The non-custom
		/// branch calls ArrangeAsync rather than ArrangeWithFilter.
		/// </summary>
		internal override async System.Threading.Tasks.Task<bool> ApplyLayoutAsync(Diagram diagram, System.Collections.IEnumerable items, double x = 0, double y = 0)
		{
			this.diagram = diagram;
			InitLayuotManager(diagram);

			LayoutGroup layoutGraph = CreateLayoutGraph(diagram, items);
			IDiagramDocument[] subgraphs = PartitionGraph(layoutGraph, diagram, true, false);

			foreach (LayoutGroup subgraph in subgraphs)
			{
				// determine ports of cross-partition links
				PrecalculateForLayout(subgraph);
				DetermineCrossPartitionLinks(subgraph);
			}

			// As in ApplyLayout, these objects are built once and shared by every subgraph.
			PartitionLayout layoutMethod = CreatePartitionLayout();
			TreeLayoutOptions partitioningParams = PartitionParams(diagram);
			ProgressCallback placeSubgraphProc = PlaceSubgraph();

			foreach (LayoutGroup subgraph in subgraphs)
			{
				// Builds the same owner-to-node mapping and filtered partition list as the
				// synchronous version.
				if (partitionMethod == IxvoTran.Layout.PartitionMethod.Custom && customPartition != null)
				{
					System.Collections.Generic.Dictionary<object, AbstractFCNode> nodeMap =
						new System.Collections.Generic.Dictionary<object, AbstractFCNode>();

					foreach (AbstractFCNode node in subgraph.Nodes)
						nodeMap.Add(node.Owner, node);

					System.Collections.Generic.List<NodeList> partition =
						new System.Collections.Generic.List<NodeList>();

					foreach (System.Collections.IEnumerable part in customPartition)
					{
						NodeList subgraphNodes =	new NodeList();

						foreach (object item in part)
						{
							AbstractFCNode node;
							if (nodeMap.TryGetValue(item, out node))
								subgraphNodes.Add(node);
						}

						if (subgraphNodes.Count > 0)
							partition.Add(subgraphNodes);
					}

					await layoutMethod.ArrangeCoreAsync(subgraph, partitioningParams, partition, placeSubgraphProc);
				}
				else
					await layoutMethod.ArrangeAsync(subgraph, partitioningParams, placeSubgraphProc);
			}


			// set ports of cross-partition links
			foreach (LayoutGroup subgraph in subgraphs)
				DetermineCrossPartitionLinks(subgraph, true);

			// The offset, Sync and link output below follow ApplyLayout step for step.
			PlaceCrossPartitionLinks();
				
			foreach (LayoutGroup subgraph in subgraphs)
			{
				LayoutGroup layoutSubgraph = subgraph as LayoutGroup;
				layoutSubgraph.Offset = new System.Windows.Point(x, y);
				layoutSubgraph.Sync();		
			}

			// output layout results
			foreach (IDiagramDocument subgraph in subgraphs)
			{
				foreach (AbstractFCLink link in ((LayoutGroup)subgraph).Links)
				{
					if (!link.IsVirtual)
					{
						DiagramLink originalLink = link.Owner as DiagramLink;

						if (originalLink != null)
						{
							PlaceLinkPoints(originalLink, true, false);
							originalLink.UpdateFromPoints();
						}
					}
				}
			}
			
			CleanUpLayout();
			InvalidateLayuotManager(diagram);

			return true;
		}

		/// <summary>
		/// Returns a new PartitionLayout for each layout run.
		/// </summary>
		PartitionLayout CreatePartitionLayout()
		{
			return new PartitionLayout();
		}

		/// <summary>
		/// Packs the current property values and the callback delegates into one options object.
		/// PartitionLayout uses each delegate to lay out one partition. UnitsPerPixel is taken from
		/// the diagram's measure unit.
		/// </summary>
		TreeLayoutOptions PartitionParams(Diagram diagram)
		{
			return new TreeLayoutOptions()
			{
				PartitionMethod = PartitionMethod,
				DesiredSubgraphSize = DesiredSubgraphSize,
				Tolerance = Tolerance,
				EmphasizeTrees = EmphasizeTrees,
				MasterLayout = new ItemFilter(LayoutGlobally),
				SubtreeLayout = new ItemFilter(LayoutSubtree),
				MidtreeLayout = new ItemFilter(LayoutMidtree),
				SubgraphLayout = new ItemFilter(LayoutGeneralSubgraph),
				AsyncMasterLayout = new AsyncItemFilter(MasterLayoutAsync),
				AsyncSubtreeLayout = new AsyncItemFilter(SubtreeLayoutAsync),
				AsyncMidtreeLayout = new AsyncItemFilter(MidtreeLayoutAsync),
				AsyncSubgraphLayout = new AsyncItemFilter(SubgraphLayoutAsync),
				CustomLayout = new ItemFilter(CustomLayoutProc),
				RotateSubgraphs = RotateSubgraphs,
				UseAdditionalPartitioning = UseAdditionalPartitioning,
				UnitsPerPixel = Constants.GetPixel(diagram.MeasureUnit)
			};
		}

		/// <summary>
		/// Maps layout nodes and links back to their owning diagram items. Elements of any other
		/// type are skipped.
		/// </summary>
		System.Collections.Generic.List<object> ConvertPartitionItems(ElementList partition)
		{
			System.Collections.Generic.List<object> result = new System.Collections.Generic.List<object>();

			foreach (IDiagramElement item in partition)
			{
				AbstractFCNode lgnode = item as AbstractFCNode;
				if (lgnode != null)
				{
                    result.Add(lgnode.Owner);
				}
				else
				{
                    AbstractFCLink lglink = item as AbstractFCLink;
					if (lglink != null)
                        result.Add(lglink.Owner);
				}
			}

			return result;
		}

        /// <summary>
        /// Same mapping, but each owner is cast with as, so an owner that is not a DiagramItem2 is
        /// added as null.
        /// </summary>
        System.Collections.Generic.List<DiagramItem2> ConvertPartitionItemsToDiagram(ElementList partition)
		{
            System.Collections.Generic.List<DiagramItem2> result = 
                new System.Collections.Generic.List<DiagramItem2>();

			foreach (IDiagramElement item in partition)
			{
				AbstractFCNode lgnode = item as AbstractFCNode;
				if (lgnode != null)
				{
                    result.Add(lgnode.Owner as DiagramItem2);
				}
				else
				{
					AbstractFCLink lglink = item as AbstractFCLink;
					if (lglink != null)
						result.Add(lglink.Owner as DiagramItem2);
				}
			}

			return result;
		}

		/// <summary>
		/// Same mapping into a DiagramItemCollection, with an as cast to DiagramItem for each
		/// owner.
		/// </summary>
		DiagramItemCollection ConvertPartitionItemsToUIElements(ElementList partition)
		{
			DiagramItemCollection result = new DiagramItemCollection();

			foreach (IDiagramElement item in partition)
			{
				AbstractFCNode lgnode = item as AbstractFCNode;
				if (lgnode != null)
				{
					result.Add(lgnode.Owner as DiagramItem);
				}
				else
				{
					AbstractFCLink lglink = item as AbstractFCLink;
					if (lglink != null)
						result.Add(lglink.Owner as DiagramItem);
				}
			}

			return result;
		}

		/// <summary>
		/// Builds a fresh layout group for the stored diagram and fills it with the partition's
		/// nodes and links. Elements that are neither are ignored.
		/// </summary>
		LayoutGroup ConvertPartitionToLayoutGraph(ElementList partition)
		{
			LayoutGroup layoutGraph = null;

			DataBoundDiagram dbDiagram = diagram as DataBoundDiagram;
			if (dbDiagram != null)
                layoutGraph = new DataBoundLayoutGroup(dbDiagram);
			else
                layoutGraph = new LayoutGroup(diagram);

			foreach (IDiagramElement item in partition)
			{
				INode node = item as INode;
				if (node != null)
				{
					layoutGraph.Nodes.Add(node);
				}
				else
				{
					IDiagramLink link = item as IDiagramLink;
					if (link != null)
						layoutGraph.Links.Add(link);
				}
			}

			return layoutGraph;
        }

		/// <summary>
		/// Runs the master layout on one partition and returns false when no master layout is set.
		/// A data-bound diagram receives DiagramItem2 items and any other diagram receives a
		/// DiagramItemCollection. When subgraph animation is on and options exist, the animated
		/// call is used with the UI-element list in both cases.
		/// </summary>
		bool LayoutGlobally(IDiagramDocument partition, ElementList items)
		{
			if (masterLayout == null)
				return false;

			DataBoundDiagram dbDiagram = diagram as DataBoundDiagram;
			if (dbDiagram != null)
			{
				if (allowSubgraphAnimation && animationOptions != null)
					return masterLayout.ApplyAnimatedLayout(dbDiagram,
						ConvertPartitionItemsToUIElements(items),
						animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
						animationSource.X, animationSource.Y);
				else
				return masterLayout.ApplyLayout(dbDiagram,
					ConvertPartitionItemsToDiagram(items));
			}
			else
			{
				if (allowSubgraphAnimation && animationOptions != null)
					return masterLayout.ApplyAnimatedLayout(diagram,
						ConvertPartitionItemsToUIElements(items),
						animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
						animationSource.X, animationSource.Y);
				else
				return masterLayout.ApplyLayout(diagram,
					ConvertPartitionItemsToUIElements(items));
			}
		}

		/// <summary>
		/// Same dispatch pattern as LayoutGlobally, using the subtree layout.
		/// </summary>
		bool LayoutSubtree(IDiagramDocument partition, ElementList items)
		{
			if (subtreeLayout == null)
				return false;

			DataBoundDiagram dbDiagram = diagram as DataBoundDiagram;
			if (dbDiagram != null)
			{
				if (allowSubgraphAnimation && animationOptions != null)
					return subtreeLayout.ApplyAnimatedLayout(dbDiagram,
						ConvertPartitionItemsToUIElements(items),
						animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
						animationSource.X, animationSource.Y);
				else
				return subtreeLayout.ApplyLayout(dbDiagram,
					ConvertPartitionItemsToDiagram(items));
			}
			else
			{
				if (allowSubgraphAnimation && animationOptions != null)
					return subtreeLayout.ApplyAnimatedLayout(diagram,
						ConvertPartitionItemsToUIElements(items),
						animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
						animationSource.X, animationSource.Y);
				else
				return subtreeLayout.ApplyLayout(diagram,
					ConvertPartitionItemsToUIElements(items));
			}
		}

		/// <summary>
		/// Same dispatch pattern, using the solar layout for the middle pass.
		/// </summary>
		bool LayoutMidtree(IDiagramDocument partition, ElementList items)
		{
			if (solarLayout == null)
				return false;

			DataBoundDiagram dbDiagram = diagram as DataBoundDiagram;
			if (dbDiagram != null)
			{
				if (allowSubgraphAnimation && animationOptions != null)
					return solarLayout.ApplyAnimatedLayout(dbDiagram,
						ConvertPartitionItemsToUIElements(items),
						animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
						animationSource.X, animationSource.Y);
				else
				return solarLayout.ApplyLayout(dbDiagram,
					ConvertPartitionItemsToDiagram(items));
			}
			else
			{
				if (allowSubgraphAnimation && animationOptions != null)
					return solarLayout.ApplyAnimatedLayout(diagram,
						ConvertPartitionItemsToUIElements(items),
						animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
						animationSource.X, animationSource.Y);

				else
				return solarLayout.ApplyLayout(diagram,
					ConvertPartitionItemsToUIElements(items));
			}
		}

		/// <summary>
		/// Same dispatch pattern, using the general subgraph layout.
		/// </summary>
		bool LayoutGeneralSubgraph(IDiagramDocument partition, ElementList items)
		{
			if (subgraphLayout == null)
				return false;

			DataBoundDiagram dbDiagram = diagram as DataBoundDiagram;
			if (dbDiagram != null)
			{
				if (allowSubgraphAnimation && animationOptions != null)
					return subgraphLayout.ApplyAnimatedLayout(dbDiagram,
						ConvertPartitionItemsToUIElements(items),
						animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
						animationSource.X, animationSource.Y);
				else
				return subgraphLayout.ApplyLayout(dbDiagram,
					ConvertPartitionItemsToDiagram(items));
			}
			else
			{
				if (allowSubgraphAnimation && animationOptions != null)
					return subgraphLayout.ApplyAnimatedLayout(diagram,
						ConvertPartitionItemsToUIElements(items),
						animationOptions.Duration, animationOptions.AnimationType, animationOptions.EasingType,
						animationSource.X, animationSource.Y);
				else
				return subgraphLayout.ApplyLayout(diagram,
					ConvertPartitionItemsToUIElements(items));
			}
		}

		/// <summary>
		/// Async counterpart of LayoutGlobally; it has no animated branch.
		/// </summary>
		async System.Threading.Tasks.Task<bool> MasterLayoutAsync(IDiagramDocument partition, ElementList items)
		{
			if (masterLayout == null)
				return false;

			DataBoundDiagram dbDiagram = diagram as DataBoundDiagram;
			if (dbDiagram != null)
				return await masterLayout.ApplyLayoutAsync(dbDiagram,
					ConvertPartitionItemsToDiagram(items));
			else
				return await masterLayout.ApplyLayoutAsync(diagram,
					ConvertPartitionItemsToUIElements(items));
		}

		/// <summary>
		/// Async counterpart of LayoutSubtree, without animation.
		/// </summary>
		async System.Threading.Tasks.Task<bool> SubtreeLayoutAsync(IDiagramDocument partition, ElementList items)
		{
			if (subtreeLayout == null)
				return false;

			DataBoundDiagram dbDiagram = diagram as DataBoundDiagram;
			if (dbDiagram != null)
				return await subtreeLayout.ApplyLayoutAsync(dbDiagram,
					ConvertPartitionItemsToDiagram(items));
			else
				return await subtreeLayout.ApplyLayoutAsync(diagram,
					ConvertPartitionItemsToUIElements(items));
		}
		
		/// <summary>
		/// Async counterpart of LayoutMidtree, without animation.
		/// </summary>
		async System.Threading.Tasks.Task<bool> MidtreeLayoutAsync(IDiagramDocument partition, ElementList items)
		{
			if (solarLayout == null)
				return false;

			DataBoundDiagram dbDiagram = diagram as DataBoundDiagram;
			if (dbDiagram != null)
				return await solarLayout.ApplyLayoutAsync(dbDiagram,
					ConvertPartitionItemsToDiagram(items));
			else
				return await solarLayout.ApplyLayoutAsync(diagram,
					ConvertPartitionItemsToUIElements(items));
		}

		/// <summary>
		/// Async counterpart of LayoutGeneralSubgraph, without animation.
		/// </summary>
		async System.Threading.Tasks.Task<bool> SubgraphLayoutAsync(IDiagramDocument partition, ElementList items)
		{
			if (subgraphLayout == null)
				return false;

			DataBoundDiagram dbDiagram = diagram as DataBoundDiagram;
			if (dbDiagram != null)
				return await subgraphLayout.ApplyLayoutAsync(dbDiagram,
					ConvertPartitionItemsToDiagram(items));
			else
				return await subgraphLayout.ApplyLayoutAsync(diagram,
					ConvertPartitionItemsToUIElements(items));
		}

		/// <summary>
		/// Passes the partition's items to the user delegate. The delegate's return value becomes
		/// the result, and false is returned when no delegate is set.
		/// </summary>
		bool CustomLayoutProc(IDiagramDocument partition, ElementList items)
		{
			if (customLayout == null)
				return false;

			DataBoundDiagram dbDiagram = diagram as DataBoundDiagram;
			if (dbDiagram != null)
				return customLayout(dbDiagram, ConvertPartitionItemsToDiagram(items));
			else
				return customLayout(diagram, ConvertPartitionItemsToUIElements(items));
		}

		/// <summary>
		/// Gets the name of the current layout.
		/// </summary>
		public override string Name
		{
			// The display name comes from the resource string table.
			get { return ResourceStrings.GetString(8942); }
		}

		protected internal override System.Windows.Size DefaultMarginValue
		{
			// Five units of margin on each side by default.
			get {return new System.Windows.Size(5, 5); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description(
			"The method to use when finding partition within the source graph.")]
		[System.ComponentModel.DefaultValue(IxvoTran.Layout.PartitionMethod.BiconnectedComponents)]
		public IxvoTran.Layout.PartitionMethod PartitionMethod
		{
			get { return partitionMethod; }
			set { partitionMethod = value; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description(
			"The preferred number of vertices in the partitions allocated by the layout.")]
		[System.ComponentModel.DefaultValue(32)]
		public int DesiredSubgraphSize
		{
			get { return desiredSubgraphSize; }
			set { desiredSubgraphSize = value; }
		}

		/// <summary>
		/// The attribute text refers to this value as a multiplier applied to the desired subgraph
		/// size. Here it is only stored and passed through PartitionParams.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description(
			"A multiplier to be applied to the DesiredGraphSize.")]
		[System.ComponentModel.DefaultValue(0.20)]
		public double Tolerance
		{
			get { return tolerance; }
			set { tolerance = value; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description(
			"Specifies whether the cut-vertices of tree subgraphs are included to the corresponding trees.")]
		[System.ComponentModel.DefaultValue(true)]
		public bool EmphasizeTrees
		{
			get { return emphasizeTrees; }
			set { emphasizeTrees = value; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description(
			"A layout that should be applied globally to the graph.")]
		[System.ComponentModel.DesignerSerializationVisibility(
			System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public Layout MasterLayout
		{
			get { return masterLayout; }
			set { masterLayout = value; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description(
			"A layout that should be applied to subgraphs representing trees.")]
		[System.ComponentModel.DesignerSerializationVisibility(
			System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public Layout SubtreeLayout
		{
            get { return subtreeLayout; }
            set { subtreeLayout = value; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description(
			"A layout that should be applied to general subgraphs.")]
		[System.ComponentModel.DesignerSerializationVisibility(
			System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public Layout SubgraphLayout
		{
			get { return subgraphLayout; }
			set { subgraphLayout = value; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description(
			"A custom layout that should be applied to subgraphs.")]
		[System.ComponentModel.DesignerSerializationVisibility(
			System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public LayoutSubgraph CustomLayout
		{
			get { return customLayout; }
			set { customLayout = value; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description(
			"Specifies whether subgraphs are rotated to minimize intersections with cross-partition links.")]
		[System.ComponentModel.DefaultValue(true)]
		public bool RotateSubgraphs
		{
			get { return rotateSubgraphs; }
			set { rotateSubgraphs = value; }
		}

		/// <summary>
		/// This list is read only when PartitionMethod is Custom. Its items are matched against the
		/// Owner of each layout node, and items with no match are ignored.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description(
			"The custom partition to use when PartitionMethod is set to Custom.")]
		[System.ComponentModel.DesignerSerializationVisibility(
			System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Category("Settings")]
		public System.Collections.Generic.List<System.Collections.IEnumerable> CustomPartition
		{
			get { return customPartition; }
			set { customPartition = value; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description(
			"Specifies whether to use an additional partitioning pass on the result of the initial partitioning.")]
		[System.ComponentModel.DefaultValue(false)]
		public bool UseAdditionalPartitioning
		{
			get { return useAdditionalPartitioning; }
			set { useAdditionalPartitioning = value; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description(
			"Specifies whether the links in the trees from the additional partitioning pass will bend to avoid crossing leaves in the same tree.")]
		[System.ComponentModel.DefaultValue(false)]
		public bool BendLinks
		{
			get { return solarLayout.BendLinks; }
			set { solarLayout.BendLinks = value; }
		}

        /// <summary>
        /// Set at the start of ApplyLayout and ApplyLayoutAsync. It is read by every partition
        /// callback and by ConvertPartitionToLayoutGraph.
        /// </summary>
        Diagram diagram;

		IxvoTran.Layout.PartitionMethod partitionMethod;
        int desiredSubgraphSize;
        double tolerance;
        bool emphasizeTrees;
        Layout masterLayout;
        Layout subtreeLayout;
        /// <summary>
        /// Typed as SolarLayout rather than Layout so that BendLinks can be forwarded to it.
        /// </summary>
        SolarLayout solarLayout;
        Layout subgraphLayout;
        LayoutSubgraph customLayout;
        bool rotateSubgraphs;
        /// <summary>
        /// The user's partition, as lists of diagram items. It is consulted only under the Custom
        /// partition method.
        /// </summary>
        System.Collections.Generic.List<System.Collections.IEnumerable> customPartition;
        bool useAdditionalPartitioning;

        /// <summary>
        /// Together with animationOptions, this flag selects the animated calls in the synchronous
        /// partition callbacks. animationSource supplies the x and y passed to those calls.
        /// </summary>
        bool allowSubgraphAnimation;
        common::IxvoTran.Animations.AnimationOptions animationOptions;
        System.Windows.Point animationSource;
	}
}
