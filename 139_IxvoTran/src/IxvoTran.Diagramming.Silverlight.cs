using System.Collections.Generic;
using System.Windows;

namespace IxvoTran
{
    internal enum AccessType
    {
        Public,
        Private,
        Internal
    }
}

namespace IxvoTran.Diagramming
{
    public enum ExpandButtonPosition
    {
        OuterRight,
        OuterLowerRight,
        OuterUpperRight,
        OuterBottom,
        OuterLeft,
        OuterLowerLeft,
        OuterUpperLeft,
        OuterTop
    }

    public enum LinkShape
    {
        Bezier,
        Polyline,
        Cascading
    }

    /// <summary>
    /// Each single handle owns one bit, so handles can be combined with |. The named groups below
    /// are fixed sums of those bits and must be recomputed if a bit value changes.
    /// </summary>
    [System.Flags]
    public enum AdjustmentHandles
    {
        None = 0,
        ResizeTopLeft = 1,
        ResizeTopRight = 2,
        ResizeBottomRight = 4,
        ResizeBottomLeft = 8,
        ResizeTopCenter = 16,
        ResizeMiddleRight = 32,
        ResizeBottomCenter = 64,
        ResizeMiddleLeft = 128,
        Move = 256,
        Rotate = 512,
        /// <summary>
        /// Sets all ten bits 2^0 through 2^9: 255 for the eight resize handles, plus Move (256) and
        /// Rotate (512), gives 1023.
        /// </summary>
        All = 1023,
        /// <summary>
        /// The three left-side handles: ResizeTopLeft + ResizeBottomLeft + ResizeMiddleLeft = 1 + 8
        /// + 128 = 137.
        /// </summary>
        LeftHandles = 137,
        /// <summary>
        /// The three right-side handles: ResizeTopRight + ResizeBottomRight + ResizeMiddleRight = 2
        /// + 4 + 32 = 38.
        /// </summary>
        RightHandles = 38,
        /// <summary>
        /// The three top handles: ResizeTopLeft + ResizeTopRight + ResizeTopCenter = 1 + 2 + 16 =
        /// 19.
        /// </summary>
        TopHandles = 19,
        /// <summary>
        /// The three bottom handles: ResizeBottomRight + ResizeBottomLeft + ResizeBottomCenter = 4
        /// + 8 + 64 = 76.
        /// </summary>
        BottomHandles = 76,
        /// <summary>
        /// The four corner handles, 1 + 2 + 4 + 8 = 15.
        /// </summary>
        CornerHandles = 15,
        /// <summary>
        /// The four edge-middle handles, 16 + 32 + 64 + 128 = 240.
        /// </summary>
        MiddleHandles = 240,
        /// <summary>
        /// All eight resize handles, 15 + 240 = 255, without Move or Rotate.
        /// </summary>
        ResizeHandles = 255,
        /// <summary>
        /// Every resize handle that changes width: the corners plus ResizeMiddleLeft and
        /// ResizeMiddleRight, 15 + 32 + 128 = 175. It is 255 minus the top and bottom center
        /// handles (16 + 64).
        /// </summary>
        WidthHandles = 175,
        /// <summary>
        /// Every resize handle that changes height: the corners plus ResizeTopCenter and
        /// ResizeBottomCenter, 15 + 16 + 64 = 95.
        /// </summary>
        HeightHandles = 95,
    }

    public enum Action
    {
        None,
        Create,
        Modify,
        Split,
    }

    /// <summary>
    /// The numbers are explicit and not contiguous, so new members must not reuse an existing
    /// value. Modify = 0 is the default.
    /// </summary>
    public enum Behavior
    {
        Modify = 0,
        DrawShapes = 1,
        DrawLinks = 2,
        LinkShapes = 3,
        LinkTables = 4,
        DrawTables = 5,
        DrawControls = 6,
        LinkControls = 7,
        DoNothing = 8,
        Custom = 9,
        DrawContainers = 10,
        LinkContainers = 11,
        Pan = 12,
        DrawTreeViews = 13,
        LinkTreeViews = 14,
        SelectOnly = 17,
        Magnify = 18,
    }

    public interface ILinkRouter
    {
        bool RouteLink(DiagramLink link);

        void RouteLinks(DiagramLinkCollection links);

        void Suspend();

        /// <summary>
        /// Pairs with Suspend. The flag decides whether links held back while suspended are routed
        /// now.
        /// </summary>
        void Resume(bool routeDeferredLinks);

