using IxvoTran.Diagramming.Layout;

namespace IxvoTran.Diagramming.Layout.Fluent
{
    /// <summary>
    /// Each setter writes one property on the layout it receives and returns that same instance, so
    /// several settings can be chained in one expression. Values are passed through unchecked. A
    /// null receiver fails with a NullReferenceException at the property write.
    /// </summary>
    public static class LayeredLayoutExtensions
    {
        /// <summary>Specifies the diagram layout orientation.</summary>
        public static LayeredLayout Orientation(this LayeredLayout layeredLayout, Orientation value)
        {
            // No range check here; the layout receives the value exactly as given.
            layeredLayout.Orientation = value;
            return layeredLayout;
        }

        /// <summary>Specifies the default drawing direction.</summary>
        public static T Direction<T>(this T layeredLayout, Direction value) where T : LayeredLayout
        {
            layeredLayout.Direction = value;
            return layeredLayout;
        }

        /// <summary>Specifies the distance between node layers.</summary>
        public static T LayerDistance<T>(this T layeredLayout, float value) where T : LayeredLayout
        {
            layeredLayout.LayerDistance = value;
            return layeredLayout;
        }

        /// <summary>Specifies the distance between nodes in the same layer.</summary>
        public static LayeredLayout NodeDistance(this LayeredLayout layeredLayout, float value)
        {
            layeredLayout.NodeDistance = value;
            return layeredLayout;
        }

        /// <summary>Determines whether to use a simpler method of splitting the graph into layers.</summary>
        public static T SplitLayers<T>(this T layeredLayout, bool value) where T : LayeredLayout
        {
            layeredLayout.SplitLayers = value;
            return layeredLayout;
        }

        /// <summary>Determines the percentage of length to be subtracted from links that go straight.</summary>
        public static T LinksCompactFactor<T>(this T layeredLayout, float value) where T : LayeredLayout
        {
            layeredLayout.LinksCompactFactor = value;
            return layeredLayout;
        }

        /// <summary>Specifies a time limit for laying out cyclic graphs.</summary>
        public static LayeredLayout TimeLimit(this LayeredLayout layeredLayout, long value)
        {
            layeredLayout.TimeLimit = value;
            return layeredLayout;
        }

        /// <summary>Specifies number of iterations for the barycenter algorithm.</summary>
        public static T SwapPairsIterations<T>(this T layeredLayout, int value) where T : LayeredLayout
        {
            layeredLayout.SwapPairsIterations = value;
            return layeredLayout;
        }

        /// <summary>Specifies a root node to be used.</summary>
        public static LayeredLayout Root(this LayeredLayout layeredLayout, DiagramNode value)
        {
            layeredLayout.Root = value;
            return layeredLayout;
        }

        /// <summary>Specifies whether the node sizes should be ignored.</summary>
        public static T IgnoreNodeSize<T>(this T layeredLayout, bool value) where T : LayeredLayout
        {
            layeredLayout.IgnoreNodeSize = value;
            return layeredLayout;
        }

        /// <summary>Specifies whether to use the explicitly set node layers.</summary>
        public static T EnableCustomLayers<T>(this T layeredLayout, bool value) where T : LayeredLayout
        {
            layeredLayout.EnableCustomLayers = value;
            return layeredLayout;
        }

        /// <summary>Specifies the default link drawing method. Used for unattached endpoints.</summary>
        public static T LinkType<T>(this T layeredLayout, LayeredLayoutLinkType value) where T : LayeredLayout
        {
            layeredLayout.LinkType = value;
            return layeredLayout;
        }

        /// <summary>Specifies the link padding distance.</summary>
        public static LayeredLayout LinkPadding(this LayeredLayout layeredLayout, float value)
        {
            layeredLayout.LinkPadding = value;
            return layeredLayout;
        }

        /// <summary>Specifies whether the topmost-leftmost node should remain in its position after layout.</summary>
        public static T KeepRootPosition<T>(this T layeredLayout, bool value) where T : LayeredLayout
        {
            layeredLayout.KeepRootPosition = value;
            return layeredLayout;
        }

        /// <summary>Specifies whether the links should always flow in one direction.</summary>
        public static T EnforceLinkFlow<T>(this T layeredLayout, bool value) where T : LayeredLayout
        {
            layeredLayout.EnforceLinkFlow = value;
            return layeredLayout;
        }

        /// <summary>Specifies whether the LayeredLayout should create link control points to straighten "long" links.</summary>
        public static T StraightenLongLinks<T>(this T layeredLayout, bool value) where T : LayeredLayout
        {
            layeredLayout.StraightenLongLinks = value;
            return layeredLayout;
        }

        /// <summary>Specifies whether to preserve the relative order with which nodes appear on the diagram after layout.</summary>
        public static T StableSort<T>(this T layeredLayout, bool value) where T : LayeredLayout
        {
            layeredLayout.StableSort = value;
            return layeredLayout;
        }

        /// <summary>Specifies a start node. Only the subgraph that originates in this node will be laid out.</summary>
        public static LayeredLayout StartNode(this LayeredLayout layeredLayout, DiagramNode value)
        {
            layeredLayout.StartNode = value;
            return layeredLayout;
        }

