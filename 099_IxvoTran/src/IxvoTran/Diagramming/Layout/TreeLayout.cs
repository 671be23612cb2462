using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Stands in no other part for this design; written from its callers (Fluent/
	// TreeLayoutExtensions) and the tree placers in the root of 099 (TreeLayouter, AssistantTreeLayout,
	// RadialTreeLayout, TreeLayoutEngine over TreeLayoutSettings), following the other layouts.
	/// <summary>
	/// Arranges a tree: the root at the top (or the side the Direction names) and each node's
	/// children on the next level.
	/// </summary>
	[ComVisible(true)]
#if !MAUI
	[ToolboxBitmap(typeof(TreeLayout), "Layout.TreeLayout")]
#endif
	[Description("Arranges the nodes of a tree.")]
	public class TreeLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the TreeLayout class.
		/// </summary>
		public TreeLayout()
		{
			type = TreeLayoutType.Centered;
			linkStyle = TreeLayoutLinkType.Straight;
			direction = TreeLayoutDirections.TopToBottom;
			levelDistance = 20;
			nodeDistance = 20;
			stretchFactor = 1;
			balance = TreeLayoutBalance.Original;
		}

#if !MAUI
		/// <summary>
		/// With ReversedLinks set the tree is followed against the links (from a node to the nodes
		/// linked to it); with IgnoreLinkDirection set, along links in both directions.
		/// </summary>
		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			if (reversedLinks)
				return new ExtendedDiagramGraph(diagram, items, KeepGroupLayout, ignoreLinkDirection);
			return new DiagramGraph(diagram, items, KeepGroupLayout, ignoreLinkDirection);
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			ILayoutNode rootNode = FindNode(graph, root);
			if (rootNode == null)
				rootNode = graph.Root;
			if (rootNode == null && graph.Nodes.Count > 0)
				rootNode = graph.Nodes[0];
			if (rootNode == null)
				return new IGraph[0];

			mergePathSegments(graph);
			mergePathSegmentsToSuccessor(graph);

			ILayoutPlacer placer = CreatePlacer();
			placer.TryPlaceWithProgress(rootNode, CreateSettings(), getProgressCallback());

			return new IGraph[] { graph };
		}

		/// <summary>
		/// Moves the nodes to their places in the tree and lays the tree's links from each parent
		/// to its child in the LinkStyle.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			foreach (IGraph component in components)
			{
				DiagramGraph g = (DiagramGraph)component;
				g.Offset = new PointF(dx, dy);
				g.ApplyOffset();

				foreach (ILayoutLink graphLink in g.Links)
				{
					DiagramLink link = ((ILinkOwner)graphLink).Owner as DiagramLink;
					if (link != null && !link.IgnoreLayout && !link.IsReflexive)
						ShapeLink(link, ((INodeOwner)graphLink.Origin).Owner as DiagramNode,
							((INodeOwner)graphLink.Destination).Owner as DiagramNode);
				}
			}

			emptyProviders();
			UpdateLinks(diagram);
		}
#else
		// The MAUI core runs this layout over 047's Layout protocol (CreateGraphContext, SplitGraphs,
		// ApplyArrangement) and its tree placers (ILayoutExecutor over StackOptions).
		/// <summary>
		/// With ReversedLinks set the tree is followed against the links (from a node to the nodes
		/// linked to it); with IgnoreLinkDirection set, along links in both directions.
		/// </summary>
		internal override DiagramLayout CreateGraphContext(Diagram diagram, DiagramItemCollection items)
		{
			if (reversedLinks)
				return new ReversedLayout(diagram, items, KeepGroupLayout, ignoreLinkDirection);
			return new DiagramLayout(diagram, items, KeepGroupLayout, ignoreLinkDirection);
		}

		internal override IDiagramModel[] SplitGraphs(Diagram diagram, DiagramLayout graph, bool split)
		{
			ITreeMapNode rootNode = FindNodeEntry(graph, root);
			if (rootNode == null)
				rootNode = graph.RootNode;
			if (rootNode == null && graph.nodes.Count > 0)
				rootNode = graph.nodes[0];
			if (rootNode == null)
				return new IDiagramModel[0];

			CollectNodes(graph);
			CollectLinks(graph);

			ILayoutExecutor placer = CreatePlacer();
			placer.ExecuteWithProgress(rootNode, CreateSettings(), CreateProgressCallback());

			return new IDiagramModel[] { graph };
		}

		/// <summary>
		/// Moves the nodes to their places in the tree and lays the tree's links from each parent
		/// to its child in the LinkStyle.
		/// </summary>
		internal override void ApplyArrangement(Diagram diagram, DiagramLayout graph, IDiagramModel[] clusters,
			double dx, double dy)
		{
			foreach (IDiagramModel component in clusters)
			{
				DiagramLayout g = (DiagramLayout)component;
				g.AnchorPoint = new Microsoft.Maui.Graphics.Point(dx, dy);
				g.RefreshPositions();

				foreach (LayoutItemBase graphLink in g.layers)
				{
					DiagramLink link = graphLink.Item as DiagramLink;
					if (link != null && !link.IgnoreLayout && !link.IsReflexive)
						ShapeLink(link, ((LayoutElement)graphLink.Origin).SourceItem as DiagramNode,
							((LayoutElement)graphLink.Destination).SourceItem as DiagramNode);
				}
			}

			ReportItemLayouts();
			EndArrange3(diagram);
		}
