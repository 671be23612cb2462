using System.Windows;

using IxvoTran.Diagramming.Wpf;

/// <summary>
/// Contains options for a hierarchical layout.
/// </summary>
internal class HierarchicalLayoutOptions
{
	private double bendDistance;
	private double gridSize;
	private Size margins;
	private Orientation2 graphOrientation;
	private double layerDistance;
	private double nodeDistance;
	private DirectionKind graphDirection;
	private int seed;
	private Orientation startOrientation;
	private Orientation endOrientation;

	/// <summary>
	/// Initializes a new instance of the <see cref="HierarchicalLayoutOptions"/> class.
	/// </summary>
	public HierarchicalLayoutOptions()
	{
		// The default constructor sets a top-down direction with automatic orientation; start and
		// end orientation stay at their default values.
		this.gridSize = 25;
		this.margins = new Size(10, 10);
		this.bendDistance = .5;
		this.layerDistance = 10;
		this.nodeDistance = 25;

		this.graphOrientation = Orientation2.Vertical;
		this.graphDirection = DirectionKind.Straight;
		this.seed = 0;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="HierarchicalLayoutOptions"/> class.
	/// </summary>
	/// <param name="gridSize">Size of the grid.</param>
	/// <param name="margins">The margins of the layout.</param>
	/// <param name="bendDistance">The bend distance.</param>
	/// <param name="layerDistance">The layer distance.</param>
	/// <param name="nodeDistance">The node distance.</param>
	public HierarchicalLayoutOptions(double gridSize, Size margins, double bendDistance, double layerDistance, double nodeDistance)
	{
		// This constructor leaves the direction and every orientation at their default enum
		// values, so the result differs from the parameterless constructor's TopDown and
		// Automatic.
		this.bendDistance = bendDistance;
		this.gridSize = gridSize;
		this.margins = margins;
		this.layerDistance = layerDistance;
		this.nodeDistance = nodeDistance;

		// A fixed seed of 0 in both constructors makes repeated runs on the same input give the
		// same arrangement unless RandomSeed is changed.
		this.seed = 0;
	}

	/// <summary>
	/// Gets or sets the bend distance.
	/// </summary>
	/// <value>
	/// The bend distance.
	/// </value>
	public double BendDistance { get { return this.bendDistance; } set { this.bendDistance = value; } }

	/// <summary>
	/// Gets or sets the size of the grid.
	/// </summary>
	/// <value>
	/// The size of the grid.
	/// </value>
	public double GridSize { get { return this.gridSize; } set { this.gridSize = value; } }

	/// <summary>
	/// Gets or sets the margins of the layout.
	/// </summary>
	public Size Margins { get { return this.margins; } set { this.margins = value; } }

	/// <summary>
	/// Gets or sets the desired minimum distance between two nodes.
	/// </summary>
	public double NodeDistance { get { return this.nodeDistance; } set { this.nodeDistance = value; } }

	/// <summary>
	/// Gets or sets the desired minimum distance between two layers.
	/// </summary>
	public double LayerDistance { get { return this.layerDistance; } set { this.layerDistance = value; } }

	/// <summary>
	/// Gets or sets the direction of the graph.
	/// </summary>
	public DirectionKind GraphDirection { get { return this.graphDirection; } set { this.graphDirection = value; } }

	/// <summary>
	/// Gets or sets the orientation of the graph.
	/// </summary>
	public Orientation2 GraphOrientation { get { return this.graphOrientation; } set { this.graphOrientation = value; } }

	/// <summary>
	/// The random seed.
	/// </summary>
	public int RandomSeed { get { return this.seed; } set { this.seed = value; } }

	/// <summary>
	/// Gets or sets the orientation of the start of the edges.
	/// </summary>
	public Orientation StartOrientation { get { return this.startOrientation; } set { this.startOrientation = value; } }

	/// <summary>
	/// Gets or sets the orientation of the end of the edges.
	/// </summary>
	public Orientation EndOrientation { get { return this.endOrientation; } set { this.endOrientation = value; } }
}