        /// <summary>Specifies an end node. The subgraph that originates in the start node and ends in this node will be laid out.</summary>
        public static LayeredLayout EndNode(this LayeredLayout layeredLayout, DiagramNode value)
        {
            layeredLayout.EndNode = value;
            return layeredLayout;
        }

        /// <summary>Specifies whether the links should keep their shapes after layout.</summary>
        public static T KeepLinkShapes<T>(this T layeredLayout, bool value) where T : LayeredLayout
        {
            layeredLayout.KeepLinkShapes = value;
            return layeredLayout;
        }

    }

    /// <summary>
    /// All setters here are generic, so any AnnealLayout subclass stays typed throughout a chain.
    /// </summary>
    public static class AnnealLayoutExtensions
    {
        /// <summary>Specifies a root node to be used.</summary>
        public static T Root<T>(this T annealLayout, DiagramNode value) where T : AnnealLayout
        {
            annealLayout.Root = value;
            return annealLayout;
        }

        /// <summary>Determines how close to each other are self-connected nodes positioned.</summary>
        public static T DistributionFactor<T>(this T annealLayout, double value) where T : AnnealLayout
        {
            annealLayout.DistributionFactor = value;
            return annealLayout;
        }

        /// <summary>Determines how close to each other are nodes placed.</summary>
        public static T BoundaryFactor<T>(this T annealLayout, double value) where T : AnnealLayout
        {
            annealLayout.BoundaryFactor = value;
            return annealLayout;
        }

        /// <summary>Determines the desired link length.</summary>
        public static T LinkLengthFactor<T>(this T annealLayout, double value) where T : AnnealLayout
        {
            annealLayout.LinkLengthFactor = value;
            return annealLayout;
        }

        /// <summary>Determines how to avoid link crossings.</summary>
        public static T CrossingLinksCost<T>(this T annealLayout, double value) where T : AnnealLayout
        {
            annealLayout.CrossingLinksCost = value;
            return annealLayout;
        }

        /// <summary>Determines how to avoid node - link crossings.</summary>
        public static T NodeLinkCrossingCost<T>(this T annealLayout, double value) where T : AnnealLayout
        {
            annealLayout.NodeLinkCrossingCost = value;
            return annealLayout;
        }

        /// <summary>Determines how to avoid placing nodes on top of links.</summary>
        public static T NodeLinkDistFactor<T>(this T annealLayout, double value) where T : AnnealLayout
        {
            annealLayout.NodeLinkDistFactor = value;
            return annealLayout;
        }

        /// <summary>Adjusts the movement of the nodes at the initial stage.</summary>
        public static T InitialTemperature<T>(this T annealLayout, double value) where T : AnnealLayout
        {
            annealLayout.InitialTemperature = value;
            return annealLayout;
        }

        /// <summary>Adjusts the temperature dynamics.</summary>
        public static T TemperatureScale<T>(this T annealLayout, double value) where T : AnnealLayout
        {
            annealLayout.TemperatureScale = value;
            return annealLayout;
        }

        /// <summary>Specifies how many iterations should be distributed</summary>
        public static T IterationsPerStage<T>(this T annealLayout, int value) where T : AnnealLayout
        {
            annealLayout.IterationsPerStage = value;
            return annealLayout;
        }

        /// <summary>Specifies how long is the layout procedure going to be.</summary>
        public static T Stages<T>(this T annealLayout, int value) where T : AnnealLayout
        {
            annealLayout.Stages = value;
            return annealLayout;
        }

        /// <summary>Fix the absolute link length.</summary>
        public static T ApproximateLinkLength<T>(this T annealLayout, bool value) where T : AnnealLayout
        {
            annealLayout.ApproximateLinkLength = value;
            return annealLayout;
        }

        /// <summary>The area to layout in.</summary>
        public static T LayoutArea<T>(this T annealLayout, System.Drawing.RectangleF value) where T : AnnealLayout
        {
            annealLayout.LayoutArea = value;
            return annealLayout;
        }

        /// <summary>The desired width/ height ratio of the area where the nodes are placed.</summary>
        public static T WidthHeightRatio<T>(this T annealLayout, float value) where T : AnnealLayout
        {
            annealLayout.WidthHeightRatio = value;
            return annealLayout;
        }

        /// <summary>Specifies whether the initial node placement should be random.</summary>
        public static T Randomize<T>(this T annealLayout, bool value) where T : AnnealLayout
        {
            annealLayout.Randomize = value;
            return annealLayout;
        }

        /// <summary>Specifies whether the algorithm should consider all graph components when 'pulling' nodes.</summary>
        public static T SplitGraph<T>(this T annealLayout, bool value) where T : AnnealLayout
        {
            annealLayout.SplitGraph = value;
            return annealLayout;
        }

        /// <summary>Specifies whether the algorithm should collect detailed statistics, and provide access to them, if the algorithm succeeds in placing all nodes optimally.</summary>
        public static T GatherStatistics<T>(this T annealLayout, bool value) where T : AnnealLayout
        {
            annealLayout.GatherStatistics = value;
            return annealLayout;
        }

    }

