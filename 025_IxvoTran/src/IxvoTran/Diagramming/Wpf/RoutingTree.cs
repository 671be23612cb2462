using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using IxvoTran.Common.Wpf;
using WpfPath = System.Windows.Shapes.Path;

#if SILVERLIGHT
using System.Windows.Controls;
#else
using System.Windows.Ink;
#endif

namespace IxvoTran.Diagramming.Wpf
{
	internal class RoutingTree
	{
		private Tile root;
		private double mm;
		private DPoint currentStartPoint, currentEndPoint;
		private EvalMethod Eval, Predict;
		private Granularity granularity;
		private double turnCost;
		private double uBendMaxLen;

		public RoutingTree(DRect rect, double mm, Granularity granularity, double turnCost, double uBendMaxLen)
		{
			root = new Tile(rect);
			this.mm = mm;
			this.granularity = granularity;
			this.turnCost = turnCost;
			this.uBendMaxLen = uBendMaxLen;

			if (granularity == Granularity.CoarseGrained)
			{
				this.Eval = EvalCoarse;
				this.Predict = PredictCoarse;
			}
			else
			{
				this.Eval = EvalNormal;
				this.Predict = PredictNormal;
			}
		}

		private List<Tile> GetLeaves()
		{
			List<Tile> result = new List<Tile>();
			root.GetLeaves(result);
			return result;
		}

		private void AddObstacle(DRect rect)
		{
			root.AddObstacle(rect);
		}

		public static RoutingTree CreateRoutingTree(Diagram diagram, Granularity granularity, double turnCost, double uBendMaxLen)
		{
			DRect bounds = new DRect(diagram.GetContentBounds(false, false));
			bounds = DRect.Union(new DRect(diagram.Bounds), bounds);
			RoutingTree tree = new RoutingTree(bounds, Constants.GetMillimeter(diagram.MeasureUnit), granularity, turnCost, uBendMaxLen);

			foreach (DiagramNode node in diagram.Nodes)
			{
				if (node.Obstacle && node.Visible && !IsUnfoldedContainer(node))
				{
					tree.AddObstacle(new DRect(node.GetRotatedBounds()));
				}
			} 

			tree.root.UpdateNeighborLists();

			if (granularity == Granularity.CoarseGrained)
			{
				tree.MergeLeafNodes();
			}

			return tree;
		}

		private static bool IsUnfoldedContainer(DiagramNode node)
		{
			ContainerNode container = node as ContainerNode;
			return container != null && !container.Folded;
		}
		
		private void MergeLeafNodes()
		{
			List<Tile> leaves = GetLeaves();

			bool merged = false;
			int merges = 0;
			int mergeFactor = 5;
			do
			{
				List<Tile> mergedTiles = new List<Tile>();
				merged = false;
				foreach (Tile tile in leaves)
				{
					if (tile.Removed)
					{
						continue;
					}

					if (tile.Neighbors.right.Count == 1)
					{
						Tile right = tile.Neighbors.right[0];

						if (right.Neighbors.left.Count == 1)
						{
							if (tile.DRect.GetWidth() < mergeFactor * mm || right.DRect.GetWidth() < mergeFactor * mm)
							{
								if (right.Obstacle == tile.Obstacle && DRect.EqualV(right.DRect, tile.DRect))
								{
									mergedTiles.Add(Tile.Merge(tile, right));
									merges++;
									merged = true;
									continue;
								}
							}
						}
					}

					if (tile.Neighbors.bottom.Count == 1)
					{
						Tile bottom = tile.Neighbors.bottom[0];

						if (bottom.Neighbors.top.Count == 1)
						{
							if (tile.DRect.GetHeight() < mergeFactor * mm || bottom.DRect.GetHeight() < mergeFactor * mm)
							{
								if (bottom.Obstacle == tile.Obstacle && DRect.EqualH(bottom.DRect, tile.DRect))
								{
									mergedTiles.Add(Tile.Merge(tile, bottom));
									merges++;
									merged = true;
								}
							}
						}
					}
				}

				leaves.AddRange(mergedTiles);

				if (!merged)
				{
					mergeFactor *= 2;
				}
			} 
			while (merged || mergeFactor < 50);
		}

		public void Draw(System.Windows.Media.DrawingContext graphics)
		{
			Pen p = new Pen(Brushes.LightSkyBlue, 0);

			Brush fill = new SolidColorBrush(Color.FromArgb(25, 0, 0, 255));
			root.Draw(graphics, p, fill);
		}

		public void DrawLeaves(System.Windows.Media.DrawingContext graphics)
		{
			Pen p = new Pen(Brushes.LightSkyBlue, 0);
			Brush fill = new SolidColorBrush(Color.FromArgb(45, 255, 0, 0));

			foreach (Tile leaf in GetLeaves())
			{
				leaf.Draw(graphics, p, fill);
			}
		}

		public void PrintAdjacency()
		{
			List<Tile> leafs = GetLeaves();

			foreach (Tile leaf in leafs)
			{
			}
		}

		public Tile GetTile(DPoint point)
		{
			if (root.DRect.Contains(point))
			{
				return root.GetTile(point);
			}

			return null;
		}