        Diagram Diagram { get; set; }
    }

    public enum DirectionConstraint
    {        
        None,

        Horizontal,

        Vertical,
    }

    public enum SimpleShape
    {        
        Rectangle,

        RoundedRectangle,
    }

    internal enum ActionEnum
    {
        Leave,
        Init,
        Move,
        Release
    }

    public interface InplaceEditable
    {
        string GetTextToEdit();

        void SetEditedText(string newText);

        Rect GetEditRect(Point mousePosition);

        DiagramItem GetDiagramItem();
    }

    public enum Granularity
    {
        CoarseGrained,
        Normal,
        FineGrained,
    }

    public enum StringAlignment
    {
        Near,
        Center,
        Far,
    }

    internal enum RuntimeDataKey
    {
        LinkCrossings,

        LayoutData,

        ModifiedThroughGroup,
    }

    public enum TreeViewConnectionStyle
    {
        Node,
        Items
    }

    /// <summary>
    /// Here Auto = 0, Horizontal = 1 and Vertical = 2. IxvoTran.Diagramming.Layout.Orientation
    /// uses Vertical = 0 and Horizontal = 1, so a plain numeric cast between the two enums maps
    /// values to the wrong member. Convert by name or with an explicit mapping.
    /// </summary>
    public enum Orientation
    {
        Auto,

        Horizontal,

        Vertical,
    }

    public enum DelKeyAction
    {
        None,
        DeleteActiveItem,
        DeleteSelectedItems,
    }

    internal enum RefreshScaleElement
    {
        All,

        MarksProjection,

        CursorProjection,

        SelectionProjection,

        ScaleBackground,
    }

    public enum ExpandButtonAction
    {
        ExpandTreeBranch,
        RaiseEvents,
    }

    public enum HandlesStyle
    {
        Invisible,
        SquareHandles,
        DashFrame,
        HatchFrame,
        HatchHandles,
        HatchHandles2,
        HatchHandles3,
        MoveOnly,
        EasyMove,
        SquareHandles2,
        InvisibleMove,
    }

    public enum HitTestPriority
    {
        ZOrder, NodesBeforeLinks
    }

    public enum ShowAnchors
    {
        /// <summary>
        /// These values are not flags and 3 is unused. Always = 0 is what default(ShowAnchors) and
        /// an unassigned field hold.
        /// </summary>
        Always = 0, Never = 1, Auto = 2, Selected = 4
    }

    public enum TableConnectionStyle
    {
        Table, Rows, Both
    }

    public delegate void AreaEventHandler(object sender, AreaEventArgs e);

    /// <summary>
    /// The messages ending in ": " are prefixes meant to have details appended. emptyQuery is a
    /// complete sentence on its own.
    /// </summary>
    internal static class GQueryMessages
    {
        public const string wrongSiquence = "Wrong sequence: ";
        public const string incorrectQuery = "Incorrect query sintax: ";
        public const string emptyQuery = "No query to be executed.";
        public const string problemPos = "problem at position: ";
        public const string predicateError = "Error in the following part of the query: ";
    }

    #region Data Binding

    public delegate DiagramNode InstantiateNode(object dataItem);
    public delegate DiagramLink InstantiateLink(object dataItem);
    public delegate object InstantiateNodeData(DiagramNode node);
    public delegate object InstantiateLinkData(DiagramLink link);
    public delegate Rect ResolveNodePosition(object dataItem);
    public delegate void ItemEventHandler<T>(object sender, ItemEventArgs<T> e);

    #endregion

    #region Routing

    public enum LinkCrossings
    {
        Straight,

        Arcs,

        Cut,
    }

    public enum SaveToStringFormat
    {
        Base64,

        Xml
    }


    public enum GridStyle
    {
        Points, Lines, Crosses
    }

    public enum MarkStyle
    {
        None, Cross, X, Circle, Rectangle
    }

    /// <summary>
    /// Value 3 is unused. Center = 0 is the default.
    /// </summary>
    public enum ImageAlign
    {
        Center = 0,
        Fit = 1,
        Stretch = 2,
        TopLeft = 4,
        BottomLeft = 5,
        TopRight = 6,
        BottomRight = 7,
        TopCenter = 8,
        BottomCenter = 9,
        MiddleLeft = 10,
        MiddleRight = 11,
    }

    public enum Anchoring
    {
        /// <summary>
        /// Link ignores its anchors when resizing items.
        /// </summary>
        Ignore,