    /// <summary>
    /// The generic Orientation keeps a CascadeLayout subclass typed, unlike the non-generic
    /// Orientation on several other layouts.
    /// </summary>
    public static class CascadeLayoutExtensions
    {
        /// <summary>Specifies whether to arrange the nodes horizontally or vertically.</summary>
        public static T Orientation<T>(this T cascadeLayout, Orientation value) where T : CascadeLayout
        {
            cascadeLayout.Orientation = value;
            return cascadeLayout;
        }

        /// <summary>Specifies the distance between nodes on the same direction as the layout.</summary>
        public static T Padding<T>(this T cascadeLayout, float value) where T : CascadeLayout
        {
            cascadeLayout.Padding = value;
            return cascadeLayout;
        }

    }

    /// <summary>
    /// Every setter except SplitGraph is generic.
    /// </summary>
    public static class CircularLayoutExtensions
    {
        /// <summary>Specifies the default radius to use when arranging the nodes.</summary>
        public static T Radius<T>(this T circularLayout, float value) where T : CircularLayout
        {
            circularLayout.Radius = value;
            return circularLayout;
        }

        /// <summary>Specifies the number of iterations to perform when trying to minimize number of intersecting links.</summary>
        public static T SiftingRounds<T>(this T circularLayout, int value) where T : CircularLayout
        {
            circularLayout.SiftingRounds = value;
            return circularLayout;
        }

        /// <summary>Specifies the how nodes' distance to the radius would affect minimal radius, in case AutoRadius is in use.</summary>
        public static T AutoRadiusFactor<T>(this T circularLayout, float value) where T : CircularLayout
        {
            circularLayout.AutoRadiusFactor = value;
            return circularLayout;
        }

        /// <summary>Specifies whether the algorithm should consider all graph components when arranging nodes.</summary>
        public static CircularLayout SplitGraph(this CircularLayout circularLayout, bool value)
        {
            circularLayout.SplitGraph = value;
            return circularLayout;
        }

    }
    /// <summary>
    /// Orientation returns the base type. The other setters here preserve T.
    /// </summary>
    public static class DecisionLayoutExtensions
    {
        /// <summary>Specifies whether to arrange the nodes horizontally or vertically.</summary>
        public static DecisionLayout Orientation(this DecisionLayout decisionLayout, Orientation value)
        {
            decisionLayout.Orientation = value;
            return decisionLayout;
        }

        /// <summary>Specifies the root of the layout.</summary>
        public static T StartNode<T>(this T decisionLayout, DiagramNode value) where T : DecisionLayout
        {
            decisionLayout.StartNode = value;
            return decisionLayout;
        }

        /// <summary>Specifies the distance between nodes of the same level.</summary>
        public static T HorizontalPadding<T>(this T decisionLayout, float value) where T : DecisionLayout
        {
            decisionLayout.HorizontalPadding = value;
            return decisionLayout;
        }

        /// <summary>Specifies the distance between levels.</summary>
        public static T VerticalPadding<T>(this T decisionLayout, float value) where T : DecisionLayout
        {
            decisionLayout.VerticalPadding = value;
            return decisionLayout;
        }

        /// <summary>Specifies the distance between links and nodes or other links.</summary>
        public static T LinkPadding<T>(this T decisionLayout, float value) where T : DecisionLayout
        {
            decisionLayout.LinkPadding = value;
            return decisionLayout;
        }

    }

    /// <summary>
    /// SplitGraph, Orientation and LinkPadding return FlowchartLayout. The remaining setters
    /// preserve T.
    /// </summary>
    public static class FlowchartLayoutExtensions
    {
        /// <summary>Specifies whether the algorithm should consider all graph components when placing nodes and links.</summary>
        public static FlowchartLayout SplitGraph(this FlowchartLayout flowchartLayout, bool value)
        {
            flowchartLayout.SplitGraph = value;
            return flowchartLayout;
        }

        /// <summary>Specifies whether to arrange the nodes horizontally or vertically.</summary>
        public static FlowchartLayout Orientation(this FlowchartLayout flowchartLayout, Orientation value)
        {
            flowchartLayout.Orientation = value;
            return flowchartLayout;
        }

        /// <summary>Specifies the distance between nodes on different branches.</summary>
        public static T BranchPadding<T>(this T flowchartLayout, float value) where T : FlowchartLayout
        {
            flowchartLayout.BranchPadding = value;
            return flowchartLayout;
        }

        /// <summary>Specifies the distance between links and nodes or other links.</summary>
        public static FlowchartLayout LinkPadding(this FlowchartLayout flowchartLayout, float value)
        {
            flowchartLayout.LinkPadding = value;
            return flowchartLayout;
        }

        /// <summary>Specifies the distance between nodes laid out on the same branch.</summary>
        public static T NodeDistance<T>(this T flowchartLayout, float value) where T : FlowchartLayout
        {
            flowchartLayout.NodeDistance = value;
            return flowchartLayout;
        }

