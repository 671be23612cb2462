/*
 * Places the document's nodes on a square grid of cells, improves the placement with random local
 * moves, and then writes each node's final cell back to it as bounds. Arrange builds the graph and
 * adjacency matrix and seeds a first grid from a longest path or from all nodes. It then runs
 * levels from high to low: each iteration Mutate copies the grid and swaps nodes, Evaluate scores
 * the copy, and only a lower cost replaces the kept grid. Each node's tag holds its current cell
 * as a Point and is shared by every grid copy, so tags must be resynced to whichever grid is kept.
 */
using System;
using System.Collections;
using System.Windows;
using IxvoTran.Graphs;
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using Point = System.Windows.Point;

internal class GridLayoutEngine
{
	private Random random;
	private LayoutGraph2 graph;
	private GridLayoutSettings settings;
	/// <summary>
	/// Nodes laid out first along a staircase; the first entry takes cell (0, 0) and the last the
	/// opposite corner.
	/// </summary>
	private ArrayList pathNodes;
	/// <summary>
	/// Logical grid size, set by CreateInitialGrid; the array itself is two cells larger in each
	/// dimension.
	/// </summary>
	private int columns;
	private int rows;
	private IxvoTran.Layout.AdjacencyMatrix connectivity;

	public GridLayoutEngine()
	{
		random = new Random();
	}

	public bool Arrange(IDiagramDocument document, GridLayoutSettings layoutSettings)
	{
		return Arrange(document, layoutSettings, null);
	}

	public bool Arrange(IDiagramDocument document, GridLayoutSettings layoutSettings, ProgressCallback progress)
	{
		graph = new LayoutGraph2(document);
		settings = layoutSettings;
		connectivity = new IxvoTran.Layout.AdjacencyMatrix(graph);
		// A zero seed keeps the unseeded Random from the constructor.
		if (settings.RandomSeed != 0)
		{
			random = new Random(settings.RandomSeed);
		}
		NodeLayout[,] grid;
		double bestCost;
		int level, step, total;
		double ratio;
		int stride;
		if (layoutSettings.UseLongestPath)
		{
			IxvoTran.Layout.Path path = null;
			// Both ends must be set to search between them; otherwise the search is bounded by
			// TimeLimit instead.
			if (settings.StartNode != null && settings.EndNode != null)
			{
				path = IxvoTran.Layout.PathFinder.FindLongestPath(document, settings.StartNode, settings.EndNode);
			}
			else
			{
				path = IxvoTran.Layout.PathFinder.FindLongestPath(document, layoutSettings.TimeLimit);
			}
			if (path == null)
			{
				// No path means no layout, and no node has been moved yet.
				return false;
			}
			pathNodes = new ArrayList();
			foreach (LayoutNode pathNode in path.Nodes)
			{
				foreach (NodeLayout node in graph.Nodes)
				{
					if (node.Node == pathNode)
					{
						pathNodes.Add(node);
						break;
					}
				}
			}
		}
		else
		{
			pathNodes = new ArrayList(graph.Nodes);
		}
		// An empty graph returns here, before CreateInitialGrid would read pathNodes[0].
		if (graph.Nodes.Count == 0)
		{
			return true;
		}
		grid = CreateInitialGrid();
		bestCost = double.MaxValue;
		// At least four levels, more for large grids: 10 nodes give 6 columns and level 4.
		level = Math.Max(4, columns / 10);
		step = 0;
		total = CountIterations(level);
		// total / 100 is integer division, so ratio counts whole iterations per percent. With 3000
		// iterations and 10 nodes, the levels run 3000, 3000, 12000 and 6000 times, for a total of
		// 24000; stride is then 240 and the reported total is 101.
		ratio = total / 100;
		stride = 1;
		if (ratio > 1.0)
		{
			stride = (int)Math.Floor(ratio);
			total = total / stride + 1;
		}
		if (progress != null)
		{
			progress(step, total);
		}
		while (level > 0)
		{
			int iteration = 0;
			// Must match CountIterations: levels above 2 run Iterations times, lower levels
			// Iterations / 5 * level * node count times.
			while (iteration < (level > 2 ? settings.Iterations : settings.Iterations / 5 * level * graph.Nodes.Count))
			{
				if (progress != null)
				{
					if (step % stride == 0)
					{
						progress(step / stride, total);
					}
					step++;
				}
				NodeLayout[,] candidate = Mutate(grid, level, iteration);
				double cost = Evaluate(candidate, level);
				// Only a strictly lower cost is kept, so the kept grid never gets worse.
				if (cost < bestCost)
				{
					bestCost = cost;
					grid = candidate;
				}
				else
				{
					// Mutate and Evaluate rewrote the shared tags for the rejected candidate; this
					// restores them to the kept grid, which Mutate reads at low levels.
					UpdatePositions(grid);
				}
				iteration++;
			}
			level--;
		}
		ApplyBounds(grid);
		if (progress != null)
		{
			progress(total, total);
		}
		return true;
	}

