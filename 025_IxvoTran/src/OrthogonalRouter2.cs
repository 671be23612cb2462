/*
 * Builds a tree of rectangular cells over a diagram, split around obstacle nodes, and routes
 * orthogonal edges through its leaf cells. Create adds the obstacles, links neighboring cells and,
 * for Precise granularity, merges small cells. A cell path comes either from FindRoute, which
 * traces fixed one- or two-bend shapes, or from FindShortestPath, an A*-style search whose step
 * and estimate costs read the start and end points that the search stores on the router.
 * BuildSegments then turns the path into signed axis-aligned segments, simplifies them until the
 * count stops shrinking, and adjusts the ends. GetPoints turns the segments into corner points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

internal class OrthogonalRouter2
{
	/// <summary>
	/// Root of the cell tree spanning the routing bounds; AddObstacle splits it, and the leaves are
	/// the cells that searches and traces move through.
	/// </summary>
	private VisibilityCell root;
	/// <summary>
	/// One millimeter expressed in the diagram's measure unit; every distance threshold in this
	/// class is a multiple of it.
	/// </summary>
	private double cellSize;
	/// <summary>
	/// Written only by FindShortestPath and read by the cost functions, so two searches running at
	/// once on one router would overwrite each other's endpoints.
	/// </summary>
	private EdgePoint startPoint;
	private EdgePoint endPoint;
	/// <summary>
	/// Step cost is charged for crossing the middle cell of a (previous, current, next) triple; the
	/// estimate is the remaining-distance guess added to form the queue key.
	/// </summary>
	private CostFunction stepCost;
	private CostFunction estimateCost;
	private Granularity granularity;
	/// <summary>
	/// Penalty for a bend, in cellSize units; GetTurnCost adds it once for a turn and twice for a
	/// move away from the end point.
	/// </summary>
	private double bendToEndStraightDist;
	/// <summary>
	/// Gap, in cellSize units, that CenterSegment leaves between a tightened middle segment and the
	/// shorter arm of a U shape.
	/// </summary>
	private double distBetweenParallelLines;

	public OrthogonalRouter2(Bounds2 bounds, double cellSize, Granularity granularity, double bendToEndStraightDist, double distBetweenParallelLines)
	{
		this.root = new VisibilityCell(bounds);
		this.cellSize = cellSize;
		this.granularity = granularity;
		this.bendToEndStraightDist = bendToEndStraightDist;
		this.distBetweenParallelLines = distBetweenParallelLines;

		// Precise mode uses plain geometric distances between cell borders; every other
		// granularity uses the turn-penalizing cost and its matching heuristic.
		if (granularity == Granularity.Precise)
		{
			this.stepCost = new CostFunction(this.GetDistanceCost);
			this.estimateCost = new CostFunction(this.GetGapDistance);
		}
		else
		{
			this.stepCost = new CostFunction(this.GetTurnCost);
			this.estimateCost = new CostFunction(this.GetHeuristic);
		}
	}

	private List<VisibilityCell> GetLeaves()
	{
		List<VisibilityCell> cells = new List<VisibilityCell>();
		this.root.CollectLeaves(cells);
		return cells;
	}

	private void AddObstacle(Bounds2 obstacleRect)
	{
		this.root.Split(obstacleRect);
	}

	public static OrthogonalRouter2 Create(Diagram diagram, Granularity granularity, double bendToEndStraightDist, double distBetweenParallelLines)
	{
		// Unioning the content bounds with the diagram bounds keeps nodes lying outside the
		// diagram area inside the root cell.
		Bounds2 bounds = new Bounds2(diagram.GetContentBounds(false, false));
		bounds = Bounds2.Union(new Bounds2(diagram.Bounds), bounds);
		OrthogonalRouter2 router = new OrthogonalRouter2(bounds, Constants.GetMillimeter(diagram.MeasureUnit), granularity, bendToEndStraightDist, distBetweenParallelLines);
		foreach (DiagramNode node in diagram.Nodes)
		{
			// Expanded containers are not obstacles, so edges can route through them to reach or
			// leave their children.
			if (node.Obstacle && node.Visible && !OrthogonalRouter2.IsExpandedContainer(node))
			{
				router.AddObstacle(new Bounds2(node.GetRotatedBounds()));
			}
		}
		// Neighbor links are built only after every split, so they match the final leaves.
		router.root.BuildNeighbors();
		// Only Precise mode merges cells; the other cost functions work on the unmerged split.
		if (granularity == Granularity.Precise)
		{
			router.MergeCells();
		}
		return router;
	}

	private static bool IsExpandedContainer(DiagramNode node)
	{
		ContainerNode containerNode = node as ContainerNode;
		return containerNode != null && !containerNode.Folded;
	}

	/// <summary>
	/// Runs four rounds with size limits of 5, 10, 20 and 40 cellSize units; the loop stops once
	/// the limit doubles to 80. Each round repeats passes until one makes no merge.
	/// </summary>
	private void MergeCells()
	{
		List<VisibilityCell> cells = this.GetLeaves();
		bool merged = false;
		int factor = 5;
		while (factor < 50)
		{
			do
			{
				List<VisibilityCell> newCells = new List<VisibilityCell>();
				merged = false;

				foreach (VisibilityCell cell in cells)
				{
					// Cells flagged Removed stay in the list and are skipped here.
					if (cell.Removed)
						continue;

					// A pair is merged only when each cell is the other's single neighbor on the
					// shared side, at least one of them is narrower than the current limit, both
					// have the same obstacle flag, and the two are aligned.
					if (cell.Neighbors.Right.Count == 1)
					{
						VisibilityCell right = cell.Neighbors.Right[0];
						if (right.Neighbors.Left.Count == 1 && (cell.DRect.GetWidth() < factor * this.cellSize || right.DRect.GetWidth() < factor * this.cellSize))
						{
							if (right.Obstacle == cell.Obstacle && Bounds2.AlignedHorizontally(right.DRect, cell.DRect))
							{
								newCells.Add(VisibilityCell.Merge(cell, right));
								merged = true;
								// Skipping the downward check keeps one cell from being merged
								// twice in the same pass.
								continue;
							}
						}
					}
					if (cell.Neighbors.Bottom.Count == 1)
					{
						VisibilityCell below = cell.Neighbors.Bottom[0];
						if (below.Neighbors.Top.Count == 1 && (cell.DRect.GetHeight() < factor * this.cellSize || below.DRect.GetHeight() < factor * this.cellSize))
						{
							if (below.Obstacle == cell.Obstacle && Bounds2.AlignedVertically(below.DRect, cell.DRect))
							{
								newCells.Add(VisibilityCell.Merge(cell, below));
								merged = true;
							}
						}
					}
				}
				// Merged cells are appended so the next pass, or a later round with a larger
				// limit, can merge them again.
				cells.AddRange(newCells);
			}
			while (merged);
			factor *= 2;
		}
	}

	public void DrawRegions(DrawingContext drawingContext)
	{
		// Debug drawing: the whole tree with a faint blue fill. DrawNodeAreas draws only the
		// leaves, with a stronger red fill.
		Pen linePen = new Pen(Brushes.LightSkyBlue, 0);
		Brush fillBrush = new SolidColorBrush(Color.FromArgb(25, 0, 0, 255));
		this.root.Draw(drawingContext, linePen, fillBrush);
	}

	public void DrawNodeAreas(DrawingContext drawingContext)
	{
		Pen linePen = new Pen(Brushes.LightSkyBlue, 0);
		Brush fillBrush = new SolidColorBrush(Color.FromArgb(45, 255, 0, 0));
		foreach (VisibilityCell current in this.GetLeaves())
		{
			current.Draw(drawingContext, linePen, fillBrush);
		}
	}

	public void TouchNodes()
	{
		foreach (VisibilityCell current in this.GetLeaves())
		{
		}
	}

	public VisibilityCell FindNodeAt(EdgePoint point)
	{
		// Points outside the root rectangle have no cell and give null.
		if (this.root.DRect.Contains(point))
		{
			return this.root.FindLeaf(point);
		}
		return null;
	}

	/// <summary>
	/// Finds the first free cell an edge can start from, and where it enters that cell. Returns
	/// null, with exitPoint set to the input point, when the point lies outside the routing bounds.
	/// It also returns null when no free cell is found.
	/// </summary>
	public VisibilityCell FindExit(EdgePoint point, Bounds2 nodeBounds, out EdgePoint exitPoint)
	{
		VisibilityCell cell = this.FindNodeAt(point);
		if (cell == null)
		{
			exitPoint = point;
			return null;
		}
		// In a free cell the point only needs to be moved onto that cell's border.
		if (!cell.Obstacle)
		{
			exitPoint = cell.SnapToBorder(point);
			return cell;
		}
		// For a point inside its own node, the nearest node border gives the direction (dx, dy).
		// The walk then goes from obstacle cell to obstacle cell in that direction until it
		// reaches a free one.
		if (nodeBounds.Contains(point))
		{
			int dx;
			int dy;
			exitPoint = nodeBounds.GetNearestBorderPoint(point, out dx, out dy);
			while (cell != null && cell.Obstacle)
			{
				cell = cell.FindNeighborInDirection(exitPoint, dx, dy);
			}
			if (cell == null)
			{
				return null;
			}
			// The exit point is placed on the side of the free cell that faces the node, keeping
			// the original coordinate across the direction. Example: point (10,20), dx = 1, free
			// cell starting at x = 30 gives (30,20).
			if (dx > 0)
			{
				exitPoint = new EdgePoint(cell.DRect.Left, point.Y);
			}
			if (dx < 0)
			{
				exitPoint = new EdgePoint(cell.DRect.Right, point.Y);
			}
			if (dy > 0)
			{
				exitPoint = new EdgePoint(point.X, cell.DRect.Top);
			}
			if (dy < 0)
			{
				exitPoint = new EdgePoint(point.X, cell.DRect.Bottom);
			}
			return cell;
		}
		// An obstacle cell that does not belong to nodeBounds is left through whichever neighbor
		// FindNeighborAt picks.
		return cell.FindNeighborAt(point, out exitPoint);
	}

	/// <summary>
	/// True when the point lies on the cell's left or right edge. A corner with an obstacle
	/// directly above (top corner) or below (bottom corner) at that X is counted as lying on the
	/// horizontal side instead.
	/// </summary>
	private bool IsOnVerticalSide(VisibilityCell cell, EdgePoint point)
	{
		bool result = DoubleUtil.AreEqual(point.X, cell.DRect.Left) || DoubleUtil.AreEqual(point.X, cell.DRect.Right);
		if (result && ((cell.IsTopCorner(point) && OrthogonalRouter2.HasObstacleAt(cell.Neighbors.Top, point.X)) || (cell.IsBottomCorner(point) && OrthogonalRouter2.HasObstacleAt(cell.Neighbors.Bottom, point.X))))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Tries fixed orthogonal shapes between the two points and returns the first that TraceCells
	/// can follow through free cells. Returns null if none fits.
	/// </summary>
	public List<VisibilityCell> FindRoute(VisibilityCell start, EdgePoint startPosition, VisibilityCell end, EdgePoint endPosition)
	{
		// Both points in one cell need no tracing.
		if (start == end)
		{
			return new List<VisibilityCell>
			{
				start
			};
		}
		bool startVertical = this.IsOnVerticalSide(start, startPosition);
		bool endVertical = this.IsOnVerticalSide(end, endPosition);
		double x = startPosition.X;
		double y = startPosition.Y;
		double x2 = endPosition.X;
		double y2 = endPosition.Y;
		double midX = (x + x2) / 2.0;
		double midY = (y + y2) / 2.0;
		// Two vertical sides: a Z shape whose vertical middle leg sits at midX. If that is
		// blocked, the middle leg is tried 10 cellSize units from the start, then 10 from the end.
		// Example: x = 0, x2 = 100, cellSize 1 tries middle X 50, 10 and 90.
		if (startVertical && endVertical)
		{
			EdgePoint[] points = new EdgePoint[]
			{
				startPosition,
				new EdgePoint(midX, y),
				new EdgePoint(midX, y2),
				endPosition
			};
			List<VisibilityCell> result = this.TraceCells(start, end, points);
			if (result != null)
			{
				return result;
			}
			// The shift sign points from start toward end, so both fallback legs stay between the
			// two x coordinates when they are more than 20 units apart.
			double shift = (x < x2) ? (10.0 * this.cellSize) : (-10.0 * this.cellSize);
			points[1].X = points[2].X = points[0].X + shift;
			result = this.TraceCells(start, end, points);
			if (result != null)
			{
				return result;
			}
			points[1].X = points[2].X = points[3].X - shift;
			return this.TraceCells(start, end, points);
		}
		// Two horizontal sides: the same three attempts with the roles of X and Y swapped.
		if (!startVertical && !endVertical)
		{
			EdgePoint[] points = new EdgePoint[]
			{
				startPosition,
				new EdgePoint(x, midY),
				new EdgePoint(x2, midY),
				endPosition
			};
			List<VisibilityCell> result = this.TraceCells(start, end, points);
			if (result != null)
			{
				return result;
			}
			double shift = (y < y2) ? (10.0 * this.cellSize) : (-10.0 * this.cellSize);
			points[1].Y = points[2].Y = points[0].Y + shift;
			result = this.TraceCells(start, end, points);
			if (result != null)
			{
				return result;
			}
			points[1].Y = points[2].Y = points[3].Y - shift;
			return this.TraceCells(start, end, points);
		}
		else if (startVertical && !endVertical)
		{
			// Mixed sides: a single bend at the corner shared by the start's row and the end's
			// column (or the reverse below).
			EdgePoint[] points = new EdgePoint[]
			{
				startPosition,
				new EdgePoint(x2, y),
				endPosition
			};
			return this.TraceCells(start, end, points);
		}
		else
		{
			if (!startVertical && endVertical)
			{
				EdgePoint[] points = new EdgePoint[]
				{
					startPosition,
					new EdgePoint(x, y2),
					endPosition
				};
				return this.TraceCells(start, end, points);
			}
			return null;
		}
	}

	/// <summary>
	/// Follows the polyline leg by leg from first, recording each cell left behind. Fails with null
	/// if a step leaves the bounds or enters an obstacle cell, or if the walk does not finish at
	/// last. A null first or last also gives null, which covers points that FindNodeAt could not
	/// place.
	/// </summary>
	private List<VisibilityCell> TraceCells(VisibilityCell first, VisibilityCell last, EdgePoint[] points)
	{
		if (first == null || last == null)
		{
			return null;
		}
		List<VisibilityCell> cells = new List<VisibilityCell>();
		VisibilityCell current = first;
		for (int i = 0; i < points.Length - 1; i++)
		{
			EdgePoint from = points[i];
			EdgePoint to = points[i + 1];
			// The walk stays in the current cell until that cell contains the leg's end point;
			// each exit becomes the start of the next step.
			while (!current.DRect.Contains(to))
			{
				EdgePoint exit = this.GetExitPoint(current, from, to);
				cells.Add(current);
				current = current.FindNeighborAlong(exit, to);
				if (current == null || current.Obstacle)
				{
					return null;
				}
				from = exit;
			}
		}
		// A walk that passed through last and then stopped in a further cell is accepted, ending
		// at last.
		if (cells.Count > 0 && cells[cells.Count - 1] == last)
		{
			return cells;
		}
		// Otherwise the final cell must be last itself; it is not yet in the list, because cells
		// are recorded only when left.
		if (current == last)
		{
			cells.Add(last);
			return cells;
		}
		return null;
	}

	/// <summary>
	/// Axis-aligned legs exit through the cell side they head toward. A diagonal leg exits sideways
	/// at to's coordinate only when both endpoints lie strictly inside the cell's span on the other
	/// axis. In every other case the starting point is returned unchanged.
	/// </summary>
	private EdgePoint GetExitPoint(VisibilityCell cell, EdgePoint from, EdgePoint to)
	{
		if (DoubleUtil.AreEqual(from.Y, to.Y))
		{
			if (!(from.X < to.X))
			{
				return new EdgePoint(cell.DRect.Left, from.Y);
			}
			return new EdgePoint(cell.DRect.Right, from.Y);
		}
		else if (DoubleUtil.AreEqual(from.X, to.X))
		{
			if (!(from.Y < to.Y))
			{
				return new EdgePoint(from.X, cell.DRect.Top);
			}
			return new EdgePoint(from.X, cell.DRect.Bottom);
		}
		else if (from.Y > cell.DRect.Top && from.Y < cell.DRect.Bottom && to.Y > cell.DRect.Top && to.Y < cell.DRect.Bottom)
		{
			if (!(from.X < to.X))
			{
				return new EdgePoint(cell.DRect.Left, to.Y);
			}
			return new EdgePoint(cell.DRect.Right, to.Y);
		}
		else if (from.X > cell.DRect.Left && from.X < cell.DRect.Right && to.X > cell.DRect.Left && to.X < cell.DRect.Right)
		{
			if (!(from.Y < to.Y))
			{
				return new EdgePoint(to.X, cell.DRect.Top);
			}
			return new EdgePoint(to.X, cell.DRect.Bottom);
		}
		return from;
	}

	/// <summary>
	/// A* over leaf cells, ordered by SweepKey = Weight + Cost. Because the step cost depends on
	/// the cell it came from, a cheaper route found to a cell already expanded is pushed down to
	/// its recorded children. Returns the cell list from start to end, or null when the queue
	/// empties without reaching end.
	/// </summary>
	public List<VisibilityCell> FindShortestPath(VisibilityCell start, EdgePoint startPosition, VisibilityCell end, EdgePoint endPosition)
	{
		this.startPoint = startPosition;
		this.endPoint = endPosition;
		BinaryHeap<DiagramNodeSegment> openQueue = new BinaryHeap<DiagramNodeSegment>(100);
		// The pending stack holds records whose weight dropped and whose children still need
		// rechecking.
		Stack pending = new Stack();
		Dictionary<VisibilityCell, DiagramNodeSegment> openNodes = new Dictionary<VisibilityCell, DiagramNodeSegment>();
		Dictionary<VisibilityCell, DiagramNodeSegment> closedNodes = new Dictionary<VisibilityCell, DiagramNodeSegment>();
		// The first record has zero weight and only the estimate in its key.
		DiagramNodeSegment first = new DiagramNodeSegment(start)
		{
			Weight = 0.0,
			Cost = this.estimateCost(null, start, end)
		};
		first.SweepKey = first.Weight + first.Cost;
		openQueue.Add(first);
		openNodes[start] = first;
		DiagramNodeSegment current = null;
		bool found = false;
		while (!openQueue.Empty)
		{
			DiagramNodeSegment next = openQueue.Pop();
			openNodes.Remove(next.Node);
			closedNodes[next.Node] = next;
			current = next;
			if (current.Node == end)
			{
				found = true;
				break;
			}
			foreach (VisibilityCell neighbor in current.Node.Neighbors.GetAll())
			{
				// Obstacle cells are entered only when they are the target, so a route can finish
				// inside an obstacle cell such as the target node's own cell.
				if (!neighbor.Obstacle || neighbor == end)
				{
					VisibilityCell previous = (current.Parent == null) ? null : current.Parent.Node;
					// Stepping back into the start or straight back into the parent cell is never
					// considered.
					if (neighbor != start && neighbor != previous)
					{
						// The step cost is charged for crossing current.Node between its parent
						// and this neighbor, so the same cell can cost differently depending on
						// the direction it is entered from.
						double weight = current.Weight + this.stepCost(previous, current.Node, neighbor);
						DiagramNodeSegment segment;
						if (openNodes.TryGetValue(neighbor, out segment))
						{
							// Each record collects every record it reached, so later improvements
							// can be propagated through this list; a child may appear more than
							// once.
							current.Children.Add(segment);
							if (weight < segment.Weight)
							{
								segment.Parent = current;
								segment.Weight = weight;
								segment.SweepKey = weight + segment.Cost;
								openQueue.Remove(segment);
							}
						}
						else if (closedNodes.TryGetValue(neighbor, out segment))
						{
							// A cheaper route to an already expanded cell reparents it, then
							// recomputes each child's weight from the new weight. Every improved
							// child goes on the pending stack.
							current.Children.Add(segment);
							if (weight < segment.Weight)
							{
								segment.Parent = current;
								segment.Weight = weight;
								segment.SweepKey = weight + segment.Cost;
								int childCount = segment.Children.Count;
								for (int j = 0; j < childCount; j++)
								{
									DiagramNodeSegment child = segment.Children[j];
									double step = this.stepCost(segment.Parent.Node, segment.Node, child.Node);
									if (weight + step < child.Weight)
									{
										bool isOpen = openNodes.ContainsKey(child.Node);
										child.Weight = weight + step;
										child.SweepKey = child.Weight + child.Cost;
										child.Parent = segment;
										pending.Push(child);
										if (isOpen)
										{
											openQueue.Remove(child);
										}
									}
								}
								// Depth-first propagation: each improved record rechecks its own
								// children with its updated parent. It stops where no weight
								// drops.
								while (pending.Count > 0)
								{
									DiagramNodeSegment updated = pending.Pop() as DiagramNodeSegment;
									childCount = updated.Children.Count;
									for (int k = 0; k < childCount; k++)
									{
										DiagramNodeSegment child = updated.Children[k];
										VisibilityCell parentCell = (updated.Parent == null) ? null : updated.Parent.Node;
										double step = this.stepCost(parentCell, updated.Node, child.Node);
										if (updated.Weight + step < child.Weight)
										{
											bool isOpen = openNodes.ContainsKey(child.Node);
											child.Weight = updated.Weight + step;
											child.SweepKey = child.Weight + child.Cost;
											child.Parent = updated;
											pending.Push(child);
											if (isOpen)
											{
												openQueue.Remove(child);
											}
										}
									}
								}
							}
						}
						else
						{
							// A cell seen for the first time gets a new open record whose estimate
							// is taken from this neighbor toward end.
							DiagramNodeSegment added = new DiagramNodeSegment(neighbor)
							{
								Parent = current,
								Weight = weight,
								Cost = this.estimateCost(current.Node, neighbor, end)
							};
							added.SweepKey = added.Weight + added.Cost;
							openQueue.Add(added);
							openNodes[neighbor] = added;
							current.Children.Add(added);
						}
					}
				}
			}
		}
		// Parent links run from end back to start, so the collected list is reversed.
		if (found)
		{
			List<VisibilityCell> path = new List<VisibilityCell>();
			while (current != null)
			{
				path.Add(current.Node);
				current = current.Parent;
			}
			path.Reverse();
			return path;
		}
		return null;
	}

	/// <summary>
	/// Converts a cell path into simplified route segments. Each segment is a signed Offset along
	/// one axis at a fixed Position on the other, with Start..End bounding where Position may move.
	/// Returns null when two consecutive path cells share no border.
	/// </summary>
	public List<RouteSegment> BuildSegments(EdgePoint start, EdgePoint end, List<VisibilityCell> path)
	{
		List<RouteSegment> segments = new List<RouteSegment>();
		EdgePoint point = start;
		// A segment flagged vertical changes X at a fixed Y, because leaving a vertical cell side
		// means moving horizontally; the same meaning holds in AddSegments.
		bool isVertical = this.IsOnVerticalSide(path[0], start);
		for (int i = 0; i < path.Count - 1; i++)
		{
			EdgePoint[] border = path[i].GetSharedBorder(path[i + 1]);
			if (border == null)
			{
				return null;
			}
			// The route crosses every shared border at its midpoint. A border that is not
			// horizontal is crossed horizontally.
			EdgePoint next = OrthogonalRouter2.Midpoint(border);
			bool nextVertical = !OrthogonalRouter2.IsHorizontal(border);
			this.AddSegments(segments, point, next, isVertical, nextVertical, path[i]);
			point = next;
			isVertical = nextVertical;
		}
		int last = path.Count - 1;
		bool endVertical = this.IsOnVerticalSide(path[last], end);
		this.AddSegments(segments, point, end, isVertical, endVertical, path[last]);
		// Joining must come first so that each later pass sees strictly alternating orientations.
		segments = this.JoinSegments(segments);
		bool changed;
		// Detour and step removal only drop segments, so the loop ends once a full round leaves
		// the count unchanged.
		do
		{
			int count = segments.Count;
			segments = this.RemoveDetours(segments);
			segments = this.RemoveSteps(segments);
			changed = (count != segments.Count);
		}
		while (changed);
		this.CenterSegments(segments);
		// Each segment is given the final list and its own index, so it can reach its neighbors in
		// the list.
		for (int j = 0; j < segments.Count; j++)
		{
			RouteSegment segment = segments[j];
			segment.Neighbors = segments;
			segment.Index = j;
		}
		// AdjustEnds reads segments[0], so a path that reduces to no non-zero segment cannot reach
		// this point without failing.
		this.AdjustEnds(start, end, segments);
		return segments;
	}

	/// <summary>
	/// Moves the first and last bends away from the end points when the route can still pass,
	/// checking each moved middle leg with TraceCells.
	/// </summary>
	private void AdjustEnds(EdgePoint start, EdgePoint end, List<RouteSegment> segments)
	{
		RouteSegment first = segments[0];
		RouteSegment last = segments[segments.Count - 1];
		// Three segments whose end arms point the same way and together span under 10 cellSize
		// units are evened out. Example: offsets 2 and 6, cellSize 1: both become 4 and the middle
		// moves by 2. This case returns whether or not the move was made.
		if (segments.Count == 3 && first.Offset * last.Offset > 0.0 && Math.Abs(first.Offset + last.Offset) < 10.0 * this.cellSize)
		{
			RouteSegment middle = segments[1];
			double offset = (first.Offset + last.Offset) / 2.0;
			double shift = offset - first.Offset;
			RouteSegment moved = new RouteSegment(offset, first.IsVertical, 0.0, Bounds2.Empty);
			EdgePoint from = moved.AddTo(start);
			EdgePoint to = middle.AddTo(from);
			VisibilityCell fromCell = this.FindNodeAt(from);
			VisibilityCell toCell = this.FindNodeAt(to);
			if (this.TraceCells(fromCell, toCell, new EdgePoint[]
			{
				from,
				to
			}) == null)
			{
				// The even split is dropped when the moved middle leg would cross an obstacle or
				// leave the bounds.
				return;
			}
			first.Offset = offset;
			last.Offset = offset;
			middle.Position += shift;
			middle.Start += shift;
			middle.End += shift;
			return;
		}
		if (segments.Count > 2)
		{
			// A first arm shorter than 5 units is stretched to exactly 5 in its own direction, and
			// the third segment gives back the same amount. Example: offset 2 gives shift 3. A
			// zero offset counts as not positive and becomes -5.
			if (Math.Abs(first.Offset) < 5.0 * this.cellSize)
			{
				double shift = (first.Offset > 0.0) ? (5.0 * this.cellSize - first.Offset) : (-5.0 * this.cellSize - first.Offset);
				RouteSegment moved = new RouteSegment(first.Offset + shift, first.IsVertical, 0.0, Bounds2.Empty);
				RouteSegment second = segments[1];
				EdgePoint from = moved.AddTo(start);
				EdgePoint to = second.AddTo(from);
				VisibilityCell fromCell = this.FindNodeAt(from);
				VisibilityCell toCell = this.FindNodeAt(to);
				if (this.TraceCells(fromCell, toCell, new EdgePoint[]
				{
					from,
					to
				}) != null)
				{
					first.Offset += shift;
					// With exactly three segments, segments[2] is the last segment and
					// segments[Count - 3] is the first, so each stretch is offset against the
					// other end arm.
					segments[2].Offset -= shift;
					second.Position += shift;
					second.Start += shift;
					second.End += shift;
				}
			}
			if (Math.Abs(last.Offset) < 5.0 * this.cellSize)
			{
				double shift = (last.Offset > 0.0) ? (5.0 * this.cellSize - last.Offset) : (-5.0 * this.cellSize - last.Offset);
				RouteSegment moved = new RouteSegment(last.Offset + shift, last.IsVertical, 0.0, Bounds2.Empty);
				RouteSegment secondLast = segments[segments.Count - 2];
				// The last arm is checked backward from end, so RemoveFrom is used instead of
				// AddTo.
				EdgePoint from = moved.RemoveFrom(end);
				EdgePoint to = secondLast.RemoveFrom(from);
				VisibilityCell fromCell = this.FindNodeAt(from);
				VisibilityCell toCell = this.FindNodeAt(to);
				if (this.TraceCells(fromCell, toCell, new EdgePoint[]
				{
					from,
					to
				}) != null)
				{
					last.Offset += shift;
					segments[segments.Count - 3].Offset -= shift;
					secondLast.Position -= shift;
					secondLast.Start -= shift;
					secondLast.End -= shift;
				}
			}
		}
	}

	/// <summary>
	/// Applies the segments one after another from start. The point after the last segment is
	/// replaced by end, so the list has one more entry than there are segments.
	/// </summary>
	public List<EdgePoint> GetPoints(EdgePoint start, EdgePoint end, List<RouteSegment> segments)
	{
		List<EdgePoint> points = new List<EdgePoint>();
		EdgePoint point = start;
		foreach (RouteSegment current in segments)
		{
			points.Add(point);
			point = current.AddTo(point);
		}
		points.Add(end);
		return points;
	}

	/// <summary>
	/// Convenience wrapper for BuildSegments followed by GetPoints.
	/// </summary>
	public List<EdgePoint> RouteToPoints(EdgePoint start, EdgePoint end, List<VisibilityCell> path)
	{
		List<RouteSegment> segments = this.BuildSegments(start, end, path);
		return this.GetPoints(start, end, segments);
	}

	/// <summary>
	/// Zero-length segments are dropped. Neighbors of the same orientation are folded into the
	/// earlier one by summing offsets and intersecting ranges, e.g. +20 and +15 become +35. The
	/// input segment objects are modified in place.
	/// </summary>
	private List<RouteSegment> JoinSegments(List<RouteSegment> segments)
	{
		List<RouteSegment> result = new List<RouteSegment>();
		RouteSegment previous = null;
		foreach (RouteSegment current in segments)
		{
			if (current.Offset != 0.0)
			{
				if (previous != null && previous.IsVertical == current.IsVertical)
				{
					previous.Start = Math.Max(previous.Start, current.Start);
					previous.End = Math.Min(previous.End, current.End);
					previous.Offset += current.Offset;
				}
				else
				{
					result.Add(current);
					previous = current;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Tightens U shapes: the first and last triples are processed first, then every interior
	/// triple from index 1 to Count - 4. For three segments only the first call runs.
	/// </summary>
	private void CenterSegments(List<RouteSegment> segments)
	{
		int count = segments.Count;
		if (count > 2)
		{
			this.CenterSegment(segments[0], segments[1], segments[2]);
		}
		if (count > 3)
		{
			this.CenterSegment(segments[count - 3], segments[count - 2], segments[count - 1]);
		}
		for (int i = 1; i < count - 3; i++)
		{
			this.CenterSegment(segments[i], segments[i + 1], segments[i + 2]);
		}
	}

	/// <summary>
	/// Only a U shape is changed, one where s1 and s3 run in opposite directions and both are
	/// longer than the parallel-line gap. The middle segment is pulled to that gap past the shorter
	/// arm's far end. s1 and s3 are then corrected so the total displacement is kept.
	/// </summary>
	private void CenterSegment(RouteSegment s1, RouteSegment s2, RouteSegment s3)
	{
		if (s1.Offset * s3.Offset < 0.0)
		{
			double length1 = Math.Abs(s1.Offset);
			double length3 = Math.Abs(s3.Offset);
			double sign = (double)Math.Sign(s1.Offset);
			if (length1 > this.distBetweenParallelLines * this.cellSize && length3 > this.distBetweenParallelLines * this.cellSize)
			{
				// Example: gap 2, cellSize 1, s2 at 30, s1 = +30 and s3 = -20 give position 30 -
				// 20 + 2 = 12. s1 becomes +12 and s3 becomes -2.
				double position = (length1 < length3) ? (s2.Position - s1.Offset + this.distBetweenParallelLines * this.cellSize * sign) : (s2.Position + s3.Offset + this.distBetweenParallelLines * this.cellSize * sign);
				// A position within 5 units of either end of the allowed range is moved 10 units
				// inside. If the range is too narrow for that, the position is set to its
				// midpoint.
				if (position < s2.Start + 5.0 * this.cellSize)
				{
					position = s2.Start + 10.0 * this.cellSize;
				}
				if (position > s2.End - 5.0 * this.cellSize)
				{
					position = s2.End - 10.0 * this.cellSize;
				}
				if (position < s2.Start + 5.0 * this.cellSize)
				{
					position = (s2.Start + s2.End) / 2.0;
				}
				double shift = position - s2.Position;
				s2.Position = position;
				s1.Offset += shift;
				s3.Offset -= shift;
			}
		}
	}

	/// <summary>
	/// Runs a forward pass, then a backward pass over the forward result, so that jogs can be
	/// removed from either side.
	/// </summary>
	private List<RouteSegment> RemoveDetours(List<RouteSegment> segments)
	{
		List<RouteSegment> result = this.RemoveDetoursPass(segments, 0, segments.Count, 1);
		result = this.RemoveDetoursPass(result, result.Count - 1, -1, -1);
		return result;
	}

	/// <summary>
	/// The first segment in walking order and the last two are always kept. incValue is +1 or -1,
	/// and the backward result is reversed at the end to restore order.
	/// </summary>
	private List<RouteSegment> RemoveDetoursPass(List<RouteSegment> segments, int fromIndex, int toIndex, int incValue)
	{
		List<RouteSegment> result = new List<RouteSegment>();
		for (int i = fromIndex; i != toIndex; i += incValue)
		{
			RouteSegment segment = segments[i];
			if (i == fromIndex || i == toIndex - incValue || i == toIndex - 2 * incValue)
			{
				result.Add(segment);
			}
			else
			{
				RouteSegment previous = result[result.Count - 1];
				RouteSegment next = segments[i + incValue];
				RouteSegment afterNext = segments[i + 2 * incValue];
				bool removed = false;
				// A detour is a short segment followed, after one cross segment, by a longer
				// segment of the same orientation in the opposite direction. Both the short
				// segment and the cross segment can then be removed.
				if (segment.IsVertical != next.IsVertical && segment.IsVertical == afterNext.IsVertical && segment.Offset * afterNext.Offset < 0.0 && Math.Abs(segment.Offset) < Math.Abs(afterNext.Offset))
				{
					// If the ranges allow it, next's offset moves onto previous and segment's
					// offset onto afterNext, keeping total displacement. Example: previous +10,
					// segment +5, next +20, afterNext -15 gives previous +30 and afterNext -10.
					if (VisibilityCell.GetOverlap(previous.Start, previous.End, next.Start, next.End) != null && previous.Position > next.Start && previous.Position < next.End)
					{
						previous.Offset += next.Offset;
						previous.Start = Math.Max(previous.Start, next.Start);
						previous.End = Math.Min(previous.End, next.End);
						afterNext.Offset += segment.Offset;
						i += incValue;
						removed = true;
					}
					else
					{
						// Otherwise the shortcut is checked on the grid. It starts at the corner
						// where segment begins and applies next's displacement from there. It is
						// accepted only if the trace passes and crosses no narrow gap beside an
						// obstacle.
						EdgePoint from;
						if (segment.IsVertical)
						{
							from = new EdgePoint(previous.Position, segment.Position);
						}
						else
						{
							from = new EdgePoint(segment.Position, previous.Position);
						}
						EdgePoint to;
						if (incValue > 0)
						{
							to = next.AddTo(from);
						}
						else
						{
							to = next.RemoveFrom(from);
						}
						VisibilityCell fromCell = this.FindNodeAt(from);
						VisibilityCell toCell = this.FindNodeAt(to);
						List<VisibilityCell> cells = this.TraceCells(fromCell, toCell, new EdgePoint[]
						{
							from,
							to
						});
						if (cells != null && !this.HasNarrowGap(previous.IsVertical, cells))
						{
							// previous's range is narrowed to the span common to every border the
							// shortcut crosses.
							double low = double.MinValue;
							double high = double.MaxValue;
							for (int j = 0; j < cells.Count - 1; j++)
							{
								EdgePoint[] border = cells[j].GetSharedBorder(cells[j + 1]);
								EdgePoint borderStart = border[0];
								EdgePoint borderEnd = border[1];
								low = Math.Max(low, previous.IsVertical ? borderStart.Y : borderStart.X);
								high = Math.Min(high, previous.IsVertical ? borderEnd.Y : borderEnd.X);
							}
							previous.Offset += next.Offset;
							previous.Start = Math.Max(previous.Start, low);
							previous.End = Math.Min(previous.End, high);
							afterNext.Offset += segment.Offset;
							i += incValue;
							removed = true;
						}
					}
				}
				if (!removed)
				{
					result.Add(segment);
				}
			}
		}
		if (incValue < 0)
		{
			result.Reverse();
		}
		return result;
	}

	/// <summary>
	/// True when any traced cell is under 5 cellSize units across in the direction the flag selects
	/// and touches an obstacle on one of those two sides. Such a cell would squeeze a moved route
	/// segment against the obstacle.
	/// </summary>
	private bool HasNarrowGap(bool vertical, List<VisibilityCell> cells)
	{
		foreach (VisibilityCell current in cells)
		{
			if (vertical)
			{
				if (current.DRect.GetHeight() < 5.0 * this.cellSize && (OrthogonalRouter2.HasObstacle(current.Neighbors.Top) || OrthogonalRouter2.HasObstacle(current.Neighbors.Bottom)))
				{
					return true;
				}
				continue;
			}
			if (current.DRect.GetWidth() < 5.0 * this.cellSize && (OrthogonalRouter2.HasObstacle(current.Neighbors.Left) || OrthogonalRouter2.HasObstacle(current.Neighbors.Right)))
			{
				return true;
			}
		}
		return false;
	}

	private List<RouteSegment> RemoveSteps(List<RouteSegment> segments)
	{
		List<RouteSegment> result = this.RemoveStepsPass(segments, 0, segments.Count, 1);
		result = this.RemoveStepsPass(result, result.Count - 1, -1, -1);
		return result;
	}

	/// <summary>
	/// Merges staircases: segment and afterNext share orientation and direction, and afterNext's
	/// Position lies inside segment's range. Then previous takes next's offset, afterNext takes
	/// segment's offset, and the scan skips past afterNext. Example: +10, +5, +10, +5 in
	/// alternating orientations becomes +20, +10.
	/// </summary>
	private List<RouteSegment> RemoveStepsPass(List<RouteSegment> segments, int fromIndex, int toIndex, int incValue)
	{
		List<RouteSegment> result = new List<RouteSegment>();
		for (int i = fromIndex; i != toIndex; i += incValue)
		{
			RouteSegment segment = segments[i];
			if (i == fromIndex || i == toIndex - incValue || i == toIndex - 2 * incValue)
			{
				result.Add(segment);
			}
			else
			{
				RouteSegment previous = result[result.Count - 1];
				RouteSegment next = segments[i + incValue];
				RouteSegment afterNext = segments[i + 2 * incValue];
				bool removed = false;
				if (segment.IsVertical != next.IsVertical && segment.IsVertical == afterNext.IsVertical && segment.Offset * afterNext.Offset > 0.0 && VisibilityCell.GetOverlap(segment.Start, segment.End, afterNext.Start, afterNext.End) != null && afterNext.Position > segment.Start && afterNext.Position < segment.End)
				{
					previous.Offset += next.Offset;
					afterNext.Start = Math.Max(afterNext.Start, segment.Start);
					afterNext.End = Math.Min(afterNext.End, segment.End);
					afterNext.Offset += segment.Offset;
					// afterNext is added here because the index jump of two also skips the
					// iteration that would add it.
					result.Add(afterNext);
					i += 2 * incValue;
					removed = true;
				}
				if (!removed)
				{
					result.Add(segment);
				}
			}
		}
		if (incValue < 0)
		{
			result.Reverse();
		}
		return result;
	}

	/// <summary>
	/// Adds the segments that cross one cell from s to e. Different side orientations give an L of
	/// two segments. For example, s = (0,0) on a vertical side and e = (10,20) give X +10 at Y 0,
	/// then Y +20 at X 10.
	/// </summary>
	private void AddSegments(List<RouteSegment> segments, EdgePoint s, EdgePoint e, bool isStartVertical, bool isEndVertical, VisibilityCell cell)
	{
		if (isStartVertical != isEndVertical)
		{
			RouteSegment item = new RouteSegment(e.X - s.X, true, isStartVertical ? s.Y : e.Y, cell.DRect);
			RouteSegment item2 = new RouteSegment(e.Y - s.Y, false, isStartVertical ? e.X : s.X, cell.DRect);
			if (!isStartVertical)
			{
				segments.Add(item2);
				segments.Add(item);
				return;
			}
			segments.Add(item);
			segments.Add(item2);
			return;
		}
		else
		{
			// Same orientation gives three segments through the cell's center line. Example: width
			// 40, s = (0,10), e = (40,30) gives +20, +20, +20.
			double offset;
			if (isStartVertical)
			{
				offset = cell.DRect.GetWidth() / 2.0;
				// The first step goes inward. It is negative when e lies to the left, or when both
				// points share X on the cell's right edge.
				if (e.X < s.X || (DoubleUtil.AreEqual(s.X, e.X) && DoubleUtil.AreEqual(cell.DRect.Right, s.X)))
				{
					offset = -offset;
				}
				segments.Add(new RouteSegment(offset, true, s.Y, cell.DRect));
				segments.Add(new RouteSegment(e.Y - s.Y, false, s.X + offset, cell.DRect));
				// Leaving through the same side (equal X) makes a U, so the last step returns.
				// Otherwise it continues to the far side.
				segments.Add(new RouteSegment((e.X == s.X) ? -offset : offset, true, e.Y, cell.DRect));
				return;
			}

			offset = cell.DRect.GetHeight() / 2.0;
			if (e.Y < s.Y || (DoubleUtil.AreEqual(s.Y, e.Y) && DoubleUtil.AreEqual(cell.DRect.Bottom, s.Y)))
			{
				offset = -offset;
			}
			segments.Add(new RouteSegment(offset, false, s.X, cell.DRect));
			segments.Add(new RouteSegment(e.X - s.X, true, s.Y + offset, cell.DRect));
			segments.Add(new RouteSegment((e.Y == s.Y) ? -offset : offset, false, e.X, cell.DRect));
		}
	}

	private static EdgePoint Midpoint(EdgePoint[] border)
	{
		return new EdgePoint((border[0].X + border[1].X) / 2.0, (border[0].Y + border[1].Y) / 2.0);
	}

	private static bool IsHorizontal(EdgePoint[] border)
	{
		return DoubleUtil.AreEqual(border[0].Y, border[1].Y);
	}

	private static double Distance(EdgePoint a, EdgePoint b)
	{
		double dx = b.X - a.X;
		double dy = b.Y - a.Y;
		return Math.Sqrt(dx * dx + dy * dy);
	}

	private static double ManhattanDistance(EdgePoint a, EdgePoint b)
	{
		double dx = b.X - a.X;
		double dy = b.Y - a.Y;
		return Math.Abs(dx) + Math.Abs(dy);
	}

	/// <summary>
	/// Open intervals: ranges that only touch do not overlap.
	/// </summary>
	internal static bool RectsOverlap(double start1, double end1, double start2, double end2)
	{
		return start1 < end2 && start2 < end1;
	}

	/// <summary>
	/// Exact comparison with no tolerance, unlike the DoubleUtil checks used elsewhere.
	/// </summary>
	internal static bool PointsEqual(double x1, double y1, double x2, double y2)
	{
		return x1 == x2 && y1 == y2;
	}

	/// <summary>
	/// Base cost is the Manhattan distance between the midpoints of the entry and exit borders. For
	/// the first step the entry is a zero-length border at startPoint, which IsHorizontal counts as
	/// horizontal.
	/// </summary>
	public double GetTurnCost(VisibilityCell previous, VisibilityCell current, VisibilityCell next)
	{
		EdgePoint[] entry = (previous == null) ? new EdgePoint[]
		{
			this.startPoint,
			this.startPoint
		} : previous.GetSharedBorder(current);
		EdgePoint[] exit = current.GetSharedBorder(next);
		double cost = OrthogonalRouter2.ManhattanDistance(OrthogonalRouter2.Midpoint(entry), OrthogonalRouter2.Midpoint(exit));
		// Both borders horizontal but at different heights means the route passes straight through
		// vertically. verticalShift is the same test for vertical borders, and neither shift
		// counts as a turn.
		bool horizontalShift = OrthogonalRouter2.IsHorizontal(entry) && OrthogonalRouter2.IsHorizontal(exit) && (entry[0].Y != exit[0].Y);
		bool verticalShift = !OrthogonalRouter2.IsHorizontal(entry) && !OrthogonalRouter2.IsHorizontal(exit) && (entry[0].X != exit[0].X);

		// A first step into a cell on the far side of the start from the end point costs two bend
		// penalties. The later test does the same for any move that heads away from endPoint.
		if (previous == null && ((this.startPoint.Y > next.DRect.Bottom && this.startPoint.Y < this.endPoint.Y) || (this.startPoint.Y < next.DRect.Top && this.startPoint.Y > this.endPoint.Y) || (this.startPoint.X > next.DRect.Right && this.startPoint.X < this.endPoint.X) || (this.startPoint.X < next.DRect.Left && this.startPoint.X > this.endPoint.X)))
		{
			cost += 2.0 * this.bendToEndStraightDist * this.cellSize;
		}
		else
		{
			if ((current.DRect.Top >= next.DRect.Bottom && current.DRect.Top < this.endPoint.Y) || (current.DRect.Bottom <= next.DRect.Top && current.DRect.Bottom > this.endPoint.Y) || (current.DRect.Left >= next.DRect.Right && current.DRect.Left < this.endPoint.X) || (current.DRect.Right <= next.DRect.Left && current.DRect.Right > this.endPoint.X))
			{
				cost += 2.0 * this.bendToEndStraightDist * this.cellSize;
			}
			else
			{
				// Otherwise every move that is not straight through is charged one bend penalty.
				if (!horizontalShift && !verticalShift)
				{
					cost += this.bendToEndStraightDist * this.cellSize;
				}
			}
		}
		// Cells under 5 units tall with an obstacle above or below cost five times as much. The
		// exception is a straight vertical pass costing at most 10 units. Example: cost 4 becomes
		// 20. The width test below mirrors this.
		if (current.DRect.GetHeight() < 5.0 * this.cellSize && (!horizontalShift || cost > 10.0 * this.cellSize) && (OrthogonalRouter2.HasObstacle(current.Neighbors.Top) || OrthogonalRouter2.HasObstacle(current.Neighbors.Bottom)))
		{
			return 5.0 * cost;
		}
		if (current.DRect.GetWidth() < 5.0 * this.cellSize && (!verticalShift || cost > 10.0 * this.cellSize) && (OrthogonalRouter2.HasObstacle(current.Neighbors.Left) || OrthogonalRouter2.HasObstacle(current.Neighbors.Right)))
		{
			return 5.0 * cost;
		}
		return cost;
	}

	/// <summary>
	/// Precise step cost: the shortest of the four distances between entry and exit border
	/// endpoints. The same fivefold rule as GetTurnCost applies to narrow cells beside obstacles,
	/// but there it is applied to the midpoint distance.
	/// </summary>
	public double GetDistanceCost(VisibilityCell previous, VisibilityCell current, VisibilityCell next)
	{
		EdgePoint[] entry = (previous == null) ? new EdgePoint[]
		{
			this.startPoint,
			this.startPoint
		} : previous.GetSharedBorder(current);
		EdgePoint[] exit = current.GetSharedBorder(next);
		double cost = double.MaxValue;
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				double distance = OrthogonalRouter2.Distance(entry[i], exit[j]);
				if (distance < cost)
				{
					cost = distance;
				}
			}
		}
		// A zero distance means the borders share an endpoint; the shorter border's length is used
		// so the step is not free.
		if (cost == 0.0)
		{
			cost = Math.Min(OrthogonalRouter2.Distance(entry[0], entry[1]), OrthogonalRouter2.Distance(exit[0], exit[1]));
		}
		double centerDistance = OrthogonalRouter2.Distance(OrthogonalRouter2.Midpoint(entry), OrthogonalRouter2.Midpoint(exit));
		bool bothHorizontal = OrthogonalRouter2.IsHorizontal(entry) && OrthogonalRouter2.IsHorizontal(exit);
		if (current.DRect.GetHeight() < 5.0 * this.cellSize && (!bothHorizontal || centerDistance > 10.0 * this.cellSize) && (OrthogonalRouter2.HasObstacle(current.Neighbors.Top) || OrthogonalRouter2.HasObstacle(current.Neighbors.Bottom)))
		{
			return 5.0 * centerDistance;
		}
		bool bothVertical = !OrthogonalRouter2.IsHorizontal(entry) && !OrthogonalRouter2.IsHorizontal(exit);
		if (current.DRect.GetWidth() < 5.0 * this.cellSize && (!bothVertical || centerDistance > 10.0 * this.cellSize) && (OrthogonalRouter2.HasObstacle(current.Neighbors.Left) || OrthogonalRouter2.HasObstacle(current.Neighbors.Right)))
		{
			return 5.0 * centerDistance;
		}
		return cost;
	}

	/// <summary>
	/// Estimate used with previous = the cell being left, current = the candidate cell and next =
	/// the goal cell. Base is the distance from the candidate's rectangle to endPoint.
	/// </summary>
	public double GetHeuristic(VisibilityCell previous, VisibilityCell current, VisibilityCell next)
	{
		double cost = 0.0;
		// Leaving the start cell toward the side away from endPoint adds two bend penalties. Any
		// other move away from endPoint adds one, unless the candidate is the goal.
		if (previous != null && previous.DRect.Contains(this.startPoint) && ((this.startPoint.Y > current.DRect.Bottom && this.startPoint.Y < this.endPoint.Y) || (this.startPoint.Y < current.DRect.Top && this.startPoint.Y > this.endPoint.Y) || (this.startPoint.X > current.DRect.Right && this.startPoint.X < this.endPoint.X) || (this.startPoint.X < current.DRect.Left && this.startPoint.X > this.endPoint.X)))
		{
			cost = 2.0 * this.bendToEndStraightDist * this.cellSize;
		}
		else
		{
			if (previous != null && current != next && ((previous.DRect.Top >= current.DRect.Bottom && previous.DRect.Top < this.endPoint.Y) || (previous.DRect.Bottom <= current.DRect.Top && previous.DRect.Bottom > this.endPoint.Y) || (previous.DRect.Left >= current.DRect.Right && previous.DRect.Left < this.endPoint.X) || (previous.DRect.Right <= current.DRect.Left && previous.DRect.Right > this.endPoint.X)))
			{
				cost = this.bendToEndStraightDist * this.cellSize;
			}
		}
		return cost + current.DRect.DistanceTo(this.endPoint);
	}

	/// <summary>
	/// Sum of the empty gaps between the two rectangles along X and along Y. Touching or
	/// overlapping rectangles give 0. Example: Right 10 and Left 25 give dx = 15.
	/// </summary>
	public double GetGapDistance(VisibilityCell previous, VisibilityCell current, VisibilityCell next)
	{
		double dx = 0.0;
		if (current.DRect.Right < next.DRect.Left)
		{
			dx = next.DRect.Left - current.DRect.Right;
		}
		if (current.DRect.Left > next.DRect.Right)
		{
			dx = current.DRect.Left - next.DRect.Right;
		}
		double dy = 0.0;
		if (current.DRect.Bottom < next.DRect.Top)
		{
			dy = next.DRect.Top - current.DRect.Bottom;
		}
		if (current.DRect.Top > next.DRect.Bottom)
		{
			dy = current.DRect.Top - next.DRect.Bottom;
		}
		return dx + dy;
	}

	private static bool HasObstacle(List<VisibilityCell> cells)
	{
		foreach (VisibilityCell current in cells)
		{
			if (current.Obstacle)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The X range test is inclusive, so an obstacle starting or ending exactly at x counts.
	/// </summary>
	private static bool HasObstacleAt(List<VisibilityCell> cells, double x)
	{
		foreach (VisibilityCell current in cells)
		{
			if (current.Obstacle && current.DRect.Left <= x && x <= current.DRect.Right)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shared signature for step and estimate costs: the cell before, the cell being valued and the
	/// cell that follows. Either of the first two may be null at the start of a search.
	/// </summary>
	private delegate double CostFunction(VisibilityCell previous, VisibilityCell current, VisibilityCell next);
}