        /// <summary>Specifies whether repeating links should be ignored when laying out the diagram.</summary>
        public static T IgnoreRepeatingLinks<T>(this T flowchartLayout, bool value) where T : FlowchartLayout
        {
            flowchartLayout.IgnoreRepeatingLinks = value;
            return flowchartLayout;
        }

    }

    /// <summary>
    /// Only one setter. It returns the base type, and null is stored unchanged.
    /// </summary>
    public static class FractalLayoutExtensions
    {
        /// <summary>Specifies a root node to be used or leaves it being specified automatically.</summary>
        public static FractalLayout Root(this FractalLayout fractalLayout, DiagramNode value)
        {
            fractalLayout.Root = value;
            return fractalLayout;
        }

    }

    /// <summary>
    /// StartNode, SplitGraph and Root return GridLayout. EndNode and the numeric setters preserve
    /// T.
    /// </summary>
    public static class GridLayoutExtensions
    {
        /// <summary>Specifies the begin of the subtree that will be arranged.</summary>
        public static GridLayout StartNode(this GridLayout gridLayout, DiagramNode value)
        {
            gridLayout.StartNode = value;
            return gridLayout;
        }

        /// <summary>Specifies the end of the subtree that will be arranged.</summary>
        public static T EndNode<T>(this T gridLayout, DiagramNode value) where T : GridLayout
        {
            gridLayout.EndNode = value;
            return gridLayout;
        }

        /// <summary>Specifies how many iterations will be performed by the annealing algorithm used in the layout.</summary>
        public static T Iterations<T>(this T gridLayout, int value) where T : GridLayout
        {
            gridLayout.Iterations = value;
            return gridLayout;
        }

        /// <summary>Specifies the node position adjustment used in the layout. Nodes are aligned to a grid.</summary>
        public static T GridSize<T>(this T gridLayout, float value) where T : GridLayout
        {
            gridLayout.GridSize = value;
            return gridLayout;
        }

        /// <summary>Specifies the seed used in the random generation of numbers that determines where the nodes would initially be placed.</summary>
        public static T RandomSeed<T>(this T gridLayout, int value) where T : GridLayout
        {
            gridLayout.RandomSeed = value;
            return gridLayout;
        }

        /// <summary>Specifies whether the algorithm should consider all graph components, or only the subgraph configured by the values of the StartNode and EndNode properties.</summary>
        public static GridLayout SplitGraph(this GridLayout gridLayout, bool value)
        {
            gridLayout.SplitGraph = value;
            return gridLayout;
        }

        /// <summary>Specifies a root node to be used.</summary>
        public static GridLayout Root(this GridLayout gridLayout, DiagramNode value)
        {
            gridLayout.Root = value;
            return gridLayout;
        }

        /// <summary>Specifies whether the algorithm should use the longest path to search from start, or the shortest path.</summary>
        public static T UseLongestPath<T>(this T gridLayout, bool value) where T : GridLayout
        {
            gridLayout.UseLongestPath = value;
            return gridLayout;
        }

        /// <summary>Specifies the maximum time the algorithm would run.</summary>
        public static T TimeLimit<T>(this T gridLayout, long value) where T : GridLayout
        {
            gridLayout.TimeLimit = value;
            return gridLayout;
        }

    }

    /// <summary>
    /// Orientation returns the base type. LevelDistance and LinkBendFactor preserve T.
    /// </summary>
    public static class HierarchicalLayoutExtensions
    {
        /// <summary>Specifies whether to arrange the nodes horizontally or vertically.</summary>
        public static HierarchicalLayout Orientation(this HierarchicalLayout hierarchicalLayout, Orientation value)
        {
            hierarchicalLayout.Orientation = value;
            return hierarchicalLayout;
        }

        /// <summary>Specifies the distance between two levels in the model.</summary>
        public static T LevelDistance<T>(this T hierarchicalLayout, float value) where T : HierarchicalLayout
        {
            hierarchicalLayout.LevelDistance = value;
            return hierarchicalLayout;
        }

        /// <summary>Specifies how far link bend points should stay from node centers.</summary>
        public static T LinkBendFactor<T>(this T hierarchicalLayout, float value) where T : HierarchicalLayout
        {
            hierarchicalLayout.LinkBendFactor = value;
            return hierarchicalLayout;
        }

    }

    /// <summary>
    /// Orientation and NodeDistance return OneWayLayout, so subclass members drop out of the chain
    /// after them.
    /// </summary>
    public static class OneWayLayoutExtensions
    {
        /// <summary>Specifies whether first 'smooth' the links before applying the layout.</summary>
        public static T RoundedLinks<T>(this T oneWayLayout, bool value) where T : OneWayLayout
        {
            oneWayLayout.RoundedLinks = value;
            return oneWayLayout;
        }

        /// <summary>Specifies whether to arrange the nodes horizontally or vertically.</summary>
        public static OneWayLayout Orientation(this OneWayLayout oneWayLayout, Orientation value)
        {
            oneWayLayout.Orientation = value;
            return oneWayLayout;
        }

        /// <summary>Specifies the distance between nodes that lie on the same line or column.</summary>
        public static OneWayLayout NodeDistance(this OneWayLayout oneWayLayout, float value)
        {
            oneWayLayout.NodeDistance = value;
            return oneWayLayout;
        }

    }