	private int CountIterations(int level)
	{
		int count = 0;
		while (level > 0)
		{
			count += level > 2 ? settings.Iterations : settings.Iterations / 5 * level * graph.Nodes.Count;
			level--;
		}
		return count;
	}

	private NodeLayout[,] CreateInitialGrid()
	{
		int nodeCount = graph.Nodes.Count;
		// Two spare cells beyond the square root leave room to move. The array adds a further
		// empty border, so logical cell (x, y) lives at grid[1 + x, 1 + y].
		columns = rows = (int)Math.Ceiling(Math.Sqrt(nodeCount)) + 2;
		NodeLayout[,] grid = new NodeLayout[columns + 2, rows + 2];
		NodeLayout first = pathNodes[0] as NodeLayout;
		first.tag = new Point(0.0, 0.0);
		grid[1, 1] = first;
		// All path nodes except the last go perRow to a row, each row shifted right by (columns -
		// perRow) / rows, forming a diagonal staircase; with 10 path nodes and 6 rows, perRow is 2
		// and the shift is about 0.67.
		int perRow = Math.Max(1, pathNodes.Count / rows + 1);
		int row = 0;
		double offset = 0.0;
		int counter = 0;
		for (int index = 0; index < pathNodes.Count - 1; index++)
		{
			int x = (int)offset + counter;
			int y = row;
			NodeLayout node = pathNodes[index] as NodeLayout;
			node.tag = new Point(x, y);
			grid[1 + x, 1 + y] = node;
			counter++;
			if (counter == perRow)
			{
				counter = 0;
				offset += ((double)columns - perRow) / rows;
				row++;
			}
		}
		counter = 0;
		// Nodes outside the path fill empty cells in row order, using only the first nodeCount
		// cells.
		for (int cell = 0; cell < nodeCount; cell++)
		{
			int x = cell % rows;
			int y = cell / rows;
			if (grid[1 + x, 1 + y] != null)
			{
				continue;
			}
			while (counter < nodeCount && pathNodes.Contains(graph.Nodes[counter]))
			{
				counter++;
			}
			if (counter == nodeCount)
			{
				break;
			}
			NodeLayout node = graph.Nodes[counter];
			node.tag = new Point(x, y);
			grid[1 + x, 1 + y] = node;
			if (counter == nodeCount - 1)
			{
				break;
			}
			counter++;
		}
		// The last path node goes to the far corner, opposite the first at (0, 0).
		NodeLayout last = pathNodes[pathNodes.Count - 1] as NodeLayout;
		last.tag = new Point(columns - 1, rows - 1);
		grid[1 + columns - 1, 1 + rows - 1] = last;
		return grid;
	}

	private NodeLayout[,] Mutate(NodeLayout[,] grid, int level, int iteration)
	{
		// Array.Clone is shallow, so both grids share the same NodeLayout objects and therefore
		// the same tags.
		NodeLayout[,] result = (NodeLayout[,])grid.Clone();
		if (level > 2)
		{
			// Coarse levels try a move for every cell, so a node swapped forward can move again in
			// the same sweep.
			for (int x = 0; x < columns; x++)
			{
				for (int y = 0; y < rows; y++)
				{
					MoveNode(result, level, iteration, x, y);
				}
			}
		}
		else
		{
			// Fine levels move one node, chosen round-robin by iteration; its tag must match this
			// grid.
			int index = iteration % graph.Nodes.Count;
			Point position = (Point)graph.Nodes[index].tag;
			MoveNode(result, level, iteration, (int)position.X, (int)position.Y);
		}
		return result;
	}

	private Vector GetPullDirection(NodeLayout node)
	{
		int dx = 0;
		int dy = 0;
		Point position = (Point)node.tag;
		foreach (AnnealingLink link in node.OutLinks)
		{
			Point target = (Point)link.Destination.tag;
			dx += (int)target.X - (int)position.X;
			dy += (int)target.Y - (int)position.Y;
		}
		foreach (AnnealingLink link in node.InLinks)
		{
			Point source = (Point)link.Origin.tag;
			dx += (int)source.X - (int)position.X;
			dy += (int)source.Y - (int)position.Y;
		}
		// Only the sign is kept, giving one step toward the neighbours' summed offset: offsets (3,
		// -1) and (-1, -1) sum to (2, -2) and give (1, -1).
		if (dx > 0)
		{
			dx = 1;
		}
		if (dx < 0)
		{
			dx = -1;
		}
		if (dy > 0)
		{
			dy = 1;
		}
		if (dy < 0)
		{
			dy = -1;
		}
		return new Vector(dx, dy);
	}

