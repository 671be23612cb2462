/*
 * Finds orthogonal grid routes for links with an A* search over a per-tile byte cost grid.
 * Route(Routable) asks the link for a RouteDescriptor, runs the search, and hands the resulting
 * tiles back to the link to build a PointList. Before searching, RouteFixEndRegions reshapes the
 * cost grid around both terminals. The search then expands four-way neighbours from a
 * PriorityQueue of PathNode objects ordered by F, charging length, tile and turn costs. Nodes live
 * in the open and closed arrays the RoutingGrid supplies, and each records its children so cost
 * improvements on closed nodes can be pushed down the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Geometry2D;

namespace IxvoTran.Layout
{
	/// <summary>
	/// tries to find a route from StartPoint to EndPoint using a routing algorithm
	/// </summary>
	internal class Router
	{
		/// <summary>
		/// Tile cost meaning impassable: any neighbour with this value is skipped, and
		/// RouteFixEndRegions writes it to block tiles next to the terminals.
		/// </summary>
		private const byte ObstacleCost = 255;

		/// <summary>
		/// Returns null when the link yields no descriptor or no route exists; otherwise the link's
		/// ApplyRoute turns the raw tile path into the returned PointList.
		/// </summary>
		public static PointList Route(Routable link)
		{
			RouteDescriptor routeDescriptor = link.CreateRouteDescriptor();
			List<PointI> result = routeDescriptor != null ? Route(routeDescriptor) : null;
			if (result != null)
			{
				PointList list = new PointList();
				link.ApplyRoute(result, routeDescriptor, list);
				return list;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Returns the tile path ordered from end to start, or null when the open list empties
		/// without reaching the goal; on success it also stores the goal node's F in
		/// routeDescriptor.cost.
		/// </summary>
		public static List<PointI> Route(RouteDescriptor routeDescriptor)
		{
			RoutingGrid grid = routeDescriptor.routingGrid;
			PointI startTile = routeDescriptor.startTile;
			int startTerminal = routeDescriptor.oNearest;
			PointI endTile = routeDescriptor.endTile;
			int endTerminal = routeDescriptor.dNearest;

			RouteHeuristics routeHeuristics = routeDescriptor.routeHeuristics;
			RoutingOptions ro = routeDescriptor.routingOptions;

			// RouteFixEndRegions and the zeroing below write into this array in place, so their
			// marks stay in whatever array GetCostGrid returned.
			byte[,] costGrid = grid.GetCostGrid();
			PathNode[,] closedGrid = grid.GetClosedGrid();
			PathNode[,] openGrid = grid.GetOpenGrid();

			// The original tiles are kept because RouteFixEndRegions may shift startTile and
			// endTile one step; the returned path still begins and ends at these originals.
			PointI start = startTile;
			PointI end = endTile;
			RouteFixEndRegions(costGrid, ref startTile, startTerminal, ref endTile, endTerminal, grid.ColumnCount, grid.RowCount, ro);

			// Clearing both terminal tiles keeps them enterable even if the vicinity or obstacle
			// marks above landed on them, for example when the two terminals are adjacent.
			costGrid[startTile.X, startTile.Y] = 0;
			costGrid[endTile.X, endTile.Y] = 0;

			PriorityQueue<PathNode> openNodes = new PriorityQueue<PathNode>(openGrid.Length / 4 + 1);
			Stack nodesToUpdate = new Stack();

			// step 1. add start node to OPEN
			PathNode root = new PathNode(startTile.X, startTile.Y);
			root.G = 0;
			root.H = routeHeuristics(startTile, endTile);
			root.F = root.G + root.H;
			openNodes.Add(root);
			openGrid[root.X, root.Y] = root;

			int lengthCost = ro.LengthCost;
			int turnCost = ro.TurnCost;

			PathNode result = null;
			bool found = false;

			// step 2. loop until node with smallest F value is the goal, or if the open list is empty
			while (!openNodes.Empty)
			{
				// get node with smallest 'f'
				PathNode current = openNodes.PopMin();
				// Nothing puts a closed tile back into openGrid, so each tile is expanded at most
				// once, which keeps ChildCount within the four Children slots.
				openGrid[current.X, current.Y] = null;

				// add thisNode to CLOSED
				closedGrid[current.X, current.Y] = current;

				result = current;

				// The goal test happens on pop rather than when the goal is generated, so a
				// cheaper path found while it waits in the heap can still replace its parent.
				if (result.X == endTile.X && result.Y == endTile.Y)
				{
					found = true;
					break;
				}

				int atX = result.X;
				int atY = result.Y;

				// step 3. consider current node's neighbors
				int[,] deltaXY = {
					{	1,	0,},
					{	0,	1,},
					{   -1,	0,},
					{	0,	-1,},
				};

				for (int k = 0; k < 4; k++)
				{
					byte cost = costGrid[atX + deltaXY[k, 0], atY + deltaXY[k, 1]];
					if (cost == ObstacleCost) continue;

					// Entering a tile costs LengthCost plus that tile's own cost, plus TurnCost
					// when the move changes axis. With G 10, LengthCost 1, tile cost 0 and
					// TurnCost 5, going straight gives 11 and turning gives 16.
					int newG = result.G + lengthCost + cost;
					// A move keeps direction when the parent lies on the same row and the move is
					// horizontal, or on the same column and the move is vertical; the root has no
					// parent and counts as straight unless the terminal rule below applies.
					bool sameDir = result.Parent == null ||
						(result.Parent.Y == result.Y && deltaXY[k, 1] == 0 ||
							result.Parent.X == result.X && deltaXY[k, 0] == 0);
					// At the root, the start terminal fixes the exit axis: sides 0-1 leave
					// vertically, 2-3 horizontally, so a move on the other axis pays a turn.
					if (result.Parent == null && startTerminal >= 0)
					{
						if (startTerminal < 2 && deltaXY[k, 1] == 0 ||
							startTerminal >= 2 && deltaXY[k, 1] != 0)
						{
							sameDir = false;
						}
					}
					if (!sameDir) newG += turnCost;

					PathNode neighbor =
						openGrid[atX + deltaXY[k, 0], atY + deltaXY[k, 1]];
					// Already open: it is linked as a child and, if this path is cheaper,
					// re-parented and re-sifted in the heap.
					if (neighbor != null)
					{
						result.Children[result.ChildCount++] = neighbor;
						if (newG < neighbor.G)
						{
							neighbor.Parent = result;
							neighbor.G = newG;
							neighbor.F = newG + neighbor.H;
							openNodes.ChangePriority(neighbor);
						}
					}
					else
					{
						// if node was already evaluated
						neighbor = closedGrid[atX + deltaXY[k, 0], atY + deltaXY[k, 1]];
						// A closed node is not re-opened; a cheaper G is written into it directly
						// and then pushed down to its descendants.
						if (neighbor != null)
						{
							result.Children[result.ChildCount++] = neighbor;
							if (newG < neighbor.G)
							{
								neighbor.Parent = result;
								neighbor.G = newG;
								neighbor.F = newG + neighbor.H;

								// check for downstream improvements
								int childCount = neighbor.ChildCount;
								for (int i = 0; i < childCount; i++)
								{
									PathNode child = neighbor.Children[i];
									// Recomputed child cost uses LengthCost, the child tile's
									// own cost and the turn cost.
									int stepCost = lengthCost + costGrid[child.X, child.Y];
									sameDir = neighbor.Parent == null ||
										(neighbor.Parent.Y == neighbor.Y && neighbor.Y == child.Y ||
											neighbor.Parent.X == neighbor.X && neighbor.X == child.X);
									if (!sameDir) stepCost += turnCost;
									// A child is updated only when the new total beats its stored
									// G, so propagation stops on branches that do not improve;
									// open children are re-sifted, closed ones just take the new
									// values.
									if (newG + stepCost < child.G)
									{
										bool inOpen = openGrid[child.X, child.Y] != null;
										child.G = newG + stepCost;
										child.F = child.G + child.H;
										child.Parent = neighbor;
										nodesToUpdate.Push(child);
										if (inOpen)
											openNodes.ChangePriority(child);
									}
								}
								// The stack carries the same relaxation depth-first through later
								// generations until no descendant improves.
								while (nodesToUpdate.Count > 0)
								{
									PathNode child = nodesToUpdate.Pop() as PathNode;

									childCount = child.ChildCount;
									for (int i = 0; i < childCount; i++)
									{
										PathNode grandchild = child.Children[i];
										int stepCost = lengthCost + costGrid[grandchild.X, grandchild.Y];
										sameDir = child.Parent == null ||
											(child.Parent.Y == child.Y && child.Y == grandchild.Y ||
												child.Parent.X == child.X && child.X == grandchild.X);
										if (!sameDir) stepCost += turnCost;
										if (child.G + stepCost < grandchild.G)
										{
											bool inOpen = openGrid[grandchild.X, grandchild.Y] != null;
											grandchild.G = child.G + stepCost;
											grandchild.F = grandchild.G + grandchild.H;
											grandchild.Parent = child;
											nodesToUpdate.Push(grandchild);
											if (inOpen)
												openNodes.ChangePriority(grandchild);
										}
									}
								}
							}
						}
						else
						{
							// create new node at position
							PointI p =
								new PointI(
									atX + deltaXY[k, 0],
									atY + deltaXY[k, 1]);

							// Unseen tile: it becomes a new open node, parented to the current
							// node and recorded as its child.
							PathNode pNode = new PathNode(p.X, p.Y);
							pNode.Parent = result;
							pNode.G = newG;
							pNode.H = routeHeuristics(p, endTile);
							pNode.F = pNode.G + pNode.H;
							openNodes.Add(pNode);
							openGrid[pNode.X, pNode.Y] = pNode;
							result.Children[result.ChildCount++] = pNode;
						}
					}
				}
			}

			if (found)
			{
				routeDescriptor.cost = result.F;

				// The list holds the original end tile, then each node from the goal back to the
				// root via Parent, then the original start tile. When a terminal was not shifted,
				// its tile appears twice in a row and the simplification below drops the copy.
				List<PointI> path = new List<PointI>(0);
				path.Add(end);

				while (result != null)
				{
					path.Add(new PointI(result.X, result.Y));
					result = result.Parent;
				}

				path.Add(start);

				// simplify path
				int j = 1;
				// Drops any middle point that shares its X or its Y with both neighbours, leaving
				// only corners. For (5,5),(5,4),(5,3),(6,3), (5,4) is removed and (5,3) is kept as
				// a corner, giving (5,5),(5,3),(6,3).
				while (j < path.Count - 1)
				{
					PointI a = path[j - 1];
					PointI b = path[j];
					PointI c = path[j + 1];

					if (a.X == b.X && b.X == c.X)
					{
						path.RemoveAt(j);
						// j is not advanced because a new point now sits at j and must be tested
						// against the same predecessor.
						continue;
					}
					if (a.Y == b.Y && b.Y == c.Y)
					{
						path.RemoveAt(j);
						continue;
					}
					j++;
				}

				return path;
			}
			else
				return null;
		}

		/// <summary>
		/// Unless IgnoreAnchoring is set, it gives the eight tiles around each terminal
		/// NodeVicinityCost. Each terminal side then blocks the tile behind the terminal and, when
		/// allowed, moves the terminal one step outward. Side 0 moves toward lower Y, 1 toward
		/// higher Y, 2 toward higher X and 3 toward lower X; any other value leaves the tile alone.
		/// </summary>
		private static void RouteFixEndRegions(byte[,] grid, ref PointI start, int oNearest, ref PointI end, int dNearest,
															int gridCols, int gridRows, RoutingOptions routingOptions)
		{
			int deltaX;
			int deltaY;
			bool distanceIsSignificant;

			if (!routingOptions.IgnoreAnchoring)
			{
				byte nodeVicinityCost = routingOptions.NodeVicinityCost;

				for (int i = -1; i <= 1; ++i)
				{
					for (int j = -1; j <= 1; ++j)
					{
						if (i != 0 || j != 0)
						{
							int startTileX = start.X + i;
							int startTileY = start.Y + j;
							int endTileX = end.X + i;
							int endTileY = end.Y + j;

							if (startTileX >= 0 && startTileX < gridCols &&
								startTileY >= 0 && startTileY < gridRows)
							{
								grid[startTileX, startTileY] = nodeVicinityCost;
							}
							if (endTileX >= 0 && endTileX < gridCols &&
								endTileY >= 0 && endTileY < gridRows)
							{
								grid[endTileX, endTileY] = nodeVicinityCost;
							}
						}
					}
				}
			}

			deltaX = Math.Abs(start.X - end.X);
			deltaY = Math.Abs(start.Y - end.Y);
			// Measured on the unshifted tiles: start (2,2) and end (4,6) give deltaX 2 and deltaY
			// 4, so the terminals may move; start (2,2) and end (4,3) may not.
			distanceIsSignificant = deltaX >= 3 || deltaY >= 3;

			switch (oNearest)
			{
				case 0:
					if (start.Y + 1 < gridRows)
						grid[start.X, start.Y + 1] = ObstacleCost;
					if (start.Y - 1 > 0 && distanceIsSignificant &&
							grid[start.X, start.Y - 1] != ObstacleCost)
					{
						// The vacated tile becomes an obstacle so the search cannot cut back
						// through it; the move happens only when the target tile is not already
						// blocked.
						grid[start.X, start.Y] = ObstacleCost;
						start.Y--;
					}
					break;
				case 1:
					if (start.Y - 1 >= 0)
						grid[start.X, start.Y - 1] = ObstacleCost;
					if (start.Y + 1 < gridRows && distanceIsSignificant &&
							grid[start.X, start.Y + 1] != ObstacleCost)
					{
						grid[start.X, start.Y] = ObstacleCost;
						start.Y++;
					}
					break;
				case 2:
					if (start.X - 1 >= 0)
						grid[start.X - 1, start.Y] = ObstacleCost;
					if (start.X + 1 < gridCols && distanceIsSignificant &&
							grid[start.X + 1, start.Y] != ObstacleCost)
					{
						grid[start.X, start.Y] = ObstacleCost;
						start.X++;
					}
					break;
				case 3:
					if (start.X + 1 < gridCols)
						grid[start.X + 1, start.Y] = ObstacleCost;
					if (start.X - 1 > 0 && distanceIsSignificant &&
							grid[start.X - 1, start.Y] != ObstacleCost)
					{
						grid[start.X, start.Y] = ObstacleCost;
						start.X--;
					}
					break;
			}

			// The start terminal is handled first, so its obstacle marks can stop the end terminal
			// from moving.
			switch (dNearest)
			{
				case 0:
					if (end.Y + 1 < gridRows)
						grid[end.X, end.Y + 1] = ObstacleCost;
					if (end.Y - 1 > 0 && distanceIsSignificant &&
							grid[end.X, end.Y - 1] != ObstacleCost)
					{
						grid[end.X, end.Y] = ObstacleCost;
						end.Y--;
					}
					break;
				case 1:
					if (end.Y - 1 >= 0)
						grid[end.X, end.Y - 1] = ObstacleCost;
					if (end.Y + 1 < gridRows && distanceIsSignificant &&
							grid[end.X, end.Y + 1] != ObstacleCost)
					{
						grid[end.X, end.Y] = ObstacleCost;
						end.Y++;
					}
					break;
				case 2:
					if (end.X - 1 >= 0)
						grid[end.X - 1, end.Y] = ObstacleCost;
					if (end.X + 1 < gridCols && distanceIsSignificant &&
							grid[end.X + 1, end.Y] != ObstacleCost)
					{
						grid[end.X, end.Y] = ObstacleCost;
						end.X++;
					}
					break;
				case 3:
					if (end.X + 1 < gridCols)
						grid[end.X + 1, end.Y] = ObstacleCost;
					if (end.X - 1 > 0 && distanceIsSignificant &&
							grid[end.X - 1, end.Y] != ObstacleCost)
					{
						grid[end.X, end.Y] = ObstacleCost;
						end.X--;
					}
					break;
			}
		}
	}

	/// <summary>
	/// Search node for one tile: G is the accumulated cost, H the heuristic estimate and F their
	/// sum. Children holds the nodes reached from this one, counted by ChildCount.
	/// </summary>
	internal class PathNode : IComparable
	{
		internal int X, Y;
		internal int F, G, H;
		internal PathNode Parent;
		internal int ChildCount;
		internal PathNode[] Children = new PathNode[4];

		public PathNode(int x, int y)
		{
			X = x;
			Y = y;
			ChildCount = 0;
			Parent = null;

			for (int i = 0; i < Children.Length; ++i)
				Children[i] = null;
		}

		/// <summary>
		/// Orders by F, then X, then Y, so two distinct nodes compare equal only with the same F
		/// and tile, and heap ties break the same way on every run.
		/// </summary>
		public int CompareTo(object obj)
		{
			// If the object is null, this instance is greater (null is smallest).
			if (obj == null)
			{
				return 1;
			}

			if (!(obj is PathNode))
			{
				throw new ArgumentException(
					"'obj' must be a PathNode instance.", "obj");
			}

			PathNode other = obj as PathNode;

			if (this == other)
				return 0;

			if (F > other.F)
				return 1;
			else if (F < other.F)
				return -1;
			else
			{
				if (X > other.X)
					return 1;
				else if (X < other.X)
					return -1;
				else
				{
					if (Y > other.Y)
						return 1;
					else if (Y < other.Y)
						return -1;
				}
			}

			return 0;
		}
	}

	/// <summary>
	/// Carries one routing call: grid, options, start and end tiles with their terminal sides
	/// (oNearest for the start, dNearest for the end), the heuristic, and the cost written back by
	/// Router.Route.
	/// </summary>
	internal class RouteDescriptor
	{
		public RoutingGrid routingGrid;
		public RoutingOptions routingOptions;
		public Rect routeBounds;

		public Point startPoint;
		public PointI startTile;
		public int oNearest;

		public Point endPoint;
		public PointI endTile;
		public int dNearest;

		public RouteHeuristics routeHeuristics;

		public int cost;
	}

	/// <summary> Binary heap implementation used for a priority queue used within router </summary>
	internal class PriorityQueue<T> where T : class
	{
		/// <summary>
		/// One-based binary min-heap: slot 0 holds a null placeholder and live items occupy indices
		/// 1 to size, with item k's parent at k/2.
		/// </summary>
		private List<T> heap;
		private int size;
		private delegate bool GreaterDelegate(int i, int j);
		private IComparer<T> comparer;
		/// <summary>
		/// Set to MoreComparer when a comparer is given, otherwise to MoreComparable, which
		/// requires T to implement IComparable, as PathNode does.
		/// </summary>
		private GreaterDelegate More;

		public PriorityQueue(int capacity)
			: this(capacity, null)
		{
		}

		public PriorityQueue(int capacity, IComparer<T> comparer)
		{
			heap = new List<T>(capacity);
			heap.Add(null);
			size = 0;

			this.comparer = comparer;
			if (this.comparer != null)
				More = MoreComparer;
			else
				More = MoreComparable;
		}

		/// <summary>
		/// PopMin leaves its item in the list past size, so the write at size+1 can land below the
		/// slot just appended; FixUp then lifts the item into place.
		/// </summary>
		public void Add(T v)
		{
			heap.Add(null);
			heap[++size] = v;

			FixUp(size);
		}

		/// <summary>
		/// Swaps the minimum into the last live slot, sifts the new root down over the remaining
		/// size-1 items, then returns that slot and shrinks size. The router checks Empty before
		/// calling.
		/// </summary>
		public T PopMin()
		{
			Swap(1, size);
			FixDown(1, size - 1);

			return heap[size--];
		}

		/// <summary>
		/// Finds the item with a linear IndexOf and sifts both ways, so both a lowered and a raised
		/// key end in the right place.
		/// </summary>
		public void ChangePriority(T v)
		{
			var index = heap.IndexOf(v);
			this.FixUp(index);
			this.FixDown(index, this.size);
		}

		private bool MoreComparer(int i, int j) =>
			comparer.Compare(heap[i], heap[j]) > 0;

		private bool MoreComparable(int i, int j) =>
			(heap[i] as IComparable).CompareTo(heap[j]) > 0;

		private void Swap(int i, int j)
		{
			T tmp = heap[i];
			heap[i] = heap[j];
			heap[j] = tmp;
		}

		private void FixUp(int k)
		{
			while (k > 1 && More(k / 2, k))
			{
				Swap(k, k / 2);
				k = k / 2;
			}
		}

		private void FixDown(int k, int N)
		{
			while (2 * k <= N)
			{
				int j = 2 * k;
				// The smaller child is chosen, and the parent sinks only while it is greater than
				// that child.
				if (j < N && More(j, j + 1))
					j++;

				if (!More(k, j))
					break;

				Swap(k, j);
				k = j;
			}
		}

		public bool Empty
		{
			get { return size == 0; }
		}
	}
}
