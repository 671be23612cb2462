// The layout engine's graph vocabulary stands twice in 025: IxvoTran/Layout (IGraph, INode, ILink...)
// and the root files, which name the same types otherwise.
global using IDiagramDocument = IxvoTran.Layout.IGraph;
global using LayoutNode = IxvoTran.Layout.INode;
global using IDiagramLink = IxvoTran.Layout.ILink;
global using IDiagramElement = IxvoTran.Layout.IElement;
global using RouteContext = IxvoTran.Layout.Routable;
global using NodeList = IxvoTran.Layout.NodeCollection;
global using GroupList = IxvoTran.Layout.LinkCollection;
global using ElementList = IxvoTran.Layout.ElementCollection;
global using AnnealingLink = IxvoTran.Layout.GraphLink;
global using LayoutGraph2 = IxvoTran.Layout.Graph;
global using GraphNode = NodeLayout;
global using ProgressCallback = IxvoTran.Layout.LayoutProgress;
global using LayoutGroup = IxvoTran.Diagramming.Wpf.Layout.FCGraph;
global using DataBoundLayoutGroup = IxvoTran.Diagramming.Wpf.Layout.VirtualFCGraph;
global using VirtualizingDiagram = IxvoTran.Diagramming.Wpf.DataBoundDiagram;
global using PointList = IxvoTran.Layout.PointList;
global using Orientation2 = IxvoTran.Layout.Orientation;
global using DirectionKind = IxvoTran.Layout.Direction;
global using NodeLayerData = IxvoTran.Layout.LayeredLayoutNodeData;
global using LayoutStatistics = IxvoTran.Layout.LayeredLayoutStatistics;
global using LayoutTree = IxvoTran.Layout.Tree;
global using TreeLayoutOptions2 = IxvoTran.Layout.TreeLayoutInfo;
global using TreeOperation = IxvoTran.Layout.MethodCallVisitor;
global using TreeOperationCallback = IxvoTran.Layout.VisitOperation;
global using LayoutDirection = IxvoTran.Layout.TreeLayoutDirections;
