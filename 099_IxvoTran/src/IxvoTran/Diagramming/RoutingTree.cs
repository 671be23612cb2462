using System;
using System.Collections.Generic;
using System.Linq;
#if MF_DIAGRAM_WPF
using System.Windows;
#endif
using Windows.Foundation;


namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a graph used to plot link paths.
	/// </summary>
	internal class RoutingTree
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="root">The rectangle assigned to the root tile.</param>
		/// <param name="millimeter">Length of a millimeter in diagram measurement units.</param>
		/// <param name="granularity">Level of detail of the generated representation (finer or coarser). </param>
		/// <param name="lowerPreference">Value specifying how much to punish links that step totally below or  above the destination / source.</param>
		/// <param name="middlePreference">Value specifying how much to punish links that step below or above the destination / source.</param>
		public RoutingTree(DRect root, double millimeter, Granularity granularity,
            double lowerPreference, double middlePreference)
        {
			rootTile = new Tile(root);
			this.millimeter = millimeter;
            this.granularity = granularity;
            this.lowerPreference = lowerPreference;
            this.middlePreference = middlePreference;

            switch (granularity)
            {
                case Granularity.Fine:
                    costMethod = segmentsCost;
                    heuristicMethod = directDistance;
                    break;
                default:
                    costMethod = tilesCost;
                    heuristicMethod = totalShift;
                    break;
            }
        }

		Tile rootTile;
		double millimeter;
		DPoint routeStart;
		DPoint routeEnd;
		Granularity granularity;
		double lowerPreference;
		double middlePreference;

		// tiles that do not overlap any obstacle node
		List<Tile> emptyTiles()
		{
			List<Tile> result = new List<Tile>();
			rootTile.findEmptyTiles(result);
			return result;
		}

		/// <summary>
		/// Add more obstacles dynamically
		/// </summary>
		/// <param name="area">The area covered by the obstacle.</param>
		private void addObstacle(DRect area)
		{
			rootTile.makeVisited(area);
		}

		/// <summary>
		/// Create a new graph representing empty space around diagram nodes
		/// </summary>
		/// <param name="diagram">The diagram</param>
		/// <param name="granularity">Level of detail of the generated representation (finer or coarser). </param>
		/// <param name="lowerPreference">Value specifying how much to punish links that step totally below or  above the destination / source.</param>
		/// <param name="middlePreference">Value specifying how much to punish links that step below or above the destination / source.</param>
		/// <returns></returns>
		public static RoutingTree buildFrom(Diagram diagram, Granularity granularity,
            double lowerPreference, double middlePreference
            )
		{
			Rect cb = diagram.GetContentBounds(false, false);
			DRect root = new DRect(cb);
			root = DRect.unite(new DRect(diagram.Bounds), root);

			RoutingTree graph = new RoutingTree(root, Constants.GetMillimeter(diagram.MeasureUnit), granularity,
                lowerPreference, middlePreference);

            foreach (DiagramNode node in diagram.Nodes)
			{
				if (!node.Obstacle || !node.Visible )
					continue;
				// expanded containers are not treated as obstacles
				if ( IgnoreContainer(node) )
					continue;

				graph.addObstacle(new DRect(node.GetRotatedBounds()));
			}

			graph.rootTile.createTiles();
			if (granularity == Granularity.Fine)
				graph.removeUnnecessaryTiles();

			return graph;
		}

		static bool IgnoreContainer(DiagramNode node)
		{
			ContainerNode cont = node as ContainerNode;
			if ( cont != null )
				return !cont.Folded;
			return false;
		}

		// removes unnecessary tiles
		void removeUnnecessaryTiles()
		{
			// iteratively merge narrow neighboring tiles,
			// doubling the size threshold after each pass without merges
			int index = 5;
			List<Tile> tiles = emptyTiles();
			do
			{
				List<Tile> newTiles = new List<Tile>();
				bool merged = false;
				foreach (Tile tile in tiles)
				{
					if ( tile.Merged )
						continue;

					if (tile.Neighbours.Right.Count == 1)
					{
						Tile right = tile.Neighbours.Right[0];
						if (right.Neighbours.Left.Count == 1)
						{
							if (tile.Bounds.width() < index * millimeter ||
								right.Bounds.width() < index * millimeter)
							{
								if (right.Occupied == tile.Occupied
									&& DRect.isAboveOrBelow(right.Bounds, tile.Bounds)
									)
								{
									newTiles.Add(Tile.merge(tile, right));
									merged = true;
									continue;
								}
							}
						}
					}

					if (tile.Neighbours.Bottom.Count == 1)
					{
						Tile bottom = tile.Neighbours.Bottom[0];
						if (bottom.Neighbours.Top.Count == 1)
						{
							if (tile.Bounds.height() >= index * millimeter &&
								bottom.Bounds.height() >= index * millimeter)
								continue;

							if (bottom.Occupied == tile.Occupied
								&& DRect.isLeftOrRightOf(bottom.Bounds, tile.Bounds)
								)
							{
								newTiles.Add(Tile.merge(tile, bottom));
								merged = true;
							}
						}
					}
				}

                tiles.AddRange(newTiles);
                if (merged)
                    continue;

                index *= 2;

            } while (index < 50);
		}

		public void check()
		{
			foreach (Tile tile in emptyTiles())
			{
			}
		}


		/// <summary>
		/// Locates the tile going down recursively and returns the one which contains the point o.
		/// </summary>
		/// <param name="p">The point going to look for.</param>
		/// <returns></returns>
		public Tile FindTile(DPoint p)
		{
			if (rootTile.Bounds.contains(p))
				return rootTile.findTile(p); // contains given point
			return null;
		}

		/// <summary>
		/// Locates the tile going down recursively and returns the one which contains the point o.
		/// </summary>
		/// <returns></returns>
		public Tile FindTile(DPoint p, DRect b, out DPoint found)
		{
			Tile pt = FindTile(p);
			Tile cur = pt;

			if (pt == null)
			{
				// predecessor is out of tile graph,
				// we cant get its position so we use
				// the supplied point
				found = p;
				return null;
			}

			if (pt.Occupied == false)
			{
				// predecessor is in empty tile
				found = pt.nearestFreePoint(p);
				return pt;
			}

			if ( b.contains(p) )
			{
				// predecessor is within its anchor point,
				// we must calculate its position along
				// node border closest to something empty

				int r = 0, s = 0;
				found = b.projectOnBorder(p, out r, out s);
				while (cur != null && cur.Occupied)
				{
					cur = cur.step(found, r, s);
				}

				if (cur == null)
					return null;

				// align it along the node border
				if (r > 0)
					found = new DPoint(cur.Bounds.Left, p.Y);
				if(r < 0 )
					found = new DPoint(cur.Bounds.Right, p.Y);
				if(s > 0)
					found = new DPoint(p.X, cur.Bounds.Top);
				if (s < 0)
					found = new DPoint(p.X, cur.Bounds.Bottom);

				return cur;
			}
			
			// predecessor is outside its bounds (exit point),
			// determining its position is easier
			return pt.exitTile(p, out found);
		}

		private bool isHorizontalExit( Tile t, DPoint p )
		{
			bool onSide = FP.areEqual(p.X, t.Bounds.Left) ||
                FP.areEqual(p.X, t.Bounds.Right);

			if (onSide)
			{
				if (t.isOnTopEdge(p) && hasInTiles(t.Neighbours.Top, p.X))
					return false;
				if (t.isOnBottomEdge(p) && hasInTiles(t.Neighbours.Bottom, p.X))
					return false;
			}

			return onSide;
		}

		/// <summary>
		/// Evaluation methods used by the path finding algorithms.
		/// </summary>
		/// <param name="previous"></param>
		/// <param name="current"></param>
		/// <param name="next"></param>
		/// <returns></returns>
		delegate double EvalMethod(Tile previous, Tile current, Tile next);

		private EvalMethod costMethod, heuristicMethod;

		/// <summary>
		/// Tries to connect two locations by an orthogonal polyline with at most
		/// two bends that crosses only empty tiles.
		/// </summary>
		/// <param name="beginTile">Tile surrounding the <c>beginLocation</c></param>
		/// <param name="beginLocation">The begin location.</param>
		/// <param name="endTile">Tile surrounding the <c>endLocation</c></param>
		/// <param name="endLocation">The end location.</param>
		/// <returns>The crossed tiles, or null if no such polyline is free.</returns>
		public List<Tile> FindStraightPath(Tile beginTile, DPoint beginLocation, Tile endTile, DPoint endLocation)
		{
			if (beginTile == endTile)
				return new List<Tile> { beginTile };

			bool beginHorizontal = isHorizontalExit(beginTile, beginLocation);
			bool endHorizontal = isHorizontalExit(endTile, endLocation);
			double x1 = beginLocation.X;
			double y1 = beginLocation.Y;
			double x2 = endLocation.X;
			double y2 = endLocation.Y;
			double midX = (x1 + x2) / 2;
			double midY = (y1 + y2) / 2;
			List<Tile> path;

			if (beginHorizontal && endHorizontal)
			{
				DPoint[] points = { beginLocation, new DPoint(midX, y1), new DPoint(midX, y2), endLocation };
				path = tracePath(beginTile, endTile, points);
				if (path != null)
					return path;

				// move the vertical segment close to the begin location
				points[1].X = points[2].X = points[0].X + (x1 < x2 ? 10 * millimeter : -10 * millimeter);
				path = tracePath(beginTile, endTile, points);
				if (path != null)
					return path;

				// move the vertical segment close to the end location
				points[1].X = points[2].X = points[3].X - (x1 < x2 ? 10 * millimeter : -10 * millimeter);
				return tracePath(beginTile, endTile, points);
			}

			if (!beginHorizontal && !endHorizontal)
			{
				DPoint[] points = { beginLocation, new DPoint(x1, midY), new DPoint(x2, midY), endLocation };
				path = tracePath(beginTile, endTile, points);
				if (path != null)
					return path;

				// move the horizontal segment close to the begin location
				points[1].Y = points[2].Y = points[0].Y + (y1 < y2 ? 10 * millimeter : -10 * millimeter);
				path = tracePath(beginTile, endTile, points);
				if (path != null)
					return path;

				// move the horizontal segment close to the end location
				points[1].Y = points[2].Y = points[3].Y - (y1 < y2 ? 10 * millimeter : -10 * millimeter);
				return tracePath(beginTile, endTile, points);
			}

			if (beginHorizontal)
				return tracePath(beginTile, endTile,
					new DPoint[] { beginLocation, new DPoint(x2, y1), endLocation });

			return tracePath(beginTile, endTile,
				new DPoint[] { beginLocation, new DPoint(x1, y2), endLocation });
		}

		/// <summary>
		/// Collects the tiles crossed by a polyline, provided all of them are empty.
		/// </summary>
		/// <param name="beginTile">The tile containing the first point.</param>
		/// <param name="endTile">The tile that must contain the last point.</param>
		/// <param name="points">The polyline points.</param>
		/// <returns>The crossed tiles, or null if the polyline crosses an obstacle.</returns>
		private List<Tile> tracePath(Tile beginTile, Tile endTile, DPoint[] points)
		{
			if (beginTile == null || endTile == null)
				return null;

			List<Tile> result = new List<Tile>();
			Tile tile = beginTile;
			for (int i = 0; i < points.Length - 1; i++)
			{
				DPoint from = points[i];
				DPoint to = points[i + 1];
				while (!tile.Bounds.contains(to))
				{
					DPoint exit = exitPoint(tile, from, to);
					result.Add(tile);
					tile = tile.adjacentTile(exit, to);
					if (tile == null || tile.Occupied)
						return null;
					from = exit;
				}
			}

			if (result.Count > 0 && result[result.Count - 1] == endTile)
				return result;

			if (tile == endTile)
			{
				result.Add(endTile);
				return result;
			}

			return null;
		}

		/// <summary>
		/// Finds where a line from one point towards another leaves the given tile.
		/// </summary>
		private DPoint exitPoint(Tile tile, DPoint from, DPoint to)
		{
			DRect bounds = tile.Bounds;

			if (FP.areEqual(from.Y, to.Y))
			{
				if (from.X < to.X)
					return new DPoint(bounds.Right, from.Y);
				return new DPoint(bounds.Left, from.Y);
			}

			if (FP.areEqual(from.X, to.X))
			{
				if (from.Y < to.Y)
					return new DPoint(from.X, bounds.Bottom);
				return new DPoint(from.X, bounds.Top);
			}

			if (from.Y > bounds.Top && from.Y < bounds.Bottom &&
				to.Y > bounds.Top && to.Y < bounds.Bottom)
			{
				if (from.X < to.X)
					return new DPoint(bounds.Right, to.Y);
				return new DPoint(bounds.Left, to.Y);
			}

			if (from.X > bounds.Left && from.X < bounds.Right &&
				to.X > bounds.Left && to.X < bounds.Right)
			{
				if (from.Y < to.Y)
					return new DPoint(to.X, bounds.Bottom);
				return new DPoint(to.X, bounds.Top);
			}

			return from;
		}

		/// <summary>
		/// Uses the A* algorithm to find shortest way between two specified tiles. Should be applied with Fine Granularity.
		/// </summary>
		/// <param name="beginTile">Tile surrounding the <c>beginLocation</c></param>
		/// <param name="beginLocation">The begin location.</param>
		/// <param name="endTile">Tile surrounding the <c>endLocation</c></param>
		/// <param name="endLocation">The end location.</param>
		/// <returns></returns>
		public List<Tile> FindPath(Tile beginTile, DPoint beginLocation, Tile endTile, DPoint endLocation)
		{
			this.routeStart = beginLocation;
			this.routeEnd = endLocation;

			PriorityQueue<PathElement> priorityQueue = new PriorityQueue<PathElement>(100);
			Stack<PathElement> fixStack = new Stack<PathElement>();
			Dictionary<Tile, PathElement> openList = new Dictionary<Tile, PathElement>();
			Dictionary<Tile, PathElement> closedList = new Dictionary<Tile, PathElement>();

			PathElement first = new PathElement(beginTile);
			PathElement pElementCursor = first;
			pElementCursor.Cost = 0;
			first.Estimate = heuristicMethod(null, beginTile, endTile);
			first.Total = first.Cost + first.Estimate;
			priorityQueue.Push(first);
			openList[beginTile] = first;
			PathElement currentElement = null;
			bool pathFound = false;
			while (!priorityQueue.IsEmpty)
			{
				currentElement = priorityQueue.Pop();
				openList.Remove(currentElement.Tile);
				closedList[currentElement.Tile] = currentElement;
				//Found path? end of loop
				if (currentElement.Tile == endTile)
				{
					pathFound = true;
					break;
				}
				//Create new PathCostElements for all the neighbours not in
				//the closed list and put them in the open list
				foreach (Tile neighbour in currentElement.Tile.Neighbours.All())
				{
					//Neighbour is empty or destination?
					if (neighbour.Occupied == false || neighbour == endTile)
					{
						Tile previouTile = currentElement.Parent == null ? null : currentElement.Parent.Tile;
						//Neighbour tile is not the previous tile or the beginning tile?
						if (neighbour != beginTile && neighbour != previouTile)
						{
							//One extra step away
							double costNeighbor = currentElement.Cost + costMethod(previouTile, currentElement.Tile, neighbour);
							PathElement cachedPathCostElement;
							if (openList.TryGetValue(neighbour, out cachedPathCostElement))
							{
								currentElement.Successors.Add(cachedPathCostElement);
								//Already in the open list with a better cost?
								if (costNeighbor < cachedPathCostElement.Cost)
								{
									cachedPathCostElement.Parent = currentElement;
									cachedPathCostElement.Cost = costNeighbor;
									cachedPathCostElement.Total = costNeighbor + cachedPathCostElement.Estimate;

									priorityQueue.Update(cachedPathCostElement);
								}
							}
							else if (closedList.TryGetValue(neighbour, out cachedPathCostElement))
							{
								currentElement.Successors.Add(cachedPathCostElement);
								if (costNeighbor < cachedPathCostElement.Cost)
								{
									cachedPathCostElement.Parent = currentElement;
									cachedPathCostElement.Cost = costNeighbor;
									cachedPathCostElement.Total = costNeighbor + cachedPathCostElement.Estimate;

									int j = cachedPathCostElement.Successors.Count;
									for (int i = 0; i < j; i++)
									{
										PathElement pElement = cachedPathCostElement.Successors[i];
										double additionalCost = costMethod(cachedPathCostElement.Parent.Tile, cachedPathCostElement.Tile, pElement.Tile);
										if (costNeighbor + additionalCost < pElement.Cost)
										{
											bool inOpenList = openList.ContainsKey(pElement.Tile);
											pElement.Cost = costNeighbor + additionalCost;
											pElement.Total = pElement.Cost + pElement.Estimate;
											pElement.Parent = cachedPathCostElement;
											fixStack.Push(pElement);

											if (inOpenList)
												priorityQueue.Update(pElement);
										}
									}

									// propagate back the improvements
									while (fixStack.Count > 0)
									{
										PathElement pElement = fixStack.Pop();

										j = pElement.Successors.Count;
										for (int i = 0; i < j; i++)
										{
											PathElement succElement = pElement.Successors[i];
											Tile prevTile = pElement.Parent == null ? null : pElement.Parent.Tile;
											double additionalCost = costMethod(prevTile, pElement.Tile, succElement.Tile);
											if(pElement.Cost + additionalCost < succElement.Cost )
											{
												bool inOpenList = openList.ContainsKey(succElement.Tile);
												succElement.Cost = pElement.Cost + additionalCost;
												succElement.Total = succElement.Cost + succElement.Estimate;
												succElement.Parent = pElement;
												fixStack.Push(succElement);

												if(inOpenList)
													priorityQueue.Update(succElement);
											}
										}
									}
								}
							}
							else
							{
								PathElement createdElement = new PathElement(neighbour);
								createdElement.Parent = currentElement;
								createdElement.Cost = costNeighbor;
								createdElement.Estimate = heuristicMethod(currentElement.Tile, neighbour, endTile);
								createdElement.Total = createdElement.Cost + createdElement.Estimate;
								priorityQueue.Push(createdElement);
								openList[neighbour] = createdElement;
								currentElement.Successors.Add(createdElement);
							}
						}
					}
				}
			}

			if (pathFound)
			{
				List<Tile> tPath = new List<Tile>();
				pElementCursor = currentElement;
				while (pElementCursor != null)
				{
					tPath.Add(pElementCursor.Tile);
					pElementCursor = pElementCursor.Parent;
				}
				tPath.Reverse();
				return tPath;
			}

			return null;
		}

		/// <summary>
		/// Generates a collection of segments based on a path, without any optimization.
		/// </summary>
		/// <param name="beginLocation">Route starting location</param>
		/// <param name="endLocation">Route ending location</param>
		/// <param name="crossedTiles">Routing tree tiles to cross</param>
		public List<Segment> GetApproximateSegments(DPoint beginLocation, DPoint endLocation, List<Tile> crossedTiles)
		{
			List<Segment> segments = new List<Segment>();

			DPoint locPrevious = beginLocation;
			bool horizontal = isHorizontalExit(crossedTiles[0], beginLocation);
			for (int i = 0; i < crossedTiles.Count - 1; ++i)
			{
				DPoint[] connection = crossedTiles[i].sharedBorder(crossedTiles[i + 1]);
				if (connection == null)
					return null;
				var shared = sharedPoints(connection);
				bool isHorizontalCurrent = !isAboveOrBelow(connection);
				createSegments(segments, locPrevious, shared, horizontal, isHorizontalCurrent, crossedTiles[i]);
				locPrevious = shared;
				horizontal = isHorizontalCurrent;
			}
			int ii = crossedTiles.Count - 1;
			bool isHorizontalEnd = isHorizontalExit(crossedTiles[ii], endLocation);
			createSegments(segments, locPrevious, endLocation, horizontal, isHorizontalEnd, crossedTiles[ii]);

			segments = mergeUnnecessarySegments(segments);

			//Make segments non divisible into smaller parts
			bool fixHappened = false;
			do
			{
				int count = segments.Count;
				segments = fixOddSegmentsPast(segments);
				segments = fixStraightLineSegments(segments);
				fixHappened = count != segments.Count;
			}
			while (fixHappened);

			ShiftSegmentsToAvoidOverlap(segments);

			for (int i = 0; i < segments.Count; i++)
			{
				var s = segments[i];
				s.Owner = segments;
				s.Index = i;
			}

			fixSegmentsSharpCorners(beginLocation, endLocation, segments);
			return segments;
		}

		private void fixSegmentsSharpCorners(
			DPoint beginLocation,
			DPoint endLocation,
			List<Segment> segments)
		{
			var v = segments[0];
			var h = segments[segments.Count - 1];

			// three segments whose first and last parts go to the same side
			// and are short together: make both parts equally long
			if (segments.Count == 3)
			{
				if (v.Length * h.Length > 0 && Math.Abs(v.Length + h.Length) < 10 * millimeter)
				{
					var next = segments[1];
					double m = (v.Length + h.Length) / 2;
					double d = m - v.Length;
					Segment repl = new Segment(m, v.Horizontal, 0, DRect.Empty);
					DPoint p = repl.moveForward(beginLocation);
					DPoint pp = next.moveForward(p);

					// check that we can connect them
					Tile t1 = FindTile(p);
					Tile t2 = FindTile(pp);
					var path = tracePath(t1, t2, new DPoint[] { p, pp });
					if (path == null)
						return;

					v.Length = m;
					h.Length = m;

					next.Position += d;
					next.Min += d;
					next.Max += d;
					return;
				}
			}

			if (segments.Count <= 2)
				return;

			double thresholdD = 5 * millimeter;

			// lengthen a too short first segment
			if (Math.Abs(v.Length) < thresholdD)
			{
				double d = v.Length > 0 ? thresholdD - v.Length : -thresholdD - v.Length;
				Segment repl = new Segment(v.Length + d, v.Horizontal, 0, DRect.Empty);
				var conn = segments[1];
				DPoint p = repl.moveForward(beginLocation);
				DPoint pp = conn.moveForward(p);

				// check that we can connect them
				Tile t1 = FindTile(p);
				Tile t2 = FindTile(pp);
				var path = tracePath(t1, t2, new DPoint[] { p, pp });
				if (path != null)
				{
					v.Length += d;
					segments[2].Length -= d;
					conn.Position += d;
					conn.Min += d;
					conn.Max += d;
				}
			}

			// lengthen a too short last segment
			if (Math.Abs(h.Length) < thresholdD)
			{
				double d = h.Length > 0 ? thresholdD - h.Length : -thresholdD - h.Length;
				Segment repl = new Segment(h.Length + d, h.Horizontal, 0, DRect.Empty);
				var conn = segments[segments.Count - 2];
				DPoint p = repl.moveBackward(endLocation);
				DPoint pp = conn.moveBackward(p);

				// check that we can connect them
				Tile t1 = FindTile(p);
				Tile t2 = FindTile(pp);
				var path = tracePath(t1, t2, new DPoint[] { p, pp });
				if (path != null)
				{
					h.Length += d;
					segments[segments.Count - 3].Length -= d;
					conn.Position -= d;
					conn.Min -= d;
					conn.Max -= d;
				}
			}
		}

		/// <summary>
		/// Connects diagram positions together with crossed tiles points, creating the final path.
		/// </summary>
		/// <param name="beginLocation">The begin location.</param>
		/// <param name="endLocation">The end location.</param>
		/// <param name="segments">An collection of segments crossing tile limits.</param>
		public List<DPoint> GetPoints(DPoint beginLocation, DPoint endLocation, List<Segment> segments)
		{
			List<DPoint> path = new List<DPoint>();

			DPoint pTmp = beginLocation;
			foreach (Segment segment in segments)
			{
				path.Add(pTmp);
				pTmp = segment.moveForward(pTmp);
			}

			path.Add(endLocation);
			return path;
		}

		public List<DPoint> FindPoints(DPoint beginLocation, DPoint endLocation, List<Tile> crossedTiles)
		{
			List<Segment> segments = GetApproximateSegments(beginLocation, endLocation, crossedTiles);
			return GetPoints(beginLocation, endLocation, segments);
		}
		
		/// <summary>
		/// Reduces the number of intermediate collinear segments.
		/// </summary>
		/// <param name="segments">The source collection of segments.</param>
		List<Segment> mergeUnnecessarySegments(List<Segment> segments)
		{
			List<Segment> result = new List<Segment>();
			Segment previous = null;

			foreach (Segment segment in segments)
			{
				if( segment.Length == 0)
					continue;

				if(previous != null && previous.Horizontal == segment.Horizontal)
				{
					previous.Min = Math.Max(previous.Min, segment.Min);
					previous.Max = Math.Min(previous.Max, segment.Max);
					previous.Length += segment.Length;
				}
				else
				{
					result.Add(segment);
					previous = segment;
				}
			}

			return result;
		}

		void ShiftSegmentsToAvoidOverlap(List<Segment> segments)
		{
			int n = segments.Count;
			if (n > 2)
				ShiftSegmentToAvoidOverlap(segments[0], segments[1], segments[2]);
			if (n > 3)
				ShiftSegmentToAvoidOverlap(segments[n - 3], segments[n - 2], segments[n - 1]);
			for (int i = 1; i < n - 3; i++)
				ShiftSegmentToAvoidOverlap(segments[i], segments[i + 1], segments[i + 2]);
		}

		void ShiftSegmentToAvoidOverlap(Segment prev, Segment curr, Segment next)
		{
			double m = prev.Length * next.Length;
			double P = 0;

			if (m < P)       // both adjacent segments go to one side
			{
				double d1 = Math.Abs(prev.Length);
				double d2 = Math.Abs(next.Length);
				double f = Math.Sign(prev.Length);

				if (d1 > middlePreference * millimeter && d2 > middlePreference * millimeter)
				{
					double to = d1 < d2 ? curr.Position - prev.Length + middlePreference * millimeter * f :
						curr.Position + next.Length + middlePreference * millimeter * f;

					// value should be adjusted such that
					// the segment does not slide over a point
					// on the border

					if(to < curr.Min + 5 * millimeter)
						to = curr.Min + 10 * millimeter;
					if(to > curr.Max - 5 * millimeter)
						to = curr.Max - 10 * millimeter;
					if(to < curr.Min + 5 * millimeter)
						to = (curr.Min + curr.Max) / 2;

					double d = to - curr.Position;
					curr.Position = to;
					prev.Length += d;
					next.Length -= d;
				}
			}
		}

		/// <summary>
		/// Fixes the past odd segments.
		/// </summary>
		/// <param name="segments">The segments collection.</param>
		/// <returns></returns>
		private List<Segment> fixOddSegmentsPast(List<Segment> segments)
		{
			// fix degenerated H-V-H flows
			List<Segment> past = fixOddSegmentsDirection(
				segments, 0, segments.Count, 1);

			segments = fixOddSegmentsDirection(
				past, past.Count - 1, -1, -1);

			return segments;
		}

		bool hasExtra(bool h, List<Tile> crossed)
		{
			// for each corner created by segments of crossed path
			foreach (Tile tile in crossed)
			{
				bool v = h;

				if (v)
				{
					var b = tile.Bounds;
					if (b.height() < 5 * millimeter)
					{
						if (hasInTiles(tile.Neighbours.Top) ||
							hasInTiles(tile.Neighbours.Bottom))
							return true;
					}
				}

				if (!h)
				{
					var b = tile.Bounds;
					if (b.width() < 5 * millimeter)
					{
						if (hasInTiles(tile.Neighbours.Left) ||
							hasInTiles(tile.Neighbours.Right))
							return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Fixes odd segments for a given direction
		/// </summary>
		/// <param name="segments">The segments collection.</param>
		/// <param name="begin">The first running index.</param>
		/// <param name="end">The last running index.</param>
		/// <param name="increment">The step.</param>
		/// <returns></returns>
		private List<Segment> fixOddSegmentsDirection(
			List<Segment> segments, int begin, int end, int increment)
		{
			List<Segment> result = new List<Segment>();

			int DoubleStepForward = 2 * increment;

			for (int i = begin; i != end; i += increment)
			{
				Segment current = segments[i];

				if (i == begin || i == end - increment || i == end - DoubleStepForward)
				{
					// the first and the last two segments are copied as they are
					result.Add(current);
					continue;
				}

				Segment prev = result[result.Count - 1];
				Segment next = segments[i + increment];
				Segment post = segments[i + DoubleStepForward];

				bool changed = false;

				if (current.Horizontal != next.Horizontal &&
					current.Horizontal == post.Horizontal)
				{
					if (current.Length * post.Length < 0 &&
						Math.Abs(current.Length) < Math.Abs(post.Length))
					{
						if(Tile.intersect(
							prev.Min, prev.Max, next.Min, next.Max) != null &&
							prev.Position > next.Min && prev.Position < next.Max)
						{
							// shared boundary between prev and next
							prev.Length += next.Length;
							prev.Min = Math.Max(prev.Min, next.Min);
							prev.Max = Math.Min(prev.Max, next.Max);
							post.Length += current.Length;
							i += increment;
							changed = true;
						}
						else
						{
							// try to connect prev directly to post
							DPoint tn = current.Horizontal ?
								new DPoint(prev.Position, current.Position) :
								new DPoint(current.Position, prev.Position);
							DPoint op = increment > 0 ?
								next.moveForward(tn) : next.moveBackward(tn);
							Tile t1 = FindTile(tn);
							Tile t2 = FindTile(op);
							List<Tile> path = tracePath(t1, t2, new DPoint[] { tn, op });
							if (path != null && !hasExtra(prev.Horizontal, path))
							{
								double minH = double.MinValue;
								double maxH = double.MaxValue;
								for( int j = 0; j < path.Count-1; j++ )
								{
									DPoint[] c = path[j].sharedBorder(path[j + 1]);
									DPoint i1 = c[0], i2 = c[1];
									minH = Math.Max(minH, prev.Horizontal ? i1.Y : i1.X);
									maxH = Math.Min(maxH, prev.Horizontal ? i2.Y : i2.X);
								}

								// prev
								prev.Length += next.Length;
								prev.Min = Math.Max(prev.Min, minH);
								prev.Max = Math.Min(prev.Max, maxH);

								// post
								post.Length += current.Length;
								i += increment;
								changed = true;
							}
						}
					}
				}

				if (!changed)
					result.Add(current);
			}

			if (increment < 0)
				result.Reverse();

			return result;
		}

		private List<Segment> fixStraightLineSegments(List<Segment> segments)
		{
			List<Segment> result = fixStraightLineSegmentsDirection(
					segments, 0, segments.Count, 1);

			result = fixStraightLineSegmentsDirection(
				result, result.Count - 1, -1, -1);

			return result;
		}

		/// <summary>
		/// Fixes straight-line segments for a given direction.
		/// </summary>
		/// <param name="segments">The segments collection.</param>
		/// <param name="begin">The first running index.</param>
		/// <param name="end">The last running index.</param>
		/// <param name="increment">The step.</param>
		/// <returns></returns>
		private List<Segment> fixStraightLineSegmentsDirection(
            List<Segment> segments, int begin, int end, int increment)
		{
			List<Segment> result = new List<Segment>();

			int DoubleStepForward = 2 * increment;

			for (int i = begin; i != end; i += increment)
			{
				Segment current = segments[i];

				if (i == begin || i == end - increment || i == end - DoubleStepForward)
				{
					// the first and the last two segments are copied as they are
					result.Add(current);
					continue;
				}

				Segment prev = result[result.Count - 1];
				Segment next = segments[i + increment];
				Segment post = segments[i + DoubleStepForward];

				bool changed = false;

				if (current.Horizontal != next.Horizontal &&
					current.Horizontal == post.Horizontal)
				{
					if (current.Length * post.Length > 0 &&
						Tile.intersect(
						current.Min, current.Max, post.Min, post.Max) != null &&
						post.Position > current.Min && post.Position < current.Max)
					{
						prev.Length += next.Length;
						post.Min = Math.Max(post.Min, current.Min);
						post.Max = Math.Min(post.Max, current.Max);
						post.Length += current.Length;
						result.Add(post);
						i += DoubleStepForward;
						changed = true;
					}
				}

				if (!changed)
					result.Add(current);
			}

			if (increment < 0)
				result.Reverse();

			return result;
		}

		/// <summary>
		/// Create trivial segments connecting two points.
		/// </summary>
		/// <param name="segments">A collection of segments whose elements must be perpendicular one to the other.</param>
		/// <param name="locPrevious">The begin point.</param>
		/// <param name="locCurrent">The end point.</param>
		/// <param name="horizontalPrevious">True if previous segment is horizontal.</param>
		/// <param name="horizontalCurrent">True if current segment is horizontal.</param>
		/// <param name="t">The current tile.</param>
		void createSegments(List<Segment> segments, DPoint locPrevious, DPoint locCurrent,
		     bool horizontalPrevious, bool horizontalCurrent, Tile t)
		{
			bool hPre = horizontalPrevious;
			bool hCur = horizontalCurrent;
			if (hPre != hCur)
			{
				var sv = new Segment(
                    locCurrent.X - locPrevious.X, true,
                    horizontalPrevious ? locPrevious.Y : locCurrent.Y, t.Bounds);

				var sh = new Segment(
					locCurrent.Y - locPrevious.Y, false,
					horizontalPrevious ? locCurrent.X : locPrevious.X, t.Bounds);

				if (horizontalPrevious)
				{
					segments.Add(sv);
					segments.Add(sh);
				}
				else
				{
					segments.Add(sh);
					segments.Add(sv);
				}

				return;
			}

			if (hPre && hCur)
			{
				double slack = t.Bounds.width() / 2;
				if (locCurrent.X < locPrevious.X ||
					FP.areEqual(locPrevious.X, locCurrent.X) &&
					FP.areEqual(t.Bounds.Right, locPrevious.X)
					)
					slack = -slack;
				segments.Add(new Segment(slack, true, locPrevious.Y, t.Bounds));
				segments.Add(
					new Segment(locCurrent.Y - locPrevious.Y, false,
								locPrevious.X + slack, t.Bounds));
				segments.Add(
					new Segment( locCurrent.X != locPrevious.X ?
						slack : -slack, true, locCurrent.Y, t.Bounds));
				return;
			}

			double sl = t.Bounds.height() / 2;

			if (locCurrent.Y < locPrevious.Y
				||
				FP.areEqual(locPrevious.Y, locCurrent.Y) &&
				FP.areEqual(t.Bounds.Bottom, locPrevious.Y))
				sl = -sl;

			segments.Add(new Segment(sl, false, locPrevious.X, t.Bounds));
			segments.Add(new Segment(locCurrent.X - locPrevious.X, true, locPrevious.Y + sl, t.Bounds));
			segments.Add(new Segment( locCurrent.Y != locPrevious.Y ?
				sl : -sl, false, locCurrent.X, t.Bounds));
		}

		static DPoint sharedPoints(DPoint[] points)
		{
			return new DPoint(
				(points[0].X + points[1].X) / 2,
				(points[0].Y + points[1].Y) / 2);
		}

		/// <summary>
		/// Determines the direction of a shared border between two tiles.
		/// </summary>
		/// <param name="points">The end points of the shared border.</param>
		/// <returns></returns>
		static bool isAboveOrBelow(DPoint[] points)
		{
			if (FP.areEqual(points[0].Y, points[1].Y))
				return true;
			return false;
		}

		static double distance(DPoint p1, DPoint p2)
		{
			double w = (p2.X - p1.X);
			double h = (p2.Y - p1.Y);
			return System.Math.Sqrt(w * w + h * h);
		}

		static double manhattanDistance(DPoint p1, DPoint p2)
		{
			double w = (p2.X - p1.X);
			double h = (p2.Y - p1.Y);
			return System.Math.Abs(w) + System.Math.Abs(h);
		}

		// exposed for testing
		internal static bool rangesOverlap(double l11, double l12, double l21, double l22)
		{
			if (l11 >= l22)
				return false;
			if (l21 >= l12)
				return false;
			return true;
		}

		internal static bool rangesEqual(double p1, double p2, double p3, double p4)
		{
			if (p1 != p3)
				return false;
			return p2 == p4;
		}

		public double tilesCost(Tile a, Tile b, Tile c)
		{
			var a1 = a == null ? new DPoint[]{ routeStart, routeStart } : a.sharedBorder(b);
			var a2 = b.sharedBorder(c);

			double dac = manhattanDistance(sharedPoints(a1), sharedPoints(a2));

			// both adjacent borders have the same direction but different coordinates
			bool sb = isAboveOrBelow(a1) && isAboveOrBelow(a2) &&
				 a1[0].Y != a2[0].Y;

			bool sc = !isAboveOrBelow(a1) && !isAboveOrBelow(a2) &&
				      a1[0].X != a2[0].X;

			if (a == null &&
				(routeStart.Y > c.Bounds.Bottom && routeStart.Y < routeEnd.Y ||
				routeStart.Y < c.Bounds.Top && routeStart.Y > routeEnd.Y ||
				routeStart.X > c.Bounds.Right && routeStart.X < routeEnd.X ||
				routeStart.X < c.Bounds.Left && routeStart.X > routeEnd.X))
			{
				dac += 2 * lowerPreference * millimeter;
			}
			else if (b.Bounds.Top >= c.Bounds.Bottom &&
				b.Bounds.Top < routeEnd.Y ||
				b.Bounds.Bottom <= c.Bounds.Top &&
				b.Bounds.Bottom > routeEnd.Y ||
				b.Bounds.Left >= c.Bounds.Right &&
				b.Bounds.Left < routeEnd.X ||
				b.Bounds.Right <= c.Bounds.Left &&
				b.Bounds.Right > routeEnd.X)
			{
				dac += 2 * lowerPreference * millimeter;
			}
			else if (!sb && !sc)
			{
				dac += lowerPreference * millimeter;
			}

			if (b.Bounds.height() < 5 * millimeter)
				if (!sb || dac > 10 * millimeter)
				{
					if (hasInTiles(b.Neighbours.Top) ||
						hasInTiles(b.Neighbours.Bottom))
						return 5 * dac;
				}

			if (b.Bounds.width() < 5 * millimeter)
				if (!sc || dac > 10 * millimeter)
				{
					if (hasInTiles(b.Neighbours.Left) ||
						hasInTiles(b.Neighbours.Right))
						return 5 * dac;
				}

			return dac;
		}

		public double segmentsCost(Tile a, Tile b, Tile c)
		{
			var a1 = a == null ? new DPoint[]{ routeStart, routeStart } : a.sharedBorder(b);
			var a2 = b.sharedBorder(c);

			double dac = double.MaxValue;
			for (int i = 0; i < 2; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					double t = distance(a1[i], a2[j]);
					if (t < dac)
						dac = t;
				}
			}

			if (dac == 0)
				dac = Math.Min(distance(a1[0],a1[1]), distance(a2[0],a2[1]));

			double l = distance(sharedPoints(a1), sharedPoints(a2));
			bool sbc = isAboveOrBelow(a1) && isAboveOrBelow(a2);

			if (b.Bounds.height() < 5 * millimeter)
				if (!sbc || l > 10 * millimeter)
					if (hasInTiles(b.Neighbours.Top) || hasInTiles(b.Neighbours.Bottom))
						return 5 * l;

			bool sacb = !isAboveOrBelow(a1) && !isAboveOrBelow(a2);

			if (b.Bounds.width() < 5 * millimeter)
			{
				if (!sacb || l > 10 * millimeter)
				    if (hasInTiles(b.Neighbours.Left) || hasInTiles(b.Neighbours.Right))
					    return 5 * l;
			}

			return dac;
		}

		public double totalShift(Tile a, Tile b, Tile c)
		{
			double d = 0;

			if (a != null)
			{
				if (a.Bounds.contains(routeStart) &&
					(routeStart.Y > b.Bounds.Bottom &&
						routeStart.Y < routeEnd.Y ||
						routeStart.Y < b.Bounds.Top &&
						routeStart.Y > routeEnd.Y ||
						routeStart.X > b.Bounds.Right &&
						routeStart.X < routeEnd.X ||
						routeStart.X < b.Bounds.Left &&
						routeStart.X > routeEnd.X))
				{
					d = 2 * lowerPreference * millimeter;
				}
				else if (a != null && b != c)
				{
					if (a.Bounds.Top >= b.Bounds.Bottom &&
						a.Bounds.Top < routeEnd.Y ||
						a.Bounds.Bottom <= b.Bounds.Top &&
						a.Bounds.Bottom > routeEnd.Y ||
						a.Bounds.Left >= b.Bounds.Right &&
						a.Bounds.Left < routeEnd.X ||
						a.Bounds.Right <= b.Bounds.Left &&
						a.Bounds.Right > routeEnd.X)
					{
						d = lowerPreference * millimeter;
					}
				}
			}

			double rd = d + b.Bounds.distanceTo(routeEnd);
			return rd;
		}

		public double directDistance(Tile a, Tile b, Tile c)
		{
			double dac = 0;

			// horizontal distance between the two tiles
			if (b.Bounds.Right < c.Bounds.Left)
				dac = c.Bounds.Left - b.Bounds.Right;
			if (b.Bounds.Left > c.Bounds.Right)
				dac = b.Bounds.Left - c.Bounds.Right;

			// vertical distance between the two tiles
			double ea = 0;
			if (b.Bounds.Bottom < c.Bounds.Top)
				ea = c.Bounds.Top - b.Bounds.Bottom;

			if (b.Bounds.Top > c.Bounds.Bottom)
				ea = b.Bounds.Top - c.Bounds.Bottom;

			return dac + ea;
		}

		private static bool hasInTiles(List<Tile> tileSet)
		{
			foreach (Tile tile in tileSet)
				if (tile.Occupied)
					return true;
			return false;
		}

		private static bool hasInTiles(List<Tile> tileSet, double X)
		{
			foreach (Tile tile in tileSet)
				if (tile.Occupied && tile.Bounds.Left <= X && X <= tile.Bounds.Right)
					return true;

			return false;
		}
	}
}
