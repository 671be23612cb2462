using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows;
using IxvoTran.Layout;
using System.Runtime.InteropServices;


namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Allows you to organize diagram nodes in automatically arranged structures.
	/// </summary>
	[ComVisible(true)]
	public abstract class Layout : ILayout
	{
		/// <summary>
		/// Initializes a new instance of the Layout class.
		/// </summary>
		protected Layout()
		{
			_progress = null;
			_layoutNode = null;
			_layoutLink = null;
			_multipleGraphsPlacement = MultipleGraphsPlacement.Horizontal;
			_margins = DefaultMarginValue;
			_anchoring = Anchoring.Ignore;
			_keepGroupLayout = false;
		}


		LayoutProgress _progress;
		LayoutNode _layoutNode;
		LayoutLink _layoutLink;
		MultipleGraphsPlacement _multipleGraphsPlacement;
		Size _margins;
		bool _keepGroupLayout;
		double _xOffset, _yOffset;
		List<object> _graphBounds;
		List<object> _processedNodes, _processedLinks;
		Anchoring _anchoring;


		/// <summary>
		/// Performs the actual arrangement of the specified items.
		/// </summary>
		/// <param name="diagram">Diagram instance that contains the items to be arranged.</param>
		/// <param name="items">The items to be arranged, or null to arrange all items.</param>
		/// <returns>True if the items were arranged.</returns>
		internal abstract bool ArrangeCore(Diagram diagram, IEnumerable items);


		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public abstract string Name
		{
			get;
		}


		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal abstract Size DefaultMarginValue
		{
			get;
		}


		/// <summary>
		/// Arranges the items of a diagram according to the layout rules.
		/// </summary>
		/// <param name="diagram">Diagram instance to be arranged.</param>
		public virtual bool Arrange(Diagram diagram)
		{
			return Arrange(diagram, (DiagramItemCollection)null);
		}


		/// <summary>
		/// Arranges some of the items of a diagram according to the layout rules.
		/// </summary>
		/// <param name="diagram">Diagram instance that contains the item collection to be arranged.</param>
		/// <param name="items">Collection of DiagramItem indicating the nodes to be arranged. If this parameter is null, all diagram items will be arranged.</param>
		public virtual bool Arrange(Diagram diagram, DiagramItemCollection items)
		{
			return ArrangeCore(diagram, items);
		}


		/// <summary>
		/// Arranges the items of a virtualized diagram according to the layout rules.
		/// </summary>
		/// <param name="diagram">Diagram instance to be arranged.</param>
		/// <returns>True if the diagram was arranged.</returns>
		public virtual bool Arrange(VirtualizingDiagram diagram)
		{
			return Arrange(diagram, (List<VirtualItem>)null);
		}


		/// <summary>
		/// Arranges some of the items of a virtualized diagram according to the layout rules.
		/// </summary>
		/// <param name="diagram">Diagram instance that contains the item collection to be arranged.</param>
		/// <param name="items">Collection of DiagramItem indicating the nodes to be arranged. If this parameter is null, all diagram items will be arranged.</param>
		/// <returns>True if the diagram items were arranged.</returns>
		internal virtual bool Arrange(VirtualizingDiagram diagram, List<VirtualItem> items)
		{
			if (ArrangeCore(diagram, items))
			{
				diagram.UpdateViewport();
				return true;
			}
			return false;
		}


		/// <summary>
		/// Must be paired with EndLayout. It suspends redraw and groups the changes into one
		/// composite operation, and it resets the placement offsets to the margins along with the
		/// lists of bounds, nodes and links.
		/// </summary>
		internal virtual void StartLayout(Diagram diagram)
		{
			diagram.StartDelayUpdate();
			// Unless KeepGroupLayout is set, groups are disabled so moving a node doesn't drag
			// attached nodes during layout. EndLayout enables them again.
			if (!_keepGroupLayout)
				diagram.DisabledGroups = true;

			diagram.StartTotalChange();

			_xOffset = _margins.Width;
			_yOffset = _margins.Height;

			_graphBounds = new List<object>();

			_processedNodes = new List<object>();
			_processedLinks = new List<object>();
		}


		internal virtual void EndLayout(Diagram diagram)
		{
			EndLayout(diagram, true);
		}


		/// <summary>
		/// Commit keeps all layout changes as one undoable operation, while cancel rolls them back.
		/// </summary>
		internal virtual void EndLayout(Diagram diagram, bool commit)
		{
			diagram.Invalidate();

			if (commit)
				diagram.CommitCompositeOperation();
			else
				diagram.CancelCompositeOperation();

			if (!_keepGroupLayout)
				diagram.DisabledGroups = false;

			diagram.EndDelayUpdate();
		}


		internal virtual FCGraph BuildGraph(Diagram diagram, IEnumerable items)
		{
			VirtualizingDiagram virtualDiagram = diagram as VirtualizingDiagram;
			if (virtualDiagram != null)
				return new VirtualFCGraph(virtualDiagram, items, _keepGroupLayout);
			else
				return new FCGraph(diagram, items, _keepGroupLayout);
		}


		internal AbstractFCNode FindNode(FCGraph graph, object node)
		{
			if (node != null)
			{
				foreach (AbstractFCNode fcNode in graph.Nodes)
					if (fcNode.Owner == node)
						return fcNode;
			}

			return null;
		}


		/// <summary>
		/// Splits the graph into connected components when split is set. Depending on the placement
		/// mode, components are sorted by node count, ascending or descending. List.Sort is
		/// unstable, so equal-sized components may change order.
		/// </summary>
		internal IGraph[] Split(IGraph graph, Diagram diagram, bool split, bool reversedLinks)
		{
			if (split)
			{
				List<IGraph> split_graphs = new List<IGraph>(GraphSplitter.Split(
					graph, new FCGraphBuilder(diagram, reversedLinks)));

				Comparison<IGraph> comparer = delegate(IGraph a, IGraph b)
				{
					if (_multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortAscending ||
						_multipleGraphsPlacement == MultipleGraphsPlacement.VerticalSortAscending)
						return a.Nodes.Count.CompareTo(b.Nodes.Count);
					else if (_multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortDescending ||
						_multipleGraphsPlacement == MultipleGraphsPlacement.VerticalSortDescending)
						return -a.Nodes.Count.CompareTo(b.Nodes.Count);
					else
						return 0;
				};

				split_graphs.Sort(comparer);

				return split_graphs.ToArray();
			}
			else
			{
				return new IGraph[] { graph };
			}
		}


		internal IGraph[] Filter<TParam>(IGraph[] graphs, Predicate<IGraph, TParam> predicate, TParam param)
		{
			List<IGraph> list = new List<IGraph>();

			foreach (IGraph graph in graphs)
				if (predicate(graph, param))
					list.Add(graph);

			return list.ToArray();
		}


		internal IGraph[] Filter(IGraph[] graphs, INode node)
		{
			return Filter<INode>(graphs, ContainsNode, node);
		}


		internal bool ContainsNode(IGraph graph, INode node)
		{
			return graph.Nodes.Contains(node);
		}


		/// <summary>
		/// Returns null when no Progress callback is set, so the algorithm can skip its progress
		/// reporting.
		/// </summary>
		internal IxvoTran.Layout.LayoutProgress CreateProgressDelegate()
		{
			if (_progress == null)
				return null;
			else
				return new IxvoTran.Layout.LayoutProgress(this.OnLayoutProgress);
		}


		void OnLayoutProgress(int current, int total)
		{
			if (_progress != null)
				_progress(current, total);
		}


		void OnLayoutNode(object node, Rect oldBounds)
		{
			if (_layoutNode != null)
				_layoutNode(node, oldBounds);
		}


		void OnLayoutLink(object link)
		{
			if (_layoutLink != null)
				_layoutLink(link);
		}


		internal void MoveGraph(FCGraph graph)
		{
			MoveGraph(graph, false);
		}


		internal void MoveGraph(FCGraph graph, bool moveLinks)
		{
			double dx = 0;
			double dy = 0;

			MoveGraph(graph, moveLinks, out dx, out dy);
		}


		/// <summary>
		/// For every placement except MinimalArea the graph is shifted so its top-left corner sits
		/// at the running offset, and the offset then advances by its width or height plus the
		/// margin. For example, with margin 10 and a first graph 100 wide, the next graph starts at
		/// x = 120. MinimalArea only records the bounds; the graphs are moved later in
		/// ArrangeMinimalArea, and dx and dy are 0.
		/// </summary>
		internal void MoveGraph(FCGraph graph, bool moveLinks, out double dx, out double dy)
		{
			Rect gr = graph.GetBounds(true);

			if (_multipleGraphsPlacement != MultipleGraphsPlacement.MinimalArea)
			{
				dx = _xOffset - gr.X;
				dy = _yOffset - gr.Y;

				// Without moveLinks only the nodes move, and link points are left for the caller
				// to rebuild.
				if (!moveLinks)
				{
					foreach (AbstractFCNode node in graph.Nodes)
					{
						Rect nr = node.Bounds;
						nr.X += dx;
						nr.Y += dy;
						node.Bounds = nr;
					}
				}
				else
				{
					MoveGraph(graph, dx, dy);
				}

				if (_multipleGraphsPlacement == MultipleGraphsPlacement.Horizontal ||
					_multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortAscending ||
					_multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortDescending)
					_xOffset += gr.Width + _margins.Width;
				else if (_multipleGraphsPlacement == MultipleGraphsPlacement.Vertical ||
					_multipleGraphsPlacement == MultipleGraphsPlacement.VerticalSortAscending ||
					_multipleGraphsPlacement == MultipleGraphsPlacement.VerticalSortDescending)
					_yOffset += gr.Height + _margins.Height;
			}
			else
			{
				_graphBounds.Add(new CoupleObjectBounds(graph, gr));
				dx = 0;
				dy = 0;
			}
		}


		internal void MoveGraph(FCGraph graph, double xoffset, double yoffset)
		{
			foreach (AbstractFCNode node in graph.Nodes)
			{
				Rect nr = node.Bounds;
				nr.X += xoffset;
				nr.Y += yoffset;
				node.Bounds = nr;
			}

			foreach (AbstractFCLink link in graph.Links)
			{
				for (int i = 0; i < link.Points.Count; i++)
				{
					Point p = link.Points[i];
					p.X += xoffset;
					p.Y += yoffset;
					link.Points[i] = p;
				}
			}
		}

		/// <summary>
		/// With onlyEndPoints and more than two points, or with onlyAnchoring, the inner route is
		/// kept and only the end points are touched. Otherwise the whole route is rebuilt by
		/// ArrangePoints. Links marked IgnoreLayout are left alone.
		/// </summary>
		internal void UpdateLinkAnchoring(DiagramLink link, bool onlyEndPoints, bool onlyAnchoring)
		{
			if (link.IgnoreLayout)
				return;

			if ((link.ControlPoints.Count == 2 || !onlyEndPoints) && !onlyAnchoring)
			{
				link.ArrangePoints(_anchoring, true);
			}
			else
			{
				// The anchor indices are read before the end points move, so Keep and Reassign
				// start from the values the link had on entry.
				int oa = link.OriginAnchor;
				int da = link.DestinationAnchor;

				if (!onlyAnchoring)
				{
					// Clips each end point to the node outline along the line from the node centre
					// to the neighbouring control point. This needs at least two control points.
					link.ControlPoints[0] = link.OriginConnection.GetIntersection(
						link.Origin.GetCenter(), link.ControlPoints[1]);

					link.ControlPoints[link.ControlPoints.Count - 1] = link.DestinationConnection.GetIntersection(
						link.ControlPoints[link.ControlPoints.Count - 2], link.Destination.GetCenter());
				}

				switch (_anchoring)
				{
					case Anchoring.Ignore:
						// Done.
						break;
					case Anchoring.Keep:
						// Resetting to -1 before assigning the old index forces the setter to
						// reapply the anchor and snap the moved end point back onto it, since
						// assigning the same value again would not trigger that.
						if (oa >= 0)
						{
							link.OriginAnchor = -1;
							link.OriginAnchor = oa;
						}

						if (da >= 0)
						{
							link.DestinationAnchor = -1;
							link.DestinationAnchor = da;
						}
						break;
					case Anchoring.Reassign:
						// Reassign snaps each end to the nearest anchor of its node; oa and da
						// receive the chosen indices, which are then stored without further point
						// adjustment.
						link.ControlPoints[0] = link.Origin.GetNearestAnchor(
							link.ControlPoints[0], link, false, ref oa);

						link.ControlPoints[link.ControlPoints.Count - 1] = link.Destination.GetNearestAnchor(
							link.ControlPoints[link.ControlPoints.Count - 1], link, true, ref da);

						link.SetOrgnAnchor(oa);
						link.SetDestAnchor(da);
						break;
				}
			}
		}


		internal void RegisterNodes(FCGraph graph)
		{
			foreach (AbstractFCNode node in graph.Nodes)
				RegisterNode(node);
		}


		internal void RegisterLinks(FCGraph graph)
		{
			foreach (AbstractFCLink link in graph.Links)
				RegisterLink(link);
		}


		/// <summary>
		/// Records the node with its bounds at registration time, which the LayoutNode callback
		/// later receives as the old bounds. It should therefore be called before the node is
		/// moved.
		/// </summary>
		internal void RegisterNode(AbstractFCNode node)
		{
			if (node.IgnoreLayout)
				return;

			if (node.Owner == null)
				return;

			_processedNodes.Add(new CoupleObjectBounds(node.Owner, node.Bounds));
		}


		internal void RegisterLink(AbstractFCLink link)
		{
			if (link.IgnoreLayout)
				return;

			_processedLinks.Add(link.Owner);
		}


		internal void RegisterLink(DiagramLink link)
		{
			if (link.IgnoreLayout)
				return;

			_processedLinks.Add(link);
		}


		/// <summary>
		/// Fires the node and link callbacks only after the layout, in registration order. Nothing
		/// is called if StartLayout never ran.
		/// </summary>
		internal void ProcessRegisteredObjects()
		{
			if (_processedNodes != null)
			{
				foreach (CoupleObjectBounds co in _processedNodes)
					OnLayoutNode(co.Obj, co.Bounds);
			}

			if (_processedLinks != null)
			{
				foreach (object o in _processedLinks)
					OnLayoutLink(o);
			}
		}



		/// <summary>
		/// Packs the bounds recorded by MoveGraph and moves every graph, links included, onto its
		/// packed position. It only has an effect when MoveGraph ran in MinimalArea mode after
		/// StartLayout.
		/// </summary>
		internal void ArrangeMinimalArea()
		{
			if (_multipleGraphsPlacement == MultipleGraphsPlacement.MinimalArea)
			{
				List<object> arrangedBounds;
				MinimalArea.Arrange(_margins, _graphBounds, out arrangedBounds);

				foreach (CoupleObjectBounds co in arrangedBounds)
				{
					FCGraph graph = co.Obj as FCGraph;
					// The packed bounds were measured with GetBounds(true), and the offset uses
					// the same bounds.
					Rect gr = graph.GetBounds(true);
					double xoffset = co.Bounds.X - gr.X;
					double yoffset = co.Bounds.Y - gr.Y;

					MoveGraph(graph, xoffset, yoffset);
				}
			}
		}


		internal void ArrangeSimple(FCGraph graph, IxvoTran.Layout.Orientation orientation,
			double offset)
		{
			ArrangeSimple(graph, orientation, offset, new Point(0, 0));
		}


		internal void ArrangeSimple(FCGraph graph, IxvoTran.Layout.Orientation orientation,
			double offset, Point margin)
		{
			double x = margin.X;
			double y = margin.Y;

			foreach (AbstractFCNode node in graph.Nodes)
			{
				node.Center = new Point(x, y);

				if (orientation == IxvoTran.Layout.Orientation.Horizontal)
					x += offset;
				else
					y += offset;
			}
		}


		/// <summary>
		/// Gets or sets a callback function that receives information about the progress of the layout operation.
		/// </summary>
		[DefaultValue((string)null)]
		public virtual LayoutProgress Progress
		{
			get
			{
				return _progress;
			}
			set
			{
				_progress = value;
			}
		}


		/// <summary>
		/// Gets or sets a callback for when a node has been moved during the layout operation.
		/// </summary>
		[DefaultValue((string)null)]
		public virtual LayoutNode LayoutNode
		{
			get { return _layoutNode; }
			set { _layoutNode = value; }
		}


		/// <summary>
		/// Gets or sets a callback function that is notified when the layout operation has adjusted a link.
		/// </summary>
		[DefaultValue((string)null)]
		public virtual LayoutLink LayoutLink
		{
			get { return _layoutLink; }
			set { _layoutLink = value; }
		}


		/// <summary>
		/// Specifies how multiple graphs will be placed, relatively to each other, after arranging the diagram.
		/// </summary>
		[Category("Settings")]
		[Description("Indicates how multiple independent graphs in the diagram should be positioned relatively to each other.")]
		[DefaultValue(typeof(MultipleGraphsPlacement), "Horizontal")]
		public MultipleGraphsPlacement MultipleGraphsPlacement
		{
			get
			{
				return _multipleGraphsPlacement;
			}
			set
			{
				_multipleGraphsPlacement = value;
			}
		}


		/// <summary>
		/// Gets or sets the diagram margins, i.e. the distance between the top-left corner of the smallest
		/// rectangle containing the arranged diagram and the top-left point of the document bounds.
		/// </summary>
		[Category("Settings")]
		[Description("The distance between the top-left corner of the smallest rectangle containing the arranged diagram and the top-left point of the document bounds.")]
		public Size Margins
		{
			get
			{
				return _margins;
			}
			set
			{
				_margins = value;
			}
		}


		/// <summary>
		/// Determines whether the Margins property has changed.
		/// </summary>
		/// <returns>True if the Margins property has changed; otherwise false.</returns>
		bool ShouldSerializeMargins()
		{
			return !_margins.Equals(DefaultMarginValue);
		}


		/// <summary>
		/// Resets the Margins property value.
		/// </summary>
		void ResetMargins()
		{
			_margins = DefaultMarginValue;
		}


		/// <summary>
		/// Gets or sets a value indicating whether the node disposition within groups is kept intact
		/// after the layout operation.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		[Description("A flag specifying whether the node disposition within groups is kept intact.")]
		public bool KeepGroupLayout
		{
			get
			{
				return _keepGroupLayout;
			}
			set
			{
				_keepGroupLayout = value;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating how to align the links to the anchor points of nodes.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies how to align links to the anchor points of nodes.")]
		[DefaultValue(typeof(Anchoring), "Ignore")]
		public Anchoring Anchoring
		{
			get
			{
				return _anchoring;
			}
			set
			{
				_anchoring = value;
			}
		}


		/// <summary>
		/// Turns the link into a cascading one and tidies its route by removing duplicate and
		/// collinear middle points. Its starting direction is then set from the first segment. With
		/// cascadingOnly, links that are not already cascading are skipped.
		/// </summary>
		internal static void SetLinkCascadingOrientation(AbstractFCLink link,
			bool cascadingOnly, bool setLinkUniquePts)
		{
			FCLink fl = link as FCLink;
			if (fl == null)
				return;
			if (fl.Link.IgnoreLayout)
				return;
			if (cascadingOnly && fl.Link.Shape != LinkShape.Cascading)
				return;

			// Set the internal link as Cascading.
			fl.Link.Shape = LinkShape.Cascading;

			List<Point> pointsCollection = Utilities.Clone(link.Points);
			pointsCollection = Unique(pointsCollection);

			if (setLinkUniquePts)
				SetPoints((ILink)link, pointsCollection);

			RemoveMidleSegmentPoint((ILink)link, false);

			ResetLinkCascadingOrientation((AbstractFCLink)fl);
		}


		internal static void ResetLinkCascadingOrientation(AbstractFCLink link)
		{
			FCLink fl = link as FCLink;
			if (fl == null)
				return;

			// The tolerance is e^-10, about 4.5e-5.
			double Epsilon = Math.Pow(Math.E, -10);

			Point sp = fl.Link.ControlPoints[0];
			Point ep = fl.Link.ControlPoints[1];

			// A first segment with no X change is vertical, so the cascade starts vertically.
			if (Math.Abs(sp.X - ep.X) <= Epsilon)
				fl.Link.CascadeStartHorizontal = false;
			else
				fl.Link.CascadeStartHorizontal = true;
		}


		internal static void SetLinkCascadingOrientation(DiagramLink link, bool cascadingOnly,
			bool setLinkUniquePts)
		{
			if (link.IgnoreLayout)
				return;
			if (cascadingOnly && link.Shape != LinkShape.Cascading)
				return;

			// Set the internal link as Cascading.
			link.Shape = LinkShape.Cascading;

			List<Point> pointsCollection = Utilities.Clone(link.ControlPoints);
			pointsCollection = Unique(pointsCollection);

			if (setLinkUniquePts)
				SetPoints(link, pointsCollection);

			RemoveMidleSegmentPoint(link, false);

			ResetLinkCascadingOrientation(link);
		}

		/// <summary>
		/// Abjust link's source and destination positions to the source and
		/// destination node.
		/// </summary>
		/// <param name="link">
		/// Diagram link to adjust positions for.
		/// </param>
		internal static void PutEndsAtNodeBorders(DiagramLink link)
		{
			if (link.IgnoreLayout)
				return;
			// Node sides segment points.
			List<Point> segmentPoints = link.Origin.GetOutlinePoly();

			ResetPosition(true, segmentPoints, link);

			Point sp = link.ControlPoints[0];
			link.ControlPoints[0] = IntersectOutlinePoints(
				segmentPoints, sp, link.ControlPoints[1], sp);

			segmentPoints = link.Destination.GetOutlinePoly();

			ResetPosition(false, segmentPoints, link);

			Point ep = link.ControlPoints[link.ControlPoints.Count - 1];
			link.ControlPoints[link.ControlPoints.Count - 1] = IntersectOutlinePoints(
				segmentPoints, link.ControlPoints[link.ControlPoints.Count - 2], ep, ep);
		}


		/// <summary>
		/// Change positions of link's inner point.
		/// </summary>
		/// <remarks>
		/// After arrange all the nodes is no sense to arrange inner link points,
		/// because the will be and so normal in whole area and every internal link
		/// points should be moved in the direction where has been moved link itself.
		/// </remarks>
		/// <param name="link">
		/// Diagram link to transfer.
		/// </param>
		/// <param name="xToMove">
		/// Horizontal offset.
		/// </param>
		/// <param name="yToMove">
		/// Vertical offset.
		/// </param>
		internal static void MoveInnerLinkPoints(AbstractFCLink link, double xToMove, double yToMove)
		{
			// For a cascading link the points next to each end move only along the axis that keeps
			// their segment to the end point straight. Which axis that is depends on the starting
			// direction and on whether the segment count is odd. The remaining inner points move
			// freely, and for other shapes all inner points shift by the full offset.
			FCLink fl = link as FCLink;
			if (fl == null)
				return;

			int pointsCount = fl.Link.ControlPoints.Count;

			if (fl.Link.Shape == LinkShape.Cascading)
			{
				if (!fl.Link.CascadeStartHorizontal)
				{
					Point p = fl.Link.ControlPoints[1];
					p.Y += yToMove;
					fl.Link.ControlPoints[1] = p;

					if (fl.Link.SegmentCount % 2 != 0)
					{
						Point ep = fl.Link.ControlPoints[pointsCount - 2];
						ep.Y += yToMove;
						fl.Link.ControlPoints[pointsCount - 2] = ep;
					}
					else
					{
						Point ep = fl.Link.ControlPoints[pointsCount - 2];
						ep.X += xToMove;
						fl.Link.ControlPoints[pointsCount - 2] = ep;
					}
				}
				else
				{
					Point p = fl.Link.ControlPoints[1];
					p.X += xToMove;
					fl.Link.ControlPoints[1] = p;

					if (fl.Link.SegmentCount % 2 != 0)
					{
						Point ep = fl.Link.ControlPoints[pointsCount - 2];
						ep.X += xToMove;
						fl.Link.ControlPoints[pointsCount - 2] = ep;
					}
					else
					{
						Point ep = fl.Link.ControlPoints[pointsCount - 2];
						ep.Y += yToMove;
						fl.Link.ControlPoints[pointsCount - 2] = ep;
					}
				}

				LoopInternalLinkPts(fl, xToMove, yToMove, 2, pointsCount - 2);
			}
			else
			{
				LoopInternalLinkPts(fl, xToMove, yToMove, 1, pointsCount - 1);
			}
		}


		private static void LoopInternalLinkPts(AbstractFCLink link,
			double xOffset, double yOffset, int strtLoop, int endLoop)
		{
			FCLink fl = link as FCLink;
			if (fl == null)
				return;

			for (int index = strtLoop; index < endLoop; index++)
			{
				Point fltCntrlPts = fl.Link.ControlPoints[index];
				fltCntrlPts.X += xOffset;
				fltCntrlPts.Y += yOffset;
				fl.Link.ControlPoints[index] = fltCntrlPts;
			}
		}


		/// <summary>
		/// Intersects the outline edges with the line through pf that runs along the segment's
		/// axis, and returns the crossing nearest to pf. If nothing crosses, pf comes back
		/// unchanged. The closing edge from the last outline point to the first is not scanned,
		/// since the loop stops one edge early.
		/// </summary>
		internal static Point IntersectOutlinePoints(List<Point> segmentPoints,
			Point sp, Point ep, Point pf)
		{
			List<object> segmentPtsY = new List<object>();

			if (IsSegmentHozizontalCascadinStyle(sp, ep))
			{
				for (int counter = 0; counter < segmentPoints.Count - 1; counter++)
				{
					Point point1 = new Point();
					Point point2 = new Point();
					double yValue;
					point1 = segmentPoints[counter];
					point2 = segmentPoints[(counter + 1) % segmentPoints.Count];

					if (LinkOperations.LagrangeInterpolation(true, point1, point2, pf, out yValue))
						if (IsInSegment(point1, point2, yValue, true))
							segmentPtsY.Add(yValue);
				}

				if (segmentPtsY.Count > 0)
				{
					// For a horizontal segment the collected values are X coordinates, despite the
					// variable names.
					double difference = Math.Abs((double)segmentPtsY[0] - pf.X);
					double intersectPoint = (double)segmentPtsY[0];

					foreach (object o in segmentPtsY)
					{
						double yVal = (double)o;
						if (Math.Abs(yVal - pf.X) < difference)
						{
							difference = Math.Abs(yVal - pf.X);
							intersectPoint = yVal;
						}
					}

					return new Point(intersectPoint, pf.Y);
				}
			}
			else
			{
				for (int counter = 0; counter < segmentPoints.Count - 1; counter++)
				{
					Point point1 = new Point();
					Point point2 = new Point();
					double xValue;
					point1 = segmentPoints[counter];
					point2 = segmentPoints[(counter + 1) % segmentPoints.Count];

					if (LinkOperations.LagrangeInterpolation(false, point1, point2, pf, out xValue))
						if (IsInSegment(point1, point2, xValue, false))
							segmentPtsY.Add(xValue);
				}

				if (segmentPtsY.Count > 0)
				{
					double difference = Math.Abs((double)segmentPtsY[0] - pf.Y);
					double intrsctPnt = (double)segmentPtsY[0];

					foreach (object o in segmentPtsY)
					{
						double xVal = (double)o;
						if (Math.Abs(xVal - pf.Y) < difference)
						{
							difference = Math.Abs(xVal - pf.Y);
							intrsctPnt = xVal;
						}
					}

					return new Point(pf.X, intrsctPnt);
				}
			}

			return pf;
		}


		internal static bool IsInSegment(Point spSgmnt, Point epSgmnt, double checkPnt, bool xFlag)
		{
			if (xFlag)
				return (checkPnt - Math.Min(spSgmnt.X, epSgmnt.X) >= 0) &&
					(checkPnt - Math.Max(spSgmnt.X, epSgmnt.X) <= 0);
			else
				return (checkPnt - Math.Min(spSgmnt.Y, epSgmnt.Y) >= 0) &&
					(checkPnt - Math.Max(spSgmnt.Y, epSgmnt.Y) <= 0);
		}


		/// <summary>
		/// If a link end lies outside the outline's extent across the segment's axis, it is moved
		/// to the extreme outline point on that side. The adjacent point is then moved along with
		/// it so the first segment stays straight. The extent scan skips the last outline point.
		/// </summary>
		internal static void ResetPosition(bool orgnFlag, List<Point> segmentPoints, DiagramLink link)
		{
			int startPoint = 0;
			int endPoint = 1;

			if (!orgnFlag)
			{
				startPoint = link.ControlPoints.Count - 1;
				endPoint = link.ControlPoints.Count - 2;
			}

			Point startSegment = link.ControlPoints[startPoint];
			Point endSegment = link.ControlPoints[endPoint];

			bool orientation = IsSegmentHozizontalCascadinStyle(startSegment, endSegment);

			Point downPoint = segmentPoints[0];
			Point upPoint = segmentPoints[0];

			for (int counter = 1; counter < segmentPoints.Count - 1; counter++)
			{
				Point segmentPoint = segmentPoints[counter];
				if (orientation)
				{
					if (upPoint.Y > segmentPoint.Y)
						upPoint.Y = segmentPoint.Y;

					if (downPoint.Y < segmentPoint.Y)
						downPoint.Y = segmentPoint.Y;
				}
				else
				{
					if (upPoint.X > segmentPoint.X)
						upPoint.X = segmentPoint.X;

					if (downPoint.X < segmentPoint.X)
						downPoint.X = segmentPoint.X;
				}
			}

			if (!orientation)
			{
				if (startSegment.X > upPoint.X && startSegment.X < downPoint.X)
					return;

				if (startSegment.X < upPoint.X)
				{
					link.ControlPoints[startPoint] = upPoint;
					endSegment.X = upPoint.X;
					link.ControlPoints[endPoint] = endSegment;
				}
				else if (startSegment.X > downPoint.X)
				{
					link.ControlPoints[startPoint] = downPoint;
					endSegment.X = downPoint.X;
					link.ControlPoints[endPoint] = endSegment;
				}
			}
			else
			{
				if (startSegment.Y > upPoint.Y && startSegment.Y < downPoint.Y)
					return;

				if (startSegment.Y < upPoint.Y)
				{
					link.ControlPoints[startPoint] = upPoint;
					endSegment.Y = upPoint.Y;
					link.ControlPoints[endPoint] = endSegment;
				}
				else if (startSegment.Y > downPoint.Y)
				{
					link.ControlPoints[startPoint] = downPoint;
					endSegment.Y = downPoint.Y;
					link.ControlPoints[endPoint] = endSegment;
				}
			}
		}

		/// <summary>
		/// Check is the start segment point horizontal. 
		/// </summary>
		/// <param name="pt1">
		/// First point of the segment.
		/// </param>
		/// <param name="pt2">
		/// Second point of the segment.
		/// </param>
		/// <returns>
		/// True if the segment is horizontal, and false if the segment is vertical.
		/// </returns>
		internal static bool IsSegmentHozizontalCascadinStyle(Point pt1, Point pt2)
		{
			// Segments with less than 0.01 X difference are treated as vertical, and all others as
			// horizontal.
			if (Math.Abs(pt1.X - pt2.X) <= 0.01)
				return false;
			else
				return true;
		}


		internal static void ResetLinkCascadingOrientation(DiagramLink link)
		{
			double Epsilon = Math.Pow(Math.E, -10);

			Point sp = link.ControlPoints[0];
			Point ep = link.ControlPoints[1];

			if (Math.Abs(sp.X - ep.X) <= Epsilon)
				link.CascadeStartHorizontal = false;
			else
				link.CascadeStartHorizontal = true;
		}


		/// <summary>
		/// Drops each middle point whose neighbours two apart share an X or a Y but not both,
		/// merging straight runs of a right-angled route. The test reads the link's current points
		/// while removals go to a copy, so every triple is judged against the unmodified route.
		/// </summary>
		internal static void RemoveMidleSegmentPoint(ILink link, bool uniq)
		{
			List<Point> pointsCollection = Utilities.Clone(link.Points);

			if (uniq)
			{
				SetPoints(link, Unique(pointsCollection));
				pointsCollection = Utilities.Clone(link.Points);
			}

			double Epsilon = Math.Pow(Math.E, -10);

			// Remove deletes by value, so a point that appears more than once loses its first
			// occurrence, which may not be the one at index + 1.
			for (int index = 0; index < link.Points.Count - 2; index++)
				if ((Math.Abs(link.Points[index].X - link.Points[index + 2].X) < Epsilon &&
					Math.Abs(link.Points[index].Y - link.Points[index + 2].Y) > Epsilon) ||
					(Math.Abs(link.Points[index].Y - link.Points[index + 2].Y) < Epsilon &&
					Math.Abs(link.Points[index].X - link.Points[index + 2].X) > Epsilon))
					pointsCollection.Remove(link.Points[index + 1]);

			// A route reduced to its two ends gets the midpoint inserted twice, giving four
			// points, so it stays a cascading shape with editable middle segments.
			if (pointsCollection.Count == 2)
			{
				Point midPt = PointOperations.MiddlePoint(pointsCollection[0], pointsCollection[1]);
				pointsCollection.Insert(1, midPt);
				pointsCollection.Insert(1, midPt);
			}

			SetPoints(link, pointsCollection);
		}


		internal static void SetPoints(ILink link, List<Point> ptsCllctn)
		{
			List<Point> resultPts = new List<Point>();
			for (int counter = 0; counter < ptsCllctn.Count; counter++)
				resultPts.Add(ptsCllctn[counter]);

			link.SetPoints(resultPts);
		}


		/// <summary>
		/// Returns the first and last points followed by the inner points with exact duplicates
		/// dropped, keeping their first-seen order. The last point is added second only so
		/// duplicates of it are skipped, then moved back to the end. Example: A,B,C,B,D gives
		/// A,B,C,D. Needs at least one point; an empty list throws.
		/// </summary>
		internal static List<Point> Unique(List<Point> ptsCllctn)
		{
			int index;
			List<Point> newPtsCollection = new List<Point>(0);

			newPtsCollection.Add(ptsCllctn[0]);
			newPtsCollection.Add(ptsCllctn[ptsCllctn.Count - 1]);

			for (int stpndx = 1; stpndx < ptsCllctn.Count - 1; stpndx++)
			{
				index = IndexOf(newPtsCollection, ptsCllctn[stpndx]);
				if (index >= 0)
					continue;
				newPtsCollection.Add(ptsCllctn[stpndx]);
			}

			// Moves the last point, held at index 1 during the scan, back to the end of the list.
			Point tmpPt = newPtsCollection[1];
			newPtsCollection.RemoveAt(1);
			newPtsCollection.Add(tmpPt);

			return newPtsCollection;
		}


		internal static int IndexOf(List<Point> ptsCllctn, Point pt)
		{
			for (int count = 0; count < ptsCllctn.Count; count++)
				if (ptsCllctn[count] == pt)
					return count;

			return -1;
		}


		/// <summary>
		/// Same merging as the ILink overload; when uniq is set the copy is taken again after the
		/// link has received the unique points.
		/// </summary>
		internal static void RemoveMidleSegmentPoint(DiagramLink link, bool uniq)
		{
			List<Point> pointsCollection = Utilities.Clone(link.ControlPoints);

			if (uniq)
			{
				SetPoints(link, Unique(pointsCollection));
				pointsCollection = Utilities.Clone(link.ControlPoints);
			}

			double Epsilon = Math.Pow(Math.E, -10);

			for (int index = 0; index < link.ControlPoints.Count - 2; index++)
				if ((Math.Abs(link.ControlPoints[index].X - link.ControlPoints[index + 2].X) < Epsilon &&
					Math.Abs(link.ControlPoints[index].Y - link.ControlPoints[index + 2].Y) > Epsilon) ||
					(Math.Abs(link.ControlPoints[index].Y - link.ControlPoints[index + 2].Y) < Epsilon &&
					Math.Abs(link.ControlPoints[index].X - link.ControlPoints[index + 2].X) > Epsilon))
					pointsCollection.Remove(link.ControlPoints[index + 1]);

			if (pointsCollection.Count == 2)
			{
				Point midPt = PointOperations.MiddlePoint(pointsCollection[0], pointsCollection[1]);
				pointsCollection.Insert(1, midPt);
				pointsCollection.Insert(1, midPt);
			}

			// Three points whose ends coincide form a degenerate loop; the middle point is doubled
			// to give four points.
			if (pointsCollection.Count == 3 && pointsCollection[0] == pointsCollection[2])
			{
				Point tmpPt = pointsCollection[1];
				pointsCollection.Insert(1, tmpPt);
			}

			SetPoints(link, pointsCollection);
		}


		private static void SetPoints(DiagramLink link, List<Point> points)
		{
			link.ControlPoints = points;
			link.UpdateFromPoints();
		}

		/// <summary>
		/// Self-loops get three segments, while other links let the cascade orientation be chosen
		/// automatically. The end points read here are not used afterwards.
		/// </summary>
		internal static void SetOrthogonal(ILink link)
		{
			FCLink fl = link as FCLink;
			if (fl == null)
				return;
			Point sp = fl.Link.ControlPoints[0];
			Point ep = fl.Link.ControlPoints[fl.Link.ControlPoints.Count - 1];

			if (fl.Origin != fl.Destination)
			{
				fl.Link.Shape = LinkShape.Cascading;
				fl.Link.CascadeOrientation = Diagramming.Orientation.Auto;
			}
			else
			{
				fl.Link.SegmentCount = 3;
				fl.Link.Shape = LinkShape.Cascading;
			}
		}


		/// <summary>
		/// Like SetOrthogonal, but it restores the original end points after the shape change may
		/// have moved them.
		/// </summary>
		internal static void SetOrthogonalFixEnds(ILink link)
		{
			FCLink fl = link as FCLink;
			if (fl == null)
				return;

			Point sp = fl.Link.ControlPoints[0];
			Point ep = fl.Link.ControlPoints[fl.Link.ControlPoints.Count - 1];

			if (fl.Origin != fl.Destination)
			{
				fl.Link.Shape = LinkShape.Cascading;

				fl.Link.CascadeOrientation = Diagramming.Orientation.Auto;
			}
			else
			{
				fl.Link.SegmentCount = 3;
				fl.Link.Shape = LinkShape.Cascading;
			}

			fl.Link.ControlPoints[0] = sp;
			fl.Link.ControlPoints[fl.Link.ControlPoints.Count - 1] = ep;
		}


		/// <summary>
		/// A two-argument predicate, so Filter can pass extra state without a closure.
		/// </summary>
		internal delegate bool Predicate<TObj, TParam>(TObj t, TParam p);
	}
}
