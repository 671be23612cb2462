extern alias common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using common::IxvoTran.Animations;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	using Animation = common::IxvoTran.Animations.Animation;

	// The base class of the WPF layouts stands in no WPF file; written after the other flavours'
	// copies of the same design (047's MAUI Layout.cs: a run is begun, a layout graph is built of
	// the items, split and arranged by the engine, then written back to the diagram; 139's
	// Silverlight Layout.cs: the same helpers over the FCGraph adapters), under the member names
	// the WPF layouts of this part call.
	/// <summary>
	/// Represents the base class of the layouts, which arrange the items of a diagram.
	/// </summary>
	/// <remarks>
	/// A run begins (BeginLayout), builds a graph of the items (CreateLayoutGraph), splits and
	/// arranges it with the layout's engine (RunLayout) and writes the positions back to the
	/// diagram (ApplyLayout, or ApplyLayoutWithAnimation), which ends the run (EndLayout).
	/// </remarks>
	[ComVisible(true)]
	public abstract class Layout : ILayout
	{
		/// <summary>
		/// Initializes a new instance of the Layout class.
		/// </summary>
		protected Layout()
		{
			multipleGraphsPlacement = MultipleGraphsPlacement.Horizontal;
			margins = DefaultMarginValue;
			anchoring = Anchoring.Ignore;
			maxDegreeOfParallelism = -1;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal abstract Size DefaultMarginValue { get; }

		#region Arrange

		/// <summary>
		/// Arranges the items of the diagram.
		/// </summary>
		public virtual bool Arrange(Diagram diagram)
		{
			return ApplyLayout(diagram, null, 0, 0);
		}

		/// <summary>
		/// Arranges the items of a data-bound diagram.
		/// </summary>
		public virtual bool Arrange(DataBoundDiagram diagram)
		{
			return Arrange(diagram, (List<DiagramItem2>)null);
		}

		internal virtual bool Arrange(DataBoundDiagram diagram, List<DiagramItem2> items)
		{
			return ApplyLayout(diagram, items, 0, 0);
		}

		/// <summary>
		/// Arranges the items (all of them if items is null) and moves them by dx, dy.
		/// </summary>
		internal virtual bool ApplyLayout(Diagram diagram, IEnumerable items, double dx = 0, double dy = 0)
		{
			BeginLayout(diagram);
			LayoutGroup graph = CreateLayoutGraph(diagram, items);
			IDiagramDocument[] components = RunLayout(diagram, graph, false);
			ApplyLayout(diagram, graph, components, dx, dy);
			return true;
		}

		/// <summary>
		/// Arranges the items, moving the nodes to their places with animations.
		/// </summary>
		internal virtual bool ApplyAnimatedLayout(Diagram diagram, IEnumerable items, int duration,
			AnimationType animationType, EasingType easingType, double dx, double dy)
		{
			BeginLayout(diagram);
			LayoutGroup graph = CreateLayoutGraph(diagram, items);
			IDiagramDocument[] components = RunLayout(diagram, graph, false);
			AnimationOptions options = new AnimationOptions();
			options.Duration = duration;
			options.AnimationType = animationType;
			options.EasingType = easingType;
			ApplyLayoutWithAnimation(diagram, graph, components, options, dx, dy);
			return true;
		}

		/// <summary>
		/// Arranges the items; the engine runs on a worker thread and the result is written to the
		/// diagram after the await, in the caller's context.
		/// </summary>
		internal virtual async Task<bool> ApplyLayoutAsync(Diagram diagram, IEnumerable items, double dx = 0, double dy = 0)
		{
			BeginLayout(diagram);
			LayoutGroup graph = CreateLayoutGraph(diagram, items);
			IDiagramDocument[] components = await Task.Run(() => RunLayout(diagram, graph, true));
			ApplyLayout(diagram, graph, components, dx, dy);
			return true;
		}

		/// <summary>
		/// Builds the layout graph of the items.
		/// </summary>
		internal virtual LayoutGroup CreateLayoutGraph(Diagram diagram, IEnumerable items)
		{
			DataBoundDiagram dataBound = diagram as DataBoundDiagram;
			if (dataBound != null)
				return new DataBoundLayoutGroup(dataBound, items, keepGroupLayout);
			return new LayoutGroup(diagram, items, keepGroupLayout);
		}

		/// <summary>
		/// Splits the layout graph into the graphs to arrange and arranges them.
		/// </summary>
		internal virtual IDiagramDocument[] RunLayout(Diagram diagram, LayoutGroup graph, bool useTask)
		{
			return new IDiagramDocument[0];
		}

		/// <summary>
		/// Writes the arranged graphs to the diagram, moved by dx, dy, and ends the run.
		/// </summary>
		internal virtual void ApplyLayout(Diagram diagram, LayoutGroup graph,
			IDiagramDocument[] components, double dx, double dy)
		{
			EndLayout(diagram);
		}

		/// <summary>
		/// Moves the nodes to their places with animations and ends the run once they are done.
		/// </summary>
		internal virtual void ApplyLayoutWithAnimation(Diagram diagram, LayoutGroup graph,
			IDiagramDocument[] components, AnimationOptions options, double dx, double dy)
		{
			ApplyLayout(diagram, graph, components, dx, dy);
		}

		/// <summary>
		/// Called as a run begins; layouts that restore link shapes afterwards record them here.
		/// </summary>
		internal virtual void CaptureLinkShapes(Diagram diagram)
		{
		}

		#endregion

		#region Begin and end

		/// <summary>
		/// Begins a run: the changes are grouped into one undoable command, and the placement
		/// cursors start at the margins.
		/// </summary>
		internal void BeginLayout(Diagram diagram)
		{
			CaptureLinkShapes(diagram);
			diagram.UndoManager.OnStartLayout(Name);

			xOffset = margins.Width;
			yOffset = margins.Height;
			graphBounds = new ArrayList();
			processedNodes = new ArrayList();
			processedLinks = new ArrayList();
		}

		internal void EndLayout(Diagram diagram)
		{
			EndLayout(diagram, true);
		}

		/// <summary>
		/// Ends a run; commit keeps the changes as one undoable command, otherwise they are undone.
		/// </summary>
		internal void EndLayout(Diagram diagram, bool commit)
		{
			diagram.InvalidateDisplay();
			if (commit)
				diagram.UndoManager.OnEndLayout();
			else
				diagram.UndoManager.CancelComposite();

			OnLayoutComplete(EventArgs.Empty);
		}

		#endregion

		#region Graphs

		/// <summary>
		/// Returns the graph node that stands for a diagram item, or null.
		/// </summary>
		internal INode ToInternal(LayoutGroup graph, object item)
		{
			if (item != null)
			{
				foreach (AbstractFCNode node in graph.Nodes)
				{
					if (node.Owner == item)
						return node;
				}
			}
			return null;
		}

		/// <summary>
		/// Splits the graph into its connected parts (when split is set), ordered as
		/// MultipleGraphsPlacement asks.
		/// </summary>
		internal IDiagramDocument[] Decompose(IDiagramDocument graph, Diagram diagram, bool split, bool reversedLinks)
		{
			if (!split)
				return new IDiagramDocument[] { graph };

			List<IDiagramDocument> components = new List<IDiagramDocument>(
				GraphSplitter.Split(graph, new FCGraphBuilder(diagram, reversedLinks)));

			switch (multipleGraphsPlacement)
			{
				case MultipleGraphsPlacement.HorizontalSortAscending:
				case MultipleGraphsPlacement.VerticalSortAscending:
					components.Sort((a, b) => a.Nodes.Count.CompareTo(b.Nodes.Count));
					break;
				case MultipleGraphsPlacement.HorizontalSortDescending:
				case MultipleGraphsPlacement.VerticalSortDescending:
					components.Sort((a, b) => -a.Nodes.Count.CompareTo(b.Nodes.Count));
					break;
			}
			return components.ToArray();
		}

		/// <summary>
		/// Keeps the graphs that hold the node.
		/// </summary>
		internal IDiagramDocument[] GetSubGroupWithRoot(IDiagramDocument[] graphs, INode node)
		{
			List<IDiagramDocument> result = new List<IDiagramDocument>();
			foreach (IDiagramDocument graph in graphs)
			{
				if (graph.Nodes.Contains(node))
					result.Add(graph);
			}
			return result.ToArray();
		}

		/// <summary>
		/// Records the graph's nodes, with their bounds before the layout, for the LayoutNode
		/// callback (see AddRouteOnResumeOfGroups).
		/// </summary>
		internal void AssignItemIds(LayoutGroup graph)
		{
			foreach (AbstractFCNode node in graph.Nodes)
			{
				if (!node.IgnoreLayout && node.Owner != null)
					processedNodes.Add(new CoupleObjectBounds(node.Owner, node.Bounds));
			}
		}

		/// <summary>
		/// Records the graph's links for the LayoutLink callback.
		/// </summary>
		internal void AssignClusterInDegree(LayoutGroup graph)
		{
			foreach (AbstractFCLink link in graph.Links)
			{
				if (!link.IgnoreLayout)
					processedLinks.Add(link.Owner);
			}
		}

		/// <summary>
		/// Calls the LayoutNode and LayoutLink callbacks for the recorded items.
		/// </summary>
		internal void AddRouteOnResumeOfGroups()
		{
			if (layoutNode != null && processedNodes != null)
			{
				foreach (CoupleObjectBounds node in processedNodes)
					layoutNode(node.Obj, node.Bounds);
			}
			if (layoutLink != null && processedLinks != null)
			{
				foreach (object link in processedLinks)
					layoutLink(link);
			}
		}

		/// <summary>
		/// Returns a callback that passes the engine's progress to the Progress handler, or null
		/// when none is set.
		/// </summary>
		internal ProgressCallback CreateProgressCallback()
		{
			if (progress == null)
				return null;
			return (current, total) =>
			{
				LayoutProgress handler = progress;
				if (handler != null)
					handler(current, total);
			};
		}

		/// <summary>
		/// Places an arranged graph: unless the placement is MinimalArea, the graph moves so that
		/// its bounds' corner lands at the placement cursor, which then moves past it (along x for
		/// the horizontal placements, along y for the vertical ones). MinimalArea graphs are packed
		/// by ClearItemLayouts.
		/// </summary>
		internal void OrganizeGroup(LayoutGroup graph, bool moveLinks)
		{
			Rect bounds = graph.GetBounds(moveLinks);
			if (multipleGraphsPlacement == MultipleGraphsPlacement.MinimalArea)
			{
				graphBounds.Add(new CoupleObjectBounds(graph, bounds));
				return;
			}

			double dx = xOffset - bounds.X;
			double dy = yOffset - bounds.Y;
			if (moveLinks)
			{
				OrganizeGroup(graph, dx, dy);
			}
			else
			{
				foreach (INode node in graph.Nodes)
				{
					Rect r = node.Bounds;
					r.Offset(dx, dy);
					node.Bounds = r;
				}
			}

			if (multipleGraphsPlacement == MultipleGraphsPlacement.Horizontal ||
				multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortAscending ||
				multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortDescending)
				xOffset += bounds.Width + margins.Width;
			else
				yOffset += bounds.Height + margins.Height;
		}

		/// <summary>
		/// Moves the graph's nodes and the points of its links.
		/// </summary>
		internal void OrganizeGroup(LayoutGroup graph, double dx, double dy)
		{
			foreach (INode node in graph.Nodes)
			{
				Rect r = node.Bounds;
				r.Offset(dx, dy);
				node.Bounds = r;
			}
			foreach (ILink link in graph.Links)
			{
				if (link.Points == null)
					continue;
				for (int i = 0; i < link.Points.Count; i++)
				{
					Point p = link.Points[i];
					link.Points[i] = new Point(p.X + dx, p.Y + dy);
				}
			}
		}

		/// <summary>
		/// Packs the graphs recorded for the MinimalArea placement together, with the margins as
		/// spacing.
		/// </summary>
		internal void ClearItemLayouts()
		{
			if (multipleGraphsPlacement != MultipleGraphsPlacement.MinimalArea || graphBounds == null)
				return;

			ArrayList arranged;
			MinimalArea.Arrange(margins, graphBounds, out arranged);
			foreach (CoupleObjectBounds item in arranged)
			{
				LayoutGroup graph = (LayoutGroup)item.Obj;
				Rect bounds = graph.GetBounds(true);
				OrganizeGroup(graph, item.Bounds.X - bounds.X, item.Bounds.Y - bounds.Y);
			}
		}

		/// <summary>
		/// Places the nodes of a graph too small for the engine one after another from the
		/// origin, offset apart: along x for a horizontal orientation, along y otherwise.
		/// </summary>
		internal void ProcessOneAndTwoNodeGraphs(LayoutGroup graph, Orientation2 orientation, double offset)
		{
			double x = 0, y = 0;
			foreach (INode node in graph.Nodes)
			{
				node.Center = new Point(x, y);
				if (orientation == Orientation2.Horizontal)
					x += offset;
				else
					y += offset;
			}
		}

		#endregion

		#region Links

		/// <summary>
		/// Places the ends of a link at its nodes after a layout. A straight link (or any link
		/// when only its end points are not kept) is laid between its nodes again; otherwise each
		/// end is clipped at its node's outline toward the next control point, and the Anchoring
		/// is applied.
		/// </summary>
		internal void CheckForLinkAnchors(DiagramLink link, bool onlyEndPoints, bool onlyAnchoring)
		{
			if (link.IgnoreLayout)
				return;

			if ((link.ControlPoints.Count == 2 || !onlyEndPoints) && !onlyAnchoring)
			{
				link.ShapeImpl.ArrangePointsEvenly(link, anchoring);
				return;
			}

			int originAnchor = link.OriginAnchor;
			int destinationAnchor = link.DestinationAnchor;
			PointCollection points = link.ControlPoints;
			if (!onlyAnchoring)
			{
				points[0] = link.OriginConnection.GetIntersection(link.Origin.GetCenter(), points[1]);
				points[points.Count - 1] = link.DestinationConnection.GetIntersection(
					points[points.Count - 2], link.Destination.GetCenter());
			}

			switch (anchoring)
			{
				case Anchoring.Keep:
					// Set again, so that the moved end snaps back to its anchor.
					if (originAnchor >= 0)
					{
						link.OriginAnchor = -1;
						link.OriginAnchor = originAnchor;
					}
					if (destinationAnchor >= 0)
					{
						link.DestinationAnchor = -1;
						link.DestinationAnchor = destinationAnchor;
					}
					break;
				case Anchoring.Reassign:
					points[0] = link.OriginConnection.NearestAnchorPoint(points[0], ref originAnchor);
					points[points.Count - 1] = link.DestinationConnection.NearestAnchorPoint(
						points[points.Count - 1], ref destinationAnchor);
					link.SetOriginAnchor(originAnchor);
					link.SetDestinationAnchor(destinationAnchor);
					break;
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised when a run has ended.
		/// </summary>
		public event EventHandler LayoutComplete;

		/// <summary>
		/// Raises LayoutComplete, unless SuppressCompleteEvent is set.
		/// </summary>
		protected void OnLayoutComplete(EventArgs e)
		{
			if (LayoutComplete != null && !SuppressCompleteEvent)
				LayoutComplete(this, e);
		}

		/// <summary>
		/// Gets or sets whether LayoutComplete is withheld, while a layout runs other layouts.
		/// </summary>
		protected bool SuppressCompleteEvent { get; set; }

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a handler the engine reports its progress to.
		/// </summary>
		[Browsable(false)]
		public virtual LayoutProgress Progress
		{
			get { return progress; }
			set { progress = value; }
		}

		/// <summary>
		/// Gets or sets a handler called for each arranged node, with its bounds before the layout.
		/// </summary>
		[Browsable(false)]
		public virtual LayoutNode LayoutNode
		{
			get { return layoutNode; }
			set { layoutNode = value; }
		}

		/// <summary>
		/// Gets or sets a handler called for each arranged link.
		/// </summary>
		[Browsable(false)]
		public virtual LayoutLink LayoutLink
		{
			get { return layoutLink; }
			set { layoutLink = value; }
		}

		/// <summary>
		/// Gets or sets how the graphs that are not connected to each other are placed.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(MultipleGraphsPlacement.Horizontal)]
		public MultipleGraphsPlacement MultipleGraphsPlacement
		{
			get { return multipleGraphsPlacement; }
			set { multipleGraphsPlacement = value; }
		}

		/// <summary>
		/// Gets or sets the distance between the arranged graphs and from the diagram's corner.
		/// </summary>
		[Category("Settings")]
		public Size Margins
		{
			get { return margins; }
			set { margins = value; }
		}

		/// <summary>
		/// Gets or sets whether the nodes attached to a group are arranged as one piece with it.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool KeepGroupLayout
		{
			get { return keepGroupLayout; }
			set { keepGroupLayout = value; }
		}

		/// <summary>
		/// Gets or sets how the ends of the arranged links are placed at anchor points.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(Anchoring.Ignore)]
		public Anchoring Anchoring
		{
			get { return anchoring; }
			set { anchoring = value; }
		}

		/// <summary>
		/// Gets or sets whether the graphs are arranged on several threads at once.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public virtual bool EnableParallelism
		{
			get { return enableParallelism; }
			set { enableParallelism = value; }
		}

		/// <summary>
		/// Gets or sets how many threads at most arrange graphs with EnableParallelism; -1 puts
		/// no limit.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(-1)]
		public virtual int MaxDegreeOfParallelism
		{
			get { return maxDegreeOfParallelism; }
			set { maxDegreeOfParallelism = value; }
		}

		#endregion

		LayoutProgress progress;
		LayoutNode layoutNode;
		LayoutLink layoutLink;
		MultipleGraphsPlacement multipleGraphsPlacement;
		Size margins;
		bool keepGroupLayout;
		Anchoring anchoring;
		bool enableParallelism;
		int maxDegreeOfParallelism;

		double xOffset, yOffset;
		ArrayList graphBounds;
		ArrayList processedNodes;
		ArrayList processedLinks;
	}
}
