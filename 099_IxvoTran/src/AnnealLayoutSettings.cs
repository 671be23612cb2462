/*
 * Holds the tuning values that AnnealLayouter reads: the weight of each cost term, the cooling
 * schedule, the move count, the layout area and an optional statistics result. It is a plain
 * mutable object, and no property checks its value. Callers must keep IterationsPerStage nonzero
 * because RunStages divides by it. Callers must also keep Stages nonzero because InitializeStep
 * divides the first step by it.
 */
using IxvoTran.Layout;
using System.Drawing;

[Access(LayoutMode.Internal)]
internal class AnnealLayoutSettings
{
	public AnnealLayoutSettings()
	{
		// These defaults weight crossings most heavily and edge length least.
		distributionFactor = 40000d;
		boundaryFactor = 3000d;
		edgeLengthFactor = 0.25;
		crossingEdgesCost = 120000d;
		nodeEdgeDistFactor = 20000d;
		nodeEdgeCrossingCost = 15000d;
		// Temperature is multiplied by TemperatureScale at each stage change, so 40 becomes 30,
		// then 22.5, and so on.
		temperature = 40;
		temperatureScale = 0.75;
		iterationsPerStage = 50;
		stages = 15;
		// When true, EdgeLengthCost subtracts node sizes from link length. The whole-layout
		// edge-length total always uses that approximation.
		approximateLinkLength = true;
		// An empty LayoutArea makes Initialize compute an area from the average node size and
		// WidthHeightRatio.
		layoutArea = RectangleF.Empty;
		widthHeightRatio = 1;
		// Passed to LayoutModel.RandomizePositions as its randomize flag.
		randomize = true;
	}

	public double DistributionFactor
	{
		get
		{
			return distributionFactor;
		}
		set
		{
			distributionFactor = value;
		}
	}

	public double BoundaryFactor
	{
		get
		{
			return boundaryFactor;
		}
		set
		{
			boundaryFactor = value;
		}
	}

	public double EdgeLengthFactor
	{
		get
		{
			return edgeLengthFactor;
		}
		set
		{
			edgeLengthFactor = value;
		}
	}

	public double CrossingEdgesCost
	{
		get
		{
			return crossingEdgesCost;
		}
		set
		{
			crossingEdgesCost = value;
		}
	}

	public double NodeEdgeDistFactor
	{
		get
		{
			return nodeEdgeDistFactor;
		}
		set
		{
			nodeEdgeDistFactor = value;
		}
	}

	public double NodeEdgeCrossingCost
	{
		get
		{
			return nodeEdgeCrossingCost;
		}
		set
		{
			nodeEdgeCrossingCost = value;
		}
	}

	public double Temperature
	{
		get
		{
			return temperature;
		}
		set
		{
			temperature = value;
		}
	}

	public double TemperatureScale
	{
		get
		{
			return temperatureScale;
		}
		set
		{
			temperatureScale = value;
		}
	}

	public int IterationsPerStage
	{
		get
		{
			return iterationsPerStage;
		}
		set
		{
			iterationsPerStage = value;
		}
	}

	public int Stages
	{
		get
		{
			return stages;
		}
		set
		{
			stages = value;
		}
	}

	public bool ApproximateLinkLength
	{
		get
		{
			return approximateLinkLength;
		}
		set
		{
			approximateLinkLength = value;
		}
	}

	public RectangleF LayoutArea
	{
		get
		{
			return layoutArea;
		}
		set
		{
			layoutArea = value;
		}
	}

	public float WidthHeightRatio
	{
		get
		{
			return widthHeightRatio;
		}
		set
		{
			widthHeightRatio = value;
		}
	}

	public bool Randomize
	{
		get
		{
			return randomize;
		}
		set
		{
			randomize = value;
		}
	}

	/// <summary>
	/// CollectStatistics replaces this only when GatherStatistics is true; otherwise any earlier
	/// value stays.
	/// </summary>
	public AnnealLayoutStatistics Statistics
	{
		get
		{
			return statistics;
		}
		set
		{
			statistics = value;
		}
	}

	public bool GatherStatistics
	{
		get
		{
			return gatherStatistics;
		}
		set
		{
			gatherStatistics = value;
		}
	}

	private double distributionFactor;
	private double boundaryFactor;
	private double edgeLengthFactor;
	private double crossingEdgesCost;
	private double nodeEdgeDistFactor;
	private double nodeEdgeCrossingCost;
	private double temperature;
	private double temperatureScale;
	private int iterationsPerStage;
	private int stages;
	private bool approximateLinkLength;
	private RectangleF layoutArea;
	private float widthHeightRatio;
	private bool randomize;
	private AnnealLayoutStatistics statistics;
	private bool gatherStatistics;
}
