using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using IxvoTran.Diagramming;

[Access(LayoutMode.Manual)]
internal interface IGridSizing
{
	void SetRowCount(int p0);

	void SetColumnCount(int p0);

	int GetRowCount();

	int GetColumnCount();

	void SetRowHeight(int p0, float p1);

	void SetColumnWidth(int p0, float p1);

	float GetRowHeight(int p0);

	float GetColumnWidth(int p0);

	void SetDefaultRowHeight(float p0);

	void SetDefaultColumnWidth(float p0);
}

[Access(LayoutMode.Manual)]
internal interface ILayoutItem
{
	RectangleF GetBounds();

	void Invalidate();

	void Refresh();

	IDictionary Traits { get; }

	float Weight { get; }

	IDictionary RuntimeData { get; }

	bool IsVirtual { get; set; }
}

/// <summary>
/// Nodes are comparable, so collections of them can be sorted or searched by order.
/// </summary>
[Access(LayoutMode.Manual)]
internal interface ILayoutNode : ILayoutItem, IComparable<ILayoutNode>
{
	RectangleF Bounds { get; set; }

	LayoutLinkCollection OutLinks { get; }

	LayoutLinkCollection InLinks { get; }

	PointF Center { get; set; }

	ILayoutNode Master { get; }

	LayoutNodeCollection Subordinates { get; }

	string DebugId { get; }
}

internal enum Orientation2
{
	Horizontal = 0,
	Vertical = 1,
	Unspecified = 2,
}

internal enum EdgeSide
{
	Start = 0,
	End = 1,
}

[Access(LayoutMode.Manual)]
internal interface IGraphHolder
{
	IGraph GetGraph();
}

[Access(LayoutMode.Manual)]
internal enum LinkStyle
{
	Straight = 0,
	Curved = 1,
	// Names the layout engines read the direction of a layout under (Straight = forward).
	Default = 0,
	Forwards = 0,
	TopToBottom = 0,
	LeftToRight = 0,
	Backwards = 1,
	BottomToTop = 1,
}

[Access(LayoutMode.Manual)]
internal interface ILayoutLink : IRouteProvider, ILayoutItem
{
	void SetPoints(ArrayList p0);

	ILayoutNode GetOtherEnd(ILayoutNode p0);

	bool Intersects(RectangleF p0);

	ILayoutNode Origin { get; }

	ILayoutNode Destination { get; }

	PointList Points { get; set; }

	bool IsModified { get; set; }

	int UseCounter { get; set; }

	object Mark { get; set; }
}

internal enum LayoutMode
{
	Manual = 0,
	Automatic = 1,
	Hybrid = 2,
	Default = 3,
	Internal = 4,
	None = 5,
	Public = 6,
}

[Access(LayoutMode.Hybrid)]
internal interface IGraphVisitor
{
	void VisitNode(TreeNode p0);

	void VisitLink(ILayoutLink p0);
}

[Access(LayoutMode.Hybrid)]
#if !MAUI // TreeVisitor (TreeLayout.cs) walks 099's own tree engine, which 047's replaces in the MAUI flavour
internal delegate void NodeVisitAction(TreeNode node, TreeVisitor visitor);
#endif

internal enum LinkKind
{
	Default = 0,
	None = 1,
}

/// <summary>
/// Returns true when the items meet the condition within the given graph.
/// </summary>
[Access(LayoutMode.Manual)]
internal delegate bool LinkPredicate(IGraph graph, LayoutItemCollection items);

/// <summary>
/// Asynchronous counterpart of LinkPredicate, with the same arguments.
/// </summary>
internal delegate Task<bool> LinkPredicateAsync(IGraph graph, LayoutItemCollection items);

[Access(LayoutMode.Manual)]
internal enum RouteMode
{
	Direct = 0,
	Routed = 1,
	// Names the layout engines read the orientation of a layout under; the values are those of
	// IxvoTran.Diagramming.Layout.Orientation (Vertical = 0, Horizontal = 1), which the layouts cast.
	Vertical = 0,
	Portrait = 0,
	TopToBottom = 0,
	Top = 0,
	Horizontal = 1,
	Landscape = 1,
	LeftToRight = 1,
}

internal delegate void LinkAction(ILayoutLink link);

#if !MAUI // the MAUI flavour builds 047's copy
internal enum ShapeKind
{
	Rectangle = 0,
	Ellipse = 1,
	Diamond = 2,
	Triangle = 3,
	Hexagon = 4,
	Pentagon = 5,
	Star = 6,
	Custom = 7,
	// Runtime data keys of the flowchart grouping (GroupUtils, ConnectorRouter).
	Down = 8,
	Right = 9,
	Up = 10,
	Left = 11,
	LinkedTo = 12,
	InLinks = 13,
	OutLinks = 14,
	InLinksAndPreferLeft = 15,
	InLinksAndPreferRight = 16,
	OutLinksAndPreferRight = 17,
}
#endif

#if !MAUI // the MAUI flavour builds 047's copy
[Access(LayoutMode.Manual)]
internal delegate void ProgressCallback(int current, int total);
#endif

