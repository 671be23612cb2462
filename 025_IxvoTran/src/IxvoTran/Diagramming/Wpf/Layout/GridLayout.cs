extern alias common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	[ComVisible(true)]
	[Description("Implements a grid graph layout algorithm.")]
	public class GridLayout : IxvoTran.Diagramming.Wpf.Layout.Layout
	{
		/// <summary>
		/// These defaults must match the DefaultValue attributes on the properties, because
		/// designers and serializers compare against those attributes to decide what to write.
		/// useLongestPathValue gets true at its declaration, and randomSeedValue and rootValue keep
		/// 0 and null.
		/// </summary>
		public GridLayout()
		{
			this.startNodeValue = null;
			this.endNodeValue = null;
			this.iterationsValue = 3000;
			this.gridSizeValue = 96;
			this.splitGraphValue = true;
			this.timeLimitValue = 10000;
		}

		#region LayoutIntegration

		internal override IDiagramDocument[] RunLayout(Diagram diagram, LayoutGroup outerGroup, bool useAnimations)
		{
			INode root = ToInternal(outerGroup, rootValue);
			IDiagramDocument[] internalGroups = Decompose(outerGroup, diagram, splitGraphValue, false);

			if (root != null)
			{
				internalGroups = GetSubGroupWithRoot(internalGroups, root);
			}

			// we need to pass all items to the internal nodes and links
			foreach (LayoutGroup internalGroup in internalGroups)
			{
				AssignItemIds(internalGroup);
				AssignClusterInDegree(internalGroup);
			}

			// Parallel arrangement runs only when it is enabled and there is more than one group.
			// Otherwise the sequential branch runs, which is also the only branch that reports
			// progress.
			if ((EnableParallelism) && (internalGroups.Length > 1))
			{
				try
				{
					System.Threading.Tasks.Parallel.ForEach(internalGroups.Cast<LayoutGroup>(),
							new ParallelOptions { MaxDegreeOfParallelism = this.MaxDegreeOfParallelism },
							g =>
							{
								// Each worker builds its own engine and settings. The start and
								// end nodes are written per group, so a shared settings object
								// would be overwritten by other threads.
								GridLayoutEngine g_layout = CreateGridGraphLayout();
								GridLayoutSettings g_settings = PrepareGridGraphLayout();

								if (this.startNodeValue != null)
								{
									g_settings.StartNode = ToInternal(g, this.startNodeValue);
								}

								if (this.endNodeValue != null)
								{
									g_settings.EndNode = ToInternal(g, this.endNodeValue);
								}

								// Start and end node are used only as a pair. If either one is
								// unset or resolves to null in this group, both are cleared, so
								// the engine never gets just one end.
								if ((g_settings.StartNode == null) ||
									(g_settings.EndNode == null))
								{
									g_settings.StartNode = null;
									g_settings.EndNode = null;
								}

								g_layout.Arrange(g, g_settings);
							});
				}
				catch (AggregateException)
				{
					throw;
				}
			}
			else
			{
				// One engine and one settings object are reused across groups, so the start and
				// end nodes, when set, are reassigned for every group before Arrange.
				GridLayoutEngine layout = CreateGridGraphLayout();
				GridLayoutSettings settings = PrepareGridGraphLayout();
				ProgressCallback progress = CreateProgressCallback();

				foreach (LayoutGroup group in internalGroups)
				{
					// When a root is given, only the group that holds it is arranged and the other
					// groups keep their positions.
					if ((root == null) || group.Nodes.Contains(root))
					{
						if (this.startNodeValue != null)
						{
							settings.StartNode = ToInternal(group, this.startNodeValue);
						}

						if (this.endNodeValue != null)
						{
							settings.EndNode = ToInternal(group, this.endNodeValue);
						}

						if ((settings.StartNode == null) ||
							(settings.EndNode == null))
						{
							settings.StartNode = null;
							settings.EndNode = null;
						}

						layout.Arrange(group, settings, progress);
					}
				}
			}

			// This runs after every group has been arranged, whichever branch was taken.
			foreach (LayoutGroup g in internalGroups)
			{
				OrganizeGroup(g, true);
			}

			ClearItemLayouts();

			return internalGroups;
		}

		internal override void ApplyLayout(Diagram diagram, LayoutGroup outer, IDiagramDocument[] internalGroups, double dx, double dy)
		{
			// apply all modification
			foreach (IDiagramDocument internalGroup in internalGroups)
			{
				LayoutGroup internalNode = (LayoutGroup)internalGroup;
				// The offset is set before Sync so that the committed positions include the dx,
				// dy shift.
				internalNode.Offset = new Point(dx, dy);
				internalNode.Sync();
			}

			// Links are applied only after all groups have been committed, because RouteAllLinks
			// routes against the final node positions.
			ApplyResultsToLinks(diagram, outer, internalGroups);
		}

		private void ApplyResultsToLinks(Diagram diagram, LayoutGroup outer, IDiagramDocument[] internalGroups)
		{
			// apply results to outer links
			foreach (LayoutGroup internalGroup in internalGroups)
			{
				foreach (IDiagramLink intLink in internalGroup.Links)
				{
					// Internal links without a DiagramLink owner exist only in the layout graph
					// and are skipped.
					DiagramLink outerLink = ((AbstractFCLink)intLink).Owner as DiagramLink;

					if (outerLink == null)
						continue;

					CheckForLinkAnchors(outerLink, false, false);
					outerLink.UpdateFromPoints();
				}
			}

			// Diagram-wide routing runs once, after every owned link has been rebuilt from its
			// points. Page bounds are reloaded last so that they include the routed links.
			diagram.RouteAllLinks();
			AddRouteOnResumeOfGroups();

			EndLayout(diagram);
		}

		internal override void ApplyLayoutWithAnimation(Diagram diagram, LayoutGroup outerGroup, IDiagramDocument[] internalGroups, common::IxvoTran.Animations.AnimationOptions animOptions, double dx, double dy)
		{
			// pendingCount counts the groups still animating, and remainingAnimations counts the
			// animations within one group. With 3 groups of 4 animations each, links are applied
			// once, after the twelfth completion. A group that yields no animations runs its
			// handler at once, so it still decrements pendingCount.
			int pendingCount = internalGroups.Length;

			foreach (IDiagramDocument internalGroup in internalGroups)
			{
				LayoutGroup node = (LayoutGroup)internalGroup;

				var animationList = new List<common::IxvoTran.Animations.Animation>();
				node.Offset = new Point(dx, dy);
				node.Sync(false, animOptions, animationList);

				// This is declared inside the loop so that each group's handler closes over its
				// own counter, while pendingCount is shared by all handlers.
				int remainingAnimations = animationList.Count;

				EventHandler completionHandler = (aa, ex) =>
				{
					// A group's link paths are rebuilt once, after its last animation, not on
					// every completion.
					if (--remainingAnimations == 0)
					{
						foreach (IDiagramLink link in node.Links)
						{
							// force update/path rebuild
							((AbstractFCLink)link).Update(dx, dy);
						}

						if (--pendingCount == 0)
						{
							ApplyResultsToLinks(diagram, outerGroup, internalGroups);
						}
					}
				};

				foreach (var a in animationList)
				{
					a.AnimationComplete += completionHandler;
					a.Start();
				}

				if (animationList.Count == 0)
				{
					remainingAnimations = 1;
					completionHandler(null, EventArgs.Empty);
				}
			}
		}

		private GridLayoutEngine CreateGridGraphLayout()
		{
			return new GridLayoutEngine();
		}

		/// <summary>
		/// Settings are rebuilt from the current property values on every call, so changes made
		/// between arrangements take effect on the next one.
		/// </summary>
		private GridLayoutSettings PrepareGridGraphLayout()
		{
			var settings = new GridLayoutSettings
			{
				GridSize = this.GridSize,
				Iterations = this.Iterations,
				Margins = this.Margins,
				RandomSeed = this.RandomSeed,
				UseLongestPath = this.UseLongestPath,
				TimeLimit = this.TimeLimit
			};

			return settings;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return ResourceStrings.GetString(7586); }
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

		/// <summary>
		/// Gets or sets the source node.
		/// </summary>
		/// <value>
		/// This property is of type <c>Object</c>.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object StartNode
		{
			get { return this.startNodeValue; }
			set { this.startNodeValue = value; }
		}

		/// <summary>
		/// Gets or sets the destination node.
		/// </summary>
		/// <value>
		/// This property is of type <c>Object</c>.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object EndNode
		{
			get { return this.endNodeValue; }
			set { this.endNodeValue = value; }
		}

		/// <summary>
		/// Gets or sets the number iterations that should be performed.
		/// </summary>
		/// <value>
		/// This property is of type <c>Integer</c>. The default value is 3000.
		/// The larger the number of iterations, the more optimal the arrangement will
		/// be, but calculation will require more time to complete.
		/// </value>
		[Category("Settings")]
		[Description("The number iterations that should be performed.")]
		[DefaultValue(3000)]
		public int Iterations
		{
			get { return this.iterationsValue; }
			set { this.iterationsValue = value; }
		}

		/// <summary>
		/// Gets or sets the size of the virtual grid where nodes are placed.
		/// </summary>
		/// <value>
		/// This value is expressed in diagram units. The default value is 96 (1 inch).
		/// </value>
		[Category("Settings")]
		[Description("The size of the virtual grid where nodes are placed.")]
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
		/// Gets or sets a flag specifying whether disconnected subgraphs will be arranged individually.
		/// </summary>
		/// <value>
		/// This property is of type <c>Boolean</c>. The default value is <b>true</b>.
		/// If it is set to <b>false</b>, all nodes in the diagram will be arranged in a single
		/// cluster.
		/// </value>
		[Category("Settings")]
		[Description("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
		[DefaultValue(true)]
		public bool SplitGraph
		{
			get { return this.splitGraphValue; }
			set { this.splitGraphValue = value; }
		}

		/// <summary>
		/// Gets or sets the root node for layout arrangement.
		/// </summary>
		/// <value>
		/// This property is of type <c>Object</c>. The default value is <b>null</b>.
		/// If a node is specified as a root, an attempt will be made to arrange only
		/// nodes in the group that contains the root node. If any other groups are in the diagram,
		/// they will remain unchanged.
		/// </value>
		[Browsable(false)]
		[DefaultValue(null)]
		public object Root
		{
			get { return this.rootValue; }
			set { this.rootValue = value; }
		}

		/// <summary>
		/// Gets or sets a flag specifying whether to arrange nodes using the longest
		/// path in the graph as the main diagonal in the grid.
		/// </summary>
		/// <value>
		/// This property is of type <c>Boolean</c>. The default value is <b>true</b>.
		/// </value>
		[Category("Settings")]
		[Description("A flag specifying whether to arrange nodes using the longest path in the graph as the main diagonal in the grid.")]
		[DefaultValue(true)]
		public bool UseLongestPath
		{
			get { return this.useLongestPathValue; }
			set { this.useLongestPathValue = value; }
		}

		/// <summary>
		/// Gets or sets a time-out (in milliseconds) for the path finding part of the
		/// grid layout algorithm.
		/// </summary>
		/// <value>
		/// This property is of type <c>Integer</c>. The default value is 10,000.
		/// If an optimal solution is not found by the end of the specified period, the current
		/// best solution will be used to arrange the graph.
		/// </value>
		[Category("Settings")]
		[Description("A time-out value for the path-finding part of the grid layout algorithm.")]
		[DefaultValue(10000L)]
		public long TimeLimit
		{
			get { return this.timeLimitValue; }
			set { this.timeLimitValue = value; }
		}

		#endregion

		
		#region Fields

		private object startNodeValue;
		private object endNodeValue;
		private int iterationsValue;
		private double gridSizeValue;
		private int randomSeedValue;
		private bool splitGraphValue;
		private object rootValue;
		private bool useLongestPathValue = true;
		private long timeLimitValue;
		#endregion
	}
}
