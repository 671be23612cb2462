using System;
using System.Collections;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.LayoutManagement
{
	#region Options

	/// <summary>
	/// Provides options for the GraphLayoutManager class.
	/// </summary>
	/// <remarks>
	/// Options control how the layout manager arranges the diagram nodes.
	/// </remarks>
	[CloneableClass]
	internal class GraphLayoutOptions
	{
		/// <summary>
		/// Steps above 2 run Iterations trials each. Steps 2 and 1 run Iterations / 5 * step * node
		/// count trials instead.
		/// </summary>
		private int iterations = 3000;
		private double gridSize = 25.0;
		private Size margins = new Size(10, 10);
		private IxvoTran.Diagramming.Wpf.DiagramNode startNode;
		private IxvoTran.Diagramming.Wpf.DiagramNode endNode;
		private int randomSeed;
		private bool useLongestPath = true;
		private long timeLimit = 10000;

		/// <summary>
		/// Constructs the options with default values.
		/// </summary>
		/// <remarks>
		/// By default the Iterations property is 3000, the GridSize property is 25, and the
		/// Margins property is 10 units both horizontally and vertically.
		/// </remarks>
		public GraphLayoutOptions()
		{
		}

		/// <summary>
		/// Constructs the options with the specified values.
		/// </summary>
		/// <param name="maxIterations">Specifies the maximum number of iterations in the algorithm.
		/// <para>The value of this parameter sets the Iterations option.</para></param>
		/// <param name="gridSize">Specifies the size of the layout grid.
		/// <para>The value of this parameter sets the GridSize option.</para></param>
		/// <param name="margins">Specifies the distance between the diagram bounds and
		/// the nodes being arranged. The value of this parameter sets the Margins option.</param>
		public GraphLayoutOptions(int maxIterations, double gridSize, Size margins)
		{
			this.iterations = maxIterations;
			this.gridSize = gridSize;
			this.margins = margins;
		}

		/// <summary>
		/// Gets or sets the maximum number of algorithm iterations.
		/// </summary>
		/// <remarks>
		/// More iterations can improve the quality of the generated layout but may execute longer.
		/// </remarks>
		public int Iterations
		{
			get { return this.iterations; }
			set { this.iterations = value; }
		}

		/// <summary>
		/// Gets or sets the size of the grid the diagram is layed out on.
		/// </summary>
		public double GridSize
		{
			get { return this.gridSize; }
			set { this.gridSize = value; }
		}

		/// <summary>
		/// Gets or sets how much blank space to leave between the diagram bounds and
		/// the arranged nodes.
		/// </summary>
		/// <remarks>The default value is (10, 10).</remarks>
		public Size Margins
		{
			get { return this.margins; }
			set { this.margins = value; }
		}

		/// <summary>
		/// Gets or sets the diagram node from which layout space calculation starts.
		/// </summary>
		/// <remarks>
		/// Setting the value of this property can be usefull in diagrams with a rooted tree structure.
		/// </remarks>
		public DiagramNode StartNode
		{
			get { return this.startNode; }
			set { this.startNode = value; }
		}

		/// <summary>
		/// Gets or sets the diagram node that is the end a path with a maximum number of diagram nodes.
		/// </summary>
		/// <remarks>
		/// Setting the value of this property can be usefull in diagrams with a rooted tree structure.
		/// </remarks>
		public DiagramNode EndNode
		{
			get { return this.endNode; }
			set { this.endNode = value; }
		}

		/// <summary>
		/// Gets or sets the initial random seed used by the algorithm.
		/// </summary>
		/// <remarks>
		/// If the value is 0, the algorithm is non-deterministic, meaning that it will yield
		/// different results for the same input data each time it is called. If it is non-zero,
		/// the algorithm will give predictable results with the same random seed.
		/// </remarks>
		public int RandomSeed
		{
			get { return this.randomSeed; }
			set { this.randomSeed = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use the longest path as initial
		/// layout of the graph.
		/// </summary>
		public bool UseLongestPath
		{
			get { return this.useLongestPath; }
			set { this.useLongestPath = value; }
		}

		/// <summary>
		/// Gets or sets the time limit in miliseconds for calculating the longest path in the graph.
		/// </summary>
		public long TimeLimit
		{
			get { return this.timeLimit; }
			set { this.timeLimit = value; }
		}
	}
	#endregion

	#region LayoutManager

	/// <summary>
	/// Arranges the nodes of a diagram using a layout algorithm for generic graphs.
	/// </summary>
	[CloneableClass]
	internal class GraphLayoutManager
	{
		const int nodeFill = 0;
		Random rnd;
		Flowchart graph;
		GraphLayoutOptions options;
		ArrayList longestPath;
		int gridWidth, gridHeight;
		AdjacencyMatrix adjMatrix;
	
		/// <summary>
		/// Constructs an instance of the layout manager.
		/// </summary>
		public GraphLayoutManager()
		{
			rnd = new Random();
		}

		/// <summary>
		/// Rearranges the nodes of a Diagram using the GraphLayout algorithm.
		/// </summary>
		/// <param name="diagram">The diagram whose nodes are about to be arranged.</param>
		/// <param name="options">Configures the behavior of the layout algorithm.</param>
		public bool Arrange(Diagram diagram, GraphLayoutOptions options)
		{
			return this.Arrange(diagram, options, null);
		}

		/// <summary>
		/// Rearranges the nodes of a Diagram using the GraphLayout algorithm.
		/// </summary>
		/// <param name="diagram">The diagram whose nodes are about to be arranged.</param>
		/// <param name="options">Configures the behavior of the layout algorithm.</param>
		/// <param name="progress">Receives progress notifications; can be null.</param>
		public bool Arrange(Diagram diagram, GraphLayoutOptions options, LayoutProgressHandler progress)
		{
			graph = new Flowchart(diagram);

			this.options = options;

			adjMatrix = new AdjacencyMatrix(graph);

			// A zero seed keeps the generator from the constructor, so repeated calls continue one
			// random sequence.
			if (this.options.RandomSeed != 0)
				rnd = new Random(this.options.RandomSeed);

			if (this.options.UseLongestPath == true)
			{
				// Arranging nodes along the longest path is important because the algorithm
				// will try to respect topological order and it is very hard to do that for
				// lots of links randomly placed on the grid.

				DiagramPath path = null;
				if (this.options.StartNode != null &&
					this.options.EndNode != null)
				{
					path = Paths.LongestPath(diagram, this.options.StartNode, this.options.EndNode);
				}
				else
					path = Paths.LongestPath(diagram, this.options.TimeLimit);

				// No path was found, so this returns before any node is moved.
				if (path == null)
					return false;

				longestPath = new ArrayList();
				// Path nodes are matched to their layout wrappers by reference. A path node with
				// no wrapper is left out.
				foreach (DiagramNode node in path.Nodes)
				{
					foreach (LayoutNode n in graph.Nodes)
						if (n.Node == node)
						{
							longestPath.Add(n);
							break;
						}
				}
			}
			else
				longestPath = new ArrayList(graph.Nodes);

			if (longestPath.Count == 0)
				return false;

			LayoutNode[,] finalGrid = initialGrid();
			double finalValue = double.MaxValue;

			// The largest move distance shrinks by one each pass, down to 1. It starts above 4
			// only once gridWidth reaches 50, which takes more than 2209 nodes.
			int step = Math.Max(4, gridWidth / 10);
			int progressStep = 0;
			int progressEnd = CalculateSumStep(step);
			// The division is done on integers before the conversion, so there are about 100
			// ticks. Example: 3000 iterations and 20 nodes give 3000 + 3000 + 24000 + 12000 =
			// 42000 trials, tickStep 420 and progressEnd 101.
			double totalProgress = progressEnd / 100;
			int tickStep = 1;
			if (totalProgress > 1)
			{
				tickStep = (int)Math.Floor(totalProgress);
				progressEnd = (progressEnd / tickStep) + 1;
			}

			if (progress != null)
				progress(progressStep, progressEnd);

			while (step > 0)
			{
				// This bound must match CalculateSumStep, or the ticks will not line up with
				// progressEnd.
				for (int j = 0; j < (step > 2 ? this.options.Iterations : this.options.Iterations / 5 * step * graph.Nodes.Count); ++j)
				{
					if (progress != null)
					{
						if (progressStep % tickStep == 0)
						{
							progress(progressStep / tickStep, progressEnd);
						}
						progressStep++;
					}
					LayoutNode[,] neighbour = randomReselection(finalGrid, step, j);
					double neighbourValue = evaluateGrid(neighbour, step);
					// Only strict improvements are kept. A rejected trial has already moved the
					// shared nodes' Position values, so they are reset from finalGrid.
					if (neighbourValue < finalValue)
					{
						finalValue = neighbourValue;
						finalGrid = neighbour;
					}
					else
						adjustCoordinates(finalGrid);
				}

				--step;
			}

			scaleCoordinates(finalGrid);

			if (progress != null)
				progress(progressEnd, progressEnd);

			return true;
		}

		private int CalculateSumStep(int step)
		{
			int result = 0;
			while (step > 0)
			{
				result = result + (step > 2 ? this.options.Iterations : this.options.Iterations / 5 * step * graph.Nodes.Count);
				step--;
			}
			return result;
		}

		private LayoutNode[,] initialGrid()
		{
			int nodeCount = graph.Nodes.Count;
			// Cell (x, y) is stored at [x + 1, y + 1], so row and column 0 stay empty for the
			// lookups in evaluateGrid. Example: 10 nodes give gridWidth 6 and an 8 x 8 array.
			gridWidth = gridHeight = (int)Math.Ceiling(Math.Sqrt(nodeCount)) + 2;

			LayoutNode[,] result = new LayoutNode[gridWidth + 2, gridHeight + 2];

			LayoutNode n;

			// place nodes along longest path
			n = longestPath[0] as LayoutNode;
			n.Position = new Point(0, 0);
			result[1, 1] = n;

			// minStep is the number of path nodes per row, and xPad shifts each row right.
			// Example: a 10-node path with width 6 puts 2 nodes per row, each row starting about
			// 0.67 cells further right.
			int minStep = Math.Max(1, longestPath.Count / gridWidth + 1);
			int yInfl = 0;
			double xPad = 0;
			int xOffset = 0;

			// The last path node is skipped here and pinned to the bottom-right corner below.
			for (int idx = 0; idx < longestPath.Count - 1; ++idx)
			{
				int x = ((int)xPad + xOffset);
				int y = yInfl;

				n = longestPath[idx] as LayoutNode;
				n.Position = new Point(x, y);
				result[x + 1, y + 1] = n;

				++xOffset;
				if (xOffset == minStep)
				{
					xOffset = 0;
					xPad = xPad + (double)(gridWidth - minStep) / (double)gridHeight;
					++yInfl;
				}
			}

			// xOffset is now reused as an index into graph.Nodes. Path nodes are skipped.
			xOffset = 0;

			// place the remaining nodes in the free cells
			for (int i = 0; i < nodeCount; ++i)
			{
				int x = i % gridHeight;
				int y = i / gridHeight;
				int xx = 1 + x;
				int yy = 1 + y;

				if (result[xx, yy] != null)
					continue;

				// Contains scans the whole list, so this placement takes time quadratic in the
				// node count.
				while (xOffset < nodeCount && longestPath.Contains(graph.Nodes[xOffset]))
					++xOffset;

				if (xOffset == nodeCount)
					break;

				n = graph.Nodes[xOffset];
				n.Position = new Point(x, y);
				result[xx, yy] = n;

				if (xOffset == nodeCount - 1)
					break;

				++xOffset;
			}

			n = longestPath[longestPath.Count - 1] as LayoutNode;
			n.Position = new Point(gridWidth - 1, gridHeight - 1);
			result[gridWidth, gridHeight] = n;

			return result;
		}
		
		private LayoutNode[,] randomReselection(LayoutNode[,] grid, int step, int iter)
		{
			LayoutNode[,] result = (LayoutNode[,])grid.Clone();

			if (step > 2)
			{
				// A node moved to a cell that is visited later in this pass can be moved again.
				for (int i = 0; i < gridWidth; ++i)
					for (int j = 0; j < gridHeight; ++j)
						selectAndPlace(result, step, iter, i, j);
			}
			else
			{
				// In the last steps only the cell of the node selected
				// by the iteration index is changed.

				int idxNode = iter % graph.Nodes.Count;
				// This relies on Position matching the node's cell in finalGrid, which
				// adjustCoordinates keeps true between trials.
				Point gp = (Point)graph.Nodes[idxNode].Position;

				selectAndPlace(result, step, iter, (int)gp.X, (int)gp.Y);
			}

			return result;
		}

		/// <summary>
		/// Returns the sign of the summed offsets to all linked nodes, per axis. Example: X offsets
		/// +3 and -1 sum to +2, giving 1. Self loops add nothing.
		/// </summary>
		private Vector findBestDirection(LayoutNode node)
		{
			int right = 0;
			int down = 0;
		
			Point gp = (Point)node.Position;
			foreach (LayoutLink nl in node.OutLinks)
			{
				Point dp = (Point)nl.Destination.Position;

				right += (int)dp.X - (int)gp.X;
				down += (int)dp.Y - (int)gp.Y;
			}
		
			foreach (LayoutLink nl in node.InLinks)
			{
				Point dp = (Point)nl.Origin.Position;
		
				right += (int)dp.X - (int)gp.X;
				down += (int)dp.Y - (int)gp.Y;
			}

			if (right > 0) right = 1;
			if (right < 0) right = -1;
			if (down > 0) down = 1;
			if (down < 0) down = -1;

			return new Vector(right, down);
		}

		/// <summary>
		/// Finds a random place on the grid, up to step distance in the best direction,
		/// for the node at the specified cell.
		/// If there is any other node at that place on the grid, swaps them.
		/// The start and end nodes are never moved.
		/// </summary>
		/// <param name="selectedNodes">The grid of nodes.</param>
		/// <param name="step">The current step of the algorithm.</param>
		/// <param name="iter">The current iteration.</param>
		/// <param name="x">The column of the node.</param>
		/// <param name="y">The row of the node.</param>
		private void selectAndPlace(LayoutNode[,] selectedNodes, int step, int iter, int x, int y)
		{
			LayoutNode selectedNode = selectedNodes[1 + x, 1 + y];
			if (selectedNode == null)
				return;
 
			int minX = x;
			int minY = y;

			Vector vect = findBestDirection(selectedNode);

			// Above step 1 a node moves 0 to step cells along its direction, plus a jitter of -1,
			// 0 or +1. At step 1 it moves 0 or 1 cell without jitter.
			int nextX = step > 1 ? minX + ((int)vect.X * rnd.Next(0, step + 1)) + rnd.Next(-1, 2) : minX + ((int)vect.X * rnd.Next(0, 2));
			int nextY = step > 1 ? minY + ((int)vect.Y * rnd.Next(0, step + 1)) + rnd.Next(-1, 2) : minY + ((int)vect.Y * rnd.Next(0, 2));

			if (nextX < 0) nextX = 0;
			if (nextX >= gridWidth) nextX = gridWidth - 1;
			if (nextY < 0) nextY = 0;
			if (nextY >= gridHeight) nextY = gridHeight - 1;

			LayoutNode newNode = selectedNodes[1 + nextX, 1 + nextY];

			DiagramNode start = options.StartNode;
			DiagramNode end = options.EndNode;
			// Nodes are pinned only when these options are set. After a time-limited path search
			// the corner nodes can move.
			if (start != null)
			{
				if (selectedNode.Node == start || (newNode != null && newNode.Node == start))
					return;
			}
			if (end != null)
			{
				if (selectedNode.Node == end || (newNode != null && newNode.Node == end))
					return;
			}

			// If the target is the same cell, both writes store the same node.
			selectedNodes[1 + nextX, 1 + nextY] = selectedNode;
			selectedNodes[1 + x, 1 + y] = newNode;

			selectedNode.Position = new Point(nextX, nextY);
			if (newNode != null)
				newNode.Position = new Point(x, y);
		}

		private double evaluateGrid(LayoutNode[,] grid, int step)
		{
			adjustCoordinates(grid);

			int edgeSum = 0;
			int crossingSum = 0;

			Point o, d; 
			double w, h;

			foreach (LayoutLink link in graph.Links)
			{
				o = (Point)link.Origin.Position;
				d = (Point)link.Destination.Position;

				w = Math.Abs(o.X - d.X);
				h = Math.Abs(o.Y - d.Y);

				// loops come graded zero
				// links that differ 1 in either direction are obviously perfect
				if (w + h > 1)
				{
					// Example: a link from (0,0) to (3,1) adds 9 + 1 = 10, and a diagonal
					// neighbour at (1,1) adds 2.
					edgeSum += (int)(w * w + h * h);  // add square triangle catetes
				}
			}

			foreach (LayoutNode n in graph.Nodes)
			{
				Point p = (Point)n.Position;
				
				int x = (int)p.X;
				int y = (int)p.Y;

				double testSum = 0;

				LayoutNode m;

				// With the +1 storage offset these read the cell above and the cell to the left.
				// Each such neighbour that adjMatrix does not mark as adjacent to n adds 1.
				m = grid[x + 1, y];
				if ( m != null)
				{
					if (!adjMatrix.Matrix[n.Index, m.Index]) 
						++testSum;
				}
				m = grid[x, y + 1];
				if (m != null)
				{
					if (!adjMatrix.Matrix[n.Index, m.Index])
						++testSum;
				}

				crossingSum += (int)testSum;
			}

			return crossingSum + edgeSum;
		}

		private void adjustCoordinates(LayoutNode[,] grid)
		{
			// update positions
			for (int i = 0; i < gridWidth; ++i)
				for (int j = 0; j < gridHeight; ++j)
				{
					LayoutNode n = grid[1 + i, 1 + j];
					if (n != null)
						n.Position = new Point(i, j);
				}
		}

		private void scaleCoordinates(LayoutNode[,] grid)
		{
			for (int i = 0; i < gridWidth; ++i)
				for (int j = 0; j < gridHeight; ++j)
				{
					LayoutNode n = grid[1 + i, 1 + j];
					if (n != null)
					{
						// Centres the node in its cell. Example: margin 10, GridSize 25, column 2
						// and width 40 give 10 + 50 + 12.5 - 20 = 52.5.
						double x = options.Margins.Width + (i * options.GridSize) + (options.GridSize / 2) - (n.Node.Bounds.Width / 2);
						double y = options.Margins.Height + (j * options.GridSize) + (options.GridSize / 2) - (n.Node.Bounds.Height / 2);
						n.Node.Bounds = new Rect(x, y, n.Node.Bounds.Width, n.Node.Bounds.Height);
					}
				}
		}
	}

	#endregion
}
