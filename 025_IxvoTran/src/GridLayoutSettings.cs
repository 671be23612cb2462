/*
 * Holds the grid layout's options. Both constructors turn the longest-path start on and set the
 * time limit to 10000; the default one also uses 3000 iterations, 25-unit cells and 10-unit
 * margins.
 */
using System.Windows;
using IxvoTran.Graphs;
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using Size = System.Windows.Size;

internal class GridLayoutSettings
{
	private int iterations;
	private double gridSize;
	private Size margins;
	/// <summary>
	/// Together with EndNode, fixes the ends of the longest-path search, and the engine never moves
	/// either node.
	/// </summary>
	private LayoutNode startNode;
	private LayoutNode endNode;
	/// <summary>
	/// Zero leaves the engine's Random unseeded; any other value seeds it, so runs can be repeated.
	/// </summary>
	private int randomSeed;
	private bool useLongestPath;
	public GridLayoutSettings()
	{
		iterations = 3000;
		gridSize = 25.0;
		margins = new Size(10.0, 10.0);
		useLongestPath = true;
		timeLimit = 10000L;
	}

	public GridLayoutSettings(int iterations, double gridSize, Size margins)
	{
		this.iterations = iterations;
		this.gridSize = gridSize;
		this.margins = margins;
		useLongestPath = true;
		timeLimit = 10000L;
	}

	/// <summary>
	/// Sets the iteration count of each level above 2 and the base of the count for lower levels.
	/// </summary>
	public int Iterations
	{
		get
		{
			return iterations;
		}
		set
		{
			iterations = value;
		}
	}

	public double GridSize
	{
		get
		{
			return gridSize;
		}
		set
		{
			gridSize = value;
		}
	}

	public Size Margins
	{
		get
		{
			return margins;
		}
		set
		{
			margins = value;
		}
	}

	public LayoutNode StartNode
	{
		get
		{
			return startNode;
		}
		set
		{
			startNode = value;
		}
	}

	public LayoutNode EndNode
	{
		get
		{
			return endNode;
		}
		set
		{
			endNode = value;
		}
	}

	public int RandomSeed
	{
		get
		{
			return randomSeed;
		}
		set
		{
			randomSeed = value;
		}
	}

	public bool UseLongestPath
	{
		get
		{
			return useLongestPath;
		}
		set
		{
			useLongestPath = value;
		}
	}

	long timeLimit;

	public long TimeLimit
	{
		get
		{
			return timeLimit;
		}
		set
		{
			timeLimit = value;
		}
	}
}
