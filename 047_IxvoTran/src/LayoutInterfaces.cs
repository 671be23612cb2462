/*
 * Declares the delegates, enums and interfaces through which layout code sees a diagram.
 * IDiagramModel stands for the whole diagram, ITreeMapNode for its nodes and IConnectorLink for
 * its links, while IAnnotatedElement carries the tags, weight and data that nodes and links share.
 * Layouts move nodes through position and Bounds, store results in tags, and give links routes
 * with SetRoute. ProgressCallback carries progress reports.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
using IxvoTran.Layout;

#pragma warning disable CS1591

/// <summary>
/// Predicates over a model and an item collection, one synchronous and one returning a Task.
/// </summary>
internal delegate bool LayoutPredicate(IDiagramModel model, ItemCollection items);

internal delegate Task<bool> AsyncLayoutPredicate(IDiagramModel model, ItemCollection items);

internal interface IDiagramProvider
{
  IDiagramModel GetDiagram();
}

internal enum OnOffState
{
  Off = 0,
  On = 1
}

/// <summary>
/// Nodes and links share this interface. tags holds layout results keyed by objects such as
/// View3D.Position. weight scales link rest lengths in the 3D layout and node areas in the tree
/// map.
/// </summary>
internal interface IAnnotatedElement
{
  IDictionary tags { get; }
  double weight { get; }
  IDictionary data { get; }
  bool isFlagged { get; set; }
  void Refresh();
  void Relocate();
  Rect GetBounds2();
}

/// <summary>
/// position is the point the layouts move and Bounds the rectangle they assign. The tree map treats
/// a node with null children as a leaf.
/// </summary>
internal interface ITreeMapNode : IAnnotatedElement, IComparable<ITreeMapNode>
{
  EdgeCollection2 styleInfo { get; }
  EdgeCollection2 OutLinkSet { get; }
  Point position { get; set; }
  ITreeMapNode parent { get; }
  NodeCollection children { get; }
  string label { get; }
  Rect Bounds { get; set; }
}

/// <summary>
/// SetRoute takes an untyped point list, which the grid layout builds with the origin's position
/// first and the destination's last.
/// </summary>
internal interface IConnectorLink : Routable, IAnnotatedElement
{
  void SetRoute(ArrayList points);
  ITreeMapNode OtherEnd(ITreeMapNode node);
  bool IntersectsBounds(Rect rect);
  ITreeMapNode Origin { get; }
  ITreeMapNode Destination { get; }
  IxvoTran.Layout.PointList Points { get; set; }
  int Priority { get; set; }
  bool Dirty { get; set; }
  object Tag { get; set; }
}

internal interface IDiagramModel
{
  Rect GetBounds(bool includeLinks);
  ITreeMapNode NodeAt(Rect bounds);
  void RemoveNode(ITreeMapNode node);
  IConnectorLink CreateConnector(ITreeMapNode origin, ITreeMapNode destination);
  void RemoveConnector(IConnectorLink link);
  NodeCollection nodes { get; }
  EdgeCollection2 layers { get; }
  Rect extent { get; }
  bool isEmpty { get; }
}

internal interface IItemAddListener
{
  void OnItemAdded(TreeNode node);
  void OnLinkAdded(IConnectorLink link);
}

internal delegate void NodeEventHandler(TreeNode node, VisitContext context);

internal delegate void LinkEventHandler(IConnectorLink link, VisitContext context);

internal delegate void LinkActionHandler(IConnectorLink link);

internal enum AxisKind
{
  Horizontal = 0,
  Vertical = 1
}

internal enum FlowDirection
{
  Forward = 0,
  Backward = 1
}

internal enum ConnectionSide
{
  Top = 0,
  Right = 1,
  Bottom = 2,
  Left = 3,
  TopRight = 4,
  BottomRight = 5,
  BottomLeft = 6,
  TopLeft = 7
}

/// <summary>
/// Receives the current count and the total; the 3D layout reports 0 of n at the start and n of n
/// at the end.
/// </summary>
internal delegate void ProgressCallback(int current, int total);

internal enum DefaultOnly
{
  Default = 0
}

internal interface IAxisSettings
{
  void SetXAxis(int value);
  void SetYAxis(int value);
  int GetXAxis();
  int GetYAxis();
  void SetXRange(int index, double value);
  void SetYRange(int index, double value);
  double GetXRange(int index);
  double GetYRange(int index);
  void SetDepth(double value);
  void SetScale(double value);
}

/// <summary>
/// One bit per side, so sides can be combined; Top | Left is 9.
/// </summary>
[Flags]
internal enum EdgeSides
{
  Top = 1,
  Right = 2,
  Bottom = 4,
  Left = 8
}

internal enum ShapeKind
{
  Rectangle = 0,
  Ellipse = 1,
  Diamond = 2,
  Triangle = 3,
  Hexagon = 4
}

internal enum Corner
{
  TopLeft = 0,
  TopRight = 1,
  BottomLeft = 2
}

/// <summary>
/// Runs a layout from a root node, with a variant that reports progress.
/// </summary>
internal interface ILayoutExecutor
{
  bool Execute(ITreeMapNode root, StackOptions options);
  bool ExecuteWithProgress(ITreeMapNode root, StackOptions options, ProgressCallback progress);
}

internal interface ILayoutContext
{
  void SetDirty(bool dirty);
  NodeCollection nodes { get; }
  EdgeCollection2 layers { get; }
  IDictionary properties { get; }
  // The wrappers of the diagram's items, as LayoutGraphBuilder hands them to the adapters.
  NodeCollection Nodes { get; }
  System.Collections.Generic.List<IConnectorLink> LinkItems { get; }
  System.Collections.Generic.Dictionary<IConnectorLink, System.Collections.Generic.List<IConnectorLink>> LinkGroups { get; }
  ITreeMapNode GetNodeItem(IxvoTran.Diagramming.DiagramNode node, bool simplify, bool unsimplify, bool folders, bool groups, bool tables);
  IConnectorLink GetLinkItem(IxvoTran.Diagramming.DiagramLink link, bool ignoreLoops, bool ignoreFolders, bool folders, bool groups, bool tables);
}

internal interface ILayoutHost
{
  void Attach(ILayoutContext context);
}
