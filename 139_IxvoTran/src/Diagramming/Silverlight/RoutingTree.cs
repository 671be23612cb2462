/*
 * Splits the diagram's area into rectangular tiles and marks the tiles covered by obstacle nodes,
 * then routes a link between two points across the free tiles and turns the tile path into
 * axis-aligned segments and points. CreateRoutingTree builds the tiles, links each tile to its
 * neighbors and, for coarse granularity, merges small tiles. A caller can map end points to free
 * tiles with GetFreeTile and try a direct path with FindSimpleRoute, or run the cost-driven search
 * in Route. AssignRouteSegments and AssignRoutePoints then produce the geometry, which is
 * simplified by removing U and S bends and stretching short end segments. Route stores the current
 * start and end points in fields that the cost and estimate delegates read, so those delegates are
 * only meaningful during or after a Route call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace IxvoTran.Diagramming.Silverlight
{
	#region RoutingTree

	/// <summary>
	/// Holds the root tile and the millimetre size mm; every distance threshold below is a multiple
	/// of mm, so thresholds scale with the diagram's measure unit.
	/// </summary>
	internal class RoutingTree
	{
		/// <summary>
		/// Cost of moving from current into next; previous is the tile current was entered from, or
		/// null for the start tile, so the cost depends on the direction of travel.
		/// </summary>
		delegate double EvalMethod(Tile previous, Tile current, Tile next);

		/// <summary>
		/// Estimated remaining cost from a tile to the end tile, used as the search heuristic H.
		/// </summary>
		delegate double PredictMethod(Tile start, Tile end);

		private Tile root;
		private double mm;
		/// <summary>
		/// Set by Route; EvalNormal and EvalCoarse use the start point as the entry edge of the
		/// first tile, and PredictNormal measures toward the end point.
		/// </summary>
		private DPoint currentStartPoint;
		private DPoint currentEndPoint;
		private EvalMethod Eval;
		private PredictMethod Predict;
		private Granularity granularity;
		/// <summary>
		/// Added in mm units per turn, but only by EvalNormal; EvalCoarse ignores it.
		/// </summary>
		private float turnCost = 0;

		public RoutingTree(DRect rect, double mm, Granularity granularity, float turnCost)
		{
			this.root = new Tile(rect);
			this.mm = mm;
			this.granularity = granularity;
			this.turnCost = turnCost;

			// Coarse mode pairs with MergeLeafNodes in CreateRoutingTree, so its cost and estimate
			// work with large merged tiles rather than edge midpoints.
			if (granularity == Granularity.CoarseGrained)
			{
				this.Eval = new EvalMethod(EvalCoarse);
				this.Predict = new PredictMethod(PredictCoarse);
			}
			else
			{
				this.Eval = new EvalMethod(EvalNormal);
				this.Predict = new PredictMethod(PredictNormal);
			}
		}

		/// <summary>
		/// Builds a fresh list on each call by collecting leaves recursively from the root.
		/// </summary>
		private List<Tile> GetLeaves()
		{
			List<Tile> leaves = new List<Tile>();
			root.GetLeaves(leaves);
			return leaves;
		}

		private void AddObstacle(DRect rect)
		{
			root.AddObstacle(rect);
		}

		/// <summary>
		/// Uses the union of the diagram bounds and the content bounds, so nodes lying outside the
		/// diagram bounds still fall inside the root tile.
		/// </summary>
		public static RoutingTree CreateRoutingTree(Diagram diagram,
			Granularity granularity, float turnCost)
		{
			DRect contentBounds = new DRect(diagram.GetContentBounds(false, false));
			contentBounds = DRect.Union(new DRect(diagram.Bounds), contentBounds);

			RoutingTree tree = new RoutingTree(contentBounds,
				Constants.GetMillimeter(diagram.MeasureUnit), granularity, turnCost);

			foreach (DiagramNode node in diagram.Nodes)
			{
				// Only visible obstacle nodes that are not containers block routing; each is added
				// by the rectangle from GetRotatedBounds.
				if (node.Obstacle && node.Visible && !(node is ContainerNode))
					tree.AddObstacle(new DRect(node.GetRotatedBounds()));
			}

			// Neighbor lists must be built after every obstacle is added and before merging,
			// because MergeLeafNodes and all routing read Neighbors.
			tree.root.UpdateNeighborLists();
			if (granularity == Granularity.CoarseGrained)
				tree.MergeLeafNodes();

			return tree;
		}

		/// <summary>
		/// Runs merge passes at thresholds of 5, 10, 20 and 40 mm, repeating each threshold until a
		/// pass merges nothing. Two tiles merge when each is the other's only neighbor across the
		/// shared side, both have the same obstacle flag, they span the same extent, and at least
		/// one is narrower than the threshold. Example with mm = 1: tiles 3 and 30 wide with equal
		/// heights merge in the first pass.
		/// </summary>
		private void MergeLeafNodes()
		{
			List<Tile> leaves = GetLeaves();

			bool changed = false;
			int nTilesBeforeMerge = 0;

			for (int mult = 5; mult < 50; mult *= 2)
			{
				do
				{
					List<Tile> merged = new List<Tile>();
					changed = false;

					foreach (Tile tile in leaves)
					{
						// Tiles flagged Removed are skipped, so the growing list may hold stale
						// entries.
						if (tile.Removed)
							continue;

						// Always try merging with right or bottom neighbors.
						// Do not use left or top neighbors, because those
						// may also have merged with their right or bottom
						// neighbors, and thus are no longer adjacent.
						if (tile.Neighbors.right.Count == 1)
						{
							Tile right = tile.Neighbors.right[0];
							if (right.Neighbors.left.Count == 1 &&
								(tile.DRect.GetWidth() < mult * mm || right.DRect.GetWidth() < mult * mm) &&
								tile.Obstacle == right.Obstacle &&
								DRect.EqualV(right.DRect, tile.DRect))
							{
								merged.Add(Tile.Merge(tile, right));
								++nTilesBeforeMerge;
								changed = true;
								// A tile merged to the right is not also tried downward in the
								// same pass.
								continue;
							}
						}
						if (tile.Neighbors.bottom.Count == 1)
						{
							Tile bottom = tile.Neighbors.bottom[0];
							if (bottom.Neighbors.top.Count == 1 &&
								(tile.DRect.GetHeight() < mult * mm || bottom.DRect.GetHeight() < mult * mm) &&
								tile.Obstacle == bottom.Obstacle &&
								DRect.EqualH(bottom.DRect, tile.DRect))
							{
								merged.Add(Tile.Merge(tile, bottom));
								++nTilesBeforeMerge;
								changed = true;
							}
						}
					}

					// Merged tiles are added after the loop, not inside the foreach, so they can
					// merge again in the next pass.
					leaves.AddRange(merged);
				} while (changed);
			}
		}

		/// <summary>
		/// Writes each leaf and its neighbor lists to debug output.
		/// </summary>
		public void PrintAdjacency()
		{
			List<Tile> leaves = GetLeaves();

			foreach (Tile leaf in leaves)
			{
				Debug.WriteLine(leaf + " adjacency lists:");
				Debug.WriteLine(leaf.Neighbors.ToString());
			}
		}

		/// <summary>
		/// Returns null for points outside the root rectangle; otherwise the root descends to the
		/// containing leaf.
		/// </summary>
		public Tile GetTile(DPoint point)
		{
			if (root.DRect.Contains(point))
				return root.GetTile(point);
			else
				return null;
		}

		/// <summary>
		/// Returns a free tile for a link end and, through alignedPoint, a point on it. Outside the
		/// tree, the point is returned unchanged with null. In a free tile the tile aligns the
		/// point. Inside the node's own bounds, it moves to the nearby border and walks in the
		/// border direction past obstacle tiles. In any other obstacle the nearest neighbor is
		/// used.
		/// </summary>
		public Tile GetFreeTile(DPoint point, DRect nodeBounds, out DPoint alignedPoint)
		{
			Tile tile = GetTile(point);

			if (tile == null)
			{
				alignedPoint = point;
				return null;
			}

			if (!tile.Obstacle)
			{
				alignedPoint = tile.AlignPoint(point);
				return tile;
			}

			if (nodeBounds.Contains(point))
			{
				int dirX, dirY;
				// alignedPoint is set before the walk, so a null result still reports the border
				// point.
				alignedPoint = nodeBounds.GetNearbyBorderPoint(point, out dirX, out dirY);
				while (tile != null && tile.Obstacle)
					tile = tile.GetNeighbor(alignedPoint, dirX, dirY);

				if (tile == null)
					return null;

				// The point is projected onto the side through which the walk entered the free
				// tile, keeping the other coordinate; for example dirX > 0 means moving right, so
				// X becomes the tile's left edge.
				if (dirX > 0)
					alignedPoint = new DPoint(tile.DRect.Left, point.Y);
				if (dirX < 0)
					alignedPoint = new DPoint(tile.DRect.Right, point.Y);
				if (dirY > 0)
					alignedPoint = new DPoint(point.X, tile.DRect.Top);
				if (dirY < 0)
					alignedPoint = new DPoint(point.X, tile.DRect.Bottom);

				return tile;
			}

			return tile.GetNearestNeighbor(point, out alignedPoint);
		}

		/// <summary>
		/// A point is caught when it lies on its tile's left or right edge, which means the route
		/// leaves horizontally. Both caught gives a Z with a vertical middle at mx, neither gives a
		/// Z with a horizontal middle at my, and mixed gives one corner. Example: (0,0) and (10,6)
		/// both caught gives (0,0), (5,0), (5,6), (10,6).
		/// </summary>
		public List<Tile> FindSimpleRoute(Tile start, DPoint startPoint, Tile end, DPoint endPoint)
		{
			// One shared tile is returned as is, without checking the points.
			if (start == end)
				return new List<Tile>(new Tile[] { start });

			bool startCaught = FP.Equal(startPoint.X, start.DRect.Left) ||
				FP.Equal(startPoint.X, start.DRect.Right);
			bool endCaught = FP.Equal(endPoint.X, end.DRect.Left) ||
				FP.Equal(endPoint.X, end.DRect.Right);

			double x1 = startPoint.X, y1 = startPoint.Y;
			double x2 = endPoint.X, y2 = endPoint.Y;
			double mx = (x1 + x2) / 2, my = (y1 + y2) / 2;

			if (startCaught && endCaught)
			{
				DPoint[] points = new DPoint[] { startPoint,
					new DPoint(mx, y1), new DPoint(mx, y2), endPoint };
				return TrySimpleRoute(start, end, points);
			}
			else if (!startCaught && !endCaught)
			{
				DPoint[] points = new DPoint[] { startPoint,
					new DPoint(x1, my), new DPoint(x2, my), endPoint };
				return TrySimpleRoute(start, end, points);
			}
			else if (startCaught && !endCaught)
			{
				DPoint[] points = new DPoint[] { startPoint,
					new DPoint(x2, y1), endPoint };
				return TrySimpleRoute(start, end, points);
			}
			else if (!startCaught && endCaught)
			{
				DPoint[] points = new DPoint[] { startPoint,
					new DPoint(x1, y2), endPoint };
				return TrySimpleRoute(start, end, points);
			}

			return null;
		}

		/// <summary>
		/// Walks each leg of the polyline tile by tile, recording each tile it leaves, and returns
		/// null if a step leaves the tree or enters any obstacle tile. A leg whose end already lies
		/// in the current tile adds nothing. Null start or end, as GetTile gives for outside
		/// points, also yields null.
		/// </summary>
		private List<Tile> TrySimpleRoute(Tile start, Tile end, DPoint[] points)
		{
			if (start == null || end == null)
				return null;

			List<Tile> route = new List<Tile>();
			Tile tile = start;

			for (int i = 0; i < points.Length - 1; ++i)
			{
				DPoint p1 = points[i];
				DPoint p2 = points[i + 1];

				if (tile.DRect.Contains(p2))
					continue;
					
				while (!tile.DRect.Contains(p2))
				{
					DPoint leaveP = GetExitPoint(tile, p1, p2);
					route.Add(tile);
					tile = tile.GetNeighbor(leaveP, p2);
					if (tile == null || tile.Obstacle)
						return null;
					p1 = leaveP;
				}
			}

			// Succeeds only if the walk either recorded end last or finished inside end, which is
			// then appended; any other finish means the polyline ends outside end.
			if (route.Count > 0 && route[route.Count - 1] == end)
				return route;

			if (tile == end)
			{
				route.Add(end);
				return route;
			}

			return null;
		}

		/// <summary>
		/// Y grows downward here, since moving toward larger Y exits through Bottom. Horizontal and
		/// vertical legs exit at the facing edge on the same line. A diagonal leg exits at p2's
		/// coordinate when both points lie strictly inside the tile's span on that axis. Otherwise
		/// p1 is returned unchanged.
		/// </summary>
		private DPoint GetExitPoint(Tile tile, DPoint p1, DPoint p2)
		{
			if (FP.Equal(p1.Y, p2.Y))
				return p1.X < p2.X ? new DPoint(tile.DRect.Right, p1.Y) :
					new DPoint(tile.DRect.Left, p1.Y);
			else if (FP.Equal(p1.X, p2.X))
				return p1.Y < p2.Y ? new DPoint(p1.X, tile.DRect.Bottom) :
					new DPoint(p1.X, tile.DRect.Top);
			else if (p1.Y > tile.DRect.Top && p1.Y < tile.DRect.Bottom &&
							p2.Y > tile.DRect.Top && p2.Y < tile.DRect.Bottom)
				return p1.X < p2.X ? new DPoint(tile.DRect.Right, p2.Y) :
					new DPoint(tile.DRect.Left, p2.Y);
			else if (p1.X > tile.DRect.Left && p1.X < tile.DRect.Right &&
							p2.X > tile.DRect.Left && p2.X < tile.DRect.Right)
				return p1.Y < p2.Y ? new DPoint(p2.X, tile.DRect.Bottom) :
					new DPoint(p2.X, tile.DRect.Top);

			return p1;
		}

		/// <summary>
		/// Best-first search over tiles ordered by F = G + H through the priority queue, with
		/// dictionaries mapping tiles to their open or closed elements. Because Eval depends on the
		/// previous tile, a cheaper path to a closed tile changes its descendants' costs, so those
		/// are repaired instead of reopening the tile. Returns tiles from start to end, or null
		/// when the queue empties.
		/// </summary>
		public List<Tile> Route(Tile start, DPoint startPoint, Tile end, DPoint endPoint)
		{
			// Must be set before Predict is called below, since PredictNormal reads
			// currentEndPoint.
			currentStartPoint = startPoint;
			currentEndPoint = endPoint;
			PriorityQueue<PathElement> open = new PriorityQueue<PathElement>(100);
			Stack<PathElement> repair = new Stack<PathElement>();
			Dictionary<Tile, PathElement> openList = new Dictionary<Tile, PathElement>();
			Dictionary<Tile, PathElement> closedList = new Dictionary<Tile, PathElement>();

			PathElement elem = new PathElement(start);
			elem.G = 0;
			elem.H = Predict(start, end);
			elem.F = elem.G + elem.H;

			open.Add(elem);
			openList[start] = elem;

			PathElement x = null;
			bool found = false;

			while (true)
			{
				if (open.Empty)
				{
					break;
				}

				x = open.PopMin();
				openList.Remove(x.tile);
				closedList[x.tile] = x;

				if (x.tile == end)
				{
					found = true;
					break;
				}

				List<Tile> neighbors = x.tile.Neighbors.GetAll();

				foreach (Tile neigh in neighbors)
				{
					// Obstacles are skipped except the end tile, so a route may finish inside an
					// obstacle end tile.
					if (neigh.Obstacle && neigh != end)
						continue;

					// The tile x was entered from, so the turn into neigh can be priced.
					Tile prev = (x.Parent == null ? null : x.Parent.tile);
					double newCost = x.G + Eval(prev, x.tile, neigh);

					PathElement neighElem;
					if (openList.TryGetValue(neigh, out neighElem))
					{
						// Every neighbor seen from x is recorded as a child even if it keeps
						// another parent, so later repairs can reconsider it.
						x.Children.Add(neighElem);
						if (newCost < neighElem.G)
						{
							neighElem.Parent = x;
							neighElem.G = newCost;
							neighElem.F = newCost + neighElem.H;
							open.ChangePriority(neighElem);
						}
					}
					else if (closedList.TryGetValue(neigh, out neighElem))
					{
						x.Children.Add(neighElem);
						if (newCost < neighElem.G)
						{
							neighElem.Parent = x;
							neighElem.G = newCost;
							neighElem.F = newCost + neighElem.H;

							int length = neighElem.Children.Count;
							for (int i = 0; i < length; i++)
							{
								PathElement neighChild = neighElem.Children[i];
								double costChange = Eval(neighElem.Parent.tile, neighElem.tile, neighChild.tile);
								if (newCost + costChange < neighChild.G)
								{
									bool neighInOpen = openList.ContainsKey(neighChild.tile);
									neighChild.G = newCost + costChange;
									neighChild.F = neighChild.G + neighChild.H;
									neighChild.Parent = neighElem;
									repair.Push(neighChild);
									if (neighInOpen)
										open.ChangePriority(neighChild);
								}
							}

							while (repair.Count > 0)
							{
								PathElement parent = repair.Pop();
								length = parent.Children.Count;
								for (int i = 0; i < length; i++)
								{
									PathElement neighChild = parent.Children[i];
									Tile prevtile = (parent.Parent == null ? null : parent.Parent.tile);
									double costChange = Eval(prevtile, parent.tile, neighChild.tile);
									if (parent.G + costChange < neighChild.G)
									{
										bool neighInOpen = openList.ContainsKey(neighChild.tile);
										neighChild.G = parent.G + costChange;
										neighChild.F = neighChild.G + neighChild.H;
										neighChild.Parent = parent;
										repair.Push(neighChild);
										if (neighInOpen)
											open.ChangePriority(neighChild);
									}
								}
							}
						}
					}
					else
					{
						// H is computed once, when the tile is first reached, and kept.
						PathElement neighborElem = new PathElement(neigh);
						neighborElem.Parent = x;
						neighborElem.G = newCost;
						neighborElem.H = Predict(neigh, end);
						neighborElem.F = neighborElem.G + neighborElem.H;

						open.Add(neighborElem);
						openList[neigh] = neighborElem;
						x.Children.Add(neighborElem);
					}
				}
			}

			// Follows parent links from end back to start, then reverses.
			if (found)
			{
				List<Tile> route = new List<Tile>();
				while (x != null)
				{
					route.Add(x.tile);
					x = x.Parent;
				}
				route.Reverse();
				return route;
			}

			return null;
		}

		/// <summary>
		/// Each pair of adjacent tiles contributes a waypoint at the midpoint of their shared edge.
		/// A horizontal shared edge is crossed vertically, hence the negation. AddSegment joins
		/// successive waypoints inside each tile. The result is combined, cleaned of U and S bends
		/// until the count stops changing, shortened, indexed and fixed at the ends. route must be
		/// non-empty; null is returned if two tiles share no edge.
		/// </summary>
		public List<Segment> AssignRouteSegments(DPoint start, DPoint end, List<Tile> route)
		{
			List<Segment> segments = new List<Segment>();
			DPoint current = start;
			bool startHorizontal;
			bool endHorizontal;

			startHorizontal = FP.Equal(start.X, route[0].DRect.Left) ||
				FP.Equal(start.X, route[0].DRect.Right);

			for (int i = 0; i < route.Count - 1; ++i)
			{
				DPoint[] shared = route[i].GetSharedRange(route[i + 1]);

				if (shared == null)
					return null;

				DPoint next = MidPoint(shared);
				endHorizontal = !Horizontal(shared);

				AddSegment(segments, current, next, startHorizontal, endHorizontal, route[i]);
				current = next;
				startHorizontal = endHorizontal;
			}

			int last = route.Count - 1;
			endHorizontal = FP.Equal(end.X, route[last].DRect.Left) ||
				FP.Equal(end.X, route[last].DRect.Right);

			AddSegment(segments, current, end, startHorizontal, endHorizontal, route[last]);

			segments = CombineSegments(segments);

			// Each removal lowers the count, so the loop ends once a pass of both removals changes
			// nothing.
			bool changed = false;
			do
			{
				int oldSize = segments.Count;
				segments = RemoveUBends(segments);
				segments = RemoveSBends(segments);
				changed = oldSize != segments.Count;
			} while (changed);

			ShortenUBends(segments);

			// Indexes are assigned before FixShortEndSegments, which changes lengths and positions
			// but not the list size.
			for (int i = 0; i < segments.Count; i++)
			{
				Segment s = segments[i];
				s.containingPath = segments;
				s.pathIndex = i;
			}

			FixShortEndSegments(start, end, segments);

			return segments;
		}

		/// <summary>
		/// For exactly three segments with ends of the same sign totaling under 10 mm, both ends
		/// take their average and the middle moves by the difference. For example, 2 and 6 become 4
		/// and 4, and the middle shifts by 2. Otherwise each end shorter than 5 mm is stretched to
		/// 5 mm in its own direction, treating zero as negative. The third-from-end segment absorbs
		/// the change so the end point stays put. Each change is kept only if a straight walk along
		/// the moved neighbor segment stays clear.
		/// </summary>
		private void FixShortEndSegments(DPoint startPoint, DPoint endPoint, List<Segment> path)
		{
			Segment first = path[0], last = path[path.Count - 1];
			if (path.Count == 3 && first.length * last.length > 0 &&
				Math.Abs(first.length + last.length) < 10 * mm)
			{
				Segment middle = path[1];

				double newValue = (first.length + last.length) / 2;
				double delta = newValue - first.length;
				Segment part = new Segment(newValue, first.horizontal, 0, DRect.Empty);

				DPoint newStart = part.AddTo(startPoint);
				DPoint newEnd = middle.AddTo(newStart);

				Tile startTile = GetTile(newStart);
				Tile endTile = GetTile(newEnd);

				if (TrySimpleRoute(startTile, endTile, new DPoint[] { newStart, newEnd }) != null)
				{
					first.length = newValue;
					last.length = newValue;
					middle.position += delta;
					middle.minPos += delta;
					middle.maxPos += delta;
				}
			}
			else if (path.Count > 2)
			{
				if (Math.Abs(first.length) < 5 * mm)
				{
					double delta = first.length > 0 ? 5 * mm - first.length:
						-5 * mm - first.length;
					Segment part = new Segment(first.length + delta, first.horizontal, 0, DRect.Empty);

					Segment second = path[1];

					DPoint newStart = part.AddTo(startPoint);
					DPoint newEnd = second.AddTo(newStart);

					Tile startTile = GetTile(newStart);
					Tile endTile = GetTile(newEnd);

					if (TrySimpleRoute(startTile, endTile, new DPoint[] { newStart, newEnd }) != null)
					{
						first.length += delta;
						// With exactly three segments, path[2] is the last segment, so stretching
						// the first shortens the last.
						path[2].length -= delta;
						second.position += delta;
						second.minPos += delta;
						second.maxPos += delta;
					}
				}
				if (Math.Abs(last.length) < 5 * mm)
				{
					double delta = last.length > 0 ? 5 * mm - last.length :
						-5 * mm - last.length;
					Segment part = new Segment(last.length + delta, last.horizontal, 0, DRect.Empty);

					Segment second = path[path.Count - 2];

					DPoint newStart = part.SubtractFrom(endPoint);
					DPoint newEnd = second.SubtractFrom(newStart);

					Tile startTile = GetTile(newStart);
					Tile endTile = GetTile(newEnd);

					if (TrySimpleRoute(startTile, endTile, new DPoint[] { newStart, newEnd }) != null)
					{
						last.length += delta;
						path[path.Count - 3].length -= delta;
						second.position -= delta;
						second.minPos -= delta;
						second.maxPos -= delta;
					}
				}
			}
		}

		/// <summary>
		/// Yields one point per segment start plus the given end point, so segments.Count + 1
		/// points in all.
		/// </summary>
		public List<DPoint> AssignRoutePoints(
			DPoint start, DPoint end, List<Segment> segments)
		{
			List<DPoint> points = new List<DPoint>();
			DPoint current = start;

			foreach (Segment s in segments)
			{
				points.Add(current);
				current = s.AddTo(current);
			}

			points.Add(end);
			return points;
		}

		public List<DPoint> AssignRoutePoints(DPoint start, DPoint end, List<Tile> route)
		{
			List<Segment> segments = AssignRouteSegments(start, end, route);
			return AssignRoutePoints(start, end, segments);
		}

		/// <summary>
		/// Drops zero-length segments and merges consecutive ones with the same orientation. Signed
		/// lengths add, so +4 and -1 give +3, and the allowed range narrows to the overlap.
		/// Merged-into segments are changed in place.
		/// </summary>
		private List<Segment> CombineSegments(List<Segment> segments)
		{
			List<Segment> result = new List<Segment>();
			Segment previous = null;
			foreach (Segment s in segments)
			{
				if (s.length == 0)
					continue;

				if (previous != null && previous.horizontal == s.horizontal)
				{
					previous.minPos = Math.Max(previous.minPos, s.minPos);
					previous.maxPos = Math.Min(previous.maxPos, s.maxPos);
					previous.length += s.length;
				}
				else
				{
					result.Add(s);
					previous = s;
				}
			}
			return result;
		}

		/// <summary>
		/// Shortens the first triple, the last triple when there are more than three segments, and
		/// every interior triple starting at index 1.
		/// </summary>
		private void ShortenUBends(List<Segment> segments)
		{
			int size = segments.Count;

			if (size > 2)
			{
				Segment s = segments[0];
				Segment n = segments[1];
				Segment u = segments[2];
				ShortenUBend(s, n, u);
			}

			if (size > 3)
			{
				Segment s = segments[size - 3];
				Segment n = segments[size - 2];
				Segment u = segments[size - 1];
				ShortenUBend(s, n, u);
			}

			for (int i = 1; i < size - 3; ++i)
			{
				Segment s = segments[i], n = segments[i + 1], u = segments[i + 2];
				ShortenUBend(s, n, u);
			}
		}

		/// <summary>
		/// Acts when s and u run in opposite directions and both exceed 30 mm. It moves the middle
		/// segment n so the shorter arm becomes 30 mm, then clamps into n's allowed range, falling
		/// back to the range middle if it is too narrow. Example with mm = 1: s = +50, u = -80 and
		/// n at 100 gives n at 80, s = 30 and u = -60; both arms change by delta, so the ends stay
		/// fixed.
		/// </summary>
		private void ShortenUBend(Segment s, Segment n, Segment u)
		{
			if (s.length * u.length < 0)
			{
				double sLength = Math.Abs(s.length);
				double uLength = Math.Abs(u.length);
				double sign = Math.Sign(s.length);

				if (sLength > 30 * mm && uLength > 30 * mm)
				{
					double newPos = sLength < uLength ?
						n.position - s.length + 30 * mm * sign :
						n.position + u.length + 30 * mm * sign;

					if (newPos < n.minPos + 5 * mm)
						newPos = n.minPos + 10 * mm;

					if (newPos > n.maxPos - 5 * mm)
						newPos = n.maxPos - 10 * mm;

					if (newPos < n.minPos + 5 * mm)
						newPos = (n.minPos + n.maxPos) / 2;

					double delta = newPos - n.position;
					n.position = newPos;
					s.length += delta;
					u.length -= delta;
				}
			}
		}

		/// <summary>
		/// Replaces sequences of segments that form a single U-shaped bend 
		/// with single segment.
		/// </summary>
		private List<Segment> RemoveUBends(List<Segment> segments)
		{
			List<Segment> removed = RemoveUBends(segments, 0, segments.Count, 1);
			// this time process the path in reverse order as some U bends may be skipped
			// because the previous one may be changed on this single loop
			removed = RemoveUBends(removed, removed.Count - 1, -1, -1);
			return removed;
		}

		/// <summary>
		/// Walks from start toward end by increment, copying the first and last two segments
		/// unchanged, since a bend needs previous, s, n and u. When s and u are parallel, opposite,
		/// and u is longer, s and n are dropped: previous absorbs n's length and u absorbs s's.
		/// Example: s = +2, n = +10, u = -6 makes previous 10 longer and u = -4.
		/// </summary>
		private List<Segment> RemoveUBends(List<Segment> segments,
			int start, int end, int increment)
		{
			List<Segment> result = new List<Segment>();
			int i = start;

			while (i != end)
			{
				Segment s = segments[i];

				if (i == start || i == end - increment || i == end - 2 * increment)
				{
					result.Add(s);
				}
				else
				{
					Segment previous = result[result.Count - 1];
					Segment n = segments[i + increment];
					Segment u = segments[i + 2 * increment];
					bool removedBend = false;

					if (s.horizontal != n.horizontal && s.horizontal == u.horizontal &&
						s.length * u.length < 0 && Math.Abs(s.length) < Math.Abs(u.length))
					{
						double[] interval = Tile.IntersectRanges(previous.minPos,
							previous.maxPos, n.minPos, n.maxPos);

						// Previous, which runs parallel to n, can simply be extended when its line
						// lies within n's allowed range.
						if (interval != null && previous.position > n.minPos &&
							previous.position < n.maxPos)
						{
							previous.length += n.length;
							previous.minPos = Math.Max(previous.minPos, n.minPos);
							previous.maxPos = Math.Min(previous.maxPos, n.maxPos);
							u.length += s.length;

							i += increment;
							removedBend = true;
						}
						else
						{
							// Corner where previous meets s, then moved by n's length along
							// previous's axis to test a straight extension.
							DPoint start1 = s.horizontal ?
								new DPoint(previous.position, s.position) :
								new DPoint(s.position, previous.position);

							DPoint end1 = increment > 0 ?
								n.AddTo(start1) : n.SubtractFrom(start1);

							Tile startTile = GetTile(start1);
							Tile endTile = GetTile(end1);

							List<Tile> route = TrySimpleRoute(startTile, endTile,
								new DPoint[] { start1, end1 });

							if (route != null && !CloseToObstacle(previous.horizontal, route))
							{
								double rmin = double.MinValue;
								double rmax = double.MaxValue;
								// The extended segment's allowed range narrows to the overlap of
								// the edges it crosses.
								for (int t = 0; t < route.Count - 1; ++t)
								{
									DPoint[] shared = route[t].GetSharedRange(route[t + 1]);
									DPoint p1 = shared[0];
									DPoint p2 = shared[1];
									rmin = Math.Max(rmin, previous.horizontal ? p1.Y : p1.X);
									rmax = Math.Min(rmax, previous.horizontal ? p2.Y : p2.X);
								}

								previous.length += n.length;
								previous.minPos = Math.Max(previous.minPos, rmin);
								previous.maxPos = Math.Min(previous.maxPos, rmax);
								u.length += s.length;

								i += increment;
								removedBend = true;
							}
						}
					}

					if (!removedBend)
					{
						result.Add(s);
					}
				}

				i += increment;
			}

			if (increment < 0)
				result.Reverse();

			return result;
		}

		/// <summary>
		/// True when a tile on the straight path is thinner than 5 mm across the path's direction
		/// and touches an obstacle on either side, so the segment would run tight along that
		/// obstacle.
		/// </summary>
		private bool CloseToObstacle(bool horizontal, List<Tile> straightRoute)
		{
			foreach (Tile tile in straightRoute)
			{
				if (horizontal && tile.DRect.GetHeight() < 5 * mm && 
					(ContainsObstacle(tile.Neighbors.top) ||
					 ContainsObstacle(tile.Neighbors.bottom)))
				{
					return true;
				}

				if (!horizontal && tile.DRect.GetWidth() < 5 * mm && 
					(ContainsObstacle(tile.Neighbors.left) ||
					 ContainsObstacle(tile.Neighbors.right)))
				{
					return true;
				}
			}

			return false;
		}

		private List<Segment> RemoveSBends(List<Segment> segments)
		{
			List<Segment> removed = RemoveSBends(segments, 0, segments.Count, 1);
			removed = RemoveSBends(removed, removed.Count - 1, -1, -1);

			return removed;
		}

		/// <summary>
		/// Same walk as the U version, but for s and u running in the same direction, forming a
		/// jog. If u's line lies within s's range, previous absorbs n's length, u absorbs s's
		/// length with a narrowed range, and the walk skips past u. Example: s = +4 at y 10, n =
		/// +3, u = +6 at y 13 becomes previous 3 longer and u = +10 at y 13.
		/// </summary>
		private List<Segment> RemoveSBends(List<Segment> segments,
			int start, int end, int increment)
		{
			List<Segment> result = new List<Segment>();
			int i = start;

			while (i != end)
			{
				Segment s = segments[i];

				if (i == start || i == end - increment || i == end - 2 * increment)
				{
					result.Add(s);
				}
				else
				{
					Segment previous = result[result.Count - 1];
					Segment n = segments[i + increment];
					Segment u = segments[i + 2 * increment];
					bool removedBend = false;

					if (s.horizontal != n.horizontal && s.horizontal == u.horizontal &&
						s.length * u.length > 0)
					{
						double[] interval = Tile.IntersectRanges(s.minPos,
							s.maxPos, u.minPos, u.maxPos);

						if (interval != null && u.position > s.minPos &&
							u.position < s.maxPos)
						{
							previous.length += n.length;
							u.minPos = Math.Max(u.minPos, s.minPos);
							u.maxPos = Math.Min(u.maxPos, s.maxPos);
							u.length += s.length;
							result.Add(u);

							i += 2 * increment;
							removedBend = true;
						}
					}
					if (!removedBend)
					{
						result.Add(s);
					}
				}

				i += increment;
			}

			if (increment < 0)
				result.Reverse();

			return result;
		}

		/// <summary>
		/// Joins two waypoints inside one tile. When the directions differ, it makes an L whose
		/// first leg matches the entry direction. When they match, it makes three segments through
		/// the tile's middle. Example: a tile 20 wide entered at its left edge and left at its
		/// right gives +10, a vertical leg, then +10.
		/// </summary>
		private void AddSegment(List<Segment> segments, DPoint current, DPoint next,
			bool startHorizontal, bool endHorizontal, Tile tile)
		{
			if (startHorizontal != endHorizontal)
			{
				Segment first = new Segment(next.X - current.X, true,
					startHorizontal ? current.Y : next.Y, tile.DRect);
				Segment second = new Segment(next.Y - current.Y, false,
					startHorizontal ? next.X : current.X, tile.DRect);
				if (startHorizontal)
				{
					segments.Add(first);
					segments.Add(second);
				}
				else
				{
					segments.Add(second);
					segments.Add(first);
				}
			}
			else
			{
				if (startHorizontal)
				{
					double offset = tile.DRect.GetWidth() / 2;
					// The offset points inward: negative when next lies to the left, or when both
					// points share X on the right edge, where the third segment returns by the
					// opposite offset to form a U.
					if (next.X < current.X || FP.Equal(current.X, next.X) &&
						FP.Equal(tile.DRect.Right, current.X))
						offset = -offset;

					segments.Add(new Segment(offset, true, current.Y, tile.DRect));
					segments.Add(new Segment(next.Y - current.Y, false,
						current.X + offset, tile.DRect));
					segments.Add(new Segment(next.X != current.X ? offset : -offset,
						true, next.Y, tile.DRect));
				}
				else
				{
					double offset = tile.DRect.GetHeight() / 2;
					if (next.Y < current.Y || FP.Equal(current.Y, next.Y) &&
						FP.Equal(tile.DRect.Bottom, current.Y))
						offset = -offset;

					segments.Add(new Segment(offset, false, current.X, tile.DRect));
					segments.Add(new Segment(next.X - current.X, true,
						current.Y + offset, tile.DRect));
					segments.Add(new Segment(next.Y != current.Y ? offset : -offset,
						false, next.X, tile.DRect));
				}
			}
		}

		private static DPoint MidPoint(DPoint[] points)
		{
			return new DPoint((points[0].X + points[1].X) / 2, (points[0].Y + points[1].Y) / 2);
		}

		private static DPoint MidPoint(DPoint p1, DPoint p2)
		{
			return new DPoint((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
		}

		/// <summary>
		/// A shared range is horizontal when both points have the same Y, so the start point pair
		/// used by the evaluators counts as horizontal.
		/// </summary>
		private static bool Horizontal(DPoint[] points)
		{
			return FP.Equal(points[0].Y, points[1].Y);
		}

		private static double Distance(DPoint p1, DPoint p2)
		{
			double dx = p2.X - p1.X, dy = p2.Y - p1.Y;
			return (double)Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Cost is the distance between the entry and exit edge midpoints, plus turnCost mm when
		/// entry and exit are not parallel. It is multiplied by 5 in a tile thinner than 5 mm with
		/// an obstacle on a long side, unless the path crosses straight through within 10 mm.
		/// Example with mm = 1: a 3 mm high tile under an obstacle with midpoints 8 apart costs 8
		/// when crossed vertically but 40 when run along.
		/// </summary>
		public double EvalNormal(Tile previous, Tile current, Tile next)
		{
			DPoint[] shared1 = (previous == null) ?
				new DPoint[] { currentStartPoint, currentStartPoint } :
				previous.GetSharedRange(current);

			DPoint[] shared2 = current.GetSharedRange(next);

			double seg = Distance(MidPoint(shared1), MidPoint(shared2));
			bool vertHoriz = Horizontal(shared1) && Horizontal(shared2);
			bool horizVert = !Horizontal(shared1) && !Horizontal(shared2);

			if (!vertHoriz && !horizVert)
				seg += turnCost * mm;

			if (current.DRect.GetHeight() < 5 * mm &&
				(!vertHoriz || seg > 10 * mm) && (ContainsObstacle(current.Neighbors.top) ||
				ContainsObstacle(current.Neighbors.bottom)))
			{
				return 5 * seg;
			}

			if (current.DRect.GetWidth() < 5 * mm &&
				(!horizVert || seg > 10 * mm) && (ContainsObstacle(current.Neighbors.left) ||
				ContainsObstacle(current.Neighbors.right)))
			{
				return 5 * seg;
			}

			return seg;
		}

		/// <summary>
		/// Base cost is the shortest distance between any endpoints of the entry and exit ranges,
		/// since midpoints overstate paths across large merged tiles. When the ranges touch, it
		/// uses the shorter range length; for example ranges 10 and 20 long meeting at a corner
		/// give 10. The thin-tile penalty uses the midpoint distance, and no turn cost is added.
		/// </summary>
		public double EvalCoarse(Tile previous, Tile current, Tile next)
		{
			DPoint[] shared1 = (previous == null) ?
				new DPoint[] { currentStartPoint, currentStartPoint } :
				previous.GetSharedRange(current);

			DPoint[] shared2 = current.GetSharedRange(next);

			double seg = double.MaxValue;

			for (int i = 0; i < 2; ++i)
			{
				for (int j = 0; j < 2; ++j)
				{
					double dist = Distance(shared1[i], shared2[j]);
					if (dist < seg)
						seg = dist;
				}
			}

			if (seg == 0)
				seg = Math.Min(Distance(shared1[0], shared1[1]),
					Distance(shared2[0], shared2[1]));

			double seg2 = Distance(MidPoint(shared1), MidPoint(shared2));
			bool vertHoriz = Horizontal(shared1) && Horizontal(shared2);

			if (current.DRect.GetHeight() < 5 * mm &&
				(!vertHoriz || seg2 > 10 * mm) && (ContainsObstacle(current.Neighbors.top) ||
				ContainsObstacle(current.Neighbors.bottom)))
			{
				return 5 * seg2;
			}

			bool horizVert = !Horizontal(shared1) && !Horizontal(shared2);

			if (current.DRect.GetWidth() < 5 * mm &&
				(!horizVert || seg2 > 10 * mm) && (ContainsObstacle(current.Neighbors.left) ||
				ContainsObstacle(current.Neighbors.right)))
			{
				return 5 * seg2;
			}

			return seg;
		}

		/// <summary>
		/// Distance from the tile's rectangle to the end point of the current Route call.
		/// </summary>
		public double PredictNormal(Tile start, Tile end)
		{
			return start.DRect.Distance(currentEndPoint);
		}

		/// <summary>
		/// Gap between the two rectangles along X plus gap along Y, zero on an axis where they
		/// overlap; for example start Right 10 and end Left 25 give dx 15.
		/// </summary>
		public double PredictCoarse(Tile start, Tile end)
		{
			double dx = 0;
			if (start.DRect.Right < end.DRect.Left)
				dx = end.DRect.Left - start.DRect.Right;
            if (start.DRect.Left > end.DRect.Right)
				dx = start.DRect.Left - end.DRect.Right;

			double dy = 0;
			if (start.DRect.Bottom < end.DRect.Top)
				dy = end.DRect.Top - start.DRect.Bottom;
            if (start.DRect.Top > end.DRect.Bottom)
				dy = start.DRect.Top - end.DRect.Bottom;

			return dx + dy;
		}

		/// <summary>
		/// Calls are removed by the compiler unless DEBUG is defined.
		/// </summary>
		[Conditional("DEBUG")]
		private static void TraceRect(string prefix, DRect rect)
		{
			Debug.WriteLine(prefix + ": L" + rect.Left + " T" + rect.Top + 
				" R" + rect.Right + " B" + rect.Bottom);
		}

		/// <summary>
		/// False for an empty list.
		/// </summary>
		private static bool ContainsObstacle(List<Tile> tiles)
		{
			foreach (Tile tile in tiles)
				if (tile.Obstacle)
					return true;
			return false;
		}
	}

	#endregion

	#region PathElement

	/// <summary>
	/// Search node for Route: G is the cost so far, H the estimate, and F their sum, which orders
	/// the queue. Parent links rebuild the path, and Children drive cost repairs.
	/// </summary>
	internal class PathElement : IComparable
	{
		internal Tile tile;
		internal double F;
		internal double G;
		internal double H;
		internal bool open;
		internal PathElement Parent;
		internal List<PathElement> Children = new List<PathElement>();

		public PathElement(Tile tile)
		{
			this.tile = tile;
			this.open = true;
			this.Parent = null;
		}

		/// <summary>
		/// Orders by F, then by tile Left, then Top, so different tiles with equal F get a stable
		/// order; null sorts first.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj == null)
				return 1;
			if (!(obj is PathElement))
				throw new ArgumentException("'obj' must be a PathElement instance.", "obj");

			PathElement p = obj as PathElement;
			if (this == p)
				return 0;
			if (this.F > p.F)
				return 1;
			if (this.F < p.F)
				return -1;

			if (this.tile.DRect.Left > p.tile.DRect.Left)
				return 1;
			if (this.tile.DRect.Left < p.tile.DRect.Left)
				return -1;

			if (this.tile.DRect.Top > p.tile.DRect.Top)
				return 1;
			if (this.tile.DRect.Top < p.tile.DRect.Top)
				return -1;

			return 0;
		}
	}

	#endregion
}
