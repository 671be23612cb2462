using IxvoTran.Graphs;
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using IxvoTran.Diagramming.Layout;
using Microsoft.Maui.Graphics;
using Size = Microsoft.Maui.Graphics.Size;

/// <summary>
/// Defines the options of a diagram layout.
/// </summary>
internal class DiagramOptions
{
	#region Data members

	private double factor;
	private double gap;
	private Size nodeSize;
	private FlowDirection direction;
	private double offset;
	private double interval;
	private OnOffState shapeKind;
	private int level;
    private IxvoTran.Diagramming.Orientation sourceOrientation;
    private IxvoTran.Diagramming.Orientation targetOrientation;

    #endregion

    /// <summary>
    /// Create an instance of this class.
    /// </summary>
    public DiagramOptions()
	{
		// Direction, shape kind and orientations are set only by this constructor.
		gap = 25.0;
		nodeSize = new Size(10, 10);
		factor = 0.5;
		this.offset = 10;
		interval = 25.0;
		direction = FlowDirection.Forward;
		shapeKind = OnOffState.Off;
		level = 0;
	}

    /// <summary>
    /// Create an instance of this class.
    /// </summary>
    public DiagramOptions(double gap, Size nodeSize, double factor, double offset, double interval)
	{
		this.factor = factor;
		this.gap = gap;
		this.nodeSize = nodeSize;
		this.offset = offset;
		this.interval = interval;
		// Level starts at zero in both constructors.
		level = 0;
	}

	/// <summary>
	/// Gets or sets the factor.
	/// </summary>
	public double Factor
	{
		get { return factor; }
		set { factor = value; }
	}

	/// <summary>
	/// Gets or sets the gap.
	/// </summary>
	public double Gap
	{
		get { return gap; }
		set { gap = value; }
	}

	/// <summary>
	/// Gets or sets the node size.
	/// </summary>
	public Size NodeSize
	{
		get { return nodeSize; }
		set { nodeSize = value; }
	}

	/// <summary>
	/// Gets or sets the interval.
	/// </summary>
	public double Interval
	{
		get { return interval; }
		set { interval = value; }
	}

	/// <summary>
	/// Gets or sets the offset.
	/// </summary>
	public double Offset
	{
		get { return offset; }
		set { offset = value; }
	}

	/// <summary>
	/// Gets or sets the shape kind.
	/// </summary>
	public OnOffState ShapeKind
	{
		get { return shapeKind; }
		set { shapeKind = value; }
	}

	/// <summary>
	/// Gets or sets the direction.
	/// </summary>
	public FlowDirection Direction
	{
		get { return direction; }
		set { direction = value; }
	}

	/// <summary>
	/// Gets or sets the level.
	/// </summary>
	public int Level
	{
		get { return level; }
		set { level = value; }
	}

    /// <summary>
    /// Gets or sets the source orientation.
    /// </summary>
    public IxvoTran.Diagramming.Orientation SourceOrientation
    {
        get { return this.sourceOrientation; }
        set { this.sourceOrientation = value; }
    }

    /// <summary>
    /// Gets or sets the target orientation.
    /// </summary>
    public IxvoTran.Diagramming.Orientation TargetOrientation
    {
        get { return this.targetOrientation; }
        set { this.targetOrientation = value; }
    }
}