    /// <summary>
    /// Padding is the only setter that loses the subclass type.
    /// </summary>
    public static class OrthogonalLayoutExtensions
    {
        /// <summary>Specifies whether the orthogonal graph should be obtained by using the diagram links' directions, or disregarding them.</summary>
        public static T Directed<T>(this T orthogonalLayout, bool value) where T : OrthogonalLayout
        {
            orthogonalLayout.Directed = value;
            return orthogonalLayout;
        }

        /// <summary>Specifies whether to refine the orthogonal graph, i.e, split it into more orthogonal edges.</summary>
        public static T Refine<T>(this T orthogonalLayout, bool value) where T : OrthogonalLayout
        {
            orthogonalLayout.Refine = value;
            return orthogonalLayout;
        }

        /// <summary>Specifies the distance between nodes and reserved regions for links.</summary>
        public static OrthogonalLayout Padding(this OrthogonalLayout orthogonalLayout, float value)
        {
            orthogonalLayout.Padding = value;
            return orthogonalLayout;
        }

        /// <summary>Specifies the minimal width or height of a lane. If lane capacity exceeds its size, the lane grows. However, lane size cannot grow more than twice the value of this property.</summary>
        public static T MinLaneSize<T>(this T orthogonalLayout, float value) where T : OrthogonalLayout
        {
            orthogonalLayout.MinLaneSize = value;
            return orthogonalLayout;
        }

        /// <summary>If set, the orthogonal layout algorithm will try to reduce the number of link bends, at the expense of sometimes longer links.</summary>
        public static T MinimizeLinkBends<T>(this T orthogonalLayout, bool value) where T : OrthogonalLayout
        {
            orthogonalLayout.MinimizeLinkBends = value;
            return orthogonalLayout;
        }

    }

    /// <summary>
    /// GridSize, RandomSeed, Orientation, Direction, LayerDistance and NodeDistance all return
    /// OrthogonalRouter. Call the generic setters first when working with a subclass.
    /// </summary>
    public static class OrthogonalRouterExtensions
    {
        /// <summary>Specifies the distance between parallel link segments.</summary>
        public static T BendDistance<T>(this T orthogonalRouter, float value) where T : OrthogonalRouter
        {
            orthogonalRouter.BendDistance = value;
            return orthogonalRouter;
        }

        /// <summary>Specifies the node position adjustment used in the router.</summary>
        public static OrthogonalRouter GridSize(this OrthogonalRouter orthogonalRouter, float value)
        {
            orthogonalRouter.GridSize = value;
            return orthogonalRouter;
        }

        /// <summary>Specifies the seed used in the random number generation.</summary>
        public static OrthogonalRouter RandomSeed(this OrthogonalRouter orthogonalRouter, int value)
        {
            orthogonalRouter.RandomSeed = value;
            return orthogonalRouter;
        }

        /// <summary>Specifies whether to arrange the nodes horizontally or vertically.</summary>
        public static OrthogonalRouter Orientation(this OrthogonalRouter orthogonalRouter, Orientation value)
        {
            orthogonalRouter.Orientation = value;
            return orthogonalRouter;
        }

        /// <summary>Specifies the direction in which the nodes should be laid out.</summary>
        public static OrthogonalRouter Direction(this OrthogonalRouter orthogonalRouter, Direction value)
        {
            orthogonalRouter.Direction = value;
            return orthogonalRouter;
        }

        /// <summary>Specifies the distance between layers.</summary>
        public static OrthogonalRouter LayerDistance(this OrthogonalRouter orthogonalRouter, float value)
        {
            orthogonalRouter.LayerDistance = value;
            return orthogonalRouter;
        }

        /// <summary>Specifies the distance between two nodes on the same layer.</summary>
        public static OrthogonalRouter NodeDistance(this OrthogonalRouter orthogonalRouter, float value)
        {
            orthogonalRouter.NodeDistance = value;
            return orthogonalRouter;
        }

        /// <summary>Specifies whether the link's endpointers should be changed, so that they start and end inside node borders.</summary>
        public static T PutEndPointsAtNodeBorders<T>(this T orthogonalRouter, bool value) where T : OrthogonalRouter
        {
            orthogonalRouter.PutEndPointsAtNodeBorders = value;
            return orthogonalRouter;
        }

        /// <summary>Specifies the orientation of all links routed from the source node.</summary>
        public static T StartOrientation<T>(this T orthogonalRouter, IxvoTran.Diagramming.Orientation value) where T : OrthogonalRouter
        {
            orthogonalRouter.StartOrientation = value;
            return orthogonalRouter;
        }

        /// <summary>Specifies the orientation of all links routed from the target node.</summary>
        public static T EndOrientation<T>(this T orthogonalRouter, IxvoTran.Diagramming.Orientation value) where T : OrthogonalRouter
        {
            orthogonalRouter.EndOrientation = value;
            return orthogonalRouter;
        }

    }

