/*
 * Places a graph's nodes on an integer grid and gives its links orthogonal paths. Layout puts a
 * start node on the grid first. That node is the one given in the options, or else the one with
 * the longest reachable chain of out-links. Out-linked nodes are then spread below, right and left
 * of their source, and each remaining node is attached to a free cell beside an already placed
 * neighbour. After an optional transpose and coordinate computation, node centres are set, distant
 * links are rerouted with endpoints snapped to node edges, and parallel segments sharing a grid
 * row or column are spread into lanes. AngularLinkComparer orders links by the angle of one
 * endpoint seen from a point on a reference link.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Geometry.Geometry2D;
using IxvoTran.Graphs;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;
using Convert = IxvoTran.Geometry.Geometry2D.Convert;

internal class AngularLinkComparer : IComparer<ILayoutLink>
{
	/// <summary>
	/// Takes the angle and distance of basedOn.Points[1] relative to its first point and shrinks
	/// the distance to the larger of a third and ten units less. A 60-unit segment gives 50 and a
	/// 12-unit one gives 4. The origin is then recomputed from Points[1] with that angle and the
	/// shorter distance.
	/// </summary>
	public AngularLinkComparer(Set<ILayoutLink> startingFromSourceNodes,
		ILayoutLink basedOn)
	{
		this.startingFromSourceNodes = startingFromSourceNodes;
		this.link = basedOn;
		origin = basedOn.Points[0];
		float angle = 0, dist = 0;
		Convert.CartesianToPolar(basedOn.Points[1], origin, ref angle, ref dist);
		dist = Math.Max(dist/3, dist - 10);
		Convert.PolarToCartesian(basedOn.Points[1], angle, dist, ref origin);
	}

	/// <summary>
	/// For links in the set the last point is measured and for others the first point; only the two
	/// angles are compared, and the distance output is overwritten and ignored.
	/// </summary>
	public int Compare(ILayoutLink x, ILayoutLink y)
	{
		bool xl = this.startingFromSourceNodes.Contains(x);
		bool yl = this.startingFromSourceNodes.Contains(y);

		PointF p1 = xl ? x.Points[x.Points.Count - 1] : x.Points[0];
		PointF p2 = yl ? y.Points[y.Points.Count - 1] : y.Points[0];

		float angleRad1 = 0, angleRad2 = 0;
		float distance = 0;
		Convert.CartesianToPolar(origin, p1, ref angleRad1, ref distance);
		Convert.CartesianToPolar(origin, p2, ref angleRad2, ref distance);

		while (angleRad1 < 0) angleRad1 += 360;
		while (angleRad2 < 0) angleRad2 += 360;
		
		// The loops above lift negatives into range and the modulo folds values of 360 or more, so
		// both angles end in [0, 360) and are treated as degrees.
		angleRad1 %= 360;
		angleRad2 %= 360;
		// Handles wrap-around: when one angle is above 270 and the other below 90, the small one
		// gains 360. So 350 against 10 becomes 350 against 370, and 350 sorts first.
		if (angleRad1 > 270 && angleRad2 < 90)
			angleRad2 += 360;
		if (angleRad2 > 270 && angleRad1 < 90)
			angleRad1 += 360;

		return angleRad1.CompareTo(angleRad2);
	}

	private Set<ILayoutLink> startingFromSourceNodes;
	private ILayoutLink link;
	private PointF origin;
}

/// <summary>
/// Settings read by Layout. A null StartNode means one is picked automatically, LeftToRight
/// transposes the grid, the two paddings go to coordinate computation, and LinkPadding is the gap
/// between lanes.
/// </summary>
[Access(LayoutMode.Default)]
internal class LayoutOptions2
{	
	/// <summary>
	/// Initializes a new instance of the <see cref="LayoutOptions2"/> class.
	/// </summary>
	public LayoutOptions2()
	{
		this.Margins = new SizeF(5, 5);
		this.Orientation = RouteMode.TopToBottom;
		this.HorizontalPadding = 5;
		this.VerticalPadding = 5;
		this.LinkPadding = 2;
	}

	public SizeF Margins { get; set; }
	public RouteMode Orientation { get; set; }
	public ILayoutNode StartNode { get; set; }

	public float HorizontalPadding { get; set; }
	public float VerticalPadding { get; set; }
	public float LinkPadding { get; set; }
}

[Access(LayoutMode.Default)]
internal class OrthogonalLayoutAlgorithm
{
    public bool Layout(IGraph graph, LayoutOptions2 layout)
    {
        return Layout(graph, layout, null);
    }

    public bool Layout(IGraph graph, LayoutOptions2 layout,
		ProgressCallback monitor)
    {
		Set<ILayoutNode> remainingNodes = new Set<ILayoutNode>();
		
		foreach (ILayoutNode node in graph.Nodes)
			remainingNodes.Add(node);

		// FindBestStartNode can only return null for a graph with no nodes, since every node
		// scores at least 1.
		ILayoutNode startNode = layout.StartNode;
		if (startNode == null)
			startNode = FindBestStartNode(graph);

        GridLayout2 fillingAlgorithm = new GridLayout2();
        fillingAlgorithm.PlaceNode(startNode, 0, 0);
        remainingNodes.Remove(startNode);
		ArrangeOutLinkedNodes(startNode, fillingAlgorithm, remainingNodes);

        // Each pass takes the first remaining node, in set order, that has an out-link to a placed
        // node, and failing that one with an in-link from a placed node.
        while(remainingNodes.Count > 0)
        {
            ILayoutNode nextNode = null;
            ILayoutNode nextNeighbor = null;
            foreach (ILayoutNode node in remainingNodes)
            {
                foreach (ILayoutLink lnk in node.OutLinks)
                {
                    if (fillingAlgorithm.IsPlaced(lnk.Destination))
                    {
                        nextNode = node;
                        nextNeighbor = lnk.Destination;
                        break;
                    }
                }

                if (nextNode != null)
                    break;
            }

            if (nextNode == null)
            {
                // no outlinks, try inlinks
                foreach (ILayoutNode node in remainingNodes)
                {
                    foreach (ILayoutLink lnk in node.InLinks)
                    {
                        if (fillingAlgorithm.IsPlaced(lnk.Origin))
                        {
                            nextNode = node;
                            nextNeighbor = lnk.Origin;
                            break;
                        }
                    }

                    if (nextNode != null)
                        break;
                }
            }

            // Nodes with no link to the placed part stay unplaced; the centre loop below skips
            // them through IsPlaced.
            if (nextNode == null)
                break;		// no connected node in new batch

            Point coord = fillingAlgorithm.GetCell(nextNeighbor);
            // If all eight cells around the placed neighbour are occupied, a column is inserted at
            // its X and the node is placed at the neighbour's former cell coordinate.
            Point? next = FindNearestEmpty(coord, fillingAlgorithm);
			if (!next.HasValue)
			{
				fillingAlgorithm.InsertColumn(coord.X);
				next = coord;
			}

			Point nextPoint = next.Value;
            fillingAlgorithm.PlaceNode(nextNode, nextPoint.X, nextPoint.Y);
			remainingNodes.Remove(nextNode);
			
			ArrangeOutLinkedNodes(nextNode, fillingAlgorithm, remainingNodes);
        }
		
		// Transposing happens before bounds and coordinates are computed, so pixel positions
		// follow the swapped axes.
		if (layout.Orientation == RouteMode.LeftToRight)
			fillingAlgorithm.TransposeLayout();

		fillingAlgorithm.RecalculateBounds();

		fillingAlgorithm.ComputeCoordinates(
			0f,
			layout.HorizontalPadding, 
			0f,
			layout.VerticalPadding);

		foreach (ILayoutNode node in graph.Nodes)
		{
			if (fillingAlgorithm.IsPlaced(node))
			{
				PointF center = fillingAlgorithm.GetCenter(node);
				node.Center = center;
			}
		}

		// Keyed by grid row for horizontal segments and by grid column for vertical ones. Each
		// straight segment of a rerouted link adds two paired LinkEndpoints, one per end.
		Dictionary<int, List<LinkEndpoint>> horizontalRuns = 
			new Dictionary<int, List<LinkEndpoint>>();
		Dictionary<int, List<LinkEndpoint>> verticalRuns = 
			new Dictionary<int, List<LinkEndpoint>>();
			
		foreach (ILayoutLink link in graph.Links)
		{
			List<Point> points = null;
			Point start = fillingAlgorithm.GetCell(link.Origin);
			Point end = fillingAlgorithm.GetCell(link.Destination);
			// Only links whose cells differ by more than one on some axis are rerouted, so
			// diagonal neighbours keep their points. If the one-bend route fails and either end is
			// not an outer node, points stays null and the link is left untouched.
			if (Math.Abs(start.X - end.X) > 1 || Math.Abs(start.Y - end.Y) > 1)
			{
				points = fillingAlgorithm.RouteWithOneBend(
					link.Origin, link.Destination);
				if (points == null &&
					IsOuterNodeLink(link, fillingAlgorithm))
				{
					points = fillingAlgorithm.RouteAroundNodes(
						link.Origin, link.Destination);
					fillingAlgorithm.AlignSegments(points);
				}
			}

			if (points != null)
			{
				link.Points.Clear();
				foreach (Point point in points)
					link.Points.Add(
						fillingAlgorithm.ToPointF(point));
				link.IsModified = true;

				// Reading points[1] and points[Count - 2] needs at least two route points. A
				// segment counts as horizontal when its grid Y values match.
				bool horizFromSource = points[0].Y == points[1].Y;
				bool horizToTarget = 
					points[points.Count - 1].Y == 
					points[points.Count - 2].Y;

				// PointF is a struct, so hp1 is a copy and must be written back below. The first
				// point moves to the origin's edge facing the next point: for a horizontal start
				// whose next X is right of the centre, it moves to Bounds.Right.
				PointF hp1 = link.Points[0], hp2 = link.Points[1];
				if (horizFromSource)
				{
					if (hp2.X > link.Origin.Center.X)
						hp1.X = link.Origin.Bounds.Right;
					else
						hp1.X = link.Origin.Bounds.Left;
				}
				else
				{
					if (hp2.Y > link.Origin.Center.Y)
						hp1.Y = link.Origin.Bounds.Bottom;
					else
						hp1.Y = link.Origin.Bounds.Top;
				}
				link.Points[0] = hp1;

				// The last point is snapped to the destination's facing edge in the same way.
				PointF tp1 = link.Points[link.Points.Count - 1], 
					tp2 = link.Points[link.Points.Count - 2];

				if (horizToTarget)
				{
					if (tp2.X > link.Destination.Center.X)
						tp1.X = link.Destination.Bounds.Right;
					else
						tp1.X = link.Destination.Bounds.Left;
				}
				else
				{
					if (tp2.Y > link.Destination.Center.Y)
						tp1.Y = link.Destination.Bounds.Bottom;
					else
						tp1.Y = link.Destination.Bounds.Top;
				}
				link.Points[link.Points.Count - 1] = tp1;

				// Segments are classified from the grid points, not the snapped PointF values.
				// Equal X means vertical and anything else horizontal; Index i and i + 1 address
				// the matching entries in link.Points.
				for (int i = 0; i < points.Count - 1; ++i)
				{
					Point p1 = points[i];
					Point p2 = points[i + 1];
					if (p1.X == p2.X)
					{
						int x = p1.X;
						if (!verticalRuns.ContainsKey(x))
							verticalRuns[x] = new List<LinkEndpoint>();

						// Start marks the end with the smaller coordinate. For a vertical run from
						// 5 to 2, the end at 5 gets false and the end at 2 gets true.
						LinkEndpoint run1 = new LinkEndpoint()
						{
							Link = link,
							Coord = p1.Y,
							Index = i,
							Start = p1.Y < p2.Y
						};
						LinkEndpoint run2 = new LinkEndpoint()
						{
							Link = link,
							Coord = p2.Y,
							Index = i + 1,
							Start = p1.Y >= p2.Y
						};
						run1.Paired = run2;
						run2.Paired = run1;

						verticalRuns[x].Add(run1);
						verticalRuns[x].Add(run2);
					}
					else
					{
						int y = p1.Y;
						if (!horizontalRuns.ContainsKey(y))
							horizontalRuns[y] = new List<LinkEndpoint>();

						LinkEndpoint run1 = new LinkEndpoint()
						{
							Link = link,
							Coord = p1.X,
							Index = i,
							Start = p1.X < p2.X
						};
						LinkEndpoint run2 = new LinkEndpoint()
						{
							Link = link,
							Coord = p2.X,
							Index = i + 1,
							Start = p1.X >= p2.X
						};
						run1.Paired = run2;
						run2.Paired = run1;

						horizontalRuns[y].Add(run1);
						horizontalRuns[y].Add(run2);
					}
				}
			}
		}
		
		float linkPadding = layout.LinkPadding;

		// Shared by both passes and cleared each time a nest closes, so every nest starts empty.
		List<LinkEndpoint> openedRuns = new List<LinkEndpoint>();
		// Sorting uses LinkEndpoint's own ordering, and the sweep relies on walking each row in
		// that order.
		foreach (List<LinkEndpoint> list in horizontalRuns.Values)
			list.Sort();

		foreach (KeyValuePair<int, List<LinkEndpoint>> pair in horizontalRuns)
		{
			int y = pair.Key;
			List<LinkEndpoint> runs = pair.Value;
			// Counts currently open runs. When the count returns to zero, the runs collected since
			// the last reset form one group of mutually reachable segments.
			int nested = 0;
			foreach (LinkEndpoint run in runs)
			{
				if (run.Start)
				{
					openedRuns.Add(run);
					nested++;
				}
				else
					nested--;

				// at the end of a nest of linkruns
				if (nested == 0)
				{
					// Lane assignment walks the group in CompareBySide order and checks each run
					// against earlier runs in the current highest lane only. An overlap opens a
					// new lane, so lane numbers never go down. For runs A, B and C where B
					// overlaps A, B gets lane 1; C is then checked only against B.
					if (openedRuns.Count > 1)
					{
						openedRuns.Sort(LinkEndpoint.CompareBySide);
						int maxLane = 0;
						for (int i = 0; i < openedRuns.Count; ++i)
						{
							bool conflicts = false;
							LinkEndpoint val = openedRuns[i];
							for (int j = i - 1; j >= 0; --j)
							{
								if (openedRuns[j].Lane != maxLane)
									break;

								if (openedRuns[j].Overlaps(val))
								{
									conflicts = true;
									break;
								}
							}
							if (conflicts)
								maxLane++;

							val.Lane = maxLane;
						}

						// The offset is start + (Lane - mid) * linkPadding, which centres the
						// lanes on the original line. With maxLane 2 and padding 2, lanes 0, 1 and
						// 2 move by -2, 0 and +2. With maxLane 1, lanes 0 and 1 move by -1 and +1.
						if (maxLane > 0)
						{
							float start = maxLane % 2 == 1 
								? -linkPadding / 2f : 0f;
							int mid = (int)((float)maxLane / 2f);

							foreach (LinkEndpoint lanedRun in openedRuns)
							{
								ILayoutLink link = lanedRun.Link;
								
								PointF point = link.Points[lanedRun.Index];
								point.Y += start + 
									(float)(lanedRun.Lane - mid) * linkPadding;
								link.Points[lanedRun.Index] = point;

								// Both ends of the segment move by the same amount so it stays
								// straight. A bend point shared with the neighbouring segment
								// moves too, stretching that segment.
								point = link.Points[lanedRun.Paired.Index];
								point.Y += start + 
									(float)(lanedRun.Lane - mid) * linkPadding;
								link.Points[lanedRun.Paired.Index] = point;
							}
						}
					}
						
					openedRuns.Clear();
				}
			}
		}
		
		// Mirrors the horizontal pass for vertical segments, with the key being the grid column
		// and the lane shifts applied to X.
		foreach (List<LinkEndpoint> list in verticalRuns.Values)
			list.Sort();

		foreach (KeyValuePair<int, List<LinkEndpoint>> pair in verticalRuns)
		{
			int y = pair.Key;
			List<LinkEndpoint> runs = pair.Value;
			int nested = 0;
			foreach (LinkEndpoint run in runs)
			{
				if (run.Start)
				{
					openedRuns.Add(run);
					nested++;
				}
				else
					nested--;

				// at the end of a nest of linkruns
				if (nested == 0)
				{
					if (openedRuns.Count > 1)
					{
						openedRuns.Sort(LinkEndpoint.CompareBySide);
						int maxLane = 0;
						for (int i = 0; i < openedRuns.Count; ++i)
						{
							bool conflicts = false;
							LinkEndpoint val = openedRuns[i];
							for (int j = i - 1; j >= 0; --j)
							{
								if (openedRuns[j].Lane != maxLane)
									break;

								if (openedRuns[j].Overlaps(val))
								{
									conflicts = true;
									break;
								}
							}
							if (conflicts)
								maxLane++;

							val.Lane = maxLane;
						}
						
						if (maxLane > 0)
						{
							float start = maxLane % 2 == 1 
								? -linkPadding / 2f : 0f;
							int mid = (int)((float)maxLane / 2f);

							foreach (LinkEndpoint lanedRun in openedRuns)
							{
								ILayoutLink link = lanedRun.Link;

								PointF point = link.Points[lanedRun.Index];
								point.X += start + 
									(float)(lanedRun.Lane - mid) * linkPadding;
								link.Points[lanedRun.Index] = point;

								point = link.Points[lanedRun.Paired.Index];
								point.X += start + 
									(float)(lanedRun.Lane - mid) * linkPadding;
								link.Points[lanedRun.Paired.Index] = point;
							}
						}
					}
					
					openedRuns.Clear();
				}
			}
		}

        return true;
    }

	/// <summary>
	/// The comparison is strict, so the first node in graph.Nodes order with the greatest length
	/// wins.
	/// </summary>
	private ILayoutNode FindBestStartNode(IGraph graph)
	{
		ILayoutNode bestStart = null;
		int longestPath = 0;

		foreach (ILayoutNode node in graph.Nodes)
		{
			int length = CalculatePath(node);
			if (length > longestPath)
			{
				longestPath = length;
				bestStart = node;
			}
		}

		return bestStart;
	}

	private int CalculatePath(ILayoutNode node)
	{
		Set<ILayoutNode> visited = new Set<ILayoutNode>();
		return CalculatePath(node, visited);
	}

	/// <summary>
	/// Counts nodes on a depth-first chain of out-links, so a→b→c scores 3. The visited set is
	/// shared across sibling branches, so a node reached first through one branch is not counted
	/// again through another. Cycles end because visited nodes are skipped.
	/// </summary>
	private int CalculatePath(ILayoutNode node, Set<ILayoutNode> visited)
	{
        visited.Add(node);
        int maxLength = 0;
        foreach (ILayoutLink lnk in node.OutLinks)
        {
            ILayoutNode destination = lnk.Destination;
            if (!visited.Contains(destination))
            {
				int sub = CalculatePath(destination, visited);
                maxLength = Math.Max(maxLength, sub);
            }
        }
        
        return 1 + maxLength;
	}

	/// <summary>
	/// Depth-first, using an explicit stack. For each popped node, up to three unplaced out-link
	/// destinations are placed: the first below, the second to the right and the third to the left.
	/// Any further ones are left for the main loop in Layout.
	/// </summary>
	private void ArrangeOutLinkedNodes(ILayoutNode startNode, GridLayout2 nodeFiller, Set<ILayoutNode> remainingNodes)
	{
		Stack<ILayoutNode> toArrange = new Stack<ILayoutNode>();
		toArrange.Push(startNode);
		while (toArrange.Count > 0)
		{
			ILayoutNode node = toArrange.Pop();
			Point pt = nodeFiller.GetCell(node);

			int neighbor = 0;
			foreach (ILayoutLink lnk in node.OutLinks)
			{
				ILayoutNode destination = lnk.Destination;
				if (!nodeFiller.IsPlaced(destination))
				{
					switch (neighbor)
					{
						// If the target cell is already occupied, a row or column is inserted
						// before placing the node.
						case 0:
							if (nodeFiller.NodeAt(pt.X, pt.Y + 1)
								!= null)
								nodeFiller.InsertRow(pt.Y + 1);
							nodeFiller.PlaceNode(destination, pt.X, pt.Y + 1);
							remainingNodes.Remove(destination);
                            toArrange.Push(destination);
							break;
						case 1:
							if (nodeFiller.NodeAt(pt.X + 1, pt.Y)
								!= null)
								nodeFiller.InsertColumn(pt.X + 1);
							nodeFiller.PlaceNode(destination, pt.X + 1, pt.Y);
							remainingNodes.Remove(destination);
                            toArrange.Push(destination);
							break;
						// For the left cell, an occupied target leads to a column inserted at
						// pt.X, and the destination is placed at pt.X.
						case 2:
							if (nodeFiller.NodeAt(pt.X - 1, pt.Y) 
								!= null)
							{
								nodeFiller.InsertColumn(pt.X);
								nodeFiller.PlaceNode(destination, pt.X, pt.Y);
							}
							else
								nodeFiller.PlaceNode(destination, pt.X - 1, 
									pt.Y);
							remainingNodes.Remove(destination);
							toArrange.Push(destination);
							break;
					}

					// The counter advances only for destinations placed here, so already placed
					// destinations do not use up a direction.
					if (neighbor == 2)
						break;

					neighbor++;
				}
			}
		}
	}

    /// <summary>
    /// Searches the four side neighbours (left, up, right, down) before the four diagonals. It
    /// returns the first cell where NodeAt gives null, or null when all eight are filled.
    /// </summary>
    private Point? FindNearestEmpty(Point pt, GridLayout2 nodeFiller)
    {
        if (nodeFiller.NodeAt(pt.X - 1, pt.Y) == null)
            return new Point(pt.X - 1, pt.Y);

        if (nodeFiller.NodeAt(pt.X, pt.Y - 1) == null)
            return new Point(pt.X, pt.Y - 1);

        if (nodeFiller.NodeAt(pt.X + 1, pt.Y) == null)
            return new Point(pt.X + 1, pt.Y);

        if (nodeFiller.NodeAt(pt.X, pt.Y + 1) == null)
            return new Point(pt.X, pt.Y + 1);

        if (nodeFiller.NodeAt(pt.X - 1, pt.Y - 1) == null)
            return new Point(pt.X - 1, pt.Y - 1);

        if (nodeFiller.NodeAt(pt.X - 1, pt.Y + 1) == null)
            return new Point(pt.X - 1, pt.Y + 1);

        if (nodeFiller.NodeAt(pt.X + 1, pt.Y - 1) == null)
            return new Point(pt.X + 1, pt.Y - 1);

        if (nodeFiller.NodeAt(pt.X + 1, pt.Y + 1) == null)
            return new Point(pt.X + 1, pt.Y + 1);

        return null;
    }

	/// <summary>
	/// A link qualifies for routing around the grid only when both of its end cells are outer
	/// nodes.
	/// </summary>
	private bool IsOuterNodeLink(ILayoutLink link, GridLayout2 nodeFiller)
	{
		Point from = nodeFiller.GetCell(link.Origin);
		Point to = nodeFiller.GetCell(link.Destination);

		return IsOuterNode(from, nodeFiller) &&
			IsOuterNode(to, nodeFiller);
	}

	/// <summary>
	/// A cell counts as outer when RouteStraight finds a path from it to a cell just beyond the
	/// grid's left, top, right or bottom side.
	/// </summary>
	private bool IsOuterNode(Point pt, GridLayout2 nodeFiller)
	{
		if (nodeFiller.RouteStraight(pt, 
			new Point(nodeFiller.LeftSide - 1, pt.Y)) != null)
			return true;
		if (nodeFiller.RouteStraight(pt, 
			new Point(pt.X, nodeFiller.TopSide - 1)) != null)
			return true;
		if (nodeFiller.RouteStraight(pt, 
			new Point(nodeFiller.RightSide + 1, pt.Y)) != null)
			return true;
		if (nodeFiller.RouteStraight(pt, 
			new Point(pt.X, nodeFiller.BottomSide + 1)) != null)
			return true;
		
		return false;
	}
}
