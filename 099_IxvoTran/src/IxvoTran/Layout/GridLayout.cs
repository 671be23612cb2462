namespace IxvoTran.Layout
{
	using System;
	using System.Collections.Generic;
	using Windows.Foundation;
	using Windows.UI.Xaml.Media;

	/// <summary>
	/// Encapsulats various parameters for grid layout.
	/// </summary>
	[Access(AccessType.Public)]
	class GridLayoutInfo
	{
		int iterations;   // number of algorithm iterations
		double cellSize;   // grid cell size
		Size origin;   // top left offset
		INode begin;   // link start node
		INode end;   // link end node
		int randomSeed;   // random seed
		long timeout;   // path finding timeout
		bool minimizeStraightLinks = true;   // whether to minimize straight links length

		/// <summary>
		/// Initializes a new instance of the GridLayoutInfo class.
		/// </summary>
		public GridLayoutInfo()
		{
			// Defaults are 3000 iterations, 25-unit cells and a 10-unit top-left margin.
			this.iterations = 3000;
			this.cellSize = 25;
			this.origin = new Size(10, 10);
			this.timeout = 10000;
		}

		/// <summary>
		/// Initializes a new instance of the GridLayoutInfo class.
		/// </summary>
		public GridLayoutInfo(int iterations, double cell, Size origin)
		{
			this.iterations = iterations;
			this.cellSize = cell;
			this.origin = origin;
			this.timeout = 10000;
		}

		/// <summary>
		/// Gets or sets the number of algorithm iterations.
		/// </summary>
		public int Iterations
		{
			get { return iterations; }
			set { iterations = value; }
		}

		/// <summary>
		/// Gets or sets the grid cell size.
		/// </summary>
		public double CellSize
		{
			get { return cellSize; }
			set { cellSize = value; }
		}

		/// <summary>
		/// Gets or sets the top left offset.
		/// </summary>
		public Size Origin
		{
			get { return origin; }
			set { origin = value; }
		}

		/// <summary>
		/// Gets or sets the link start node.
		/// </summary>
		public INode Start
		{
			get { return begin; }
			set { begin = value; }
		}

		/// <summary>
		/// Gets or sets the link end node.
		/// </summary>
		public INode End
		{
			get { return end; }
			set { end = value; }
		}

		/// <summary>
		/// Gets or sets the random seed.
		/// </summary>
		public int RandomSeed
		{
			get { return randomSeed; }
			set { randomSeed = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to minimize straight links length.
		/// </summary>
		public bool MinimizeStraightLinks
		{
			get { return minimizeStraightLinks; }
			set { minimizeStraightLinks = value; }
		}

		/// <summary>
		/// Gets or sets the timeout for finding a link path in milliseconds. Default 10000ms.
		/// </summary>
		public long Timeout
		{
			get { return timeout; }
			set { timeout = value; }
		}
	}

	/// <summary>
	/// Grid layout that maps nodes to grid cells within specified bounds.
	/// </summary>
	[Access(AccessType.Public)]
	class GridLayout
	{
		private const int defaultMovementDist = 0;
		Random rnd;   // generates random numbers for node movement
		Graph graph;   // algorithm graph
		GridLayoutInfo layoutInfo;   // layout configuration
		List<GraphNode> path;   // node path
		int gridSize;   // size of virtual grid
		int gridSizeY;   // size of virtual y grid
		AdjacencyMatrix matrix;   // matrix of adjacency of graph nodes

		/// <summary>
		/// Initializes a new instance of the GridLayout class.
		/// </summary>
		public GridLayout()
		{
			rnd = new Random();
		}

		/// <summary>
		/// Lays out the specified graph.
		/// </summary>
		public bool Layout(IGraph graph, GridLayoutInfo layoutInfo)
		{
			return Layout(graph, layoutInfo, null);
		}

		/// <summary>
		/// Lays out the specified graph.
		/// </summary>
		public bool Layout(IGraph graph, GridLayoutInfo layoutInfo, LayoutProgress progress)
		{
			this.graph = new Graph(graph);
			this.layoutInfo = layoutInfo;

			matrix = new AdjacencyMatrix(this.graph);
			if (layoutInfo.RandomSeed != 0)
				rnd = new Random(layoutInfo.RandomSeed);

			bool minimizeStraightLinks = layoutInfo.MinimizeStraightLinks;

			if (minimizeStraightLinks)
			{
				// calculate longest path
				Path path = null;
				// With both Start and End set, the path runs between them; otherwise the longest
				// path is used, bounded by Timeout. No path means layout fails.
				if (layoutInfo.Start != null && layoutInfo.End != null)
					path = PathFinder.FindPathBetween(graph, layoutInfo.Start, layoutInfo.End);
				else
					path = PathFinder.FindLongestPath(graph, layoutInfo.Timeout);

				if (path == null)
					return false;
				else
				{
					this.path = new List<GraphNode>();
					foreach (INode n in path.Nodes)
						foreach (GraphNode gn in this.graph.Nodes)
							if (gn.Node == n)
							{
								this.path.Add(gn);
								break;
							}
				}
			}
			else
				this.path = new List<GraphNode>(this.graph.Nodes);

			if (this.path.Count == 0)
				return false;

			GraphNode[,] minGrid = CreateInitialGrid();
			double minEnergy = double.MaxValue;

			// Moves start with a span of at least 4 cells and shrink by one each pass down to 1.
			// For example, gridSize 50 gives a starting width of 5.
			int width = Math.Max(4, gridSize / 10);

			int iteration = 0;
			int graphSize = GetIterationsSum(width);
			// Integer division happens before the conversion to double, so stepsPerProgress is
			// always whole.
			double stepsPerProgress = graphSize / 100;
			int actualProgress = 1;

			if (stepsPerProgress > 1)
			{
				// Reports progress only every actualProgress steps, so that about 100 callbacks
				// are made; graphSize is rescaled to match.
				actualProgress = (int)Math.Floor(stepsPerProgress);
				graphSize = graphSize / actualProgress + 1;
			}

			if (progress != null)
				progress(iteration, graphSize);

			while (width > 0)
			{
				// Wide passes run a fixed iteration count. Passes with width 2 or less scale with
				// width times node count, and must match GetIterationsSum.
				for (int i = 0; i < (width > 2 ? layoutInfo.Iterations : (layoutInfo.Iterations / 5) * width * this.graph.Nodes.Count); i++)
				{
					if (progress != null)
					{
						if (iteration % actualProgress == 0)
							progress(iteration / actualProgress, graphSize);

						iteration++;
					}

					GraphNode[,] grid = MoveNodes(minGrid, width, i);

					double energy = GetEnergy(grid, width);

					// Keeps a move only when the energy drops. Otherwise Data is restored from the
					// best grid, because MoveNodes changed node.Data in place.
					if (energy < minEnergy)
					{
						minEnergy = energy;
						minGrid = grid;
					}
					else
						Rearrange(minGrid);
				}

				width--;
			}

			RepositionNodes(minGrid);

			if (progress != null)
				progress(graphSize, graphSize);

			return true;
		}

		/// <summary>
		/// Calculate all iterations for the width
		/// </summary>
		/// <param name="width">current width</param>
		/// <returns>all iterations for the width</returns>
		private int GetIterationsSum(int width)
		{
			int result = 0;

			while (width > 0)
			{
				result += (width > 2 ? layoutInfo.Iterations : (layoutInfo.Iterations / 5) * width * this.graph.Nodes.Count);
				width--;
			}

			return result;
		}

		/// <summary>
		/// Creates the initial grid layout.
		/// </summary>
		GraphNode[,] CreateInitialGrid()
		{
			int nodeCount = graph.Nodes.Count;

			// Compute grid size
			gridSizeY = gridSize = (int)Math.Ceiling(Math.Sqrt(nodeCount)) + 2;

			// The extra 2 cells in each direction form a border, so all stored cells sit at
			// index+1 and the neighbour lookups in GetEnergy stay in bounds.
			GraphNode[,] grid = new GraphNode[gridSize + 2, gridSizeY + 2];

			// Position nodes in grid

			// locate the starting point
			GraphNode startNode = path[0];
			startNode.Data = new Point(0, 0);
			grid[1, 1] = startNode;

			// Path nodes are packed rowCapacity to a row. Each new row is shifted right by
			// (gridSize-rowCapacity)/gridSizeY, so the path runs diagonally.
			int rowCapacity = Math.Max(1, path.Count / (gridSizeY) + 1);

			int currGridLine = 0;
			double currOffset = 0.0;
			int numPathNodesInRow = 0;

			// locate the path
			for (int i = 0; i < path.Count - 1; i++)
			{
				int x = ((int)currOffset + numPathNodesInRow);
				int y = currGridLine;
				GraphNode node = path[i];
				node.Data = new Point(x, y);
				grid[1 + x, 1 + y] = node;

				numPathNodesInRow++;
				if (numPathNodesInRow == rowCapacity)
				{
					numPathNodesInRow = 0;
					currOffset += (double)(gridSize - rowCapacity) / gridSizeY;
					currGridLine++;
				}
			}

			// position the off-path nodes
			int currNodeIndex = 0;
			for (int i = 0; i < nodeCount; i++)
			{
				int x = i % gridSizeY;
				int y = i / gridSizeY;
				// Fills cells row-major and skips cells the path already holds.
				if (grid[1 + x, 1 + y] != null)
					continue;

				while (currNodeIndex < nodeCount && path.Contains(this.graph.Nodes[currNodeIndex]))
					currNodeIndex++;

				if (currNodeIndex == nodeCount)
					break;   // all nodes are positioned

				GraphNode node = this.graph.Nodes[currNodeIndex];
				node.Data = new Point(x, y);
				grid[1 + x, 1 + y] = node;

				if (currNodeIndex == nodeCount - 1)
					break;   // we've reached the last node -> leave

				currNodeIndex++;
			}

			// The end node is pinned to the bottom-right cell and may overwrite whatever was
			// placed there.
			GraphNode endNode = path[path.Count - 1];
			endNode.Data = new Point(gridSize - 1, gridSizeY - 1);
			grid[1 + gridSize - 1, 1 + gridSizeY - 1] = endNode;

			return grid;
		}

		/// <summary>
		/// Creates a copy of the grid and moves nodes in it.
		/// </summary>
		private GraphNode[,] MoveNodes(GraphNode[,] grid, int width, int iteration)
		{
			// A shallow clone: the array is copied, but the nodes and their Data are shared with
			// the original grid.
			GraphNode[,] result = (GraphNode[,])grid.Clone();

			if (width <= 2)
			{
				// At small widths only one node moves per iteration, taking nodes in turn.
				int index = iteration % this.graph.Nodes.Count;
				Point pt = (Point)this.graph.Nodes[index].Data;
				Move(result, width, iteration, (int)pt.X, (int)pt.Y);
			}
			else
			{
				for (int i = 0; i < gridSize; i++)
					for (int j = 0; j < gridSizeY; j++)
						Move(result, width, iteration, i, j);
			}

			return result;
		}

		/// <summary>
		/// Moves a node at a random direction.
		/// </summary>
		private void Move(GraphNode[,] grid, int distX, int i, int x, int y)
		{
			GraphNode node = grid[1 + x, 1 + y];
			if (node == null)
				return;

			double xDir, yDir;
			CalcMovementDir(node, out xDir, out yDir);

			// Steps up to distX cells toward the node's neighbours plus a jitter of -1..1. At
			// distX of 1 or less the step is 0 or 1 with no jitter.
			int newX = distX > 1 ? x + (int)xDir * rnd.Next(0, distX + 1) + rnd.Next(-1, 2) : x + (int)xDir * rnd.Next(0, 2);
			int newY = distX > 1 ? y + (int)yDir * rnd.Next(0, distX + 1) + rnd.Next(-1, 2) : y + (int)yDir * rnd.Next(0, 2);

			if (newX < 0)
				newX = 0;
			if (newX >= gridSize)
				newX = gridSize - 1;
			if (newY < 0)
				newY = 0;
			if (newY >= gridSizeY)
				newY = gridSizeY - 1;

			GraphNode other = grid[1 + newX, 1 + newY];

			INode start = layoutInfo.Start;
			INode end = layoutInfo.End;

			// The Start and End nodes never move, and no other node may swap into their cells.
			if (start != null)
			{
				if (node.Node == start || (other != null && other.Node == start))
					return;
			}

			if (end != null)
			{
				if (node.Node == end || (other != null && other.Node == end))
					return;
			}

			grid[1 + newX, 1 + newY] = node;
			grid[1 + x, 1 + y] = other;

			node.Data = new Point(newX, newY);
			if (other != null)
				other.Data = new Point(x, y);
		}

		/// <summary>
		/// Returns the sign (-1, 0 or 1) on each axis of the summed offsets to all linked nodes,
		/// which is the direction that pulls toward them.
		/// </summary>
		void CalcMovementDir(GraphNode node, out double xDir, out double yDir)
		{
			int x = 0;
			int y = 0;
			Point nodePt = (Point)node.Data;

			foreach (GraphLink l in node.Incoming)
			{
				Point pt = (Point)l.From.Data;
				x += (int)pt.X - (int)nodePt.X;
				y += (int)pt.Y - (int)nodePt.Y;
			}

			foreach (GraphLink l in node.Outgoing)
			{
				Point pt = (Point)l.To.Data;
				x += (int)pt.X - (int)nodePt.X;
				y += (int)pt.Y - (int)nodePt.Y;
			}

			if (x > 0)
				x = 1;
			if (x < 0)
				x = -1;

			if (y > 0)
				y = 1;
			if (y < 0)
				y = -1;

			xDir = x;
			yDir = y;
		}

		/// <summary>
		/// Calculates layout energy.
		/// </summary>
		private double GetEnergy(GraphNode[,] grid, int width)
		{
			// v_grid is the same array, not a copy, so Rearrange resets every node's Data to match
			// this grid.
			GraphNode[,] v_grid = grid;
			Rearrange(v_grid);

			double result = 0;

			// measure the length of all links
			foreach (GraphLink l in graph.Links)
			{
				Point destPt = (Point)l.To.Data;
				Point origPt = (Point)l.From.Data;
				double xDiff = Math.Abs(destPt.X - origPt.X);
				double yDiff = Math.Abs(destPt.Y - origPt.Y);

				// Links between equal or orthogonally adjacent cells cost nothing; longer ones add
				// their squared distance. For example, a (2,1) offset costs 5.
				if (xDiff + yDiff <= 1)
					continue;

				result += xDiff * xDiff + yDiff * yDiff;
			}

			// measure node dispersion
			foreach (GraphNode n in this.graph.Nodes)
			{
				Point p = (Point)n.Data;
				int x = (int)p.X;
				int y = (int)p.Y;

				double adjacentNodes = 0;
				// These indices are raw, without the +1 border offset used elsewhere, so they
				// check neighbours one cell to the upper-left of the stored position.
				GraphNode node = grid[x + 1, y];
				if (node != null && !matrix.matrix[n.Index, node.Index])
					adjacentNodes++;

				node = grid[x, y + 1];
				if (node != null && !matrix.matrix[n.Index, node.Index])
					adjacentNodes++;

				result += adjacentNodes;
			}

			return result;
		}

		/// <summary>
		/// Sets each node to the position mapped in the grid.
		/// </summary>
		private void Rearrange(GraphNode[,] grid)
		{
			for (int i = 0; i < gridSize; i++)
				for (int j = 0; j < gridSizeY; j++)
				{
					GraphNode node = grid[1 + i, 1 + j];
					if (node != null)
						node.Data = new Point(i, j);
				}
		}

		void RepositionNodes(GraphNode[,] grid)
		{
			for (int i = 0; i < gridSize; i++)
				for (int j = 0; j < gridSizeY; j++)
				{
					GraphNode node = grid[1 + i, 1 + j];
					if (node == null)
						continue;

					// Centres each node in its cell. For example, cell i=2 with size 25 and origin
					// 10 gives a centre x of 10+50+12.5 = 72.5.
					node.Node.Bounds = new Rect(
						layoutInfo.Origin.Width + i * layoutInfo.CellSize + layoutInfo.CellSize / 2 - node.Node.Bounds.Width / 2,
						layoutInfo.Origin.Height + j * layoutInfo.CellSize + layoutInfo.CellSize / 2 - node.Node.Bounds.Height / 2,
						node.Node.Bounds.Width,
						node.Node.Bounds.Height);
				}
		}
	}
}