		public Tile GetFreeTile(DPoint point, DRect nodeBounds, out DPoint alignedPoint)
		{
			Tile tile = GetTile(point);

			// the node tree has been expanded meanwhile
			if (tile == null)
			{
				alignedPoint = point;
				return null;
			}

			if (tile.Obstacle == false)
			{
				alignedPoint = tile.AlignPoint(point);
				return tile;
			}

			// after rotations there may still be free space
			// under the node, do the navigation algorithm
			if (nodeBounds.Contains(point))
			{
				int dx, dy;
				alignedPoint = nodeBounds.GetNearbyBorderPoint(point, out dx, out dy);

				while (tile != null && tile.Obstacle)
				{
					tile = tile.GetNeighbor(alignedPoint, dx, dy);
				}

				if (tile == null)
				{
					return null; 
				}

				// the aligned point should lie somewhere between the borders
				if (dx > 0)
					alignedPoint = new DPoint(tile.DRect.Left, point.Y);
				if (dx < 0)
					alignedPoint = new DPoint(tile.DRect.Right, point.Y);
				if (dy > 0)
					alignedPoint = new DPoint(point.X, tile.DRect.Top);
				if (dy < 0)
					alignedPoint = new DPoint(point.X, tile.DRect.Bottom);

				return tile;
			}

			return tile.GetNearestNeighbor(point, out alignedPoint);
		}

		private bool SetHorizontalSegment(Tile tile, DPoint point)
		{
			bool horizontal = FP.Equal(point.X, tile.DRect.Left) || FP.Equal(point.X, tile.DRect.Right);

			if (horizontal && 
				((tile.IsTopCorner(point)    && ContainsObstacleAtX(tile.Neighbors.top, point.X)) ||
				 (tile.IsBottomCorner(point) && ContainsObstacleAtX(tile.Neighbors.bottom, point.X)))) 
			{
				horizontal = false;
			}

			return horizontal;
		}

		public List<Tile> FindSimpleRoute(Tile start, DPoint startPoint, Tile end, DPoint endPoint)
		{
			if (start == end)
			{
				return new List<Tile> {start};
			}

			bool startPointHorizontal = SetHorizontalSegment(start, startPoint);
			bool endPointHorizontal = SetHorizontalSegment(end, endPoint);

			double startPointX = startPoint.X;
			double startPointY = startPoint.Y;
			double endPointX = endPoint.X;
			double endPointY = endPoint.Y;

			double midPointX = (startPointX + endPointX) / 2;
			double midPointY = (startPointY + endPointY) / 2;

			if (startPointHorizontal)
			{
				if (endPointHorizontal)
				{
					DPoint[] points = { startPoint, new DPoint(midPointX, startPointY), new DPoint(midPointX, endPointY), endPoint };

					List<Tile> result = TrySimpleRoute(start, end, points);
					if (result != null) { return result; }

					points[1].X = points[2].X = points[0].X + ((startPointX < endPointX) ? 10 * mm : -10 * mm);

					result = TrySimpleRoute(start, end, points);
					if (result != null) { return result; }

					points[1].X = points[2].X = points[3].X - ((startPointX < endPointX) ? 10 * mm : -10 * mm);

					return TrySimpleRoute(start, end, points);
				}
			}

			if (startPointHorizontal == false && endPointHorizontal == false)
			{
				DPoint[] points = { startPoint, new DPoint(startPointX, midPointY), new DPoint(endPointX, midPointY), endPoint };

				List<Tile> result = TrySimpleRoute(start, end, points);
				if (result != null) { return result; }

				points[1].Y = points[2].Y = points[0].Y + ((startPointY < endPointY) ? 10 * mm : -10 * mm);

				result = TrySimpleRoute(start, end, points);
				if (result != null) { return result; }

				points[1].Y = points[2].Y = points[3].Y - ((startPointY < endPointY) ? 10 * mm : -10 * mm);

				return TrySimpleRoute(start, end, points);
			}
			else if (startPointHorizontal && endPointHorizontal == false)
			{
				DPoint[] points = { startPoint, new DPoint(endPointX, startPointY), endPoint };
				return TrySimpleRoute(start, end, points);
			}
			else if (startPointHorizontal == false && endPointHorizontal)
			{
				DPoint[] points = { startPoint, new DPoint(startPointX, endPointY), endPoint };
				return TrySimpleRoute(start, end, points);
			}

			return null;
		}

		private List<Tile> TrySimpleRoute(Tile start, Tile end, DPoint[] points)
		{
			// if the tile cannot be determined
			if (start == null || end == null)
			{
				return null;
			}

			// stores the simple path, if found 
			List<Tile> path = new List<Tile>();
			
			// start from the first tile and the first point
			Tile currentTile = start;

			// traverse all line segments in turn
			for (int i = 0; i < points.Length - 1; i++)
			{
				DPoint currentPoint = points[i];
				DPoint nextPoint = points[i + 1];

				// find the exit point, just one exit point should be found
				while(currentTile.DRect.Contains(nextPoint) == false)
				{
					DPoint exitPoint = GetExitPoint(currentTile, currentPoint, nextPoint);
					path.Add(currentTile);

					currentTile = currentTile.GetNeighbor(exitPoint, nextPoint);

					// a simple path cannot contain obstacles
					if (currentTile == null || currentTile.Obstacle)
					{
						return null;
					}

					// move to the new tile
					currentPoint = exitPoint;
				} 
			}

			// always check whether the end has been reached
			if (path.Count > 0 && path[path.Count - 1] == end)
			{
				return path;
			}

			if (currentTile == end)
			{
				path.Add(end);
				return path;
			}

			// the end has not been reached, do the routing algorithm
			return null;
		}

