using System;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;
using Point = Microsoft.Maui.Graphics.Point;
using IxvoTran;
using IxvoTran.Graphs;

/// <summary>
/// Places the nodes of a model on a grid and routes its links orthogonally.
/// <seealso cref="LayoutOptions"/>
/// </summary>
internal class OrthogonalRouter2
{
	/// <summary>
	/// Creates new instance of the class <c>OrthogonalRouter2</c>.
	/// </summary>
	public OrthogonalRouter2() { }

	/// <summary>
	/// Arranges the nodes and routes the links according to specified settings.
	/// </summary>
	/// <param name="graph">A structure to build the layout for.</param>
	/// <param name="settings">Contains additional parameters for the algorithm.</param>
	/// <returns><c>true</c> when the layout has been calculated.</returns>
	public bool Route(IDiagramModel graph, LayoutOptions settings)
	{
		return RouteWithOptions(graph, settings, null);
	}

	/// <summary>
	/// Arranges the nodes and routes the links according to specified settings.
	/// </summary>
	/// <param name="graph">A structure to build the layout for.</param>
	/// <param name="settings">Contains additional parameters for the algorithm.</param>
	/// <param name="progress">A progress callback; not used by the algorithm.</param>
	/// <returns><c>true</c> when the layout has been calculated.</returns>
	public bool RouteWithOptions(IDiagramModel graph, LayoutOptions settings, ProgressCallback progress)
	{
		// Nodes still waiting for a cell; every node leaves this set once it is placed.
		Set<ITreeMapNode> prov = new Set<ITreeMapNode>();
		foreach (ITreeMapNode n in graph.nodes)
			prov.Add(n);

		ITreeMapNode reference = settings.StartNode;
		// SelectReference returns null when no node has outgoing links to an unvisited node, and
		// PlaceNode then receives null.
		if (reference == null)
			reference = SelectReference(graph);

		NodeGrid tree = new NodeGrid();
		tree.PlaceNode(reference, 0, 0);

		prov.Remove(reference);

		// layout bodies
		ITreeMapNode source, target;
		BuildBody(reference, tree, prov);

		PointI location;
		PointI? parentLoc;
		// Each pass attaches one unplaced node that links to or from the grid, then grows its
		// outgoing tree; the loop ends when none is connected.
		while (prov.Count > 0)
		{
			source = target = null;

			foreach (ITreeMapNode nd in prov)
			{
				foreach (IConnectorLink link in nd.OutLinkSet)
					if (tree.HasNode(link.Destination))
					{
						source = nd;
						target = link.Destination;
						break;
					}

				if (source != null)
					break;
			}

			if (source == null)
			{
				foreach (ITreeMapNode nd in prov)
				{
					// Iterates styleInfo as the node's incoming links, taking Origin as the placed
					// neighbour.
					foreach (IConnectorLink link in nd.styleInfo)
						if (tree.HasNode(link.Origin))
						{
							source = nd;
							target = link.Origin;
							break;
						}

					if (source != null)
						break;
				}
			}

			// The remaining nodes are not connected to the grid and keep no cell.
			if (source == null)
				break;

			location = tree.PointOf(target);
			parentLoc = SuggestLocation(location, tree);
			if (parentLoc == null)	// no free cell around the target - make room
			{
				// A column is inserted at the target's X and source is placed at the target's old
				// location; the target is presumably shifted right into the new column.
				tree.InsertColumn(location.X);
				parentLoc = location;
			}

			tree.PlaceNode(source, parentLoc.Value.X, parentLoc.Value.Y);

			prov.Remove(source);
			BuildBody(source, tree, prov);
		}

		// Backward mode transposes the grid, so the bottom/right growth becomes right/bottom.
		if (settings.LayoutMode == FlowDirection.Backward)
			tree.SwapXY();

		tree.UpdateBounds();
		tree.ComputeCoordinates(0, settings.HorizontalSpacing, 0, settings.VerticalSpacing);

		foreach (ITreeMapNode nd in graph.nodes)
			if (tree.HasNode(nd))
				nd.position = tree.CenterOf(nd);

		// segments grouped by the grid line they lie on
		var horizontal = new Dictionary<int, List<PathSegment>>();
		var vertical = new Dictionary<int, List<PathSegment>>();
		foreach (IConnectorLink link in graph.layers)
		{
			List<PointI> path = null;
			PointI from = tree.PointOf(link.Origin);
			PointI to = tree.PointOf(link.Destination);
			// Links between neighbouring cells, including diagonal ones, are not routed and keep
			// their existing points.
			if (Math.Abs(from.X - to.X) > 1 || Math.Abs(from.Y - to.Y) > 1)
			{
				path = tree.RouteElbow(link.Origin, link.Destination);
				if (path == null && CanRouteAround(link, tree))
				{
					path = tree.RouteAroundBounds(link.Origin, link.Destination);
					// Alignment runs only on the detour path, not on elbow routes.
					tree.AlignSegments(path);
				}
			}

			if (path == null)
				continue;

			link.Points.Clear();
			foreach (PointI cell in path)
				link.Points.Add(tree.ToPoint(cell));
			link.Dirty = true;

			// Every stored path has at least two cells here, since it connects cells at least two
			// apart.
			bool startHorizontal = path[0].Y == path[1].Y;
			bool endHorizontal = path[path.Count - 1].Y == path[path.Count - 2].Y;

			// attach the end points to the node borders
			Point start = link.Points[0];
			Point afterStart = link.Points[1];
			Rect originBounds = link.Origin.Bounds;
			// A horizontal first segment leaves through the left or right border, depending on
			// which side of the node center the next point lies; otherwise through the top or
			// bottom.
			if (startHorizontal)
				start.X = afterStart.X > link.Origin.position.X ? originBounds.Right : originBounds.Left;
			else
				start.Y = afterStart.Y > link.Origin.position.Y ? originBounds.Bottom : originBounds.Top;
			link.Points[0] = start;

			Point end = link.Points[link.Points.Count - 1];
			Point beforeEnd = link.Points[link.Points.Count - 2];
			Rect destinationBounds = link.Destination.Bounds;
			if (endHorizontal)
				end.X = beforeEnd.X > link.Destination.position.X ? destinationBounds.Right : destinationBounds.Left;
			else
				end.Y = beforeEnd.Y > link.Destination.position.Y ? destinationBounds.Bottom : destinationBounds.Top;
			link.Points[link.Points.Count - 1] = end;

			// Segment i runs between points i and i+1, so its ends are registered by those point
			// indexes for later shifting.
			for (int i = 0; i < path.Count - 1; i++)
			{
				PointI p = path[i];
				PointI q = path[i + 1];
				if (p.X == q.X)
					AddSegment(vertical, p.X, link, i, p.Y, q.Y);
				else
					AddSegment(horizontal, p.Y, link, i, p.X, q.X);
			}
		}

		double spacing = settings.SegmentSpacing;
		List<PathSegment> open = new List<PathSegment>();
		// Horizontal lines are spread vertically and vertical lines horizontally; the open buffer
		// is empty after each call and is reused.
		SpreadSegments(horizontal, open, spacing, true);
		SpreadSegments(vertical, open, spacing, false);
		return true;
	}

