using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Provides an implementation of A* graph routing algorithm.
	/// </summary>
	internal class Router
	{
		/// <summary>
		/// Performs the routing algorithm and reports the route polyline.
		/// </summary>
		/// <param name="link">The Routable instance to route.</param>
		/// <returns>Polyline between start and end points.</returns>
		public static List<Point> Route(Routable link)
		{
			// A null descriptor means no route can be built; the caller gets null rather than an
			// exception.
			RouteDescriptor rd = link.CreateRouteDescriptor();
			if (rd == null)
				return null;

			List<IxvoTran.Diagramming.PointI> route = Route(rd);
			if (route != null)
			{
				List<Point> result = new List<Point>();

				link.ApplyRoute(route, rd, result);
				return result;
			}

			return null;
		}

		/// <summary>
		/// Performs the actual routing given a route descriptor.
		/// </summary>
		/// <param name="routeDescriptor">The descriptor of the route to find.</param>
		/// <returns>The route vertices in grid coordinates, or null if no route is found.</returns>
		public static List<IxvoTran.Diagramming.PointI> Route(RouteDescriptor routeDescriptor)
		{
			RoutingGrid rg = routeDescriptor.routingGrid;
			IxvoTran.Diagramming.PointI start = routeDescriptor.start;
			int oNearest = routeDescriptor.oNearest;
			IxvoTran.Diagramming.PointI end = routeDescriptor.end;
			int dNearest = routeDescriptor.dNearest;
			RouteHeuristics _H = routeDescriptor.routeHeuristics;
			RoutingOptions routingOptions = routeDescriptor.routingOptions;

			int i;
			// Cell cost 255 marks a blocked cell. The cost grid is written to below, by
			// RouteFixEndRegions and by zeroing the endpoint cells.
			byte[,] _C = rg.GetCostGrid();
			PathNode[,] _S = rg.GetClosedGrid();
			PathNode[,] _L = rg.GetOpenGrid();
			// The original endpoints are kept because RouteFixEndRegions may move start and end
			// one cell outward; the returned path is closed with these.
			IxvoTran.Diagramming.PointI oldStart = start;
			IxvoTran.Diagramming.PointI oldEnd = end;

			// fix start, oNearest and end, dNearest
			RouteFixEndRegions(_C, ref start, oNearest, ref end, dNearest,
				rg.ColumnCount, rg.RowCount, routingOptions);

			// Both endpoints get cost 0 after fixing, since fixing may mark cells 255 and a
			// blocked end cell could never be entered.
			_C[start.X, start.Y] = 0;
			_C[end.X, end.Y] = 0;

			// create open list and add the starting node
			PriorityQueue<PathNode> _O = new PriorityQueue<PathNode>(_L.Length / 4 + 1);
			// Holds nodes whose G dropped, so the improvement can be pushed on to their
			// descendants.
			Stack<PathNode> updateGCost = new Stack<PathNode>();

			PathNode startNode = new PathNode(start.X, start.Y);
			startNode.G = 0;
			startNode.H = _H.Invoke(start, end);
			startNode.F = startNode.G + startNode.H;

			_O.Add(startNode);
			_L[startNode.X, startNode.Y] = startNode;

			int lengthCost = routingOptions.LengthCost;
			int turnCost = routingOptions.TurnCost;

			PathNode endNode = null;
			bool found = false;

			// start processing
			while (true)
			{
				// An exhausted open list means the end is unreachable; found stays false and null
				// is returned.
				if (_O.Empty)
					break;

				// _L indexes open nodes and _S closed ones by cell; moving the popped node from
				// one to the other keeps each cell in at most one list.
				PathNode currentPN = _O.PopMin();
				_L[currentPN.X, currentPN.Y] = null;
				_S[currentPN.X, currentPN.Y] = currentPN;
				endNode = currentPN;

				// The goal is tested when popped, not when generated, so it is accepted with its
				// lowest F.
				if (endNode.X == end.X && endNode.Y == end.Y)
				{
					found = true;
					break;
				}

				int currentX = currentPN.X;
				int currentY = currentPN.Y;

				// Right, down, left, up: indexes 0 and 2 move along X, 1 and 3 along Y.
				int[,] directions = new int[4,2] {
					{1, 0}, {0, 1}, {-1, 0}, {0, -1}
				};

				for (i = 0; i < 4; i++)
				{
					// skip if can't go in this direction
					if (_C[currentX + directions[i, 0], currentY + directions[i, 1]] == 255)
						continue;

					// clalcualte movement cost
					int New_G = endNode.G +
						lengthCost + _C[currentX + directions[i, 0],
						currentY + directions[i, 1]];

					// check whether the move keeps the current direction
					bool hDir = currentPN.Parent == null ||
						(currentPN.Parent.Y == currentPN.Y && directions[i, 1] == 0);
					bool vDir = currentPN.Parent != null && currentPN.Parent.X == currentPN.X
								&& directions[i, 0] == 0;
					bool sameDirection = hDir || vDir;

					// special case: leaving the start node across the anchor direction
					if (currentPN.Parent == null && oNearest >= 0 &&
						(oNearest < 2 && directions[i, 1] == 0 ||
						 oNearest >= 2 && directions[i, 1] != 0))
						sameDirection = false;

					// if same direction => don't add turn cost
					if (!sameDirection)
						New_G += turnCost;

					// Case 1: neighbour is found in the open list
					PathNode nextPN = _L[currentX + directions[i, 0],
										 currentY + directions[i, 1]];

					if (nextPN != null)
					{
						// Each node is expanded once and records at most one child per direction,
						// so the four Children slots suffice.
						currentPN.Children[currentPN.ChildCount++] = nextPN;

						// this way better quality routes could be found, but it costs more
						if (New_G < nextPN.G)
						{
							nextPN.Parent = currentPN;
							nextPN.G = New_G;
							nextPN.F = New_G + nextPN.H;
							// F changed, so the heap must be reordered around this node.
							_O.ChangePriority(nextPN);
						}
					}
					else
					{
						// Case 2: neighbour is found in the closed list
						nextPN = _S[currentX + directions[i, 0], currentY + directions[i, 1]];
						// An improved closed node is not reopened; its lower G is instead
						// propagated through the children it recorded.
						if (nextPN != null)
						{
							currentPN.Children[currentPN.ChildCount++] = nextPN;

							// this way better quality routes could be found, but it costs more
							if (New_G < nextPN.G)
							{
								nextPN.Parent = currentPN;
								nextPN.G = New_G;
								nextPN.F = New_G + nextPN.H;


								// update delta_g of the children
								int count = nextPN.ChildCount;
								for (int j = 0; j < count; j++)
								{
									PathNode child = nextPN.Children[j];
									int addCost = lengthCost + _C[child.X, child.Y];

									// The step to child is straight only when parent, node and
									// child lie on one row or one column.
									bool h = nextPN.Parent == null ||
											 (nextPN.Parent.Y == nextPN.Y &&
											  nextPN.Y == child.Y);

									bool v = nextPN.Parent != null &&
											 (nextPN.Parent.X == nextPN.X &&
											  nextPN.X == child.X);

									if (!(h || v))
										addCost += turnCost;

									// Only strict improvements are taken, which keeps the
									// propagation below from looping.
									if (New_G + addCost < child.G)
									{
										bool inOpen = _L[child.X, child.Y] != null;
										child.G = New_G + addCost;
										child.F = child.G + child.H;
										child.Parent = nextPN;

										updateGCost.Push(child);
										if (inOpen)
											_O.ChangePriority(child);
									}
								}

								// Depth-first propagation; every push follows a strict drop in G,
								// so the loop ends.
								while (updateGCost.Count > 0)
								{
									PathNode p = updateGCost.Pop();
									int children = p.ChildCount;
									for (int j = 0; j < children; j++)
									{
										PathNode child = p.Children[j];
										int addCost = lengthCost + _C[child.X, child.Y];

										bool h = p.Parent == null ||
												 (p.Parent.Y == p.Y && p.Y == child.Y);

										bool v = p.Parent != null &&
												 (p.Parent.X == p.X && p.X == child.X);

										if (!(h || v))
											addCost += turnCost;

										if (p.G + addCost < child.G)
										{
											bool inOpen = _L[child.X, child.Y] != null;
											child.G = p.G + addCost;
											child.F = child.G + child.H;
											child.Parent = p;

											if (inOpen)
												_O.ChangePriority(child);

											updateGCost.Push(child);
										}
									}
								}
							}
						}
						else
						{
							// Case 3: neighbour is found in neither of the lists
							IxvoTran.Diagramming.PointI node = new IxvoTran.Diagramming.PointI(currentX + directions[i, 0],
																currentY + directions[i, 1]);

							PathNode np = new PathNode(node.X, node.Y);
							np.Parent = currentPN;
							np.G = New_G;
							np.H = _H.Invoke(node, end);
							np.F = np.G + np.H;
							_O.Add(np);
							_L[np.X, np.Y] = np;

							// add it to the parent's children list
							currentPN.Children[currentPN.ChildCount++] = np;
						}
					}
				}
			}

			if (found)
			{
				// recover path
				List<IxvoTran.Diagramming.PointI> path = new List<IxvoTran.Diagramming.PointI>(0);
				// The path is built from the end back to start, so the list runs from the original
				// end to the original start. An endpoint that was not moved appears twice; since
				// every neighbouring cell shares a coordinate with it, the pass below drops the
				// duplicate.
				path.Add(oldEnd);
				while (endNode != null)
				{
					path.Add(new IxvoTran.Diagramming.PointI(endNode.X, endNode.Y));
					endNode = endNode.Parent;
				}

				path.Add(oldStart);

				// remove collinear vertices
				i = 1;
				while (i < path.Count - 1)
				{
					IxvoTran.Diagramming.PointI n1 = path[i - 1];
					IxvoTran.Diagramming.PointI n2 = path[i];
					IxvoTran.Diagramming.PointI n3 = path[i + 1];

					// lie on the same vertical line
					if (n1.X == n2.X && n2.X == n3.X)
						path.RemoveAt(i);

					// lie on the same horizontal line
					else if (n1.Y == n2.Y && n2.Y == n3.Y)
						path.RemoveAt(i);

					// keep the vertex and advance
					else
						i++;
				}

				return path;
			}
						
			return null;
		}

		/// <summary>
		/// Fixes start, end locations by making them leave the node perpendicularly.
		/// </summary>
		/// <param name="grid">The grid to fix.</param>
		/// <param name="start">start</param>
		/// <param name="oNearest">oNearest</param>
		/// <param name="end">end</param>
		/// <param name="dNearest">dNearest</param>
		/// <param name="gridCols">gridCols</param>
		/// <param name="gridRows">gridRows</param>
		/// <param name="routingOptions">The RoutingOptions instance to be used.</param>
		private static void RouteFixEndRegions(byte[,] grid, 
											   ref IxvoTran.Diagramming.PointI start, int oNearest, 
											   ref IxvoTran.Diagramming.PointI end, int dNearest,
											   int gridCols, int gridRows,
											   RoutingOptions routingOptions)
		{
			// With IgnoreAnchoring the cell behind each endpoint is blocked and the endpoint is
			// stepped one cell out, leaving its old cell blocked so the route cannot come back
			// through it.
			if (routingOptions.IgnoreAnchoring)
			{
				int deltaX = Math.Abs(start.X - end.X);
				int deltaY = Math.Abs(start.Y - end.Y);
				// Endpoints move only when at least 3 cells apart on some axis: start (5,5) and
				// end (6,7) stay put. The same flag governs the end.
				bool canMoveStart = deltaX >= 3 || !(deltaY < 3);
					
				switch (oNearest)
				{
					// 0 blocks y+1 and moves to y-1; 1 is the reverse; 2 blocks x-1 and moves to
					// x+1; 3 blocks x+1 and moves to x-1. A move happens only into an unblocked
					// cell.
					case 0:
						if (start.Y + 1 < gridRows)
							grid[start.X, start.Y + 1] = 255;
						if (start.Y - 1 > 0 && canMoveStart)
						{
							if (grid[start.X, start.Y - 1] != 255)
							{
								grid[start.X, start.Y] = 255;
								start.Y = start.Y - 1;
							}
						}
						break;
					case 1:
						if (start.Y - 1 >= 0)
							grid[start.X, start.Y - 1] = 255;
						if (start.Y + 1 < gridRows && canMoveStart)
						{
							if (grid[start.X, start.Y + 1] != 255)
							{
								grid[start.X, start.Y] = 255;
								start.Y = start.Y + 1;
							}
						}
						break;
					case 2:
						if (start.X - 1 >= 0)
							grid[start.X - 1, start.Y] = 255;
						if (start.X + 1 < gridCols && canMoveStart)
						{
							if (grid[start.X + 1, start.Y] != 255)
							{
								grid[start.X, start.Y] = 255;
								start.X = start.X + 1;
							}
						}
						break;
					case 3:
						if (start.X + 1 < gridCols)
							grid[start.X + 1, start.Y] = 255;
						if (start.X - 1 > 0 && canMoveStart)
						{
							if (grid[start.X - 1, start.Y] != 255)
							{
								grid[start.X, start.Y] = 255;
								start.X = start.X - 1;
							}
						}
						break;
				}

				// The end uses the same mapping, keyed by dNearest.
				switch (dNearest)
				{
					case 0:
						if (end.Y + 1 < gridRows)
							grid[end.X, end.Y + 1] = 255;
						if (end.Y - 1 > 0 && canMoveStart)
						{
							if (grid[end.X, end.Y - 1] != 255)
							{
								grid[end.X, end.Y] = 255;
								end.Y = end.Y - 1;
							}
						}
						break;
					case 1:
						if (end.Y - 1 >= 0)
							grid[end.X, end.Y - 1] = 255;
						if (end.Y + 1 < gridRows && canMoveStart)
						{
							if (grid[end.X, end.Y + 1] != 255)
							{
								grid[end.X, end.Y] = 255;
								end.Y = end.Y + 1;
							}
						}
						break;
					case 2:
						if (end.X - 1 >= 0)
							grid[end.X - 1, end.Y] = 255;
						if (end.X + 1 < gridCols && canMoveStart)
						{
							if (grid[end.X + 1, end.Y] != 255)
							{
								grid[end.X, end.Y] = 255;
								end.X = end.X + 1;
							}
						}
						break;
					case 3:
						if (end.X + 1 < gridCols)
							grid[end.X + 1, end.Y] = 255;
						if (end.X - 1 > 0 && canMoveStart)
						{
							if (grid[end.X - 1, end.Y] != 255)
							{
								grid[end.X, end.Y] = 255;
								end.X = end.X - 1;
							}
						}
						break;
				}
			}
			else
			{
				// get node vicinity avoidance cost
				byte nv = routingOptions.NodeVicinityCost;

				// cells surrounding the start node
				for (int dx = -1; dx <= 1; dx++)
				{
					for (int dy = -1; dy <= 1; dy++)
					{
						if (dx == 0 && dy == 0)
							continue;

						int x = start.X + dx;
						int y = start.Y + dy;

						if (x >= 0 && x < gridCols &&
							y >= 0 && y < gridRows)
							grid[x, y] = nv;
					}
				}

				// cells surrounding the end node
				for (int dx = -1; dx <= 1; dx++)
				{
					for (int dy = -1; dy <= 1; dy++)
					{
						if (dx == 0 && dy == 0)
							continue;

						int x = end.X + dx;
						int y = end.Y + dy;

						if (x >= 0 && x < gridCols &&
							y >= 0 && y < gridRows)
							grid[x, y] = nv;
					}
				}							
			}
		}
	}
}
