using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Layout;

/// <summary>
/// Grid-based orthogonal router: A* over cells where 0xff is a wall and any other byte is an extra
/// step cost added to the length cost.
/// </summary>
internal class RouteFinder
{
	/// <summary>
	/// Returns null when the provider gives no request or no path exists; otherwise the provider
	/// shapes the cell path into the returned list.
	/// </summary>
	public static PointList BuildRoute(IRouteProvider provider)
	{
		RouteRequest request = provider.GetRouter();
		List<Point> path = request != null ? FindPath(request) : null;
		if (path != null) {
			PointList route = new PointList();
			provider.RouteLinkPoints(path, request, route);
			return route;
		}
		return null;
	}
	
	/// <summary>
	/// Mutates the grid's cell bytes, so callers must hand in grid data they are willing to have
	/// changed.
	/// </summary>
	public static List<Point> FindPath(RouteRequest request)
	{
		ITileGrid grid = request.Grid;
		Point source = request.Source;
		int startDirection = request.StartDirection;
		Point target = request.Target;
		int targetDirection = request.TargetDirection;
		RouteHeuristics H = request.Heuristic;
		RoutingOptions options = request.Options;
		int h;
		byte[,] cells = grid.GetPixelBytes();
		SearchNode[,] closedNodes = grid.GetTileGrid();
		SearchNode[,] openNodes = grid.GetTileGridCopy();
		Point originalSource = source;
		Point originalTarget = target;
		// Runs before the endpoints are cleared, because it walls off the cells behind each anchor
		// and may move source or target one cell outward.
		MakeSpace(cells, ref source, startDirection, ref target, targetDirection, grid.ColumnCount, grid.RowCount, options);
		
		// Endpoint cells are forced passable so a wall written by MakeSpace cannot block the start
		// or the goal.
		cells[source.X, source.Y] = 0;
		cells[target.X, target.Y] = 0;
		
		PriorityQueue<SearchNode> open = new PriorityQueue<SearchNode>(openNodes.Length / 4 + 1);
		Stack stack = new Stack();
		SearchNode xp = new SearchNode(source.X, source.Y);
		xp.PathCost = 0;
#if MAUI
		xp.Heuristic = H(new IxvoTran.PointI(source.X, source.Y), new IxvoTran.PointI(target.X, target.Y));
#else
		xp.Heuristic = H(source, target);
#endif
		xp.TotalCost = xp.PathCost + xp.Heuristic;
		
		open.Push(xp);
		openNodes[xp.Column, xp.Row] = xp;
		int lenCost = options.LengthCost;
		int turnCost = options.TurnCost;
		SearchNode next = null;
		bool result = false;
		while (true) {
			if (open.Empty)
				break;
			
			SearchNode curr = open.Pop();
			openNodes[curr.Column, curr.Row] = null;
			closedNodes[curr.Column, curr.Row] = curr;
			
			next = curr;
			if (next.Column == target.X && next.Row == target.Y) {
				result = true;
				break;
			}
			
			int cx = next.Column, cy = next.Row;
			int[,] shift = new int[,] { { 1, 0 }, { 0, 1 }, { -1, 0 }, { 0, -1 } };
			
			for (h = 0; h < 4; h++) {
				// No bounds check here: the grid must have a 0xff border (or the endpoints must
				// sit inside it) or indexing throws.
				byte smellFactor = cells[cx + shift[h, 0], cy + shift[h, 1]];
				if (smellFactor != 0xff) {
					int newG = next.PathCost + lenCost + smellFactor;
					// A move is straight only if it continues along the axis the node was entered
					// on; the first move counts as straight unless startDirection says otherwise.
					bool adjMove = next.Parent == null ||
						(!((next.Parent.Row != next.Row || shift[h, 1] != 0) && (next.Parent.Column != next.Column || shift[h, 0] != 0)));
					
					// For the first step, sides 0 and 1 demand vertical leaving and sides 2 and 3
					// horizontal; other moves are charged as a turn.
					if (next.Parent == null && startDirection >= 0) {
						if (startDirection < 2 && shift[h, 1] == 0 || startDirection >= 2 && shift[h, 1] != 0)
							adjMove = false;
					}
					
					if (!adjMove)
						newG += turnCost;
					
					SearchNode nextNode = openNodes[cx + shift[h, 0], cy + shift[h, 1]];
					if (nextNode != null) {
						next.Neighbors[next.NeighborCount++] = nextNode;
						if (newG < nextNode.PathCost) {
							nextNode.Parent = next;
							nextNode.PathCost = newG;
							nextNode.TotalCost = newG + nextNode.Heuristic;
							
							open.Reposition(nextNode);
						}
					}
					else {
						// A closed node reached more cheaply is reopened in place: its better cost
						// is pushed through its recorded neighbours, depth-first via the stack,
						// rather than re-queued.
						nextNode = closedNodes[cx + shift[h, 0], cy + shift[h, 1]];
						if (nextNode != null) {
							next.Neighbors[next.NeighborCount++] = nextNode;
							if (newG < nextNode.PathCost) {
								nextNode.Parent = next;
								nextNode.PathCost = newG;
								nextNode.TotalCost = newG + nextNode.Heuristic;
								
								int count = nextNode.NeighborCount;
								SearchNode neighbour;
								for (int i = 0; i < count; i++) {
									neighbour = nextNode.Neighbors[i];
									int gtemp = lenCost;
									bool nextAdj = nextNode.Parent == null ||
										(!((nextNode.Parent.Row != nextNode.Row || nextNode.Row != neighbour.Row) && (nextNode.Parent.Column != nextNode.Column || nextNode.Column != neighbour.Column)));
									if (!nextAdj)
										gtemp += turnCost;
									
									if (nextNode.PathCost + gtemp < neighbour.PathCost) {
										// Only nodes still in the open heap need their heap
										// position fixed; closed ones only get new cost and
										// parent.
										bool needUpdate = openNodes[neighbour.Column, neighbour.Row] != null;
										neighbour.PathCost = nextNode.PathCost + gtemp;
										neighbour.TotalCost = neighbour.PathCost + neighbour.Heuristic;
										neighbour.Parent = nextNode;
										
										stack.Push(neighbour);
										if (needUpdate)
											open.Reposition(neighbour);
									}
								}
								
								while (stack.Count > 0) {
									SearchNode node = stack.Pop() as SearchNode;
									
									count = node.NeighborCount;
									for (int i = 0; i < count; i++) {
										neighbour = node.Neighbors[i];
										int gtemp = lenCost;
										bool nextAdj = node.Parent == null ||
											(!((node.Parent.Row != node.Row || node.Row != neighbour.Row) && (node.Parent.Column != node.Column || node.Column != neighbour.Column)));
										
										if (!nextAdj)
											gtemp += turnCost;
										
										if (node.PathCost + gtemp < neighbour.PathCost) {
											bool needUpdate = openNodes[neighbour.Column, neighbour.Row] != null;
											neighbour.PathCost = node.PathCost + gtemp;
											neighbour.TotalCost = neighbour.PathCost + neighbour.Heuristic;
											neighbour.Parent = node;
											
											stack.Push(neighbour);
											if (needUpdate)
												open.Reposition(neighbour);
										}
									}
								}
							}
						}
						else {
							Point np = new Point(cx + shift[h, 0], cy + shift[h, 1]);
							SearchNode neighbour = new SearchNode(np.X, np.Y);
							neighbour.Parent = next;
							neighbour.PathCost = newG;
#if MAUI
							neighbour.Heuristic = H(new IxvoTran.PointI(np.X, np.Y), new IxvoTran.PointI(target.X, target.Y));
#else
							neighbour.Heuristic = H(np, target);
#endif
							neighbour.TotalCost = neighbour.PathCost + neighbour.Heuristic;
							
							open.Push(neighbour);
							openNodes[neighbour.Column, neighbour.Row] = neighbour;
							next.Neighbors[next.NeighborCount++] = neighbour;
						}
					}
				}
			}
		}
		if (result) {
			// Total cost at the target equals path cost when the heuristic is zero there; this is
			// what the caller receives as the route length.
			request.ResultLength = next.TotalCost;
			List<Point> reverse = new List<Point>(0);
			// The list runs target to source, with the original endpoints bracketing any cells
			// MakeSpace shifted.
			reverse.Add(originalTarget);
			
			while (next != null) {
				reverse.Add(new Point(next.Column, next.Row));
				next = next.Parent;
			}
			
			reverse.Add(originalSource);
			h = 1;
			Point prev, curr, nextp;
			// Drops middle points of collinear triples, e.g. (1,2),(2,2),(3,2) keeps only (1,2)
			// and (3,2); duplicated endpoints are also removed this way.
			while (h < reverse.Count - 1) {
				prev = reverse[h - 1];
				curr = reverse[h];
				nextp = reverse[h + 1];
				
				if (prev.X == curr.X && curr.X == nextp.X)
					reverse.RemoveAt(h);
				else if (prev.Y == curr.Y && curr.Y == nextp.Y)
					reverse.RemoveAt(h);
				else
					h++;
			}
			return reverse;
		}
		return null;
	}
	