	/// <summary>
	/// Registers both ends of a link segment on the grid line it lies on.
	/// </summary>
	private static void AddSegment(Dictionary<int, List<PathSegment>> lines, int line,
		IConnectorLink link, int index, int from, int to)
	{
		if (!lines.ContainsKey(line))
			lines[line] = new List<PathSegment>();

		// The end with the lower grid coordinate is marked fixed and opens the segment; the other
		// closes it, whatever the link's direction.
		PathSegment start = new PathSegment { Link = link, Level = from, PointIndex = index, IsFixed = from < to };
		PathSegment end = new PathSegment { Link = link, Level = to, PointIndex = index + 1, IsFixed = from >= to };
		start.Partner = end;
		end.Partner = start;
		lines[line].Add(start);
		lines[line].Add(end);
	}

	/// <summary>
	/// Moves apart overlapping segments that lie on the same grid line.
	/// </summary>
	/// <param name="lines">The segments grouped by grid line.</param>
	/// <param name="open">A buffer for the segments of the current overlapping group.</param>
	/// <param name="spacing">The distance between neighbouring segments.</param>
	/// <param name="shiftY"><c>true</c> to move the segments vertically; otherwise horizontally.</param>
	private static void SpreadSegments(Dictionary<int, List<PathSegment>> lines,
		List<PathSegment> open, double spacing, bool shiftY)
	{
		// Sorting orders the segment ends along the line so open and close events can be swept in
		// order.
		foreach (List<PathSegment> line in lines.Values)
			line.Sort();

		foreach (List<PathSegment> line in lines.Values)
		{
			int depth = 0;
			// depth counts segments open at this point; when it returns to zero, the collected
			// group shares no span with later segments.
			foreach (PathSegment segment in line)
			{
				if (segment.IsFixed)
				{
					open.Add(segment);
					depth++;
				}
				else
				{
					depth--;
				}

				if (depth != 0)
					continue;

				if (open.Count > 1)
				{
					open.Sort(PathSegment.CompareByBends);
					int order = 0;
					// A segment gets the next order when it overlaps any earlier segment that
					// holds the current order; otherwise it shares that order.
					for (int i = 0; i < open.Count; i++)
					{
						bool overlaps = false;
						PathSegment current = open[i];
						for (int j = i - 1; j >= 0; j--)
						{
							if (open[j].Order != order)
								break;
							if (open[j].OverlapsWith(current))
							{
								overlaps = true;
								break;
							}
						}
						if (overlaps)
							order++;
						current.Order = order;
					}

					if (order > 0)
					{
						// Orders 0..order are centered on the grid line: with order 2 the shifts
						// are -s, 0, +s; with order 1 they are -s and 0 moved by -s/2, giving -s/2
						// and +s/2.
						double offset = order % 2 == 1 ? -spacing / 2 : 0;
						int middle = order / 2;
						foreach (PathSegment item in open)
						{
							double shift = offset + (item.Order - middle) * spacing;
							ShiftPoint(item.Link, item.PointIndex, shift, shiftY);
							// Both end points are moved by the same amount so the segment stays
							// parallel to its grid line.
							ShiftPoint(item.Link, item.Partner.PointIndex, shift, shiftY);
						}
					}
				}
				open.Clear();
			}
		}
	}

