using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	// Stands in no WPF file (177's Photoalbum, CompositeLayout and Fluent/TreeLayoutExtensions
	// create it); written after 099's GDI+ TreeLayout on the WPF Layout base, over this part's tree
	// engines: BorderTreeLayout (Cascading), the root TreeArranger (Centered), SolarTreeLayout
	// (Radial) and HvTreeLayout (HorizontalVertical).
	/// <summary>
	/// Arranges a tree: the root at the side the Direction names and each node's children on the
	/// next level.
	/// </summary>
	[ComVisible(true)]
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
			levelDistance = TreeLayoutDefaults.LevelDistance;
			nodeDistance = TreeLayoutDefaults.NodeDistance;
			stretchFactor = 1;
			balance = TreeLayoutBalance.Original;
		}

		/// <summary>
		/// Initializes a new instance of the TreeLayout class with the root and the settings.
		/// </summary>
		public TreeLayout(object root, TreeLayoutType type, bool reversedLinks,
			TreeLayoutLinkType linkStyle, TreeLayoutDirections direction, double levelDistance,
			double nodeDistance, bool keepRootPosition, Size margins)
			: this()
		{
			this.root = root;
			this.type = type;
			this.reversedLinks = reversedLinks;
			this.linkStyle = linkStyle;
			this.direction = direction;
			this.levelDistance = levelDistance;
			this.nodeDistance = nodeDistance;
			this.keepRootPosition = keepRootPosition;
			Margins = margins;
		}

		#region Layout overrides

		/// <summary>
		/// With ReversedLinks the tree follows the links against their direction; with
		/// IgnoreLinkDirection, in both directions.
		/// </summary>
		internal override LayoutGroup CreateLayoutGraph(Diagram diagram, IEnumerable items)
		{
			DataBoundDiagram dataBound = diagram as DataBoundDiagram;
			if (dataBound != null)
				return new DataBoundLayoutGroup(dataBound, items, KeepGroupLayout, ignoreLinkDirection);
			if (reversedLinks)
				return new ReversedFCGraph(diagram, items, KeepGroupLayout, ignoreLinkDirection);
			return new LayoutGroup(diagram, items, KeepGroupLayout, ignoreLinkDirection);
		}

		/// <summary>
		/// Arranges the tree of the root (without one, the first node no link points to); the
		/// engine places it at the margins or, with KeepRootPosition, where the root was.
		/// </summary>
		internal override IDiagramDocument[] RunLayout(Diagram diagram, LayoutGroup graph, bool useTask)
		{
			INode rootNode = ToInternal(graph, root);
			if (rootNode == null)
			{
				foreach (INode node in graph.Nodes)
				{
					if (node.InLinks.Count == 0)
					{
						rootNode = node;
						break;
					}
				}
			}
			if (rootNode == null && graph.Nodes.Count > 0)
				rootNode = graph.Nodes[0];
			if (rootNode == null)
				return new IDiagramDocument[0];

			AssignItemIds(graph);
			AssignClusterInDegree(graph);

			TreeLayoutInfo info = CreateInfo();
			ProgressCallback progressCallback = CreateProgressCallback();
			switch (type)
			{
				case TreeLayoutType.Cascading:
					new BorderTreeLayout().Arrange(rootNode, info, progressCallback);
					break;
				case TreeLayoutType.Radial:
					new SolarTreeLayout().Arrange(rootNode, info, progressCallback);
					break;
				case TreeLayoutType.HorizontalVertical:
					new HvTreeLayout().Arrange(rootNode, info, progressCallback);
					break;
				default:
					new TreeArranger().CanPlace(rootNode, info, progressCallback);
					break;
			}

			return new IDiagramDocument[] { graph };
		}

		/// <summary>
		/// Moves the nodes to their places and lays each tree link from the parent to the child
		/// in the LinkStyle.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, LayoutGroup graph,
			IDiagramDocument[] components, double dx, double dy)
		{
			foreach (LayoutGroup component in components)
			{
				component.Offset = new Point(dx, dy);
				component.Sync();

				foreach (AbstractFCLink graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null && !link.IgnoreLayout && link.Origin != link.Destination)
						ShapeLink(link, reversedLinks ? link.Destination : link.Origin,
							reversedLinks ? link.Origin : link.Destination);
				}
			}

			AddRouteOnResumeOfGroups();
			EndLayout(diagram);
		}

		/// <summary>
		/// A straight link joins the nodes' outlines. A cascading link leaves the parent's side
		/// that faces the children: with three segments (Cascading3, Rounded) it turns halfway
		/// between the levels and enters the child's near side, with two (Cascading2) it runs on
		/// to the child's middle and turns into its side.
		/// </summary>
		private void ShapeLink(DiagramLink link, DiagramNode parent, DiagramNode child)
		{
			if (parent == null || child == null)
				return;

			if (linkStyle == TreeLayoutLinkType.Straight)
			{
				link.Shape = LinkShape.Polyline;
				link.SegmentCount = 1;
				CheckForLinkAnchors(link, false, false);
				return;
			}

			bool vertical = direction == TreeLayoutDirections.TopToBottom || direction == TreeLayoutDirections.BottomToTop;
			bool reversed = direction == TreeLayoutDirections.BottomToTop || direction == TreeLayoutDirections.RightToLeft;
			Rect p = parent.Bounds, c = child.Bounds;
			Point pc = parent.GetCenter(), cc = child.GetCenter();
			List<Point> route = new List<Point>();

			Point start = vertical
				? new Point(pc.X + linkOffset, reversed ? p.Top : p.Bottom)
				: new Point(reversed ? p.Left : p.Right, pc.Y + linkOffset);
			route.Add(start);

			if (linkStyle == TreeLayoutLinkType.Cascading2)
			{
				if (vertical)
				{
					route.Add(new Point(start.X, cc.Y));
					route.Add(new Point(cc.X < start.X ? c.Right : c.Left, cc.Y));
				}
				else
				{
					route.Add(new Point(cc.X, start.Y));
					route.Add(new Point(cc.X, cc.Y < start.Y ? c.Bottom : c.Top));
				}
			}
			else
			{
				Point end = vertical
					? new Point(cc.X, reversed ? c.Bottom : c.Top)
					: new Point(reversed ? c.Right : c.Left, cc.Y);
				if (vertical)
				{
					double middle = (start.Y + end.Y) / 2;
					route.Add(new Point(start.X, middle));
					route.Add(new Point(end.X, middle));
				}
				else
				{
					double middle = (start.X + end.X) / 2;
					route.Add(new Point(middle, start.Y));
					route.Add(new Point(middle, end.Y));
				}
				route.Add(end);
			}

			link.CascadeOrientation = vertical ?
				IxvoTran.Diagramming.Wpf.Orientation.Vertical : IxvoTran.Diagramming.Wpf.Orientation.Horizontal;
			link.SetPoints(LinkShape.Cascading, route);
		}

		private TreeLayoutInfo CreateInfo()
		{
			TreeLayoutInfo info = new TreeLayoutInfo(
				(IxvoTran.Layout.TreeLayoutDirections)direction, levelDistance, nodeDistance,
				keepRootPosition, Margins);
			info.StretchFactor = stretchFactor;
			info.EnableAssistants = enableAssistants;
			info.CompactAssistants = compactAssistants;
			info.LinkOffset = linkOffset;
			switch (balance)
			{
				case TreeLayoutBalance.Reversed:
					info.Balance = IxvoTran.Layout.TreeLayoutBalance.Reversed;
					break;
				case TreeLayoutBalance.LeftHeavy:
					info.Balance = IxvoTran.Layout.TreeLayoutBalance.LeftHeavy;
					break;
				case TreeLayoutBalance.RightHeavy:
					info.Balance = IxvoTran.Layout.TreeLayoutBalance.RightHeavy;
					break;
				case TreeLayoutBalance.Preserve:
					// Children keep the order of their current places along the level.
					info.Balance = IxvoTran.Layout.TreeLayoutBalance.Custom;
					info.HonorInitialNodeDisposition = true;
					info.BalanceFunction = info.IsHorizontal
						? new Comparison<INode>((a, b) => a.Bounds.Y.CompareTo(b.Bounds.Y))
						: new Comparison<INode>((a, b) => a.Bounds.X.CompareTo(b.Bounds.X));
					break;
				default:
					info.Balance = IxvoTran.Layout.TreeLayoutBalance.Original;
					break;
			}
			return info;
		}

		#endregion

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
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		/// <summary>
		/// Gets or sets the root of the tree (a node, or a data item of a data-bound diagram);
		/// without one the first node no link points to is taken.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public object Root
		{
			get { return root; }
			set { root = value; }
		}

		/// <summary>
		/// Gets or sets whether the root stays where it is instead of moving to the margins.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool KeepRootPosition
		{
			get { return keepRootPosition; }
			set { keepRootPosition = value; }
		}

		/// <summary>
		/// Gets or sets the kind of tree arrangement.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(TreeLayoutType.Centered)]
		public TreeLayoutType Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// Gets or sets how the links of the tree are laid.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(TreeLayoutLinkType.Straight)]
		public TreeLayoutLinkType LinkStyle
		{
			get { return linkStyle; }
			set { linkStyle = value; }
		}

		/// <summary>
		/// Gets or sets the distance between the levels of the tree.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(TreeLayoutDefaults.LevelDistance)]
		public double LevelDistance
		{
			get { return levelDistance; }
			set { levelDistance = value; }
		}

		/// <summary>
		/// Gets or sets the distance between the nodes of a level.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(TreeLayoutDefaults.NodeDistance)]
		public double NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets the factor the radial arrangement's distances are stretched by.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(1.0)]
		public double StretchFactor
		{
			get { return stretchFactor; }
			set { stretchFactor = value; }
		}

		/// <summary>
		/// Gets or sets the direction the tree grows in.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(TreeLayoutDirections.TopToBottom)]
		public TreeLayoutDirections Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Gets or sets whether the tree follows the links against their direction.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool ReversedLinks
		{
			get { return reversedLinks; }
			set { reversedLinks = value; }
		}

		/// <summary>
		/// Gets or sets whether the tree follows the links in both directions.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool IgnoreLinkDirection
		{
			get { return ignoreLinkDirection; }
			set { ignoreLinkDirection = value; }
		}

		/// <summary>
		/// Gets or sets how the children of a node are ordered.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(TreeLayoutBalance.Original)]
		public TreeLayoutBalance Balance
		{
			get { return balance; }
			set { balance = value; }
		}

		/// <summary>
		/// Gets or sets whether the nodes with the Assistant trait are placed beside their parent
		/// (Centered trees).
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool EnableAssistants
		{
			get { return enableAssistants; }
			set { enableAssistants = value; }
		}

		/// <summary>
		/// Gets or sets whether the assistants are packed on shared levels.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool CompactAssistants
		{
			get { return compactAssistants; }
			set { compactAssistants = value; }
		}

		/// <summary>
		/// Gets or sets how far from the parent's middle the cascading links start.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(0.0)]
		public double LinkOffset
		{
			get { return linkOffset; }
			set { linkOffset = value; }
		}

		#endregion

		object root;
		bool keepRootPosition;
		TreeLayoutType type;
		TreeLayoutLinkType linkStyle;
		double levelDistance;
		double nodeDistance;
		double stretchFactor;
		TreeLayoutDirections direction;
		bool reversedLinks;
		bool ignoreLinkDirection;
		TreeLayoutBalance balance;
		bool enableAssistants;
		bool compactAssistants;
		double linkOffset;
	}
}
