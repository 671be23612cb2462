using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/AnnealLayout.cs (the MAUI copy; its
	// one-pass arrangement) onto this platform's engine AnnealLayouter / AnnealLayoutSettings
	// (root of 099).
	/// <summary>
	/// Arranges the nodes by simulated annealing: node moves are tried at a falling temperature,
	/// and kept when they lower the cost of the drawing (node distribution, distance from the
	/// layout area's border, link lengths and crossings).
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(AnnealLayout), "Layout.AnnealLayout")]
	[Description("Arranges the nodes of a diagram by simulated annealing.")]
	public class AnnealLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the AnnealLayout class.
		/// </summary>
		public AnnealLayout()
		{
			distributionFactor = 40000;
			boundaryFactor = 3000;
			linkLengthFactor = 0.25;
			nodeLinkDistFactor = 20000;
			crossingLinksCost = 120000;
			nodeLinkCrossingCost = 15000;
			initialTemperature = 40;
			temperatureScale = 0.75;
			iterationsPerStage = 50;
			stages = 15;
			approximateLinkLength = true;
			layoutArea = RectangleF.Empty;
			widthHeightRatio = 1;
			randomize = true;
			splitGraph = false;
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			ILayoutNode rootNode = FindNode(graph, root);
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, splitGraph, false);
			if (rootNode != null)
				graphs = FilterGraphs(graphs, rootNode);

			AnnealLayoutSettings last = null;
			ArrangeGraphs(graphs, (component, progress) =>
			{
				AnnealLayoutSettings settings = CreateSettings();
				new AnnealLayouter().Layout(component, settings, progress);
				last = settings;
			}, true);

			if (gatherStatistics && last != null)
				statistics = last.Statistics;

			return graphs;
		}

		/// <summary>
		/// The links are laid between their nodes again.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			OffsetComponents(components, dx, dy);
			FinishLinks(diagram, components, false);
		}

		private AnnealLayoutSettings CreateSettings()
		{
			AnnealLayoutSettings settings = new AnnealLayoutSettings();
			settings.DistributionFactor = distributionFactor;
			settings.BoundaryFactor = boundaryFactor;
			settings.EdgeLengthFactor = linkLengthFactor;
			settings.CrossingEdgesCost = crossingLinksCost;
			settings.NodeEdgeDistFactor = nodeLinkDistFactor;
			settings.NodeEdgeCrossingCost = nodeLinkCrossingCost;
			settings.Temperature = initialTemperature;
			settings.TemperatureScale = temperatureScale;
			settings.IterationsPerStage = iterationsPerStage;
			settings.Stages = stages;
			settings.ApproximateLinkLength = approximateLinkLength;
			settings.LayoutArea = layoutArea;
			settings.WidthHeightRatio = widthHeightRatio;
			settings.Randomize = randomize;
			settings.GatherStatistics = gatherStatistics;
			return settings;
		}

		#region Properties

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Anneal"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets the node that must be in the arranged graph.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode Root
		{
			get { return root; }
			set { root = value; }
		}

		/// <summary>
		/// Gets or sets the weight of an even node distribution in the cost.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(40000.0)]
		public double DistributionFactor
		{
			get { return distributionFactor; }
			set { distributionFactor = value; }
		}

		/// <summary>
		/// Gets or sets the weight of the nodes' distance from the layout area's border.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(3000.0)]
		public double BoundaryFactor
		{
			get { return boundaryFactor; }
			set { boundaryFactor = value; }
		}

		/// <summary>
		/// Gets or sets the weight of the links' lengths.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(0.25)]
		public double LinkLengthFactor
		{
			get { return linkLengthFactor; }
			set { linkLengthFactor = value; }
		}

		/// <summary>
		/// Gets or sets the cost of two crossing links.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(120000.0)]
		public double CrossingLinksCost
		{
			get { return crossingLinksCost; }
			set { crossingLinksCost = value; }
		}

		/// <summary>
		/// Gets or sets the cost of a link crossing a node.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(15000.0)]
		public double NodeLinkCrossingCost
		{
			get { return nodeLinkCrossingCost; }
			set { nodeLinkCrossingCost = value; }
		}

		/// <summary>
		/// Gets or sets the weight of the distance between nodes and links.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(20000.0)]
		public double NodeLinkDistFactor
		{
			get { return nodeLinkDistFactor; }
			set { nodeLinkDistFactor = value; }
		}

		/// <summary>
		/// Gets or sets the temperature the annealing starts at.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(40.0)]
		public double InitialTemperature
		{
			get { return initialTemperature; }
			set { initialTemperature = value; }
		}

		/// <summary>
		/// Gets or sets the factor the temperature falls by after each stage.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(0.75)]
		public double TemperatureScale
		{
			get { return temperatureScale; }
			set { temperatureScale = value; }
		}

		/// <summary>
		/// Gets or sets the number of moves tried at one temperature.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(50)]
		public int IterationsPerStage
		{
			get { return iterationsPerStage; }
			set { iterationsPerStage = value; }
		}

		/// <summary>
		/// Gets or sets the number of temperature stages.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(15)]
		public int Stages
		{
			get { return stages; }
			set { stages = value; }
		}

		/// <summary>
		/// Gets or sets whether link lengths are measured between node centers.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool ApproximateLinkLength
		{
			get { return approximateLinkLength; }
			set { approximateLinkLength = value; }
		}

		/// <summary>
		/// Gets or sets the area the nodes are arranged in (empty: worked out from the nodes).
		/// </summary>
		[Category("Settings")]
		public RectangleF LayoutArea
		{
			get { return layoutArea; }
			set { layoutArea = value; }
		}

		/// <summary>
		/// Gets or sets the width-to-height ratio of a layout area worked out from the nodes.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(1f)]
		public float WidthHeightRatio
		{
			get { return widthHeightRatio; }
			set { widthHeightRatio = value; }
		}

		/// <summary>
		/// Gets or sets whether the nodes start from random places.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool Randomize
		{
			get { return randomize; }
			set { randomize = value; }
		}

		/// <summary>
		/// Gets or sets whether each independent graph is arranged on its own.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool SplitGraph
		{
			get { return splitGraph; }
			set { splitGraph = value; }
		}

		/// <summary>
		/// Gets or sets whether the costs of the result are gathered in Statistics.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool GatherStatistics
		{
			get { return gatherStatistics; }
			set { gatherStatistics = value; }
		}

		/// <summary>
		/// Gets the costs of the last result, when GatherStatistics is set.
		/// </summary>
		[Browsable(false)]
		public AnnealLayoutStatistics Statistics
		{
			get { return statistics; }
		}

		#endregion

		private DiagramNode root;
		private double distributionFactor;
		private double boundaryFactor;
		private double linkLengthFactor;
		private double crossingLinksCost;
		private double nodeLinkCrossingCost;
		private double nodeLinkDistFactor;
		private double initialTemperature;
		private double temperatureScale;
		private int iterationsPerStage;
		private int stages;
		private bool approximateLinkLength;
		private RectangleF layoutArea;
		private float widthHeightRatio;
		private bool randomize;
		private bool splitGraph;
		private bool gatherStatistics;
		private AnnealLayoutStatistics statistics;
	}
}
