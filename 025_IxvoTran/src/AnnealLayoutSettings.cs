/*
 * Holds the tuning values for a layout run: cost weights, a temperature and its scale, stage and
 * iteration counts, area and shape options, and a statistics object. The constructor sets the
 * defaults, and every property reads or writes its backing field directly without any checks, so
 * callers may store any value.
 */
using IxvoTran.Layout;
using System.Windows;

class AnnealLayoutSettings {
	/// <summary>
	/// Sets every setting except Statistics and GatherStatistics, which keep their field defaults
	/// of null and false.
	/// </summary>
	public AnnealLayoutSettings() {
		distributionFactor = 40000;
		boundaryFactor = 3000;
		edgeLengthFactor = 0.25;
		crossingEdgesCost = 120000;
		nodeEdgeDistFactor = 20000;
		nodeEdgeCrossingCost = 15000;
		temperature = 40;
		temperatureScale = 0.75;
		// With these defaults, Stages times IterationsPerStage is 15 × 50 = 750.
		iterationsPerStage = 50;
		stages = 15;
		approximateLinkLength = true;
		// Rect.Empty reports IsEmpty as true, and its Width and Height are negative infinity
		// rather than zero.
		layoutArea = Rect.Empty;
		widthHeightRatio = 1;
		randomize = true;
	}

	public double DistributionFactor {
		get { return this.distributionFactor; }
		set { this.distributionFactor = value; }
	}

	public double BoundaryFactor {
		get { return this.boundaryFactor; }
		set { this.boundaryFactor = value; }
	}

	public double EdgeLengthFactor {
		get { return this.edgeLengthFactor; }
		set { this.edgeLengthFactor = value; }
	}

	public double CrossingEdgesCost {
		get { return this.crossingEdgesCost; }
		set { this.crossingEdgesCost = value; }
	}

	public double NodeEdgeDistFactor {
		get { return this.nodeEdgeDistFactor; }
		set { this.nodeEdgeDistFactor = value; }
	}

	public double NodeEdgeCrossingCost {
		get { return this.nodeEdgeCrossingCost; }
		set { this.nodeEdgeCrossingCost = value; }
	}

	public double Temperature {
		get { return this.temperature; }
		set { this.temperature = value; }
	}

	public double TemperatureScale {
		get { return this.temperatureScale; }
		set { this.temperatureScale = value; }
	}

	/// <summary>
	/// Zero or negative counts are stored as given because there is no range check.
	/// </summary>
	public int IterationsPerStage {
		get { return this.iterationsPerStage; }
		set { this.iterationsPerStage = value; }
	}

	public int Stages {
		get { return this.stages; }
		set { this.stages = value; }
	}

	public bool ApproximateLinkLength {
		get { return this.approximateLinkLength; }
		set { this.approximateLinkLength = value; }
	}

	public Rect LayoutArea {
		get { return this.layoutArea; }
		set { this.layoutArea = value; }
	}

	public double WidthHeightRatio {
		get { return this.widthHeightRatio; }
		set { this.widthHeightRatio = value; }
	}

	public bool Randomize {
		get { return this.randomize; }
		set { this.randomize = value; }
	}

	/// <summary>
	/// No statistics object is created here. It stays null until one is assigned, whatever
	/// GatherStatistics is set to.
	/// </summary>
	public AnnealLayoutStatistics Statistics {
		get { return this.statistics; }
		set { this.statistics = value; }
	}

	public bool GatherStatistics {
		get { return this.gatherStatistics; }
		set { this.gatherStatistics = value; }
	}

	double distributionFactor;
	double boundaryFactor;
	double edgeLengthFactor;
	double crossingEdgesCost;
	double nodeEdgeDistFactor;
	double nodeEdgeCrossingCost;
	double temperature;
	double temperatureScale;
	int iterationsPerStage;
	int stages;
	bool approximateLinkLength;
	Rect layoutArea;
	double widthHeightRatio;
	bool randomize;
	AnnealLayoutStatistics statistics;
	bool gatherStatistics;
}