    /// <summary>
    /// About half of these setters are non-generic. Each of those ends subclass typing for the rest
    /// of the chain.
    /// </summary>
    public static class SpringLayoutExtensions
    {
        /// <summary>Specifies elasticity as extension per 1 unit of the link's intrinsic length and new length after removing one of the links.</summary>
        public static T Stretch<T>(this T springLayout, double value) where T : SpringLayout
        {
            springLayout.Stretch = value;
            return springLayout;
        }

        /// <summary>Specifies how many times nodes will be positioned on the diagram panel.</summary>
        public static T IterationCount<T>(this T springLayout, int value) where T : SpringLayout
        {
            springLayout.IterationCount = value;
            return springLayout;
        }

        /// <summary>Specifies the minimum distance between two nodes, unconnected by a link.</summary>
        public static SpringLayout NodeDistance(this SpringLayout springLayout, float value)
        {
            springLayout.NodeDistance = value;
            return springLayout;
        }

        /// <summary>Specifies whether links should be placed so that link crossing is minimized.</summary>
        public static T MinimizeCrossings<T>(this T springLayout, bool value) where T : SpringLayout
        {
            springLayout.MinimizeCrossings = value;
            return springLayout;
        }

        /// <summary>Specifies whether the layout treats groups of distantly clustered by nodes as one common node.</summary>
        public static T EnableClusters<T>(this T springLayout, bool value) where T : SpringLayout
        {
            springLayout.EnableClusters = value;
            return springLayout;
        }

        /// <summary>Specifies whether the algorithm should consider all graph components when 'pulling' nodes.</summary>
        public static SpringLayout SplitGraph(this SpringLayout springLayout, bool value)
        {
            springLayout.SplitGraph = value;
            return springLayout;
        }

        /// <summary>Specifies opposition per 1 unit of the squared distance between the nodes on the diagram panel.</summary>
        public static T RepulsionFactor<T>(this T springLayout, double value) where T : SpringLayout
        {
            springLayout.RepulsionFactor = value;
            return springLayout;
        }

        /// <summary>Specifies the seed used in the random generation of numbers that determine where the nodes would initially be placed.</summary>
        public static SpringLayout RandomSeed(this SpringLayout springLayout, int value)
        {
            springLayout.RandomSeed = value;
            return springLayout;
        }

        /// <summary>Specifies whether the initial placement of the node shapes should be random or by CenterZ. Only the nodes which are not explicitly positioned within LayoutArea will be randomized/by CenterZ.</summary>
        public static SpringLayout Randomize(this SpringLayout springLayout, bool value)
        {
            springLayout.Randomize = value;
            return springLayout;
        }

        /// <summary>Specifies a sub-diagram Rectangle to be positioned and arranged, using spring algorithm.</summary>
        public static SpringLayout LayoutArea(this SpringLayout springLayout, System.Drawing.RectangleF value)
        {
            springLayout.LayoutArea = value;
            return springLayout;
        }

        /// <summary>Specifies which algorithm the layout will apply.</summary>
        public static T LayoutMethod<T>(this T springLayout, IxvoTran.Layout.SpringLayoutMethod value) where T : SpringLayout
        {
            springLayout.LayoutMethod = value;
            return springLayout;
        }

        /// <summary>Specifies a root node to be used.</summary>
        public static SpringLayout Root(this SpringLayout springLayout, DiagramNode value)
        {
            springLayout.Root = value;
            return springLayout;
        }

        /// <summary>Specifies whether the algorithm should arrange the nodes in 3D space.</summary>
        public static T Layout3D<T>(this T springLayout, bool value) where T : SpringLayout
        {
            springLayout.Layout3D = value;
            return springLayout;
        }

        /// <summary>Specifies a surface type. See the Layout.Layout3D.Surface for the list of available types.</summary>
        public static T Surface<T>(this T springLayout, IxvoTran.Layout.Layout3D.Surface value) where T : SpringLayout
        {
            springLayout.Surface = value;
            return springLayout;
        }

        /// <summary>Specifies the link type that affects the elasticity applied when computing the positions of the nodes.</summary>
        public static T LinkType<T>(this T springLayout, SpringLayoutLinkType value) where T : SpringLayout
        {
            springLayout.LinkType = value;
            return springLayout;
        }

    }

    /// <summary>
    /// Direction, Orientation and NodeDistance return SwimlaneLayout. The remaining setters
    /// preserve T.
    /// </summary>
    public static class SwimlaneLayoutExtensions
    {
        /// <summary>Specifies whether the nodes are sorted horizontally or vertically.</summary>
        public static SwimlaneLayout Direction(this SwimlaneLayout swimlaneLayout, Direction value)
        {
            swimlaneLayout.Direction = value;
            return swimlaneLayout;
        }

        /// <summary>Specifies whether the mayor lanes are placed next to each other vertically or horizontally.</summary>
        public static SwimlaneLayout Orientation(this SwimlaneLayout swimlaneLayout, Orientation value)
        {
            swimlaneLayout.Orientation = value;
            return swimlaneLayout;
        }

        /// <summary>Specifies a swimlane grid used for sorting and arranging nodes.</summary>
        public static T SwimlaneGrid<T>(this T swimlaneLayout, ISwimlaneGrid value) where T : SwimlaneLayout
        {
            swimlaneLayout.SwimlaneGrid = value;
            return swimlaneLayout;
        }