	private void MoveNode(NodeLayout[,] grid, int level, int iteration, int column, int row)
	{
		NodeLayout node = grid[1 + column, 1 + row];
		if (node == null)
		{
			return;
		}
		int x = column;
		int y = row;
		Vector direction = GetPullDirection(node);
		// Above level 1 the jump is up to level steps along the pull plus a jitter of -1 to 1,
		// since Random.Next's upper bound is exclusive; at level 1 the jump is zero or one step
		// with no jitter.
		int newX = level > 1 ? x + (int)direction.X * random.Next(0, level + 1) + random.Next(-1, 2) : x + (int)direction.X * random.Next(0, 2);
		int newY = level > 1 ? y + (int)direction.Y * random.Next(0, level + 1) + random.Next(-1, 2) : y + (int)direction.Y * random.Next(0, 2);
		if (newX < 0)
		{
			newX = 0;
		}
		if (newX >= columns)
		{
			newX = columns - 1;
		}
		if (newY < 0)
		{
			newY = 0;
		}
		if (newY >= rows)
		{
			newY = rows - 1;
		}
		NodeLayout other = grid[1 + newX, 1 + newY];
		LayoutNode start = settings.StartNode;
		LayoutNode end = settings.EndNode;
		// The start and end nodes never move, and nothing is swapped into their cells.
		if (start != null)
		{
			if (node.Node == start || other != null && other.Node == start)
			{
				return;
			}
		}
		if (end != null)
		{
			if (node.Node == end || other != null && other.Node == end)
			{
				return;
			}
		}
		// Swaps with the occupant, which may be null; if the target is the node's own cell, other
		// is the node itself and the two writes leave it in place.
		grid[1 + newX, 1 + newY] = node;
		grid[1 + column, 1 + row] = other;
		node.tag = new Point(newX, newY);
		if (other != null)
		{
			other.tag = new Point(column, row);
		}
	}

	private double Evaluate(NodeLayout[,] grid, int level)
	{
		// Tags are rebuilt from this grid so the checks below read this grid's positions.
		UpdatePositions(grid);
		double cost = 0.0;
		foreach (AnnealingLink link in graph.Links)
		{
			Point origin = (Point)link.Origin.tag;
			Point destination = (Point)link.Destination.tag;
			double dx = Math.Abs(origin.X - destination.X);
			double dy = Math.Abs(origin.Y - destination.Y);
			// A link between orthogonal neighbours costs nothing; longer links cost the squared
			// distance, so a diagonal neighbour costs 2 and a link from (0, 0) to (2, 1) costs 5.
			if (dx + dy > 1.0)
			{
				cost += dx * dx + dy * dy;
			}
		}
		foreach (NodeLayout node in graph.Nodes)
		{
			Point position = (Point)node.tag;
			int x = (int)position.X;
			int y = (int)position.Y;
			double penalty = 0.0;
			// Because of the one-cell offset, grid[x + 1, y] is the cell above and grid[x, y + 1]
			// is the cell to the left. Each adjacent pair is therefore checked once, and the
			// border keeps row 0 and column 0 in range. Each neighbour without a link adds 1.
			NodeLayout neighbor = grid[x + 1, y];
			if (neighbor != null && !connectivity.Edge[node.Index, neighbor.Index])
			{
				penalty++;
			}
			neighbor = grid[x, y + 1];
			if (neighbor != null && !connectivity.Edge[node.Index, neighbor.Index])
			{
				penalty++;
			}
			cost += penalty;
		}
		return cost;
	}

	private void UpdatePositions(NodeLayout[,] grid)
	{
		for (int x = 0; x < columns; x++)
		{
			for (int y = 0; y < rows; y++)
			{
				NodeLayout node = grid[1 + x, 1 + y];
				if (node != null)
				{
					node.tag = new Point(x, y);
				}
			}
		}
	}

	private void ApplyBounds(NodeLayout[,] grid)
	{
		for (int x = 0; x < columns; x++)
		{
			for (int y = 0; y < rows; y++)
			{
				NodeLayout node = grid[1 + x, 1 + y];
				if (node != null)
				{
					// Centres the node in its cell at its current size: margin 10, GridSize 25,
					// column 2 and width 20 give a left edge of 10 + 50 + 12.5 - 10 = 62.5.
					node.Node.Bounds = new Rect(settings.Margins.Width + x * settings.GridSize + settings.GridSize / 2.0 - node.Node.Bounds.Width / 2.0, settings.Margins.Height + y * settings.GridSize + settings.GridSize / 2.0 - node.Node.Bounds.Height / 2.0, node.Node.Bounds.Width, node.Node.Bounds.Height);
				}
			}
		}
	}
}
