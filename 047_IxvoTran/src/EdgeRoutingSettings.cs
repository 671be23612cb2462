using Microsoft.Maui.Graphics;

/// <summary>
/// Holds the main options for <see cref="LayeredLayoutSolver"/> and provides
/// handy constructors.
/// </summary>
class EdgeRoutingSettings
{
	FlowDirection _layering = FlowDirection.Forward;
	OnOffState _layerAlign = OnOffState.Off;
	/// <summary>
	/// Defaults: 25 between nodes on a layer, 20 between layers and a 5x5 margin.
	/// </summary>
	double _hd = 25;
	double _vd = 20;
	Microsoft.Maui.Graphics.Size _bm = new Microsoft.Maui.Graphics.Size(5, 5);
	bool _bnd = false;

	double _aspect = 1;
	long _maxTime = 10000;

	/// <summary>
	/// Kept non-negative by MaxPasses, which clamps negative values to 0.
	/// </summary>
	int _iterations = 5;

	bool _improve = true;
	bool _crossReduce = false;
	bool _consLayers;
	
	/// <summary>
	/// Created in both constructors and exposed read-only through Obstacles, so callers change its
	/// contents but never replace it.
	/// </summary>
	LayoutMetrics _brPars;

	bool _isBuildGraphSourceCluster;
	bool _isBuildGraphTargetCluster;

	ITreeMapNode _startNode;
	ITreeMapNode _endNode;

	/// <summary>
	/// Creates a new EdgeRoutingSettings object.
	/// </summary>
	public EdgeRoutingSettings()
	{
		_isBuildGraphSourceCluster = false;
		_isBuildGraphTargetCluster = false;
		_brPars = new LayoutMetrics();
	}

	/// <summary>
	/// Creates a new EdgeRoutingSettings object and initializes
	/// it with the specified settings.
	/// </summary>
	public EdgeRoutingSettings(FlowDirection layering, double horzDistance, double verDistance,
		Microsoft.Maui.Graphics.Size borderMargin)
	{
		_layering = layering;
		_layerAlign = OnOffState.Off;
		_hd = horzDistance;
		_vd = verDistance;
		_bm = borderMargin;
		_bnd = false;
		_isBuildGraphSourceCluster = false;
		_isBuildGraphTargetCluster = false;
		_brPars = new LayoutMetrics();
	}

	/// <summary>
	/// Gets or sets a value that indicates the orientation of the layout.
	/// </summary>
	public FlowDirection Direction
	{
		get { return _layering; }
		set { _layering = value; }
	}

	/// <summary>
	/// Gets or sets the style of the layout.
	/// </summary>
	public OnOffState Style
	{
		get { return _layerAlign; }
		set { _layerAlign = value; }
	}

	/// <summary>
	/// Gets or sets the distance between two neighboring nodes on a common layer.
	/// </summary>
	public double NodeSpacing
	{
		get { return _hd; }
		set { _hd = value; }
	}

	/// <summary>
	/// Gets or sets the distance between neighboring layers.
	/// </summary>
	public double LevelSpacing
	{
		get { return _vd; }
		set { _vd = value; }
	}

	/// <summary>
	/// Gets or sets the border margin for the computed layout.
	/// </summary>
	public Microsoft.Maui.Graphics.Size Margin
	{
		get { return _bm; }
		set { _bm = value; }
	}

	/// <summary>
	/// Gets or sets a value which determines whether nodes may overlap.
	/// </summary>
	public bool AllowOverlap
	{
		get { return _bnd; }
		set { _bnd = value; }
	}

	/// <summary>
	/// Gets or sets the weight value of the layout.
	/// </summary>
	public double Weight
	{
		get { return _aspect; }
		set { _aspect = value; }
	}

	/// <summary>
	/// Gets or sets the time limit of the layout.
	/// </summary>
	public long TimeLimit
	{
		get { return _maxTime; }
		set { _maxTime = value;}
	}

	/// <summary>
	/// Gets or sets the number of passes; negative values are treated as zero.
	/// </summary>
	public int MaxPasses
	{
		get { return _iterations;}
		set
		{
			if (value < 0) value = 0;
			_iterations = value;
		}
	}

	/// <summary>
	/// Gets or sets a value which determines whether routes are smoothed.
	/// </summary>
	public bool SmoothRouting
	{
		get { return _improve; }
		set { _improve = value; }
	}

	/// <summary>
	/// Gets or sets a value which determines whether back edges are allowed.
	/// </summary>
	public bool AllowBackEdges
	{
		get { return _crossReduce; }
		set { _crossReduce = value;}
	}

	/// <summary>
	/// Gets or sets a value which determines whether the layout is compacted.
	/// </summary>
	public bool Compact
	{
		get { return _consLayers; }
		set { _consLayers = value; }
	}

	/// <summary>
	/// Gets the layout metrics.
	/// </summary>
	public LayoutMetrics Obstacles
	{
		get { return _brPars; }
	}

	/// <summary>
	/// Gets or sets a value which determines whether straight routes are preferred.
	/// </summary>
	public bool PreferStraight
	{
		get { return _isBuildGraphSourceCluster; }
		set { _isBuildGraphSourceCluster = value; }
	}

	/// <summary>
	/// Gets or sets a value which determines whether the layout is animated.
	/// </summary>
	public bool Animate
	{
		get { return _isBuildGraphTargetCluster; }
		set { _isBuildGraphTargetCluster = value;}
	}

	/// <summary>
	/// Gets or sets the source node for the layout.
	/// </summary>
	public ITreeMapNode SourceNode
	{
		get { return _startNode; }
		set { _startNode = value; }
	}

	/// <summary>
	/// Gets or sets the target node for the layout.
	/// </summary>
	public ITreeMapNode TargetNode
	{
		get { return _endNode; }
		set { _endNode = value; }
	}
}