	/// <summary>
	/// Sides: 0 leaves upward, 1 downward, 2 right, 3 left; the opposite neighbour is walled so the
	/// route cannot leave through the shape.
	/// </summary>
	private static void MakeSpace(byte[,] cells, ref Point v1, int side1, ref Point v2, int side2, int cols, int rows, RoutingOptions options)
	{
		int h, v;
		bool swaped;
		// Marks the eight cells around each endpoint with the vicinity cost, clipped to the grid.
		if (!options.IgnoreAnchoring) {
			byte factor = options.NodeVicinityCost;
			for (v = -1; v <= 1; v++)
				for (h = -1; h <= 1; h++)
					if (v != 0 || h != 0) {
					int x1 = v1.X + h;
					int y1 = v1.Y + v;
					int x2 = v2.X + h;
					int y2 = v2.Y + v;
					if (x1 >= 0 && x1 < cols && y1 >= 0 && y1 < rows)
						cells[x1, y1] = factor;
					
					if (x2 >= 0 && x2 < cols && y2 >= 0 && y2 < rows)
						cells[x2, y2] = factor;
				}
		}
		
		int dx = Math.Abs(v1.X - v2.X);
		int dy = Math.Abs(v1.Y - v2.Y);
		// Endpoints are only moved out one cell when they are at least 3 cells apart on some axis;
		// closer endpoints could otherwise be pushed past each other.
		swaped = dx >= 3 || !(dy < 3);
		
		switch (side1) {
		case 0:
			if (v1.Y + 1 < rows)
				cells[v1.X, v1.Y + 1] = 0xff;
			if (v1.Y - 1 > 0 && swaped && cells[v1.X, v1.Y - 1] != 0xff) {
				cells[v1.X, v1.Y] = 0xff;
				v1.Y -= 1;
			}
			break;
		case 1:
			if (v1.Y - 1 >= 0)
				cells[v1.X, v1.Y - 1] = 0xff;
			if (v1.Y + 1 < rows && swaped && cells[v1.X, v1.Y + 1] != 0xff) {
				cells[v1.X, v1.Y] = 0xff;
				v1.Y += 1;
			}
			break;
		case 2:
			if (v1.X - 1 >= 0)
				cells[v1.X - 1, v1.Y] = 0xff;
			if (v1.X + 1 < cols && swaped && cells[v1.X + 1, v1.Y] != 0xff) {
				cells[v1.X, v1.Y] = 0xff;
				v1.X += 1;
			}
			break;
		case 3:
			if (v1.X + 1 < cols)
				cells[v1.X + 1, v1.Y] = 0xff;
			if (v1.X - 1 > 0 && swaped && cells[v1.X - 1, v1.Y] != 0xff) {
				cells[v1.X, v1.Y] = 0xff;
				v1.X -= 1;
			}
			break;
		}
		
		switch (side2) {
		case 0:
			if (v2.Y + 1 < rows)
				cells[v2.X, v2.Y + 1] = 0xff;
			if (v2.Y - 1 > 0 && swaped && cells[v2.X, v2.Y - 1] != 0xff) {
				cells[v2.X, v2.Y] = 0xff;
				v2.Y -= 1;
			}
			break;
		case 1:
			if (v2.Y - 1 >= 0)
				cells[v2.X, v2.Y - 1] = 0xff;
			if (v2.Y + 1 < rows && swaped && cells[v2.X, v2.Y + 1] != 0xff) {
				cells[v2.X, v2.Y] = 0xff;
				v2.Y += 1;
			}
			break;
		case 2:
			if (v2.X - 1 >= 0)
				cells[v2.X - 1, v2.Y] = 0xff;
			if (v2.X + 1 < cols && swaped && cells[v2.X + 1, v2.Y] != 0xff) {
				cells[v2.X, v2.Y] = 0xff;
				v2.X += 1;
			}
			break;
		case 3:
			if (v2.X + 1 < cols)
				cells[v2.X + 1, v2.Y] = 0xff;
			if (v2.X - 1 > 0 && swaped && cells[v2.X - 1, v2.Y] != 0xff) {
				cells[v2.X, v2.Y] = 0xff;
				v2.X -= 1;
			}
			break;
		}
	}
}