        /// <summary>Specifies the distance between neighboring lanes.</summary>
        public static T LaneDistance<T>(this T swimlaneLayout, float value) where T : SwimlaneLayout
        {
            swimlaneLayout.LaneDistance = value;
            return swimlaneLayout;
        }

        /// <summary>Specifies the distance between neighboring nodes in the same lane.</summary>
        public static SwimlaneLayout NodeDistance(this SwimlaneLayout swimlaneLayout, float value)
        {
            swimlaneLayout.NodeDistance = value;
            return swimlaneLayout;
        }

        /// <summary>Specifies whether empty lanes should be collapsed.</summary>
        public static T CollapseEmptyLanes<T>(this T swimlaneLayout, bool value) where T : SwimlaneLayout
        {
            swimlaneLayout.CollapseEmptyLanes = value;
            return swimlaneLayout;
        }

        /// <summary>Specifies whether nodes are compacted so that a main lane's size is as small as required.</summary>
        public static T CompactNodes<T>(this T swimlaneLayout, bool value) where T : SwimlaneLayout
        {
            swimlaneLayout.CompactNodes = value;
            return swimlaneLayout;
        }

        /// <summary>Specifies whether lanes maintain their size during the layout.</summary>
        public static T KeepLaneSizes<T>(this T swimlaneLayout, bool value) where T : SwimlaneLayout
        {
            swimlaneLayout.KeepLaneSizes = value;
            return swimlaneLayout;
        }

        /// <summary>Specifies whether nodes should be drawn in positions that do not depend on their default sorting order.</summary>
        public static T CustomSortOrder<T>(this T swimlaneLayout, bool value) where T : SwimlaneLayout
        {
            swimlaneLayout.CustomSortOrder = value;
            return swimlaneLayout;
        }

    }

    /// <summary>
    /// MultipleGraphsPlacement and BendAdjacentLinks preserve T. The other setters return
    /// TopologicalLayout.
    /// </summary>
    public static class TopologicalLayoutExtensions
    {
        /// <summary>
        /// Sets how separate graph components are placed relative to each other. It returns the
        /// same instance, like the other setters here.
        /// </summary>
        public static T MultipleGraphsPlacement<T> (this 
        T topologicalLayout, MultipleGraphsPlacement value) where T : TopologicalLayout
        {
            topologicalLayout.MultipleGraphsPlacement = value;
            return topologicalLayout;
        }

        /// <summary>Specifies whether the algorithm should consider all graph components when placing nodes and links.</summary>
        public static TopologicalLayout SplitGraph(this TopologicalLayout topologicalLayout, bool value)
        {
            topologicalLayout.SplitGraph = value;
            return topologicalLayout;
        }

        /// <summary>Specifies whether to arrange the nodes horizontally or vertically.</summary>
        public static TopologicalLayout Orientation(this TopologicalLayout topologicalLayout, Orientation value)
        {
            topologicalLayout.Orientation = value;
            return topologicalLayout;
        }

        /// <summary>Specifies whether to lay out nodes top-down or bottom-up, left-to-right or right-to-left.</summary>
        public static TopologicalLayout Direction(this TopologicalLayout topologicalLayout, Direction value)
        {
            topologicalLayout.Direction = value;
            return topologicalLayout;
        }

        /// <summary>Specifies the distance between nodes.</summary>
        public static TopologicalLayout NodeDistance(this TopologicalLayout topologicalLayout, float value)
        {
            topologicalLayout.NodeDistance = value;
            return topologicalLayout;
        }

        /// <summary>Specifies whether to add bendpoint to link that are adjacent to a separated node.</summary>
        public static T BendAdjacentLinks<T>(this T topologicalLayout, bool value) where T : TopologicalLayout
        {
            topologicalLayout.BendAdjacentLinks = value;
            return topologicalLayout;
        }

    }

    /// <summary>
    /// Root, KeepRootPosition, LevelDistance and NodeDistance return TreeLayout. Call
    /// subclass-typed setters before them.
    /// </summary>
    public static class TreeLayoutExtensions
    {
        /// <summary>Specifies the root of the layout.</summary>
        public static TreeLayout Root(this TreeLayout treeLayout, DiagramNode value)
        {
            treeLayout.Root = value;
            return treeLayout;
        }

        /// <summary>Specifies whether the root should keep its original position.</summary>
        public static TreeLayout KeepRootPosition(this TreeLayout treeLayout, bool value)
        {
            treeLayout.KeepRootPosition = value;
            return treeLayout;
        }

        /// <summary>Specifies the layout type of the tree.</summary>
        public static T Type<T>(this T treeLayout, TreeLayoutType value) where T : TreeLayout
        {
            treeLayout.Type = value;
            return treeLayout;
        }

        /// <summary>Specifies whether the tree's links should be drawn, lines or polylines.</summary>
        public static T LinkStyle<T>(this T treeLayout, TreeLayoutLinkType value) where T : TreeLayout
        {
            treeLayout.LinkStyle = value;
            return treeLayout;
        }

