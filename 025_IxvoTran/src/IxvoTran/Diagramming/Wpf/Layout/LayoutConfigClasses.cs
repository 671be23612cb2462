using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
    /// Contains default configuration values for Decision Diagram layout.
    /// </summary>
    internal static class DecisionLayoutDefaults
    {

        /// <summary>
        /// Default value of HorizontalPadding.
        /// </summary>
        public const double HorizontalPadding = 45;

        /// <summary>
        /// Default value of VerticalPadding.
        /// </summary>
        public const double VerticalPadding = 45;

        /// <summary>
        /// Default value of LinkPadding.
        /// </summary>
        public const double LinkPadding = 6;

	}

    /// <summary>
    /// Contains default configuration values for Flow Chart layout.
    /// </summary>
    internal static class FlowChartLayoutDefaults
    {

        /// <summary>
        /// Gets or sets the distance between two branches at their narrowest part.
        /// Default value is 45.
        /// </summary>
        public const double BranchPadding = 45;

        /// <summary>
        /// Gets or sets the distance between the sequence of links from one branch to another and the diagram graph.
        /// Default value is 15.
        /// </summary>
        public const double LinkPadding = 15;

        /// <summary>
        /// Gets or sets the distance between nodes arranged from left to right or right to left.
        /// Default value is 75.
        /// </summary>
        public const double NodeDistance = 75;

	}

    /// <summary>
    /// Contains default configuration values for Cascade Layout.
    /// </summary>
    internal static class CascadeLayoutDefaults
    {

        /// <summary>
        /// Default value of Padding.
        /// </summary>
        public const double Padding = 55;

	}

    /// <summary>
    /// Contains default configuration values for Anneal Layout.
    /// </summary>
    internal static class AnnealLayoutDefaults
    {

        /// <summary>
        /// Default value of DistributionFactor.
        /// </summary>
        public const double DistributionFactor = 40000;

        /// <summary>
        /// Default value of BoundaryFactor.
        /// </summary>
        public const double BoundaryFactor = 3000;

        /// <summary>
        /// Default value of LinkLengthFactor.
        /// </summary>
        public const double LinkLengthFactor = 0.25;

        /// <summary>
        /// Default value of NodeLinkDistFactor.
        /// </summary>
        public const double NodeLinkDistFactor = 20000;

        /// <summary>
        /// Default value of CrossingLinksCost.
        /// </summary>
        public const double CrossingLinksCost = 120000;

        /// <summary>
        /// Default value of NodeLinkCrossingCost.
        /// </summary>
        public const double NodeLinkCrossingCost = 15000;

	}

    /// <summary>
    /// Contains default configuration values for <see cref="IxvoTran.Layout.OrthogonalLayout"/>.
    /// </summary>
    internal static class OrthogonalLayoutDefaults
    {
		/// <summary>
        /// Default value for <see cref="OrthogonalLayoutInfo.Padding"/> property.
        /// </summary>
        public const double Padding = 55;

        /// <summary>
        /// Default value of <see cref="OrthogonalLayoutInfo.MinLaneSize"/> property.
        /// </summary>
        public const double MinLaneSize = 35;

	}

    /// <summary>
    /// Contains default configuration values for hierarchical layout.
    /// </summary>
    internal static class HierarchicalLayoutDefaults
    {

        /// <summary>
        /// Default value of LevelDistance.
        /// </summary>
        public const double LevelDistance = 150;

	}

	/// <summary>
    /// Contains default configuration values for layered layout.
    /// </summary>
    internal static class LayeredLayoutDefaults
    {
        /// <summary>
        /// Default value of LayerDistance.
        /// </summary>
        public const double LayerDistance = 64;

        /// <summary>
        /// Default value of NodeDistance.
        /// </summary>
        public const double NodeDistance = 96;

	}

	/// <summary>
    /// Contains default configuration values for Orthogonal Graph Router.
    /// </summary>
    internal static class OrthogonalRouterDefaults
    {

        /// <summary>
        /// Default value of GridSize.
        /// </summary>
        public const double GridSize = 96;

        /// <summary>
        /// Default value of LayerDistance.
        /// </summary>
        public const double LayerDistance = 96;

        /// <summary>
        /// Default value of NodeDistance.
        /// </summary>
        public const double NodeDistance = 96;

	}

	/// <summary>
    /// Contains default configuration values for One Way Layout.
    /// </summary>
    internal static class OneWayLayoutDefaults
    {

        /// <summary>
        /// Default value of NodeDistance.
        /// </summary>
        public const double NodeDistance = 60;

	}

    /// <summary>
    /// Contains default configuration values for Solar Layout.
    /// </summary>
    internal static class SolarLayoutDefaults
    {

        /// <summary>
        /// Default value of LevelDistance.
        /// </summary>
        public const double LevelDistance = 30;

        /// <summary>
        /// Default value of NodeDistance.
        /// </summary>
        public const double NodeDistance = 30;

	}

    /// <summary>
    /// Contains default configuration values for Spring Layout.
    /// </summary>
    internal static class SpringLayoutDefaults
    {

        /// <summary>
        /// Default value of NodeDistance.
        /// </summary>
        public const double NodeDistance = 96;

        /// <summary>
        /// Default value of RepulsionFactor.
        /// </summary>
        public const double RepulsionFactor = 0.0;

        /// <summary>
        /// Default value of MinimizeCrossings.
        /// </summary>
        public const bool MinimizeCrossings = true;

	}

    /// <summary>
    /// Contains default configuration values for Swimlane Layout.
    /// </summary>
    internal static class SwimlaneLayoutDefaults
    {

        /// <summary>
        /// Default value of LaneDistance.
        /// </summary>
        public const double LaneDistance = 75;

        /// <summary>
        /// Default value of NodeDistance.
        /// </summary>
        public const double NodeDistance = 92;

	}

    /// <summary>
    /// Contains default configuration values for Topological Layout.
    /// </summary>
    internal static class TopologicalLayoutDefaults
    {

        /// <summary>
        /// Default value of NodeDistance.
        /// </summary>
        public const double NodeDistance = 75;

	}

    /// <summary>
    /// Contains default configuration values for Tree Layout.
    /// </summary>
    internal static class TreeLayoutDefaults
    {

        /// <summary>
        /// Default value of LevelDistance.
        /// </summary>
        public const double LevelDistance = 48;

        /// <summary>
        /// Default value of NodeDistance.
        /// </summary>
        public const double NodeDistance = 48;

	}

    /// <summary>
    /// Contains default configuration values for TreeMap Layout.
    /// </summary>
    internal static class TreeMapLayoutDefaults
    {

        /// <summary>
        /// Default value of Padding.
        /// </summary>
        public const double Padding = 3;

	}

    /// <summary>
    /// Contains default configuration values for Triangular Layout.
    /// </summary>
    internal static class TriangularLayoutDefaults
    {

        /// <summary>
        /// Default value of GridSize.
        /// </summary>
        public const double GridSize = 75;

	}

	/// <summary>
    /// Contains default configuration values for Circular Layout.
    /// </summary>
    internal static class CircularLayoutDefaults
    {

        /// <summary>
        /// Default value of Radius.
        /// </summary>
        public const double Radius = 225;

	}

	/// <summary>
    /// Contains default configuration values for Grid Layout.
    /// </summary>
    internal static class GridLayoutDefaults
    {

        /// <summary>
        /// Default value of GridSize.
        /// </summary>
        public const double GridSize = 96;

	}
}