internal class SearchNode : IComparable
{
	internal int Column;
	internal int Row;
	internal int TotalCost;
	internal int PathCost;
	internal int Heuristic;
	internal SearchNode Parent;
	internal int NeighborCount;
	internal SearchNode[] Neighbors = new SearchNode[4];
	
	public SearchNode(int x, int y)
	{
		Column = x;
		Row = y;
		NeighborCount = 0;
		Parent = null;
		for (int i = 0; i < Neighbors.Length; i++)
			Neighbors[i] = null;
	}
	
	/// <summary>
	/// Ties on total cost break by column then row, so the heap order is deterministic for equal
	/// costs.
	/// </summary>
	public int CompareTo(object obj)
	{
		if (obj == null)
			return 1;
		if (!(obj is SearchNode))
			throw new ArgumentException(Exceptions.ObjectIsWrongType, "obj");
		SearchNode n = obj as SearchNode;
		if (ReferenceEquals(this, n))
			return 0;
		if (TotalCost > n.TotalCost)
			return 1;
		if (TotalCost < n.TotalCost)
			return -1;
		if (Column > n.Column)
			return 1;
		if (Column < n.Column)
			return -1;
		if (Row > n.Row)
			return 1;
		if (Row < n.Row)
			return -1;
		return 0;
	}
}