	private static void ShiftPoint(IConnectorLink link, int index, double shift, bool shiftY)
	{
		// Point is a struct, so the changed copy has to be written back into the list.
		Point point = link.Points[index];
		if (shiftY)
			point.Y += shift;
		else
			point.X += shift;
		link.Points[index] = point;
	}

	/// <summary>
	/// Selects the node that will be used as the tree root.
	/// </summary>
	/// <param name="graph">The graph.</param>
	/// <returns>The node with the deepest tree of outgoing links.</returns>
	private ITreeMapNode SelectReference(IDiagramModel graph)
	{
		ITreeMapNode reference = null;
		// Starting at 0 means a node is chosen only if its tree height is above 0, i.e. it has at
		// least one level.
		int maxInRev = 0;
		foreach (ITreeMapNode nd in graph.nodes)
		{
			int cmp = GetMaximalTreeHeight(nd);
			if (cmp > maxInRev)
			{
				maxInRev = cmp;
				reference = nd;
			}
		}

		return reference;
	}

	/// <summary>
	/// Gets the depth of the tree with specified root.
	/// </summary>
	/// <param name="nd">A tree root.</param>
	/// <returns>The number of levels to the last leaf node.</returns>
	/// <remarks>DFS - O(num_nodes + num_edges).</remarks>
	private int GetMaximalTreeHeight(ITreeMapNode nd)
	{
		// The visited set is shared by the whole search, so a node reached twice counts only on
		// the first path found; the result depends on link order and is not the true longest path.
		Set<ITreeMapNode> visited = new Set<ITreeMapNode>();
		return GetMaximalTreeCount(nd, visited);
	}

	/// <summary>
	/// Gets the depth of the tree with specified root.
	/// </summary>
	/// <param name="nd">A tree root.</param>
	/// <returns>The number of nodes to the last leaf node.</returns>
	/// <remarks>DFS - O(num_nodes + num_edges).</remarks>
	private int GetMaximalTreeCount(ITreeMapNode nd, Set<ITreeMapNode> visited)
	{
		visited.Add(nd);
		int cnt = 0;
		foreach (IConnectorLink lnk in nd.OutLinkSet)
		{
			ITreeMapNode target = lnk.Destination;

			if (visited.Contains(target))
				continue;

			cnt = Math.Max(cnt, GetMaximalTreeCount(target, visited));
		}

		// A leaf counts as 1, so the height is a number of nodes, not of links.
		return 1 + cnt;
	}

