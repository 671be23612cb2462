/*
 * Places diagram nodes on a square grid by randomized local search, with OptimizerSettings holding
 * the options. GridLayout2 first builds a starting grid. For move radii that shrink to 1, it
 * proposes grids that move nodes toward their linked neighbours and keeps a proposal only if its
 * cost beats the best so far. At the end it turns cells into node bounds. Each NodeBox's Tag holds
 * its grid Point, and that Point must match the box's cell in the layout array.
 */
using System;
using System.Collections;
using Microsoft.Maui.Graphics;

class OptimizerSettings
{
	int m_iterations;
	double m_spacing;
	Size m_cellSize;
	ITreeMapNode m_startNode;
	ITreeMapNode m_endNode;
	int m_seed;
	long m_timeLimit;
	bool m_restrictToPath = true;

	public OptimizerSettings()
	{
		m_iterations = 3000;
		m_spacing = 25;
		m_cellSize = new Size(10, 10);
		m_timeLimit = 10000;
	}

	public OptimizerSettings(int iterations, double spacing, Size cellSize)
	{
		m_iterations = iterations;
		m_spacing = spacing;
		m_cellSize = cellSize;
		m_timeLimit = 10000;
	}

	public int MaxIterations
	{
		get { return m_iterations; }
		set { m_iterations = value; }
	}

	public double Spacing
	{
		get { return m_spacing; }
		set { m_spacing = value; }
	}

	public Size CellSize
	{
		get { return m_cellSize; }
		set { m_cellSize = value; }
	}

	public ITreeMapNode StartNode
	{
		get { return m_startNode; }
		set { m_startNode = value; }
	}

	public ITreeMapNode EndNode
	{
		get { return m_endNode; }
		set { m_endNode = value; }
	}

	public int Seed
	{
		get { return m_seed; }
		set { m_seed = value; }
	}

	public bool RestrictToPath
	{
		get { return m_restrictToPath; }
		set { m_restrictToPath = value; }
	}

	public long TimeLimit
	{
		get { return m_timeLimit; }
		set { m_timeLimit = value; }
	}
}

class GridLayout2
{
	const int max_tries = 0;

	Random random;
	GraphLayoutBuilder m_graph;
	OptimizerSettings m_parameters;
	ArrayList nodes;
	int cols;
	int rows;
	AdjacencyMatrix _calc;
	public GridLayout2()
	{
		random = new Random();
	}

	public bool Run(IDiagramModel graph, OptimizerSettings parameters)
	{
		return this.RunWithProgress(graph, parameters, null);
	}

	public bool RunWithProgress(IDiagramModel graph, OptimizerSettings parameters, ProgressCallback progress)
	{
		m_graph = new GraphLayoutBuilder(graph);
		m_parameters = parameters;
		_calc = new AdjacencyMatrix(m_graph);

		// Seed 0 keeps the Random from the constructor; any other value makes runs repeatable.
		if (m_parameters.Seed != 0)
			random = new Random(m_parameters.Seed);

		int part_size;
		int iters;
		int step;

		// The search starts from a path. When StartNode and EndNode are both set, it uses the
		// longest path between them; otherwise it uses a cycle found within TimeLimit. If no path
		// is found, the run fails.
		if (parameters.RestrictToPath)
		{
			Cycle path = null;
			if (m_parameters.StartNode != null && m_parameters.EndNode != null)
				path = PathFinder.FindLongestPath(graph, m_parameters.StartNode, m_parameters.EndNode);
			else
				path = PathFinder.FindCycleWithinTime(graph, parameters.TimeLimit);
			if (path == null) return false;

			nodes = new ArrayList();
			foreach (ITreeMapNode pathNode in path.Nodes)
			{
				foreach (NodeBox box in m_graph.Boxes)
				{
					if (box.Node == pathNode)
					{
						nodes.Add(box);
						break;
					}
				}
			}
		}
		else
		{
			nodes = new ArrayList(m_graph.Boxes);
		}

		if (nodes.Count == 0)
			return false;

		// Get initial configuration.
		NodeBox[,] best = CreateLayout();

		double best_result = double.MaxValue;
		// The move radius starts at cols/10, but never below 4, and counts down to 1.
		part_size = Math.Max(4, cols / 10);
		step = 0;
		iters = CalculateIteractions(part_size);
		// Progress is thinned to about 100 reports. With defaults, 10 boxes and radius 4, iters is
		// 3000+3000+12000+6000 = 24000, so progressStep is 240 and iters becomes 101.
		double progressVal = iters / 100;
		int progressStep = 1;
		if (progressVal > 1)
		{
			progressStep = (int)Math.Floor(progressVal);
			iters = iters / progressStep + 1;
		}

		if (progress != null) 
			progress(step, iters);

		for (; part_size > 0; part_size--)
		{
			// Radii above 2 run MaxIterations proposals. Radii 2 and 1 run MaxIterations/5 *
			// radius * box count, e.g. 3000/5*2*10 = 12000.
			for (int k = 0; k < (part_size > 2 ? parameters.MaxIterations : parameters.MaxIterations / 5 * part_size * m_graph.Boxes.Count); k++)
			{
				if (progress != null)
				{
					if (step % progressStep == 0)
						progress(step / progressStep, iters);
					step++;
				}

				NodeBox[,] new_layout = Neighbor(best, part_size, k);
				double result_for_new = Energy_Of_RR2(new_layout, part_size);

				// The first candidate always beats double.MaxValue. Neighbor and Energy_Of_RR2
				// rewrite Tags on boxes that best shares, so a rejected candidate needs
				// InitPositions to restore best's positions.
				if (result_for_new < best_result)
				{
					best_result = result_for_new;
					best = new_layout;
				}
				else
					InitPositions(best);
			}
		}

		// set final layout
		SetFinalPositions(best);
		if (progress != null)
 		   progress(iters, iters);
		return true;
	}