internal class RouteRequest
{
	public ITileGrid Grid;
	public RoutingOptions Options;
	public RectangleF Bounds;
	public PointF Anchor;
	public Point Source;
	public int StartDirection;
	public PointF Offset;
	public Point Target;
	public int TargetDirection;
	public RouteHeuristics Heuristic;
	public int ResultLength;
}

/// <summary>
/// Binary min-heap stored from index 1; slot 0 holds a placeholder so children of i are 2i and
/// 2i+1.
/// </summary>
internal class PriorityQueue<T> where T : class
{
	private List<T> items;
	private int count;
	private IComparer<T> comparer;
	private HeapOrder isGreater;
	
	public PriorityQueue(int capacity) : this(capacity, null)
	{
	}
	
	public PriorityQueue(int capacity, IComparer<T> comparer)
	{
		items = new List<T>(capacity);
		items.Add(default(T));
		count = 0;
		this.comparer = comparer;
		if (this.comparer != null) {
			isGreater = new HeapOrder(GreaterByComparer);
			return;
		}
		isGreater = new HeapOrder(GreaterByDefault);
	}
	
	public void Push(T item)
	{
		items.Add(default(T));
		items[++count] = item;
		SiftUp(count);
	}
	
	/// <summary>
	/// Caller must check Empty first; popping an empty queue reads invalid slots.
	/// </summary>
	public T Pop()
	{
		Swap(1, count);
		SiftDown(1, count - 1);
		return items[count--];
	}
	
	/// <summary>
	/// Linear search for the item; the item must already be in the heap, since IndexOf returns -1
	/// otherwise.
	/// </summary>
	public void Reposition(T item)
	{
		int index = items.IndexOf(item);
		SiftUp(index);
		SiftDown(index, count);
	}
	
	private bool GreaterByComparer(int i, int j)
	{
		return comparer.Compare(items[i], items[j]) > 0;
	}
	
	/// <summary>
	/// Without a comparer, T must implement IComparable or this throws.
	/// </summary>
	private bool GreaterByDefault(int i, int j)
	{
		return (items[i] as IComparable).CompareTo(items[j]) > 0;
	}
	
	private void Swap(int i, int j)
	{
		T temp = items[i];
		items[i] = items[j];
		items[j] = temp;
	}
	
	private void SiftUp(int index)
	{
		for (; index > 1 && isGreater(index / 2, index); index /= 2)
			Swap(index, index / 2);
	}
	
	private void SiftDown(int index, int last)
	{
		int child;
		for (; 2 * index <= last; index = child) {
			child = 2 * index;
			if (child < last && isGreater(child, child + 1))
				child++;
			if (!isGreater(index, child))
				break;
			Swap(index, child);
		}
	}
	
	public bool Empty
	{
		get { return count == 0; }
	}
	
	private delegate bool HeapOrder(int i, int j);
}
