/*
 * Holds the options for a layered layout as plain properties. Both constructors set the same
 * defaults, except that the second takes orientation, layer and node distances and margins as
 * arguments. Neither constructor sets LayerTowardsStart, CompactLaterally, LinkPadding,
 * EnforceLinkFlow, StartNode or EndNode, so these stay false, zero or null. SwapPairsIterations is
 * the only property whose setter changes its input.
 */
using System.Windows;

internal class LayoutSettings
{
	private bool layerTowardsStart;
	public bool LayerTowardsStart
	{
		get
		{
			return layerTowardsStart;
		}
		set
		{
			layerTowardsStart = value;
		}
	}

	private bool compactLaterally;
	public bool CompactLaterally
	{
		get
		{
			return compactLaterally;
		}
		set
		{
			compactLaterally = value;
		}
	}

	private double linkPadding;
	public double LinkPadding
	{
		get
		{
			return linkPadding;
		}
		set
		{
			linkPadding = value;
		}
	}

	private Orientation2 orientation;
	public Orientation2 Orientation
	{
		get
		{
			return orientation;
		}
		set
		{
			orientation = value;
		}
	}

	private DirectionKind direction;
	public DirectionKind Direction
	{
		get
		{
			return direction;
		}
		set
		{
			direction = value;
		}
	}

	private double layerDistance;
	public double LayerDistance
	{
		get
		{
			return layerDistance;
		}
		set
		{
			layerDistance = value;
		}
	}

	private double nodeDistance;
	public double NodeDistance
	{
		get
		{
			return nodeDistance;
		}
		set
		{
			nodeDistance = value;
		}
	}

	private Size margins;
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

	private bool splitLayers;
	public bool SplitLayers
	{
		get
		{
			return splitLayers;
		}
		set
		{
			splitLayers = value;
		}
	}

	private double linksCompactFactor;
	public double LinksCompactFactor
	{
		get
		{
			return linksCompactFactor;
		}
		set
		{
			linksCompactFactor = value;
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

	int swapPairsIterations;
	public int SwapPairsIterations
	{
		get
		{
			return swapPairsIterations;
		}
		set
		{
			// Clamped to 0 through 5, so -2 is stored as 0 and 9 as 5; the constructors bypass
			// this and write the field directly with the maximum, 5.
			if (value < 0)
			{
				value = 0;
			}
			if (value > 5)
			{
				value = 5;
			}
			swapPairsIterations = value;
		}
	}

	private bool ignoreNodeSize;
	public bool IgnoreNodeSize
	{
		get
		{
			return ignoreNodeSize;
		}
		set
		{
			ignoreNodeSize = value;
		}
	}

	private bool enableCustomLayers;
	public bool EnableCustomLayers
	{
		get
		{
			return enableCustomLayers;
		}
		set
		{
			enableCustomLayers = value;
		}
	}

	private bool straightenLongLinks;
	public bool StraightenLongLinks
	{
		get
		{
			return straightenLongLinks;
		}
		set
		{
			straightenLongLinks = value;
		}
	}

	/// <summary>
	/// Read-only; each settings object creates its own LayoutStatistics in its constructor.
	/// </summary>
	private LayoutStatistics statistics;
	public LayoutStatistics Statistics
	{
		get
		{
			return statistics;
		}
	}

	private bool enforceLinkFlow;
	public bool EnforceLinkFlow
	{
		get
		{
			return enforceLinkFlow;
		}
		set
		{
			enforceLinkFlow = value;
		}
	}

	private bool stableSort;
	public bool StableSort
	{
		get
		{
			return stableSort;
		}
		set
		{
			stableSort = value;
		}
	}

	private bool spanLargeNodes;
	public bool SpanLargeNodes
	{
		get
		{
			return spanLargeNodes;
		}
		set
		{
			spanLargeNodes = value;
		}
	}

	private LayoutNode startNode;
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

	private LayoutNode endNode;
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

	public LayoutSettings()
	{
		orientation = Orientation2.Vertical;
		direction = DirectionKind.Straight;
		layerDistance = 25.0;
		nodeDistance = 20.0;
		margins = new Size(5.0, 5.0);
		splitLayers = false;
		linksCompactFactor = 1.0;
		// Same time limit as the grid layout's default.
		timeLimit = 10000L;
		swapPairsIterations = 5;
		// The defaults ignore node size and keep split layers, custom layers, long-link
		// straightening, stable sorting and large-node spanning off.
		ignoreNodeSize = true;
		enableCustomLayers = false;
		straightenLongLinks = false;
		stableSort = false;
		spanLargeNodes = false;
		statistics = new LayoutStatistics();
	}

	/// <summary>
	/// Takes the four layout dimensions from the caller; the remaining assignments repeat the
	/// default constructor's values and must be kept in step with it.
	/// </summary>
	public LayoutSettings(Orientation2 orientation, double layerDistance, double nodeDistance, Size margins)
	{
		this.orientation = orientation;
		direction = DirectionKind.Straight;
		this.layerDistance = layerDistance;
		this.nodeDistance = nodeDistance;
		this.margins = margins;
		splitLayers = false;
		linksCompactFactor = 1.0;
		timeLimit = 10000L;
		swapPairsIterations = 5;
		ignoreNodeSize = true;
		enableCustomLayers = false;
		straightenLongLinks = false;
		stableSort = false;
		spanLargeNodes = false;
		statistics = new LayoutStatistics();
	}
}
