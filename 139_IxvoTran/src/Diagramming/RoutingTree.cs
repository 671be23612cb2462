using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Splits the drawing area into free and obstacle tiles, then finds tile routes between two
	/// points and turns them into orthogonal segments. Route stores its start and end points in
	/// fields that the cost delegates read, so one tree must not run two routes at once.
	/// </summary>
	internal class RoutingTree
	{
		Tile root;

		/// <summary>
		/// Returns list of tiles that make up the tree.
		/// </summary>
		/// <returns>List of <see cref="Tile"/> objects that make up the tree.</returns>
		private List<Tile> GetLeaves()
		{
			List<Tile> leaves = new List<Tile>();
			root.GetLeaves(leaves);
			return leaves;
		}
		/// <summary>
		/// Adjusts the shape of the tree after the given rectangle is marked as an obstacle.
		/// </summary>
		/// <param name="rect">Newly added obstacle.</param>
		private void AddObstacle(DRect rect)
		{
			root.AddObstacle(rect);
		}

		private double mm;
		private DPoint currentStartPoint;
		private DPoint currentEndPoint;

		private delegate double EvalMethod(Tile previous, Tile current, Tile next);
		private EvalMethod Eval;
		private EvalMethod Predict;

		private Granularity granularity;
		private double turnCost;
		private double uBendMaxLen;

		public RoutingTree(DRect rect, double mm, Granularity granularity, 
			double turnCost, double uBendMaxLen)
		{
			this.root = new Tile(rect);
			this.mm = mm;
			this.granularity = granularity;
			this.turnCost = turnCost;
			this.uBendMaxLen = uBendMaxLen;
			// The cost and estimate functions are chosen once here, so granularity cannot change
			// for the life of the tree.
			if (granularity == Granularity.CoarseGrained)
			{
				Eval = new EvalMethod(this.EvalCoarse);
				Predict = new EvalMethod(this.PredictCoarse);
			}
			else
			{
				Eval = new EvalMethod(this.EvalNormal);
				Predict = new EvalMethod(this.PredictNormal);
			}
		}

		public static RoutingTree CreateRoutingTree(Diagram diagram, Granularity granularity,
			double turnCost, double uBendMaxLen)
		{
			// The area is the union of the content bounds and the diagram bounds, so nodes lying
			// outside the diagram bounds still get tiles.
			DRect rect = new DRect(diagram.GetContentBounds(false, false));
			rect = DRect.Union(new DRect(diagram.Bounds), rect);
			RoutingTree tree = new RoutingTree(rect, Constants.GetMillimeter(diagram.MeasureUnit),
				granularity, turnCost, uBendMaxLen);

			foreach (DiagramNode node in diagram.Nodes)
			{
				if (node.Obstacle && node.Visible && !IsUnfoldedContainer(node))
					tree.AddObstacle(new DRect(node.GetRotatedBounds()));
			}
			// Neighbor lists are built only after every obstacle is added, and MergeLeafNodes
			// relies on them.
			tree.root.UpdateNeighborLists();

			if (granularity == Granularity.CoarseGrained)
				tree.MergeLeafNodes();

			return tree;
		}

		private static bool IsUnfoldedContainer(DiagramNode node)
		{
			ContainerNode container = node as ContainerNode;
			if (container != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Merges the leaf tiles at the coarsest level of granularity.
		/// </summary>
		/// <remarks>
		/// This method should be called after <see cref="UpdateNeighborLists"/>.
		/// </remarks>
		private void MergeLeafNodes()
		{
			List<Tile> leaves = GetLeaves();
			bool changed = false;
			int count = 0;
			// The merge width threshold doubles through 5, 10, 20 and 40 millimeters, and each
			// threshold repeats its pass until no tile merges.
			for (int limit = 5; limit < 50; limit *= 2)
			do
			{
				List<Tile> newLeaves = new List<Tile>();
				changed = false;

				foreach (Tile leaf in leaves)
				{
					if (leaf.Removed)
						continue; //already marked for removal

					if (leaf.Neighbors.right.Count == 1) //only one tile to the right
					{
						Tile right = leaf.Neighbors.right[0];
						// A merge needs a single shared neighbor on both sides, one tile narrower
						// than the threshold, the same obstacle flag and an equal vertical extent,
						// so the union is still one rectangle.
						if (right.Neighbors.left.Count == 1 //only one to the left
							&& ((leaf.DRect.GetWidth() < limit * mm || right.DRect.GetWidth() < limit * mm))
							&& (right.Obstacle == leaf.Obstacle)
							&& (DRect.EqualV(right.DRect, leaf.DRect))
						   )
						{
							newLeaves.Add(Tile.Merge(leaf, right)); //merge tiles
							count++;
							changed = true;
							// A tile merged to the right is not also merged downward in the same
							// pass.
							continue;
						}
					}

					if (leaf.Neighbors.bottom.Count == 1) //only one tile below
					{
						Tile bottom = leaf.Neighbors.bottom[0];
						// This is the same test in the vertical direction, which needs an equal
						// horizontal extent.
						if (bottom.Neighbors.top.Count == 1 //only one tile above
							&& ((leaf.DRect.GetHeight() < limit * mm || bottom.DRect.GetHeight() < limit * mm))
							&& (bottom.Obstacle == leaf.Obstacle)
							&& (DRect.EqualH(bottom.DRect, leaf.DRect))
						   )
						{
							newLeaves.Add(Tile.Merge(leaf, bottom)); //merge tiles
							count++;
							changed = true;
						}
					}
				}

				leaves.AddRange(newLeaves);
			} while (changed);
		}

		/// <summary>
		/// Prints the adjacency lists for all tiles in the tree.
		/// </summary>
		public void PrintAdjacency()
		{
			List<Tile> leaves = GetLeaves();
			foreach (Tile leaf in leaves)
			{
				System.Diagnostics.Debug.WriteLine(leaf + " adjacency lists:");
				System.Diagnostics.Debug.WriteLine(leaf.Neighbors.ToString());
			}
		}

		/// <summary>
		/// Returns a tile corresponding to the given point.
		/// </summary>
		/// <param name="point">Location in the tree.</param>
		/// <returns><see cref="Tile"/> object containing the point.</returns>
		public Tile GetTile(DPoint point)
		{
			// Returns null for points outside the tiled area.
			if (root.DRect.Contains(point))
				return root.GetTile(point);
			return null;
		}

		/// <summary>
		/// Check whether the given point is within a tile, adjusts the point if it's on a border.
		/// </summary>
		/// <param name="point">Point to test.</param>
		/// <param name="alignedPoint">Altered point is stored here.</param>
		/// <returns>Tile that contains the point after adjustment.</returns>
		public Tile GetFreeTile(DPoint point, DRect nodeBounds, out DPoint alignedPoint)
		{
			Tile tile = GetTile(point);
			if (tile == null) //outside any tile
			{
				alignedPoint = point;
				return null;
			}
			else if (!tile.Obstacle) //if not obstacle, align point to current tile
			{
				alignedPoint = tile.AlignPoint(point);
				return tile;
			}
			else if (nodeBounds.Contains(point))
			{
				int dx, dy;
				alignedPoint = nodeBounds.GetNearbyBorderPoint(point, out dx, out dy);

				// From inside an obstacle, this steps across tiles in the border direction until a
				// free tile is found. It gives null when the walk leaves the tiled area.
				while (tile != null && tile.Obstacle)
					tile = tile.GetNeighbor(alignedPoint, dx, dy);

				if (tile == null)
					return null;

				// The point snaps to the facing side of the free tile and keeps its other
				// coordinate, so the connector leaves the node in a straight line.
				if (dx > 0) alignedPoint = new DPoint(tile.DRect.Left, point.Y);
				if (dx < 0) alignedPoint = new DPoint(tile.DRect.Right, point.Y);
				if (dy > 0) alignedPoint = new DPoint(point.X, tile.DRect.Top);
				if (dy < 0) alignedPoint = new DPoint(point.X, tile.DRect.Bottom);

				return tile;
			}
			else //if obstacle, align point to nearest neighbor
				return tile.GetNearestNeighbor(point, out alignedPoint);
		}

		/// <summary>
		/// Checks whether to route a horizontal segment first, or a vertical segment next to the border rect.
		/// </summary>
		/// <param name="tile">The containing tile.</param>
		/// <param name="point">Point inside the tile.</param>
		/// <returns>If true, route horizontally.</returns>
		private bool SetHorizontalSegment(Tile tile, DPoint point)
		{
			// A point on the left or right side of its tile starts or ends with a horizontal leg.
			bool result = (FP.Equal(point.X, tile.DRect.Left) || FP.Equal(point.X, tile.DRect.Right));
			if (result)
			{
				// At a tile corner with an obstacle directly above or below that X, the leg is
				// made vertical instead.
				if (tile.IsTopCorner(point) && ContainsObstacleAtX(tile.Neighbors.top, point.X)
					|| tile.IsBottomCorner(point) && ContainsObstacleAtX(tile.Neighbors.bottom, point.X))
					result = false;
			}
			return result;
		}

		/// <summary>
		/// Attempts a simple straight route between the start and end tiles.
		/// </summary>
		/// <param name="start">Tile containing the first route point.</param>
		/// <param name="end">Tile containing the second route point.</param>
		/// <param name="startPoint">First route point.</param>
		/// <param name="endPoint">Second route point.</param>
		/// <remarks>
		/// Should be called before running the A* algorithm, because
		/// the start and end points may be different, ie. be in different
		/// tiles. We consider passenger links with dangling ends.
		/// </remarks>
		/// <returns>Returns a list of tiles if a simple route exists, or null otherwise.</returns>
		public List<Tile> FindSimpleRoute(Tile start, DPoint startPoint, Tile end, DPoint endPoint)
		{
			// With both points in one tile, that tile alone is the route.
			if (start == end)
			{
				return new List<Tile>() { start };
			}

			bool horizontalStart = SetHorizontalSegment(start, startPoint);
			bool horizontalEnd = SetHorizontalSegment(end, endPoint);

			double d = startPoint.X;
			double e = startPoint.Y;
			double g = endPoint.X;
			double h = endPoint.Y;
			// Z-shaped routes first bend at the midpoint. For example, with d = 0 and g = 100, mx
			// is 50. With mm = 1, the second attempt bends at 10 and the third at 90.
			double mx = (d + g) / 2;
			double my = (e + h) / 2;

			if (horizontalStart && horizontalEnd)
			{
				DPoint[] points = new DPoint[] {
							startPoint, 
							new DPoint(mx, e), 
							new DPoint(mx, h), 
							endPoint 
						};

				//attempt 1 route
				List<Tile> result = TrySimpleRoute(start, end, points);
				if (result != null) return result;

				//attempt 2 route
				points[1].X = points[2].X = points[0].X + (d < g ? 10 * mm : -10 * mm);
				result = TrySimpleRoute(start, end, points);
				if (result != null) return result;

				//attempt 3 route
				points[1].X = points[2].X = points[3].X - (d < g ? 10 * mm : -10 * mm);
				return TrySimpleRoute(start, end, points);
			}
			else if(!horizontalStart && !horizontalEnd)
			{			
				DPoint[] points = new DPoint[] {
							startPoint, 
							new DPoint(d, my), 
							new DPoint(g, my), 
							endPoint 
						};

				//attempt 1 route
				List<Tile> result = TrySimpleRoute(start, end, points);
				if (result != null) return result;

				//attempt 2 route
				points[1].Y = points[2].Y = points[0].Y + (e < h ? 10 * mm : -10 * mm);
				result = TrySimpleRoute(start, end, points);
				if (result != null) return result;

				//attempt 3 route
				points[1].Y = points[2].Y = points[3].Y - (e < h ? 10 * mm : -10 * mm);
				return TrySimpleRoute(start, end, points);
			}
			else if (horizontalStart && !horizontalEnd)
			{			
				// Legs with different orientations give an L-shaped route with a single bend, and
				// only that one route is tried.
				DPoint[] points = new DPoint[] {
							startPoint, 
							new DPoint(g, e), 
							endPoint 
						};
				return TrySimpleRoute(start, end, points);
			}
			else if(!horizontalStart && horizontalEnd)
			{
				DPoint[] points = new DPoint[] {
							startPoint, 
							new DPoint(d, h), 
							endPoint 
						};
				return TrySimpleRoute(start, end, points);
			}
			return null;
		}

		private List<Tile> TrySimpleRoute(Tile start, Tile end, DPoint[] points)
		{
			if (start == null || end == null) return null;

			List<Tile> result = new List<Tile>();

			Tile current = start;
			for (int i = 0; i < points.Length - 1; i++)
			{
				DPoint p1 = points[i];
				DPoint p2 = points[i + 1];

				// Stay in the current tile when the leg ends inside it.
				if (current.DRect.Contains(p2)) continue;

				while (!current.DRect.Contains(p2))
				{
					// find an exit from current tile through the route
					DPoint exit = GetExitPoint(current, p1, p2);

					// add current tile
					result.Add(current);
					// The neighbor is picked at the exit point in the direction of p2.
					current = current.GetNeighbor(exit, p2);
					 
					// current is null outside the diagram, and
					// we consider it an obstacle outside the canvas
					if (current == null || current.Obstacle) 
						return null;

					// adjust starting point
					p1 = exit;
				}
			}

			// The end tile may already be the last tile added while crossing a leg.
			if (result.Count > 0 && result[result.Count - 1] == end)
				return result;
			
			if (current == end) 
			{
				result.Add(end); 
				return result; 
			}

			return null;
		}

		private DPoint GetExitPoint(Tile tile, DPoint p1, DPoint p2)
		{
			// An axis-aligned leg exits through the tile side that faces p2.
			if (FP.Equal(p1.Y, p2.Y)) return
				p1.X < p2.X ? new DPoint(tile.DRect.Right, p1.Y) : new DPoint(tile.DRect.Left, p1.Y);

			if (FP.Equal(p1.X, p2.X)) return
				p1.Y < p2.Y ? new DPoint(p1.X, tile.DRect.Bottom) : new DPoint(p1.X, tile.DRect.Top);

			// For a diagonal leg, the exit is through the side that lies across the shared band.
			// When neither band check holds, p1 is returned unchanged.
			if (p1.Y > tile.DRect.Top && p1.Y < tile.DRect.Bottom
			 && p2.Y > tile.DRect.Top && p2.Y < tile.DRect.Bottom)
				return p1.X < p2.X ? new DPoint(tile.DRect.Right, p2.Y) : new DPoint(tile.DRect.Left, p2.Y);

			if (p1.X > tile.DRect.Left && p1.X < tile.DRect.Right
			 && p2.X > tile.DRect.Left && p2.X < tile.DRect.Right)
				return p1.Y < p2.Y ? new DPoint(p2.X, tile.DRect.Bottom) : new DPoint(p2.X, tile.DRect.Top);

			return p1;
		}

		/// <summary>
		/// Finds the shortest route between two tiles.
		/// </summary>
		/// <param name="start">Tile containing the first route point.</param>
		/// <param name="end">Tile containing the second route point.</param>
		/// <param name="startPoint">First route point.</param>
		/// <param name="endPoint">Second route point.</param>
		/// <returns>Returns a list of the tiles that make up the shortest path between the two spots if such a path exists, or null otherwise.</returns>
		public List<Tile> Route(Tile start,
			DPoint startPoint, Tile end, DPoint endPoint)
		{
			currentStartPoint = startPoint;
			currentEndPoint = endPoint;

			// The open set is kept ordered by F. visitedStore holds open elements and fixedStore
			// holds closed ones.
			PriorityQueue<PathElement> leastValueStore = new PriorityQueue<PathElement>(100);
			Stack<PathElement> pathElementsStack = new Stack<PathElement>();
			var visitedStore = new Dictionary<Tile, PathElement>();
			var fixedStore = new Dictionary<Tile, PathElement>();

			var startElement = new PathElement(start);

			startElement.G = 0;
			startElement.H = Predict.Invoke(null, start, end);
			startElement.F = startElement.G + startElement.H;

			leastValueStore.Add(startElement);
			visitedStore[start] = startElement;

			PathElement cur = null;
			bool answerFound = false;

			do // A* algorithm
			{
				if (leastValueStore.Empty)
				{
					break;
				}

				var element = leastValueStore.PopMin();
				// The popped element moves from the open set to the closed set.
				visitedStore.Remove(element.tile);
				fixedStore[element.tile] = element;
				cur = element;

				if (cur.tile == end)
				{
					answerFound = true;
					break;
				}

				var el = cur.tile.Neighbors.GetAll();

				// try all neighbors
				foreach (Tile nextT in el)
				{
					// An obstacle tile may be entered only as the final target, since the end
					// point may lie inside a node.
					if (nextT.Obstacle && nextT != end)  // we did the last move into an obstacle
					{
						continue;
					}

					var tmp = cur.Parent == null ? null : cur.Parent.tile;

					// Skipping the start tile and the immediate parent prevents trivial
					// back-and-forth moves.
					if (nextT == start || nextT == tmp)
					{
						continue;
					}

					// The step cost depends on the previous tile because turns are charged. A
					// cheaper path can therefore still reach a tile that is already closed.
					var delta = Eval.Invoke(tmp, cur.tile, nextT);
					var val = cur.G + delta; // calculate the value of G

					PathElement anotherElem;

					// if this tile is present in G store
					if (visitedStore.TryGetValue(nextT, out anotherElem))
					{
						// Children links let later improvements to G spread down the search tree.
						// A child may be listed more than once.
						cur.Children.Add(anotherElem);

						if (val < anotherElem.G) // if the G value is lesser, decrease the path
						{
							anotherElem.Parent = cur;
							anotherElem.G = val;
							anotherElem.F = val + anotherElem.H;

							// the comparer automatically compares the value of F
							// after G was adjusted
							leastValueStore.ChangePriority(anotherElem);
						}
					}
					else
					{
						// A closed tile that gets a lower G is improved in place, and the change
						// is pushed through all of its descendants.
						if (fixedStore.TryGetValue(nextT, out anotherElem))
						{
							cur.Children.Add(anotherElem);

							// if the G value is lesser, decrease the path
							if (val < anotherElem.G)
							{
								anotherElem.Parent = cur;
								anotherElem.G = val;
								anotherElem.F = val + anotherElem.H;

								int count = anotherElem.Children.Count;

								// update all sub-paths in the fixed store's children
								for (int i = 0; i < count; i++)
								{
									var child = anotherElem.Children[i];

									delta = Eval.Invoke(anotherElem.Parent.tile, anotherElem.tile, child.tile);

									if (val + delta < child.G)
									{
										bool occurs = visitedStore.ContainsKey(child.tile);
										child.G = val + delta;
										child.F = child.G + child.H;
										child.Parent = anotherElem;

										// The stack carries each improved child so that its own
										// children are rechecked in turn.
										pathElementsStack.Push(child);

										// Only elements still in the open set need their heap
										// position updated.
										if (occurs)
											leastValueStore.ChangePriority(child);
									}
								}

								// process the stack all the way to the last item
								while (pathElementsStack.Count > 0)
								{
									var n = pathElementsStack.Pop();

									count = n.Children.Count;

									// update all bottom paths to the n
									for (int i = 0; i < count; i++)
									{
										var child = n.Children[i];

										var t = n.Parent == null ? null : n.Parent.tile;
										delta = Eval.Invoke(t, n.tile, child.tile);

										if (n.G + delta < child.G)
										{
											bool occurs = visitedStore.ContainsKey(child.tile);
											child.G = n.G + delta;
											child.F = child.G + child.H;
											child.Parent = n;

											pathElementsStack.Push(child);

											if (occurs)
												leastValueStore.ChangePriority(child);
										}
									}
								}
							}
						}
						else
						{
							var newElement = new PathElement(nextT);

							newElement.Parent = cur;
							newElement.G = val;
							newElement.H = Predict.Invoke(cur.tile, nextT, end);
							newElement.F = newElement.G + newElement.H;

							leastValueStore.Add(newElement);
							visitedStore[nextT] = newElement;
							cur.Children.Add(newElement);
						}
					}

				}
			} while (true);

			if (answerFound)
			{
				List<Tile> tiles = new List<Tile>();

				// Following parents from the end tile gives the route in reverse, so the list is
				// reversed afterward.
				while (cur != null)
				{
					tiles.Add(cur.tile);
					cur = cur.Parent;
				}

				tiles.Reverse();

				return tiles;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Generates a list of segments that describe the path of a link.
		/// </summary>
		/// <param name="start">Route start point.</param>
		/// <param name="end">Route end point.</param>
		/// <param name="route">List of tiles that the link is routed through.</param>
		public List<Segment> AssignRouteSegments(DPoint start, DPoint end, List<Tile> route)
		{
			var segments = new List<Segment>();
			var current = start;
			
			// The orientation of the first leg comes from where the start point lies on its tile
			// border.
			bool horizontal = SetHorizontalSegment(route[0], start);

			// construct segments that describe the list of tiles
			for (int i = 0; i < route.Count - 1; i++)
			{
				var current_tile = route[i];
				var next_tile = route[i + 1];

				// find shared edge
				var edge = current_tile.GetSharedRange(next_tile);
				// Consecutive tiles with no shared edge yield null.
				if (edge == null) return null;

				// The route crosses each shared edge at its midpoint. A horizontal edge is crossed
				// vertically.
				DPoint next = MidPoint(edge);

				bool nextHorizontal = !Horizontal(edge);
				AddSegment(segments, current, next, horizontal, nextHorizontal, current_tile);

				current = next;
				horizontal = nextHorizontal;
			}

			int count = route.Count;
			// add final segment
			int last_tile = count - 1;
			Tile tile = route[last_tile];
			bool trivial = SetHorizontalSegment(tile, end);
			AddSegment(segments, current, end, horizontal, trivial, tile);

			// merge segments with identical orientation
			segments = CombineSegments(segments);

			// clean up
			bool segUBendRemoved = false;
			// Removing one bend can expose another, so cleanup repeats until the segment count
			// stops changing.
			do
			{
				int count_ = segments.Count;
				segments = RemoveUBends(segments);
				segments = RemoveSBends(segments);

				segUBendRemoved = !(count_ == segments.Count);
			} while (segUBendRemoved);

			// U-bends are shortened only after the bend count is final.
			ShortenUBends(segments);

			// assign indexes and backpointers to path segments
			for (int i = 0; i < segments.Count; i++)
			{
				Segment segment = segments[i];
				segment.containingPath = segments;
				segment.pathIndex = i;
			}
			
			FixShortEndSegments(start, end, segments);

			return segments;
		}

		private void FixShortEndSegments(DPoint startPoint, DPoint endPoint, List<Segment> path)
		{
			Segment first = path[0];
			Segment last = path[path.Count - 1];

			// Three segments whose first and last go the same way and sum to under 10 millimeters
			// have their lengths evened out. For example, with mm = 1, lengths 2 and 6 become 4
			// and 4, and the middle segment shifts by 2. This happens only if the moved middle leg
			// has a clear straight route.
			if (path.Count == 3 && first.length * last.length > 0
				&& Math.Abs(first.length + last.length) < 10 * mm)
			{
				Segment mid = path[1];
				double avgLength = (first.length + last.length) / 2;
				double step = avgLength - first.length;

				Segment newFirst = new Segment(avgLength, first.horizontal, 0, DRect.Empty);
				DPoint p = newFirst.AddTo(startPoint);
				DPoint pp = mid.AddTo(p);

				Tile tileP = GetTile(p);
				Tile tilePP = GetTile(pp);
				if (TrySimpleRoute(tileP, tilePP, new DPoint[] { p, pp }) != null)
				{
					first.length = avgLength;
					last.length = avgLength;
					mid.position += step;
					mid.minPos += step;
					mid.maxPos += step;
				}
			}
			else if (path.Count > 2)
			{
				if (Math.Abs(first.length) < 5 * mm)
				{
					// A first segment shorter than 5 millimeters grows to 5, keeping its sign. For
					// example, with mm = 1, a length of 2 gives a step of 3. The third segment
					// shrinks by the same amount so the route still reaches the end.
					double step = first.length > 0 ? 5 * mm - first.length : -5 * mm - first.length;
					Segment newFirst = new Segment(first.length + step, first.horizontal, 0, DRect.Empty);
					Segment second = path[1];
					DPoint p = newFirst.AddTo(startPoint);
					DPoint pp = second.AddTo(p);

					Tile tileP = GetTile(p);
					Tile tilePP = GetTile(pp);
					if (TrySimpleRoute(tileP, tilePP, new DPoint[] { p, pp }) != null)
					{
						first.length += step;
						path[2].length -= step;
						second.position += step;
						second.minPos += step;
						second.maxPos += step;
					}
				}

				if (Math.Abs(last.length) < 5 * mm)
				{
					// The same rule applies at the end. The middle leg is traced backward from the
					// end point.
					double step = last.length > 0 ? 5 * mm - last.length : -5 * mm - last.length;
					Segment newLast = new Segment(last.length + step, last.horizontal, 0, DRect.Empty);
					Segment penult = path[path.Count - 2];
					DPoint p = newLast.SubtractFrom(endPoint);
					DPoint pp = penult.SubtractFrom(p);

					Tile tileP = GetTile(p);
					Tile tilePP = GetTile(pp);
					if (TrySimpleRoute(tileP, tilePP, new DPoint[] { p, pp }) != null)
					{
						last.length += step;
						path[path.Count - 3].length -= step;
						penult.position -= step;
						penult.minPos -= step;
						penult.maxPos -= step;
					}
				}
			}
		}

		/// <summary>
		/// Generates a list of points that describe the path of a link.
		/// </summary>
		/// <param name="start">Route start point.</param>
		/// <param name="end">Route end point.</param>
		/// <param name="segments">List of segments that make up the link route.</param>
		/// <returns><see cref="DPoint"/> list describing the waypoints of the link.</returns>
		public List<DPoint> AssignRoutePoints(DPoint start, DPoint end, List<Segment> segments)
		{
			var result = new List<DPoint>();
			var current = start;

			// add the start point of each segment
			foreach (var segment in segments)
			{
				// Each segment adds its start point. The final point is the exact end rather than
				// the sum of the lengths.
				result.Add(current);
				current = segment.AddTo(current);				
			}

			result.Add(end);
			return result;
		}
		public List<DPoint> AssignRoutePoints(DPoint start, DPoint end, List<Tile> route)
		{
			List<Segment> segments = AssignRouteSegments(start, end, route);
			return AssignRoutePoints(start, end, segments);
		}

		private List<Segment> CombineSegments(List<Segment> segments)
		{
			List<Segment> result = new List<Segment>();
			Segment last = null;

			foreach (var segment in segments)
			{
				// Zero-length segments are dropped.
				if (segment.length == 0)
					continue;

				// Consecutive segments with the same orientation merge. Their signed lengths add,
				// and their allowed position ranges are intersected. The segment objects in the
				// input are changed in place.
				if (last != null && last.horizontal == segment.horizontal)
				{
					last.minPos = Math.Max(last.minPos, segment.minPos);
					last.maxPos = Math.Min(last.maxPos, segment.maxPos);
					last.length += segment.length;
				}
				else
				{
					result.Add(segment);
					last = segment;
				}
			}

			return result;
		}

		private void ShortenUBends(List<Segment> segments)
		{
			int count = segments.Count;

			// The first and last triples are handled on their own, and the loop covers the middle
			// triples from index 1 to count - 4.
			if (count > 2)
			{
				var s = segments[0];
				var n = segments[1];
				var u = segments[2];
				ShortenUBend(s, n, u);
			}

			if (count > 3)
			{
				var u2 = segments[count - 1];
				var n2 = segments[count - 2];
				var s2 = segments[count - 3];
				ShortenUBend(s2, n2, u2);
			}

			for (int i = 1; i < count - 3; i++)
			{
				var s = segments[i];
				var n = segments[i + 1];
				var u = segments[i + 2];
				ShortenUBend(s, n, u);
			}
		}

		private void ShortenUBend(Segment s, Segment n, Segment u)
		{
			// Opposite signs on s and u make a U shape around n.
			if (s.length * u.length < 0)
			{
				// we are dealing with a U-bend
				// shorten its length if the vertical sizes are all greater
				// than a given amount of millimeters
				double s_ = Math.Abs(s.length);
				double u_ = Math.Abs(u.length);
				double sign = Math.Sign(s.length);

				if (s_ > uBendMaxLen * mm && u_ > uBendMaxLen * mm)
				{
					// n moves so that the shorter arm becomes uBendMaxLen millimeters long. For
					// example, with n.position = 100, s.length = 40, uBendMaxLen = 10 and mm = 1,
					// diff is 70, the step is -30 and s becomes 10.
					double diff = s_ < u_ ?
						n.position - s.length + uBendMaxLen * mm * sign
						: n.position + u.length + uBendMaxLen * mm * sign;
					
					// The new position stays at least 5 millimeters inside the allowed range of n.
					// When the range is too narrow for that, n is centered.
					if (diff < n.minPos + 5 * mm) diff = n.minPos + 10 * mm;
					if (diff > n.maxPos - 5 * mm) diff = n.maxPos - 10 * mm;
					if (diff < n.minPos + 5 * mm) diff = (n.minPos + n.maxPos) / 2;

					double step = diff - n.position;
					n.position = diff;
					s.length += step;
					u.length -= step;
				}
			}
		}

		private List<Segment> RemoveUBends(List<Segment> segments)
		{
			// One pass runs forward and one backward, so U-bends can be removed from either end.
			var result_1 = RemoveUBends(segments, 0, segments.Count, 1);
			var result_2 = RemoveUBends(result_1, result_1.Count - 1, -1, -1);

			return result_2;
		}

		private List<Segment> RemoveUBends(List<Segment> segments, int start, int end, int increment)
		{
			List<Segment> result = new List<Segment>();
			int i = start;
			while (i != end)
			{
				Segment s = segments[i];
				
				// The first segment and the last two are always kept, so end orientations never
				// change.
				if (i == start || i == end - increment || i == end - 2 * increment)
				{
					result.Add(s);
				}
				else
				{
					Segment p = result[result.Count - 1];
					Segment n = segments[i + increment];
					Segment q = segments[i + 2 * increment];
					bool unfold = false;

					if (s.horizontal != n.horizontal
						&& s.horizontal == q.horizontal
						&& s.length * q.length < 0)
					{
						// Only the shorter arm s is removed. n's length goes into p and s's length
						// into q, and s and n are both dropped.
						if (Math.Abs(s.length) < Math.Abs(q.length))
						{
							// fold left to right with priority to changing
							// long previous segments
							double[] ranges = Tile.IntersectRanges(p.minPos, p.maxPos, n.minPos, n.maxPos);
							// The direct fold is allowed only when p's position lies inside n's
							// range.
							if (ranges != null && p.position > n.minPos && p.position < n.maxPos)
							{
								p.length += n.length;
								p.minPos = Math.Max(p.minPos, n.minPos);
								p.maxPos = Math.Min(p.maxPos, n.maxPos);
								q.length += s.length;
								i += increment;
								unfold = true;
							}
							else
							{
								// attempt template route				
								DPoint current = s.horizontal
									? new DPoint(p.position, s.position)
									: new DPoint(s.position, p.position);
								DPoint next = increment > 0
									? n.AddTo(current)
									: n.SubtractFrom(current);

								Tile tileCurrent = GetTile(current);
								Tile tileNext = GetTile(next);
								var lst = TrySimpleRoute(tileCurrent, tileNext, new DPoint[] { current, next });

								// check for other segments in close proximity.
								// if found, the template route is discarded.
								if (lst != null && !CloseToObstacle(p.horizontal, lst))
								{
									double replacePathMinPos = Double.MinValue;
									double replacePathMaxPos = Double.MaxValue;

									for (int r = 0; r < lst.Count - 1; r++)
									{
										DPoint[] edge = lst[r].GetSharedRange(lst[r + 1]);
										DPoint p1 = edge[0];
										DPoint p2 = edge[1];

										// p's allowed range narrows to the edges that the
										// replacement leg crosses.
										replacePathMinPos = Math.Max(replacePathMinPos, p.horizontal ? p1.Y : p1.X);
										replacePathMaxPos = Math.Min(replacePathMaxPos, p.horizontal ? p2.Y : p2.X);
									}

									p.length += n.length;
									p.minPos = Math.Max(p.minPos, replacePathMinPos);
									p.maxPos = Math.Min(p.maxPos, replacePathMaxPos);
									q.length += s.length;
									i += increment;
									unfold = true;
								}
							}
						}
					}

					if (!unfold)
						result.Add(s);
				}

				i += increment;
			}

			if (increment < 0)
				result.Reverse();

			return result;
		}

		private bool CloseToObstacle(bool horizontal, List<Tile> straightRoute)
		{
			foreach (Tile tile in straightRoute)
			{
				// If tile is very narrow, check if obstacle is found in opposite direction
				if (horizontal && tile.DRect.GetHeight() < 5 * mm
					&& (ContainsObstacle(tile.Neighbors.top)
				     || ContainsObstacle(tile.Neighbors.bottom)))
					return true;

				if (!horizontal && tile.DRect.GetWidth() < 5 * mm
					&& (ContainsObstacle(tile.Neighbors.left)
				     || ContainsObstacle(tile.Neighbors.right)))
					return true;
			}

			return false;
		}

		private List<Segment> RemoveSBends(List<Segment> segments)
		{
			var result_1 = RemoveSBends(segments, 0, segments.Count, 1);
			var result_2 = RemoveSBends(result_1, result_1.Count - 1, -1, -1);

			return result_2;
		}

		private List<Segment> RemoveSBends(List<Segment> segments, int start, int end, int increment)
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
					Segment p = result[result.Count - 1];
					Segment n = segments[i + increment];
					Segment q = segments[i + 2 * increment];

					bool fold = false;

					// Same-sign s and q form a step. n's length goes into p, s's length into q,
					// and q is added early, so the index skips past it.
					if (s.horizontal != n.horizontal
						&& s.horizontal == q.horizontal
						&& s.length * q.length > 0)
					{
						double[] ranges = Tile.IntersectRanges(s.minPos, s.maxPos, q.minPos, q.maxPos);
						// The fold needs q's position to lie inside s's range.
						if (ranges != null && q.position > s.minPos && q.position < s.maxPos)
						{
							p.length += n.length;
							q.minPos = Math.Max(q.minPos, s.minPos);
							q.maxPos = Math.Min(q.maxPos, s.maxPos);
							q.length += s.length;
							result.Add(q);
							i += 2 * increment;
							fold = true;
						}
					}

					if (!fold)
						result.Add(s);
				}

				i += increment;
			}

			if (increment < 0)
				result.Reverse();

			return result;
		}

		private void AddSegment(List<Segment> segments, DPoint current, DPoint next,
			bool startHorizontal, bool endHorizontal, Tile tile)
		{
			// Different orientations at the two ends give an L made of two segments.
			if (startHorizontal != endHorizontal)
			{
				var hs = new Segment(next.X - current.X, true, startHorizontal ? current.Y : next.Y, tile.DRect);
				var vs = new Segment(next.Y - current.Y, false, startHorizontal ? next.X : current.X, tile.DRect);
				if (startHorizontal)
				{
					segments.Add(hs);
					segments.Add(vs);
				}
				else
				{
					segments.Add(vs);
					segments.Add(hs);
				}
			}
			else
			{
				double d;
				// Equal orientations give a jog through the tile middle, where d is half the tile
				// size. The sign points toward next, or inward when the point is on the right or
				// bottom edge.
				if (startHorizontal)
				{
					d = tile.DRect.GetWidth() / 2;
					if (next.X < current.X || FP.Equal(current.X, next.X) && FP.Equal(tile.DRect.Right, current.X)) 
						d = -d;
					segments.Add(new Segment(d, true, current.Y, tile.DRect));
					segments.Add(new Segment(next.Y - current.Y, false, current.X + d, tile.DRect));
					// The last leg keeps the sign of d unless both points share that coordinate,
					// in which case it returns to it.
					segments.Add(new Segment(next.X != current.X ? d : -d, true, next.Y, tile.DRect));
				}
				else
				{
					d = tile.DRect.GetHeight() / 2;
					if (next.Y < current.Y || FP.Equal(current.Y, next.Y) && FP.Equal(tile.DRect.Bottom, current.Y)) 
						d = -d;
					segments.Add(new Segment(d, false, current.X, tile.DRect));
					segments.Add(new Segment(next.X - current.X, true, current.Y + d, tile.DRect));
					segments.Add(new Segment(next.Y != current.Y ? d : -d, false, next.X, tile.DRect));
				}
			}
		}

		#region GeometryHelpers
		private static DPoint MidPoint(DPoint[] points)
		{
			return new DPoint((points[0].X + points[1].X) / 2, (points[0].Y + points[1].Y) / 2);
		}

		private static DPoint MidPoint(DPoint p1, DPoint p2)
		{
			return new DPoint((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
		}

		private static bool Horizontal(DPoint[] points)
		{
			return FP.Equal(points[0].Y, points[1].Y);
		}

		private static double Distance(DPoint p1, DPoint p2)
		{
			double dx = (p2.X - p1.X);
			double dy = (p2.Y - p1.Y);

			return (double)Math.Sqrt(dx * dx + dy * dy);
		}

		private static double ManhDistance(DPoint p1, DPoint p2)
		{
			double dx = (p2.X - p1.X);
			double dy = (p2.Y - p1.Y);

			return Math.Abs(dx) + Math.Abs(dy);
		}
		#endregion

		#region EvalFunctions

		internal static bool RangesIntersect(double s1, double e1, double s2, double e2)
		{
			// Intervals are open, so ranges that only touch do not intersect.
			if (s1 >= e2)
				return false;

			if (s2 >= e1)
				return false;

			return true;
		}

		internal static bool RangesEqual(double s1, double e1, double s2, double e2)
		{
			if (s1 != s2)
				return false;

			if (e1 != e2)
				return false;

			return true;
		}

		/// <summary>
		/// Evaluates the tile cost in Normal mode.
		/// </summary>
		/// <param name="previous">Previous tile in A* traversal.</param>
		/// <param name="current">Current tile in A* traversal.</param>
		/// <param name="next">Next tile in A* traversal.</param>
		/// <returns>Tile cost. </returns>
		public double EvalNormal(Tile previous, Tile current, Tile next)
		{
			// Without a previous tile, the start point stands in as a zero-length edge.
			var p1 = previous == null ? new DPoint[] { currentStartPoint, currentStartPoint } : previous.GetSharedRange(current);
			var p2 = current.GetSharedRange(next);
			
			// cost to turn 90 degrees
			double turnCose = ManhDistance(MidPoint(p1), MidPoint(p2));
			
			// Both flags are true only when the tile is crossed straight through. Any other case
			// counts as a turn and adds turnCost.
			bool differentHVs = Horizontal(p1) && Horizontal(p2) && !(p1[0].Y == p2[0].Y);
			bool differentVVs = !Horizontal(p1) && !Horizontal(p2) && !(p1[0].X == p2[0].X);
 
			// A first move away from the end point, and any later move away from it, costs two
			// turns.
			if (previous == null && 
					(currentStartPoint.Y > next.DRect.Bottom && currentStartPoint.Y < currentEndPoint.Y
					|| currentStartPoint.Y < next.DRect.Top && currentStartPoint.Y > currentEndPoint.Y
					|| currentStartPoint.X > next.DRect.Right && currentStartPoint.X < currentEndPoint.X
					|| currentStartPoint.X < next.DRect.Left && currentStartPoint.X > currentEndPoint.X))
			{
				turnCose += 2 * turnCost * mm;
			}
			else if (current.DRect.Top >= next.DRect.Bottom && current.DRect.Top < currentEndPoint.Y
					|| current.DRect.Bottom <= next.DRect.Top && current.DRect.Bottom > currentEndPoint.Y
					|| current.DRect.Left >= next.DRect.Right && current.DRect.Left < currentEndPoint.X
					|| current.DRect.Right <= next.DRect.Left && current.DRect.Right > currentEndPoint.X)
			{
				turnCose += 2 * turnCost * mm;
			}		
			else if(!differentHVs && !differentVVs)
			{
				turnCose += turnCost * mm;
			}

			// Passing through a tile thinner than 5 millimeters beside an obstacle costs five
			// times as much, which keeps routes off node borders.
			if(current.DRect.GetHeight() < 5 *mm && (!differentHVs || turnCose > 10 * mm) 
			&& (ContainsObstacle(current.Neighbors.top) || ContainsObstacle(current.Neighbors.bottom)))
			{
				return 5 * turnCose;
			}
			
			if (current.DRect.GetWidth() < 5 * mm && (!differentVVs || turnCose > 10 * mm)
			&& (ContainsObstacle(current.Neighbors.left) || ContainsObstacle(current.Neighbors.right)))
			{
				return 5 * turnCose;
			}

			return turnCose;
		}

		public double EvalCoarse(Tile previous, Tile current, Tile next)
		{
			var p1 = previous == null ? new DPoint[] { currentStartPoint, currentStartPoint } : previous.GetSharedRange(current);
			var p2 = current.GetSharedRange(next);

			// cost to turn 90 degrees
			double distPoints = double.MaxValue;
			// The cost is the shortest distance between the corners of the two edges.
			for (int i = 0; i < 2; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					var d = Distance(p1[i], p2[j]);
					if (d < distPoints)
						distPoints = d;
				}
			}
			// When edges share a corner, the distance would be zero, so the shorter edge length is
			// used instead.
			if (distPoints == 0)
				distPoints = Math.Min(Distance(p1[0], p1[1]), Distance(p2[0], p2[1]));
			double midDist = Distance(MidPoint(p1), MidPoint(p2));

			bool sameHVs = Horizontal(p1) && Horizontal(p2);
			if (current.DRect.GetHeight() < 5 * mm && (!sameHVs || midDist > 10 * mm)
			&& (ContainsObstacle(current.Neighbors.top) || ContainsObstacle(current.Neighbors.bottom)))
			{
				return 5 * midDist;
			}

			bool sameVVs = !Horizontal(p1) && !Horizontal(p2);
			if (current.DRect.GetWidth() < 5 * mm && (!sameVVs || midDist > 10 * mm)
			&& (ContainsObstacle(current.Neighbors.left) || ContainsObstacle(current.Neighbors.right)))
			{
				return 5 * midDist;
			}

			return distPoints;
		}

		/// <summary>
		/// Predicts the cost for the A* algorithm traversal
		/// </summary>
		/// <param name="previous">Null if it's a start tile.</param>
		/// <param name="current">The actual tile in the A* traversal.</param>
		/// <param name="end">The target tile in the A* traversal.</param>
		/// <returns>Prediction cost. </returns>
		public double PredictNormal(Tile previous, Tile current, Tile end)
		{
			double cost = 0;

			// The estimate adds turn penalties for leaving the start tile away from the end, or
			// for moving away from the end later, to the distance from the tile to the end point.
			if (previous != null && previous.DRect.Contains(currentStartPoint)
			&& (currentStartPoint.Y > current.DRect.Bottom && currentStartPoint.Y < currentEndPoint.Y
					|| currentStartPoint.Y < current.DRect.Top && currentStartPoint.Y > currentEndPoint.Y
					|| currentStartPoint.X > current.DRect.Right && currentStartPoint.X < currentEndPoint.X
					|| currentStartPoint.X < current.DRect.Left && currentStartPoint.X > currentEndPoint.X))
			{
				cost = 2 * turnCost * mm;
			}
			else if(previous != null && current != end
				&& (previous.DRect.Top >= current.DRect.Bottom && previous.DRect.Top < currentEndPoint.Y
					|| previous.DRect.Bottom <= current.DRect.Top && previous.DRect.Bottom > currentEndPoint.Y
					|| previous.DRect.Left >= current.DRect.Right && previous.DRect.Left < currentEndPoint.X
					|| previous.DRect.Right <= current.DRect.Left && previous.DRect.Right > currentEndPoint.X))
			{
				cost =  turnCost * mm;
			}

			return cost + current.DRect.Distance(currentEndPoint);
		}

		public double PredictCoarse(Tile previous, Tile current, Tile end)
		{
			// The estimate is the axis gaps between the tile and the end tile. It is zero on an
			// axis where they overlap.
			double x = 0;
			if (current.DRect.Right < end.DRect.Left) x = end.DRect.Left - current.DRect.Right;
			if (current.DRect.Left > end.DRect.Right) x = current.DRect.Left - end.DRect.Right;

			double y = 0;
			if (current.DRect.Bottom < end.DRect.Top) y = end.DRect.Top - current.DRect.Bottom;
			if (current.DRect.Top > end.DRect.Bottom) y = current.DRect.Top - end.DRect.Bottom;

			return x + y;
		}

		#endregion

		[System.Diagnostics.Conditional("_TEST")]
		private static void TraceRect(string prefix, DRect rect)
		{
			System.Diagnostics.Debug.WriteLine(String.Format("{0}: L{1} T{2} R{3} B{4}",
				prefix, rect.Left, rect.Top, rect.Right, rect.Bottom));
		}

		private static bool ContainsObstacle(List<Tile> tiles)
		{
			foreach (Tile tile in tiles)
				if (tile.Obstacle)
					return true;

			return false;
		}

		private static bool ContainsObstacleAtX(List<Tile> tiles, double x)
		{
			foreach (Tile tile in tiles)
				if (tile.Obstacle && tile.DRect.Left <= x && x <= tile.DRect.Right)
					return true;

			return false;
		}
	}
}