		private DPoint GetExitPoint(Tile tile, DPoint p1, DPoint p2)
		{
			// horizontal line
			if (FP.Equal(p1.Y, p2.Y))
			{
				return (p1.X < p2.X) ? new DPoint(tile.DRect.Right, p1.Y) : new DPoint(tile.DRect.Left, p1.Y);
			}

			// vertical line
			if (FP.Equal(p1.X, p2.X))
			{
				return (p1.Y < p2.Y) ? new DPoint(p1.X, tile.DRect.Bottom) : new DPoint(p1.X, tile.DRect.Top);
			}

			// oblique line segments
			// horizontal tile
			if (p1.Y > tile.DRect.Top && p1.Y < tile.DRect.Bottom &&
				p2.Y > tile.DRect.Top && p2.Y < tile.DRect.Bottom)
			{
				return (p1.X < p2.X) ? new DPoint(tile.DRect.Right, p2.Y) : new DPoint(tile.DRect.Left, p2.Y);
			}

			// vertical tile
			if (p1.X > tile.DRect.Left && p1.X < tile.DRect.Right &&
				p2.X > tile.DRect.Left && p2.X < tile.DRect.Right)
			{
				return (p1.Y < p2.Y) ? new DPoint(p2.X, tile.DRect.Bottom) : new DPoint(p2.X, tile.DRect.Top);
			}

			return p1;
		}

		public List<Tile> Route(Tile start, DPoint startPoint, Tile end, DPoint endPoint)
		{
			// for the calculation of the cost functions
			currentStartPoint = startPoint;
			currentEndPoint = endPoint;

			// check in more details
			PriorityQueue<PathElement> open = new PriorityQueue<PathElement>(100); 

			// untouched cells
			Stack reOpen = new Stack();

			// contains the opened tiles
			Dictionary<Tile, PathElement> closed = new Dictionary<Tile, PathElement>();

			// contains the closed tiles
			Dictionary<Tile, PathElement> opened = new Dictionary<Tile, PathElement>();

			// initialize the starting tile
			PathElement startT = new PathElement(start);
			startT.G = 0;
			startT.H = Predict(null, start, end);
			startT.F = startT.G + startT.H;
			open.Add(startT);
			closed[start] = startT;

			PathElement result = null;
			bool found = false;

			// do the Dijkstra algorithm
			while (true) 
			{
				// there is no path to the target
				if (open.Empty) 
				{
					break;
				}

				// get the Tile with minimum cost
				PathElement currentPE = open.PopMin();
				closed.Remove(currentPE.tile);
				opened[currentPE.tile] = currentPE;
				result = currentPE;

				// found the target
				if (result.tile == end) 
				{
					found = true;
					break;
				}

				foreach (Tile current in result.tile.Neighbors.GetAll())
				{
					// validate the tile 
					if (current.Obstacle && current != end)
					{
						continue;
					}

					Tile parentTile = result.Parent == null ? null : result.Parent.tile;
					if (current == start || current == parentTile)
					{
						continue;
					}

					// the cost from start to current
					double nextGval = result.G + Eval(parentTile, result.tile, current);
					PathElement nextPE;

					if (closed.TryGetValue(current, out nextPE))
					{
						result.Children.Add(nextPE);
						// is this path better?
						if (nextGval < nextPE.G)
						{
							nextPE.Parent = result;
							nextPE.G = nextGval;
							nextPE.F = nextGval + nextPE.H;

							open.ChangePriority(nextPE);
						}
					}
					// the tile has been checked, need to propagate the change in the shorter path
					else if (opened.TryGetValue(current, out nextPE))
					{
						result.Children.Add(nextPE);

						// is this path better?
						if (nextGval < nextPE.G)
						{
							nextPE.Parent = result;
							nextPE.G = nextGval;
							nextPE.F = nextGval + nextPE.H;

							int count = nextPE.Children.Count;
							for (int i = 0; i < count; i++)
							{
								PathElement child = nextPE.Children[i];
								double deltaCost = Eval(nextPE.Parent.tile, nextPE.tile, child.tile);

								// page: follow the path
								if (nextGval + deltaCost < child.G)
								{
									// store the results
									bool alreadyInOpen = closed.ContainsKey(child.tile);
									child.G = nextGval + deltaCost;
									child.F = child.G + child.H;
									child.Parent = nextPE;
									reOpen.Push(child);

									// restore opened arcs in closed
									if (alreadyInOpen)
									{
										open.ChangePriority(child);
									}
								}
							}

							// propagate the notification for each arc
							while (reOpen.Count > 0)
							{
								PathElement pe = reOpen.Pop() as PathElement;
								count = pe.Children.Count;
								
								for (int i = 0; i < count; i++)
								{
									PathElement child = pe.Children[i];
									Tile parent = pe.Parent == null ? null : pe.Parent.tile;
									double deltaCost = Eval(parent, pe.tile, child.tile);

									// page: follow the path
									if (pe.G + deltaCost < child.G)
									{
										// store the results
										bool alreadyInOpen = closed.ContainsKey(child.tile);
										child.G = pe.G + deltaCost;
										child.F = child.G + child.H;
										child.Parent = pe;
										reOpen.Push(child);

										// restore opened arcs in closed
										if (alreadyInOpen)
										{
											open.ChangePriority(child);
										}
									}
								}
							}
						}
					}
					// a new tile
					else
					{
						PathElement newPE = new PathElement(current);
						newPE.Parent = result;
						newPE.G = nextGval;
						newPE.H = Predict(result.tile, current, end);
						newPE.F = newPE.G + newPE.H; 
						// total cost from start to the current
						open.Add(newPE);
						closed[current] = newPE;
						result.Children.Add(newPE);
					}
				}
			}

			// the end has not been reached
			if (!found)
			{
				return null;
			}

			// build the path with tiles which connect the start with the end
			List<Tile> path = new List<Tile>();
			while (result != null)
			{
				path.Add(result.tile);
				result = result.Parent;
			}
			path.Reverse();
			
			return path;
		}