#endif

		/// <summary>
		/// A straight link joins the nodes' outlines. A cascading link leaves the parent's side that
		/// faces the children and enters the child: with three segments it turns halfway between
		/// the levels, with two it runs on to the child's middle and turns into its side.
		/// </summary>
		private void ShapeLink(DiagramLink link, DiagramNode parent, DiagramNode child)
		{
			if (parent == null || child == null)
				return;

			if (linkStyle == TreeLayoutLinkType.Straight)
			{
				link.Shape = LinkShape.Polyline;
				link.SegmentCount = 1;
				link.UpdatePosFromOrgAndDest();
				return;
			}

			bool vertical = direction == TreeLayoutDirections.TopToBottom || direction == TreeLayoutDirections.BottomToTop;
			bool reversed = direction == TreeLayoutDirections.BottomToTop || direction == TreeLayoutDirections.RightToLeft;
			RectangleF p = parent.Bounds, c = child.Bounds;
			PointF pc = parent.GetCenter(), cc = child.GetCenter();
			PointCollection route = new PointCollection(0);

			PointF start = vertical
				? new PointF(pc.X + linkOffset, reversed ? p.Top : p.Bottom)
				: new PointF(reversed ? p.Left : p.Right, pc.Y + linkOffset);
			route.Add(start);

			if (linkStyle == TreeLayoutLinkType.Cascading2)
			{
				if (vertical)
				{
					route.Add(new PointF(start.X, cc.Y));
					route.Add(new PointF(cc.X < start.X ? c.Right : c.Left, cc.Y));
				}
				else
				{
					route.Add(new PointF(cc.X, start.Y));
					route.Add(new PointF(cc.X, cc.Y < start.Y ? c.Bottom : c.Top));
				}
			}
			else
			{
				PointF end = vertical
					? new PointF(cc.X, reversed ? c.Bottom : c.Top)
					: new PointF(reversed ? c.Right : c.Left, cc.Y);
				if (vertical)
				{
					float middle = (start.Y + end.Y) / 2;
					route.Add(new PointF(start.X, middle));
					route.Add(new PointF(end.X, middle));
				}
				else
				{
					float middle = (start.X + end.X) / 2;
					route.Add(new PointF(middle, start.Y));
					route.Add(new PointF(middle, end.Y));
				}
				route.Add(end);
			}

			link.SilentSetShape(LinkShape.Cascading, route);
			link.CascadeStartHorizontal = !vertical;
			link.UpdateFromPoints();
		}

#if !MAUI
		private ILayoutPlacer CreatePlacer()
		{
			switch (type)
			{
				case TreeLayoutType.Cascading:
					return new TreeLayouter();
				case TreeLayoutType.Radial:
					return new RadialTreeLayout();
				case TreeLayoutType.HorizontalVertical:
					return new TreeLayoutEngine();
				default:
					return new AssistantTreeLayout();
			}
		}

		private TreeLayoutSettings CreateSettings()
		{
			TreeLayoutSettings settings = new TreeLayoutSettings(
				(LinkOptions)direction, levelDistance, nodeDistance, keepRootPosition, Margins);
			settings.StretchFactor = stretchFactor;
			settings.EnableAssistants = enableAssistants;
			settings.CompactAssistants = compactAssistants;
			settings.LinkOffset = linkOffset;
			switch (balance)
			{
				case TreeLayoutBalance.Reversed:
					settings.Balance = Anchor.DepthFirst;
					break;
				case TreeLayoutBalance.LeftHeavy:
					settings.Balance = Anchor.BreadthFirst;
					break;
				case TreeLayoutBalance.RightHeavy:
					settings.Balance = Anchor.Radial;
					break;
				case TreeLayoutBalance.Preserve:
					// Children keep the order of their current places along the level.
					settings.Balance = Anchor.CustomBreadthFirst;
					settings.HonorInitialNodeDisposition = true;
					settings.BalanceFunction = settings.IsHorizontal
						? new System.Comparison<ILayoutNode>((a, b) => a.Bounds.Y.CompareTo(b.Bounds.Y))
						: new System.Comparison<ILayoutNode>((a, b) => a.Bounds.X.CompareTo(b.Bounds.X));
					break;
				default:
					settings.Balance = Anchor.None;
					break;
			}
			return settings;
		}