        /// <summary>Specifies the distance between two levels in the tree.</summary>
        public static TreeLayout LevelDistance(this TreeLayout treeLayout, float value)
        {
            treeLayout.LevelDistance = value;
            return treeLayout;
        }

        /// <summary>Specifies the distance between two nodes on the same level.</summary>
        public static TreeLayout NodeDistance(this TreeLayout treeLayout, float value)
        {
            treeLayout.NodeDistance = value;
            return treeLayout;
        }

        /// <summary>Specifies the link offset to the side when the links are drawn as a polygonal chain.</summary>
        public static T StretchFactor<T>(this T treeLayout, float value) where T : TreeLayout
        {
            treeLayout.StretchFactor = value;
            return treeLayout;
        }

        /// <summary>Specifies the direction of layout.</summary>
        public static T Direction<T>(this T treeLayout, TreeLayoutDirections value) where T : TreeLayout
        {
            treeLayout.Direction = value;
            return treeLayout;
        }

        /// <summary>Specifies if need to reverse the links in a tree or not.</summary>
        public static T ReversedLinks<T>(this T treeLayout, bool value) where T : TreeLayout
        {
            treeLayout.ReversedLinks = value;
            return treeLayout;
        }

        /// <summary>Specifies if the direction of the links inside a tree structure should be ignoring; that is the layout engine will treat directed and undirected (true / false).</summary>
        public static T IgnoreLinkDirection<T>(this T treeLayout, bool value) where T : TreeLayout
        {
            treeLayout.IgnoreLinkDirection = value;
            return treeLayout;
        }

        /// <summary>Specifies the balance of the tree structure.</summary>
        public static T Balance<T>(this T treeLayout, TreeLayoutBalance value) where T : TreeLayout
        {
            treeLayout.Balance = value;
            return treeLayout;
        }

        /// <summary>Specifies whether there should be assistants when drawing a tree structure.</summary>
        public static T EnableAssistants<T>(this T treeLayout, bool value) where T : TreeLayout
        {
            treeLayout.EnableAssistants = value;
            return treeLayout;
        }

        /// <summary>Specifies the compactness of assistants, if any, when drawing a tree structure.</summary>
        public static T CompactAssistants<T>(this T treeLayout, bool value) where T : TreeLayout
        {
            treeLayout.CompactAssistants = value;
            return treeLayout;
        }

        /// <summary>Specifies the distance between 2 links, which have the same point to connect to(only work with static links).</summary>
        public static T LinkOffset<T>(this T treeLayout, float value) where T : TreeLayout
        {
            treeLayout.LinkOffset = value;
            return treeLayout;
        }

    }

    /// <summary>
    /// Orientation and Padding return TreeMapLayout.
    /// </summary>
    public static class TreeMapLayoutExtensions
    {
        /// <summary>Specifies whether tree nodes is arranged horizontally or vertically.</summary>
        public static TreeMapLayout Orientation(this TreeMapLayout treeMapLayout, Orientation value)
        {
            treeMapLayout.Orientation = value;
            return treeMapLayout;
        }

        /// <summary>Specifies whether tree nodes in a group are as close to a square as possible.</summary>
        public static T Squarify<T>(this T treeMapLayout, bool value) where T : TreeMapLayout
        {
            treeMapLayout.Squarify = value;
            return treeMapLayout;
        }

        /// <summary>Specifies the distance between nodes.</summary>
        public static TreeMapLayout Padding(this TreeMapLayout treeMapLayout, float value)
        {
            treeMapLayout.Padding = value;
            return treeMapLayout;
        }

        /// <summary>Specifies a layout area in which nodes are arranged automatically.</summary>
        public static T LayoutArea<T>(this T treeMapLayout, System.Nullable<System.Drawing.RectangleF> value) where T : TreeMapLayout
        {
            treeMapLayout.LayoutArea = value;
            return treeMapLayout;
        }

        /// <summary>Specifies the distance between container node and sub nodes.</summary>
        public static T ContainerPadding<T>(this T treeMapLayout, float value) where T : TreeMapLayout
        {
            treeMapLayout.ContainerPadding = value;
            return treeMapLayout;
        }

    }

    /// <summary>
    /// Orientation and GridSize return TriangularLayout. BendNonplanarLinks preserves T.
    /// </summary>
    public static class TriangularLayoutExtensions
    {
        /// <summary>Specifies whether to arrange the nodes horizontally or vertically.</summary>
        public static TriangularLayout Orientation(this TriangularLayout triangularLayout, Orientation value)
        {
            triangularLayout.Orientation = value;
            return triangularLayout;
        }

        /// <summary>Specifies whether all nonplanar links should be bent at the points where they intersect.</summary>
        public static T BendNonplanarLinks<T>(this T triangularLayout, bool value) where T : TriangularLayout
        {
            triangularLayout.BendNonplanarLinks = value;
            return triangularLayout;
        }

        /// <summary>Specifies a value by which node positions will be aligned to a grid.</summary>
        public static TriangularLayout GridSize(this TriangularLayout triangularLayout, float value)
        {
            triangularLayout.GridSize = value;
            return triangularLayout;
        }

    }
}