/// <summary>
/// These are flags. Each value is a separate bit, so Bordered | Dashed = 3 sets both.
/// </summary>
[Access(LayoutMode.Manual)]
[Flags()]
internal enum LinkOptions
{
	Bordered = 1,
	Dashed = 2,
	Shadowed = 4,
	Selected = 8,
	// Names the tree layouts read the growth direction under (the values of TreeLayoutDirections:
	// down 1, up 2, right 4, left 8). TreeLayoutEngine tests its mask names for the reversed
	// growth (up, left), which it lays out with negative distances.
	Down = 1,
	Bottom = 1,
	Up = 2,
	Top = 2,
	TopToBottom = 2,
	Right = 4,
	Left = 8,
	LeftToRight = 8,
}

[Access(LayoutMode.Manual)]
internal enum Anchor
{
	Top = 0,
	Bottom = 1,
	Left = 2,
	Right = 3,
	Center = 4,
	// Names the tree layouts read the child order (balance) under.
	None = 0,
	DepthFirst = 5,
	BreadthFirst = 6,
	Radial = 7,
	CustomBreadthFirst = 8,
	Balanced = 9,
	RightLeaning = 10,
}

[Access(LayoutMode.Manual)]
internal interface ILayoutPlacer
{
	bool TryPlace(ILayoutNode p0, TreeLayoutSettings p1);

	bool TryPlaceWithProgress(ILayoutNode p0, TreeLayoutSettings p1, ProgressCallback p2);
}

internal enum ZOrder
{
	Back = 0,
	Middle = 1,
	Front = 2,
	// Sides an assistant node is placed on by the tree layout.
	Left = 3,
	Right = 4,
}

internal delegate void ItemAction(IxvoTran.Diagramming.DiagramItem item);

internal enum Priority
{
	Low = 0,
	Normal = 1,
	High = 2,
	Urgent = 3,
	Critical = 4,
	Deferred = 5,
	Idle = 6,
}

internal enum Phase
{
	Start = 0,
	Run = 1,
	Pause = 2,
	Resume = 3,
	Stop = 4,
	Reset = 5,
	Complete = 6,
	Basic = 7,
	Label = 8,
	Other = 9,
}

internal enum Command2
{
	Open = 0,
	Close = 1,
	Save = 2,
	Undo = 3,
	Redo = 4,
	Cut = 5,
	Copy = 6,
	Paste = 7,
	Delete = 8,
	Select = 9,
	Rename = 10,
}

internal enum Quality
{
	Draft = 0,
	Low = 1,
	Medium = 2,
	High = 3,
}

internal interface ICollectionSource
{
	event EventHandler<CollectionChangedArgs> CollectionChanged;
}

/// <summary>
/// Contains error messages used when parsing queries.
/// </summary>
internal static class ErrorMessages
{
	/// <summary>
	/// The first four messages end in a space, so the detail text is appended directly after them.
	/// </summary>
	public const string WrongSequence = "Wrong sequence: ";

	public const string IncorrectQuerySyntax = "Incorrect query syntax: ";

	public const string NoQueryToExecute = "No query to be executed.";

	public const string ProblemAtPosition = "problem at position: ";

	public const string ErrorInQueryPart = "Error in the following part of the query: ";
}

/// <summary>
/// ReadWrite is Read | Write (1 | 2 = 3). Test with HasFlag or a mask rather than equality when
/// values are combined.
/// </summary>
[Flags()]
internal enum Permissions
{
	None = 0,
	Read = 1,
	Write = 2,
	ReadWrite = 3,
	// Parts of a scroll bar (ScrollBarManipulator).
	Normal = 0,
	Dir1 = 1,
	Dir2 = 2,
}

internal enum WrapMode2
{
	Off = 0,
	Word = 1,
	Character = 2,
}

internal enum Status
{
	Pending = 0,
	Running = 1,
	Done = 2,
	Failed = 3,
	Cancelled = 4,
}

internal delegate void ItemChangedHandler(object sender, PropertyChangeArgs e);

internal interface IDiagramBridge
{
	/// <summary>
	/// The five flags are positional. Their meaning is set by the implementation, so pass them in
	/// the declared order.
	/// </summary>
	ILayoutNode AddNode(IxvoTran.Diagramming.DiagramNode p0, bool p1, bool p2, bool p3, bool p4, bool p5);

	ILayoutLink AddLink(IxvoTran.Diagramming.DiagramLink p0, bool p1, bool p2, bool p3, bool p4, bool p5);

	void SetLayoutEnabled(bool p0);

	LayoutNodeCollection Nodes { get; }

	LayoutLinkCollection Links { get; }

	IDictionary Items { get; }

	List<ILayoutLink> IgnoredLinks { get; }

	/// <summary>
	/// Maps a link to the list of links grouped under it. These go together with IgnoredLinks
	/// above.
	/// </summary>
	Dictionary<ILayoutLink, List<ILayoutLink>> IgnoredLinksMap { get; }
}