		// assigns the obstacle-free segments from the route
		public List<Segment> AssignRouteSegments(DPoint start, DPoint end, List<Tile> route)
		{
			List<Segment> result = new List<Segment>();

			DPoint current = start;
			
			// set the horizontal position flag
			bool startHorizontal = SetHorizontalSegment(route[0], start);
			
			// split the path in tiles
			for (int i = 0; i < route.Count - 1; i++)
			{
				DPoint[] points = route[i].GetSharedRange(route[i + 1]);
				// if the tiles are not neighbors 
				if (points == null)
				{
					return null; // no solution
				}

				DPoint next = MidPoint(points);
				bool endHorizontal = !Horizontal(points);

				AddSegment(result, current, next, startHorizontal, endHorizontal, route[i]);

				current = next;
				startHorizontal = endHorizontal;
			}

			// add last segment
			int last = route.Count - 1;
			bool endPointHorizontalFlag = SetHorizontalSegment(route[last], end);
			AddSegment(result, current, end, startHorizontal, endPointHorizontalFlag, route[last]);

			result = CombineSegments(result);

			bool changed = false;
			do
			{
				int countBeforeUBendRemoval = result.Count;
				result = RemoveUBends(result);
				result = RemoveSBends(result);
				changed = countBeforeUBendRemoval != result.Count;
			}
			while (changed);

			ShortenUBends(result);

			for (int i = 0; i < result.Count; ++i)
			{
				Segment seg = result[i];
				seg.containingPath = result;
				seg.pathIndex = i;
			}

			// added for arrow head orientation problems
			FixShortEndSegments(start, end, result);

			return result;
		}

		private void FixShortEndSegments(DPoint startPoint, DPoint endPoint, List<Segment> path)
		{
			Segment firstSeg = path[0];
			Segment lastSeg = path[path.Count - 1];

			if (path.Count == 3 && firstSeg.length * lastSeg.length > 0 &&
					Math.Abs(firstSeg.length + lastSeg.length) < 10 * mm)
			{
				Segment midSeg = path[1];

				double midLen = (firstSeg.length + lastSeg.length) / 2;
				double midDelta = midLen - firstSeg.length;

				Segment firstCopy = new Segment(midLen, firstSeg.horizontal, 0, DRect.Empty);

				DPoint firstEnd = firstCopy.AddTo(startPoint);
				DPoint midEnd = midSeg.AddTo(firstEnd);

				Tile firstEndTile = GetTile(firstEnd);
				Tile midEndTile = GetTile(midEnd);

				if (TrySimpleRoute(firstEndTile, midEndTile, new DPoint[] { firstEnd, midEnd }) != null)
				{
					// apply changes to path components
					firstSeg.length = lastSeg.length = midLen;
					midSeg.position += midDelta;
					midSeg.minPos += midDelta;
					midSeg.maxPos += midDelta;
				}
			}
			else if (path.Count > 2)
			{
				if (Math.Abs(firstSeg.length) < 5 * mm)
				{
					double desiredLen = firstSeg.length > 0 ? 5 * mm - firstSeg.length : -5 * mm - firstSeg.length;
					Segment firstCopy = new Segment(firstSeg.length + desiredLen, firstSeg.horizontal, 0, DRect.Empty);

					Segment secondSeg = path[1];
					DPoint firstEnd = firstCopy.AddTo(startPoint);
					DPoint secondEnd = secondSeg.AddTo(firstEnd);

					Tile firstEndTile = GetTile(firstEnd);
					Tile secondEndTile = GetTile(secondEnd);

					if (TrySimpleRoute(firstEndTile, secondEndTile, new DPoint[] { firstEnd, secondEnd }) != null)
					{
						// apply changes to path components
						firstSeg.length += desiredLen;
						path[2].length -= desiredLen;

						secondSeg.position += desiredLen;
						secondSeg.minPos += desiredLen;
						secondSeg.maxPos += desiredLen;
					}
				}

				if (Math.Abs(lastSeg.length) < 5 * mm)
				{
					double desiredLen = lastSeg.length > 0 ? 5 * mm - lastSeg.length : -5 * mm - lastSeg.length;
					Segment lastCopy = new Segment(lastSeg.length + desiredLen, lastSeg.horizontal, 0, DRect.Empty);

					Segment preLastSeg = path[path.Count - 2];
					DPoint lastEnd = lastCopy.SubtractFrom(endPoint);
					DPoint preLastEnd = preLastSeg.SubtractFrom(lastEnd);

					Tile lastEndTile = GetTile(lastEnd);
					Tile preLastEndTile = GetTile(preLastEnd);

					if (TrySimpleRoute(lastEndTile, preLastEndTile, new DPoint[] { lastEnd, preLastEnd }) != null)
					{
						// apply changes to path components
						lastSeg.length += desiredLen;
						path[path.Count - 3].length -= desiredLen;

						preLastSeg.position -= desiredLen;
						preLastSeg.minPos -= desiredLen;
						preLastSeg.maxPos -= desiredLen;
					}
				}
			}
		}