        /// <summary>
        /// Link keeps its anchors.
        /// </summary>
        Keep,

        /// <summary>
        /// Link ignores old anchor time and reassigns as soon as possible.
        /// </summary>
        Reassign,
    }

    public enum RelativeToLink
    {
        Segment,
        ControlPoint,
        LinkLength,
    }

    /// <summary>
    /// Determines what actions trigger a a re-routing of a link.
    /// </summary>
    public enum RerouteLinks
    {
        /// <summary>
        /// Link is not rerouted automatically.
        /// </summary>
        Never = 0,

        /// <summary>
        /// Link is rerouted when one of the nodes it links is modified.
        /// </summary>
        WhenModified = 1,

        /// <summary>
        /// Link is rerouted when it intersects a node.
        /// </summary>
        WhenIntersectNode = 2,

        /// <summary>
        /// Link is rerouted while it is being created.
        /// </summary>
        WhileCreating = 4
    }


    public enum AutoResize
    {
        /// <summary>
        /// Table is not resized automatically.
        /// </summary>
        None,

        /// <summary>
        /// Table is only resized on the right and bottom border.
        /// </summary>
        RightAndDown,

        /// <summary>
        /// Table may be resized on all directions.
        /// </summary>
        AllDirections,    
    }

    public enum Alignment
    {
        Near,

        Far,
    }
    

    #region Changes from version 2.0


    public enum ModificationStart
    {
        SelectedOnly,

        AutoHandles,
    }

    /// <summary>
    /// Each button is a distinct power of two, from 2^20 (Left) to 2^24 (XButton2), with None = 0.
    /// OR-ing buttons therefore yields a value that no single member equals.
    /// </summary>
    public enum MouseButton
    {
        None = 0,
        Left = 1048576,
        Right = 2097152,
        Middle = 4194304,
        XButton1 = 8388608,
        XButton2 = 16777216,
    }

    internal enum ArrowHead
    {
        None,
        Arrow,
        Triangle,
        Circle,
        Tetragon,
        Rhombus,
        BowArrow,
        PointerArrow,
        Pentagon,
        DoubleArrow,
        Reversed,
        RevTriangle,
        Quill,
        RevWithLine,
        RevWithCirc,
        BackSlash,
        Slash,
        DefaultFlow,
        CenteredCircle
    }

    internal enum AnchorPosition
    {
        NoAnchor,
        HorzCenter,
        VertCenter,
        LeftCenter,
        RightCenter,
        TopCenter,
        BottomCenter
    }

    public enum RulerUnit
    {
        Point,
        Pixel,
        Millimeter,
        Inch,
        Percent
    }

    public enum GlassEffectType
    {
        Type1,
        Type2,
        Type3,
        Type4
    }

    internal delegate void VisitOperation(DiagramItem item);

    internal delegate void VisitOperationIntr(DiagramItem item, InteractionState ist);

    #endregion

    #endregion

}
namespace IxvoTran.Diagramming.Lanes
{
    public delegate void CellBoundsEventHandler(object sender, CellBoundsEventArgs e);

    public enum ResizeType
    {
        Fixed,

        Proportional,
    }

    public interface ICell
    {
        Style Style { get; set; }
    }
}
namespace IxvoTran.Diagramming.Layout
{

    internal static class CascadeLayoutDefaults
    {
        public const double Padding = 55;
    }

    internal static class CircularLayoutDefaults
    {
        public const double Radius = 225;
    }

    /// <summary>
    /// Specifies a link direction.
    /// </summary>
    public enum Direction
    {
        Straight,

        Reversed,
    }

    internal static class FlowChartLayoutDefaults
    {
        public const double NodeDistance = 75;
        public const double LinkPadding = 15;
        public const double BranchPadding = 45;
    }

    internal static class GridLayoutDefaults
    {
        public const double GridSize = 96;
    }

    internal static class HierarchicalLayoutDefaults
    {
        public const double LevelDistance = 150;
    }

    /// <summary>
    /// Written out, these weights are 560000, 42000, 0.02, 320000, 1200000 and 150000.
    /// </summary>
    internal static class AnnealLayoutDefaults
    {
        public const double DistributionFactor = 56e4;
        public const double BoundaryFactor = 42000d;
        public const double LinkLengthFactor = 2e-2;
        public const double NodeLinkDistFactor = 32e4;
        public const double CrossingLinksCost = 1.2e6;
        public const double NodeLinkCrossingCost = 150000d;
    }