	/// <summary>
	/// Places the not yet placed children of the given node and of its descendants around them.
	/// </summary>
	/// <param name="reference">The entry point.</param>
	/// <param name="tree">The grid.</param>
	/// <param name="prov">A collection of all unused nodes.</param>
	private void BuildBody(ITreeMapNode reference, NodeGrid tree, Set<ITreeMapNode> prov)
	{
		Stack<ITreeMapNode> stack = new Stack<ITreeMapNode>();
		stack.Push(reference);

		while (stack.Count > 0)
		{
			ITreeMapNode src = stack.Pop(), trg;
			PointI srcLoc = tree.PointOf(src);

			int cnt = 0;
			// At most three unplaced children go below, right and left in that order; further
			// children are left for the outer loop in RouteWithOptions.
			foreach (IConnectorLink lnk in src.OutLinkSet)
			{
				trg = lnk.Destination;

				if (tree.HasNode(trg))
					continue;

				switch (cnt)
				{
					case 0:// bottom
						if (tree.NodeAt(srcLoc.X, srcLoc.Y + 1) != null)
							tree.InsertRow(srcLoc.Y + 1);

						tree.PlaceNode(trg, srcLoc.X, srcLoc.Y + 1);

						prov.Remove(trg);
						stack.Push(trg);
						break;

					case 1:// right
						if (tree.NodeAt(srcLoc.X + 1, srcLoc.Y) != null)
							tree.InsertColumn(srcLoc.X + 1);

						tree.PlaceNode(trg, srcLoc.X + 1, srcLoc.Y);

						prov.Remove(trg);
						stack.Push(trg);
						break;
					case 2:// left
						if (tree.NodeAt(srcLoc.X - 1, srcLoc.Y) != null)
						{
							// Inserting a column at the parent's X presumably moves the parent
							// right, freeing its old cell for the left child.
							tree.InsertColumn(srcLoc.X);
							tree.PlaceNode(trg, srcLoc.X, srcLoc.Y);
						}
						else
							tree.PlaceNode(trg, srcLoc.X - 1, srcLoc.Y);

						prov.Remove(trg);
						stack.Push(trg);
						break;
				}

				// cnt only grows for children that have not been placed, so already placed targets
				// do not use up a direction.
				if (cnt == 2)
					break;
				else
					cnt++;
			}
		}
	}

	/// <summary>
	/// Finds a location for the parent of the specified child.
	/// </summary>
	/// <param name="location">Location of the child.</param>
	/// <param name="tree">Current grid.</param>
	/// <returns>New location if found; otherwise <c>null</c>.</returns>
	private PointI? SuggestLocation(PointI location, NodeGrid tree)
	{
		// Straight neighbours are tried first, in left, up, right, down order, before the
		// diagonals.
		if (tree.NodeAt(location.X - 1, location.Y) == null)
			return new PointI(location.X - 1, location.Y);
		if (tree.NodeAt(location.X, location.Y - 1) == null)
			return new PointI(location.X, location.Y - 1);
		if (tree.NodeAt(location.X + 1, location.Y) == null)
			return new PointI(location.X + 1, location.Y);
		if (tree.NodeAt(location.X, location.Y + 1) == null)
			return new PointI(location.X, location.Y + 1);

		// diagonal neighbours
		if (tree.NodeAt(location.X - 1, location.Y - 1) == null)
			return new PointI(location.X - 1, location.Y - 1);
		if (tree.NodeAt(location.X - 1, location.Y + 1) == null)
			return new PointI(location.X - 1, location.Y + 1);
		if (tree.NodeAt(location.X + 1, location.Y - 1) == null)
			return new PointI(location.X + 1, location.Y - 1);
		if (tree.NodeAt(location.X + 1, location.Y + 1) == null)
			return new PointI(location.X + 1, location.Y + 1);

		return null;
	}

	/// <summary>
	/// Determines whether both ends of the link can leave the grid by a straight path.
	/// </summary>
	private bool CanRouteAround(IConnectorLink link, NodeGrid tree)
	{
		PointI origin = tree.PointOf(link.Origin);
		PointI destination = tree.PointOf(link.Destination);
		return HasClearExit(origin, tree) && HasClearExit(destination, tree);
	}

	/// <summary>
	/// Determines whether a straight path leads from the cell to any side outside the grid.
	/// </summary>
	private bool HasClearExit(PointI point, NodeGrid tree)
	{
		// The target lies one cell outside the grid bounds, so a non-null path means the cell can
		// reach the outside in that direction.
		if (tree.StraightPath(point, new PointI(tree.MinX - 1, point.Y)) != null)
			return true;
		if (tree.StraightPath(point, new PointI(point.X, tree.MinY - 1)) != null)
			return true;
		if (tree.StraightPath(point, new PointI(tree.MaxX + 1, point.Y)) != null)
			return true;
		if (tree.StraightPath(point, new PointI(point.X, tree.MaxY + 1)) != null)
			return true;
		return false;
	}
}
