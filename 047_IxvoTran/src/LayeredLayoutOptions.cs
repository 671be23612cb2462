using Microsoft.Maui.Graphics;

/// <summary>
/// Holds options for the lane-based layered layout algorithm.
/// </summary>
internal class LayeredLayoutOptions
{
	/// <summary>
	/// Backward puts lanes along the vertical axis and layers along the horizontal; any other value
	/// swaps them.
	/// </summary>
	private FlowDirection orientation;
	/// <summary>
	/// On mirrors the layer order after lanes and layers are assigned.
	/// </summary>
	private OnOffState ordering;
	/// <summary>
	/// Lane sizes are read from it when asked, and it is always rewritten after layout when set.
	/// </summary>
	private IAxisSettings grid;
	private Size margin;
	/// <summary>
	/// Added to the largest node extent across a lane; also the size given to empty lanes that are
	/// not compacted.
	/// </summary>
	private double nodeSpacing;
	private double layerSpacing;
	/// <summary>
	/// When false, an empty lane still takes the node spacing as its size.
	/// </summary>
	private bool compactEmptyLanes;
	/// <summary>
	/// Pulls nodes toward earlier layers where their lane has space, instead of a full crossing
	/// minimisation.
	/// </summary>
	private bool reduceCrossings;
	/// <summary>
	/// Ignored unless the grid has at least as many lanes as the layout needs.
	/// </summary>
	private bool useGridSizes;
	private bool useSimpleLayering;

	/// <summary>
	/// Initializes a new instance of the LayeredLayoutOptions class.
	/// </summary>
	public LayeredLayoutOptions()
	{
		orientation = FlowDirection.Forward;
		ordering = OnOffState.Off;
	}

	/// <summary>
	/// Gets or sets the direction in which items will be arranged.
	/// </summary>
	public FlowDirection Orientation { get => orientation; set => orientation = value; }

	/// <summary>
	/// Gets or sets whether the order of the layers is reversed.
	/// </summary>
	public OnOffState Ordering { get => ordering; set => ordering = value; }

	/// <summary>
	/// Gets or sets the grid whose lanes receive the computed sizes.
	/// </summary>
	public IAxisSettings Grid { get => grid; set => grid = value; }

	/// <summary>
	/// Gets or sets the margin around the arranged items.
	/// </summary>
	public Size Margin { get => margin; set => margin = value; }

	/// <summary>
	/// Gets or sets the spacing added to the lane sizes.
	/// </summary>
	public double NodeSpacing { get => nodeSpacing; set => nodeSpacing = value; }

	/// <summary>
	/// Gets or sets the spacing added to the layer sizes.
	/// </summary>
	public double LayerSpacing { get => layerSpacing; set => layerSpacing = value; }

	/// <summary>
	/// Gets or sets whether empty lanes take no space.
	/// </summary>
	public bool CompactEmptyLanes { get => compactEmptyLanes; set => compactEmptyLanes = value; }

	/// <summary>
	/// Gets or sets whether items are moved to earlier free layers.
	/// </summary>
	public bool ReduceCrossings { get => reduceCrossings; set => reduceCrossings = value; }

	/// <summary>
	/// Gets or sets whether the lane sizes are taken from the grid.
	/// </summary>
	public bool UseGridSizes { get => useGridSizes; set => useGridSizes = value; }

	/// <summary>
	/// Gets or sets whether a simple layering is used.
	/// </summary>
	public bool UseSimpleLayering { get => useSimpleLayering; set => useSimpleLayering = value; }
}