    /// <summary>
    /// Represents a layered layout link type.
    /// </summary>
    public enum LayeredLayoutLinkType
    {
        Straight,
        Cascading
    }

    internal interface IFactory
    {
        IxvoTran.Layout.INode CreateNode(object node, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks,
                         bool containersAsSingleNodes, bool ignoreRepeatingLinks);

        IxvoTran.Layout.ILink CreateLink(object link, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks,
                         bool containersAsSingleNodes, bool ignoreRepeatingLinks);

        void FinalizeCreation(bool replaceRoundedLinks);

        IxvoTran.Layout.NodeCollection Nodes { get; }

        IxvoTran.Layout.LinkCollection Links { get; }

        IDictionary<object, object> Items { get; }

        List<IxvoTran.Layout.ILink> IgnoredLinks { get; }

        Dictionary<IxvoTran.Layout.ILink, List<IxvoTran.Layout.ILink>> IgnoredLinksMap { get; }
    }

    internal interface IFactoryObject
    {
        void Finalize(IFactory factory);
    }

    public interface ILayout
    {
        bool Arrange(Diagram diagram);

        bool Arrange(VirtualizingDiagram diagram);

        LayoutNode LayoutNode { get; set; }

        LayoutLink LayoutLink { get; set; }
    }

    public interface ISwimlaneGrid
    {
        /// <summary>
        /// Sets the number of rows that will be used to layout the nodes. Each row is a category.
        /// </summary>
        void SetRowCount(int value);

        int GetRowCount();

        /// <summary>
        /// Sets the number of columns that will be used to layout the nodes of a category. Each row is a category.
        /// </summary>
        void SetColumnCount(int value);

        int GetColumnCount();

        void SetRowHeight(int index, double value);

        void SetColumnWidth(int index, double value);

        double GetRowHeight(int index);

        double GetColumnWidth(int index);

        void SetLeftMargin(double value);

        void SetTopMargin(double value);
    }

    /// <summary>
    /// An event handler, invoked during a layout operation.
    /// </summary>
    public delegate void LayoutProgress(int current, int total);

    /// <summary>
    /// An event handler, invoked after the position and size of a node is computed.
    /// </summary>
    public delegate void LayoutNode(object node, Rect oldBounds);

    /// <summary>
    /// An event handler, invoked after the route of a link is computed.
    /// </summary>
    public delegate void LayoutLink(object link);

    /// <summary>
    /// An event handler, called when the subgraph(s) in a layout should be arranged.
    /// </summary>
    public delegate bool LayoutSubgraph(Diagram diagram, System.Collections.IEnumerable items);

    public enum MultipleGraphsPlacement
    {
        Vertical,
        Horizontal,
        MinimalArea,
        VerticalSortDescending,
        VerticalSortAscending,
        HorizontalSortDescending,
        HorizontalSortAscending,
    }

    internal static class OneWayLayoutDefaults
    {
        public const double NodeDistance = 60;
    }

    /// <summary>
    /// Vertical = 0 and Horizontal = 1, the reverse of the Horizontal and Vertical values in
    /// IxvoTran.Diagramming.Orientation, which also has Auto = 0. The member order matches
    /// IxvoTran.Layout.Orientation, so casts between those two keep their meaning.
    /// </summary>
    public enum Orientation
    {
        Vertical,
        Horizontal,
    }

    /// <summary>
    /// Default values for the OrthogonalLayout properties.
    /// </summary>
    internal static class OrthogonalLayoutDefaults
    {
        public const double Padding = 55;
        public const double MinLaneSize = 35;
    }

    /// <summary>
    /// The 96f literals are float constants widened to double. 96 is exact in both types, so no
    /// precision is lost.
    /// </summary>
    internal static class OrthogonalRouterDefaults
    {
        public const double GridSize = 96;
        public const double NodeDistance = 96f;
        public const double LayerDistance = 96f;
    }

    internal static class SolarLayoutDefaults
    {
        public const double NodeDistance = 30;
        public const double LevelDistance = 30;
    }

    public enum SpringLayoutLinkType
    {
        Straight,
        Rounded
    }

    internal static class SpringLayoutDefaults
    {
        public const double NodeDistance = 96;
        public const double RepulsionFactor = 0.0d;
        public const bool MinimizeCrossings = false;
    }