#else
		private ILayoutExecutor CreatePlacer()
		{
			switch (type)
			{
				case TreeLayoutType.Cascading:
					return new LayoutEngine();
				case TreeLayoutType.Radial:
					return new RadialTreeLayout();
				case TreeLayoutType.HorizontalVertical:
					return new BinaryTreeLayout();
				default:
					return new LayeredTreeLayout();
			}
		}

		/// <summary>
		/// The balance picks the placers' child order (StackOptions.Mode, read as TreeLayoutEngine
		/// orders siblings).
		/// </summary>
		private StackOptions CreateSettings()
		{
			StackOptions settings = new StackOptions(
				(EdgeSides)direction, levelDistance, nodeDistance, keepRootPosition, Margins);
			settings.Scale = stretchFactor;
			settings.CompactLayout = enableAssistants;
			settings.KeepOrder = compactAssistants;
			settings.Margin = linkOffset;
			switch (balance)
			{
				case TreeLayoutBalance.Reversed:
					settings.Mode = ShapeKind.Ellipse;
					break;
				case TreeLayoutBalance.LeftHeavy:
					settings.Mode = ShapeKind.Diamond;
					break;
				case TreeLayoutBalance.RightHeavy:
					settings.Mode = ShapeKind.Triangle;
					break;
				case TreeLayoutBalance.Preserve:
					// Children keep the order of their current places along the level.
					settings.Mode = ShapeKind.Hexagon;
					settings.Comparer = settings.IsHorizontal
						? new System.Comparison<ITreeMapNode>((a, b) => a.Bounds.Y.CompareTo(b.Bounds.Y))
						: new System.Comparison<ITreeMapNode>((a, b) => a.Bounds.X.CompareTo(b.Bounds.X));
					break;
				default:
					settings.Mode = ShapeKind.Rectangle;
					break;
			}
			return settings;
		}
#endif

		#region Properties

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Tree"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
#if !MAUI
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}
#else
		protected internal override Microsoft.Maui.Graphics.Size DefaultMarginValue
		{
			get { return new Microsoft.Maui.Graphics.Size(5, 5); }
		}
#endif

		/// <summary>
		/// Gets or sets the root of the tree; without one the first node with no incoming links is
		/// taken.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode Root
		{
			get { return root; }
			set { root = value; }
		}

		/// <summary>
		/// Gets or sets whether the root keeps its place; otherwise the tree starts at the margins.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool KeepRootPosition
		{
			get { return keepRootPosition; }
			set { keepRootPosition = value; }
		}

		/// <summary>
		/// Gets or sets how the children are placed: in a cascade, centered under the parent, on
		/// circles around the root, or alternately below and beside the parent.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(TreeLayoutType), "Centered")]
		public TreeLayoutType Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// Gets or sets the shape of the tree's links.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(TreeLayoutLinkType), "Straight")]
		public TreeLayoutLinkType LinkStyle
		{
			get { return linkStyle; }
			set { linkStyle = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent levels.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(20f)]
		public float LevelDistance
		{
			get { return levelDistance; }
			set { levelDistance = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent nodes of a level.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(20f)]
		public float NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets how much a radial tree is stretched.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(1f)]
		public float StretchFactor
		{
			get { return stretchFactor; }
			set { stretchFactor = value; }
		}

		/// <summary>
		/// Gets or sets the side the root is on and the direction the tree grows.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(TreeLayoutDirections), "TopToBottom")]
		public TreeLayoutDirections Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Gets or sets whether the links point from children to their parent.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool ReversedLinks
		{
			get { return reversedLinks; }
			set { reversedLinks = value; }
		}

		/// <summary>
		/// Gets or sets whether the tree follows links in both directions.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool IgnoreLinkDirection
		{
			get { return ignoreLinkDirection; }
			set { ignoreLinkDirection = value; }
		}

		/// <summary>
		/// Gets or sets the order of each node's children.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(TreeLayoutBalance), "Original")]
		public TreeLayoutBalance Balance
		{
			get { return balance; }
			set { balance = value; }
		}

		/// <summary>
		/// Gets or sets whether assistant nodes (TreeLayoutTraits.Assistant) are placed beside
		/// their parent's link in a centered tree.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool EnableAssistants
		{
			get { return enableAssistants; }
			set { enableAssistants = value; }
		}

		/// <summary>
		/// Gets or sets whether assistants on both sides share levels.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool CompactAssistants
		{
			get { return compactAssistants; }
			set { compactAssistants = value; }
		}

		/// <summary>
		/// Gets or sets how far from the parent's middle cascading links start.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(0f)]
		public float LinkOffset
		{
			get { return linkOffset; }
			set { linkOffset = value; }
		}

		#endregion

		private DiagramNode root;
		private bool keepRootPosition;
		private TreeLayoutType type;
		private TreeLayoutLinkType linkStyle;
		private float levelDistance;
		private float nodeDistance;
		private float stretchFactor;
		private TreeLayoutDirections direction;
		private bool reversedLinks;
		private bool ignoreLinkDirection;
		private TreeLayoutBalance balance;
		private bool enableAssistants;
		private bool compactAssistants;
		private float linkOffset;
	}
}