		public List<DPoint> AssignRoutePoints(DPoint start, DPoint end, List<Segment> segments)
		{
			List<DPoint> result = new List<DPoint>();

			DPoint current = start;
			foreach (Segment seg in segments)
			{
				result.Add(current);
				current = seg.AddTo(current);
			} 

			// the last point
			result.Add(end);

			return result;
		}

		public List<DPoint> AssignRoutePoints(DPoint start, DPoint end, List<Tile> route)
		{
			// Assign segments again
			List<Segment> segments = AssignRouteSegments(start, end, route);
			return AssignRoutePoints(start, end, segments);
		}

		// connect adjacent segments if they are parallel
		private List<Segment> CombineSegments(List<Segment> segments)
		{
			List<Segment> result = new List<Segment>();
			Segment current = null;

			foreach (Segment seg in segments)
			{
				// skip zero segments
				if (seg.length == 0)
				{
					continue;
				}

				// combine if parralel
				if (current != null && current.horizontal == seg.horizontal)
				{
					current.minPos = Math.Max(current.minPos, seg.minPos);
					current.maxPos = Math.Min(current.maxPos, seg.maxPos);
					current.length += seg.length;
				}
				else
				{
					result.Add(seg);
					current = seg;
				}
			}

			return result;
		}

		// shorten connector u-bend segments that exceed their critical length
		private void ShortenUBends(List<Segment> segments)
		{
			int count = segments.Count;

			if (count > 2)
			{
				Segment segment1 = segments[0];
				Segment segment2 = segments[1];
				Segment segment3 = segments[2];
				ShortenUBend(segment1, segment2, segment3);
			}

			if (count > 3)
			{
				Segment segment1 = segments[count-3];
				Segment segment2 = segments[count-2];
				Segment segment3 = segments[count-1];
				ShortenUBend(segment1, segment2, segment3);
			}

			for (int i = 1; i < count - 3; i++)
			{
				Segment segment1 = segments[i+0];
				Segment segment2 = segments[i+1];
				Segment segment3 = segments[i+2];
				ShortenUBend(segment1, segment2, segment3);
			}
		}

		private void ShortenUBend(Segment s, Segment n, Segment u)
		{
			if (s.length * u.length < 0) // u-bend ?
			{
				double sLength = Math.Abs(s.length);
				double uLength = Math.Abs(u.length);
				double sign = Math.Sign(s.length);

				if (sLength > uBendMaxLen * mm && uLength > uBendMaxLen * mm) // exceeds critical length ?
				{
					double newPosCand =
						(sLength < uLength) ? n.position - s.length + uBendMaxLen * mm * sign :
											  n.position + u.length + uBendMaxLen * mm * sign;

					// bump to the available lane with most room
					if (newPosCand < n.minPos + 5 * mm) { newPosCand = n.minPos + 10 * mm; }
					if (newPosCand > n.maxPos - 5 * mm) { newPosCand = n.maxPos - 10 * mm; }
					if (newPosCand < n.minPos + 5 * mm) { newPosCand = (n.minPos + n.maxPos) / 2; }

					double posDelta = newPosCand - n.position;
					n.position = newPosCand;
					s.length += posDelta;
					u.length -= posDelta;
				}
			}
		}

		private List<Segment> RemoveUBends(List<Segment> segments)
		{
			List<Segment> result = RemoveUBends(segments, 0, segments.Count, 1);
			result = RemoveUBends(result, result.Count - 1, -1, -1);
			return result;
		}