	private int CalculateIteractions(int part_size)
	{
		int test = 0;
		for (; part_size>0; part_size--)
			test += part_size > 2 ? m_parameters.MaxIterations : m_parameters.MaxIterations / 5 * part_size * m_graph.Boxes.Count;
		return test;
	}

	NodeBox[,] CreateLayout()
	{
		int count = m_graph.Boxes.Count;

		// The grid side is ceil(sqrt(box count)) + 2, so 10 boxes give 6. The array is two larger
		// still, so cell (i, j) lives at [1+i, 1+j] and the neighbour lookups in Energy_Of_RR2
		// stay in range.
		cols = rows = (int) Math.Ceiling(Math.Sqrt(count)) + 2;
		NodeBox[,] temp = new NodeBox[cols + 2, rows + 2];

		NodeBox root = nodes[0] as NodeBox;
		root.Tag = new Point(0, 0);
		temp[1 + 0, 1 + 0] = root;

		// Path nodes except the last run down the grid as a staircase. Each row holds cnp nodes
		// and is shifted right by (cols - cnp) / rows. With 5 path nodes and 6 rows, cnp is 1 and
		// the nodes land at (0,0), (0,1), (1,2), (2,3).
		int cnp = Math.Max(1, nodes.Count / rows + 1);
		int p = 0;
		double shift = 0;
		int k = 0;
		for (int i = 0; i < nodes.Count-1; i++)
		{
			int nx = (int)shift + k;
			int ny = p;

			NodeBox item = nodes[i] as NodeBox;
			item.Tag = new Point(nx, ny);
			temp[1 + nx, 1 + ny] = item;

			k++;
			if (k == cnp)
			{
				k = 0;
				shift += (double)(cols - cnp) / rows;
				p++;
			}
		}

		k = 0;
		// Boxes not on the path fill the empty cells, with x varying fastest. k skips boxes
		// already in nodes, and the loop stops once the box list is used up.
		for (int j = 0; j < count; j++)
		{
			int nx = j % rows;
			int ny = j / rows;

			if (temp[1 + nx, 1 + ny] != null)
				continue;

			while (k<count && nodes.Contains(m_graph.Boxes[k]))
				k++;

			if (k == count)
				break;

			NodeBox box = m_graph.Boxes[k];
			box.Tag = new Point(nx, ny);
			temp[1 + nx, 1 + ny] = box;

			if (k == count-1)
				break;
			
			k++;
		}

		NodeBox last = nodes[nodes.Count - 1] as NodeBox;
		last.Tag = new Point(cols - 1, rows - 1);
		temp[1 + cols - 1, 1 + rows - 1] = last;

		return temp;
	}

	NodeBox[,] Neighbor(NodeBox[,] layout, int temperature, int k)
	{
		// Clone copies only the cell references, so the boxes and their Tags are shared with the
		// source layout.
		NodeBox[,] temp = (NodeBox[,])layout.Clone();
		// Above radius 2, every cell tries a move. Otherwise one box, picked round-robin by k,
		// tries a move from its Tag position.
		if (temperature > 2)
		{
			for (int i = 0; i < cols; i++)
			{
				for (int j = 0; j < rows; j++)
					MakeNeighbor(temp, temperature, k, i, j);
			}
		}
		else
		{
			int index = k % m_graph.Boxes.Count;
			Point pos = (Point)m_graph.Boxes[index].Tag;
			MakeNeighbor(temp, temperature, k, (int)pos.X, (int)pos.Y);
		}
		return temp;
	}

	// Computes the direction in which the node's links pull it.
	private Size GetNodeSize(NodeBox node)
	{
		int dx = 0;
		int dy = 0;
		Point pos = (Point)node.Tag;

		foreach (BoxEdge link in node.Outgoing)
		{
			Point linkPos = (Point)link.Target.Tag;
			dx += (int)linkPos.X - (int)pos.X;
            dy += (int)linkPos.Y - (int)pos.Y;
		}

		foreach (BoxEdge link in node.Incoming)
		{
			Point linkPos = (Point)link.Source.Tag;
			dx += (int)linkPos.X - (int)pos.X;
            dy += (int)linkPos.Y - (int)pos.Y;
		}

		// Each component is cut to its sign: offsets (+3,0) and (-1,2) sum to (2,2), which gives
		// (1,1).
		if (dx > 0)
			dx = 1;
		if (dx < 0)
			dx = -1;

		if (dy > 0)
			dy = 1;
		if (dy < 0)
			dy = -1;

        return new Size(dx, dy);
	}