    internal static class LayeredLayoutDefaults
    {
        public const double NodeDistance = 96;
        public const double LayerDistance = 64;
    }

    internal static class SwimlaneLayoutDefaults
    {
        public const double LaneDistance = 75;
        public const double NodeDistance = 92;
    }

    internal static class TopologicalLayoutDefaults
    {
        public const double NodeDistance = 75;
    }

    /// <summary>
    /// The members are in the same order as IxvoTran.Layout.TreeLayoutBalance, so both enums have
    /// the same underlying values. A cast between them stays correct only while the order is kept
    /// identical.
    /// </summary>
    public enum TreeLayoutBalance
    {
        Original,
        Reversed,
        LeftHeavy,
        RightHeavy,
    }

    internal static class TreeLayoutDefaults
    {
        public const double NodeDistance = 48;
        public const double LevelDistance = 48;
    }

    /// <summary>
    /// Each direction is a separate bit, so values can be combined. For example, TopToBottom |
    /// LeftToRight = 5. There is no zero member, so default(TreeLayoutDirections) names no
    /// direction.
    /// </summary>
    [System.Flags]
    public enum TreeLayoutDirections
    {
        TopToBottom = 1,
        BottomToTop = 2,
        LeftToRight = 4,
        RightToLeft = 8,
    }

    public enum TreeLayoutLinkType
    {
        Straight,
        Cascading2,
        Cascading3,
        Rounded
    }

    public enum TreeLayoutType
    {
        Cascading,
        Centered,
        Radial,
        HorizontalVertical
    }

    internal static class TriangularLayoutDefaults
    {
        public const double GridSize = 75;
    }
}

namespace IxvoTran.Layout
{
    public enum BaseLayout
    {
        Layered,
        Grid,
        Custom,
        Cascading
    }

    [Access(AccessType.Public)]
    internal enum Direction
    {
        Straight,
        Reversed,
    }

    [XmlElementName("std:HierarchicalLayoutTraits")]
    public enum HierarchicalLayoutTraits
    {
        Level,
    }

    [Access(AccessType.Public)]
    interface INode : IElement
    {
        Rect Bounds { get; set; }

        LinkCollection OutLinks { get; }

        LinkCollection InLinks { get; }

        Point Center { get; set; }
    }

    /// <summary>
    /// Its members mirror the public IxvoTran.Diagramming.Layout.ISwimlaneGrid, but the two are
    /// unrelated types. An implementation of one does not satisfy the other.
    /// </summary>
    [Access(AccessType.Public)]
    internal interface ISwimlaneGrid
    {
        void SetRowCount(int value);

        void SetColumnCount(int value);

        int GetRowCount();

        int GetColumnCount();

        void SetRowHeight(int index, double value);

        void SetColumnWidth(int index, double value);

        double GetRowHeight(int index);

        double GetColumnWidth(int index);

        void SetLeftMargin(double value);

        void SetTopMargin(double value);
    }

    internal enum InternalKeys
    {
        SEMILEVEL_IN,
        SEMILEVEL_OUT,
        LEVEL_IN,
        LEVEL_OUT,
        LEVEL_NEXT,
        ROOT,

        SemiLevel,

        ConnectorTypedNodes,
    }

    [XmlElementName("std:LayeredLayoutTraits")]
    public enum LayeredLayoutTraits
    {
        Layer,
    }

    [Access(AccessType.Public)]
    internal delegate bool LayoutCallback(IGraph graph, ElementCollection items);

    internal enum LayoutKeys
    {
        PathFinder,
    }

    /// <summary>
    /// This has the same signature as IxvoTran.Diagramming.Layout.LayoutProgress but is a
    /// distinct delegate type. A method group converts to either one, but an instance of one cannot
    /// be assigned to the other.
    /// </summary>
    [Access(AccessType.Public)]
    internal delegate void LayoutProgress(int current, int total);

    internal enum Order
    {
        Right,
        Reverse,
    }

    [Access(AccessType.Public)]
    internal enum Orientation
    {
        Vertical,
        Horizontal,
    }

    public enum PartitionMethod
    {
        BiconnectedComponents,
        ShortestPath,
        Custom,
    }

    /// <summary>
    /// Represents the methods to process links.
    /// </summary>
    internal delegate void ProcessLink(ILink link);

    interface Routable
    {
        RouteDescriptor CreateRouteDescriptor();

        void ApplyRoute(List<IxvoTran.Diagramming.PointI> routePoints,
            RouteDescriptor routeDescriptor, List<Point> resultPoints);
    }