		private List<Segment> RemoveUBends(List<Segment> segments, int start, int end, int increment)
		{
			List<Segment> result = new List<Segment>();

			//
			// Walk over each sequential triple in order to detect u-bends.
			// Combine two adjacent segments if so.
			//
			for (int i = start; i != end; i += increment)
			{
				Segment seg1 = segments[i];

				// always include the first and the last segment;
				// also the last 2, so that the i + 1 and i + 2 calls don't throw
				if (i == start || i == end - increment || i == end - 2 * increment)
				{
					result.Add(seg1);
					continue;
				}

				Segment seg2 = result[result.Count - 1];
				Segment seg3 = segments[i + increment];
				Segment seg4 = segments[i + 2 * increment];

				bool removedUBend = false;
				if (seg1.horizontal != seg3.horizontal && seg1.horizontal == seg4.horizontal)
				{
					//
					// Make sure the middle segment directions are opposite.
					// Make sure the length of the last segment is not shorter
					// than the length of the first. This allows using it for
					// other routing segments and produces shorter routes.
					//
					if (seg1.length * seg4.length < 0 && 
						Math.Abs(seg1.length) < Math.Abs(seg4.length))
					{
						//
						// If the u bend is actually a C-shape (i.e. its merge segment is
						// not parallel to seg4, the segments may not overlap at all.
						//
						if (Tile.IntersectRanges(seg2.minPos, seg2.maxPos, seg3.minPos, seg3.maxPos) != null &&
							seg2.position > seg3.minPos && seg2.position < seg3.maxPos)
						{
							seg2.length += seg3.length;							
							seg2.minPos = Math.Max(seg2.minPos, seg3.minPos);
							seg2.maxPos = Math.Min(seg2.maxPos, seg3.maxPos);

							seg4.length += seg1.length;

							i += increment;
							removedUBend = true;
						}
						else
						{
							DPoint newStartPoint = seg1.horizontal ? 
								new DPoint(seg2.position, seg1.position) :
								new DPoint(seg1.position, seg2.position);

							DPoint newEndPoint = (increment > 0) ? seg3.AddTo(newStartPoint) : seg3.SubtractFrom(newStartPoint);

							Tile startTile = GetTile(newStartPoint);
							Tile endTile = GetTile(newEndPoint);

							List<Tile> straightRoute = TrySimpleRoute(startTile, endTile, new DPoint[] { newStartPoint, newEndPoint });
							if (straightRoute != null && CloseToObstacle(seg2.horizontal, straightRoute) == false)
							{
								double minPos = double.MinValue;
								double maxPos = double.MaxValue;

								for (int j = 0; j < straightRoute.Count - 1; j++)
								{
									DPoint[] newSharedRange = straightRoute[j].GetSharedRange(straightRoute[j + 1]);
									DPoint rangeStart = newSharedRange[0];
									DPoint rangeEnd = newSharedRange[1];

									minPos = Math.Max(minPos, seg2.horizontal ? rangeStart.Y : rangeStart.X);
									maxPos = Math.Min(maxPos, seg2.horizontal ? rangeEnd.Y : rangeEnd.X);
								}

								seg2.length += seg3.length;
								seg2.minPos = Math.Max(seg2.minPos, minPos);
								seg2.maxPos = Math.Min(seg2.maxPos, maxPos);

								seg4.length += seg1.length;

								i += increment;
								removedUBend = true;
							}
						}
					}
				}

				if (!removedUBend)
				{
					result.Add(seg1);
				}
			}


			if (increment < 0)
			{
				result.Reverse();
			}

			return result;
		}

