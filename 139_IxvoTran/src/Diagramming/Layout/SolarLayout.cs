using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Collections;
using IxvoTran.Drawing;
using IxvoTran.Layout;
using IxvoTran.Graphs;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// A tree layout algorithm that places child nodes around their parent node, such that the child nodes do not overlap.
	/// </summary>
	[Description("A tree layout algorithm that places child nodes around their parent node, such that the child nodes do not overlap.")]
	[ComVisible(true)]
	public class SolarLayout : Layout
	{
		/// <summary>
		/// Creates a new instance of the SolarLayout class.
		/// </summary>
		public SolarLayout()
		{
			keepRootPosition = false;
			this.levelDistance = 30;
			this.nodeDistance = 30;
			this.reversedLinks = false;
			this.ignoreLinkDirection = false;
			this.honorInitialNodeDisposition = false;
			this.bendLinks = true;
		}

		internal override FCGraph BuildGraph(Diagram diagram, IEnumerable items)
		{
			VirtualizingDiagram vdiag = diagram as VirtualizingDiagram;
			if (vdiag != null)
			{
				if (this.reversedLinks)
					return new ReversedVirtualFCGraph(vdiag, items, KeepGroupLayout, this.IgnoreLinkDirection);
				else
					return new VirtualFCGraph(vdiag, items, KeepGroupLayout, this.IgnoreLinkDirection);
			}
			else
			{
				if (this.reversedLinks)
					return new ReversedFCGraph(diagram, items, KeepGroupLayout, this.IgnoreLinkDirection);
				else
					return new FCGraph(diagram, items, KeepGroupLayout, this.IgnoreLinkDirection);
			}
		}

		internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
		{
			StartLayout(diagram);

			FCGraph fcGraph = BuildGraph(diagram, items);
			// in sub-graphs, instead of overriding the link direction
			// allow any link direction for any node
			IxvoTran.Layout.IGraph[] graphs = Split(fcGraph, diagram, true, this.reversedLinks);

			// A Root that matches no node gives null, and then each component is handled with its
			// own root.
			IxvoTran.Layout.INode forcedRoot = FindNode(fcGraph, this.root);

			Hashtable rootIndex = new Hashtable();
			foreach (IxvoTran.Layout.IGraph graph in graphs)
			{
				FCGraph fcg = (FCGraph)graph;
				IxvoTran.Layout.INode otherRoot = null;
				if (fcg.Nodes.Contains(forcedRoot))
					otherRoot = forcedRoot;
				else
				{
					// Once a forced root is found, only the component that holds it is arranged;
					// every other component is left where it is.
					if (forcedRoot != null) continue;

					IxvoTran.Layout.INode root = fcg.Root;
					if (root == null)
					{
						// When the component has no natural root, it is converted to a
						// graph-library graph so BestTreeRoot can choose one, and nodeMatch maps
						// that vertex back to its layout node.
						Dictionary<Vertex, IxvoTran.Layout.INode> nodeMatch = new Dictionary<Vertex, IxvoTran.Layout.INode>();
						Dictionary<Edge, IxvoTran.Layout.ILink> edgeMatch = new Dictionary<Edge, IxvoTran.Layout.ILink>();
						IxvoTran.Graphs.Graph gr = IxvoTran.Layout.GraphLibUtilities.GraphFromIGraph(fcg, nodeMatch, edgeMatch);
						Vertex bestRoot = gr.BestTreeRoot();
						otherRoot = nodeMatch[bestRoot];
					}
					else otherRoot = root;
				}

				if (otherRoot == null) continue;

				AbstractFCNode root_ = otherRoot as AbstractFCNode;
				if (root_ == null) continue;

				// A frozen root keeps its whole component out of rootIndex, so that component is
				// never arranged, moved or synced below.
				if (root_.IsFrozen) continue;

				// Only components added here are registered and processed in later steps, and each
				// component is added once because graphs holds distinct objects.
				rootIndex.Add(fcg, otherRoot);

				// Reset every link of an arranged component to a single straight segment so the tree
				// layout starts from plain links; links that don't belong to a DiagramLink are skipped.
				foreach (AbstractFCLink link in fcg.Links)
				{
					DiagramLink dlink = link.Owner as DiagramLink;
					if (dlink == null) continue;

					dlink.Shape = LinkShape.Polyline;
					dlink.SegmentCount = 1;
				}

				RegisterNodes(fcg);
				RegisterLinks(fcg);
			}

			SolarTreeLayout layout = CreateLayout();
			TreeLayoutInfo layoutInfo = CreateLayoutInfo();
			LayoutProgress layoutProgress = CreateProgressDelegate();

			foreach (IxvoTran.Layout.IGraph graph in graphs)
			{
				FCGraph fcg = (FCGraph)graph;

				// Graphs that were skipped above are not in rootIndex, so the lookup returns null
				// and they are not arranged.
				IxvoTran.Layout.INode root = (IxvoTran.Layout.INode)rootIndex[fcg];
				if (root != null) layout.Arrange(root, layoutInfo, layoutProgress);
			}

			// Moving and packing happen only when the root may move; with KeepRootPosition set,
			// each tree stays where the solar layout placed it around its root.
			if (!keepRootPosition)
			{
				foreach (object fcg in rootIndex.Keys)
					MoveGraph((FCGraph)fcg, true);

				ArrangeMinimalArea();
			}

			// Sync writes the computed positions back to the diagram, so the control point reads
			// below see the new geometry.
			foreach (object fcg in rootIndex.Keys)
				((FCGraph)fcg).Sync();

			foreach (object fcg in rootIndex.Keys)
			{
				foreach (AbstractFCLink link in ((FCGraph)fcg).Links)
				{
					DiagramLink dlink = link.Owner as DiagramLink;
					if (dlink == null) continue;

					// A Bezier link with n segments needs 3n+1 control points, so this only
					// converts links whose point count fits that rule; 7 points gives 2 segments,
					// while 6 points keeps the polyline.
					if (this.bendLinks && (dlink.ControlPoints.Count - 1) % 3 == 0)
					{
						List<Point> points = dlink.ControlPoints;
						dlink.Shape = Diagramming.LinkShape.Bezier;
						// ControlPoints is read before Shape changes and then assigned again, so
						// the points the layout produced survive the change of shape.
						dlink.SegmentCount = (short)((points.Count - 1) / 3);
						dlink.ControlPoints = points;
					}

					UpdateLinkAnchoring(dlink, true, false);
					dlink.UpdateFromPoints();
				}
			}

			// Registered nodes and links are processed before EndLayout, which finishes the layout
			// pass started by StartLayout.
			ProcessRegisteredObjects();
			EndLayout(diagram);

			return true;
		}

		private SolarTreeLayout CreateLayout()
		{
			return new SolarTreeLayout();
		}

		private TreeLayoutInfo CreateLayoutInfo()
		{
			TreeLayoutInfo layoutInfo = new TreeLayoutInfo();
			// BendLinks is assigned twice; both assignments set the same value.
			layoutInfo.BendLinks = this.BendLinks;
			layoutInfo.KeepRootPosition = this.KeepRootPosition;
			layoutInfo.LevelDistance = this.LevelDistance;
			layoutInfo.NodeDistance = this.NodeDistance;
			layoutInfo.Margins = this.Margins;
			layoutInfo.HonorInitialNodeDisposition =
				this.HonorInitialNodeDisposition;
			layoutInfo.BendLinks = this.BendLinks;
			return layoutInfo;
		}

		/// <summary>
		/// Gets the user-friendly name of this Layout.
		/// </summary>
		public override string Name
		{
			get { return "Solar layout"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		/// <summary>
		/// The node to use as the tree root; null lets every component choose its own root.
		/// </summary>
		DiagramNode root;
		/// <summary>
		/// Gets or sets the root node of the layout.
		/// </summary>
		public DiagramNode Root
		{
			get { return root; }
			set { root = value; }
		}

		bool keepRootPosition;
		/// <summary>
		/// Gets or sets whether the layout should preserve the position
		/// of the root node.
		/// </summary>
		[DefaultValue(false)]
		[Category("Settings")]
		[Description("Specifies whether to keep the root at its original position.")]
		public bool KeepRootPosition
		{
			get { return keepRootPosition; }
			set { keepRootPosition = value; }
		}

		private double levelDistance;
		/// <summary>
		/// Gets or sets the horizontal gap between a parent
		/// node and its children.
		/// </summary>
		[DefaultValue(30.0)]
		[Description("The minimal distance between a parent node and its children.")]
		[Category("Settings")]
		public double LevelDistance
		{
			get { return this.levelDistance; }
			set { this.levelDistance = value; }
		}

		private double nodeDistance;
		/// <summary>
		/// Gets or sets the distance between sibling nodes.
		/// </summary>
		[DefaultValue(30.0)]
		[Category("Settings")]
		[Description("The minimal distance between siblings.")]
		public double NodeDistance
		{
			get { return this.nodeDistance; }
			set { this.nodeDistance = value; }
		}

		/// <summary>
		/// When set, the graph is built with reversed edges, so the opposite link direction counts
		/// as parent-to-child.
		/// </summary>
		bool reversedLinks;
		/// <summary>
		/// Gets or sets whether to inverse the link direction.
		/// </summary>
		[DefaultValue(false)]
		[Category("Settings")]
		[Description("Specifies the link direction that relates parent to children.")]
		public bool ReversedLinks
		{
			get { return this.reversedLinks; }
			set { this.reversedLinks = value; }
		}

		bool ignoreLinkDirection;
		/// <summary>
		/// Gets or sets whether to ignore links direction.
		/// </summary>
		[DefaultValue(false)]
		public bool IgnoreLinkDirection
		{
			get { return ignoreLinkDirection; }
			set { ignoreLinkDirection = value; }
		}

		bool honorInitialNodeDisposition;
		/// <summary>
		/// Gets or sets whether the initial disposition of a node furcation is preserved.
		/// </summary>
		[DefaultValue(false)]
		[Category("Settings")]
		[Description("Specified whether the initial position of a child node" +
			" relative to its parent node is preserved in the final layout.")]
		public bool HonorInitialNodeDisposition
		{
			get { return honorInitialNodeDisposition; }
			set { honorInitialNodeDisposition = value; }
		}

		bool bendLinks;
		/// <summary>
		/// Gets whether or not layout should "fold" straight lines to avoid
		/// overlap with the nodes.
		/// </summary>
		[DefaultValue(true)]
		[Category("Settings")]
		[Description("Specifies whether links are bend to prevent them from crossing nodes.")]
		public bool BendLinks
		{
			get { return this.bendLinks; }
			set { this.bendLinks = value; }
		}
	}
}