    public delegate int RouteHeuristics(IxvoTran.Diagramming.PointI start, IxvoTran.Diagramming.PointI end);

    /// <summary>
    /// Each cell of the cost grid is a byte (0 through 255). RowCount and ColumnCount give the
    /// extents of these grids.
    /// </summary>
    interface RoutingGrid
    {
        byte[,] GetCostGrid();

        PathNode[,] GetClosedGrid();

        PathNode[,] GetOpenGrid();

        int RowCount { get; }
        int ColumnCount { get; }
    }

    /// <summary>
    /// The cost members are bytes, so each is limited to 0 through 255.
    /// </summary>
    public interface RoutingOptions
    {
        byte LengthCost { get; }

        byte TurnCost { get; }

        double GridSize { get; set; }

        byte NodeVicinityCost { get; }

        bool IgnoreAnchoring { get; }
    }

    public enum SpringLayoutMethod
    {
        Classic,
        FruchtermanReingold,
    }

    [XmlElementName("std:SpringLayoutTraits")]
    public enum SpringLayoutTraits
    {
        Frozen,
    }

    [XmlElementName("std:SwimlaneLayoutTraits")]
    public enum SwimlaneLayoutTraits
    {
        Lane,
        SortOrder,
    }

    [Access(AccessType.Public)]
    internal enum TreeLayoutBalance
    {
        Original,
        Reversed,
        LeftHeavy,
        RightHeavy,
    }

    /// <summary>
    /// Bit values match IxvoTran.Diagramming.Layout.TreeLayoutDirections, so flag combinations
    /// keep their meaning when cast between the two.
    /// </summary>
    [System.Flags]
    [Access(AccessType.Public)]
    internal enum TreeLayoutDirections
    {
        TopToBottom = 1,
        BottomToTop = 2,
        LeftToRight = 4,
        RightToLeft = 8,
    }

    [XmlElementName("std:TreeLayoutTraits")]
    public enum TreeLayoutTraits
    {
        Assistant,
    }

    [Access(AccessType.Internal)]
    internal delegate void VisitLinkOperation(ILink link, MethodCallVisitor visitor);

    [Access(AccessType.Internal)]
    internal delegate void VisitOperation(TreeNode node, MethodCallVisitor visitor);

    [Access(AccessType.Internal)]
    internal interface ITreeNodeVisitor
    {
        void Visit(TreeNode node);

        void Visit(ILink link);
    }

    public enum AssistantType
    {
        None,
        Normal,
        Left,
        Right
    }

    internal enum AssistantPosition
    {
        Unspecified,
        Left,
        Right,
    }

    [Access(AccessType.Public)]
    interface IElement
    {
        /// <summary>
        /// Traits and RuntimeData are keyed by object, so enum members such as the *Traits and
        /// RuntimeDataKey values can serve as keys.
        /// </summary>
        IDictionary<object, object> Traits { get; }
        double Weight { get; }

        IDictionary<object, object> RuntimeData { get; }

        string Text { get; set; }

        Rect GetBounds();

        bool IsVirtual { get; set; }

        void Update();

        void UpdateFromSource();
    }

    [Access(AccessType.Public)]
    interface IGraph
    {
        Rect GetBounds(bool includeLinks);

        INode CreateVirtualNode(Rect bounds);

        void RemoveVirtualNode(INode node);

        ILink CreateVirtualLink(INode origin, INode destination);

        void RemoveVirtualLink(ILink link);

        NodeCollection Nodes { get; }

        LinkCollection Links { get; }

        Rect DocRect { get; }

        bool Directed { get; }
    }

    [Access(AccessType.Public)]
    interface IGraphBuilder
    {
        IGraph Create();
    }

    [Access(AccessType.Public)]
    interface ILink : Routable, IElement
    {
        void SetPoints(List<Point> points);

        /// <summary>
        /// Returns the node at the other end of this link from aNode.
        /// </summary>
        INode GetOppositeNode(INode aNode);

        bool Intersects(Rect rect);

        INode Origin { get; }

        INode Destination { get; }

        List<Point> Points { get; set; }

        bool IsModified { get; set; }
    }   

    [Access(AccessType.Public)]
    interface ITreeLayout
    {
        bool Arrange(INode rootNode, TreeLayoutInfo info);

        bool Arrange(INode rootNode, TreeLayoutInfo info, LayoutProgress progress);
    }

}