		private bool CloseToObstacle(bool horizontal, List<Tile> straightRoute)
		{
			foreach (Tile tile in straightRoute)
			{
				if (horizontal)
				{
					if (tile.DRect.GetHeight() < 5 * mm)
					{
						if (ContainsObstacle(tile.Neighbors.top) ||
							ContainsObstacle(tile.Neighbors.bottom))
						{
							return true;
						}
					}
				}

				if (!horizontal)
				{
					if (tile.DRect.GetWidth() < 5 * mm)
					{
						if (ContainsObstacle(tile.Neighbors.left) ||
							ContainsObstacle(tile.Neighbors.right))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		private List<Segment> RemoveSBends(List<Segment> segments)
		{
			List<Segment> result = RemoveSBends(segments, 0, segments.Count, 1);
			result = RemoveSBends(result, result.Count - 1, -1, -1);
			return result;
		}

		private List<Segment> RemoveSBends(List<Segment> segments, int start, int end, int increment)
		{
			List<Segment> result = new List<Segment>();

			//
			// Walk over each sequential triple in order to detect s-bends.
			// Combine two adjacent segments if so.
			//
			for (int i = start; i != end; i += increment)
			{
				Segment seg1 = segments[i];

				// always include the first and the last segment;
				// also the last 2, so that the i + 1 and i + 2 calls don't throw
				if (i == start || i == end - increment || i == end - 2 * increment)
				{
					result.Add(seg1);
					continue;
				}

				Segment seg2 = result[result.Count - 1];
				Segment seg3 = segments[i + increment];
				Segment seg4 = segments[i + 2 * increment];

				bool removedSBend = false;
				if (seg1.horizontal != seg3.horizontal && seg1.horizontal == seg4.horizontal)
				{
					// Make sure the first and the last segment directions match.
					if (seg1.length * seg4.length > 0)
					{
						// If the first and the last segments overlap.
						if (Tile.IntersectRanges(seg1.minPos, seg1.maxPos, seg4.minPos, seg4.maxPos) != null &&
							seg4.position > seg1.minPos && seg4.position < seg1.maxPos)
						{
							seg2.length += seg3.length;
							seg4.minPos = Math.Max(seg4.minPos, seg1.minPos);
							seg4.maxPos = Math.Min(seg4.maxPos, seg1.maxPos);
							seg4.length += seg1.length;

							result.Add(seg4);
							i += 2 * increment;
							removedSBend = true;
						}
					}
				}

				if (!removedSBend)
				{
					result.Add(seg1);
				}
			}


			if (increment < 0)
			{
				result.Reverse();
			}

			return result;
		}

		private void AddSegment(List<Segment> segments, DPoint current, DPoint next, bool startHorizontal, bool endHorizontal, Tile tile)
		{
			if (startHorizontal != endHorizontal)
			{
				Segment segment1 = new Segment(next.X - current.X, true, startHorizontal ? current.Y : next.Y, tile.DRect);
				Segment segment2 = new Segment(next.Y - current.Y, false, startHorizontal ? next.X : current.X, tile.DRect);

				if (startHorizontal)
				{
					segments.Add(segment1);
					segments.Add(segment2);
				}
				else
				{
					segments.Add(segment2);
					segments.Add(segment1);
				}
			}
			else
			{
				//
				// Avoid creating u-bends whenever possible. 
				// For instance given a flow chart with B side connections,
				// all edges will be routed close to the right tile boundary
				// even if the edge endpoints are at the left node boudary.
				// In this scenario it is always possible to generate a segment
				// set which moves close to the left tile boundary.
				// Basically close to the left node boundary, if the tiles
				// were generated for appropriately expanded node. Such tiles
				// would always have sufficient space at their left and right.
				//

				double midLen;

				if (startHorizontal)
				{
					midLen = tile.DRect.GetWidth() / 2;

					// Determine whether to route midSegment near left or right tile boundary.
					// Alway take left boundary, unless the tile touches the end point.
					// The tile may touch only as a last resort during obstacle avoidance.
					// In such case try routing closer to the right tile boundary.
					if (next.X < current.X || 
						(FP.Equal(current.X, next.X) && FP.Equal(tile.DRect.Right, current.X)))
					{
						midLen = -midLen;
					}

					// will change the length of this to fix midSegment.position close to left boundary
					Segment firstSegment = new Segment(midLen, true, current.Y, tile.DRect);	
					// will change the position of this to fix midSegment.position close to left boundary
					Segment midSegment = new Segment(next.Y - current.Y, false, current.X + midLen, tile.DRect);
					// depending on the horizontal slope of the line: either keeps the length of firstSegment,
					// or holds all horizontal distance, which has been removed from firstSegment.length;
					// basically: closes the line for a straigth line or creates an offset for a line with slope.
					Segment lastSegment = new Segment(next.X != current.X ? midLen : -midLen, true, next.Y, tile.DRect);

					segments.Add(firstSegment);
					segments.Add(midSegment);
					segments.Add(lastSegment);
				}
				else
				{
					midLen = tile.DRect.GetHeight() / 2;

					if (next.Y < current.Y || 
						(FP.Equal(current.Y, next.Y) && FP.Equal(tile.DRect.Bottom, current.Y)))
					{
						midLen = -midLen;
					}

					Segment firstSegment = new Segment(midLen, false, current.X, tile.DRect);
					Segment midSegment = new Segment(next.X - current.X, true, current.Y + midLen, tile.DRect);
					Segment lastSegment = new Segment(next.Y != current.Y ? midLen : -midLen, false, next.X, tile.DRect);

					segments.Add(firstSegment);
					segments.Add(midSegment);
					segments.Add(lastSegment);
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

		private static bool Horizontal(DPoint[] points)
		{
			return FP.Equal(points[0].Y, points[1].Y);
		}

		private static double Distance(DPoint p1, DPoint p2)
		{
			double x = p2.X - p1.X;
			double y = p2.Y - p1.Y;
			return System.Math.Sqrt(x * x + y * y);
		}

		private static double ManhDistance(DPoint p1, DPoint p2)
		{
			double x = p2.X - p1.X;
			double y = p2.Y - p1.Y;
			return Math.Abs(x) + Math.Abs(y);
		}

		internal static bool RangesIntersect(double s1, double e1, double s2, double e2)
		{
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

		public double EvalNormal(Tile previous, Tile current, Tile next)
		{
			DPoint[] prevtonext = (previous == null) ? new DPoint[] { currentStartPoint, currentStartPoint } : previous.GetSharedRange(current);
			DPoint[] nexttocur = current.GetSharedRange(next);

			double cost = ManhDistance(MidPoint(prevtonext), MidPoint(nexttocur));

			bool bothhorizontal = Horizontal(prevtonext) && Horizontal(nexttocur) && (prevtonext[0].Y != nexttocur[0].Y);
			bool bothvertical = !Horizontal(prevtonext) && !Horizontal(nexttocur) && (prevtonext[0].X != nexttocur[0].X);

			// first, check against the start point collinearity 
			if ((previous == null)
					&& (((currentStartPoint.Y > next.DRect.Bottom) && (currentStartPoint.Y < currentEndPoint.Y)) ||
					    ((currentStartPoint.Y < next.DRect.Top) && (currentStartPoint.Y > currentEndPoint.Y)) ||
							((currentStartPoint.X > next.DRect.Right) && (currentStartPoint.X < currentEndPoint.X)) ||
							((currentStartPoint.X < next.DRect.Left) && (currentStartPoint.X > currentEndPoint.X))))
			{
				cost += 2 * turnCost * mm;
			}
			// second, check end point collinearity
			else if (((current.DRect.Top >= next.DRect.Bottom) && (current.DRect.Top < currentEndPoint.Y)) ||
					 ((current.DRect.Bottom <= next.DRect.Top) && (current.DRect.Bottom > currentEndPoint.Y)) ||
					 ((current.DRect.Left >= next.DRect.Right) && (current.DRect.Left < currentEndPoint.X)) ||
					 ((current.DRect.Right <= next.DRect.Left) && (current.DRect.Right > currentEndPoint.X)))
			{
				cost += 2 * turnCost * mm;
			}
			// third, just turns, no collinearity
			else if (!bothhorizontal && !bothvertical)
			{
				cost += 1 * turnCost * mm;
			}	

			// penalize narrow tiles (less than five millimeters)			
			if ((current.DRect.GetHeight() < 5 * mm) && (!bothhorizontal || cost > 10 * mm))
			{
				if (ContainsObstacle(current.Neighbors.top) || ContainsObstacle(current.Neighbors.bottom))
				{
					return 5 * cost;
				}
			}

			if ((current.DRect.GetWidth() < 5 * mm) && (!bothvertical || cost > 10 * mm))
			{
				if (ContainsObstacle(current.Neighbors.left) || ContainsObstacle(current.Neighbors.right))
				{
					return 5 * cost;
				}
			}

			return cost;
		}


		public double EvalCoarse(Tile previous, Tile current, Tile next)
		{
			DPoint[] prevtonext = (previous == null) ? new DPoint[] { currentStartPoint, currentStartPoint } 
                                                    : previous.GetSharedRange(current);
			DPoint[] nexttocur = current.GetSharedRange(next);

			double cost = double.MaxValue;
			for (int j = 0; j < 2; ++j)
			{
				for (int i = 0; i < 2; ++i)
				{
					double d = Distance(prevtonext[j], nexttocur[i]);
					if (d < cost)
					{
						cost = d;
					}
				}
			}

			if (cost == 0)
			{
				cost = Math.Min(Distance(prevtonext[0], prevtonext[1]), Distance(nexttocur[0], nexttocur[1]));
			}

			double d2 = Distance(MidPoint(prevtonext), MidPoint(nexttocur));

			bool bothhorizontal = Horizontal(prevtonext) && Horizontal(nexttocur);
			// penalize narrow tiles (less than five millimeters)
			if ((current.DRect.GetHeight() < 5 * mm) && (!bothhorizontal || d2 > 10 * mm))
			{
				if (ContainsObstacle(current.Neighbors.top) || ContainsObstacle(current.Neighbors.bottom))
				{
					return 5 * d2;
				}
			}

			bool bothvertical = !Horizontal(prevtonext) && !Horizontal(nexttocur);
			if ((current.DRect.GetWidth() < 5 * mm) && (!bothvertical || d2 > 10 * mm))
			{
				if (ContainsObstacle(current.Neighbors.left) || ContainsObstacle(current.Neighbors.right))
				{
					return 5 * d2;
				}
			}

			return cost;
		}

		public double PredictNormal(Tile previous, Tile current, Tile end)
		{
			double cost = 0;

			// first, check against the start point collinearity 
			if ((previous != null) && previous.DRect.Contains(currentStartPoint) &&
				((currentStartPoint.Y > current.DRect.Bottom && currentStartPoint.Y < currentEndPoint.Y) ||
				 (currentStartPoint.Y < current.DRect.Top && currentStartPoint.Y > currentEndPoint.Y) || 
				 (currentStartPoint.X > current.DRect.Right && currentStartPoint.X < currentEndPoint.X) ||
				 (currentStartPoint.X < current.DRect.Left && currentStartPoint.X > currentEndPoint.X)))
			{
				cost = 2 * turnCost * mm;
			}
			else if ((previous != null) && current != end)
			{
				// second, check end point collinearity
				if ((previous.DRect.Top >= current.DRect.Bottom && previous.DRect.Top < currentEndPoint.Y) ||
					(previous.DRect.Bottom <= current.DRect.Top && previous.DRect.Bottom > currentEndPoint.Y) || 
					(previous.DRect.Left >= current.DRect.Right && previous.DRect.Left < currentEndPoint.X) || 
					(previous.DRect.Right <= current.DRect.Left && previous.DRect.Right > currentEndPoint.X))
				{
					cost = 1 * turnCost * mm;
				}
			}

			return cost + (current.DRect.Distance(currentEndPoint));
		}

		public double PredictCoarse(Tile previous, Tile current, Tile end)
		{
			double x = 0;
			double y = 0;

			if (current.DRect.Right < end.DRect.Left)
			{
				x = end.DRect.Left - current.DRect.Right;
			}
			if (current.DRect.Left > end.DRect.Right)
			{
				x = current.DRect.Left - end.DRect.Right;
			}

			if (current.DRect.Bottom < end.DRect.Top)
			{
				y = end.DRect.Top - current.DRect.Bottom;
			}
			if (current.DRect.Top > end.DRect.Bottom)
			{
				y = current.DRect.Top - end.DRect.Bottom;
			}

			return x + y;
		}

		#region Debug instrumentation

		[System.Diagnostics.Conditional("ROUTING_DIAGNOSTICS")]
		private static void TraceRect(string prefix, DRect rect)
		{
		}

		#endregion

		private static bool ContainsObstacle(List<Tile> tiles)
		{
			foreach (Tile tile in tiles)
			{
				if (tile.Obstacle)
				{
					return true;
				}
			}
			return false;
		}

		private static bool ContainsObstacleAtX(List<Tile> tiles, double x)
		{
			foreach (Tile tile in tiles)
			{
				if (tile.Obstacle && tile.DRect.Left <= x && x <= tile.DRect.Right)
				{
					return true;
				}

			}
			return false;
		}
		private delegate double EvalMethod(Tile previous, Tile current, Tile next);
	}
}
