using System;
using System.ComponentModel;
using System.Windows;
using IxvoTran.Diagramming.Layout;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
    /// <summary>
    /// Implements a simulated annealing graph layout algorithm.
    /// </summary>
#if !WPF
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
#endif
    [Description("Implements a simulated annealing graph layout algorithm.")]
    public class AnnealLayout : Layout
    {
		Diagram _diagram;
		FCGraph _graph;
		INode _rootNode;
		IGraph[] _subgraphs;
		Hashtable _layouts;
		LayoutProgress _progress;
		AnnealLayoutInfo _info;

		double distributionFactor;
		double boundaryFactor;
		double linkLengthFactor;
		double nodeLinkDistFactor;
		double crossingLinksCost;
		double nodeLinkCrossingCost;
		double _temperature;
		double _temperatureScale;
		int _iterationsPerStage; 
		int _stages;
		Rect layoutArea;
		double widthHeightRatio;
		bool randomize;
		bool _splitGraph;

		/// <summary>
		/// Constructs an AnnealLayout initialized with default values.
		/// </summary>
		public AnnealLayout()
		{
			distributionFactor = 560000;
			boundaryFactor = 42000;
			linkLengthFactor = 0.02;
			nodeLinkDistFactor = 320000;
			crossingLinksCost = 1200000;
			nodeLinkCrossingCost = 150000;
			_temperature = 40;
			_temperatureScale = 0.75;
			_iterationsPerStage = 50; 
			_stages = 15;
			layoutArea = Rect.Empty;
			widthHeightRatio = 1;
			randomize = true;
			_splitGraph = false;
		}

		/// <summary>
		/// Specifies the node on which to center the layout.
		/// </summary>
		[DefaultValue(null)]
		public DiagramNode Root
		{
			get	{ return _root; }
			set	{ _root = value; }
		}
		DiagramNode _root = null;

		[Category("Settings"), DefaultValue(560000.0)]
		public double DistributionFactor
		{
			get { return distributionFactor; }
			set { distributionFactor = value; }
		}

		[Category("Settings"), DefaultValue(42000.0)]
		public double BoundaryFactor
		{
			get { return boundaryFactor; }
			set { boundaryFactor = value; }
		}

		/// <summary>
		/// Specifies the distance of the link.
		/// </summary>
		[Category("Settings"), DefaultValue(0.02)]
		public double LinkLengthFactor
		{
			get { return linkLengthFactor; }
			set { linkLengthFactor = value; }
		}

		[Category("Settings"), DefaultValue(1200000.0)]
		public double CrossingLinksCost
		{
			get { return crossingLinksCost; }
			set { crossingLinksCost = value; }
		}

		[Category("Settings"), DefaultValue(150000.0)]
		public double NodeLinkCrossingCost
		{
			get { return nodeLinkCrossingCost; }
			set { nodeLinkCrossingCost = value; }
		}

		/// <summary>
		/// Specifies how close a node can be to a link.
		/// </summary>
		[Category("Settings"), DefaultValue(320000.0)]
		public double NodeLinkDistFactor
		{
			get { return nodeLinkDistFactor; }
			set { nodeLinkDistFactor = value; }
		}

		/// <summary>
		/// Defines the initial temperature.
		/// </summary>
		[Category("Settings"), DefaultValue(40.0)]
		public double InitialTemperature
		{
			get { return _temperature; }
			set { _temperature = value; }
		}
		
		/// <summary>
		/// Defines the temperature scale.
		/// </summary>
		[Category("Settings"), DefaultValue(0.75)]
		public double TemperatureScale
		{
			get { return _temperatureScale; }
			set { _temperatureScale = value; }
		}

		/// <summary>
		/// Defines the count of the iterations per stage.
		/// </summary>
		[Category("Settings"), DefaultValue(50)]
		public int IterationsPerStage
		{
			get { return _iterationsPerStage; }
			set { _iterationsPerStage = value; }
		}

		/// <summary>
		/// Defines the count of the layout stages.
		/// </summary>
		[Category("Settings"), DefaultValue(15)]
		public int Stages
		{
			get { return _stages; }
			set { _stages = value; }
		}

		public Rect LayoutArea
		{
			get { return layoutArea; }
			set { layoutArea = value; }
		}

		[Category("Settings"), DefaultValue(1.0)]
		public double WidthHeightRatio
		{
			get { return widthHeightRatio; }
			set { widthHeightRatio = value; }
		}

		[Category("Settings"), DefaultValue(true)]
		public bool Randomize
		{
			get { return randomize; }
			set { randomize = value; }
		}

		[Category("Settings"), DefaultValue(false)]
		[Description("Specifies whether to split the graph to its interconnected"
			+ " subgraphs and arrange the subgraphs independently.")]
		public bool SplitGraph
		{
			get { return _splitGraph; }
			set { _splitGraph = value; }
		}

		AnnealLayoutStatistics statistics = null;
		public AnnealLayoutStatistics Statistics
		{
			get { return statistics; }
		}

		#region Layout members

		public bool BeginArrange(Diagram diagram, DiagramItemCollection items)
		{
			if (!ValidateSettings()) return false;

			_diagram = diagram;
			_graph = BuildGraph(diagram, items);
			_rootNode = FindNode(_graph, _root);
			_subgraphs = Split(_graph, diagram, _splitGraph, false);
			_layouts = new Hashtable();

			foreach (FCGraph subgraph in _subgraphs)
				_layouts.Add(subgraph, new IxvoTran.Layout.AnnealLayout());

			_progress = CreateProgressDelegate();
			_info = new AnnealLayoutInfo();

			_info.DistributionFactor = DistributionFactor;
			_info.BoundaryFactor = BoundaryFactor;
			_info.EdgeLengthFactor = LinkLengthFactor;
			_info.NodeEdgeDistFactor = NodeLinkDistFactor;
			_info.CrossingEdgesCost = CrossingLinksCost;
			_info.NodeEdgeCrossingCost = nodeLinkCrossingCost;

			_info.IterationsPerStage = IterationsPerStage;
			_info.Stages = Stages;
			_info.Temperature = InitialTemperature;
			_info.TemperatureScale = TemperatureScale;
			_info.LayoutArea = LayoutArea;
			_info.WidthHeightRatio = WidthHeightRatio;
			_info.Randomize = Randomize;
			_info.GatherStatistics = gatherStatistics;

			bool result = true;
			foreach (FCGraph subgraph in _subgraphs)
			{
				IxvoTran.Layout.AnnealLayout algor = 
					_layouts[subgraph] as IxvoTran.Layout.AnnealLayout;
				result = result
					&& algor.BeginArrange(subgraph, _info, _progress);
			}
			return result;
		}

		public void Iterate(int iterationFrom, int iterationTo)
		{
			StartLayout(_diagram);

			foreach (FCGraph subgraph in _subgraphs)
			{
				if (_rootNode != null && !subgraph.Nodes.Contains(_rootNode))
					continue;

				foreach (FCNode node in subgraph.Nodes)
					RegisterNode(node.Node);

				IxvoTran.Layout.AnnealLayout algor = 
					_layouts[subgraph] as IxvoTran.Layout.AnnealLayout;
				algor.Iterate(iterationFrom, iterationTo);

				MoveGraph(subgraph);

				foreach (FCLink link in subgraph.Links)
				{
					DiagramLink dlink = (DiagramLink)link.Link;
					if (dlink.IgnoreLayout)
						continue;

					UpdateLinkAnchoring(dlink, false, false);
					dlink.UpdateFromPoints();
					RegisterLink(dlink);
				}
			}

			ArrangeMinimalArea();
			ProcessRegisteredObjects();
			EndLayout(_diagram);
		}

		public void EndArrange()
		{
			foreach (FCGraph subgraph in _subgraphs)
			{
				if (_rootNode != null
					&& !subgraph.Nodes.Contains(_rootNode))
					continue;

				IxvoTran.Layout.AnnealLayout algor = _layouts[subgraph] as IxvoTran.Layout.AnnealLayout;
				algor.EndArrange();
			}

			if (gatherStatistics)
				statistics = _info.Statistics;
		}

		public override bool Arrange(Diagram diagram, DiagramItemCollection items)
		{
			if (!BeginArrange(diagram, items))
				return false;

			// build and perform the layout
			Iterate(0, _info.IterationsPerStage * _info.Stages);
			// and access the layout results

			EndArrange();
			return true;
		}

		/// <summary>
		/// Name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return "Anneal layout"; }
		}

		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}
		#endregion

		/// <summary>
		/// Specifies whether the layout should gather statistics 
		/// while running.
		/// </summary>
		[Category("Settings"), DefaultValue(false)]
		[Description("Specifies whether the layout should gather statistics while running.")]
		public bool GatherStatistics
		{
			get { return gatherStatistics; }
			set { gatherStatistics = value; }
		}
		bool gatherStatistics = false;
	}
}