	void MakeNeighbor(NodeBox[,] temp, int temperature, int N, int uu, int vv)
	{
		NodeBox item = temp[1 + uu, 1 + vv];
		if (item == null)
			return;
		
		Size size = GetNodeSize(item);

		int x = uu;
		int y = vv;
		// Above radius 1, the target is the pull direction times 0..radius plus a random jitter of
		// -1..1. At radius 1 it is the pull direction times 0 or 1, with no jitter. The target is
		// then clamped into the grid.
		int ux = temperature > 1 ? x + (int)size.Width * random.Next(0, temperature + 1) + random.Next(-1, 2) : x + (int)size.Width * random.Next(0, 2);
		int vy = temperature > 1 ? y + (int)size.Height * random.Next(0, temperature + 1) + random.Next(-1, 2) : y + (int)size.Height * random.Next(0, 2);

		if (ux < 0)
			ux = 0;
		if (ux >= cols)
			ux = cols - 1;
		if (vy < 0)
			vy = 0;
		if (vy >= rows) 
			vy = rows - 1;

		NodeBox other = temp[1 + ux, 1 + vy];

		ITreeMapNode startNode = m_parameters.StartNode;
		ITreeMapNode endNode = m_parameters.EndNode;

		// StartNode and EndNode are never moved, and no swap displaces them.
		if (startNode != null)
		{
			if (item.Node == startNode || (other != null && other.Node == startNode))
				return;
		}

		if (endNode != null)
		{
			if (item.Node == endNode || (other != null && other.Node == endNode))
				return;
		}

		temp[1 + ux, 1 + vy] = item;
		temp[1 + uu, 1 + vv] = other;

		item.Tag = new Point(ux, vy);

		if (other != null)
			other.Tag = new Point(uu, vv);
	}

	private double Energy_Of_RR2(NodeBox[,] layout, int N)
	{
		InitPositions(layout);

		double result = 0;

		foreach (BoxEdge edge in m_graph.EdgeBoxes)
		{
			Point beginPoint = (Point)edge.Source.Tag;
			Point endPoint = (Point)edge.Target.Tag;

			double x = Math.Abs(beginPoint.X - endPoint.X);
			double y = Math.Abs(beginPoint.Y - endPoint.Y);

			// A link between cells one step apart, or within the same cell, costs nothing. Longer
			// links add their squared distance, so (0,0) to (2,1) adds 4 + 1 = 5.
			if (x + y > 1)
				result += (x * x + y * y);
		}

		foreach (NodeBox node in m_graph.Boxes)
		{
			Point nodePos = (Point)node.Tag;
			int i = (int)nodePos.X;
			int j = (int)nodePos.Y;

			double crossings = 0;

			// Because of the one-cell offset, [i+1, j] is grid cell (i, j-1) and [i, j+1] is cell
			// (i-1, j). Each neighbour there whose Level pair is false in _calc.Adjacency adds 1.
			NodeBox neighbor = layout[i + 1, j];
			if (neighbor != null && !_calc.Adjacency[node.Level, neighbor.Level])
				crossings += 1;

			neighbor = layout[i, j + 1];
			if (neighbor != null && !_calc.Adjacency[node.Level, neighbor.Level])
				crossings += 1;

			result += crossings;
		}
		
		return result;
	}

	void InitPositions(NodeBox[,] temp)
	{
		for (int i = 0; i < cols; i++)
		{
			for (int j = 0; j < rows; j++)
			{
				NodeBox box = temp[1 + i, 1 + j];
				if (box != null)
					box.Tag = new Point(i, j);
			}
		}
	}

	void SetFinalPositions(NodeBox[,] temp)
	{
		for (int i = 0; i < cols; i++)
		{
			for (int j = 0; j < rows; j++)
			{
				NodeBox node = temp[1 + i, 1 + j];

				// Centres each node in its cell. The x centre is CellSize.Width + i * Spacing +
				// Spacing / 2, e.g. 10 + 2*25 + 12.5 = 72.5, so a node 20 wide gets left 62.5.
				if (node != null)
					node.Node.Bounds = new Rect(
						m_parameters.CellSize.Width + i * m_parameters.Spacing + m_parameters.Spacing / 2 - node.Node.Bounds.Width / 2,
						m_parameters.CellSize.Height + j * m_parameters.Spacing + m_parameters.Spacing / 2 - node.Node.Bounds.Height / 2,
						node.Node.Bounds.Width, node.Node.Bounds.Height);
			}
		}
	}
}
